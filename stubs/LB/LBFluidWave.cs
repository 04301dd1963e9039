// Stand-in for the game maker's Unity component library (LB*): LBFluidWave, a rippling liquid surface.
using UnityEngine;

/// <summary>
/// Holds the surface settings; no surface is simulated, so the AddWave calls change nothing. A press on it
/// (NGUI OnPress(true)) raises OnTouch.
/// </summary>
public class LBFluidWave : MonoBehaviour
{
	public delegate void EventTouch(LBFluidWave sender);

	public event EventTouch OnTouch;

	public float BaseHeight;
	public Color Color = Color.white;
	public float Damping;
	public float DestoryDamping;
	public float DestoryDelay;
	public float Duration;
	public int EdgeLayerMask;
	public float Frequency;
	public float MaxRange;
	public float MoveSpeed;
	public int Precision;
	public int PrecisionCircle;

	void OnPress(bool pressed)
	{
		if (enabled && pressed && OnTouch != null)
			OnTouch(this);
	}

	public void AddWaveInLocalPosition(Vector2 localPosition, float a, float b, float c, float d, float e, float f, float g)
	{
	}

	public void AddWaveInWorldPosition(Vector3 worldPosition, float a, float b, float c, float d, float e, float f, float g)
	{
	}
}
