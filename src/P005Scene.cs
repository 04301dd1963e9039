/*
 * Runs a step where the player pulls fruit or bread pieces up out of a scroll list and drops them
 * into the scene, then slices them with finger swipes. SuperStart picks the food type first, then
 * builds the hidden templates and their desk clones. After that it hooks the swipe callbacks on
 * the camera's LBScratch. A desk clone dragged high enough becomes a physics piece under "Art",
 * and a fresh clone refills its slot. Swipes raycast along the stroke and cut the first piece that
 * has both LBCuttingTool and LBDragRigidBody, limited by a cooldown. mSelectedGoods is shared by
 * the drop limit, the desk graying and the saved game data.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class P005Scene : PCookRoom
{
    /// <summary>
    /// Serves as the drop threshold in NGUI units in OnTouchGoodsEnd and also as the raycast range
    /// in OnMoveScratch.
    /// </summary>
    private const float sMaxDragHeightInNGUI = 100.0f;

    /// <summary>
    /// Cooldown after each cut, and also the length of every knife-hint tween step.
    /// </summary>
    private const float sCutCD = 0.3f;
    /// <summary>
    /// Compared with ==, so the next step is scheduled once, when the cut count first reaches this
    /// value.
    /// </summary>
    private const int sMaxCutNum = 1;

    protected enum CutObjetType
    {
        Fruit,
        Bread,
    }

    protected UIScrollView mScrollView;
    /// <summary>
    /// Hidden template pieces; they only serve as sources for CloneGoods and never get touch
    /// handlers.
    /// </summary>
    protected List<GameObject> mGoods;
    /// <summary>
    /// Visible clones on the desk, indexed by Tag - 1.
    /// </summary>
    protected GameObject[] mDeskGoods;
    /// <summary>
    /// Tags of dropped pieces in drop order; the same tag can appear more than once because a
    /// dropped slot is refilled.
    /// </summary>
    protected List<int> mSelectedGoods;

    protected CutObjetType mCutObjType;

    protected GameObject mGoodsParent;
    protected Vector2 mTouchPos = Vector2.zero;

    protected float mLastCutTime;
    protected float mCutCD;
    protected float mCutSoundTime;
    protected int mCutNum;

    protected int mMaxGoodsNum = 3;

    protected GameObject mKnife;

    /// <summary>
    /// The first dropped piece; the knife hint is placed over its x position.
    /// </summary>
    protected GameObject mWaitCut;


    public P005Scene()
    {
    }

    protected override void SuperAwake()
    {
        base.SuperAwake();
        mCameraRotateX = -2.0f;
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        // InitCutObjectType must come before InitGoods, because it sets mGoodsParent and decides
        // which object names InitGoods looks up.
        InitCutObjectType();
        InitScrollView();
        InitSceneCollider();
        InitGoods();
        InitDesk();

        InitScratch();

        InitKnife();
    }

    protected override void InitGame()
    {
        base.InitGame();

        Invoke("SwitchDesktop", 0.6f);
    }

    protected void InitKnife()
    {
        mKnife = GameObject.Find("PR_knife");
        // Zero alpha hides the knife until ShowKnifeHint fades it in.
        mKnife.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    protected void InitCutObjectType()
    {
        int food = Singleton<GameManager>.Instance.GetFood();

        mCutObjType = CutObjetType.Bread;
        // Three food codes select fruit; any other code yields bread.
        if (food == 1002 || food == 1005 || food == 1007)
        {
            mCutObjType = CutObjetType.Fruit;
        }

        if (mCutObjType == CutObjetType.Fruit)
        {
            mGoodsParent = GameObject.Find("ScrollView/Fruit");
            // Only the group for the chosen type stays in the scroll view.
            Object.Destroy(GameObject.Find("ScrollView/Bread"));

            mMaxGoodsNum = 3;
            // Two of the fruit codes allow a single piece, and bread always allows one.
            if (food == 1007 || food == 1005)
            {
                mMaxGoodsNum = 1;
            }
        }
        else
        {
            mGoodsParent = GameObject.Find("ScrollView/Bread");
            Object.Destroy(GameObject.Find("ScrollView/Fruit"));

            mMaxGoodsNum = 1;
        }
    }

    protected void InitScratch()
    {
        LBScratch scratch = Camera.main.gameObject.GetComponent<LBScratch>();
        scratch.OnScratchDragBegin += OnDragScratchBegin;
        scratch.OnScratchDragMoving += OnMoveScratch;

        mCutCD = 0.0f;
        // Gives the first swipe a time baseline for the cooldown and sound throttling.
        mLastCutTime = Time.time;
        mCutSoundTime = Time.time;
    }

    protected void InitScrollView()
    {
        mScrollView = GameObject.Find("ScrollView").GetComponent<UIScrollView>();
    }

    protected void InitDesk()
    {
        InitDesktopSwitchButton();
    }

    protected void InitGoods()
    {
        mGoods = new List<GameObject>();
        DragObject dragObject;
        // Finds five templates with suffixes 01 to 05. Tag equals the loop index, which CloneGoods
        // and mDeskGoods[Tag - 1] rely on.
        for (int i = 1; i <= 5; ++i)
        {
            if (mCutObjType == CutObjetType.Fruit)
            {
                dragObject = GameObject.Find("fruit0" + i).AddComponent<DragObject>();
            }
            else
            {
                dragObject = GameObject.Find("bread0" + i).AddComponent<DragObject>();
            }

            // Keeps the piece inside the scroll view until OnGoodsMoving unlocks it.
            dragObject.CanDragMove = false;
            dragObject.TouchEffectPositionBy = new Vector3(0.0f, 0.0f, -250.0f);
            dragObject.TouchEffectRotationBy = Vector3.zero;
            dragObject.TouchEffectScaleBy = Vector3.one * 0.1f;
            dragObject.Tag = i;
            dragObject.IsSmoothMove = true;

            mGoods.Add(dragObject.gameObject);
            dragObject.gameObject.SetActive(false);
        }

        mSelectedGoods = new List<int>();
        mDeskGoods = new GameObject[5];
        for(int i = 1; i <= 5; ++i)
        {
            dragObject = CloneGoods(i).GetComponent<DragObject>();
            mDeskGoods[i - 1] = dragObject.gameObject;
        }
    }

    /// <summary>
    /// Searches the templates linearly for the tag and returns null if none matches. The copy
    /// starts tiny and randomly rotated, then tweens to full size and zero rotation over 0.6 s with
    /// an overshoot.
    /// </summary>
    protected GameObject CloneGoods(int tag)
    {
        GameObject copy = null;
        for (int i = 0; i < mGoods.Count; ++i)
        {
            if (mGoods[i].GetComponent<DragObject>().Tag == tag)
            {
                copy = Instantiate(mGoods[i]) as GameObject;
                copy.transform.parent = mGoods[i].transform.parent;
                copy.transform.localPosition = mGoods[i].transform.localPosition;
                copy.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-180.0f, 180.0f));
                copy.transform.localScale = Vector3.one * 0.01f;
                copy.SetActive(true);

                DragObject dragObject = copy.GetComponent<DragObject>();
                dragObject.OnTouchBegin += OnTouchGoodsBegin;
                dragObject.OnTouchEnd += OnTouchGoodsEnd;
                dragObject.OnMoving += OnGoodsMoving;

                TweenParms parms = new TweenParms();
                parms.Prop("localRotation", Vector3.zero);
                parms.Prop("localScale", Vector3.one);
                parms.Ease(EaseType.EaseOutBack);
                HOTween.To(copy.transform, 0.6f, parms);
                break;
            }
        }

        return copy;
    }

    protected void InitSceneCollider()
    {
        FixedToScreenEdge("Art/SceneCollider/left", true, 0.18f);
        FixedToScreenEdge("Art/SceneCollider/right", false, 0.18f);
    }

    protected void DisableDeskFruits()
    {
        // After the limit is reached, all five current desk clones are grayed and brightened,
        // including refilled ones.
        if (mSelectedGoods.Count >= mMaxGoodsNum)
        {
            HideDesktop(true, null);

            for (int i = 0; i < mDeskGoods.Length; ++i)
            {
                mDeskGoods[i].transform.GetChild(0).renderer.material.SetFloat("_Gray", 1.0f);
                mDeskGoods[i].transform.GetChild(0).renderer.material.SetFloat("_Brightness", 2.0f);
            }
        }
    }

    protected void ShowKnifeHint()
    {
        mKnife.transform.localPosition = new Vector3(mWaitCut.transform.localPosition.x, 0.95f, -0.35f);
        mKnife.transform.localRotation = Quaternion.Euler(45.0f, 0.0f, 0.0f);
        TweenParms parms = new TweenParms();
        parms.Prop("color", Color.white);
        // Chains three 0.3 s tweens: fade in, then lower from 0.95 to 0.8 while turning from 45 to
        // 90 degrees, then fade out. The last one calls ShowKnifeHint again, so the 0.9 s loop
        // repeats until HideKnifeHint kills the tweens.
        parms.OnComplete(() =>
            {
                parms = new TweenParms();
                parms.Prop("localPosition", new Vector3(mWaitCut.transform.localPosition.x, 0.8f, -0.35f));
                parms.Prop("localRotation", new Vector3(90.0f, 0.0f, 0.0f));
                parms.OnComplete(() =>
                    {
                        parms = new TweenParms();
                        parms.Prop("color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
                        parms.OnComplete(() =>
                            {
                                ShowKnifeHint();
                            });
                        HOTween.To(mKnife.renderer.material, sCutCD, parms);
                    });
                HOTween.To(mKnife.transform, sCutCD, parms);
            });
        HOTween.To(mKnife.renderer.material, sCutCD, parms);
    }

    protected void HideKnifeHint()
    {
        // Cancels a hint still pending from the 5 s Invoke after the first drop.
        CancelInvoke("ShowKnifeHint");

        if (mKnife)
        {
            HOTween.Kill(mKnife.transform);
            HOTween.Kill(mKnife.renderer.material);
            HOTween.To(mKnife.renderer.material, sCutCD, "color", new Color(1.0f, 1.0f, 1.0f, 0.0f));

            // Each cut calls this, and clearing mKnife makes later calls skip the tween work.
            mKnife = null;
        }
    }

    protected bool OnTouchGoodsBegin(DragObject sender)
    {
        if (mCutObjType == CutObjetType.Fruit)
        {
            Common.PlaySoundEffect("Common:015");
        }
        else
        {
            Common.PlaySoundEffect("Common:013");
        }

        // Start point for measuring how far the finger moves upward.
        mTouchPos = UICamera.currentTouch.pos;

        return false;
    }

    protected bool OnGoodsMoving(DragObject sender, Vector2 delta)
    {
        // No more pieces can be pulled out once the limit is reached.
        if (mSelectedGoods.Count >= mMaxGoodsNum)
        {
            return false;
        }

        if (sender.CanDragMove)
        {
            return false;
        }

        // An upward move of more than 50 NGUI units detaches the piece. It is moved under UI Root,
        // out of the clipped list, and the scroll press is released. UIDragScrollView is removed
        // so the drag no longer scrolls, and the piece snaps under the finger.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > 50.0f)
        {
            sender.CanDragMove = true;
            sender.transform.parent = GameObject.Find("UI Root").transform;

            mScrollView.Press(false);
            Object.Destroy(sender.gameObject.GetComponent<UIDragScrollView>());

            Vector3 thePos = UICamera.currentTouch.pos;
            thePos.z = sender.transform.position.z;
            // The screen point is converted at the piece's own depth and then into its new
            // parent's local space.
            thePos = UICamera.mainCamera.ScreenToWorldPoint(thePos);
            thePos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(thePos);
            sender.SetRealPos(thePos);
        }

        return true;
    }

    protected bool OnTouchGoodsEnd(DragObject sender)
    {
        if (mSelectedGoods.Count >= mMaxGoodsNum)
        {
            return false;
        }

        // A release more than 100 units above the start drops the piece. A release between 50 and
        // 100 units sends it back to the list further below.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > sMaxDragHeightInNGUI)
        {
            Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
            // Maps the UI camera's screen position into the 3D world 0.8 units in front of the
            // main camera.
            pos.z = 0.8f;
            pos = Camera.main.ScreenToWorldPoint(pos);

            // For example, fruit with tag 3 loads "Entity/Items/Prefab/PR_fruit03".
            GameObject goods = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + (mCutObjType == CutObjetType.Fruit ? "PR_fruit0" : "PR_streusel0") + sender.Tag, GameObject.Find("Art"), false);
            goods.transform.position = pos;
            goods.transform.localScale = Vector3.one;
            goods.transform.rotation = sender.transform.rotation;
            LBDragRigidBody dragBody = goods.AddComponent<LBDragRigidBody>();
            dragBody.MoveScale = new Vector3(1.0f, 1.0f, 0.0f);
            dragBody.OnTouchBegin += OnTouchRigidbodyGoods;
            dragBody.Tag = sender.Tag;

            WJUtils.InstantiatePrefab("Projectors/CutShadowProjector", goods, true);

            // Refills the desk slot before the dragged clone is destroyed, so the same piece can
            // be picked again.
            mDeskGoods[sender.Tag - 1] = CloneGoods(sender.Tag);
            mSelectedGoods.Add(sender.Tag);

            DisableDeskFruits();

            Object.Destroy(sender.gameObject);

            // Only the first drop schedules the knife hint, 5 s later.
            if (1 == mSelectedGoods.Count)
            {
                mWaitCut = goods;
                Invoke("ShowKnifeHint", 5.0f);
            }

            return true;
        }

        if (sender.CanDragMove)
        {
            // Returns an unlocked piece to the scroll list so it scrolls again.
            sender.transform.parent = mGoodsParent.transform;
            sender.gameObject.AddComponent<UIDragScrollView>();
            sender.CanDragMove = false;
        }

        return false;
    }

    protected void OnDragScratchBegin(LBScratch sender)
    {
        mTouchPos = UICamera.currentTouch.pos;

        Color color;
        // Each stroke gets one random color: opaque in the middle and 0.9 alpha at the edges.
        color.r = UnityEngine.Random.Range(0.0f, 1.0f);
        color.g = UnityEngine.Random.Range(0.0f, 1.0f);
        color.b = UnityEngine.Random.Range(0.0f, 1.0f);
        color.a = 1.0f;
        sender.MidColor = color;

        color.a = 0.9f;
        sender.TopColor = color;
        sender.BottomColor = color;
    }

    protected void OnMoveScratch(LBScratch sender, Vector2 force)
    {
        HideDesktop(false, null);

        // Counts the cooldown down by the time between move events. For example, after a cut sets
        // 0.3, events 0.1 s apart reach about 0.0 on the third event and allow a cut on the
        // fourth.
        mCutCD -= Time.time - mLastCutTime;
        mLastCutTime = Time.time;

        if (mCutCD < 0.0f)
        {
            Vector3 pos = UICamera.currentTouch.pos;
            Vector3 lastPos = mTouchPos;
            // Both touch points are projected onto the near clip plane to get world positions.
            pos.z = Camera.main.nearClipPlane;
            lastPos.z = Camera.main.nearClipPlane;
            pos = Camera.main.ScreenToWorldPoint(pos);
            lastPos = Camera.main.ScreenToWorldPoint(lastPos);

            float dist;
            // The direction points from the current position back toward the previous one.
            Vector3 dir = lastPos - pos;
            dist = dir.magnitude;
            dir.Normalize();
            if (dist > 0.002f)
            {
                // Plays the swipe sound at most every 0.12 s, only for strokes longer than 0.02,
                // and not while it is already playing.
                if ((Time.time - mCutSoundTime) > 0.12f && dist > 0.02)
                {
                    mCutSoundTime = Time.time;
                    if (!Common.IsPlaySoundEffect("P005:002"))
                    {
                        Common.PlaySoundEffect("P005:002");
                    }
                }

                // Seven steps of dist/8 sample 7/8 of the stroke. For example, a 0.08 stroke is
                // sampled at 0.01 to 0.07 from the current point.
                dist /= 8.0f;

                dir *= dist;

                for (int i = 0; i <= 6; ++i)
                {
                    pos += dir;

                    // The ray runs from the camera through each sample point, so it hits whatever
                    // is drawn under the stroke.
                    Ray ray = new Ray(Camera.main.transform.position, (pos - Camera.main.transform.position).normalized);

                    RaycastHit rayCastHitInfo;
                    if (Physics.Raycast(ray, out rayCastHitInfo, P005Scene.sMaxDragHeightInNGUI))
                    {
                        LBCuttingTool cuttingTool = rayCastHitInfo.collider.GetComponent<LBCuttingTool>();
                        LBDragRigidBody dragBody = rayCastHitInfo.collider.GetComponent<LBDragRigidBody>();
                        if (dragBody && cuttingTool)
                        {
                            HideKnifeHint();

                            ShowScratchEffect(dragBody.Tag, rayCastHitInfo.point, dir);

                            GameObject cutObject1;
                            GameObject cutObject2;
                            // The cross product is perpendicular to both the view ray and the
                            // stroke. The cut plane through the hit point therefore contains both,
                            // slicing along the swipe as the camera sees it.
                            cuttingTool.Cut(new Plane(Vector3.Cross(ray.direction, dir).normalized, rayCastHitInfo.point), out cutObject1, out cutObject2);
                            mCutNum ++;
                            if (mCutNum == sMaxCutNum)
                            {
                                Invoke("OnNotifyShowNextStep", 3);
                            }

                            // The new halves get the touch handler so touching them plays sounds
                            // and hides the desktop.
                            if (null != cutObject1)
                            {
                                cutObject1.GetComponent<LBDragRigidBody>().OnTouchBegin += OnTouchRigidbodyGoods;
                                cutObject2.GetComponent<LBDragRigidBody>().OnTouchBegin += OnTouchRigidbodyGoods;
                            }

                            // The cooldown is restarted and the loop exits, so each move event
                            // makes at most one cut.
                            mCutCD = sCutCD;

                            break;
                        }
                    }
                }
            }
        }

        // Updated on every event so the next segment starts where this one ended.
        mTouchPos = UICamera.currentTouch.pos;
    }

    protected void OnNotifyShowNextStep()
    {
        ShowNextStep(false);
    }

    protected void ShowScratchEffect(int tag, Vector3 hitPoint, Vector3 dir)
    {
        // Projects the hit point and an offset point to the screen to get the stroke's on-screen
        // direction. The effect is placed at the matching UI camera position and faces that way.
        Vector3 startPos = Camera.main.WorldToScreenPoint(hitPoint);
        Vector3 endPos = Camera.main.WorldToScreenPoint(hitPoint + dir);
        startPos.z = 0.0f;
        endPos.z = 0.0f;
        dir = endPos - startPos;
        startPos = UICamera.mainCamera.ScreenToWorldPoint(startPos);

        // For example, juice with tag 2 loads "Particles/Scratch_Juice/Scratch_Juice_02".
        GameObject effect = WJUtils.InstantiatePrefab("Particles/" + (mCutObjType == CutObjetType.Fruit ? "Scratch_Juice/Scratch_Juice_0" : "Scratch_Flour/Scratch_Flour_0") + tag, GameObject.Find("UI Root"), true);
        effect.transform.position = startPos;
        effect.transform.right = dir.normalized;

        Common.PlaySoundEffect(mCutObjType == CutObjetType.Fruit ? "P005:004" : "P005:003");
        Common.PlaySoundEffect("P005:005");
    }

    protected void OnTouchRigidbodyGoods(LBDragRigidBody sender)
    {
        HideDesktop(false, null);

        Common.PlaySoundEffect(mCutObjType == CutObjetType.Fruit ? "Common:015" : "Common:013");
    }

    protected override void OnNotifyRecordGameData()
    {
        base.OnNotifyRecordGameData();

        // Saves the count and then each tag in drop order under keys numbered from 0, for example
        // "P005_Fruit_00" for the first piece.
        SetData("P005_Count", mSelectedGoods.Count);
        for (int i = 0; i < mSelectedGoods.Count; ++i)
        {
            if (mCutObjType == CutObjetType.Fruit)
            {
                SetData("P005_Fruit_0" + i, mSelectedGoods[i]);
            }
            else
            {
                SetData("P005_Bread_0" + i, mSelectedGoods[i]);
            }
        }
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P005;
    }
}
