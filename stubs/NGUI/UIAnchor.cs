// Stand-in for NGUI 3 (UIAnchor): holds the side and pixel offset it anchors to; nothing is laid out.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	// A field, as in NGUI: callers assign pixelOffset.y in place.
	public Vector2 pixelOffset = Vector2.zero;
}
