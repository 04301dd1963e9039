/*
 * Runs the food-selection page: a scroll list of seven foods, lock icons tied to the dessert
 * purchase, and a scene change after a pick. InitGame builds the list and starts the page sound
 * and music. Every item reports touches here. Touch begin clears mIsMoved, the first move marks a
 * drag, and touch end acts only when there was no drag. On a tap, a locked item opens the store;
 * an unlocked one is stored as the chosen food, animated, and after 0.6 s leads to the next scene.
 * OnNotityPurchased removes the remaining locks when the purchase arrives.
 */
using Holoville.HOTween;
using UnityEngine;

public class ChooseScene : PBase
{
	protected LBScrollview mScrollView;
	protected bool mIsMoved;
	
	
	protected override void SuperAwake ()
	{
		base.SuperAwake ();
	}
	
	protected override void SuperStart ()
	{
		base.SuperStart ();
	}
	
	protected override void InitGame ()
	{
		base.InitGame ();
        InitScrollView();
		Common.PlaySoundEffect (GetPageNum ().ToString () + ":001");
        WJSound2D.PlayBackgroundMusic("Audio/" + SoundTemplate.Tem(GetPageNum().ToString()+ ":001_01").Name);
	}
	
	protected void InitScrollView ()
	{
        mScrollView = GameObject.Find("ScrollView").GetComponent<LBScrollview>();
        
		Ray ray;
		// A plane through the scroll view facing its forward axis, hit by a ray from the left
		// screen edge at mid height. This finds how wide the visible area is in the scroll view's
		// own units.
		Plane p = new Plane (mScrollView.transform.forward, mScrollView.transform.position);
		ray = Camera.main.ScreenPointToRay (new Vector3 (0, Screen.height / 2, Camera.main.nearClipPlane));
            float outDist;
		p.Raycast (ray, out outDist);
        
		// The hit point's local x is the distance from the centre to the screen edge, so doubling
		// it gives the visible width, less a 0.35 margin. For example, a local x of -3.0 gives 6.0
		// - 0.35 = 5.65.
		mScrollView.ContainerSize.x = Mathf.Abs (2 * mScrollView.transform.worldToLocalMatrix.MultiplyPoint (ray.GetPoint (outDist)).x) - 0.35f;
        
        for (int i = 1; i <= 7; ++i) {
			GameObject go = WJUtils.InstantiatePrefab ("Entity/Items/Prefab/ChooseFood0" + i);
			WJUtils.AddChild (GameObject.Find ("lsv__Grid"), go);
			// Items are placed 0.4 apart from -3.4, so food 1 is at -3.4 and food 7 is at -1.0.
			go.transform.localPosition = new Vector3 ((i - 1) * 0.4f - 3.4f, 0, 0);
			
			go.AddComponent<LBScrollviewDragItem> ();
			DragObject drag = go.AddComponent<DragObject> ();
			// Naming the item "1001" to "1007" lets OnNotityPurchased find it again with
			// GameObject.Find. Tag 1001 to 1007 is what SetFood receives.
			drag.name = "100" + i;
			drag.Tag = 1000 + i;
			drag.CanDragMove = false;
			drag.OnTouchBegin += OnTouchFoodBegin;
			drag.OnMoving += OnFoodMoving;
			drag.OnTouchEnd += OnTouchFoodEnd;
			drag.TouchEffectRotationBy = Vector3.zero;
			drag.TouchEffectPositionBy = Vector3.zero;
			drag.TouchEffectScaleBy = Vector3.one * 0.03f;
			
			// Foods 1 to 3 are always unlocked; foods 4 to 7 lose their lock only if the dessert
			// purchase is recorded.
			if (i <= 3) {	//前三种食物默认解锁
				Destroy (WJUtils.FindGameObjectByNameInAllChildren (drag.gameObject, "Lock"));
			} else if(Common.IsInAppDessertPurchased()){	//后四种由内购决定是否解锁
			    Destroy(WJUtils.FindGameObjectByNameInAllChildren(drag.gameObject, "Lock"));
		}
        }
		mScrollView.Refresh ();
		// The scroll view is moved to its start position 0.6 s after the list is built.
		Invoke ("OnShowScrollView", 0.6f);
	}
	
	protected void OnShowScrollView ()
	{
		mScrollView.MoveToTop ();
	}
	
	protected bool OnTouchFoodBegin (DragObject sender)
	{
		mIsMoved = false;
		return false;
	}
	
	protected bool OnFoodMoving (DragObject sender, Vector2 delta)
	{
		if (!mIsMoved) {
			mIsMoved = true;
			// On the first move, any running scale tween is jumped to its end and removed, and the
			// item is eased back to unit scale. This drops the touch scale effect once the touch
			// turns into a drag.
			HOTween.Complete (sender.gameObject.transform);
			HOTween.Kill (sender.gameObject.transform);
			HOTween.To (sender.gameObject.transform, 0.3f, "localScale", Vector3.one);
		}
		return true;
	}
	
	protected bool OnTouchFoodEnd (DragObject sender)
	{
		// A touch that moved is treated as a scroll, not a pick. A lock child still present means
		// the food is not unlocked yet.
		if (!mIsMoved) {
			GameObject lockObj = WJUtils.FindGameObjectByNameInAllChildren (sender.gameObject, "Lock");
			if (lockObj != null) {
				Store.ShowDialog (true, true);
			} else {
				// Touch is turned off so that no second pick can start during the 0.6 s before the
				// scene change.
				SetSceneTouchEnable (false);

				Singleton<GameManager>.Instance.SetFood (sender.Tag);
				
				Common.PlaySoundEffect ("Choose:004");
				Common.PlaySoundEffect ("Choose:005");

				GameObject cap = WJUtils.FindGameObjectByNameInAllChildren (sender.gameObject, "Cap");
				TweenParms param = new TweenParms ();
				param.Prop ("localPosition", cap.transform.localPosition + Vector3.up * 0.22f);
				param.Ease (EaseType.EaseOutBack);
				// Once the cap has risen 0.22, it bobs by a relative 0.03 up and down, yoyo, with
				// no end.
				param.OnComplete (delegate() {
					param = new TweenParms ();
					param.Prop ("localPosition", Vector3.up * 0.03f, true);
					param.Ease (EaseType.Linear);
					param.Loops (-1, LoopType.Yoyo);
					HOTween.To (cap.transform, 0.3f, param);
				});
				HOTween.To (cap.transform, 0.3f, param);

				GameObject food = WJUtils.FindGameObjectByNameInAllChildren (sender.gameObject, "FoodNode");
				param = new TweenParms ();
				param.Prop ("localPosition", food.transform.localPosition + Vector3.up * 0.01f);
				param.Ease (EaseType.EaseOutBack);
				param.Delay (0);
				// After the food rises 0.01, it gets an Animation with a cloned Button clip and
				// plays it through an added Entity.
				param.OnComplete (delegate() {
					Animation anim = food.AddComponent<Animation> ();
					anim.clip = Instantiate (Resources.Load ("UI/Base/Animation/Button")) as AnimationClip;
					anim.AddClip(anim.clip, "Button(Clone)");
					food.AddComponent<Entity> ().PlayAnimation ("Button(Clone)", 0.1f, 0.9f);
				});
				HOTween.To (food.transform, 0.15f, param);
				
				Invoke ("OnGoToGameScene", 0.6f);
			}
		}
		return false;
	}
	
	protected void OnGoToGameScene ()
	{
        Singleton<GameManager>.Instance.IsFoodDamaged = false;
		// The next scene is queried before GoToNextOperator advances the manager.
		GotoScene (Singleton<GameManager>.Instance.QueryNextOperatorScene ());
		Singleton<GameManager>.Instance.GoToNextOperator ();
	}
	
	protected bool OnClickGoback (DragObject sender)
	{
		Common.PlaySoundEffect ("Common:button");
		// Going back clears the saved game data and the result before returning to Main.
		Singleton<GameManager>.Instance.Data.Clear ();
		Singleton<GameManager>.Instance.RemoveResult ();
		GotoScene ("Main");		
		return false;
	}
	
	protected override void AutoInitLeftTopButton ()
	{
		DragObject drag = WJUtils.InstantiatePrefab ("UI/Base/Prefabs/Goback", GameObject.Find ("Screen_TopLeft")).GetComponent<DragObject>();
		drag.transform.localPosition = new Vector3 (64, -64, -400);
		drag.OnClick += OnClickGoback;
	}
	
	protected override PageNumber GetPageNum ()
	{
		return PageNumber.Choose;
	}
	
	//收到内购解锁消息，把需要解锁的蛋糕加载.
	protected override void OnNotityPurchased ()
	{
		base.OnNotityPurchased ();
		if (Common.IsInAppDessertPurchased()) {
			Common.PlaySoundEffect ("P002:005");
			// Only lock children that are still present are handled, so foods 1 to 3, whose locks
			// were destroyed at startup, are skipped. Each remaining lock gets an unlock particle
			// effect on its parent and is then destroyed.
			for (int i = 1; i <= 7; ++i) {
				GameObject food = GameObject.Find("100"+i);
				food = WJUtils.FindGameObjectByNameInAllChildren (food, "Lock");
				if (food != null) {
					WJUtils.InstantiatePrefab ("Particles/UnLock/UnLock", food.transform.parent.gameObject).transform.localPosition = new Vector3 (0, 0.18f, -0.15f);
					Destroy (food);
				}
			}
		}
	}
}
