// Stand-in for NGUI 3 (UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UIPanel, UIAtlas):
// widgets hold their colour, alpha, size, depth, pivot and text; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>The colour's alpha, as in NGUI.</summary>
	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth { get; set; }

	public Pivot pivot { get; set; } = Pivot.Center;

	// NGUI keeps widgets at least 2 units wide and high.
	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, 2); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, 2); }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>No art is loaded, so there is no pixel size to snap to.</summary>
	public virtual void MakePixelPerfect()
	{
	}

	/// <summary>The widget's rectangle in its own local space: the pivot is at the origin.</summary>
	internal Rect localRect
	{
		get
		{
			int p = (int)pivot;
			float px = (p % 3) * 0.5f;          // left 0, centre 0.5, right 1
			float py = 1f - (p / 3) * 0.5f;     // top 1, middle 0.5, bottom 0
			return new Rect(-px * mWidth, -py * mHeight, mWidth, mHeight);
		}
	}
}

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
	public enum Effect { None }

	string mText = "";
	int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Clamp(value, 0, 256); }
	}

	public Effect effectStyle { get; set; }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	bool mClipped;

	/// <summary>Clip region: centre (x, y) and size (z, w), in the panel's local space.</summary>
	internal Vector4 baseClipRegion;
	/// <summary>How far the clip region has been scrolled (see UIScrollView.MoveRelative).</summary>
	internal Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get; set; }

	/// <summary>The clip width, or the screen's when the panel does not clip.</summary>
	public float width
	{
		get { return mClipped ? baseClipRegion.z : Screen.width; }
	}

	/// <summary>Sets the clip region to a width x height area centred on (x, y).</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		mClipped = true;
		baseClipRegion = new Vector4(x, y, width, height);
	}
}
