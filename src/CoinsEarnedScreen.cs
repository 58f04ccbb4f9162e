using UnityEngine;
using UnityEngine.UI;

public class CoinsEarnedScreen : MonoBehaviour
{
  // Shows the text on the message screen's Text.
  public void SetMessage(string text)
  {
    GetComponent<Text>().text = text;
  }
}
