/*
 * Once a second, turns this hand to the device's local time for its type: hour, minute or second.
 */
using UnityEngine;

public class ClockHand : MonoBehaviour
{
	public enum eHandType
	{
		Hour,
		Minute,
		Second,
	}
	
	public eHandType HandType;
	
	void Start ()
	{
		InvokeRepeating ("Tick", 0, 1);	
	}
	
	void Tick ()
	{
		int curValue = 0;
		if (HandType == eHandType.Hour) {
			curValue = System.DateTime.Now.Hour;
			// Each hour is 30 degrees, and the negative sign turns the hand clockwise about Z.
			// Hour 15 gives -450, which is the 3 o'clock position. The hour hand steps once an
			// hour and does not move in between.
			transform.localRotation = Quaternion.Euler (0, 0, -30 * curValue);
		} else if (HandType == eHandType.Minute) {
			curValue = System.DateTime.Now.Minute;
			// 60 steps of 6 degrees make one full turn, for both minutes and seconds.
			transform.localRotation = Quaternion.Euler (0, 0, -6 * curValue);
		} else {
			curValue = System.DateTime.Now.Second;
			transform.localRotation = Quaternion.Euler (0, 0, -6 * curValue);
		}
	}
}
