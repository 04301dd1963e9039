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
		// Tick once at once, then every second.
		InvokeRepeating ("Tick", 0, 1);	
	}
	
	void Tick ()
	{
		int curHour = 0;
		if (HandType == eHandType.Hour) {
			curHour = System.DateTime.Now.Hour;
			// 30° per hour, negative to turn clockwise; 15 gives -450°, the same as 3. Minutes
			// don't move the hour hand.
			transform.localRotation = Quaternion.Euler (0, 0, -30 * curHour);
		} else if (HandType == eHandType.Minute) {
			curHour = System.DateTime.Now.Minute;
			transform.localRotation = Quaternion.Euler (0, 0, -6 * curHour);
		} else {
			curHour = System.DateTime.Now.Second;
			transform.localRotation = Quaternion.Euler (0, 0, -6 * curHour);
		}
	}
}
