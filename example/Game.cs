// The example plays the host's part: it builds each scene's objects when SceneManager loads it,
// runs the engine's frames and turns typed lines into what a player does.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each call to Obj below registers the new object with the engine through the GameObject
/// constructor, so every object Build makes is part of the scene that was just loaded.
/// </summary>
public static class Game
{
  /// <summary>
  /// Creates a named object at (x, 0, 0) and sets its active state before any component is added to
  /// it.
  /// </summary>
  static GameObject Obj(string name, float x = 0, bool active = true)
  {
    var o = new GameObject(name);
    o.transform.position = new Vector3(x, 0, 0);
    o.SetActive(active);
    return o;
  }

  /// <summary>
  /// The component goes onto an object whose active state Obj has already set, so
  /// With&lt;Text&gt;("TimerText", 0, false) gives a Text on an object that starts hidden.
  /// </summary>
  static T With<T>(string name, float x = 0, bool active = true) where T : Component, new() => Obj(name, x, active).AddComponent<T>();

  /// <summary>
  /// SceneManager.LoadScene calls this through Engine.Build after the old scene's objects are
  /// unloaded; a scene name it doesn't know builds nothing.
  /// </summary>
  public static void Build(string scene)
  {
    // The three toggles are made in the order City, Offroad, Desert and passed to the dialog as
    // one array.
    if (scene == "MainMenu")
      With<EnviromentSelection>("EnvDialog").Environments = new[] { "City", "Offroad", "Desert" }.Select(n => With<Toggle>(n + "Toggle")).ToArray();
    // On the first frame, its Start opens the scene stored under MASHSceneToLoadName.
    if (scene == "MASHInGameLoading")
      With<MASHInGameLoading>("Loader");
    // MainMenu and the loading scene end here; only Gameplay builds the rest.
    if (scene != "Gameplay")
      return;
    var m = With<GameplayManager>("GameManager");
    // Set so FindGameObjectWithTag("GameManager") can reach this object.
    m.gameObject.tag = "GameManager";
    // Timer has to share the manager's object, because Timer.Update finds GameplayManager with
    // GetComponent on its own object.
    m.gameObject.AddComponent<Timer>();
    m.GPSH = With<GameplayScreensHandler>("GamePlaySceneHandler");
    foreach (var n in new[] { "PauseScreen", "GameCompleteScreen", "GameFailScreen", "MissionFailScreen", "MissionCompleteScreen" })
      Obj(n);
    // This screen starts hidden, so only this field reaches it; Find skips inactive objects.
    m.GPSH.RandomCardScreen = Obj("RandomCardScreen", 0, false);
    // Find only sees active objects, which is why these two screens are built active above.
    m.MissionScreen = GameObject.Find("MissionCompleteScreen");
    m.MissionFailedScreen = GameObject.Find("MissionFailScreen");
    // Three environments whose start markers stand at x = 10, 110 and 210 (100 * i + 10). That
    // keeps each start far from the mission points at 50, 500, 600 and 700, beyond the 3-unit
    // reach the polling scripts use.
    m.enviroments = new[] { 0, 1, 2 }.Select(i =>
    {
      var e = With<Enviroment>("Enviroment" + i);
      e.playerStartingPosition = Obj("StartingPosition" + i, 100 * i + 10).transform;
      return e;
    }).ToArray();
    // Car and Jeep, in that order, each carrying the RCC_CarControllerV3 that the engine command
    // and Status read.
    m.playerVehiclesPrefabs = new[] { "Car", "Jeep" }.Select(n => With<RCC_CarControllerV3>(n).gameObject).ToArray();
    // Once removed from Engine.Objects, these objects get no Start or Update and Find can't reach
    // them.
    Engine.Objects.RemoveAll(m.playerVehiclesPrefabs.Contains); // prefabs are assets, not scene objects
    m.RccCanvas = With<Canvas>("RCCCanvas").gameObject;
    m.RccCamera = Obj("RCCCamera");
    m.instructionPanel = Obj("InstructionPanel");
    m.Coins = With<Text>("Coins");
    // The clip's name is the only thing a sound log line shows.
    m.Clip = new AudioClip { name = "Coin" };
    m.timertext = With<Text>("TimerText", 0, false).gameObject;
    m.KeyButton = With<Animator>("KeyButton").gameObject;
    // SetMessage writes to the Text added next, and Status reads it.
    m.MessageScreen = With<CoinsEarnedScreen>("MessageScreen", 0, false).gameObject;
    m.MessageScreen.AddComponent<Text>();
    m.MissionStartScreen = Obj("MissionStartScreen", 0, false);
    m.Cube = Obj("Cube");
    // The mission object starts inactive, so its checkpoint polling in Update doesn't run until it
    // is activated.
    var mission = With<MissionManager>("Checkpointscene", 0, false);
    mission.Checkpointscene = mission.gameObject;
    mission.MissionStartingposition = Obj("MissionStartingposition", 500);
    mission.maxtime = 30;
    mission.MissionsObstacles = Obj("MissionsObstacles", 0, false);
    // The checkpoints stand 100 apart, so reaching one never counts as reaching the other.
    mission.Checkpoints = new[] { Obj("Checkpoint1", 600), Obj("Checkpoint2", 700) };
    m.Missions = new[] { mission };
    // The marker at x = 50 is active, so it polls the vehicle's distance every frame.
    With<missionenablerscript>("MissionMarker", 50).CoinsToCollectAfterCompletion = 50000;
  }

  // One typed line, then a frame.
  public static void Do(string line)
  {
    // Empty entries are dropped, and Main skips blank lines, so words[0] always exists.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Read before the command runs. It is null while GameplayManager.Instance is null; then engine
    // and drive throw, and Main reports the error.
    var vehicle = GameplayManager.Instance?.activatedPlayerVehicle;
    // "wait 1.5" runs Math.Round(1.5 / 0.02) = 75 frames. For pref, TryParse decides the type:
    // "pref TotalCoins 5" stores an int, anything else stores a string.
    if (words[0] == "wait")
      Engine.Run(float.Parse(words[1]));
    else if (words[0] == "pref" && int.TryParse(words[2], out int value))
      PlayerPrefs.SetInt(words[1], value);
    else if (words[0] == "pref")
      PlayerPrefs.SetString(words[1], words[2]);
    else if (words[0] == "engine")
      vehicle.GetComponent<RCC_CarControllerV3>().engineRunning = true;
    else if (words[0] == "drive")
      vehicle.transform.position = GameObject.Find(words[1]).transform.position;
    else
    {
      // Any other line names an active object and a method, as in "EnvDialog SelectEnviroment 9";
      // the target is the first MonoBehaviour on that object.
      var script = GameObject.Find(words[0]).GetComponent<MonoBehaviour>();
      // Matches by name and by the number of words after it; First throws when nothing matches.
      var method = script.GetType().GetMethods().First(x => x.Name == words[1] && x.GetParameters().Length == words.Length - 2);
      // Every parameter is filled from the third word: a GameObject parameter by Find on that
      // name, any other type by Convert.ChangeType. Exceptions from the call come back wrapped,
      // and Main unwraps them.
      method.Invoke(script, method.GetParameters().Select(p => p.ParameterType == typeof(GameObject) ? GameObject.Find(words[2]) : Convert.ChangeType(words[2], p.ParameterType)).ToArray());
    }
    // A frame follows every command, so Start and Update see the change before Status prints.
    Engine.Frame();
  }

  static string Status()
  {
    // Active objects whose names contain one of these words, plus any toggle that is on.
    var shown = Engine.Objects.Where(o => o.activeSelf && (Regex.IsMatch(o.name, "Screen|Panel|Dialog|Checkpoint|Obstacles|Marker|Camera|Text") || o.GetComponent<Toggle>()?.isOn == true));
    var s = $"[{Engine.Scene}] shown: {string.Join(",", shown.Select(o => o.name))}";
    var m = GameplayManager.Instance;
    // An unloaded manager compares equal to null through Object's ==, so MainMenu prints only the
    // shown list.
    if (m != null && m.activatedPlayerVehicle != null)
      s += $" | coins {m.Coins.text} | timer {m.timertext.GetComponent<Text>().text} | message {m.MessageScreen.GetComponent<Text>().text}"
        + $" | {m.activatedPlayerVehicle.name} at {m.activatedPlayerVehicle.transform.position}, engine {(m.activatedPlayerVehicle.GetComponent<RCC_CarControllerV3>().engineRunning ? "on" : "off")}, key {(m.KeyButtonAnimator.enabled ? "animating" : "still")}"
        + $" | RCC canvas display {m.RccCanvas.GetComponent<Canvas>().targetDisplay}";
    // timeScale and the drive mode are static, so they print in every scene.
    return s + $" | time scale {Time.timeScale} | drive mode {RCC_Settings.Instance.behaviorType}";
  }

  static void Main()
  {
    // Must be set before the first LoadScene, which calls it.
    Engine.Build = Build;
    SceneManager.LoadScene("MainMenu");
    // This frame runs the menu's Start methods before the first status line.
    Engine.Frame();
    Console.WriteLine(Status());
    for (string line; (line = Console.ReadLine()) != null;)
    {
      if (line.Trim() == "") continue;
      // A failing command is reported and the loop goes on.
      try { Do(line); }
      catch (Exception e) { Console.WriteLine("Can't: " + (e.InnerException ?? e).Message); }
      Console.WriteLine(Status());
    }
  }
}
