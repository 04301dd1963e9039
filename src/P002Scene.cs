/*
 * Runs a donut-making step in which the player drags a piping bag over a bowl to fill it, then
 * over a row of moulds to squeeze batter into them. InitGame finds the scene objects and sets up
 * the bag's fluid, then after 0.2 s calls Begin, which flies the camera and bag into place and
 * turns on the bag's collider. Drag events from the DragObject start HOTween tweens that raise the
 * bag's contents or a mould's fill level. Meanwhile PipingIn or PipingOut polls through
 * InvokeRepeating until its tween passes a threshold, then moves the bag on. mCurrentPutIndex and
 * mPipingCapacity, shared by all these handlers, decide which mould, height entries and next
 * position apply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// P002 donut
/// </summary>
public class P002Scene : PCookRoom 
{
    /// <summary>
    /// Each refill in PipingIn resets mPipingCapacity to this, and each finished mould in PipingOut
    /// takes one away, so the bag goes back to be filled after every two moulds.
    /// </summary>
    protected const int mPipingMaxCapacity = 2; // 一次挤入的量

    protected GameObject mPiping;
    protected GameObject mPipingRod;
    protected Transform  mPipingPoint;
    protected int mPipingCapacity;
    /// <summary>
    /// Index of the mould being filled. It also indexes mPipingPos and picks the height-table
    /// entries, and it equals mMouldPos.Count once every mould is done.
    /// </summary>
    protected int mCurrentPutIndex;
    /// <summary>
    /// Child 0 of the current mould. Its local y is tweened up while squeezing and is read back as
    /// that mould's fill level.
    /// </summary>
    protected Transform mCurrentDonutPos;
    /// <summary>
    /// Rod local positions while squeezing, picked by mCurrentPutIndex % 2: the first mould of a
    /// fill reaches 0.06, the second reaches 0.115.
    /// </summary>
    protected Vector3[] mPipingHeight = new Vector3[]{new Vector3(0, 0.06f, 0),new Vector3(0, 0.115f, 0)};
    /// <summary>
    /// Bowl local positions while filling, picked by mCurrentPutIndex / 2: at index 0 the bowl
    /// sinks to -0.03, at index 2 to -0.06. mBowlScaleRatio uses the same index.
    /// </summary>
    protected Vector3[] mBowlHeight = new Vector3[]{new Vector3(0, -0.03f, 0),new Vector3(0, -0.06f, 0)};
    /// <summary>
    /// Fluid scale left after each squeeze, by mCurrentPutIndex % 2: a full bag (y scale 1) drops
    /// to 0.7 after the first mould of a fill and to 0.2 after the second.
    /// </summary>
    protected Vector3[] mFluidHeight = new Vector3[]{new Vector3(1.0f, 0.7f, 1.0f),new Vector3(1.0f, 0.2f, 1.0f)};
    protected float[] mBowlScaleRatio = new float[]{1.05f,1.02f};
    protected List<Transform> mCameraPos;
    protected List<Transform> mPipingPos;
    protected List<Transform> mMouldPos;
    protected LBFluidWave mFluid;
    protected Transform mFlourBowl;
    protected float mHeight;
    protected Tweener mTipTweener;
    protected Tweener mPipingTweener;
    /// <summary>
    /// Set while PipingIn carries the bag to the moulds, so that OnPipingTouchEnd leaves that move
    /// running.
    /// </summary>
    protected bool mLocked;
    protected GameObject mBowlRipple;
    /// <summary>
    /// OnPipingMoving takes its filling branch only while this is set. PipingIn clears it, and the
    /// empty-bag path of PipingOut sets it again.
    /// </summary>
    protected bool mPipingNeedAdd = true;
    /// <summary>
    /// Whether touching the bag fades in the bowl ripple. It is cleared once the bag is full and
    /// set again when the bag returns to be refilled.
    /// </summary>
    protected bool mShowRipple = true;

    protected DragObject mTouchingSender = null;

    /// <summary>
    /// Point 0.02 below mPipingOriginPos that the bag drops to on touch. Both are recomputed each
    /// time the bag lands at a new spot.
    /// </summary>
    protected Vector3 mPipingTouchPos = Vector3.zero;
    protected Vector3 mPipingOriginPos = Vector3.zero;

    /// <summary>
    /// Scales tween durations and the first poll delay in OnPipingMoving. It drops below 1 when the
    /// drag goes the helpful way.
    /// </summary>
    protected float mAccerlateRatio = 1;
    protected bool mCanPlayAudio= true;//拖动挤奶声音可以播放:当 牛奶中上升和下降当中相互切换需要隔断音频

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
        // Initialize must run before InitFluid, which searches under the mPiping object found
        // there.
        base.InitGame();

        Initialize();
        InitFluid();

        Invoke("Begin", 0.2f);
    }

    protected void Initialize()
    { 
        GameObject art = GameObject.Find("Art");
        mPiping = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_piping02");
        mPipingRod = WJUtils.FindGameObjectByNameInAllChildren(mPiping, "PR_piping02_1");
        mPipingPoint = mPiping.transform.GetChild(0);

        mTouchingSender = mPipingRod.transform.parent.FindChild("PR_piping02_2").GetComponent<DragObject>();
        mTouchingSender.OnTouchBegin += OnPipingTouchBegin;
        mTouchingSender.OnMoving += OnPipingMoving;
        mTouchingSender.OnTouchEnd += OnPipingTouchEnd;
        // The handle stays untouchable until Begin's moves finish, so no drag can start while the
        // bag is still flying in.
        mTouchingSender.GetComponent<Collider>().enabled = false;

        Transform posContainer = WJUtils.FindGameObjectByNameInAllChildren(art, "CameraPos").transform;
        mCameraPos = new List<Transform>();
        for(int i =0; i< posContainer.childCount; i++)
        {
            mCameraPos.Add(posContainer.GetChild(i));
        }

        posContainer = WJUtils.FindGameObjectByNameInAllChildren(art, "PipingPos").transform;
        mPipingPos = new List<Transform>();
        for(int i =0; i< posContainer.childCount; i++)
        {
            mPipingPos.Add(posContainer.GetChild(i));
        }

        posContainer = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_mouldDonut").transform;
        mMouldPos = new List<Transform>();
        Transform mould = null;
        for(int i =0; i< posContainer.childCount; i++)
        {
            mould = posContainer.GetChild(i);
            mMouldPos.Add(mould);
            // Every mould's first child gets the same texture weights as the bowl.
            SetMaterialSate(mould.GetChild(0).renderer.material);
        }

        mCurrentPutIndex = 0;
        // With the index at 0, this is the first mould's fill object.
        mCurrentDonutPos = GetNextMouldPos();

        mFlourBowl = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_bowl0X_2").transform;
        mBowlRipple = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_bowl_Ripple");
        // The ripple starts fully transparent; the touch handlers fade it in and out.
        mBowlRipple.renderer.material.color = new Color(1, 1, 1, 0);

        SetMaterialSate(mFlourBowl.renderer.material);
    }

    /// <summary>
    /// Tweens target to desTrans's position and rotation with EaseInOutQuad after delayTime, then
    /// calls callback.
    /// </summary>
    protected void MoveObject(GameObject target, float duration, Transform desTrans, TweenDelegate.TweenCallback callback = null, float delayTime = 0)
    {
        TweenParms parms = new TweenParms();
        parms.Delay(delayTime);
        parms.Prop("position", desTrans.position);
        parms.Prop("rotation", desTrans.rotation);
        parms.Ease(EaseType.EaseInOutQuad);
        parms.OnComplete(callback);

        HOTween.To(target.transform, duration, parms);
    }

    /// <summary>
    /// Same as the overload above, but moves to a world position and leaves rotation alone.
    /// </summary>
    protected void MoveObject(GameObject target, float duration, Vector3 desPos, TweenDelegate.TweenCallback callback = null, float delayTime = 0)
    {
        TweenParms parms = new TweenParms();
        parms.Delay(delayTime);
        parms.Prop("position", desPos);
        parms.Ease(EaseType.EaseInOutQuad);
        parms.OnComplete(callback);

        HOTween.To(target.transform, duration, parms);
    }

    protected void RelativeMove(GameObject target, float duration, Vector3 offset, TweenDelegate.TweenCallback callback = null,
                                EaseType type = EaseType.EaseInOutSine, float delayTime = 0)
    {
        TweenParms parms = new TweenParms();
        parms.Delay(delayTime);
        // The true flag makes the tween relative, so offset is added to wherever the object is
        // when the tween starts.
        parms.Prop("position", offset, true);
        parms.Ease(type);
        parms.OnComplete(callback);

        HOTween.To(target.transform, duration, parms);
    }

    protected void Begin()
    {
        // The camera flies first, then the bag flies to mPipingPos[5], the filling spot. Only once
        // it lands does the rod bob, and the rest and touch positions are read from where the bag
        // actually ended before touch is enabled.
        MoveObject(Camera.main.gameObject, 1, mCameraPos[0], delegate(){
            Common.PlaySoundEffect("Common:018", 0.95f, false, 1f, false, null);
            MoveObject(mPiping, 1.2f, mPipingPos[5], delegate(){
                TweenParms parms = new TweenParms();
                parms.Prop("localPosition", Vector3.up * 0.109f);
                parms.Loops(6, LoopType.YoyoInverse);
                mTipTweener = HOTween.To(mPipingRod.transform, 0.5f, parms);

                mPipingOriginPos = mPiping.transform.position;
                mPipingTouchPos = mPipingOriginPos + Vector3.down * 0.02f;
                mTouchingSender.GetComponent<Collider>().enabled = true;
            }, 0);
        }, 0);
    }

    protected bool QueryDone()
    {
        // True when the index has reached mMouldPos.Count. GetNextMouldPos would read past the
        // list then, so PipingOut checks this first.
        return (mCurrentPutIndex == mMouldPos.Count);
    }

    protected Transform GetNextPipingPos()
    {
        // Entry i is where the bag sits to squeeze into mould i; Begin and the refill path use
        // entry 5 for filling.
        return mPipingPos[mCurrentPutIndex];
    }

    protected Transform GetNextMouldPos()
    {
        return mMouldPos[mCurrentPutIndex].GetChild(0);
    }

    /// <summary>
    /// Casts one ray and reports whether any hit's collider sits on target itself; a collider on a
    /// child of target does not count. Misses draw the ray in yellow for the Scene view.
    /// </summary>
    protected bool RayHitTarget(GameObject target, Vector3 origin, Vector3 direction)
    {
        Ray ray = new Ray(origin, direction);
        RaycastHit[] hitsInfo = Physics.RaycastAll(ray);
        for(int index = 0; index < hitsInfo.Length; index ++)
        {
            if(hitsInfo[index].collider.gameObject == target)
            {
                return true;
            }
        }

        Debug.DrawRay(origin, direction, Color.yellow);
        return false;
    }

    protected void InitFluid()
    {
        // Adds the wave component to the bag's fluid mesh and starts it at y scale 0.1, so the bag
        // looks nearly empty until the first fill scales it to 1.
        mFluid = WJUtils.FindGameObjectByNameInAllChildren(mPiping, "fluid").AddComponent<LBFluidWave>();
        mFluid.PrecisionCircle = 8;
        mFluid.Precision = 10;
        mFluid.BaseHeight = 0.105f;
        mFluid.MaxRange = 0.02f;
        mFluid.MoveSpeed = 3;
        mFluid.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.01f, 0.01f)),
                                    0.01f, 0.005f, 1f, 0, -1, 0.1f, 5f);
        mFluid.Color = new Color(225f / 255f, 191f / 255f, 121f / 255f);
        mFluid.transform.localScale = new Vector3(1, 0.1f, 1);
    }

    protected void SetMaterialSate(Material material)
    {
        // Sets the first two texture weights to 0 and the third to 1 on the given material.
        material.SetFloat("_TexWeight1", 0);
        material.SetFloat("_TexWeight2", 0);
        material.SetFloat("_TexWeight3", 1);
    }

    /// <summary>
    /// Polled every 0.1 s while squeezing. It acts once the current mould's fill y reaches 0.003 of
    /// the 0.005 it is tweened toward.
    /// </summary>
    protected void PipingOut()
    {
        if (mTouchingSender == null)
            return;

        if (mCurrentDonutPos.localPosition.y >= 0.003f)
        {
            CancelInvoke("PipingOut");
            mTouchingSender.RemoveEventFocus();
            Common.StopSoundEffect("P002:003");
            // Stops OnPipingMoving from restarting the squeeze sound until the bag has landed at
            // its next spot.
            mCanPlayAudio = false;
            RelativeMove(mPiping, 0.15f, new Vector3(0, 0.02f, 0), delegate() {
                Transform particle = AutoDestructParticleSystem.Generate(mPipingPoint.GetChild(0).gameObject, "Particles/donut_done/donut_done", true).transform;
                particle.parent = mCurrentDonutPos;
            }, EaseType.Linear, 0);
            mPipingCapacity --;
            // The index advances before the next mould is picked. After the first mould of a fill,
            // capacity is 1 and the index is 1, so the bag moves on to mPipingPos[1].
            mCurrentPutIndex ++;
            Common.PlaySoundEffect("P002:005");//导入结束音效1种=挤入结束音效

            if (!QueryDone())
            {
                mCurrentDonutPos = GetNextMouldPos();
            }

            // The bag stays at the moulds while it still holds batter. After the last mould it is
            // moved as well, and the step ends.
            if (mPipingCapacity > 0 || QueryDone())
            {

                mTouchingSender.GetComponent<Collider>().enabled = false;

                // The 0.7 s delay lets the 0.15 s lift and its particle play before the bag
                // travels.
                MoveObject(mPiping, 1f, GetNextPipingPos(), delegate(){
                    TweenParms parms = new TweenParms();
                    parms.Prop("localPosition", mPipingRod.transform.localPosition - Vector3.up * 0.006f);
                    parms.Loops(6, LoopType.YoyoInverse);
                    mTipTweener = HOTween.To(mPipingRod.transform, 0.5f, parms);

                    mPipingOriginPos = mPiping.transform.position;
                    mPipingTouchPos = mPipingOriginPos + Vector3.down * 0.02f;

                    mTouchingSender.GetComponent<Collider>().enabled = true;
                    mCanPlayAudio= true;

                }, 0.7f);

                if (QueryDone())
                {
                    Common.PlaySoundEffect("P021:007", 0.35f, false, 1f, false, null);
                    // After 1.85 s, DelayShowNextStep calls ShowNextStep(true).
                    Invoke("DelayShowNextStep", 1.85f);
                }
            }
            else
            {
                    // With the bag empty and moulds left, the filling branch and ripple are
                    // re-enabled and the camera and bag return to the filling spot.
                    mPipingNeedAdd = true;
                    mShowRipple = true;
                    MoveObject(Camera.main.gameObject, 1, mCameraPos[0], null, 0.2f);

                    mTouchingSender.GetComponent<Collider>().enabled = false;

                    // The bag lifts 0.155, waits 0.7 s, flies to mPipingPos[5], then sinks 0.022
                    // before the rest position is read and touch comes back.
                    RelativeMove(mPiping, 0.3f, Vector3.up * 0.155f, delegate() {
                        MoveObject(mPiping, 1.2f, mPipingPos[5], delegate() {

                            RelativeMove(mPiping, 0.55f, Vector3.down * 0.022f, delegate() {
                                mPipingOriginPos = mPiping.transform.position;
                                mPipingTouchPos = mPipingOriginPos + Vector3.down * 0.02f;

                                mTouchingSender.GetComponent<Collider>().enabled = true;
                                mCanPlayAudio= true;

                            }, EaseType.EaseInOutSine, 0);

                            TweenParms parms = new TweenParms();
                            parms.Prop("localPosition", Vector3.up * 0.109f);
                            parms.Loops(6, LoopType.YoyoInverse);
                            mTipTweener = HOTween.To(mPipingRod.transform, 1f, parms);
                        }, 0.7f);
                    }, EaseType.EaseInOutSine, 0);
            }
        }
    }

    /// <summary>
    /// Polled every 0.1 s while filling. It acts once the rod, tweened toward y 0.02, passes 0.03,
    /// then refills capacity and carries the bag to the current mould's spot.
    /// </summary>
    protected void PipingIn()
    {
        if (mTouchingSender == null)
            return;

        if (mPipingRod.transform.localPosition.y <= 0.03f)
        {
            CancelInvoke("PipingIn");
            mTouchingSender.RemoveEventFocus();
            Common.StopSoundEffect("P002:002");
            mCanPlayAudio = false;
            mPipingCapacity = mPipingMaxCapacity;
            mPipingNeedAdd = false;

            HOTween.To(mBowlRipple.renderer.material, 0.35f, "color", new Color(1, 1, 1, 0));
            HOTween.To(mBowlRipple.transform, 0.35f, "localScale", Vector3.one * 0.2f);
            mShowRipple = false;

            // mLocked stays true until the bag lands at GetNextPipingPos, so a release in the
            // meantime does not kill this move.
            mLocked = true;
            // Stops the dip tween from OnPipingMoving so it does not fight the lift below.
            HOTween.Kill(mPiping.transform);

            MoveObject(Camera.main.gameObject, 1, mCameraPos[1], null);

            mTouchingSender.GetComponent<Collider>().enabled = false;

            RelativeMove(mPiping, 0.45f, Vector3.up * 0.23f, delegate() {

                MoveObject(mPiping, 1f, GetNextPipingPos(), delegate(){
                    mLocked = false;

                    TweenParms parms = new TweenParms();
                    parms.Prop("localPosition", mPipingRod.transform.localPosition - Vector3.up * 0.006f);
                    parms.Loops(6, LoopType.YoyoInverse);
                    mTipTweener = HOTween.To(mPipingRod.transform, 0.5f, parms);

                    mPipingOriginPos = mPiping.transform.position;
                    mPipingTouchPos = mPipingOriginPos + Vector3.down * 0.02f;

                    mTouchingSender.GetComponent<Collider>().enabled = true;
                    mCanPlayAudio= true;

                }, 0);

            }, EaseType.EaseInOutSine);
        }
    }

    protected void DelayShowNextStep()
    {
        ShowNextStep(true);
    }

    protected bool OnPipingTouchBegin(DragObject sender)
    {
        // Stops the bob before the bag drops 0.02 in 0.08 s.
        HOTween.Kill(mTipTweener);

        MoveObject(mPiping, 0.08f, mPipingTouchPos, delegate(){
            if (mShowRipple)
            {
                HOTween.To(mBowlRipple.renderer.material, 0.35f, "color", new Color(1, 1, 1, 1));
                HOTween.To(mBowlRipple.transform, 0.35f, "localScale", Vector3.one * 1.2f);
            }
            // A zero-delta move runs once after the drop, so holding still already starts filling
            // or squeezing.
            OnPipingMoving(sender, Vector2.zero);
        });

        mTouchingSender = sender;

        // Returns false here while the moving and end handlers return true.
        return false;
    }

    /// <summary>
    /// Freezes every progress tween where it is and returns the bag to its rest point. The PipingIn
    /// and PipingOut polling keeps running, so the next touch resumes from the frozen values
    /// without scheduling it again.
    /// </summary>
    protected bool OnPipingTouchEnd(DragObject sender)
    {
        HOTween.Kill(mPipingRod.transform);
        HOTween.Kill(mFluid.transform);
        HOTween.Kill(mFlourBowl);
        HOTween.Kill(mCurrentDonutPos.transform);
        if (!mLocked)
        {
            HOTween.Kill(mPiping.transform);
        }

        if (Common.IsPlaySoundEffect("P002:002")) {
            Common.StopSoundEffect("P002:002");
        }
        if (Common.IsPlaySoundEffect("P002:003")) {
            Common.StopSoundEffect("P002:003");
        }
        MoveObject(mPiping, 0.08f, mPipingOriginPos, delegate(){
            HOTween.To(mBowlRipple.renderer.material, 0.35f, "color", new Color(1, 1, 1, 0));
            HOTween.To(mBowlRipple.transform, 0.35f, "localScale", Vector3.one * 0.2f);
        });

        return true;
    }

    /// <summary>
    /// Chooses squeezing or filling on each event. Squeezing needs the current mould below 0.01
    /// fill and a ray from the handle, along the bag's tip direction, that hits it; otherwise the
    /// bag fills if mPipingNeedAdd is set. Each call restarts the tweens from their current values
    /// with full durations.
    /// </summary>
    protected bool OnPipingMoving(DragObject sender, Vector2 delta)
    {
        if (mCurrentDonutPos.localPosition.y < 0.01f && RayHitTarget(mCurrentDonutPos.gameObject, sender.transform.position, mPiping.transform.FindChild("point").position - mPiping.transform.position))
        {
            // Dragging down speeds the squeeze. A ratio of 0.75 turns the 1.9 s first poll into
            // 1.425 s and the 1.225 s fill into about 0.92 s.
            if(delta.y < 0)
            {
                mAccerlateRatio = 0.75f;
            }
            else
            {
                mAccerlateRatio = 1f;
            }

            // The guard schedules the repeat and its first delay only once per squeeze; later
            // ratio changes affect just the tweens.
            if (!IsInvoking("PipingOut"))
            {
                InvokeRepeating("PipingOut", 1.9f * mAccerlateRatio, 0.1f);
            }
            if (!Common.IsPlaySoundEffect("P002:003") && mCanPlayAudio) {
                Common.PlaySoundEffect("P002:003");//导入音效1种=挤入音效
            }
            HOTween.Kill(mPipingRod.transform);
            // The rod rises as batter leaves: at index 0 it goes to 0.06, at index 1 to 0.115.
            HOTween.To(mPipingRod.transform, 1.89f * mAccerlateRatio, "localPosition", mPipingHeight[mCurrentPutIndex%2]);

            HOTween.Kill(mFluid.transform);
            HOTween.To(mFluid.transform, 1.225f * mAccerlateRatio, "localScale", mFluidHeight[mCurrentPutIndex%2]);

            HOTween.Kill(mCurrentDonutPos.transform);
            HOTween.To(mCurrentDonutPos.transform, 1.225f * mAccerlateRatio, "localPosition", Vector3.up * 0.005f);
        }
        else if (mPipingNeedAdd)
        {
            // Dragging up speeds filling. A ratio of 0.8 brings the first poll to 1.52 s instead
            // of 1.9 s.
            if(delta.y > 0)
            {
                mAccerlateRatio = 0.8f;
            }
            else
            {
                mAccerlateRatio = 1f;
            }

            if (!IsInvoking("PipingIn"))
            {
                InvokeRepeating("PipingIn", 1.9f * mAccerlateRatio, 0.1f);
            }
            if (!Common.IsPlaySoundEffect("P002:002") && mCanPlayAudio) {
                Common.PlaySoundEffect("P002:002");//导入音效1种=向上音效
            }
            HOTween.Kill(mPipingRod.transform);
            // The rod sinks toward 0.02, which crosses the 0.03 threshold PipingIn waits for.
            HOTween.To(mPipingRod.transform, 1.89f * mAccerlateRatio, "localPosition", new Vector3(0f, 0.02f, 0f));

            HOTween.Kill(mFluid.transform);
            HOTween.To(mFluid.transform, 1.2255f * mAccerlateRatio, "localScale", Vector3.one);

            HOTween.Kill(mFlourBowl.transform);
            HOTween.To(mFlourBowl, 1.372f * mAccerlateRatio, "localPosition", mBowlHeight[mCurrentPutIndex/2]);
            // Only the position tween is scaled by the ratio; this scale tween always takes 1.372
            // s.
            HOTween.To(mFlourBowl, 1.372f, "localScale", Vector3.one * mBowlScaleRatio[mCurrentPutIndex/2]);

            HOTween.Kill(mPiping.transform);
            // The bag dips to a fixed point 0.02 below the press point, so repeated move events
            // restart the dip without sinking it further.
            HOTween.To(mPiping.transform, 1.568f * mAccerlateRatio, "position", mPipingTouchPos + Vector3.down * 0.02f);
        }

        return true;
    }

    protected override PageNumber GetPageNum()
    {
        // Identifies this scene as page P002.
        return PageNumber.P002;
    }
}
