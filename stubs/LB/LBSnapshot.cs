// Stand-in for the game maker's Unity component library (LB*): LBSnapshot, the panel that shows a taken photo.
using UnityEngine;

/// <summary>The current snapshot panel; ShowSnapshot keeps the photo and shows the panel (its object is activated).</summary>
public class LBSnapshot : MonoBehaviour
{
	public static LBSnapshot Current;

	private Texture2D mTexture;

	void Awake()
	{
		Current = this;
	}

	void OnEnable()
	{
		Current = this;
	}

	void OnDestroy()
	{
		if (Current == this)
			Current = null;
	}

	public void ShowSnapshot(Texture2D texture)
	{
		mTexture = texture;
		gameObject.SetActive(true);
	}
}
