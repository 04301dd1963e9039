/*
 * Runs a cook-room step where a slice prefab from the chosen set is dropped under a throw point,
 * lands, and the player paints with a jam-coloured drawing board until IsFinishDraw reports enough
 * coverage, after which the next slice is dropped. InitGame reads saved data, binds scene objects,
 * tints the fluid, spoon, trail and board, then schedules ThrowBread. Each landing runs
 * OnPutawayBread, which places the spoon, board and a hidden jam object and swings the camera
 * down. Touching the board hides the spoon, and finishing a drawing throws again. After the third
 * landing the camera returns and the whole stack becomes one draggable rigid body. mLastBread,
 * mLastJam, mOpTimes and mColor carry the state between these callbacks.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;


/// <summary>
/// 花式涂果酱
/// </summary>
public class P018Scene : PCookRoom
{
    /// <summary>
    /// 面包编号
    /// </summary>
    protected int mBreadId;
    /// <summary>
    /// 颜色状态
    /// </summary>
    protected int mState;
    /// <summary>
    /// 果酱颜色
    /// </summary>
    protected Color mColor = new Color (0.5f, 0.6f, 0.9f, 1.0f);
    /// <summary>
    /// 汤匙
    /// </summary>
    protected GameObject mSpoon;
    /// <summary>
    /// 果酱汤匙
    /// </summary>
    protected GameObject mSpoonJam;
    /// <summary>
    /// 汤匙拖尾
    /// </summary>
    protected GameObject mTrailObject;
    /// <summary>
    /// 操作次数
    /// </summary>
    protected int mOpTimes = 0;
    /// <summary>
    /// 抛出点
    /// </summary>
    protected GameObject mThrowPoint;
    /// <summary>
    /// 画板
    /// </summary>
    protected LBDrawingboard mDrawingboard;
    /// <summary>
    /// 吐司果酱
    /// </summary>
    protected GameObject mLastJam = null;
    /// <summary>
    /// 吐司
    /// </summary>
    protected GameObject mLastBread = null;
    /// <summary>
    /// 吐司碰撞器
    /// </summary>
    protected GameObject mBreadCollider = null;
    /// <summary>
    /// 最后触摸位置
    /// </summary>
    protected Vector3 mLastTouchPos = Vector3.zero;
    /// <summary>
    /// 摄像机的朝向和位置
    /// </summary>
    protected Quaternion mCameraQua = Quaternion.identity;
    /// <summary>
    /// Pose captured in BindGameObject before any tween moves the camera, and tweened back to after
    /// the third landing.
    /// </summary>
    protected Vector3 mCameraPos = Vector3.zero;


    protected override void SuperAwake()
    {
        base.SuperAwake();
    }


    protected override void SuperStart()
    {
        base.SuperStart();
    }


    protected override void InitGame()
    {
        base.InitGame();

        // Must run first: InitFluidWave, InitSpoon and InitDrawingboard read mColor, and
        // InitDrawingboard also reads mBreadId.
        InitData();
        BindGameObject();
        InitFluidWave();
        InitSpoon();
        InitDrawingboard();
        InitSceneCollider();

        Invoke("ThrowBread", 0.3f);
    }


    /// <summary>
    /// 初始化场景碰撞器
    /// </summary>
    protected void InitSceneCollider()
    {
        FixedToScreenEdge("Art/SceneCollider/left", true, .2f);
        FixedToScreenEdge("Art/SceneCollider/right", false, .2f);
    }


    /// <summary>
    /// 绑定gameobject
    /// </summary>
    protected void BindGameObject()
    {
        mBreadCollider = GameObject.Find("BreadCollider");
        mThrowPoint = GameObject.Find("ThrowingPoint");
        // Taken before OnPutawayBread starts moving the camera, so this is the starting view.
        mCameraPos = Camera.main.transform.position;
        mCameraQua = Camera.main.transform.rotation;
    }


    /// <summary>
    /// 初始化画板
    /// </summary>
    protected void InitDrawingboard()
    {
        mDrawingboard = GameObject.Find("Jam").GetComponent<LBDrawingboard>();
        // The board carries the jam colour, while strokes are drawn in white in
        // OnDrawingboardMoving.
        mDrawingboard.renderer.material.color = mColor;

        DragObject drag = mDrawingboard.gameObject.AddComponent<DragObject>();
        drag.NoTouchEffect = true;
        // The drag component only reports touches and moves, so the board itself stays in place.
        drag.CanDragMove = false;
        drag.OnMoving += OnDrawingboardMoving;
        drag.OnTouchBegin += OnTouchDrawingboardBegin;
        // The collider stays off until a slice has landed and OnPutawayBread enables it.
        EnableDrawingboard(false);

        // Ids 1 to 5 each get a scale, and any other id keeps the prefab scale. InitData only
        // replaces a zero id, so an out-of-range saved id falls through here.
        switch (mBreadId) {
            case 1:
                mDrawingboard.transform.localScale = Vector3.one * 0.15f;
                break;
            case 2:
                mDrawingboard.transform.localScale = Vector3.one * 0.17f;
                break;
            case 3:
                mDrawingboard.transform.localScale = Vector3.one * 0.18f;
                break;
            case 4:
                mDrawingboard.transform.localScale = Vector3.one * 0.17f;
                break;
            case 5:
                mDrawingboard.transform.localScale = Vector3.one * 0.17f;
                break;
        }
    }


    /// <summary>
    /// 调节画板
    /// </summary>
    /// <param name="enable">启用状态</param>
    protected void EnableDrawingboard(bool enable)
    {
        // Only the collider is switched, so the board stays visible but stops taking touches.
        mDrawingboard.GetComponent<Collider>().enabled = enable;
    }


    /// <summary>
    /// 初始化汤匙
    /// </summary>
    protected void InitSpoon()
    {
        mSpoon = GameObject.Find("PR_stir02");
        mSpoonJam = GameObject.Find("PR_stir02_jam02");
        mTrailObject = GameObject.Find("Trail");
        // Alpha zero keeps the trail, spoon and spoon jam invisible until ShowSpoon fades them in.
        mTrailObject.renderer.material.color = new Color(mColor.r, mColor.g, mColor.b, 0.0f);
        mSpoon.renderer.material.color = new Color(1, 1, 1, 0);
        mSpoonJam.renderer.material.color = new Color(mColor.r, mColor.g, mColor.b, 0);
        mSpoon.gameObject.SetActive(false);
    }


    /// <summary>
    /// 初始化数据
    /// </summary>
    protected void InitData()
    {
        // A zero value is treated as unset and replaced by a random choice below.
        mBreadId = (int)GetData("P005_Bread_00");
        mState = (int)GetData("P019_State");

        if (mState == 0) {
            // Unity's integer Random.Range excludes its maximum, so the state is 1 to 3 and the
            // bread id below is 1 to 5.
            mState = UnityEngine.Random.Range(1, 4);
        }

        if (mBreadId == 0) {
            mBreadId = UnityEngine.Random.Range(1, 6);
        }

        Color32 c;
        c.g = (byte)GetData("P017_Color_G");
        c.b = (byte)GetData("P017_Color_B");
        c.r = (byte)GetData("P017_Color_R");
        c.a = (byte)GetData("P017_Color_A");

        // All four channels zero counts as no saved colour, including a saved fully transparent
        // black, and gives opaque grey. Converting to Color divides by 255, so 128 becomes about
        // 0.502.
        if (c.g == 0 && c.b == 0 && c.r == 0 && c.a == 0) {
            c = new Color32(128, 128, 128, 255);
        }

        mColor = c;
    }


    /// <summary>
    /// 初始化液体波
    /// </summary>
    protected void InitFluidWave()
    {
        LBFluidWave fluidWave = GameObject.Find("FluidWave").GetComponent<LBFluidWave>();
        fluidWave.BaseHeight = 0.1f;
        fluidWave.Color = mColor;
    }


    /// <summary>
    /// 触摸画板开始
    /// </summary>
    /// <param name="sender"></param>
    /// <returns></returns>
    protected bool OnTouchDrawingboardBegin(DragObject sender)
    {
        HideSpoon();
        mLastTouchPos = UICamera.currentTouch.pos;
        return false;
    }


    /// <summary>
    /// 画拖动
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="delta"></param>
    /// <returns></returns>
    protected bool OnDrawingboardMoving(DragObject sender, Vector2 delta)
    {
        // The sound starts only when a point is drawn and it is not already playing, so continuous
        // dragging does not stack copies.
        if (mDrawingboard.DrawPoint(UICamera.currentTouch.pos, Color.white, Vector2.one)) {
            if (!Common.IsPlaySoundEffect("P018:002")) {
                Common.PlaySoundEffect("P018:002");
            }
        }

        mLastTouchPos = UICamera.currentTouch.pos;

        if (mDrawingboard.IsFinishDraw(0.55f)) {
            // The slice's world position goes to screen space and then into the UI camera's world
            // with z set to 0, so the effect appears over the slice under the UI root.
            Vector3 targetPos = Camera.main.WorldToScreenPoint(mLastBread.transform.position);
            targetPos.z = 0;
            targetPos = UICamera.mainCamera.ScreenToWorldPoint(targetPos);

            GameObject finishEffect = WJUtils.InstantiatePrefab("Particles/OpFinish_018/OpFinish_018", GameObject.Find("UI Root"), true);
            finishEffect.transform.position = targetPos;
            // Input is cut off before the next throw, so further dragging does not draw on the
            // finished board.
            sender.RemoveEventFocus();
            EnableDrawingboard(false);
            ThrowBread();
            return true;
        }

        return false;
    }


    /// <summary>
    /// 显示汤匙
    /// </summary>
    protected void ShowSpoon()
    {
        mSpoon.gameObject.SetActive(true);

        HOTween.To(mSpoon.renderer.material, 0.3f, "color", Color.white);
        HOTween.To(mTrailObject.renderer.material, 0.3f, "color", mColor);

        TweenParms param = new TweenParms();
        param.Prop("color", mColor);

        // The endless yoyo bob starts only when the spoon-jam fade completes, and it runs until
        // HideSpoon kills the transform tweens. Its target is read from the spoon's position at
        // that moment.
        param.OnComplete(delegate() {
            param = new TweenParms();
            param.Prop("localPosition", mSpoon.transform.localPosition + Vector3.forward * 0.1f);
            param.Prop("localRotation", new Vector3(90, 45, 0));
            param.Loops(-1, LoopType.Yoyo);
            HOTween.To(mSpoon.transform, 0.6f, param);
        });

        HOTween.To(mSpoonJam.renderer.material, 0.3f, param);
    }


    /// <summary>
    /// 隐藏汤匙
    /// </summary>
    protected void HideSpoon()
    {
        // Running tweens are killed first so the fade-in and the endless bob do not fight the
        // fade-out below.
        HOTween.Kill(mSpoon.renderer.material);
        HOTween.Kill(mSpoon.transform);
        HOTween.Kill(mSpoonJam.renderer.material);
        HOTween.Kill(mTrailObject.renderer.material);

        HOTween.To(mSpoon.renderer.material, 0.3f, "color", new Color(1, 1, 1, 0));
        HOTween.To(mSpoonJam.renderer.material, 0.3f, "color", new Color(mColor.r, mColor.g, mColor.b, 0));

        TweenParms param = new TweenParms();
        param.Prop("color", new Color(mColor.r, mColor.g, mColor.b, 0));
        // The spoon is deactivated only when the trail fade ends. ShowSpoon reactivates it.
        param.OnComplete(delegate() {
            mSpoon.gameObject.SetActive(false);
        });

        HOTween.To(mTrailObject.renderer.material, 0.3f, param);
    }


    /// <summary>
    /// 抛吐司
    /// </summary>
    protected void ThrowBread()
    {
        Common.PlaySoundEffect("P018:003");

        // The id picks the prefab, so id 3 loads ".../PR_streusel_slice_03". Every slice is
        // parented under mThrowPoint, which later lets the whole stack be combined.
        mLastBread = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_streusel_slice_0" + mBreadId, mThrowPoint, true);
        mLastBread.AddComponent<Rigidbody>();
        mLastBread.rigidbody.drag = 0.03f;
        mLastBread.rigidbody.angularDrag = 0.1f;
        // The slice can only fall vertically and rotate.
        mLastBread.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

        float weight1 = 0, weight2 = 0, weight3 = 0;

        // Exactly one of three shader weights is set to 1, and any state outside 1 to 3 uses the
        // second.
        switch (mState) {
            case 1:
                weight1 = 1;
                break;
            case 2:
                weight2 = 1;
                break;
            case 3:
                weight3 = 1;
                break;
            default:
                weight2 = 1;
                break;
        }

        mLastBread.renderer.material.SetFloat("_TexWeight1", weight1);
        mLastBread.renderer.material.SetFloat("_TexWeight2", weight2);
        mLastBread.renderer.material.SetFloat("_TexWeight3", weight3);

        // The jam made after the previous landing is activated but kept invisible and transparent,
        // with its box collider in place, until this slice lands on it.
        if (mLastJam) {
            mLastJam.gameObject.SetActive(true);
            mLastJam.renderer.enabled = false;
            mLastJam.renderer.material.color = new Color(mColor.r, mColor.g, mColor.b, 0);
        }

        GoodsCollision goodsCollision = mLastBread.AddComponent<GoodsCollision>();

        // The handler clears itself and removes its component, so only the first collision of each
        // slice counts.
        goodsCollision.OnColliderEnter = delegate(GameObject sender, Collision collision) {
            sender.GetComponent<GoodsCollision>().OnColliderEnter = null;
            Destroy(sender.GetComponent<GoodsCollision>());
            mOpTimes++;

            // At that point mLastJam belongs to the slice below. On the second landing, jam 1
            // grows from (0.5, 0.5, 1) to full scale and fades up to mColor, so the painting shows
            // on slice 1.
            if (mLastJam) {
                mLastJam.renderer.enabled = true;
                HOTween.To(mLastJam.transform, 0.3f, "localScale", Vector3.one);
                HOTween.To(mLastJam.renderer.material, 0.3f, "color", mColor);
            }

            // On the third landing no new jam is made. The board is destroyed, the camera tweens
            // back after a 0.6 s delay, and the stack is released 1.2 s later.
            if (mOpTimes >= 3) {
                ShowNextStep(false);

                Destroy(mDrawingboard.gameObject);
                HOTween.To(Camera.main.transform, 0.4f, "rotation", mCameraQua, false, EaseType.Linear, 0.6f);
                HOTween.To(Camera.main.transform, 0.4f, "position", mCameraPos, false, EaseType.Linear, 0.6f);
                Invoke("OnLaunchDragBread", 1.2f);
            } else {
                // Landings one and two wait 0.6 s and then set up painting on the new top slice.
                Invoke("OnPutawayBread", 0.6f);
            }
        };
    }


    /// <summary>
    /// 释放抓取
    /// </summary>
    protected void OnLaunchDragBread()
    {
        if (mLastJam) {
            Destroy(mLastJam.collider);
        }

        // The last slice is frozen so only the combined parent body moves when dragged.
        mLastBread.rigidbody.isKinematic = true;

        CombineAllMeshCollider(mThrowPoint, true).convex = true;
        mThrowPoint.AddComponent<LBDragRigidBody>().MoveScale = new Vector3(1, 1, 0);
        // With X and Y left free, the stack can be dragged in the screen plane, matching MoveScale
        // (1, 1, 0).
        mThrowPoint.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
        mThrowPoint.rigidbody.AddForce(Vector3.up * 50, ForceMode.Force);

        WJUtils.InstantiatePrefab("Projectors/ShadowProjector", mThrowPoint, true);
    }


    /// <summary>
    /// 放下面包
    /// </summary>
    protected void OnPutawayBread()
    {

        // The landed slice is frozen so the next slice cannot knock it.
        if (mLastBread) {
            mLastBread.rigidbody.isKinematic = true;
        }

        if (mLastJam) {
            // The previous jam's box collider has already served as the landing surface, so it is
            // removed.
            Destroy(mLastJam.collider);
        }

        RaycastHit hit;
        // A downward ray from the throw point hits the top of the stack, which is where the next
        // layer goes.
        Ray ray = new Ray(mThrowPoint.transform.position, Vector3.down);

        if (Physics.Raycast(ray, out hit)) {
            Vector3 localPos;
            GameObject plateObj = mSpoon.transform.parent.gameObject;
            // The hit point is converted into the spoon parent's local space, so the spoon sits
            // 0.03 above that height at a fixed x and z.
            localPos = plateObj.transform.worldToLocalMatrix.MultiplyPoint(hit.point);
            mSpoon.transform.localPosition = new Vector3(-0.05f, localPos.y + 0.03f, -0.17f);
            mSpoon.transform.localRotation = Quaternion.Euler(90, 0, 0);
            ShowSpoon();

            Vector3 pos = mDrawingboard.transform.localPosition;
            pos.y = localPos.y;
            // The board is lifted 0.005 above the slice's top so it sits just above it, then
            // cleared of the previous strokes.
            mDrawingboard.transform.localPosition = pos + Vector3.up * 0.005f;
            EnableDrawingboard(true);
            mDrawingboard.Clear();

            pos = mLastBread.transform.position;
            mLastJam = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_streusel_jam_0" + mBreadId, mThrowPoint, true);
            // The new jam is placed at the slice's x and z and the hit height, at half size in x
            // and y. It stays inactive until the next throw.
            mLastJam.transform.position = new Vector3(pos.x, hit.point.y, pos.z);
            mLastJam.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            mLastJam.renderer.material.color = mColor;
            mLastJam.gameObject.SetActive(false);
            mLastJam.AddComponent<BoxCollider>();

            float rad = 60 * Mathf.Deg2Rad;
            HOTween.To(Camera.main.transform, mOpTimes == 1 ? 0.5f : 0.15f, "localRotation", new Vector3(60, 0, 0), false, EaseType.Linear, 0);
            // The camera ends 0.6 units from the hit point along (0, sin 60°, −cos 60°) ≈ (0,
            // 0.866, −0.5), looking down at 60°. The first move takes 0.5 s and later ones take
            // 0.15 s.
            HOTween.To(Camera.main.transform, mOpTimes == 1 ? 0.5f : 0.15f, "position", hit.point + new Vector3(0, Mathf.Sin(rad), -Mathf.Cos(rad)).normalized * 0.6f, false, EaseType.Linear, 0);
        } else {
            Debug.Log("Must hit!!!");
        }
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P018;
    }
}
