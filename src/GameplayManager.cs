/*
 * Runs the gameplay scene. Start picks an environment and a vehicle prefab from indices saved in
 * PlayerPrefs, then spawns the vehicle at that environment's start point. Every frame, an
 * instruction panel is shown while the vehicle's engine is off. A mission starts after a camera
 * fade: the car's pose is recorded, the car is moved to the mission start, checkpoints and
 * obstacles are enabled and the Timer starts. LevelCompleted and LevelFailed end a mission, and
 * ResumeFromLastMission puts the car back at its recorded pose. Coins are kept under the
 * "TotalCoins" key, and a static Instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class GameplayManager : MonoBehaviour
{
  public GameObject[] playerVehiclesPrefabs;//prefab array of player vehicle
  public Enviroment[] enviroments;// array of level
  public GameplayScreensHandler GPSH;
  public  GameObject RccCanvas;
  public  GameObject RccCamera;
  public GameObject instructionPanel;
  private Enviroment selectedEnv;
  private GameObject selectedPlayerVehicle;
  public GameObject activatedPlayerVehicle;
  private GameObject activatedEnviroment;
  public Text Coins;
  public AudioSource Source;
  public AudioClip Clip;
  private int carsound;
  public GameObject timertext;

  public GameObject KeyButton;
  public Animator KeyButtonAnimator;
  private Vector3 PlayerLastPosition;
  private Quaternion PlayerLastRotation;
  public MissionManager[] Missions;
  public GameObject MissionScreen;
  public GameObject MessageScreen;
  public GameObject LastMissionGameObject;
  public GameObject MissionStartScreen;
  public GameObject MissionFailedScreen;
  public GameObject Cube;


  /// <summary>
  /// The first GameplayManager to run Awake becomes Instance; any later one only logs an error.
  /// </summary>
  public static GameplayManager Instance { get; set; }

  public void UpdateUI()
  {
    Coins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
  }

  /// <summary>
  /// Adds amount to the stored coin total, shows the new total, then plays the coin clip.
  /// </summary>
  public void CoinCollected(int amount)
  {
    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + amount);
    UpdateUI();
    Source.PlayOneShot(Clip);
  }


  /// <summary>
  /// Awards a fixed 8000 coins through the overload above.
  /// </summary>
  public void CoinCollected()
  {
    CoinCollected(8000);
  }

  void Awake()
  {
    if (Instance == null) { Instance = this; } else { Debug.LogError("Found another instance of GameplayManager"); }
  }

  /// <summary>
  /// The environment must be chosen first, because ActivatePlayer reads
  /// selectedEnv.playerStartingPosition.
  /// </summary>
  void Start()
  {
    ActivateEnviroment();
    ActivatePlayer();
    // Moves the RCC canvas off display 0; BackToGameplay sets it back to 0.
    RccCanvas.GetComponent<Canvas>().targetDisplay = 2;
    RccCamera.SetActive(false);
    UpdateUI();
    // Replaces any inspector-assigned Source with a new AudioSource on this object.
    Source = gameObject.AddComponent<AudioSource>();
    Source.clip = Clip;
    // Update uses this animator, and Update first runs after Start has set it.
    KeyButtonAnimator = KeyButton.GetComponent<Animator>();
  }

  public void Update()
  {
    
    ShowInstructionPanel();

  }

  void ShowInstructionPanel()
  {
    // Does nothing until a vehicle exists. Once the engine runs, the animator is disabled and the
    // scale is reset to 1, so the button does not keep the scale the animator last set.
    if (activatedPlayerVehicle != null)
    {
      if (!activatedPlayerVehicle.GetComponent<RCC_CarControllerV3>().engineRunning)
      {
        instructionPanel.SetActive(true);
        KeyButtonAnimator.enabled = true;
      }
      else
      {
        instructionPanel.SetActive(false);
        KeyButtonAnimator.enabled = false;
        KeyButton.transform.localScale = new Vector3(1F, 1F, 1F);
      }
    }
  }

  public void BackToGameplay()
  {
    RccCanvas.GetComponent<Canvas>().targetDisplay = 0;
    RccCamera.SetActive(true);

    ShowInstructionPanel();
  }

  /// <summary>
  /// Lets other code swap the vehicle that the panel check and the mission methods work on.
  /// </summary>
  public void SetActiveVehicle(GameObject _rccVehicle)
  {
    activatedPlayerVehicle = _rccVehicle;
  }

  //selecting environment based on player selection
  void ActivateEnviroment()
  {



    // The saved index is used directly as the array index; with no saved key, index 0 is used.
    if (PlayerPrefs.HasKey(ConstantIdentifiers.Selected_Enviroment))
    {
      int selectedEnviromentInt = PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Enviroment);
      selectedEnv = enviroments[selectedEnviromentInt];

    }
    else
    {
      selectedEnv = enviroments[0];
    }
  }

  void ActivatePlayer()
  {



    if (PlayerPrefs.HasKey(ConstantIdentifiers.Selected_Vehicle))
    {
      //Change player index vehicle
      int selectedPlayerint = PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Vehicle);
      selectedPlayerVehicle = playerVehiclesPrefabs[selectedPlayerint];

    }
    else
    {
      selectedPlayerVehicle = playerVehiclesPrefabs[0];
    }

    activatedPlayerVehicle =
      Instantiate(selectedPlayerVehicle, selectedEnv.playerStartingPosition.position,
        selectedEnv.playerStartingPosition.rotation);
  }

    /// <summary>
    /// The fade reaches black at 1 s and clears by 2 s, so the mission setup invoked at 1.5 s runs
    /// while the screen is fading back in.
    /// </summary>
    public void StartTheMission()
  {
    
    StartCoroutine(Instance.CameraFadeCoroutine());
    Invoke("StartMissionWithSelectedMissionIndex", 1.5f);
  }

  /// <summary>
  /// The panel shown here is hidden again on the next Update if the engine is already running.
  /// </summary>
  public void RestartTheMission()
  {
    instructionPanel.SetActive(true);
    StartCoroutine(Instance.CameraFadeCoroutine());
    Invoke("StartMissionWithSelectedMissionIndex", 1.5f);
    Cube.SetActive(true);
    Debug.Log("Mission started again");
  }
  public void StartMissionWithSelectedMissionIndex()
  {
    // The mission comes from LastMissionGameObject's MissionIndex, which must be set before this
    // runs.
    MissionManager SelectedMission = Missions[LastMissionGameObject.GetComponent<missionenablerscript>().MissionIndex];

    // The pose saved here is where ResumeFromLastMission returns the car; each start overwrites
    // it.
    PlayerLastPosition = activatedPlayerVehicle.transform.position;
    PlayerLastRotation = activatedPlayerVehicle.transform.rotation;

    timertext.SetActive(true);
    StartCoroutine(Instance.CameraFadeCoroutine());
    SelectedMission.Checkpointscene.SetActive(true);
    activatedPlayerVehicle.transform.position = SelectedMission.MissionStartingposition.transform.position;
    RccCamera.transform.position = SelectedMission.MissionStartingposition.transform.position;

    activatedPlayerVehicle.transform.rotation = SelectedMission.MissionStartingposition.transform.rotation;
    // Uses the Timer on this same GameObject, limited by the mission's maxtime.
    gameObject.GetComponent<Timer>().StartTimer(SelectedMission.maxtime);
    SelectedMission.MissionsObstacles.SetActive(true);
    MissionScreen.SetActive(false);
    Instance.MissionStartScreen.SetActive(false);
  }

  public void UpdateMessageTextGameFailed()
  {
    MessageScreen.GetComponent<CoinsEarnedScreen>().SetMessage("Failed To Complete Mission");
  }

  public void ResumeFromLastMission()
  {
    Time.timeScale = 1;
    missionenablerscript mscript = LastMissionGameObject.GetComponent<missionenablerscript>();
    MissionManager SelectedMission = Missions[mscript.MissionIndex];
    GameplayScreensHandler gpd = GameObject.Find("GamePlaySceneHandler").GetComponent<GameplayScreensHandler>();
    // Must be read before the next line hides MCScreen; otherwise completed would always be false
    // and the failed message would be shown.
    bool completed = gpd.MCScreen.activeSelf;
    gpd.MCScreen.SetActive(false);
    gpd.MFScreen.SetActive(false);
    timertext.SetActive(false);
    SelectedMission.Checkpointscene.SetActive(false);
    // Calls ResetCheckpoints on the checkpoint object's MissionManager after the object is
    // disabled.
    SelectedMission.Checkpointscene.GetComponent<MissionManager>().ResetCheckpoints();
    activatedPlayerVehicle.transform.position = PlayerLastPosition;
    activatedPlayerVehicle.transform.rotation = PlayerLastRotation;
    gameObject.GetComponent<Timer>().ResetTimer();
    gameObject.GetComponent<Timer>().StopTimer();
    SelectedMission.MissionsObstacles.SetActive(false);
    RccCamera.transform.position = PlayerLastPosition;
    // The completed flag chooses between the reward message and the failure message.
    mscript.DisableAndReEnableWithDelay();
    if (completed)
      MessageScreen.GetComponent<CoinsEarnedScreen>().SetMessage("Congratulations You Earned " + mscript.CoinsToCollectAfterCompletion.ToString("N0") + " Coins For Completing Missions");
    else
      UpdateMessageTextGameFailed();
    MessageScreen.SetActive(true);
  }

  public void LevelFailed()
  {
    GPSH.LevelDidFailedNonStatic();
    MissionFailedScreen.SetActive(true);
  }

  public void LevelCompleted()
  {
    GPSH.LevelDidCompletedNonStatic();
    gameObject.GetComponent<Timer>().ResetTimer();
    gameObject.GetComponent<Timer>().StopTimer();
    // The reward comes from the mission enabler, and CoinCollected also updates the text and plays
    // the clip.
    CoinCollected(LastMissionGameObject.GetComponent<missionenablerscript>().CoinsToCollectAfterCompletion);
    MissionScreen.SetActive(true);
  }

    public void DriftModeToggle()
  {

    Debug.Log("Drift Mode Toggle");

    // Any behavior other than Drift switches to Drift; Drift switches to Custom.
    if (RCC_Settings.Instance.behaviorType != RCC_Settings.BehaviorType.Drift)
    {
      RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;

    }
    else
    {
      RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Custom;
    }

  }

  /// <summary>
  /// iTween adds a fade overlay, fades it to full over 1 s, waits 1 s, then fades back to clear
  /// over 1 s.
  /// </summary>
  public IEnumerator CameraFadeCoroutine()
  {
    Debug.Log("Camera Fade");
    iTween.CameraFadeAdd();
    iTween.CameraFadeTo(1.0f, 1f);
    yield return new WaitForSeconds(1);
    iTween.CameraFadeTo(0, 1);
  }

}
