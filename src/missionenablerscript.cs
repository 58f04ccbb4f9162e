/*
 * Polls every frame whether the vehicle is within 3 units. Only on entering, not while staying, it
 * records this marker as the manager's last mission and shows the start screen.
 * DisableAndReEnableWithDelay hides the marker for 5 game seconds.
 */
using UnityEngine;

// A mission marker. With no physics, reaching it is polled from the vehicle's position.
public class missionenablerscript : MonoBehaviour
{
  public int MissionIndex;
  public int CoinsToCollectAfterCompletion;
  private bool vehicleInside;

  void Update()
  {
    GameplayManager manager = GameplayManager.Instance;
    bool inside = Vector3.Distance(manager.activatedPlayerVehicle.transform.position, transform.position) < 3;
    if (inside && !vehicleInside)
    {
      manager.LastMissionGameObject = gameObject;
      manager.MissionStartScreen.SetActive(true);
    }
    vehicleInside = inside;
  }

  public void DisableAndReEnableWithDelay()
  {
    gameObject.SetActive(false);
    Invoke("ReEnable", 5);
  }

  void ReEnable()
  {
    gameObject.SetActive(true);
  }
}
