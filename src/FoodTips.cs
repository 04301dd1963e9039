/*
 * Shows a clickable tip holding a spinning, bobbing food model. Generate instantiates the Tips
 * prefab under a parent at an offset, and Start adds click handling and hides the tip at zero
 * scale. Setting FoodID replaces the model, while Show and Hide scale the tip in and out and turn
 * clicks off while they run. A click raises OnClick with the tip.
 */
using UnityEngine;

public class FoodTips : MonoBehaviour
{
	public event EventClick OnClick;
	public delegate void EventClick(FoodTips sender);
	
	protected DragObject mDragObject;
	
	protected int mFoodId = -1;
	public int FoodID
	{
		get{return mFoodId;}
		set{
			mFoodId = value;
			// Destroy is deferred to the end of the frame, so DetachChildren takes the old models
			// out of the hierarchy now, leaving the new model as the only child.
			for(int i = 0; i < this.gameObject.transform.childCount; ++i){
				Destroy(this.gameObject.transform.GetChild(i).gameObject);
			}
			this.gameObject.transform.DetachChildren();
			
			TweenRotation _tween = WJUtils.InstantiatePrefab("Entity/Items/Prefab/Main_Food_" + this.mFoodId, this.gameObject, true).AddComponent<TweenRotation>();
			_tween.to = new Vector3(0, 360, 0);
			_tween.duration = 6;
			_tween.style = UITweener.Style.Loop;
			Vector3 _offset = Vector3.zero;
			// Each id gets its own offset to place its model; ids outside 1001 to 1007 stay at the
			// origin.
			switch(this.mFoodId){
			case 1001:
				_offset = new Vector3(-0.022f, 0.003f, 0);
				break;
			case 1002:
				_offset = new Vector3(-0.022f, -0.046f, 0);
				break;
			case 1003:
				_offset = new Vector3(-0.018f, -0.037f, 0);
				break;
			case 1004:
				_offset = new Vector3(-0.016f, -0.035f, 0);
				break;
			case 1005:
				_offset = new Vector3(-0.022f, -0.055f, 0);
				break;
			case 1006:
				_offset = new Vector3(-0.0169f, -0.0252f, 0);
				break;
			case 1007:
				_offset = new Vector3(-0.013f, -0.022f, 0);
				break;
			}
			_tween.transform.localScale = Vector3.one * 0.68f;
			_tween.transform.localPosition = _offset;
			
			TweenPosition _tweenPos = _tween.gameObject.AddComponent<TweenPosition>();
			_tweenPos.style = UITweener.Style.Loop;
			// Bob spans 0.01 each side of the offset height, keeping the x offset.
			_tweenPos.from = new Vector3(_tween.transform.localPosition.x, _tween.transform.localPosition.y + .01f, 0);
			_tweenPos.to = new Vector3(_tween.transform.localPosition.x, _tween.transform.localPosition.y - .01f, 0);
			_tweenPos.duration = 2;
			// Keys 0, 1, 0 make the sampled factor rise and fall within each 2 s loop, so the bob
			// returns to its start without a jump.
			AnimationCurve _curve = new AnimationCurve();
			_curve.AddKey(0, 0);
			_curve.AddKey(.5f, 1);
			_curve.AddKey(1, 0);
			_tweenPos.animationCurve = _curve;
		}
	}
	
	public static FoodTips Generate(GameObject parent, Vector3 offset)
	{
		FoodTips _tips = WJUtils.InstantiatePrefab("Entity/Items/Prefab/Tips", parent, true).AddComponent<FoodTips>();
		_tips.transform.localPosition = offset;
		return _tips;
	}
	
	void Start ()
	{
		mDragObject = this.gameObject.AddComponent<DragObject>();
		mDragObject.CanDragMove = false;
		mDragObject.TouchEffectPositionBy = Vector3.zero;
		mDragObject.TouchEffectRotationBy = Vector3.zero;
		mDragObject.TouchEffectScaleBy = Vector3.one * 0.1f;
		mDragObject.OnClick += OnClickTipBegin;
		
		// Starts hidden and inactive; Show is how it appears, and Show relies on mDragObject
		// created here.
		this.transform.localScale = Vector3.zero;
		this.gameObject.SetActive(false);
	}
	
	bool OnClickTipBegin(DragObject sender)
	{
		if(OnClick != null)
			OnClick(this);
		return true;
	}
	
	public void Show()
	{
		// Clicks stay off through the 0.3 s delay and 0.4 s growth and come back when the tween
		// completes.
		mDragObject.enabled = false;
		this.gameObject.SetActive(true);
		Holoville.HOTween.HOTween.Kill(this.transform);
		Holoville.HOTween.TweenParms _parm = new Holoville.HOTween.TweenParms();
		_parm.Prop("localScale", Vector3.one);
		_parm.Ease(Holoville.HOTween.EaseType.EaseOutBack);
		_parm.Delay(.3f);
		_parm.OnComplete(delegate {
			mDragObject.enabled = true;
		});
		Holoville.HOTween.HOTween.To(this.transform, .4f, _parm);
	}
	
	public void Hide()
	{
		// Clicks go off at once, and the tip deactivates after shrinking for 0.4 s. Killing first
		// stops a Show still running from regrowing it.
		mDragObject.enabled = false;
		Holoville.HOTween.HOTween.Kill(this.transform);
		Holoville.HOTween.TweenParms _parm = new Holoville.HOTween.TweenParms();
		_parm.Prop("localScale", Vector3.zero);
		_parm.Ease(Holoville.HOTween.EaseType.EaseInBack);
		_parm.OnComplete(delegate {
			this.gameObject.SetActive(false);	
		});
		Holoville.HOTween.HOTween.To(this.transform, .4f, _parm);
	}
	

}
