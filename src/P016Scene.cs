/*
 * Drives a page where a generated cake is cut into three slices and then topped with candy and
 * sauce. Two cut gestures must happen in order: each draws a random-coloured scratch line and
 * turns slices into draggable rigid bodies, and the second also brings in a scrollable desktop of
 * ten items. An item dragged upward out of that list detaches from it, and each further drag drops
 * candy particles or pours sauce on the cake, limited by a cooldown and a candy cap. When final
 * goods are pushed, the slices lose their physics and are handed on.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P016Scene : PCookRoom {

	// Constant Field

    private const float s_candy_cd = 0.2f;
    /// <summary>
    /// Candy cap for the whole scene: once mCandyNum reaches 75, further drops only play a sound.
    /// </summary>
    private const int s_max_candy_num = 75;

    // Private Field

    protected int mCakeID;

    /// <summary>
    /// In the range 1 to 3; it picks which of the three shader texture weights is set to 1.
    /// </summary>
    protected int mCakeState;

    /// <summary>
    /// The three slice masks: index 0 is freed by the first cut, and indexes 1 and 2 by the second.
    /// </summary>
    protected List<GameObject> mCakes;

    protected GameObject mCutPoint1;

    protected GameObject mCutPoint2;

    /// <summary>
    /// Touch position recorded at touch begin; OnItemMoving compares against it to detect an upward
    /// pull-out.
    /// </summary>
    protected Vector3 mLastTouchPos = Vector3.zero;

    protected LBScratch mScratch;

    protected UIScrollView mScrollView;

    /// <summary>
    /// Time of the last trigger or pull-out, checked against s_candy_cd.
    /// </summary>
    protected float mLastTime;

    protected P016SauceEffect mSauceEffect;

    // 	豌舌粒子数目限制
    protected int mCandyNum;

    /// <summary>
    /// Projector shown before the first cut; mShadow2 is shown between the cuts, and both are
    /// hidden after the second.
    /// </summary>
    protected GameObject mShadow1;

    protected GameObject mShadow2;

    // Merhod

    #region extern method

    protected override void SuperAwake() {
        base.SuperAwake();
        mCameraRotateX = -2f;
        
		// InitSoftCake reads mCakeID and mCakeState, so they must be set before the cake is built.
		InitGameDate();
		InitSauceEffect();
	}
	
	protected override void SuperStart() {
		base.SuperStart();
        InitShadow();
	}

    protected override void InitGame() {
        base.InitGame();
        // mCakes filled here is what the cut callbacks and TriggerCandy index later.
        InitSoftCake();
        InitCutPointsAndCutEvents();
        InitScratch();
        InitDesk();
        FixScreen();
    }
    protected void InitShadow() {
        mShadow1 = GameObject.Find("SoftCakeProjector_1");
        mShadow2 = GameObject.Find("SoftCakeProjector_2");
        mShadow1.SetActive(true);
        mShadow2.SetActive(false);
    }
	
    protected void InitSauceEffect() {
        mSauceEffect = P016SauceEffect.Generate();
	}
	
	protected void InitDesk() {
        mScrollView = GameObject.Find("ScrollView").GetComponent<UIScrollView>();
        // Panel spans the full screen width in NGUI units and a fixed height of 768.
        mScrollView.panel.SetRect(0, 0, WJUtils.Pixel2Ngui(Screen.width), 768);
        mScrollView.Press(false);
	
		// Five candy and five sauce items: tags 1001 to 1005 mark candy and 2001 to 2005 sauce,
		// and OnItemMoving subtracts the base to get an id from 1 to 5.
		for (int i = 1; i <= 5; ++i) {
            DragObject dragObject = GameObject.Find("candy0" + i).AddComponent<DragObject>();
            dragObject.Tag = 1000 + i;
	        InitDragObject(dragObject);
	
            dragObject = GameObject.Find("sauce0" + i).AddComponent<DragObject>();
	        dragObject.Tag = 2000 + i;       
	        InitDragObject(dragObject);
		}
	}
	
    protected void InitDragObject(DragObject dragObject) {
        // Remembers the original parent so OnTouchItemEnd can put the item back after it has been
        // pulled out.
        dragObject.TagGo = dragObject.transform.parent.gameObject;
        dragObject.IsSmoothMove = true;
        // Items start locked in the scroll list; OnItemMoving enables free movement only after an
        // upward pull.
        dragObject.CanDragMove = false;
        dragObject.TouchEffectPositionBy = new Vector3(0, 0, -200);
        dragObject.TouchEffectRotationBy = new Vector3(0, 0, 0);
        dragObject.TouchEffectScaleBy = Vector3.one * 0.06f;
        dragObject.OnTouchEnd += OnTouchItemEnd;
        dragObject.OnTouchBegin += OnTouchItemBegin;
        dragObject.OnMoving += OnItemMoving;
        dragObject.OnGoBack += OnItemGoback;
    }
	
    protected void FixScreen() {
        FixedToScreenEdge("Art/SceneCollider/left", true, s_candy_cd);
        FixedToScreenEdge("Art/SceneCollider/right", false, s_candy_cd);
    }

    protected void InitScratch() {
        mScratch = Camera.main.GetComponent<LBScratch>();
	}
	
	protected void InitCutPointsAndCutEvents() {
        mCutPoint1 = GameObject.Find("CutPoint1");
        mCutPoint2 = GameObject.Find("CutPoint2");

        // Only the first hint exists now; OnCutCompleted1 creates the second, so the cuts happen
        // in order.
        CutHint.Generate(mCutPoint1.transform.position, 0, OnCutCompleted1);
	}
	
	protected void InitGameDate() {
		// if not jump. what#s the cake id and state
		mCakeID = (int)GetData("P005_Fruit_00");
        mCakeState = (int)GetData("P021_State");
		if (mCakeID == 0) {
            mCakeID = UnityEngine.Random.Range(1, 6);
		}
		
		if (mCakeState == 0) {
            mCakeState = UnityEngine.Random.Range(1, 4);
		}
	}
	
	protected void InitSoftCake() {
        GameObject cakePos = GameObject.Find("SoftCakePos");
        mCakes = new List<GameObject>();		
		
        // temp only supplies the slice meshes; each one is moved under its own mask, and temp is
        // then destroyed.
        GameObject temp = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_softCake0" + mCakeID, cakePos, true);
        for (int i = 1; i <= 3; ++i) {
            GameObject go;
            float weight1 = 0, weight2 = 0, weight3 = 0;
					
            go = WJUtils.FindGameObjectByNameInAllChildren(temp, "PR_softCake_0" + i);
            // Exactly one weight becomes 1; a state outside 1 to 3 leaves all three at 0.
            switch (mCakeState) {
                case 1:
                    weight1 = 1;
                    break;
                case 2:
                    weight2 = 1;
                    break;
                case 3:
                    weight3 = 1;
                    break;
            }
            go.renderer.material.SetFloat("_TexWeight1", weight1);
            go.renderer.material.SetFloat("_TexWeight2", weight2);
            go.renderer.material.SetFloat("_TexWeight3", weight3);
            
            // Each mask is placed at its slice, renamed so that CandyParticle can find it by name,
            // and made to hold the slice plus a smoke effect.
            mCakes.Add(WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_softCake_mask", cakePos, true));
            mCakes[mCakes.Count - 1].transform.position = go.transform.position;
            mCakes[mCakes.Count - 1].name = "SoftCakeMask";
            WJUtils.AddChild(mCakes[mCakes.Count - 1], go, true);
            WJUtils.AddChild(mCakes[mCakes.Count - 1], WJUtils.InstantiatePrefab("Particles/Smoke/Smoke_1"), true);
            // 略微缩小，防止出现overdraw
            go.transform.localScale *= 0.99f;
        }
        // Outer slices are pushed 0.004 apart from the middle one.
        mCakes[0].transform.localPosition += Vector3.right * 0.004f;
        mCakes[2].transform.localPosition -= Vector3.right * 0.004f;
        GameObject.Destroy(temp);
    }
	
	protected void AddScratch(GameObject start, GameObject end) {
        // Both points are divided by the screen size below, which gives fractions from 0 to 1 of
        // the screen.
        Vector2 startPoint = UICamera.mainCamera.WorldToScreenPoint(start.transform.position);
        Vector2 endPoint = UICamera.mainCamera.WorldToScreenPoint(end.transform.position);

        startPoint.x /= Screen.width;
        startPoint.y /= Screen.height;
        endPoint.x /= Screen.width;
        endPoint.y /= Screen.height;

        // dir ends up 0.1 long, so the scratch starts 0.2 before the start point; for example,
        // start (0.4, 0.5) and end (0.6, 0.5) give dir (0.1, 0) and a scratch from (0.2, 0.5).
        Vector2 dir = endPoint - startPoint;
        dir.Normalize();
        dir *= 0.1f;
        Color c;
        c.r = UnityEngine.Random.Range(0f, 1f);
        c.g = UnityEngine.Random.Range(0f, 1f);
        c.b = UnityEngine.Random.Range(0f, 1f);
        c.a = 1;
        mScratch.AddScratch(startPoint - dir * 2, endPoint, 0.015f, 0.03f, c, c, c, 0, 0.03f, 0.001f);
        Common.PlaySoundEffect("P016:002");
	}

	// 豆子实例化
	protected void TriggerCandy(GameObject bottle, int id) {
        Vector3 pointPos;
        GameObject go;
        bool hit = false; // if has cakes
        RaycastHit hitInfo;
        hitInfo = new RaycastHit();
		
        go = WJUtils.FindGameObjectByName(bottle, "point");
        pointPos = UICamera.mainCamera.WorldToScreenPoint(go.transform.position); // sceentpos
        // Casts from the bottle's point child through each slice in turn; hitInfo comes from the
        // first slice hit.
        for (int i = 0; i < mCakes.Count; ++i) {
            if (WJUtils.IsScreenPointHitGameObject(pointPos, mCakes[i], out hitInfo, true)) {
				hit = true;
                break;
			}
		}
		
        if (hit) {
            // Moved 0.01 towards the camera on z so the candy appears just in front of the cake
            // surface.
            pointPos = hitInfo.point + new Vector3(0, 0, -0.01f);
        }
        else {
            // On a miss, the candy lands at a fixed depth under the bottle with a random z jitter
            // of up to 0.08.
            pointPos = CalcBottlePoint3DPos(bottle)
                + new Vector3(0, 0, UnityEngine.Random.Range(-0.08f, 0.08f));
        }

        // Over the cap, no particle is made and a different sound signals the refusal.
        if (mCandyNum < s_max_candy_num) {
            mCandyNum ++;
            CandyParticle.Generate(id, "SoftCakeMask", false).transform.position = pointPos;
            Common.PlaySoundEffect("P016:003");
        }
        else {
            Common.PlaySoundEffect("Common:019");
        }
    }
	
	protected void TriggerSauce(GameObject bottle, int id) {
        // Id and target are set before Pour; the sound starts only when it is not already playing,
        // so repeated pours do not stack it.
        mSauceEffect.SauceId = id;
        mSauceEffect.TargetPoint = WJUtils.FindGameObjectByName(bottle, "point");
        mSauceEffect.Pour();
        if (!Common.IsPlaySoundEffect("P016:006")) {
            Common.PlaySoundEffect("P016:006");
        }
	}

	protected Vector3 CalcBottlePoint3DPos(GameObject bottle) {
        GameObject go = WJUtils.FindGameObjectByName(bottle, "point");
        Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(go.transform.position);
		// The UI camera's screen position is reused at depth 0.8 in front of the main camera,
		// which converts a UI item position into scene space.
		pos.z = 0.8f;
		pos = Camera.main.ScreenToWorldPoint(pos);
		return pos;
	}

    protected void OnCutCompleted1(CutHint sender, GameObject start, GameObject end) {
        AddScratch(start, end);
        CutHint.Generate(mCutPoint2.transform.position, 0, OnCutCompleted2);
        // Force along the slice's negative right axis; the constraints keep it upright and in its
        // plane.
        mCakes[0].AddComponent<LBDragRigidBody>().MoveScale = new Vector3(1, 1, 0);
        mCakes[0].rigidbody.AddForce(-mCakes[0].transform.right * 30f);
        mCakes[0].rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        WJUtils.InstantiatePrefab("Projectors/ShadowProjector", mCakes[0], true);
        mShadow1.SetActive(false);
        mShadow2.SetActive(true);
	}

    protected void OnCutCompleted2(CutHint sender, GameObject start, GameObject end) {
        AddScratch(start, end);
        mCakes[1].AddComponent<LBDragRigidBody>().MoveScale = new Vector3(1, 1, 0);
        mCakes[2].AddComponent<LBDragRigidBody>().MoveScale = new Vector3(1, 1, 0);
        // The middle slice is pushed weakly the same way as the first, and the last slice strongly
        // the opposite way.
        mCakes[1].rigidbody.AddForce(-mCakes[0].transform.right * 10f);
        mCakes[2].rigidbody.AddForce(mCakes[0].transform.right * 30f);
        mCakes[1].rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        mCakes[2].rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        WJUtils.InstantiatePrefab("Projectors/ShadowProjector", mCakes[1], true);
        WJUtils.InstantiatePrefab("Projectors/ShadowProjector", mCakes[2], true);
        // Touch handlers are attached only now, because before the second cut slices 1 and 2 have
        // no LBDragRigidBody.
        for (int i = 0; i < mCakes.Count; ++i) {
            mCakes[i].GetComponent<LBDragRigidBody>().OnTouchBegin += OnTouchCakeBegin;
        }
        mShadow2.SetActive(false);

        // The scroll view first jumps by the content width minus the panel width, to its far end;
        // after 1 s AutoScrollView scrolls it.
        InitDesktopSwitchButton();
        Invoke("SwitchDesktop", 0.6f);
        Invoke("AutoScrollView", 1f);
        mScrollView.MoveRelative(new Vector3(-(mScrollView.bounds.size.x - mScrollView.panel.width), 0, 0));

	}

    protected void AutoScrollView() {
        WJNGUITools.ScrollViewAutoScroll(mScrollView, 3f, 0f);
    }
	
	#endregion
	
	#region system event

    protected void OnTouchCakeBegin(LBDragRigidBody sender) {
        HideDesktop(false, null);
        Common.PlaySoundEffect("Common:013");
    }
	
    protected bool OnTouchItemBegin(DragObject sender) {
        // A user touch cancels any auto-scroll still pending.
        CancelInvoke("AutoScrollView");
        mLastTouchPos = UICamera.currentTouch.pos;
        Common.PlaySoundEffect(sender.Tag > 2000 ? "Common:013" : "Common:014");
		return false;
	}
	
	// 拖动动豆子或者瓶子
    protected bool OnItemMoving(DragObject sender, Vector2 delta) {
		// Only an item already pulled out of the list pours or drops candy.
		if (sender.CanDragMove) {
            // Needs both the cooldown and a drag delta over 20; for example, with a pull-out at
            // t=1.0, a move at 1.1 does nothing, while one at 1.25 with delta 25 triggers.
            if (Time.time - mLastTime > s_candy_cd && delta.magnitude > 20f) {
                ShowNextStep(false);

				mLastTime = Time.time;
                if (sender.Tag > 2000) {
                    TriggerSauce(sender.gameObject, sender.Tag - 2000);
				}
				else {
                    TriggerCandy(sender.gameObject, sender.Tag - 1000);
				}
			}
		}
		// 如果是上拉拖动出来
        else if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mLastTouchPos.y) > 50) {
            // Resets the timer, so the first pour waits one cooldown after the pull-out.
            mLastTime = Time.time;
            // Moved out of the scroll content, with its scroll drag off, so that scrolling no
            // longer carries it.
            sender.transform.parent = mScrollView.transform.parent;
			sender.CanDragMove = true;
            sender.GetComponent<UIDragScrollView>().enabled = false;
            mScrollView.Press(false);
            HOTween.To(sender.transform, 0.3f, "localRotation", new Vector3(-15f, 0, 160f));

            Vector3 p = UICamera.currentTouch.pos;
            p.z = sender.transform.position.z;
            p = UICamera.mainCamera.ScreenToWorldPoint(p);
            // Touch point in world space at the item's depth, converted into the new parent's
            // local space for SetRealPos.
            p = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(p);
			sender.SetRealPos(p);

            GameObject shadow = WJUtils.FindGameObjectByName(sender.gameObject, "shadow");
            shadow.SetActive(false);
            
            return true;
		}
		return false;
	}
	
    protected bool OnTouchItemEnd(DragObject sender) {
        // Reverses the pull-out: the item is locked again and goes back under its original list
        // parent.
        sender.CanDragMove = false;
        sender.GetComponent<UIDragScrollView>().enabled = true;
        sender.transform.parent = sender.TagGo.transform;
		return false;
	}
	
    protected bool OnItemGoback(DragObject sender) {
        GameObject shadow = WJUtils.FindGameObjectByName(sender.gameObject, "shadow");
        // The shadow hidden at pull-out returns when the item goes back.
        shadow.SetActive(true);
        return false;
    }
	
	#endregion

	// ============================================
	//  内部方法，系统事件
	// ============================================

    protected override void OnNotifyPushFinalGoods() {
		// Drag and physics are removed before each slice is pushed, so the slices stop moving.
		for (int i = 0; i < mCakes.Count; ++i) {
            GameObject.Destroy(mCakes[i].GetComponent<LBDragRigidBody>());
            GameObject.Destroy(mCakes[i].rigidbody);
            PushFinalGood(mCakes[i]);
        }
	}
	
	// ============================================
	//  重写 Property
	// ============================================
	
    protected override PageNumber GetPageNum() {
		return PageNumber.P016;
	}
}
