/*
 * Saves the player's chosen environment index in PlayerPrefs and, on start, switches on the toggle
 * that matches the saved index. The fixed City, Offroad and Desert methods store 0, 1 or 2 and
 * then open the loading scene. SelectEnviroment only stores the index it is given and does not
 * change scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnviromentSelection : MonoBehaviour
{

  public Toggle[] Environments;

  public void Start() {

      // With no saved key, GetInt returns 0, so the first toggle is switched on.
      int selectedEnviomentIndex = PlayerPrefs.GetInt (ConstantIdentifiers.Selected_Enviroment);
      Environments [selectedEnviomentIndex].isOn = true;

  }

  public void SelectCityEnviroment()
  {
      PlayerPrefs.SetInt (ConstantIdentifiers.Selected_Enviroment, 0);
      PlayerPrefs.Save ();//Prefs to save selected environment
      GotoGameplay();
  }

  public void SelectOffroadEnviroment()
  {
    PlayerPrefs.SetInt (ConstantIdentifiers.Selected_Enviroment, 1);
    PlayerPrefs.Save ();//Prefs to save selected environment
    GotoGameplay();
  }
    public void SelectEnviroment(int index)
  {
    PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Enviroment, index);
    PlayerPrefs.Save();//Prefs to save selected environment
  }

  public void SelectDesertEnviroment()
  {
    PlayerPrefs.SetInt (ConstantIdentifiers.Selected_Enviroment, 2);
    PlayerPrefs.Save ();//Prefs to save selected environment
    GotoGameplay();
  }

  public void GotoGameplay()
  {
     // The target scene name is written before the load, so it is already in PlayerPrefs when the
     // loading scene starts.
     PlayerPrefs.SetString("MASHSceneToLoadName","Gameplay");
     SceneManager.LoadScene("MASHInGameLoading");
	
  }
  public void CloseEnvDialog()
  {
    this.gameObject.SetActive(false);
  }
}
