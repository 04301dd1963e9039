// Stand-in for the game maker's Unity component library (LB*): LBJellyObject, a soft body driven by reference points.
using UnityEngine;

/// <summary>Holds the soft-body settings; no soft body is simulated, so Jump changes nothing.</summary>
public class LBJellyObject : MonoBehaviour
{
	public GameObject ReferencePointRoot;
	public bool IsInterconnect;
	public float ViscosityFactor;
	public float Mass;
	public float Drag;
	public float JDamper;
	public float JSpring;
	public float ReferencePointRadius;

	public void Jump(float force)
	{
	}
}
