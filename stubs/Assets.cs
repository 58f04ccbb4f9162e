// Stand-ins for the outside assets: the car controller (RCC_CarControllerV3, RCC_Settings), the
// tween asset's camera fade (iTween) and the ad network (AdInitializer). They hold state or log.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { public bool engineRunning; }

public class RCC_Settings
{
  public enum BehaviorType { Default, Drift, Custom }
  public static RCC_Settings Instance = new RCC_Settings();
  public BehaviorType behaviorType;
}

public static class iTween
{
  public static void CameraFadeAdd() => Debug.Log("Fade added");
  public static void CameraFadeTo(float amount, float time) => Debug.Log($"Fade to {amount} over {time} s");
}

public static class AdInitializer
{
  public static void ShowGamePausedAdd() => Debug.Log("Ad: game paused");
  public static void ShowGameFaillScreenAdd() => Debug.Log("Ad: game failed");
  public static void ShowBackToMainMenuScreenAdd() => Debug.Log("Ad: back to main menu");
}
