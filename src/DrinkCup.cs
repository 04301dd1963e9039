/*
 * Sets up a drinkable cup and drives it while a customer drinks. Awake rebuilds the straw under a
 * new pivot and records where the pipe starts. It also swaps in a fresh drag body that can't
 * rotate and can't move in z, and adds a trigger copy of the cup mesh on the Water layer; any
 * collision then adds a ripple. The straw methods move and aim the pipe toward a mouth by a lerp
 * fraction each call, and UnTouched tweens it back. Drink adds up progress, removes toppings at
 * fixed thresholds, lowers the liquid and reports when the cup is empty.
 */
using UnityEngine;

public class DrinkCup : MonoBehaviour
{
	/// <summary>
	/// After Awake this holds the inserted pivot, not the object named Straw, so rotations applied
	/// to it turn the straw about that pivot.
	/// </summary>
	public GameObject StrawRoot;
	public GameObject StrawPipe;
	
	public LBFluidWave Water;
	/// <summary>
	/// Sibling marker left at the pipe's starting local position; FarAwayMouth and UnTouched move
	/// the pipe back to it.
	/// </summary>
	public GameObject PipePos;
	/// <summary>
	/// Running total of every Drink amount, never clamped itself; Drink clamps a copy to 0..1.
	/// </summary>
	public float DegreeOfCompleted = 0;
	
	/// <summary>
	/// Liquid base height at setup, the full level that Drink scales down from.
	/// </summary>
	protected float mStartWaterHeight;
	protected bool mFruitCompleted = false;
	protected bool mCandyCompleted = false;
	protected bool mCreamCompleted = false;
	
	private void Awake()
	{
		StrawRoot = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Straw");
		StrawPipe = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Pipe");
		
		Water = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Liquid").GetComponent<LBFluidWave>();
		mStartWaterHeight = this.Water.BaseHeight;
		// Mask with only the Water layer's bit set, the same layer given to the trigger collider
		// built below.
		this.Water.EdgeLayerMask = 1 << LayerMask.NameToLayer("Water");
		
		// The pivot takes the straw's place under the same parent, then the straw becomes its
		// child and is tilted 10 degrees about x. The field is repointed last because the earlier
		// steps still need the found straw.
		GameObject _newRoot = new GameObject("StrawRoot");
		WJUtils.AddChild(this.StrawRoot.transform.parent.gameObject, _newRoot, true);
		_newRoot.transform.localPosition = this.StrawRoot.transform.localPosition;
		WJUtils.AddChild(_newRoot, this.StrawRoot, true);
		StrawRoot.transform.localRotation = Quaternion.Euler (10, 0, 0);
		this.StrawRoot = _newRoot;
		
		PipePos = new GameObject("PipePos");
		WJUtils.AddChild(this.StrawPipe.transform.parent.gameObject, PipePos, true);
		PipePos.transform.localPosition = this.StrawPipe.transform.localPosition;
		
		// Any existing drag component is destroyed immediately, not deferred, so the component
		// added next is the only one.
		LBDragRigidBody _drag = this.gameObject.GetComponent<LBDragRigidBody>();
		if(_drag){
			GameObject.DestroyImmediate(_drag);
		}
		_drag = this.gameObject.AddComponent<LBDragRigidBody>();
		_drag.rigidbody.rotation = Quaternion.identity;
		// Freezing z and all rotation keeps the cup upright and moving only in the x-y plane.
		_drag.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		
		if(null == this.gameObject.GetComponentInChildren<GoodsProjector>())
		{
			WJUtils.InstantiatePrefab("Projectors/ShadowProjector", gameObject, true);
		}
		
		// Child trigger that shares the cup mesh, scaled to 0.99 on x and z so it sits just inside
		// the cup wall.
		GameObject _collider = new GameObject("WaterCollider");
		WJUtils.AddChild(this.gameObject, _collider, true);
		MeshCollider _mesh = _collider.AddComponent<MeshCollider>();
		_mesh.convex = false;
		_mesh.isTrigger = true;
		_mesh.sharedMesh = this.GetComponent<MeshCollider>().sharedMesh;
		_mesh.transform.localScale = new Vector3(.99f, 1, .99f);
		_mesh.gameObject.layer = LayerMask.NameToLayer("Water");
		
		// Unity needs convex mesh colliders on non-kinematic rigidbodies, so the cup's own
		// collider is switched after its mesh was copied.
		this.GetComponent<MeshCollider>().convex = true;
		
		this.gameObject.AddComponent<GoodsCollision>().OnColliderEnter += delegate(GameObject sender, Collision collision) {
			AddWave();
		};
	}
	
	public void AddWave ()
	{
		// Ripple at a random local point between -0.5 and 0.5 on each axis.
		Water.AddWaveInLocalPosition(
			new Vector2(Random.Range(-.5f, .5f), Random.Range(-.5f, .5f)), 
			.4f, .04f, 5, .03f, 2, .02f, 2
		);
	}
	
	protected void RemoveObject(GameObject go)
	{
		Holoville.HOTween.TweenParms _parm = new Holoville.HOTween.TweenParms();
		_parm.Prop("localScale", Vector3.zero);
		_parm.Ease(Holoville.HOTween.EaseType.EaseInBack);
		_parm.OnComplete(delegate(){
			Destroy(go);
		});
		Holoville.HOTween.HOTween.To(go.transform, .4f, _parm);
	}
	
	public void LookGuestMouth(Transform mouth, float lerp)
	{
		// Only the root's yaw follows the mouth, because the target is flattened to the cup's
		// height; the pipe aims straight at the mouth from its rest marker. A lerp of 1 snaps at
		// once.
		Vector3 _guestPos = mouth.position;
		_guestPos.y = this.transform.position.y;
		StrawRoot.transform.rotation = Quaternion.Lerp(StrawRoot.transform.rotation, Quaternion.LookRotation(_guestPos - StrawRoot.transform.position, Vector3.up), lerp);
		StrawPipe.transform.rotation = Quaternion.Lerp(StrawPipe.transform.rotation, Quaternion.LookRotation(mouth.position - this.PipePos.transform.position), lerp);
	}
	
	public void CloseToMouth(Transform mouth, float lerp)
	{
		// Target is 0.02 above the mouth, converted into the pipe parent's space so it can be
		// blended with localPosition.
		Vector3 _pos = StrawPipe.transform.parent.worldToLocalMatrix.MultiplyPoint(mouth.position + Vector3.up * 0.02f);
		StrawPipe.transform.localPosition = Vector3.Lerp(StrawPipe.transform.localPosition, _pos, lerp);
	}
	
	public void FarAwayMouth(float lerp)
	{
		StrawPipe.transform.localPosition = Vector3.Lerp(StrawPipe.transform.localPosition, this.PipePos.transform.localPosition, lerp);
	}
	
	public void Touched()
	{
		Holoville.HOTween.HOTween.Kill(StrawRoot.transform);
		Holoville.HOTween.HOTween.Kill(StrawPipe.transform);
	}
	
	public void UnTouched()
	{
		// Running tweens are killed first so they can't fight the return; both rotations go back
		// to zero over 0.6 s.
		Holoville.HOTween.HOTween.Kill(StrawRoot.transform);
		Holoville.HOTween.HOTween.Kill(StrawPipe.transform);
		
		Holoville.HOTween.HOTween.To(StrawRoot.transform, .6f, "localRotation", Vector3.zero);
		Holoville.HOTween.HOTween.To(StrawPipe.transform, .6f, "localRotation", Vector3.zero);
		Holoville.HOTween.HOTween.To(StrawPipe.transform, .6f, "localPosition", this.PipePos.transform.localPosition);
	}
	
	public void ThrowAway()
	{
		LBDragRigidBody _drag = this.gameObject.GetComponent<LBDragRigidBody>();
		if(_drag){
			_drag.RemoveFoucs();
			Destroy(_drag);
		}
		if(collider != null){
			Destroy(collider);
		}
		
		Holoville.HOTween.TweenParms _parm = new Holoville.HOTween.TweenParms();
		// Both moves are relative: up 0.1 and back 0.5 over 0.4 s, then the nested tween drops 0.5
		// over 0.3 s and destroys the cup.
		_parm.Prop("position", new Vector3(0, 0.1f, -0.5f), true);
		_parm.Ease(Holoville.HOTween.EaseType.Linear);
		_parm.OnComplete(delegate {
			_parm = new Holoville.HOTween.TweenParms();
			_parm.Prop("position", new Vector3(0, -0.5f, 0f), true);
			_parm.Ease(Holoville.HOTween.EaseType.Linear);
			_parm.OnComplete(delegate {
				Destroy(gameObject);
			});
			Holoville.HOTween.HOTween.To(gameObject.transform, .3f, _parm);
		});
		Holoville.HOTween.HOTween.To(gameObject.transform, .4f, _parm);
	}
	
	public bool Drink(float degree)
	{
		DegreeOfCompleted += degree;
		// degree now holds the clamped total, not this call's amount. Thresholds are tested on the
		// total, and each flag makes its removal happen once.
		degree = Mathf.Clamp(DegreeOfCompleted, 0, 1);
		
		if(degree > 0 && !mFruitCompleted)
		{
			mFruitCompleted = true;
			this.RemoveObject(WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "FruitPos"));
		}		
		if(degree > .1f && !mCandyCompleted)
		{
			mCandyCompleted = true;
			GameObject _candy = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "TmpCream");
			for(int i = 0; i < _candy.transform.childCount; ++i)
			{
				this.RemoveObject(_candy.transform.GetChild(i).gameObject);
			}
		}		
		if(degree > .2f && !mCreamCompleted)
		{
			mCreamCompleted = true;
			this.RemoveObject(WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "TmpCream"));
		}
		if(degree > .2f)
		{
			// The level falls linearly from full at 0.2 to zero at 1: a total of 0.6 gives (1 -
			// 0.6) / 0.8 = 0.5 of the start height.
			Water.BaseHeight = (1 - degree) / .8f * mStartWaterHeight;
		}
		if(degree >= 1)
		{
			Water.transform.gameObject.SetActive(false);
		}
		
		AddWave();
		
		// True once the total reaches 1, and on every call after that.
		return degree >= 1;
	}
}
