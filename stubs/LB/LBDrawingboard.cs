// Stand-in for the game maker's Unity component library (LB*): LBDrawingboard, a board painted by rays or screen points.
using UnityEngine;

/// <summary>
/// Nothing is drawn; the board keeps a 32x32 record of which parts have been painted. The board is taken to be the unit
/// square centred on the object's origin in its local XY plane (a Unity quad), so its world size is the transform's
/// scale. A brush of size s covers s * 0.1 of the board's side per axis (at least the cell under the point).
/// </summary>
public class LBDrawingboard : MonoBehaviour
{
	private const int GridSize = 32;
	private const float BrushScale = 0.1f;

	/// <summary>Spacing in screen pixels between the points DrawLine paints.</summary>
	public int Linegap = 2;

	private bool[,] mPainted = new bool[GridSize, GridSize];
	private int mPaintedCount;
	private string mBrushShader;

	public void SetPaintBrushShader(string shaderName)
	{
		mBrushShader = shaderName;
	}

	/// <summary>Paints where the ray meets the board; false if it misses.</summary>
	public bool DrawPoint(Ray ray, Color color, Vector2 size)
	{
		Plane plane = new Plane(transform.forward, transform.position);
		float distance;
		if (!plane.Raycast(ray, out distance))
			return false;
		Vector3 local = transform.InverseTransformPoint(ray.GetPoint(distance));
		float u = local.x + 0.5f;
		float v = local.y + 0.5f;
		if (u < 0 || u > 1 || v < 0 || v > 1)
			return false;
		Paint(u, v, size);
		return true;
	}

	/// <summary>Paints where the screen point (seen through Camera.main) meets the board.</summary>
	public bool DrawPoint(Vector3 screenPosition, Color color, Vector2 size)
	{
		Camera cam = Camera.main;
		if (cam == null)
			return false;
		return DrawPoint(cam.ScreenPointToRay(screenPosition), color, size);
	}

	/// <summary>Paints points every Linegap pixels from start to end (screen positions).</summary>
	public void DrawLine(Vector3 start, Vector3 end, Color color, Vector2 size)
	{
		float length = Vector2.Distance(start, end);
		int steps = Mathf.Max(1, Mathf.CeilToInt(length / Mathf.Max(1, Linegap)));
		for (int i = 0; i <= steps; ++i)
			DrawPoint(Vector3.Lerp(start, end, (float)i / steps), color, size);
	}

	/// <summary>True once at least this share (0-1) of the board has been painted.</summary>
	public bool IsFinishDraw(float rate)
	{
		return mPaintedCount >= rate * GridSize * GridSize;
	}

	public void Clear()
	{
		mPainted = new bool[GridSize, GridSize];
		mPaintedCount = 0;
	}

	// Marks the cells whose centres lie inside the brush rectangle around (u, v), and the cell under (u, v).
	private void Paint(float u, float v, Vector2 size)
	{
		float hu = size.x * BrushScale / 2;
		float hv = size.y * BrushScale / 2;
		for (int x = 0; x < GridSize; ++x)
		{
			float cu = (x + 0.5f) / GridSize;
			if (Mathf.Abs(cu - u) > hu)
				continue;
			for (int y = 0; y < GridSize; ++y)
			{
				if (Mathf.Abs((y + 0.5f) / GridSize - v) <= hv)
					Mark(x, y);
			}
		}
		Mark(Mathf.Min((int)(u * GridSize), GridSize - 1), Mathf.Min((int)(v * GridSize), GridSize - 1));
	}

	private void Mark(int x, int y)
	{
		if (mPainted[x, y])
			return;
		mPainted[x, y] = true;
		mPaintedCount++;
	}
}
