using UnityEngine;

// A level's root, with the place where the player's vehicle starts.
public class Enviroment : MonoBehaviour
{
  public Transform playerStartingPosition;
}
