/*
 * Keeps the camera behind and above Target, easing toward where it should be. Init snaps the
 * camera into place at Height above the target and Distance behind along the target's yaw.
 * LateUpdate then eases the distance, height and yaw each frame at rates scaled by deltaTime,
 * rebuilds the position and looks at a point Rise above the target. Without Init, the eased
 * distance and yaw start from zero.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class SmoothCamera : MonoBehaviour
{
	
	public GameObject Target;
	public float Height = 8.0f;
	public float Distance = 12.0f;
	public float Rise = 0.0f;

	public float HeightAdvance = 1.0f;
	public float AngleAdvance = 1.0f;
	public float DistanceAdvance = 3.0f;

	protected float mLastRotateY;
	protected float mLastDistance;

	public void Init ()
	{
		transform.position = Target.transform.position + Vector3.up.normalized * Height;
		transform.position -= Quaternion.Euler (0, Target.transform.rotation.eulerAngles.y, 0) * Vector3.forward * Distance;
		mLastRotateY = Target.transform.rotation.eulerAngles.y;
		transform.LookAt (Target.transform.position + Vector3.up.normalized * Rise);
		
		mLastDistance = Distance;
	}
	
	void LateUpdate ()
	{
        if (!Target) {
            return;
        }
		mLastDistance = Mathf.Lerp (mLastDistance, Distance, Time.deltaTime * DistanceAdvance);
		
		float height = Target.transform.position.y + Height;
		// The height is eased from the camera's current world y and then made relative to the
		// target. Target y 0, Height 8, camera y 4, rate 1 and dt 0.02 give 4 + 4 × 0.02 = 4.08.
		height = Mathf.Lerp (transform.position.y, height, HeightAdvance * Time.deltaTime);
		height -= Target.transform.position.y;
		
		float rotateY = Target.transform.rotation.eulerAngles.y;
		// LerpAngle takes the short way across the 0/360 wrap, so a yaw going from 350 to 10 does
		// not swing back through 180.
		rotateY = Mathf.LerpAngle (mLastRotateY, rotateY, AngleAdvance * Time.deltaTime);
		mLastRotateY = rotateY;
		
		this.transform.position = Target.transform.position + Vector3.up.normalized * height;
		transform.position -= Quaternion.Euler (0, rotateY, 0) * Vector3.forward * mLastDistance;
		
		transform.LookAt (Target.transform.position + Vector3.up.normalized * Rise);
	}
}
