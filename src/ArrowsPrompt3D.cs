/*
 * Shows a 3D arrow marker that bobs and spins without end, and fades it in or out on a chosen
 * parent. Generate makes an empty object named "_prompt" and adds the component, and Awake then
 * builds the arrow head and a stopped particle effect and starts two looping sequences. Show moves
 * the marker under a parent, fades the arrow head to opaque white and starts particle emission;
 * Hide fades it to transparent and stops the particles. OnDestroy kills both sequences along with
 * the object.
 */
using UnityEngine;
using Holoville.HOTween;
#pragma warning disable 618


public class ArrowsPrompt3D : MonoBehaviour
{
	public static ArrowsPrompt3D Generate ()
	{
		GameObject go = new GameObject ();
		ArrowsPrompt3D a = go.AddComponent <ArrowsPrompt3D>();
		go.name = "_prompt";
		return a;
	}

	protected GameObject mArrowHead;
	protected ParticleControl mParticle;
	protected Sequence mPosSeq;
	protected Sequence mRotateSeq;

	void OnDestroy ()
	{
		if (mPosSeq != null)
			mPosSeq.Kill ();
		if (mRotateSeq != null)
			mRotateSeq.Kill ();
	}

	void Awake ()
	{
		float h = 0.4f;
		mArrowHead = WJUtils.InstantiatePrefab ("Entity/Prefab/ArrowHead", this.gameObject);
		mArrowHead.transform.localRotation = Quaternion.Euler (180, 0, 0);
		mArrowHead.transform.localPosition = new Vector3 (0, h, 0);
		// Alpha starts at zero, so the arrow stays invisible until Show fades it in.
		mArrowHead.renderer.material.color = new Color (1, 1, 1, 0);

		mParticle = ParticleControl.Generate (this.gameObject, Vector3.zero, "ArrowHead");
		mParticle.IsAutoDestroy = false;
		mParticle.Stop ();

		mPosSeq = new Sequence ();
		// The first step returns the head to the base height h, so each loop rises 0.5 above h and
		// comes back down.
		mPosSeq.Append (HOTween.To (mArrowHead.transform, 0.15f, new TweenParms ().Prop ("localPosition", new Vector3 (0, h, 0))));
		mPosSeq.Append (HOTween.To (mArrowHead.transform, 0.4f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 0.5f + h, 0))));
		mPosSeq.Append (HOTween.To (mArrowHead.transform, 0.4f, new TweenParms ().Prop ("localPosition", new Vector3 (0, h, 0))));
		// In HOTween, -1 loops means the sequence repeats until it is killed.
		mPosSeq.loops = -1;	
		mPosSeq.Play ();

		mRotateSeq = new Sequence ();
		// The true flag makes the rotation relative, so each 2-second loop adds another 180
		// degrees about Y.
		mRotateSeq.Append (HOTween.To (mArrowHead.transform, 2, new TweenParms ().Prop ("localRotation", new Vector3 (0, 180, 0), true)));
		mRotateSeq.loops = -1;	
		mRotateSeq.Play ();
	}

	public void Show (GameObject parent, Vector3 offset)
	{
		// The local transform is reset after reparenting, so the marker sits at offset with unit
		// scale and no rotation in the parent's space.
		this.gameObject.transform.parent = parent.transform;
		this.gameObject.transform.localPosition = offset;
		this.gameObject.transform.localScale = Vector3.one;
		this.gameObject.transform.localRotation = Quaternion.identity;
		
		HOTween.To (mArrowHead.renderer.material, 0.3f, "color", Color.white);
		mParticle.Emit (-1);
	}

	public void Show (GameObject parent)
	{
		Show (parent, Vector3.zero);
	}

	public void Hide ()
	{
		HOTween.To (mArrowHead.renderer.material, 0.3f, "color", new Color (1, 1, 1, 0));
		mParticle.Stop ();
	}
}
