/*
 * Runs a two-stage cooking scene: the player drags fruit clones up out of a scroll view into the
 * 3D scene, then drags sticks onto those fruits. InitGame calls Initialize before
 * InitFruitAndStick, because the second reads mScrollView and the roots that the first looks up.
 * Each dropped fruit becomes a physics body with a UI tip. It is appended to mSelectedFruit and
 * mFruitTip at the same index, and its tip tweens go into mTweenAlphaList and mTweenScaleList.
 * mCanStickNum rises with each dropped fruit and falls with each placed stick, and DelayCheck ends
 * the step when it reaches zero. ExchangeDeskContent swaps the desk from fruit to sticks,
 * triggered automatically on the third fruit or through the completion button.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P008Scene : PCookRoom
{

    #region protected method
    /// <summary>
    /// Cap on dropped fruits, checked in OnFruitMoving and OnFruitTouchEnd; the drop that brings
    /// mCanStickNum to this value switches to the stick stage without the completion button.
    /// </summary>
    protected const  int mMaxSelectedFruitNum = 3;
    protected const  float mStickZValue = 1f;
	
    /// <summary>
    /// Upward drag, after Pixel2Ngui conversion, past which a fruit or stick leaves the scroll view
    /// and starts following the finger.
    /// </summary>
    protected const float mMinDragMoveHeightInNGUI = 80f;
    protected const float mMaxStickDragHeightInNGUI = 80f;

    /// <summary>
    /// Screen position saved at touch begin by both fruit and stick handlers; every drag threshold
    /// compares the current touch y against this.
    /// </summary>
    protected Vector2 mTouchPos = Vector2.zero;

    /// <summary>
    /// Depth passed to ScreenToWorldPoint, so a dropped fruit spawns this far in front of the main
    /// camera under the touch point.
    /// </summary>
    protected float mFruitZValue = 1.3f;
    /// <summary>
    /// Upward distance required at release to drop a fruit; it is larger than the 80 needed to
    /// start dragging, so a fruit released between the two returns to the scroll view.
    /// </summary>
    protected float mMaxDragMoveHeightInNGUI = 160f;
    /// <summary>
    /// Subtracted from the stick's hit point to place the juice particle effect.
    /// </summary>
    protected Vector3 mOffset = new Vector3(0f, 0f, 0.0525f);
	
    protected GameObject mFruitRoot;

    /// <summary>
    /// Parallel to mFruitTip: tip i belongs to fruit i, which lets HitFruitIndex results be
    /// compared with tip loop indexes.
    /// </summary>
    protected List<GameObject> mSelectedFruit;
    protected List<GameObject> mFruitTip;

    protected UIScrollView mScrollView;

    /// <summary>
    /// Fruits still lacking a stick: +1 per dropped fruit, -1 per placed stick.
    /// </summary>
    protected int mCanStickNum = 0;
	
    protected Transform mCameraSelectPos;
    protected Transform mCameraStickPos;

    protected Transform mFruitOriginalRoot;
    protected Transform mFruitClonedRoot;

    protected Transform mStickOriginalRoot;
    protected Transform mStickCloneRoot;
    
    protected GameObject mGlassRoot;
    protected GameObject mDiskRoot;

    protected GameObject mUIRoot;

    protected GameObject mIngredientRoot;

    protected GameObject mEffectPrefab;

    /// <summary>
    /// Starts at -2, a value HitFruitIndex never returns, so the first hover test always differs
    /// and recolors the tips.
    /// </summary>
    protected int mLastTip = -2;
    protected int mCurrentTip = 0;

    /// <summary>
    /// When set, FixedUpdate moves every tip onto its fruit each physics step while the fruits may
    /// still be moving.
    /// </summary>
    protected bool mNeedFixedUpdate = false;

    protected Transform mSwitchButton;

    /// <summary>
    /// Holds two entries per tip (child 0, then child 1), whereas mTweenScaleList holds one (child
    /// 1), so EnableTween reads alpha entries 2*i and 2*i+1 for scale entry i.
    /// </summary>
    protected List<TweenAlpha> mTweenAlphaList;
    protected List<TweenScale> mTweenScaleList;

    /// <summary>
    /// Set when a stick drag starts and cleared at stick touch end, so an EnableTween call still
    /// pending after the touch ends does nothing.
    /// </summary>
    protected bool mCanEnableTween = false;

    /// <summary>
    /// Particle start colors, indexed by the fruit number parsed from the fruit's name minus one;
    /// the five entries cover fruit numbers 1 to 5.
    /// </summary>
    public Color[] mFruitColor = new Color[]{new Color(255f / 255f, 71 / 255f, 105 / 255f),
                                                new Color(255 / 255f, 246 / 255f, 204 / 255f),
                                                new Color(215 / 255f, 255 / 255f, 109 / 255f),
                                                new Color(255 / 255f, 73 / 255f, 106 / 255f),
                                                new Color(191 / 255f, 1, 66 / 255f)};

    protected override void SuperAwake()
    {
        base.SuperAwake();
		
        // Replaces the inherited mCameraRotateX after base setup has run.
        mCameraRotateX = 1.8f;
    }
	
    protected override void SuperStart()
    {
        base.SuperStart();
        InitSceneCollider();
    }
	
    protected override void InitGame()
    {
        base.InitGame();
        InitDesktopSwitchButton();
        Initialize();
        InitFruitAndStick();
        // Initialize's switch-button lookup finds an object named DesktopSwitch(Clone), and
        // InitDesktopSwitchButton runs before it; the desk appears one second after setup.
        Invoke("ShowDesktop", 1f);
    }
	
    /// <summary>
    /// Every lookup is by name, so a renamed or missing object gives a null reference here rather
    /// than a clear error.
    /// </summary>
    protected void Initialize()
    {
        GameObject rootGo = GameObject.Find("Art");
        mFruitRoot = rootGo.FindGameObjectByNameInAllChildren("FruitRoot");
        mCameraSelectPos = rootGo.FindGameObjectByNameInAllChildren("CameraSelect").transform;
        mCameraStickPos = rootGo.FindGameObjectByNameInAllChildren("CameraStick").transform;
		
        mUIRoot = GameObject.Find("UI Root");
		
        mScrollView = mUIRoot.FindGameObjectByNameInAllChildren("ScrollView").GetComponent<UIScrollView>();
        mIngredientRoot = mUIRoot.FindGameObjectByNameInAllChildren("Desk");
        mEffectPrefab = GameObject.Find("Particles").FindGameObjectByNameInAllChildren("Water_03");

        mSwitchButton = mUIRoot.FindGameObjectByNameInAllChildren("DesktopSwitch(Clone)").transform;
        mTweenAlphaList = new List<TweenAlpha>();
        mTweenScaleList = new List<TweenScale>();
    }
	
    protected void InitFruitAndStick()
    {
        mSelectedFruit = new List<GameObject>();
        mFruitTip = new List<GameObject>();

        // Scroll view children are read by fixed position: 0 original fruits, 1 fruit clones, 2
        // original sticks, 3 stick clones, 4 glass, 5 disk.
        mFruitOriginalRoot = mScrollView.transform.GetChild(0);
        mFruitClonedRoot = mScrollView.transform.GetChild(1);

        for (int i = 0; i < mFruitOriginalRoot.childCount; i++) {
            CloneFruit(i);
        }

        mStickOriginalRoot = mScrollView.transform.GetChild(2);
        mStickCloneRoot = mScrollView.transform.GetChild(3);
        mGlassRoot = mScrollView.transform.GetChild(4).gameObject;
        mDiskRoot = mScrollView.transform.GetChild(5).gameObject;

        for (int i = 0; i < mStickOriginalRoot.childCount; i++) {
            CloneStick(i);
        }

        // Stick clones and glass stay hidden until ExchangeDeskContent shows them.
        mStickCloneRoot.gameObject.SetActive(false);
        mGlassRoot.SetActive(false);
    }
	
    /// <summary>
    /// Puts a draggable copy of the original at the same local pose in the clone root and hides the
    /// original. The copy starts at 1% scale and grows to the original's scale over 0.65 s, and it
    /// keeps the original's name because OnStickTouchEnd parses that name as a number.
    /// </summary>
    protected void CloneStick(int index)
    {
        GameObject original = mStickOriginalRoot.GetChild(index).gameObject;

        GameObject clone = Instantiate(original) as GameObject;
        clone.name = original.name;
        clone.transform.parent = mStickCloneRoot;
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localRotation = original.transform.localRotation;
        clone.transform.localScale = Vector3.one * 0.01f;
        clone.SetActive(true);
        original.SetActive(false);

        DragObject dragObject = clone.AddComponent<DragObject>();

        dragObject.TouchEffectPositionBy = new Vector3(0f, 0f, 0f);
        dragObject.TouchEffectScaleBy = new Vector3(0f, 0.12f, 0f);
        dragObject.TouchEffectRotationBy = Vector3.zero;
        // Dragging is off until OnStickMoving sees the upward pull; until then the touch scrolls
        // the list.
        dragObject.CanDragMove = false;
        dragObject.IsSmoothMove = true;

        dragObject.OnTouchBegin += OnStickTouchBegin;
        dragObject.OnMoving += OnStickMoving;
        dragObject.OnMoveEnd += OnStickMoveEnd;
        dragObject.OnTouchEnd += OnStickTouchEnd;

        TweenParms parms = new TweenParms();
        parms.Prop("localScale", original.transform.localScale);
        parms.Ease(EaseType.EaseInOutSine);

        HOTween.To(clone.transform, 0.65F, parms);
    }

    /// <summary>
    /// Same cloning pattern as CloneStick; OnFruitTouchEnd also calls it after a drop to refill the
    /// slot at that index from the still-hidden original.
    /// </summary>
    protected void CloneFruit(int index)
    {
        GameObject original = mFruitOriginalRoot.GetChild(index).gameObject;

        GameObject clone = Instantiate(original) as GameObject;
        clone.name = original.name;
        clone.transform.parent = mFruitClonedRoot;
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localRotation = original.transform.localRotation;
        clone.transform.localScale = Vector3.one * 0.01f;
        clone.SetActive(true);

        original.SetActive(false);

        DragObject dragObject = clone.AddComponent<DragObject>();

        dragObject.TouchEffectPositionBy = new Vector3(0f, 0f, -250);
        dragObject.TouchEffectRotationBy = Vector3.zero;
        dragObject.TouchEffectScaleBy = Vector3.one * 0.1f;
        dragObject.CanDragMove = false;
        dragObject.IsSmoothMove = true;

        dragObject.OnTouchBegin += OnFruitTouchBegin;
        dragObject.OnTouchEnd += OnFruitTouchEnd;
        dragObject.OnMoving += OnFruitMoving;

        TweenParms parms = new TweenParms();
        parms.Prop("localScale", original.transform.localScale);
        parms.Ease(EaseType.EaseInOutSine);
        HOTween.To(clone.transform, 0.65F, parms);
    }

    protected void InitSceneCollider()
    {
        FixedToScreenEdge("Art/Bounds/left", true, -0.115f);
        FixedToScreenEdge("Art/Bounds/right", false, -0.115f);
    }

    /// <summary>
    /// Raycasts through the touch and keeps only fruit colliders whose tag is still Untagged, so
    /// fruits tagged Finish after getting a stick are skipped. It returns the index in
    /// mSelectedFruit of the first such fruit whose center of mass projects within 40 pixels of the
    /// touch, or -1 if none does. Example: center at (300, 200) and touch at (320, 230) gives a
    /// distance of about 36, a hit.
    /// </summary>
    protected int HitFruitIndex(Vector3 touchPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(touchPos);
        RaycastHit[] hits = Physics.RaycastAll(ray);

        GameObject fruit = null;
        for (int i = 0; i < hits.Length; i++) {
            if (hits[i].collider.name.Contains("PR_CandyFruit") && hits[i].collider.tag == "Untagged") {
                fruit = hits[i].collider.gameObject;

                Vector3 fruitScreenPos = Camera.main.WorldToScreenPoint(fruit.rigidbody.worldCenterOfMass);
                fruitScreenPos.z = 0f;
                touchPos.z = 0f;
                if ((fruitScreenPos - touchPos).magnitude <= 40f)
                    return mSelectedFruit.IndexOf(fruit);
            }
        }
        
        return -1;
    }

    /// <summary>
    /// Unlike HitFruitIndex, it stops at the first untagged fruit the ray hits, even if that one
    /// then fails the 40-pixel test. hitPoint is the surface point, which OnStickTouchEnd uses to
    /// place the stick.
    /// </summary>
    protected bool CanPutStick(Vector3 touchPos, out GameObject hitGameObject, out Vector3 hitPoint)
    {
        bool ret = false;

        Ray ray = Camera.main.ScreenPointToRay(touchPos);
        RaycastHit[] hits = Physics.RaycastAll(ray);

        hitGameObject = null;
        hitPoint = Vector3.zero;

        for (int i = 0; i < hits.Length; i++) {
            if (hits[i].collider.name.Contains("PR_CandyFruit") && hits[i].collider.tag == "Untagged") {
                hitGameObject = hits[i].collider.gameObject;
                // Freezes the fruit at the first suitable hit; if the 40-pixel check below then
                // fails, its z lock alone is put back. On success OnStickTouchEnd unfreezes it.
                hitGameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                hitPoint = hits[i].point;
                ret = true;
                break;
            }
        }

        if (ret) {
            Vector3 fruitScreenPos = Camera.main.WorldToScreenPoint(hitGameObject.rigidbody.worldCenterOfMass);
            fruitScreenPos.z = 0f;
            touchPos.z = 0f;
            if ((fruitScreenPos - touchPos).magnitude > 40f) {
                hitGameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
                ret = false;
            }
        }
 
        return ret;
    }

    protected void ShakeObject(GameObject target)
    {
        // Incremental loops start each pass where the last ended, so four passes of +0.0065 y
        // leave the object 0.026 higher after 0.2 s.
        Sequence seq = new Sequence(new SequenceParms().Loops(4, LoopType.Incremental));
        seq.Append(HOTween.To(target.transform, 0.05f, "localPosition",
                              target.transform.localPosition + new Vector3(0f, 0.0065f, 0f)));
        seq.Play();
    }
	
    /// <summary>
    /// Projects a world point to the screen through the main camera, then into UI-camera world
    /// space, so an NGUI tip overlays a 3D fruit.
    /// </summary>
    protected void UpdateTipPosition(GameObject tip, Vector3 wPos)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(wPos);
        pos.z = 0f;
        pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
        tip.transform.position = pos;
    }
	
    protected void StopFixedUpdate()
    {
        mNeedFixedUpdate = false;
    }
	
    /// <summary>
    /// Moves each tip that is not finished onto its fruit and fades both sprites in over 0.15 s,
    /// then schedules EnableTween for the moment the fade ends.
    /// </summary>
    protected void PlayTipTween()
    {
        UISprite sprite1 = null;
        UISprite sprite2 = null;

        for (int i = 0; i < mFruitTip.Count; i++) {
            if (mFruitTip[i].tag != "Finish") {
                UpdateTipPosition(mFruitTip[i], mSelectedFruit[i].rigidbody.worldCenterOfMass);
		
                sprite1 = mFruitTip[i].transform.GetChild(0).GetComponent<UISprite>();
                sprite1.alpha = 0f;
                TweenParms parms = new TweenParms();
                parms.Prop("alpha", 1f);

                HOTween.To(sprite1, 0.15f, parms);
                sprite2 = mFruitTip[i].transform.GetChild(1).GetComponent<UISprite>();
                sprite2.alpha = 0f;
                parms = new TweenParms();
                parms.Prop("alpha", 1f);
                HOTween.To(sprite2, 0.15f, parms);
            }
        }
	
        Invoke("EnableTween", 0.15f);
    }
	
    /// <summary>
    /// Switches on the tips' own NGUI tweens; skipped if the stick touch already ended before this
    /// delayed call.
    /// </summary>
    protected void EnableTween()
    {
        if (!mCanEnableTween)
            return;
        for (int i = 0; i < mTweenScaleList.Count; i++) {
            mTweenAlphaList[2 * i].enabled = true;
            mTweenAlphaList[2 * i + 1].enabled = true;
            mTweenScaleList[i].enabled = true;
        }
    }
	
    /// <summary>
    /// Disables the NGUI tweens and kills running HOTweens on each sprite before fading it to zero,
    /// so no other tween keeps changing alpha during the fade. All tips are covered, including
    /// finished ones.
    /// </summary>
    protected void StopTipTween()
    {
        UISprite sprite1 = null;
        UISprite sprite2 = null;
		
        for (int i = 0; i < mFruitTip.Count; i++) {
            sprite1 = mFruitTip[i].transform.GetChild(0).GetComponent<UISprite>();
            sprite1.GetComponent<TweenAlpha>().enabled = false;
            HOTween.Kill(sprite1);
            HOTween.To(sprite1, 0.15f, "alpha", 0f);

            sprite2 = mFruitTip[i].transform.GetChild(1).GetComponent<UISprite>();
            sprite2.GetComponent<TweenAlpha>().enabled = false;
            sprite2.GetComponent<TweenScale>().enabled = false;
            HOTween.Kill(sprite2);
            HOTween.To(sprite2, 0.15f, "alpha", 0f);
        }
    }

    /// <summary>
    /// Runs only while mNeedFixedUpdate is set. The flag is cleared 2 s after a stick drag starts
    /// unless OnStickMoveEnd cancels that pending StopFixedUpdate; after a cancel it stays set
    /// until a later drag schedules another stop.
    /// </summary>
    protected void FixedUpdate()
    {
        if (!mNeedFixedUpdate)
            return;
        for (int i = 0; i < mFruitTip.Count; i++) {
            UpdateTipPosition(mFruitTip[i], mSelectedFruit[i].rigidbody.worldCenterOfMass);
        }
    }
	
    /// <summary>
    /// After this the fruit clone root is inactive, so no further fruit can be dragged.
    /// </summary>
    protected void ExchangeDeskContent()
    {
        mFruitClonedRoot.gameObject.SetActive(false);
        mDiskRoot.SetActive(false);
        mStickCloneRoot.gameObject.SetActive(true);
        mGlassRoot.SetActive(true);
    }

    /// <summary>
    /// Accepts x strictly between 18% and 80% of the screen width and y between 0 and 85% of the
    /// height; on 1280x720 that is x in (230.4, 1024) and y in (0, 612).
    /// </summary>
    protected bool QueryInScreen(Vector3 pos)
    {
        if (pos.x > Screen.width * 0.18f && pos.x < Screen.width * 0.8f && pos.y > 0 && pos.y < Screen.height * 0.85f)
            return true;
        return false;
    }
	
    /// <summary>
    /// Runs 0.35 s after each placed stick. At zero it hides the desk, advances to the next step,
    /// removes the switch button's collider so it can no longer be pressed, and shrinks it to
    /// nothing over one second; otherwise it brings the desk back for the next stick.
    /// </summary>
    protected void DelayCheck()
    {
        if (mCanStickNum < 1) {
            HideDesktop(false, null);
            ShowNextStep(false);
            Destroy(mSwitchButton.GetChild(0).GetComponent<BoxCollider>());
            HOTween.To(mSwitchButton, 1, "localScale", Vector3.zero);
        } else {
            ShowDesktop();
        }
    }
	
    protected void DelayShowDesktop()
    {
        ShowDesktop();
    }
    /// <summary>
    /// Used only on the automatic path after the third fruit: it removes the completion button and
    /// plays the finish particles under UI Root.
    /// </summary>
    protected void DelayAutoClickCompleteButton()
    {
        RemoveBtn(mOpCompleteBut);
        mOpCompleteBut = null;

        WJUtils.InstantiatePrefab("Particles/OpFinish_Small/OpFinish_Small", GameObject.Find("UI Root"), true);
    }

    #endregion

    #region eventReceiver

    protected bool OnFruitTouchBegin(DragObject sender)
    {
        mTouchPos = UICamera.currentTouch.pos;
        // Plays the touch sound only if it is not already playing, so quick repeated touches do
        // not stack it.
        if (!Common.IsPlaySoundEffect("Common:013"))
            Common.PlaySoundEffect("Common:013");
        return false;
    }

    protected bool OnFruitMoving(DragObject sender, Vector2 delta)
    {
        // Ignored once three fruits are down, and after the drag has started, so the pickup below
        // runs once per drag.
        if (mSelectedFruit.Count >= mMaxSelectedFruitNum || sender.CanDragMove)
            return false;
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > mMinDragMoveHeightInNGUI) {
            sender.CanDragMove = true;
            // Moving under the UI root and releasing the scroll view's press takes the fruit out
            // of the list. Removing UIDragScrollView makes further drag deltas move the fruit
            // instead of scrolling.
            sender.transform.parent = mUIRoot.transform;
            mScrollView.Press(false);
            Destroy(sender.gameObject.GetComponent<UIDragScrollView>());

            // Snaps the fruit to the finger: touch screen position at the fruit's current depth,
            // converted to UI-camera world space, then into UI-root local space.
            Vector3 realPos = UICamera.currentTouch.pos;
            realPos.z = sender.transform.position.z;
            realPos = UICamera.mainCamera.ScreenToWorldPoint(realPos);
            realPos = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(realPos);
            sender.SetRealPos(realPos);
        }
        return true;
    }

    protected bool OnFruitTouchEnd(DragObject sender)
    {
        if (mSelectedFruit.Count >= mMaxSelectedFruitNum)
            return false;

        // A drop needs both a pull above 160 units and a release inside the QueryInScreen area;
        // any other release falls to the branch that returns the fruit to the list.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxDragMoveHeightInNGUI &&
            QueryInScreen(UICamera.currentTouch.pos)) {
            Vector3 dropPos = UICamera.currentTouch.pos;
            dropPos.z = mFruitZValue;
            dropPos = Camera.main.ScreenToWorldPoint(dropPos);

            // Each dropped fruit gets its own FruitDrag parent under FruitRoot.
            GameObject fruitParent = new GameObject("FruitDrag" + sender.name);
            fruitParent.transform.parent = mFruitRoot.transform;

            // The clone's name is its number, so a name of 2 gives slot index 1 for the refill
            // below; a non-numeric name makes int.Parse throw.
            int index = int.Parse(sender.name) - 1;
            GameObject fruit = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_CandyFruit" + sender.name, fruitParent, true);
            fruit.name = "PR_CandyFruit" + sender.name;

            fruit.layer = LayerMask.NameToLayer("Fruit");
            fruit.transform.position = dropPos;
            fruit.transform.localScale = new Vector3(1, 1, 1);
            fruit.transform.rotation = sender.transform.rotation;
            fruit.AddComponent<MeshCollider>().convex = true;
            fruit.AddComponent<LBDragRigidBody>();
            fruit.AddComponent<CollisionTag>().TagType = CollisionTag.Type.C_nor;
            fruit.AddComponent<CollisionAudioSource>();
            // Locking z keeps the fruit in one depth plane; the random up and back forces give
            // each drop a slightly different bounce.
            fruit.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
            fruit.rigidbody.AddForce(Vector3.up * Random.Range(20f, 40f));
            fruit.rigidbody.AddForce(Vector3.back * Random.Range(30f, 50f));

            Projector currentFruitProjector = WJUtils.InstantiatePrefab("Projectors/ShadowProjector", fruit, true).GetComponent<Projector>();
            // Projector ignoreLayers is a bitmask, so 2 to the power of the Fruit layer number
            // sets just that layer's bit and the shadow is not drawn on fruits.
            currentFruitProjector.ignoreLayers = (int)Mathf.Pow(2, LayerMask.NameToLayer("Fruit")); 
            GameObject tip = WJUtils.InstantiatePrefab("UI/Base/Prefabs/Tip", mUIRoot, true);

            // All four lists grow together so tip, tween and fruit indexes stay aligned.
            mSelectedFruit.Add(fruit);
            mFruitTip.Add(tip);
            mTweenAlphaList.Add(tip.transform.GetChild(0).GetComponent<TweenAlpha>());
            mTweenAlphaList.Add(tip.transform.GetChild(1).GetComponent<TweenAlpha>());
            mTweenScaleList.Add(tip.transform.GetChild(1).GetComponent<TweenScale>());

            mCanStickNum++;

            Destroy(sender.gameObject);
            CloneFruit(index);

            // On the third fruit the switch happens at once: the desk hides, the content swaps at
            // 0.3 s, and the camera moves to the stick pose after a 0.3 s delay. When the move
            // ends, the desk comes back and the camera rotation is re-saved. With fewer fruits the
            // same sequence is deferred to the completion button's callback, with a slightly
            // longer eased move.
            if (mCanStickNum == mMaxSelectedFruitNum) {
                Invoke("DelayAutoClickCompleteButton", 0.35f);
                HideDesktop(false, null);
                Invoke("ExchangeDeskContent", 0.3f);

                TweenParms parms = new TweenParms();
                parms.Delay(0.3f);
                parms.Prop("position", mCameraStickPos.position);
                parms.Prop("rotation", mCameraStickPos.rotation);
                parms.OnComplete(delegate() {
                    Invoke("DelayShowDesktop", 0.116f);
                    ResaveCameraQua();
                });
                parms.Ease(EaseType.Linear);
                HOTween.To(Camera.main.transform, 1.05f, parms);
            } else {
                ShowOperationCompletedBtn(delegate() {
                    HideDesktop(false, null);
                    Invoke("ExchangeDeskContent", 0.3f);
                    TweenParms parms = new TweenParms();
                    parms.Delay(0.3f);
                    parms.Prop("position", mCameraStickPos.position);
                    parms.Prop("rotation", mCameraStickPos.rotation);
                    parms.OnComplete(delegate() {
                        Invoke("DelayShowDesktop", 0.116f);

                        ResaveCameraQua();
                    });
                    parms.Ease(EaseType.EaseInSine);
                    HOTween.To(Camera.main.transform, 1.15f, parms);
                });
            }
        } else if (sender.CanDragMove) {
            // A fruit pulled out but not dropped goes back to the list and becomes scrollable
            // again.
            sender.transform.parent = mFruitClonedRoot;
            sender.gameObject.AddComponent<UIDragScrollView>();
            sender.CanDragMove = false;
        }
        return false;
    }
	
    protected bool OnStickTouchBegin(DragObject sender)
    {
        mTouchPos = UICamera.currentTouch.pos;
        if (!Common.IsPlaySoundEffect("Common:013"))
            Common.PlaySoundEffect("Common:013");
        return false;
    }

    /// <summary>
    /// While a stick is dragged it hit-tests its second child's screen position against the fruits.
    /// The tip colors are updated only when the hovered index changes: green for the hovered fruit,
    /// white for the others; otherwise the tips just follow their fruits.
    /// </summary>
    protected bool OnStickMoving(DragObject sender, Vector2 delta)
    {
        if (sender.CanDragMove) {
            mCurrentTip = HitFruitIndex(UICamera.mainCamera.WorldToScreenPoint(sender.transform.GetChild(1).position));
            if (mLastTip != mCurrentTip) {
                mLastTip = mCurrentTip;

                UISprite sprite1 = null;
                UISprite sprite2 = null;
                for (int i = 0; i < mFruitTip.Count; i++) {
                    if (mFruitTip[i].tag != "Finish") {
                        UpdateTipPosition(mFruitTip[i], mSelectedFruit[i].rigidbody.worldCenterOfMass);

                        sprite1 = mFruitTip[i].transform.GetChild(0).GetComponent<UISprite>();
                        sprite2 = mFruitTip[i].transform.GetChild(1).GetComponent<UISprite>();
                        if (i == mCurrentTip) {
                            HOTween.To(sprite1, 0.25f, "color", new Color(40f / 255f, 1, 182f / 255f));
                            HOTween.To(sprite2, 0.25f, "color", new Color(40f / 255f, 1, 182f / 255f));
                        } else {
                            HOTween.To(sprite1, 0.25f, "color", Color.white);
                            HOTween.To(sprite2, 0.25f, "color", Color.white);
                        }
                    }
                }
            } else {
                for (int i = 0; i < mFruitTip.Count; i++) {
                    UpdateTipPosition(mFruitTip[i], mSelectedFruit[i].rigidbody.worldCenterOfMass);
                }
            }
            return false;
        }

        // The pickup repeats the fruit pattern and also hides the desk, shows the tips and starts
        // tip tracking for two seconds.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > mMinDragMoveHeightInNGUI) {
            HideDesktop(false, null);
            PlayTipTween();
            mCanEnableTween = true;
            mNeedFixedUpdate = true;
            Invoke("StopFixedUpdate", 2F);
            sender.CanDragMove = true;
            sender.transform.parent = mUIRoot.transform;
            mScrollView.Press(false);

            Destroy(sender.gameObject.GetComponent<UIDragScrollView>());

            Vector3 realPos = UICamera.currentTouch.pos;
            realPos.z = sender.transform.position.z;
            realPos = UICamera.mainCamera.ScreenToWorldPoint(realPos);
            realPos = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(realPos);
            sender.SetRealPos(realPos);

            // The stick is tilted to 75 degrees on x only while some fruit still has no stick.
            if (mCanStickNum > 0) {
                HOTween.Kill(sender.gameObject);

                TweenParms parms = new TweenParms();
                parms.Prop("localRotation", Quaternion.Euler(new Vector3(75f, 0f, 0f)));
                parms.Ease(EaseType.Linear);
                HOTween.To(sender.transform, 0.44f, parms);
            }
        }
        return true;
    }

    protected bool OnStickMoveEnd(DragObject sender)
    {
        CancelInvoke("StopFixedUpdate");
        return false;
    }

    protected bool OnStickTouchEnd(DragObject sender)
    {
        // Cleared first so a pending EnableTween cannot restart the tip tweens after this release.
        mCanEnableTween = false;
        if (mCanStickNum > 0) {
            GameObject fruit;
            Vector3 hitPoint;
            if (CanPutStick(UICamera.mainCamera.WorldToScreenPoint(sender.transform.GetChild(1).position), out fruit, out hitPoint)) {
                Common.PlaySoundEffect("P008:002");

                // Tagging the fruit and its tip Finish removes them from later hit tests and tip
                // updates.
                fruit.tag = "Finish";
                int index = mSelectedFruit.IndexOf(fruit);
                mFruitTip[index].tag = "Finish";
                mFruitTip[index].SetActive(false);

                mCanStickNum--;
                index = int.Parse(sender.name) - 1;
                GameObject go = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_stick" + sender.name, GameObject.Find("Art"), true);
                go.name = "PR_stick" + sender.name;
                go.layer = LayerMask.NameToLayer("Fruit");
                go.transform.localScale = new Vector3(1, 1, 1);
                // Scaling hitPoint by 1.02 pushes the stick 2% farther from the world origin. Its
                // y rotation depends linearly on hitPoint.x: x = 0 gives -22.192 degrees, x = 0.5
                // gives 5.288.
                go.transform.position = hitPoint * 1.02f;
                go.transform.localRotation = Quaternion.Euler(90f, 54.96f * hitPoint.x - 22.192f, 0);
                go.AddComponent<MeshCollider>().convex = true;
		
                TweenParms parms = new TweenParms();
                parms.Prop("position", fruit.rigidbody.worldCenterOfMass);
                // After the 0.2 s slide to the fruit's center, the stick is parented to the fruit
                // and joined to it, so the two then move as one physics body.
                parms.OnComplete(delegate() {
                    go.transform.parent = fruit.transform;
                    go.AddComponent<FixedJoint>().connectedBody = fruit.rigidbody;
                    go.AddComponent<LBDragRigidBody>();
                    // PR_CandyFruit is 13 characters, so this reads the two characters after it;
                    // PR_CandyFruit03 gives 3, which selects mFruitColor[2].
                    int ind = int.Parse(fruit.name.Substring(13, 2)) - 1;
                    hitPoint -= mOffset;
                    // go is reused for the effect; the stick stays reachable as a child of the
                    // fruit.
                    go = Instantiate(mEffectPrefab) as GameObject;
                    go.AddComponent<AutoDestructParticleSystem>();
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.position = hitPoint;
                    go.transform.parent = fruit.transform;
                    ParticleSystem particles = go.GetComponent<ParticleSystem>();
                    particles.loop = false;
                    particles.startColor = mFruitColor[ind];
                    // Undoes the FreezeAll set in CanPutStick, which froze the fruit while the
                    // stick slid in, back to the fruit's own FreezePositionZ.
                    fruit.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
                    fruit.rigidbody.AddForce(Vector3.up * Random.Range(15f, 25f));

                    // DelayCheck then either ends the step or shows the desk for the next stick.
                    Invoke("DelayCheck", 0.35f);
                });
                HOTween.To(go.transform, 0.2f, parms);
              
                sender.RemoveEventFocus();
                Destroy(sender.gameObject);
            } else {
                // A missed stick returns to the stick list and the desk reappears.
                sender.transform.parent = mStickCloneRoot;
                sender.gameObject.AddComponent<UIDragScrollView>();
                sender.CanDragMove = false;
                ShowDesktop();
            }
        } else {
            // With no fruit left to stick, every release simply returns the stick.
            sender.transform.parent = mStickCloneRoot;
            sender.gameObject.AddComponent<UIDragScrollView>();
            sender.CanDragMove = false;
            ShowDesktop();
        }
        // Runs on every release, so tips fade whether or not a stick was placed.
        StopTipTween();
        return false;
    }
	
    #endregion

    #region override method
    protected override void OnNotifyRecordGameData()
    {
        base.OnNotifyRecordGameData();

        Transform stick = null;

        // Saves the fruit count, then for each fruit the character after the two-digit prefix
        // position of its name and of its stick's name. The stick is read as child 1 of the fruit,
        // which relies on it being the second child parented under the fruit.
        SetData("P008_Count", mSelectedFruit.Count);
        for (int i = 0; i < mSelectedFruit.Count; i++) {
            SetData("P008_Fruit_0" + i.ToString(), mSelectedFruit[i].name.Substring(14, 1));
            stick = mSelectedFruit[i].transform.GetChild(1);
            SetData("P008_Stick_0" + i.ToString(), stick.name.Substring(9, 1));
        }
    }

    protected override PageNumber GetPageNum()
    {
        // Page identifier the base room uses for this scene.
        return PageNumber.P008;
    }
    #endregion

}
