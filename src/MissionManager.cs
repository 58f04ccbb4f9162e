using UnityEngine;

// A mission, on its Checkpointscene. With no physics, passing a checkpoint is polled from the
// vehicle's position; the checkpoints must be passed in turn.
public class MissionManager : MonoBehaviour
{
  public GameObject Checkpointscene;
  public GameObject MissionStartingposition;
  public float maxtime;
  public GameObject MissionsObstacles;
  public GameObject[] Checkpoints;
  private int passedCheckpoints;

  void Update()
  {
    if (passedCheckpoints == Checkpoints.Length) return;
    GameObject next = Checkpoints[passedCheckpoints];
    if (Vector3.Distance(GameplayManager.Instance.activatedPlayerVehicle.transform.position, next.transform.position) < 3)
    {
      next.SetActive(false);
      passedCheckpoints++;
      if (passedCheckpoints == Checkpoints.Length) GameplayManager.Instance.LevelCompleted();
    }
  }

  public void ResetCheckpoints()
  {
    passedCheckpoints = 0;
    foreach (GameObject checkpoint in Checkpoints) checkpoint.SetActive(true);
  }
}
