// Stand-in for the Unity engine: only the members the scripts and the example call, with a frame
// loop (Engine) that plays the engine's part. Scenes are built by the host through Engine.Build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Engine
  {
    public static Action<string> Build;
    public static string Scene;
    public static List<GameObject> Objects = new List<GameObject>();
    public static float Now;
    static List<(float at, MonoBehaviour owner, Action run)> pending = new List<(float, MonoBehaviour, Action)>();

    // One frame of 0.02 s: Start before a script's first Update, then Update, then due Invokes and
    // coroutines, all on game time scaled by Time.timeScale.
    public static void Frame()
    {
      Time.deltaTime = 0.02f * Time.timeScale;
      Now += Time.deltaTime;
      var scripts = Objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
      foreach (var b in scripts.Where(b => !b.started)) { b.started = true; if (!b.gone) b.Call("Start"); }
      foreach (var b in scripts) if (!b.gone && b.enabled && b.gameObject.activeSelf) b.Call("Update");
      foreach (var p in pending.Where(p => p.at <= Now).ToList()) { pending.Remove(p); if (!p.owner.gone) p.run(); }
    }

    public static void Run(float seconds)
    {
      for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Frame();
    }

    internal static void Later(float delay, MonoBehaviour owner, Action run) => pending.Add((Now + delay, owner, run));

    internal static void Step(MonoBehaviour owner, IEnumerator routine)
    {
      if (routine.MoveNext()) Later((routine.Current as WaitForSeconds)?.seconds ?? 0, owner, () => Step(owner, routine));
    }

    internal static void Unload()
    {
      foreach (var o in Objects) { o.gone = true; o.components.ForEach(c => c.gone = true); }
      Objects.Clear();
    }

    public static void Reset()
    {
      Unload();
      pending.Clear();
      PlayerPrefs.DeleteAll();
      Time.timeScale = 1;
      Now = 0;
    }
  }

  public class Object
  {
    public string name;
    internal bool gone;

    // As in Unity, an object of an unloaded scene equals null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.gone) && (b is null || b.gone);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object b && this == b;
    public override int GetHashCode() => base.GetHashCode();

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      // Only a GameObject can be copied here, and the clone is active whatever the original's
      // state, whereas Unity also clones from a component and keeps the original's active state.
      var prefab = original as GameObject;
      var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
      foreach (var c in prefab.components.Skip(1)) copy.Add((Component)c.MemberwiseClone());
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      return copy as T;
    }
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
      this.name = name;
      transform = Add(new Transform());
      Engine.Objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => Add(new T());

    internal T Add<T>(T c) where T : Component
    {
      c.gameObject = this;
      // Awake runs even when the object is inactive, unlike Unity, which waits until the
      // GameObject is activated.
      components.Add(c);
      (c as MonoBehaviour)?.Call("Awake");
      return c;
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
  }

  public class Component : Object
  {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
  }

  public class Transform : Component
  {
    public Vector3 position, localScale = new Vector3(1, 1, 1);
    public Quaternion rotation;
  }

  public class Behaviour : Component { public bool enabled = true; }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;

    /// <summary>
    /// Later steps go on while the object is deactivated, as long as it isn't unloaded, unlike
    /// Unity, which stops a GameObject's coroutines when it is deactivated.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    public void Invoke(string methodName, float time) => Engine.Later(time, this, () => Call(methodName));

    // Like Unity, an exception in a script is logged and the frame goes on.
    internal void Call(string method)
    {
      try { GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null); }
      catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
    }
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    public override string ToString() => $"({x}, {y}, {z})";
  }

  public struct Quaternion { public float x, y, z, w; }

  public static class PlayerPrefs
  {
    static Dictionary<string, object> prefs = new Dictionary<string, object>();
    public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
    public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? v as string : "";
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetString(string key, string value) => prefs[key] = value;
    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static void DeleteAll() => prefs.Clear();
    public static void Save() { } // kept in memory only
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
  }

  public static class Time { public static float timeScale = 1, deltaTime; }

  public class WaitForSeconds
  {
    public float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
  }

  public class Animator : Behaviour { }
  public class AudioClip : Object { }

  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    /// <summary>
    /// Only logs the clip's name, where Unity plays the sound.
    /// </summary>
    public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip?.name);
  }

  public class Canvas : Behaviour { public int targetDisplay; }
}

namespace UnityEngine.UI
{
  public class Text : Behaviour { public string text; }
  public class Toggle : Behaviour { public bool isOn; }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    // Unloads the current scene's objects, then has the host build the named one.
    public static void LoadScene(string sceneName)
    {
      // The new scene is built before LoadScene returns, unlike Unity, which finishes the load in
      // the next frame.
      Engine.Unload();
      Engine.Scene = sceneName;
      Engine.Build(sceneName);
    }
  }
}
