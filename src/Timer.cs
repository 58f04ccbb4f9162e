/*
 * Counts down by Time.deltaTime each frame while running and shows the ceiling of the time left on
 * the manager's timer text (29.98 shows 30). At zero it stops and calls LevelFailed once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The mission timer, on GameplayManager's object. It counts down in game time.
public class Timer : MonoBehaviour
{
  public float timeLeft;
  private bool running;

  public void StartTimer(float maxtime)
  {
    timeLeft = maxtime;
    running = true;
  }

  public void StopTimer()
  {
    running = false;
  }

  public void ResetTimer()
  {
    timeLeft = 0;
  }

  void Update()
  {
    if (!running) return;
    timeLeft -= Time.deltaTime;
    GameplayManager manager = GetComponent<GameplayManager>();
    manager.timertext.GetComponent<Text>().text = ((int)Math.Ceiling(timeLeft)).ToString();
    if (timeLeft <= 0)
    {
      running = false;
      manager.LevelFailed();
    }
  }
}
