using UnityEngine;
using UnityEngine.SceneManagement;

// The loading scene's script: it opens the scene stored under "MASHSceneToLoadName".
public class MASHInGameLoading : MonoBehaviour
{
  void Start()
  {
    SceneManager.LoadScene(PlayerPrefs.GetString("MASHSceneToLoadName"));
  }
}
