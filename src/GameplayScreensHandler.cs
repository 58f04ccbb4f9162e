/*
 * Drives the in-game overlay screens (pause, game and mission complete or fail, random card) and
 * the time scale around them. Start publishes this component as the static Instance, resolves
 * missing screen references by scene object name, then hides the screens it found. The static
 * methods depend on Start having run first. Showing a pause or end screen sets time to 0.01, and
 * the buttons set it back to 1 before reloading or restarting. Level progress is read and written
 * through PlayerPrefs keys.
 */
using UnityEngine;

public class GameplayScreensHandler : MonoBehaviour {

	public GameObject PauseScreen;

	public GameObject GCScreen;
	public GameObject GFScreen;

	public GameObject MFScreen;
	public GameObject MCScreen;

	public GameObject RandomCardScreen;

	public bool GiveCardOnLevelComplete = false;

	public static GameplayScreensHandler Instance;

	void Start () 
	{
		// The static methods below dereference Instance, so calling them before Start runs throws.
		Instance = this;
		// GameObject.Find only returns active objects, so these lookups must run before the
		// screens are deactivated further down.
		if (PauseScreen == null) {
			PauseScreen = GameObject.Find ("PauseScreen");
		}
		if (GCScreen == null) {
			GCScreen = GameObject.Find ("GameCompleteScreen");
		}
		if (GFScreen == null) {
			GFScreen = GameObject.Find ("GameFailScreen");
		}


		if (MFScreen == null) {
			MFScreen = GameObject.Find ("MissionFailScreen");
		}
        if (MCScreen == null)
        {
            MCScreen = GameObject.Find("MissionCompleteScreen");
        }

		if (GCScreen != null) {
			GCScreen.SetActive (false);
		}

		if (PauseScreen != null) {
			PauseScreen.SetActive (false);
		}

		if (GFScreen != null) {
			GFScreen.SetActive (false);
		}


		if (MFScreen != null) {
			MFScreen.SetActive (false);
		}
        if (MCScreen != null)
        {
            MCScreen.SetActive(false);
        }
    }
    public void PauseButtonPressed()
    {
        Time.timeScale = 0.01f;
        if (!PauseScreen.activeSelf)
        {
            PauseScreen.SetActive(true);
			AdInitializer.ShowGamePausedAdd ();
        }
    }
	public void ResumeButtonPressed()
	{
		Time.timeScale = 1.0f;
		if (PauseScreen.activeSelf) {
			PauseScreen.SetActive (false);
		}


	}

	public static void LevelDidCompleted()
	{

		Time.timeScale = 0.01f;

		// The card screen comes first in this case; GiftDidGivenNonStatic later hides it and
		// continues to the complete screen.
		if (Instance.GiveCardOnLevelComplete) {
			Instance.RandomCardScreen.SetActive (true);
		} else {
			ShowLevelCompleteScreen ();
		}
	}


	public static void ShowLevelCompleteScreen ()
	{
		Time.timeScale = 0.01f;

		// While the screen is already showing, repeated calls do nothing, so a level unlocks at
		// most once per completion.
		if (!Instance.GCScreen.activeSelf) {
            int unLockLevel = PlayerPrefs.GetInt("UnlockedLevelsCount");
            int SelectedLevel = PlayerPrefs.GetInt("SelectedLevel");
            int totallevels= PlayerPrefs.GetInt("TotalLevels");
            // A new level is unlocked only when the finished level is the newest unlocked one and
            // a later level exists. For example, SelectedLevel 2, UnlockedLevelsCount 3 and
            // TotalLevels 5 give 3 == 3 and 3 < 5, so the count becomes 4; replaying level 0
            // leaves it at 3.
            if (( SelectedLevel+ 1) == unLockLevel && SelectedLevel+1 < totallevels)
            {
                PlayerPrefs.SetInt("UnlockedLevelsCount", unLockLevel + 1);
            }

            Instance.GCScreen.SetActive (true);
		}
	}

	public void LevelDidCompletedNonStatic()
	{
		LevelDidCompleted ();
	}
	
	public void GiftDidGivenNonStatic ()
	{
		Debug.Log ("Gift Did Given Non Static");
		RandomCardScreen.SetActive (false);
		ShowLevelCompleteScreen ();
	}
	public void LevelDidFailedNonStatic()
	{
		LevelDidFailed ();
	}
	public static void LevelDidFailed()
	{
		// This guard keeps the fail ad from showing again while the screen is already up.
		if (!Instance.MFScreen.activeSelf) {
            Instance.MFScreen.SetActive (true);
            
			Time.timeScale = 0.01f;
			AdInitializer.ShowGameFaillScreenAdd ();
		}
	}

	public void RestartButtonPressed()
	{
		Time.timeScale = 1.0f;
		MASHApplication.LoadLevel ("Gameplay");
	}

    public void RestartMissionButtonPressed()
    {
        Time.timeScale = 1.0f;
		// Unlike RestartButtonPressed, this resets the mission through GameplayManager without
		// reloading the scene.
		StartCoroutine(GameplayManager.Instance.CameraFadeCoroutine());	
		Instance.MCScreen.SetActive(false);
		Instance.MFScreen.SetActive(false);

		GameplayManager lvlManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameplayManager>();
		lvlManager.RestartTheMission();
    }

	public void HomeButtonPressed()
	{
		Time.timeScale = 1.0f;
		MASHApplication.LoadLevel ("MainMenu");
		AdInitializer.ShowBackToMainMenuScreenAdd ();

	}

	public void NextLevelButtonPressed()
	{
        int currentLvl = PlayerPrefs.GetInt("SelectedLevel");
        int totalLevels = PlayerPrefs.GetInt("TotalLevels");
        // SelectedLevel is zero-based here. With TotalLevels 5, level 4 stays at 4, so the button
        // replays the last level.
        if (currentLvl < totalLevels - 1)
        {
            PlayerPrefs.SetInt("SelectedLevel", currentLvl + 1);
        }

        RestartButtonPressed ();
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
