/*
 * Runs one pudding-decorating page of a cooking game. InitGame builds the desk items and the
 * pudding, then a chain of Invoke timers drops the pudding model, lets the player lift it away,
 * and opens the desktop. Candies, fruit and sauces are DragObjects in a scroll view: a long enough
 * upward drag pulls an item out, and its move handler then either sprinkles candies, places a
 * fruit slice or pours sauce. Once sauce is done the desk swaps to candies, and the completed
 * button leads to OnHideDesktop, which turns the pudding into a touchable jelly. Touch is turned
 * off around each animation and turned back on when it ends.
 */
using Holoville.HOTween;
using UnityEngine;

public class P020Scene : PCookRoom
{
    /// <summary>
    /// Minimum seconds between two candies while shaking a candy jar. It is also the shrink time of
    /// a replaced fruit slice and the starting sauce height offset.
    /// </summary>
    const float s_candy_cd = 0.2f;
    /// <summary>
    /// Cap on candies spawned over the whole page; once mCandyNum reaches it, shaking only plays a
    /// refusal sound.
    /// </summary>
    const int s_max_candy_num = 50;

    protected GameObject mDesk;

    protected UIScrollView mScrollView;
    /// <summary>
    /// Screen position where the current desk-item touch began; the move handlers compare it with
    /// the current touch to tell a pull-out from a scroll.
    /// </summary>
    protected Vector3 mLastTouchPos = Vector3.zero;
    /// <summary>
    /// Time.time of the last candy spawn, or of the moment a candy jar was pulled out, so the first
    /// candy also waits s_candy_cd.
    /// </summary>
    protected float mLastTime;
    /// <summary>
    /// Running count of spawned candies, checked against s_max_candy_num.
    /// </summary>
    protected int mCandyNum;

    protected GameObject mPuddingModel;
    /// <summary>
    /// The instantiated decorated pudding (named "_Pudding"); every decoration step targets it.
    /// </summary>
    protected GameObject mPubding;
    protected GameObject mPuddingRoot;
    /// <summary>
    /// Local Y of the pudding model when dragging was enabled; OnUpdatePuddingHeight measures the
    /// lift from it.
    /// </summary>
    protected float mPuddingModelStartHeight;

    protected GameObject mSauceNode;
    protected GameObject mCandyNode;
    /// <summary>
    /// The one fruit slice now on the pudding; placing another shrinks and destroys this one, and
    /// OnActivePudding picks the reference point set by whether it is null.
    /// </summary>
    protected GameObject mLastFruitSlice;

    public P020Scene():base()
    {

    }

    protected override void SuperAwake()
    {
        base.SuperAwake();

        // Sets the inherited camera tilt used by this page.
        mCameraRotateX = 3;
    }
    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void InitGame()
    {
        base.InitGame();
        
        InitDesk();
        InitSceneCollider();
        InitPudding();
        // Touch stays off until OnCanDrag, so nothing can be grabbed while the pudding model
        // falls.
        SetSceneTouchEnable(false);
        // Start of the timed chain OnFallPudding, then OnCanDrag, then OnUpdatePuddingHeight, then
        // OnShowDesktop.
        Invoke("OnFallPudding", 0.3f);
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
        // Restores the global candy attachment flag that OnActivePudding turned off, so later
        // scenes see the default again.
        CandyParticle.IsAutoAttachment = true;
    }
    
    protected void InitPudding()
    {
        // A stored value of 0 means no fruit was picked earlier; the int overload of Random.Range
        // excludes its upper bound, so the fallback is 1 to 5.
        int fruitType = (int)GetData("P005_Fruit_00");
        if (fruitType == 0)
        {
            fruitType = UnityEngine.Random.Range(1, 6);
        }

        mPuddingRoot = GameObject.Find("PuddingRoot");
        mPuddingModel = GameObject.Find("PR_puddingModel");
        mPubding = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_pudding0" + fruitType,
                    GameObject.Find("PuddingPositionSign"));
        // Candies are generated with "_Pudding" as their target name, so the instance is renamed
        // to match.
        mPubding.name = "_Pudding";

        GoodsProjector proj = WJUtils.InstantiatePrefab("Projectors/PuddingProjector", mPubding).GetComponent<GoodsProjector>();
        proj.ProjectorScale = 0.3f;
        // The shadow projector takes the fruit colour at half strength, e.g. (1, 0.6, 0.2, 1)
        // becomes (0.5, 0.3, 0.1, 0.5).
        proj.GetComponent<Projector>().material.color =
                    GameManager.Instance.QueryFruitColor(fruitType) * 0.5f;
    }

    protected void InitSceneCollider()
    {
        FixedToScreenEdge("Art/SceneCollider/left", true, 0.15f);
        FixedToScreenEdge("Art/SceneCollider/right", false, 0.15f);
    }

    protected void InitDesk()
    {
        mDesk = GameObject.Find("Desk");
        mScrollView = GameObject.Find("ScrollView").GetComponent<UIScrollView>();   

        mSauceNode = GameObject.Find("sauce_node");
        mCandyNode = GameObject.Find("candy_node");

        // Candy jars candy01 to candy05 get ids 1 to 5; the id later picks the candy type in
        // CandyParticle.Generate.
        for (int i = 1; i <= 5; ++i)
        {
            DragObject dragObj = GameObject.Find("candy0" + i).AddComponent<DragObject>();
            InitDeskItem(i, dragObj);
            dragObj.OnTouchEnd += OnTouchCandyEnd;
            dragObj.OnTouchBegin += OnTouchCandyBegin;
            dragObj.OnMoving += OnCandyMoving;
            dragObj.OnGoBack += OnCandyGoback;
        }

        GameObject fruitRoot = GameObject.Find("Fruit");
        DragObject dp = null;
        // Each fruit child must be named by an integer; int.Parse turns "3" into tag 3, which
        // selects the PR_CakeFruit03 slice prefab.
        for (int i = 0; i < fruitRoot.transform.childCount; ++i)
        {
            GameObject go = fruitRoot.transform.GetChild(i).gameObject;
            dp = go.AddComponent<DragObject>();
            InitDeskItem(int.Parse(go.name), dp);
            dp.OnTouchEnd += OnTouchFruitEnd;
            dp.OnTouchBegin += OnTouchFruitBegin;
            dp.OnMoving += OnFruitMoving;
        }

        // Sauce bottles sauce01 to sauce05 get ids 1 to 5, used for the sauce colour and the pour
        // height.
        for (int i = 1; i <= 5; ++i)
        {
            DragObject dragObj = GameObject.Find("sauce0" + i).AddComponent<DragObject>();
            InitDeskItem(i, dragObj);
            dragObj.OnTouchEnd += OnTouchSauceEnd;
            dragObj.OnTouchBegin += OnTouchSauceBegin;
            dragObj.OnMoving += OnSauceMoving;
            dragObj.OnGoBack += OnSauceGoback;
        }

        // Sauces come first; the candy node is shown only after a sauce is poured and the desk is
        // swapped.
        mCandyNode.SetActive(false);
    }

    /// <summary>
    /// Shared setup for every desk item: the tag is its id, TagGo remembers the scroll-view parent
    /// so the end handlers can reparent back, and dragging starts disabled until the pull-out test
    /// in a move handler passes.
    /// </summary>
    protected void InitDeskItem(int id, DragObject dragObject)
    {
        dragObject.Tag = id;
        dragObject.TagGo = dragObject.transform.parent.gameObject;
        dragObject.IsSmoothMove = true;
        dragObject.CanDragMove = false;
        dragObject.TouchEffectPositionBy = new Vector3(0, 0, -100);
        dragObject.TouchEffectRotationBy = new Vector3(0, 0, 0);
        dragObject.TouchEffectScaleBy = new Vector3(0.06f, 0.06f, 0.06f);
    }

    /// <summary>
    /// Called from the completed button after candy or fruit work. It tears down the desk, then
    /// turns the pudding into a jelly and moves to the next step, with touch locked until the desk
    /// is gone.
    /// </summary>
    protected void OnHideDesktop()
    {
        SetSceneTouchEnable(false);        
        HideDesktop(true, () => {
            Destroy(mDesk);

            SetSceneTouchEnable(true);
            OnActivePudding();
            ShowNextStep();
        });
    }

    protected bool OnTouchCandyBegin(DragObject sender)
    {
        Common.PlaySoundEffect("Common:014");
        mLastTouchPos = UICamera.currentTouch.pos;
        // Returning false here and in the other handlers appears to leave DragObject's own default
        // handling in place.
        return false;
    }

    protected bool OnCandyMoving(DragObject sender, Vector2 delta)
    {
        // When already pulled out, moving shakes the jar; otherwise the code below decides whether
        // this move starts a pull-out.
        if (sender.CanDragMove)
        {
            // A candy needs both the cooldown and a fast shake: a move delta of 25 pixels 0.3 s
            // after the last candy spawns one, while a delta of 15 does not.
            if (Time.time - mLastTime > s_candy_cd && delta.magnitude > 20)
            {
                if (mCandyNum < s_max_candy_num)
                {
                    // The jar's "point" child is the pouring spout; its screen position from the
                    // UI camera is cast into the 3D scene.
                    GameObject calRefer = WJUtils.FindGameObjectByName(sender.gameObject, "point");                    
                    Vector3 screenPoint = UICamera.mainCamera.WorldToScreenPoint(calRefer.transform.position);

                    RaycastHit hit = new RaycastHit();
                    Component candy = null;
                    if (WJUtils.IsScreenPointHitGameObject(screenPoint, mPubding, out hit, true))
                    {
                        candy = (CandyParticle.Generate(sender.Tag, "_Pudding"));
                        // On a hit the candy sits on the pudding surface, nudged 0.01 toward the
                        // camera so it is not hidden in the mesh.
                        candy.transform.position = hit.point + new Vector3(0, 0, -0.01f);
                    }
                    else
                    {
                        screenPoint = UICamera.mainCamera.WorldToScreenPoint(calRefer.transform.position);
                        // Missed the pudding: the spout is projected to a fixed depth of 0.95 from
                        // the main camera and given a random Z jitter, so candies can land around
                        // the pudding.
                        screenPoint.z = 0.95f;
                        screenPoint = Camera.main.ScreenToWorldPoint(screenPoint);

                        candy = (CandyParticle.Generate(sender.Tag, "_Pudding"));
                        candy.transform.position = screenPoint + new Vector3(0, 0, UnityEngine.Random.Range(-0.12f, 0.06f));
                    }
                    
                    Common.PlaySoundEffect("P016:003");
                    ++mCandyNum;
                }
                else
                {
                    Common.PlaySoundEffect("Common:019");
                }

                // Updated on refusals too, so the refusal sound is also held to the cooldown.
                mLastTime = Time.time;

                ShowOperationCompletedBtn(OnHideDesktop);
            }

            return false;
        }
        // Pull-out test: the touch must rise more than 60 NGUI units above where it began; smaller
        // or sideways moves stay with the scroll view.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mLastTouchPos.y)>60)
        {
            mLastTime = Time.time;
            // Moving the jar out of the scroll view and releasing the view's press stops the list
            // from scrolling with this drag.
            sender.transform.parent = mScrollView.transform.parent;
            sender.CanDragMove = true;
            sender.GetComponent<UIDragScrollView>().enabled = false;
            mScrollView.Press(false);
            HOTween.To(sender.transform,0.3f,"localRotation",new Vector3(-15,0,160));

            Vector3 newUiPos = UICamera.currentTouch.pos;
            newUiPos.z = sender.transform.position.z;
            newUiPos = UICamera.mainCamera.ScreenToWorldPoint(newUiPos);
            // The touch is turned into world space at the jar's own depth and then into the new
            // parent's local space, so the jar jumps under the finger.
            newUiPos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(newUiPos);
            sender.SetRealPos(newUiPos);
            WJUtils.FindGameObjectByName(sender.gameObject, "shadow").SetActive(false);

            return true;
        }
        return false;
    }

    protected bool OnTouchCandyEnd(DragObject sender)
    {
        sender.CanDragMove = false;
        sender.GetComponent<UIDragScrollView>().enabled = true;
        // Returns the item under its original scroll-view parent saved in TagGo.
        sender.transform.parent = sender.TagGo.transform;
        return false;
    }

    protected bool OnCandyGoback(DragObject sender)
    {
        // The shadow hidden at pull-out comes back once the jar has returned to the desk.
        WJUtils.FindGameObjectByName(sender.gameObject, "shadow").SetActive(true);

        return false;
    }

    protected bool OnTouchFruitBegin(DragObject sender)
    {
        Common.PlaySoundEffect("Common:013");
        mLastTouchPos = UICamera.currentTouch.pos;
        return false;
    }

    protected bool OnFruitMoving(DragObject sender, Vector2 delta)
    {
        if (sender.CanDragMove)
        {
            // Drop target is a point 0.08 above the pudding. The pudding is projected with the 3D
            // camera and the fruit with the UI camera, and both are converted to NGUI units before
            // comparing.
            Vector3 desPos = mPubding.transform.position + new Vector3(0.0f, 0.08f, 0.0f); ;
            Vector2 dest = Camera.main.WorldToScreenPoint(desPos);

            Vector2 cur = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
            Vector2 result = WJUtils.Pixel2Ngui(dest) -
                             WJUtils.Pixel2Ngui(cur);
            // Within 120 NGUI units the fruit snaps in at once, without waiting for the touch to
            // end.
            if (result.magnitude < 120)
            {
                // The old slice is copied into a local so the completion lambda destroys that
                // slice, not the one assigned to the field just after.
                GameObject lastFruit = mLastFruitSlice;
                if (lastFruit != null)
                {
                    var param = new TweenParms();
                    param.Prop("localScale", Vector3.zero);
                    param.Ease(EaseType.Linear);
                    param.OnComplete(() =>
                    {
                        Destroy(lastFruit);
                    });
                    HOTween.To(lastFruit.transform, s_candy_cd, param);
                }

                mLastFruitSlice = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_CakeFruit0" + sender.Tag, mPubding);
                mLastFruitSlice.name = "SubGameObject";

                Vector3 fruitScreenPos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
                // The new slice starts where the dragged fruit is on screen, at depth 0.7 from the
                // main camera, then flies to the drop point while growing from 0.5 to 0.7 scale.
                fruitScreenPos.z = 0.7f;
                mLastFruitSlice.transform.position = Camera.main.ScreenToWorldPoint(fruitScreenPos);
                mLastFruitSlice.transform.localScale = Vector3.one * 0.5f;
                HOTween.To(mLastFruitSlice.transform, 0.4f, "position", desPos);
                HOTween.To(mLastFruitSlice.transform, 0.4f, "localScale", Vector3.one * 0.7f);


                // Ending the touch in code reparents the fruit; its tweens are killed and it is
                // hidden at scale zero at its start position with a random roll of -180 to 179
                // degrees, then GoBack brings it back.
                OnTouchFruitEnd(sender);
                HOTween.Kill(sender.transform);
                sender.transform.localScale = Vector3.zero;
                sender.transform.localPosition = sender.StartPos;
                sender.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-180, 180));
                sender.GoBack(true);

                ShowOperationCompletedBtn(OnHideDesktop);

                return true;
            }
            return false;
        }
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mLastTouchPos.y) > 60)
        {
            sender.transform.parent = mScrollView.transform.parent;
            sender.CanDragMove = true;
            sender.GetComponent<UIDragScrollView>().enabled = false;
            mScrollView.Press(false);

            Vector3 newUiPos = UICamera.currentTouch.pos;
            newUiPos.z = sender.transform.position.z;
            newUiPos = UICamera.mainCamera.ScreenToWorldPoint(newUiPos);
            newUiPos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(newUiPos);
            sender.SetRealPos(newUiPos);
            return true;
        }
        return false;
    }

    protected bool OnTouchFruitEnd(DragObject sender)
    {
        sender.CanDragMove = false;
        sender.GetComponent<UIDragScrollView>().enabled = true;
        sender.transform.parent = sender.TagGo.transform;
        return false;
    }

    protected bool OnTouchSauceBegin(DragObject sender)
    {
        Common.PlaySoundEffect("Common:013");
        mLastTouchPos = UICamera.currentTouch.pos;
        return false;
    }

    protected bool OnSauceMoving(DragObject sender, Vector2 delta)
    {
        if (sender.CanDragMove)
        {
            // Per-bottle height above the pudding where the bottle stops to pour; bottle 4 stops
            // at 0.22, the others at 0.2.
            float shift = s_candy_cd;
            switch (sender.Tag)
            {
                case 1:
                    shift = 0.2f;
                    break;
                case 2:
                    shift = 0.2f;
                    break;
                case 3:
                    shift = 0.2f;
                    break;
                case 4:
                    shift = 0.22f;
                    break;
                case 5:
                    shift = 0.2f;
                    break;
            }


            Vector2 dest = Camera.main.WorldToScreenPoint(mPubding.transform.position + new Vector3(0.03f, shift, 0.0f));
            Vector2 cur = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
            Vector2 result =  WJUtils.Pixel2Ngui(dest) - 
                        WJUtils.Pixel2Ngui(cur);
            if (result.magnitude <120)
            {
                // The target was found with the main camera but is turned back into world space
                // with the UI camera, keeping the bottle's own Z so it stays on the UI layer.
                Vector3 newUiPos = UICamera.mainCamera.ScreenToWorldPoint(dest);
                newUiPos.z = sender.transform.position.z;

                // Touch is locked for the whole pour: snap-in, colour fade and bobbing, until the
                // last completion callback.
                SetSceneTouchEnable(false);
                HOTween.Kill(sender);
                sender.RemoveEventFocus();                
                TweenParms param = new TweenParms();
                param.Prop("position", newUiPos);
                param.Ease(EaseType.EaseOutBack);
                param.OnComplete(() =>
                {
                    Common.PlaySoundEffect("P020:004");
                    // Material slot 1 is the sauce layer. If it is nearly invisible, its hue is
                    // first set to the new sauce at zero alpha so the fade-in does not blend from
                    // a previous colour.
                    if (mPubding.renderer.materials[1].color.a < 0.1f)
                    {
                        Color newColor = GameManager.Instance.QuerySauceColor(sender.Tag);
                        newColor.a = 0.0f;
                        mPubding.renderer.materials[1].color = newColor;
                    }
                    HOTween.To(mPubding.renderer.materials[1], 0.6f, "color",
                        GameManager.Instance.QuerySauceColor(sender.Tag));

                    // After the snap, the bottle bobs 30 local units up and back as a yoyo over 5
                    // loops of 0.15 s each.
                    param = new TweenParms();
                    param.Prop("localPosition", Vector3.up * 30, true);
                    param.Ease(EaseType.Linear);
                    param.Loops(5, LoopType.Yoyo);
                    param.OnComplete(() =>
                    {
                        SetSceneTouchEnable(true);
                        OnTouchSauceEnd(sender);
                        sender.GoBack(true);

                        // The completed button for sauce swaps the desk from sauces to candies,
                        // either after hiding an open desktop or through OnSwitchToCandy after a
                        // short delay.
                        ShowOperationCompletedBtn(() =>
                        {
                            if (mdtIsOpend)
                            {
                                HideDesktop(false, () =>
                                {
                                    // The panel is resized to the full screen width in NGUI units
                                    // by 768 tall before candy items are shown.
                                    mScrollView.panel.SetRect(0, 0, WJUtils.Pixel2Ngui(Screen.width), 768);
                                    mSauceNode.SetActive(false);
                                    mCandyNode.SetActive(true);

                                    Invoke("ShowDesktop", 0.3f);
                                    Invoke("AutoScrollView", 0.5f);
                                });
                            }
                            else
                            {
                                Invoke("OnSwitchToCandy",0.6f);
                            }
                        });
                    });
                    HOTween.To(sender.transform, 0.15f, param);
                });
                // The snap-in tween to the pouring position is 0.3 s with an overshooting ease;
                // everything after runs from its OnComplete.
                HOTween.To(sender.transform, 0.3f, param);

                return true;
            }
            return false;
        }

        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mLastTouchPos.y) > 60)
        {
            sender.transform.parent = mScrollView.transform.parent;
            sender.CanDragMove = true;
            sender.GetComponent<UIDragScrollView>().enabled = false;
            mScrollView.Press(false);
           
            HOTween.To(sender.transform, 0.3f, "localRotation", new Vector3(-15, 0, 160));
            Vector3 newUiPos = UICamera.currentTouch.pos;
            newUiPos.z = sender.transform.position.z;
            newUiPos = UICamera.mainCamera.ScreenToWorldPoint(newUiPos);
            newUiPos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(newUiPos);
            sender.SetRealPos(newUiPos);
            WJUtils.FindGameObjectByName(sender.gameObject, "shadow").SetActive(false);

            return true;
        }
        return false;
    }

    protected bool OnTouchSauceEnd(DragObject sender)
    {
        sender.CanDragMove = false;
        sender.GetComponent<UIDragScrollView>().enabled = true;
        sender.transform.parent = sender.TagGo.transform;
        return false;
    }

    protected bool OnSauceGoback(DragObject sender)
    {
        WJUtils.FindGameObjectByName(sender.gameObject, "shadow").SetActive(true);

        return false;
    }

    /// <summary>
    /// Swaps the desk contents from sauces to candies while it is hidden, then shows it and scrolls
    /// the list automatically.
    /// </summary>
    protected void OnSwitchToCandy()
    {
        HideDesktop(false, () =>
        {
            mScrollView.panel.SetRect(0, 0, WJUtils.Pixel2Ngui(Screen.width), 768);
            mSauceNode.SetActive(false);
            mCandyNode.SetActive(true);

            ShowDesktop();
            Invoke("AutoScrollView", 0.2f);
        });
    }

    protected void AutoScrollView()
    {
        // Scrolls the candy list by itself for 3 seconds.
        WJNGUITools.ScrollViewAutoScroll(mScrollView, 3.0f);
    }

    protected void OnFallPudding()
    {
        SetSceneTouchEnable(false);
        
        // The model was resting as kinematic; turning physics on lets it fall onto the pudding.
        mPuddingModel.rigidbody.isKinematic = false;
        mPuddingModel.rigidbody.WakeUp();
        Invoke("OnCanDrag", 0.6f);
    }

    protected void OnCanDrag()
    {
        // Sampled 0.6 s after the fall so the baseline is the landed height, not the starting
        // height.
        mPuddingModelStartHeight = mPuddingModel.transform.localPosition.y;
        SetSceneTouchEnable(true);
        // Polls every 0.03 s while the player lifts the model.
        InvokeRepeating("OnUpdatePuddingHeight", 0.03f, 0.03f);
    }

    protected void OnUpdatePuddingHeight()
    {
        Vector3 pos = mPubding.transform.localPosition;
        // The pudding moves opposite to the model at 0.3 times its lift: a lift of 0.1 puts the
        // pudding at local Y -0.03.
        pos.y = -(mPuddingModel.transform.localPosition.y - mPuddingModelStartHeight) * 0.3f;
        mPubding.transform.localPosition = pos;

        // Lifting more than 0.15 releases the pudding: the model loses its drag and physics parts,
        // fades and drifts up 0.1 over 0.3 s, then is destroyed.
        if (mPuddingModel.transform.localPosition.y - mPuddingModelStartHeight > 0.15f)
        {
            Destroy(mPuddingModel.GetComponent<LBDragRigidBody>());
            Destroy(mPuddingModel.rigidbody);
            Destroy(mPuddingModel.collider);
            
            var param = new TweenParms();
            param.Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
            param.OnComplete(() =>
            {
                Destroy(mPuddingModel.gameObject);
            });
            HOTween.To(mPuddingModel.renderer.material, 0.3f, param);
            HOTween.To(mPuddingModel.transform, 0.3f, "localPosition", Vector3.up * 0.1f, true,
                EaseType.Linear, 0);

            // The pudding moves under PuddingRoot and gets a convex collider and a rigidbody with
            // a small upward force, so it settles by physics before OnShowDesktop.
            mPubding.transform.parent = mPuddingRoot.transform;
            mPubding.AddComponent<MeshCollider>().convex = true;
            mPubding.AddComponent<Rigidbody>();
            mPubding.rigidbody.AddForce(Vector3.up * 24, ForceMode.Force);
            Invoke("OnShowDesktop", 1.0f);            

            // Stops the polling so the release runs only once.
            CancelInvoke("OnUpdatePuddingHeight");
        }
    }

    protected void OnShowDesktop()
    {
        InitDesktopSwitchButton();
        Invoke("ShowDesktop", 0.3f);

        // Physics is frozen and a non-movable DragObject is added only to catch touches on the
        // pudding and show the forbid sign.
        mPubding.rigidbody.isKinematic = true;
        DragObject dp = mPubding.AddComponent<DragObject>();
        dp.NoTouchEffect = true;
        dp.CanDragMove = false;
        dp.OnTouchBegin += OnTouchPuddingForbid;
    }

    protected bool OnTouchPuddingForbid(DragObject sender)
    {
        // The touch point is put at depth -2 for the UI camera, so the sign appears where the
        // finger is on the UI layer.
        Vector3 worldPos = UICamera.currentTouch.pos;
        worldPos.z = -2.0f;
        worldPos = UICamera.mainCamera.ScreenToWorldPoint(worldPos);

        GameObject template = GameObject.Find("Forbid");
        // The scene's "Forbid" object is a template; each touch gets its own clone that stays
        // fully visible for 0.3 s, fades over 0.3 s and then destroys itself.
        GameObject clone = GameObject.Instantiate(template) as GameObject;
        WJUtils.AddChild(GameObject.Find("UI Root"), clone);
        clone.transform.position = worldPos;
        clone.SetActive(true);
        clone.GetComponent<UISprite>().alpha = 1.0f;

        TweenParms param = new TweenParms();
        param.Prop("color", new Color(1, 1, 1, 0));
        param.Delay(0.3f);
        param.OnComplete(() =>
        {
            Destroy(clone);
        });
        HOTween.To(clone.GetComponent<UISprite>(), 0.3f, param);
        return false;
    }

    protected void OnActivePudding()
    {
        // Candy particles stay where they landed from now on; SuperDestroy sets this back to true.
        CandyParticle.IsAutoAttachment = false;
        // Setting a collider's name renames its GameObject, so child parts with colliders are
        // named "SubGameObject" and lose their colliders before the jelly is built.
        for (int i = 0; i < mPubding.transform.childCount; ++i)
        {
            var col = mPubding.transform.GetChild(i).collider;
            if (col)
            {
                col.name = "SubGameObject";
                Destroy(col);
            }
        }

        Destroy(mPubding.GetComponent<LBDragRigidBody>());
        Destroy(mPubding.GetComponent<DragObject>());
        Destroy(mPubding.rigidbody);
        Destroy(mPubding.collider);

        // A placed fruit slice selects a different set of reference points for the jelly shape.
        GameObject refers = WJUtils.FindGameObjectByName(mPuddingRoot, mLastFruitSlice != null ? "_Pudding_ReferencePoints_fruit" : "_Pudding_ReferencePoints");
        LBJellyObject lj = mPubding.AddComponent<LBJellyObject>();
        lj.ReferencePointRoot = refers;
        lj.IsInterconnect = true;
        lj.ViscosityFactor = 3;
        lj.Mass = 1;
        lj.Drag = 3.0f;
        lj.JDamper = 0.2f;
        lj.JSpring = 15;
        lj.ReferencePointRadius = 0.035f;
        refers.SetActive(true);

        // The jump is deferred through Invoke rather than called here directly.
        Invoke("OnJellyJump", 0);
    }

    protected void OnJellyJump()
    {        
        LBJellyObject lj = mPubding.GetComponent<LBJellyObject>();
        // Each reference point gets a draggable rigidbody with spring 5 that moves only in X and
        // Y, so the player can poke the jelly flat on screen.
        lj.Jump(100);
        for (int i = 0; i < lj.ReferencePointRoot.transform.childCount; ++i)
        {
            GameObject point = lj.ReferencePointRoot.transform.GetChild(i).gameObject;
            
            LBDragRigidBody rb = point.AddComponent<LBDragRigidBody>();
            rb.Spring = 5;
            rb.MoveScale = new Vector3(1.0f, 1.0f, 0.0f);
            rb.OnTouchBegin += OnTouchJellyBegin;
            rb.OnTouchEnd += OnTouchJellyEnd;

            point.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
        }
    }

    protected void OnTouchJellyBegin(LBDragRigidBody sender)
    {
        Common.PlaySoundEffect("P020:003");
    }

    protected void OnTouchJellyEnd(LBDragRigidBody sender)
    {
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P020;
    }

    protected override void OnNotifyPushFinalGoods()
    {
        // The whole PuddingRoot, with the pudding and its decorations, is passed on as this page's
        // final product.
        PushFinalGood(mPuddingRoot);
    }
}
