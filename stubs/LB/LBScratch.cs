// Stand-in for the game maker's Unity component library (LB*): LBScratch, scratch strokes drawn over the screen.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nothing is drawn. The touches it is given (NGUI OnPress/OnDrag messages) raise OnScratchDragBegin and, while pressed,
/// OnScratchDragMoving with the drag delta; AddScratch keeps a list of the strokes it was asked to draw.
/// </summary>
public class LBScratch : MonoBehaviour
{
	public delegate void EventScratchDragBegin(LBScratch sender);
	public delegate void EventScratchDragMoving(LBScratch sender, Vector2 force);

	public event EventScratchDragBegin OnScratchDragBegin;
	public event EventScratchDragMoving OnScratchDragMoving;

	public Color TopColor = Color.white;
	public Color MidColor = Color.white;
	public Color BottomColor = Color.white;

	private struct Stroke
	{
		public Vector2 Start, End;
		public Color Top, Mid, Bottom;
	}

	private readonly List<Stroke> mStrokes = new List<Stroke>();
	private bool mPressed;

	void OnPress(bool pressed)
	{
		if (!enabled)
			return;
		mPressed = pressed;
		if (pressed && OnScratchDragBegin != null)
			OnScratchDragBegin(this);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && mPressed && OnScratchDragMoving != null)
			OnScratchDragMoving(this, delta);
	}

	/// <summary>Records a stroke from start to end (viewport coordinates); the float parameters only shape the look.</summary>
	public void AddScratch(Vector2 start, Vector2 end, float a, float b, Color top, Color mid, Color bottom, float c, float d, float e)
	{
		mStrokes.Add(new Stroke { Start = start, End = end, Top = top, Mid = mid, Bottom = bottom });
	}
}
