/*
 * Sets the render queue of the shared materials on this object and on all its descendants, by
 * recursion. It also runs in the editor. In play mode, Start invokes Update at once, and Update
 * then disables the component, so the work happens a single time. Because shared materials are
 * changed, every renderer using those materials is affected.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueueAdjust : MonoBehaviour
{
	public int RenderQueue = 3000;
	public bool IsMultiMat = false;
	
	void Start ()
	{
		Invoke ("Update", 0);
	}
	
	void Update ()
	{
		SetRenderQueue (this.gameObject);

		if (Application.isPlaying) {
			this.enabled = false;
		}
	}

	protected void SetRenderQueue (GameObject go)
	{
		Renderer goRenderer = go.renderer;
		// IsMultiMat chooses between every material slot and the single sharedMaterial.
		if (IsMultiMat) {
			if (goRenderer != null && goRenderer.sharedMaterials != null) {
				for (int i = 0; i < goRenderer.sharedMaterials.Length; ++i) {
					if (goRenderer.sharedMaterials [i] != null)
						goRenderer.sharedMaterials [i].renderQueue = RenderQueue;
				}
			}
		} else {
			if (goRenderer != null && goRenderer.sharedMaterial != null) {
				goRenderer.sharedMaterial.renderQueue = RenderQueue;
			}
		}

		for (int i = 0; i < go.transform.childCount; ++i) {
			SetRenderQueue (go.transform.GetChild (i).gameObject);
		}
	}
}
