/*
 * Runs a two-stage cooking scene. First the player lifts mould clones out of a scrolling desk
 * strip and drops them into a screen area, which spawns cups into fixed 3D slots. Then the player
 * presses a piping tool over each cup in turn to squeeze its topping. The mould stage counts
 * filled slots with mMouldPutIndex. Once every FoodPos slot is filled, the camera and piping move
 * in and the piping stage counts finished cups with mCurrentPutIndex. mFoodList holds the spawned
 * cups in slot order and is shared by both stages and by the saved game data.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P012Scene : PCookRoom {

    //=================================NewKit类型数据=================================//
    #region NewKit类型数据：客户端资源引用

    /// <summary>
    /// 霜淇淋餐具最大产量
    /// </summary>
    protected const int mPipingMaxCapacity = 2;

    /// <summary>
    /// 所需时间
    /// </summary>
    protected const float mNeedTime = 0.5f;

    /// <summary>
	/// 霜淇淋餐具喷口
	/// </summary>
	protected GameObject mPiping;

    /// <summary>
    /// 霜淇淋餐具挤压杆
    /// </summary>
    protected GameObject mPipingRod;

    /// <summary>
    /// 霜淇淋餐具喷口出口点
    /// </summary>
    protected Transform mPipingPoint;

    /// <summary>
    /// 放置模具的点集合
    /// </summary>
    protected Transform[] mPutMouldPoints;

    /// <summary>
    /// 当前霜淇淋的位置
    /// </summary>
    protected Transform mCurrentCakePos;

    /// <summary>
    /// 相机对应Tween的位置集合
    /// </summary>
    protected List<Transform> mCameraPos;

    /// <summary>
    /// 霜淇淋餐具喷口Tween的位置集合
    /// </summary>
    protected List<Transform> mPipingPos;

    /// <summary>
    /// 霜淇淋模具对应Tween位置集合
    /// </summary>
    protected List<Transform> mMouldPos;

    /// <summary>
    /// 当前放入的模具点索引
    /// </summary>
    protected int mCurrentPutIndex;

    /// <summary>
    /// 初始化模具点索引
    /// </summary>
    protected int mMouldPutIndex;

    /// <summary>
    /// 当前具有霜淇淋餐具限制产量的标值
    /// </summary>
    protected int mPipingCapacity;

    /// <summary>
    /// 霜淇淋杯容器
    /// </summary>
    protected List<GameObject> mFoodList;

    /// <summary>
    /// 挤压霜淇淋计时器
    /// </summary>
    protected float mCurrentTime;

    /// <summary>
    /// 滚动视图的脚本
    /// </summary>
    protected UIScrollView mScrollView;

    /// <summary>
    /// 模具父物体节点
    /// </summary>
    protected GameObject mMouldRoot;

    /// <summary>
    /// 桌面UI节点
    /// </summary>
    protected GameObject mUIRoot;

    /// <summary>
    /// 原始模具父物体节点
    /// </summary>
    protected Transform mMouldOriginRoot;

    /// <summary>
    /// 克隆模具父物体节点
    /// </summary>
    protected Transform mMouldCloneRoot;

    /// <summary>
    /// 波浪Shader的脚本
    /// </summary>
    protected LBFluidWave mFluid;

    /// <summary>
    /// 呼吸灯特效的Tweener
    /// </summary>
    protected Tweener mTipTweener;

    /// <summary>
    /// 是否全部模具放入检测的标值
    /// </summary>
    protected bool mIsDone;

    /// <summary>
    /// 当前模具的引用
    /// </summary>
    protected GameObject mCurMouldShadow;

    /// <summary>
    /// 切换按纽
    /// </summary>
    protected Transform mSwitchButton;

    /// <summary>
    /// 当前拿起的游戏物体引用
    /// </summary>
    protected DragObject mTouchingSender;

    /// <summary>
    /// 霜淇淋餐具的拖动脚本
    /// </summary>
    protected DragObject mPipingDrag;

    #endregion

    #region NewKit类型数据：相关参数

    /// <summary>
    /// 霜淇淋餐具喷口的高度
    /// </summary>
    protected Vector3[] mPipingHeight = new Vector3[] { new Vector3(0,0.075f,0),new Vector3(0,0.115f,0)};

    /// <summary>
    /// 霜淇淋餐具喷口波浪高度
    /// </summary>
    protected Vector3[] mFluidHeight = new Vector3[] { new Vector3(1,0.8f,1), new Vector3(1, 0.2f, 1) };

    /// <summary>
    /// Z轴的值
    /// </summary>
    protected float mZValue = 0.4f;

    /// <summary>
    /// 抬起模具的位置
    /// </summary>
    protected Vector2 mTouchPos = Vector2.zero;

    /// <summary>
    /// 阴影缩放值
    /// </summary>
    protected Vector3 mTouchShadowScale = Vector3.zero;

    /// <summary>
    /// 模具上升的最大值
    /// </summary>
    protected const float mMaxMoveHeightInNGUI = 90f;
    /// <summary>
    /// 是否能播放音频标值
    /// </summary>
    protected bool mCanPlayAudio = true;

    /// <summary>
    /// 霜淇淋餐具点击位置
    /// </summary>
    protected Vector3 mPipingTouchPos = Vector3.zero;

    #endregion

    #region UnityEngine类型

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    /// <summary>
    /// 游戏初始化
    /// </summary>
    protected override void InitGame()
    {
        base.InitGame();
        // Initialize looks up a DesktopSwitch(Clone) object under UI Root, so this call comes
        // before it.
        InitDesktopSwitchButton();

        // Must precede InitMould and InitFluid, which use the mould roots and mPiping found here.
        Initialize();
        InitMould();
        InitFluid();
        SetCameraNotRelative();
        ShowDesktop();
    }

    #endregion

    #region 初始化

    /// <summary>
    /// 初始化
    /// </summary>
    protected void Initialize()
    {
        //场景上的游戏物体
        GameObject art = GameObject.Find("Art");

        //霜淇淋餐具喷口
        mPiping = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_piping02");
        mPipingRod = WJUtils.FindGameObjectByNameInAllChildren(mPiping, "PR_piping02_1");
        // mPipingPoint is the nozzle's first child; its own first child is used as the anchor for
        // the finish particles in PipingOut.
        mPipingPoint = mPiping.transform.GetChild(0);
        // The drag handle is a sibling of the rod. Its events drive the squeeze, and it stays
        // disabled until every slot holds a cup.
        mPipingDrag = mPipingRod.transform.parent.FindChild("PR_piping02_2").GetComponent<DragObject>();
        mPipingDrag.OnTouchBegin += OnPipingTouchBegin;
        mPipingDrag.OnMoving += OnPipingMoving;
        mPipingDrag.OnMoveEnd += OnPipingMoveEnd;
        mPipingDrag.OnTouchEnd += OnPipingTouchEnd;
        mPipingDrag.enabled = false;

        //食物位置
        Transform foodPos = WJUtils.FindGameObjectByNameInAllChildren(art, "FoodPos").transform;
        mMouldPos = new List<Transform>();
        for (int i = 0; i < foodPos.childCount; i++)
        {
            // Children are fetched by name, so list index i holds FoodPos0{i+1} (index 0 is
            // FoodPos01) whatever the hierarchy order. This count is the number of cups in both
            // stages.
            mMouldPos.Add(foodPos.FindChild("FoodPos0" + (i + 1)));
        }

        //霜淇淋餐具喷口位置
        Transform pipingPos = WJUtils.FindGameObjectByNameInAllChildren(art, "PipingPos").transform;
        mPipingPos = new List<Transform>();
        for (int i = 0; i < pipingPos.childCount; i++)
        {
            // Piping targets follow hierarchy order. After the last cup, PipingOut moves the
            // piping to the entry at index mMouldPos.Count, so this group needs one more child
            // than FoodPos.
            mPipingPos.Add(pipingPos.GetChild(i));
        }

        //相机位置
        Transform cameraPos = WJUtils.FindGameObjectByNameInAllChildren(art, "CameraPos").transform;
        mCameraPos = new List<Transform>();
        for (int i = 0; i < cameraPos.childCount; i++)
        {
            // Entry 1 frames the piping stage; entry 0 is restored after the last cup.
            mCameraPos.Add(cameraPos.GetChild(i));
        }

        mUIRoot = GameObject.Find("UI Root");
        mMouldRoot = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Desk");
        mScrollView = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "ScrollView").GetComponent<UIScrollView>();
        mMouldOriginRoot = WJUtils.FindGameObjectByNameInAllChildren(mMouldRoot, "MouldOrigin").transform;
        mMouldCloneRoot = WJUtils.FindGameObjectByNameInAllChildren(mMouldRoot, "MouldClone").transform;
        mSwitchButton = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "DesktopSwitch(Clone)").transform;

        mFoodList = new List<GameObject>();

        // mMouldPutIndex is not reset here and starts from its default of zero.
        mCurrentPutIndex = 0;
    }

    /// <summary>
    /// 波浪Shader初始化
    /// </summary>
    protected void InitFluid()
    {
        mFluid = WJUtils.FindGameObjectByNameInAllChildren(mPiping, "fluid").AddComponent<LBFluidWave>();
        mFluid.PrecisionCircle = 8;
        mFluid.Precision = 10;
        mFluid.BaseHeight = 0.105f;
        mFluid.MaxRange = 0.02f;
        mFluid.MoveSpeed = 3;
        // The wave starts at a random local offset within ±0.01 on both axes, so each run looks
        // slightly different.
        mFluid.AddWaveInLocalPosition(new Vector2(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f)), 0.01f, 0.005f, 1, 0, -1, 0.1f, 5);
        mFluid.Color = Color.white;
        mFluid.transform.localScale = new Vector3(1, 1, 1);
    }

    #endregion

    #region 功能函数

    /// <summary>
    /// 物体移动
    /// </summary>
    /// <param name="target">目标物体</param>
    /// <param name="duration">动画时间</param>
    /// <param name="desTrans">目标位置</param>
    protected void MoveObject(GameObject target, float duration, Transform desTrans, TweenDelegate.TweenCallback callback = null, float delayTime = 0)
    {
        TweenParms parms = new TweenParms();
        parms.Delay(delayTime);
        // Target position and rotation are read from desTrans at call time, so moving desTrans
        // afterwards does not change this tween.
        parms.Prop("position", desTrans.position);
        parms.Prop("rotation", desTrans.rotation);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(callback);

        HOTween.To(target.transform, duration, parms);
    }

    /// <summary>
    /// Same linear move, but to a world position only; rotation is left as it is.
    /// </summary>
    protected void MoveObject(GameObject target, float duration, Vector3 desPos, TweenDelegate.TweenCallback callback = null, float delayTime = 0)
    {
        TweenParms parms = new TweenParms();
        parms.Delay(delayTime);
        parms.Prop("position", desPos);
        parms.Ease(EaseType.Linear);
        parms.OnComplete(callback);

        HOTween.To(target.transform, duration, parms);
    }

    protected void RelativeMove(GameObject target, float duration, Vector3 offset, TweenDelegate.TweenCallback callback = null)
    {
        TweenParms parms = new TweenParms();
        // The true flag makes the value relative, so offset is added to the current position
        // instead of replacing it.
        parms.Prop("position", offset, true);
        parms.Ease(EaseType.EaseInOutSine);
        parms.OnComplete(callback);

        HOTween.To(target.transform, duration, parms);
    }

    /// <summary>
    /// 模具初始化
    /// </summary>
    protected void InitMould()
    {
        for (int i = 0; i < mMouldOriginRoot.childCount; i++)
        {
            // The child named 00 is neither cloned nor hidden; every other origin child gets a
            // visible clone.
            if (mMouldOriginRoot.GetChild(i).name == "00")
                continue;
            CloneMould(i);
        }
    }

    /// <summary>
    /// 结束检测
    /// </summary>
    protected bool QueryDone()
    {
        // Becomes true after the last cup is finished, because PipingOut raises mCurrentPutIndex
        // once per cup.
        if (mCurrentPutIndex == mMouldPos.Count)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 检测模具是否全部放入
    /// </summary>
    /// <returns></returns>
    protected bool QueryMouldPutDone()
    {
        // Becomes true once a cup has been dropped into every FoodPos slot.
        if (mMouldPutIndex == mMouldPos.Count)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 获取下一个霜淇淋餐具喷口位置
    /// </summary>
    /// <returns></returns>
    protected Transform GetNextPipingPos()
    {
        // Read after PipingOut has advanced mCurrentPutIndex, so it gives the next cup's slot, or
        // the extra rest entry after the last cup.
        return mPipingPos[mCurrentPutIndex];
    }

    /// <summary>
    /// 射线检测
    /// </summary>
    /// <param name="target">目标对象</param>
    /// <param name="origin">初始点</param>
    /// <param name="direction">检测方向</param>
    /// <returns></returns>
    protected bool RayHitTarget(GameObject target, Vector3 origin, Vector3 direction)
    {
        Ray ray = new Ray(origin, direction);
        // RaycastAll returns every collider along the ray; a hit counts when the collider's name
        // equals the target's name.
        RaycastHit[] rayHits = Physics.RaycastAll(ray);

        foreach (RaycastHit hit in rayHits)
        {
            if (hit.collider.name == target.name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 隐藏或显示模具
    /// </summary>
    /// <param name="hide"></param>
    protected void HideMould(bool hide)
    {
        if (hide)
        {
            TweenParms parms = new TweenParms();
            // Absolute local positions: the desk goes to y -100 when hidden and to y 165 when
            // shown, each over 0.55 s.
            parms.Prop("localPosition", Vector3.down * 100f);
            parms.Ease(EaseType.EaseInOutSine);
            HOTween.To(mMouldRoot.transform, 0.55f, parms);
        }
        else
        {
            TweenParms parms = new TweenParms();
            parms.Prop("localPosition", Vector3.up * 165f);
            parms.Ease(EaseType.EaseInOutSine);
            HOTween.To(mMouldRoot.transform, 0.55f, parms);
        }
    }

    /// <summary>
    /// 克隆模具函数
    /// </summary>
    /// <param name="index"></param>
    protected void CloneMould(int index)
    {
        GameObject origin = mMouldOriginRoot.GetChild(index).gameObject;
        GameObject clone = UnityEngine.Object.Instantiate(origin) as GameObject;
        // The clone keeps the origin's name because OnMouldTouchEnd parses that name as the mould
        // number.
        clone.name = origin.name;
        clone.transform.parent = mMouldCloneRoot;
        clone.transform.localPosition = origin.transform.localPosition;
        clone.transform.localRotation = origin.transform.localRotation;
        // The clone starts at 0.01 scale and grows to the origin's scale over 0.65 s. The origin
        // is hidden so only clones can be dragged.
        clone.transform.localScale = Vector3.one * 0.01f;
        clone.SetActive(true);
        origin.SetActive(false);

        //可点击物体脚本
        DragObject drag = clone.AddComponent<DragObject>();
        drag.TouchEffectPositionBy = new Vector3(0, 0, -250);
        drag.TouchEffectRotationBy = Vector3.zero;
        drag.TouchEffectScaleBy = Vector3.one * 0.3f;
        // With CanDragMove false the clone scrolls with the strip until OnMouldMoving lifts it
        // out.
        drag.CanDragMove = false;
        drag.IsSmoothMove = true;
        drag.OnTouchBegin += OnMouldTouchBegin;
        drag.OnTouchEnd += OnMouldTouchEnd;
        drag.OnMoving += OnMouldMoving;

        TweenParms parms = new TweenParms();
        parms.Prop("localScale", origin.transform.localScale);
        parms.Ease(EaseType.EaseInOutSine);
        HOTween.To(clone.transform, 0.65f, parms);
    }

    /// <summary>
    /// 模具加载
    /// </summary>
    /// <param name="name">模具名称</param>
    /// <param name="pos">位置</param>
    /// <returns>返回一个salver对象</returns>
    protected GameObject InitMould(string name, Vector3 pos)
    {
        // The cup is parented under the current slot. Because it is added to mFoodList in the same
        // call, list index and slot index stay equal.
        GameObject mold = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_cakeDown" + name, mMouldPos[mMouldPutIndex].gameObject, true);
        mold.name = "PR_cakeDown" + name;
        // The topping starts inactive at zero scale; the piping stage takes child 0 of the cup as
        // its topping, shows it and raises it.
        GameObject cake = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_cupCake_02", mold, true);
        cake.transform.localPosition = new Vector3(0, -0.01f, 0);
        cake.transform.localScale = Vector3.zero;
        cake.renderer.material.SetFloat("_TexWeight1", 1);
        cake.renderer.material.SetFloat("_TexWeight2", 0);
        cake.renderer.material.SetFloat("_TexWeight3", 0);
        cake.SetActive(false);
        GameObject shadow = WJUtils.InstantiatePrefab("Entity/Decoration/Prefab/SC_shadow01_04", mold, true);
        shadow.transform.localScale = Vector3.one * 0.01f;

        mFoodList.Add(mold);

        // The cup appears at the release point in world space, and OnMouldTouchEnd then flies it
        // into its slot.
        mold.transform.position = pos;
        mold.transform.localScale = Vector3.one * 0.7f;
        mold.transform.rotation = Quaternion.Euler(6, 0, 0);
        mold.transform.rotation = mMouldPos[mMouldPutIndex].transform.rotation;
        mold.AddComponent<MeshCollider>().convex = true;
        return mold;
    }

    #endregion

    #region 奖励物体判断

    /// <summary>
    /// 判断放入模具的位置
    /// </summary>
    /// <returns></returns>
    protected bool QueryCanPutMould()
    {
        // Accepts the touch only inside a rectangle of x 320–1050 and y 230–440 after Pixel2Ngui
        // conversion. For example, (600, 300) passes and (600, 500) fails.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y) >= 230 &&
            WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y) <= 440 &&
            WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.x) >= 320 &&
            WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.x) <= 1050)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region 3D切换过程中修改相机位置

    /// <summary>
    /// 设置相机位置不相对
    /// </summary>
    protected void SetCameraNotRelative()
    {

    }

    #endregion

    #region 奖励物体回收过程

    /// <summary>
    /// 奶油挤压过程
    /// </summary>
    protected void PipingOut()
    {
        // While no finger is down the poll does nothing but keeps repeating, so a later press
        // resumes the same cup.
        if (mTouchingSender == null)
            return;

        // The threshold of 0.03 lies below the rise target of 0.035. The first poll comes 1.55 s
        // after a press, by which point the 1 s rise has ended if the finger was held.
        if (mCurrentCakePos.localPosition.y >= 0.03f)
        {
            CancelInvoke("PipingOut");
            mTouchingSender.RemoveEventFocus();
            Common.StopSoundEffect("P012:003");
            // Stops a press made during the move to the next cup from restarting the squeeze
            // sound; the arrival callback sets it back to true.
            mCanPlayAudio = false;
            mPipingCapacity--;
            // Advanced before QueryDone and GetNextPipingPos, which both read the new value.
            mCurrentPutIndex++;
            AutoDestructParticleSystem.Generate(mPipingPoint.GetChild(0).gameObject, "Particles/donut_done/donut_done", true);
            Common.PlaySoundEffect("P002:005");
            // Drag is off while the piping travels, so no squeeze can start mid-move.
            mPipingDrag.enabled = false;
            if (!QueryDone())
            {
                //展示下一个霜淇淋杯
                mCurrentCakePos = mFoodList[mCurrentPutIndex].transform.GetChild(0).transform;
                mCurrentCakePos.gameObject.SetActive(true);

                MoveObject(mPiping, 1.0f, GetNextPipingPos(), delegate
                {
                    mPipingTouchPos = mPiping.transform.position;
                    mPipingDrag.enabled = true;

                    //设置呼吸灯特效
                    TweenParms parms = new TweenParms();
                    // Hint: the rod bobs 0.07 up for 6 yoyo loops until OnPipingTouchBegin kills
                    // it.
                    parms.Prop("localPosition", Vector3.up * 0.07f);
                    parms.Loops(6, LoopType.YoyoInverse);
                    mTipTweener = HOTween.To(mPipingRod.transform, 0.5f, parms);

                    mCanPlayAudio = true;
                });

            }
            else
            {
                // After the last cup, the camera returns to entry 0 and the piping goes to the
                // extra rest entry over 2.5 s.
                MoveObject(Camera.main.gameObject, 1.3f, mCameraPos[0]);
                MoveObject(mPiping, 2.5f, GetNextPipingPos());
                ShowNextStep(true);
            }
        }
    }

    #endregion

    #region 模具事件触发函数

    /// <summary>
    /// 模具覆盖事件
    /// </summary>
    /// <param name="sender">模具触发者</param>
    protected bool OnMouldTouchBegin(DragObject sender)
    {
        // Skips the pick-up sound if it is already playing, so repeated touches do not overlap it.
        if (!Common.IsPlaySoundEffect("Common:013"))
        {
            Common.PlaySoundEffect("Common:013");
        }

        // The start point sets the lift threshold in OnMouldMoving; the shadow scale is restored
        // on release.
        mTouchPos = UICamera.currentTouch.pos;
        mCurMouldShadow = WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject, "SC_shadow01_04");//也可以用mMouldPos[mMouldPutIndex]的孩子作shadow
        mTouchShadowScale = mCurMouldShadow.transform.localScale;
        return false;
    }

    /// <summary>
    /// 模具移动事件
    /// </summary>
    /// <param name="sender">模具触发者</param>
    /// <param name="delta">相对坐标</param>
    protected bool OnMouldMoving(DragObject sender, Vector2 delta)
    {
        // A mould that is already lifted, or any mould after all slots are filled, is ignored
        // here.
        if (sender.CanDragMove || mIsDone)
            return false;
        // Only the upward vertical travel counts. The mould is lifted once the converted distance
        // from the touch start exceeds 90.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxMoveHeightInNGUI)
        {
            sender.CanDragMove = true;
            // Reparenting out of the strip, releasing the scroll press and removing
            // UIDragScrollView stop the strip from following this finger.
            sender.transform.parent = mUIRoot.transform;
            mScrollView.Press(false);
            Destroy(sender.gameObject.GetComponent<UIDragScrollView>());

            //触点以固定的Z值调整
            Vector3 pos = UICamera.currentTouch.pos;
            // Keeps the mould's current depth so only x and y follow the touch.
            pos.z = sender.transform.position.z;

            //坐标系转换
            pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
            // Screen point goes to world through the UI camera, then into UI Root local space,
            // which SetRealPos takes.
            pos = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(pos);

            sender.SetRealPos(pos);

            HideDesktop(false);
            // The desk shadow shrinks while the mould is carried and is scaled back in
            // OnMouldTouchEnd.
            HOTween.To(mCurMouldShadow.transform, 0.2f, "localScale", Vector3.zero);

        }
        return true;
    }

    /// <summary>
    /// 模具停止触碰事件
    /// </summary>
    /// <param name="sender">模具触发者</param>
    protected bool OnMouldTouchEnd(DragObject sender)
    {
        // A drop needs both a point inside the drop rectangle and a free slot; otherwise the mould
        // goes back.
        if (QueryCanPutMould() && !QueryMouldPutDone())
        {
            //取得停止点击位置
            Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);

            //重置点值
            pos.z = mZValue;
            pos = Camera.main.ScreenToWorldPoint(pos);

            // The mould number picks the origin child to re-clone, e.g. 03 gives index 2. Names
            // must be numeric for int.Parse.
            int index = int.Parse(sender.name) - 1;

            // InitMould and the move below both read mMouldPutIndex, so the increment must come
            // after them.
            GameObject Mould = InitMould(sender.name, pos);

            //阴影加载
            GameObject shadow = WJUtils.InstantiatePrefab("Projectors/ShadowProjector", Mould, true);

            //模具运动
            MoveObject(Mould, 1f, mMouldPos[mMouldPutIndex], delegate { Common.PlaySoundEffect("P012:002", 0.1f); });

            // The cup grows from 0.7 to 1.35 local scale while it flies into its slot.
            HOTween.To(Mould.transform, 0.95f, "localScale", Vector3.one * 1.35f, false, EaseType.Linear, 0.02f);

            mMouldPutIndex++;

            // The dragged clone is replaced by a fresh clone of the same origin, so the strip
            // keeps every mould.
            UnityEngine.Object.Destroy(sender.gameObject);
            CloneMould(index);
            //判断是否模具放置完毕
            if (QueryMouldPutDone())
            {
                // Blocks any further lifts in OnMouldMoving.
                mIsDone = true;


                // mCurrentPutIndex is still 0 here, so this is the first cup's topping.
                mCurrentCakePos = mFoodList[mCurrentPutIndex].transform.GetChild(0).transform;

                MoveObject(Camera.main.gameObject, 1.45f, mCameraPos[1]);
                // After a 0.5 s delay the piping moves over 1.8 s. On arrival it records its rest
                // point for the press nudges, enables dragging, shows the topping and starts a
                // 0.018 rod bob.
                MoveObject(mPiping, 1.8f, mPipingPos[mCurrentPutIndex], delegate
                    {
                        mPipingTouchPos = mPiping.transform.position;
                        mPipingDrag.enabled = true;
                        mCurrentCakePos.gameObject.SetActive(true);
                        //设置呼吸灯特效
                        TweenParms parms = new TweenParms();
                        parms.Prop("localPosition", Vector3.up * 0.018f);
                        parms.Loops(6, LoopType.YoyoInverse);
                        mTipTweener = HOTween.To(mPipingRod.transform, 0.5f, parms);
                    }, delayTime: 0.5f);

                Common.PlaySoundEffect("P021:007", 1.45f);

                // Removing the collider and sliding the switch button 200 to the right keep it
                // from being pressed during the piping stage.
                Destroy(mSwitchButton.GetChild(0).GetComponent<BoxCollider>());
                HOTween.To(mSwitchButton,
                          1.45f,
                          "localPosition",
                          Vector3.right * 200,
                          true);

            }
            else
            {
                ShowDesktop();
            }
        }
        else
        {
            // Only a lifted mould left the strip, so only it is re-parented and given its scroll
            // drag back.
            if (sender.CanDragMove)
            {
                sender.transform.parent = mMouldCloneRoot;
                sender.gameObject.AddComponent<UIDragScrollView>();
                sender.CanDragMove = false;
            }
            ShowDesktop();
        }



        // The desk shadow is restored on every release.
        HOTween.To(mCurMouldShadow.transform, 0.2f, "localScale", mTouchShadowScale);

        return false;
    }

    #endregion

    #region 霜淇淋餐具喷口触发事件

    /// <summary>
    /// 霜淇淋餐具喷口播放挤压动画事件
    /// </summary>
    /// <param name="sender">霜淇淋餐具喷口触发者</param>
    protected bool OnPipingTouchBegin(DragObject sender)
    {
        // Stops the hint bob and lowers the piping 0.01 below its recorded rest point.
        HOTween.Kill(mTipTweener);
        MoveObject(mPiping, 0.25f, mPipingTouchPos + new Vector3(0, -0.01f, 0));
        // A squeeze starts only while the topping is below 0.035 and a ray from the handle, along
        // the piping-to-point direction, hits an object named like the current slot.
        mTouchingSender = sender;
        /*重复执行挤压动作，个数达到要求*/
        if (mCurrentCakePos.localPosition.y <= 0.035f 
            && RayHitTarget(mMouldPos[mCurrentPutIndex].gameObject, sender.transform.position, mPiping.transform.FindChild("point").position - mPiping.transform.position))
        {
            if (!IsInvoking("PipingOut"))
            {
                // The IsInvoking guard keeps repeated presses from stacking polls; polling starts
                // 1.55 s after the press and repeats every 0.1 s.
                InvokeRepeating("PipingOut", 1.55f, 0.1f);
            }
            if (!Common.IsPlaySoundEffect("P012:003")&&mCanPlayAudio)
                Common.PlaySoundEffect("P012:003");

            //挤压餐具形变
            HOTween.Kill(mPipingRod.transform);
            // Rod and fluid targets alternate by cup parity: cup 0 uses rod y 0.075 and fluid y
            // 0.8, cup 1 uses 0.115 and 0.2, cup 2 repeats cup 0.
            HOTween.To(mPipingRod.transform, 1.5f,
             "localPosition", mPipingHeight[mCurrentPutIndex % 2]
            );

            //霜淇淋流动
            HOTween.Kill(mFluid.transform);
            HOTween.To(mFluid.transform, 1.25f,
             "localScale", mFluidHeight[mCurrentPutIndex % 2]
            );

            //霜出现
            HOTween.Kill(mCurrentCakePos.transform);
            // The topping rises to local y 0.035 and flattens to (1.15, 0.3, 1.15) over 1 s.
            TweenParms parms = new TweenParms();
            parms.Prop("localPosition", Vector3.up * 0.035f);
            parms.Prop("localScale", new Vector3(1.15f, 0.3f, 1.15f));
            HOTween.To(mCurrentCakePos.transform, 1f, parms);
        }
        return false;
    }

    /// <summary>
    /// 霜淇淋餐具喷口移动事件
    /// </summary>
    /// <param name="sender">霜淇淋餐具喷口</param>
    /// <param name="delta">相对位置</param>
    /// <returns></returns>
    protected bool OnPipingMoving(DragObject sender, Vector2 delta)
    {
        return true;
    }

    /// <summary>
    /// 霜淇淋餐具喷口停止触碰事件
    /// </summary>
    /// <param name="sender">霜淇淋餐具喷口</param>
    protected bool OnPipingTouchEnd(DragObject sender)
    {
        // Killing mid-tween freezes rod, fluid and topping where they are. The next press
        // continues from there, and a cup finishes only once its topping reaches 0.03.
        HOTween.Kill(mPipingRod.transform);
        HOTween.Kill(mFluid.transform);
        HOTween.Kill(mCurrentCakePos.transform);

        if (Common.IsPlaySoundEffect("P012:003"))
        {
            Common.StopSoundEffect("P012:003");
        }
        // Raises the piping 0.01 above its recorded rest point.
        MoveObject(mPiping, 0.25f, mPipingTouchPos + new Vector3(0, 0.01f, 0));
        // A null sender leaves PipingOut polling idle until the next press.
        mTouchingSender = null;

        return true;
    }

    protected bool OnPipingMoveEnd(DragObject sender)
    {
        return false;
    }

    #endregion

    #region 通用游戏数据

    /// <summary>
    /// 记录游戏数据
    /// </summary>
    override protected void OnNotifyRecordGameData()
    {
        base.OnNotifyRecordGameData();

        // The count is stored first, then each cup name under P012_Mould_00, P012_Mould_01 and so
        // on; names are PR_cakeDown followed by the mould number.
        SetData("P012_Count", mFoodList.Count);

        for (int i = 0; i < mFoodList.Count; i++)
        {
            SetData("P012_Mould_0" + i , mFoodList[i].name);
        }
    }

    #endregion

    /// <summary>
    /// 定义游戏关卡数
    /// </summary>
    override protected PageNumber GetPageNum()
    {
        return PageNumber.P012;
    }
}
