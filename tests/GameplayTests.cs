using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: the tests stay in one class, which runs them one at a time.
public class GameplayTests
{
  /// <summary>
  /// xUnit makes a new instance for each test, so this runs before every one: objects, pending
  /// invokes and prefs are cleared, time scale goes back to 1, and the builder is attached again.
  /// </summary>
  public GameplayTests()
  {
    Engine.Reset();
    Engine.Build = Game.Build;
  }

  static GameplayManager GM => GameplayManager.Instance;
  static GameplayScreensHandler Handler => GameplayScreensHandler.Instance;
  static GameObject Vehicle => GM.activatedPlayerVehicle;
  /// <summary>
  /// True only for an active object of the current scene, because Find skips inactive objects and
  /// unloading empties the object list.
  /// </summary>
  static bool Shown(string name) => GameObject.Find(name) != null;
  static Vector3 PositionOf(string name) => GameObject.Find(name).transform.position;
  static string TimerText => GM.timertext.GetComponent<Text>().text;

  static void Load(string scene)
  {
    SceneManager.LoadScene(scene);
    // This frame runs the new scene's Start methods before anything is asserted.
    Engine.Frame();
  }

  static void StartMission()
  {
    Load("Gameplay");
    // The marker stands at x = 50, so the frame that Game.Do runs after moving the vehicle shows
    // the start screen.
    Game.Do("drive MissionMarker");
    Assert.True(Shown("MissionStartScreen"));
    GM.StartTheMission();
    // 1.6 s is 80 frames, and the mission checks that follow expect to run after them.
    Engine.Run(1.6f);
  }

  [Fact]
  public void EnvironmentDialogShowsTheStoredChoice()
  {
    Load("MainMenu");
    Assert.True(GameObject.Find("CityToggle").GetComponent<Toggle>().isOn);
    // Index 2 should select the third toggle, Desert, on the next load.
    PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Enviroment, 2);
    Load("MainMenu");
    Assert.True(GameObject.Find("DesertToggle").GetComponent<Toggle>().isOn);
    Game.Do("EnvDialog CloseEnvDialog");
    Assert.False(Shown("EnvDialog"));
  }

  [Theory]
  [InlineData("SelectCityEnviroment", 0)]
  [InlineData("SelectOffroadEnviroment", 1)]
  [InlineData("SelectDesertEnviroment", 2)]
  public void ChoosingAnEnvironmentStoresItAndOpensGameplay(string button, int stored)
  {
    Load("MainMenu");
    // The method is found by name and one argument, and "9" is converted to its parameter type;
    // the scene stays MainMenu while the stored index becomes 9.
    Game.Do("EnvDialog SelectEnviroment 9");
    Assert.Equal(("MainMenu", 9), (Engine.Scene, PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Enviroment)));
    // Scene is read after the frame Game.Do runs, so a load that passes through the loading scene
    // also ends on Gameplay.
    Game.Do("EnvDialog " + button);
    Assert.Equal(("Gameplay", stored), (Engine.Scene, PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Enviroment)));
  }

  [Fact]
  public void GameplayOpensWithTheStoredVehicleAtTheStoredEnvironment()
  {
    PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Enviroment, 1);
    // Index 1 picks the second environment and the second prefab, Jeep, so the clone should start
    // at x = 110.
    PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Vehicle, 1);
    PlayerPrefs.SetInt("TotalCoins", 5);
    Load("Gameplay");
    Assert.Equal(("Jeep(Clone)", PositionOf("StartingPosition1")), (Vehicle.name, Vehicle.transform.position));
    Assert.Equal((2, false, "5"), (GM.RccCanvas.GetComponent<Canvas>().targetDisplay, GM.RccCamera.activeSelf, GM.Coins.text));
    // Loaded again with nothing stored: the first vehicle and environment, and the new Instance.
    PlayerPrefs.DeleteAll();
    // Loading unloads the old manager first, so Instance must be the newly built one, and nothing
    // stored gives the Car at x = 10.
    Load("Gameplay");
    Assert.Same(GameObject.Find("GameManager").GetComponent<GameplayManager>(), GM);
    Assert.Equal(("Car(Clone)", PositionOf("StartingPosition0")), (Vehicle.name, Vehicle.transform.position));
  }

  [Fact]
  public void CollectingCoinsAddsToTheStoredTotal()
  {
    Load("Gameplay");
    GM.CoinCollected();
    // The stored total starts at 0, so reaching 8050 means a call with no argument adds 8000 and
    // then 50 is added.
    GM.CoinCollected(50);
    Assert.Equal((8050, "8050"), (PlayerPrefs.GetInt("TotalCoins"), GM.Coins.text));
  }

  [Fact]
  public void InstructionPanelFollowsTheEngine()
  {
    Load("Gameplay");
    Assert.True(Shown("InstructionPanel") && GM.KeyButtonAnimator.enabled);
    // Scaled up first so the test can see the scale go back to 1 once the engine starts.
    GM.KeyButton.transform.localScale = new Vector3(2, 2, 2);
    Game.Do("engine");
    Assert.False(Shown("InstructionPanel") || GM.KeyButtonAnimator.enabled);
    Assert.Equal(new Vector3(1, 1, 1), GM.KeyButton.transform.localScale);
    // An object made outside Build still joins the scene list through its constructor and becomes
    // the active vehicle with its engine off.
    GM.SetActiveVehicle(new GameObject("Other").AddComponent<RCC_CarControllerV3>().gameObject);
    GM.BackToGameplay();
    Assert.Equal((true, 0, true), (Shown("InstructionPanel"), GM.RccCanvas.GetComponent<Canvas>().targetDisplay, GM.RccCamera.activeSelf));
  }

  [Fact]
  public void StartingAMissionPutsTheVehicleAtItsStartAndRunsTheTimer()
  {
    StartMission();
    // The vehicle and the camera are both expected at the mission start, x = 500.
    Assert.Equal((PositionOf("MissionStartingposition"), PositionOf("MissionStartingposition")), (Vehicle.transform.position, GM.RccCamera.transform.position));
    Assert.Equal((true, true, false, false), (Shown("Checkpointscene"), Shown("MissionsObstacles"), Shown("MissionStartScreen"), Shown("MissionCompleteScreen")));
    Assert.Equal("30", TimerText);
    // 50 frames make one game second, so the ceiling shown drops from 30 to 29.
    Engine.Run(1);
    Assert.Equal("29", TimerText);
  }

  [Fact]
  public void PassingTheCheckpointsInTurnCompletesTheMission()
  {
    StartMission();
    // Checkpoint 2 reached first doesn't count, because only the next checkpoint in turn is
    // polled.
    Game.Do("drive Checkpoint2");
    Assert.False(Shown("GameCompleteScreen"));
    Game.Do("drive Checkpoint1");
    Game.Do("drive Checkpoint2");
    // The 50000 coins come from the marker's CoinsToCollectAfterCompletion.
    Assert.Equal((true, true, "50000"), (Shown("GameCompleteScreen"), Shown("MissionCompleteScreen"), GM.Coins.text));
    // Restored to 1 so the 31 s run covers full game time, past the 30 s limit, without the
    // mission failing.
    Time.timeScale = 1;
    Engine.Run(31);
    Assert.False(Shown("MissionFailScreen"));
  }

  [Fact]
  public void RunningOutOfTimeFailsTheMission()
  {
    StartMission();
    Engine.Run(30);
    Assert.Equal((true, 0.01f), (Shown("MissionFailScreen"), Time.timeScale));
    // The failure message set here must still be there after ResumeFromLastMission.
    GM.UpdateMessageTextGameFailed();
    GM.ResumeFromLastMission();
    Assert.Equal("Failed To Complete Mission", GM.MessageScreen.GetComponent<Text>().text);
  }

  [Fact]
  public void RestartingAMissionStartsItAgain()
  {
    StartMission();
    Engine.Run(30);
    // Moved off the start point so the restart's move back can be seen.
    Vehicle.transform.position = new Vector3();
    Handler.RestartMissionButtonPressed();
    Assert.False(Shown("MissionFailScreen"));
    // A restart, like a start, gets 1.6 s of frames before the vehicle and timer are checked.
    Engine.Run(1.6f);
    Assert.Equal((PositionOf("MissionStartingposition"), "30"), (Vehicle.transform.position, TimerText));
  }

  [Fact]
  public void LeavingAMissionPutsEverythingBack()
  {
    StartMission();
    // Lowered to 20000 to check the grouped number in the message.
    GM.LastMissionGameObject.GetComponent<missionenablerscript>().CoinsToCollectAfterCompletion = 20000;
    Game.Do("drive Checkpoint1");
    Game.Do("drive Checkpoint2");
    GM.ResumeFromLastMission();
    Assert.Equal(new Vector3(50, 0, 0), Vehicle.transform.position); // where the marker stands
    Assert.Equal((false, false, false, true, true), (Shown("Checkpointscene"), Shown("MissionsObstacles"), Shown("MissionMarker"), Shown("Checkpoint1"), Shown("MessageScreen")));
    Assert.Equal("Congratulations You Earned 20,000 Coins For Completing Missions", GM.MessageScreen.GetComponent<Text>().text);
    // Over 31 s the marker, hidden for 5 s, is back, and the finished mission's timer must not
    // fail it.
    Engine.Run(31);
    Assert.Equal((true, false), (Shown("MissionMarker"), Shown("MissionFailScreen")));
  }

  [Fact]
  public void DriftModeToggleSwitchesBothWays()
  {
    Load("Gameplay");
    // Set explicitly because RCC_Settings.Instance is static and Engine.Reset doesn't clear it.
    RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Default;
    GM.DriftModeToggle();
    Assert.Equal(RCC_Settings.BehaviorType.Drift, RCC_Settings.Instance.behaviorType);
    // A second toggle from Drift gives Custom, not Default.
    GM.DriftModeToggle();
    Assert.Equal(RCC_Settings.BehaviorType.Custom, RCC_Settings.Instance.behaviorType);
  }

  [Fact]
  public void PauseAndResume()
  {
    Load("Gameplay");
    Handler.PauseButtonPressed();
    Assert.Equal((true, 0.01f), (Shown("PauseScreen"), Time.timeScale));
    Handler.ResumeButtonPressed();
    Assert.Equal((false, 1f), (Shown("PauseScreen"), Time.timeScale));
  }

  [Theory]
  [InlineData(0, 1)]
  [InlineData(2, 2)]
  public void NextLevelMovesOnWhileALevelIsLeftThenRestarts(int level, int next)
  {
    PlayerPrefs.SetInt("SelectedLevel", level);
    // With 3 levels, index 0 should move to 1, while the last index, 2, stays 2.
    PlayerPrefs.SetInt("TotalLevels", 3);
    Load("Gameplay");
    Handler.NextLevelButtonPressed();
    // The scene stays MASHInGameLoading until one more frame runs its Start, which opens Gameplay.
    Assert.Equal(("MASHInGameLoading", next), (Engine.Scene, PlayerPrefs.GetInt("SelectedLevel")));
    Engine.Frame();
    Assert.Equal("Gameplay", Engine.Scene);
  }

  [Fact]
  public void HomeGoesToTheMainMenu()
  {
    Load("Gameplay");
    Handler.HomeButtonPressed();
    // The extra frame lets the loading scene's Start open MainMenu.
    Engine.Frame();
    Assert.Equal("MainMenu", Engine.Scene);
  }

  [Theory]
  [InlineData(1, 2, 3)] // the highest level unlocks the next
  [InlineData(0, 2, 2)] // a replayed lower level unlocks nothing
  [InlineData(2, 3, 3)] // the last level unlocks nothing
  public void LevelCompleteUnlocksOnlyTheNextLevel(int level, int unlocked, int expected)
  {
    PlayerPrefs.SetInt("SelectedLevel", level);
    PlayerPrefs.SetInt("UnlockedLevelsCount", unlocked);
    PlayerPrefs.SetInt("TotalLevels", 3);
    Load("Gameplay");
    GameplayScreensHandler.ShowLevelCompleteScreen();
    // Called twice to check that a second call unlocks no further level.
    GameplayScreensHandler.ShowLevelCompleteScreen();
    Assert.Equal((true, expected), (Shown("GameCompleteScreen"), PlayerPrefs.GetInt("UnlockedLevelsCount")));
  }

  [Fact]
  public void TheCardScreenComesBeforeLevelComplete()
  {
    Load("Gameplay");
    // With a card to give, completing first shows the card screen; giving the card then shows the
    // complete screen.
    Handler.GiveCardOnLevelComplete = true;
    Handler.LevelDidCompletedNonStatic();
    Assert.Equal((true, false), (Shown("RandomCardScreen"), Shown("GameCompleteScreen")));
    Handler.GiftDidGivenNonStatic();
    Assert.Equal((false, true), (Shown("RandomCardScreen"), Shown("GameCompleteScreen")));
  }
}
