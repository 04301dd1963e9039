/*
 * Raises OnTouch with this object when NGUI reports a press going down; releases raise nothing.
 */
using UnityEngine;

public class BodyPartsAnimation : MonoBehaviour {

  public string AnimationName = string.Empty;
  public string SoundIDSuffix = string.Empty;

  public delegate void EventTouch(GameObject sender);
  public event EventTouch OnTouch;
  void OnPress(bool isPressed)
  {
    if (isPressed && OnTouch != null)
    {
      OnTouch(gameObject);
    }
  }
}
