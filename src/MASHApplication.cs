using UnityEngine;
using UnityEngine.SceneManagement;

public static class MASHApplication
{
  // The target scene name is stored, then the loading scene opens it.
  public static void LoadLevel(string sceneName)
  {
    PlayerPrefs.SetString("MASHSceneToLoadName", sceneName);
    SceneManager.LoadScene("MASHInGameLoading");
  }
}
