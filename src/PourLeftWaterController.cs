/*
 * Runs a pour that tilts the glass the other way, into negative Z angles: the clamp keeps the
 * wrapped tilt in -90..0, and pouring happens strictly between -90 and -15 degrees. Instead of a
 * pour timer, each pouring call lowers mWaterHeight by mDeltaHeight. That value also sets the
 * fluid shader's _MaxHeight above the glass every frame. When it reaches zero, or the glass is not
 * marked at the pour position, the fluid fades, the glass tweens back to PourPos and this class's
 * own completion event fires. After release or trigger exit, mStartRot follows the deepest tilt
 * reached, minus 3.
 */
using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// 平底玻璃杯倒水放置铁瓶中的逻辑
/// </summary>
public class PourLeftWaterController : PourController
{
    /// <summary>
    /// Hides the base event of the same name. The overridden ObjectMoveEvent raises only this one,
    /// so handlers added through a PourController reference are not called on completion.
    /// </summary>
    public delegate void OnPourCompleted();
    public event OnPourCompleted OnObjectPourCompleted;
    /// <summary>
    /// Used without null checks in InitFluidWave, so it must be assigned before Start.
    /// </summary>
    public LBFluidWave mFluid;//得到液体容器
    /// <summary>
    /// Serves both as the shader height offset above the glass and as the water left to pour.
    /// </summary>
    public float mWaterHeight = 0.075f;//流体移动时的高度
    public float mDeltaPourAngle = 0.13f;//转动的差值
    public float mDeltaHeight = 0.0006f;//倒水的速度差值
    /// <summary>
    /// Alpha 230 applies to the particle color; the fluid itself gets alpha 0.9 in InitFluidWave.
    /// </summary>
    protected Color mColor = new Color32(0, 255, 255, 230);//混浊流体的颜色值

    protected override void Initialize()
    {
        // The base runs first so mDrag and mPourEffect are ready before the fluid is set up.
        base.Initialize();
        InitFluidWave();
    }
    protected override void Update()
    {
        base.Update();
        UpdateFluidHeight();
    }
    /// <summary>
    /// 更新流体的最高高度
    /// </summary>
    protected void UpdateFluidHeight()
    {
        if (mFluid.GetComponent<Renderer>() != null)
        {
            // The cap follows the glass's height plus the remaining water, so it sinks as
            // mWaterHeight is used up.
            mFluid.GetComponent<Renderer>().material.SetFloat("_MaxHeight", mDrag.gameObject.transform.position.y + mWaterHeight);     
        }
    }
    /// <summary>
    /// 初始化流体
    /// </summary>
    protected void InitFluidWave()
    {
        mFluid.BaseHeight = 8;
        mFluid.Color = new Color(mColor.r,mColor.g,mColor.b,0.9f);
        // WaitForSetShader runs after a tiny delay rather than immediately.
        Invoke("WaitForSetShader", 0.0001f);
        mPourEffect.startColor = mColor;  
    }
    protected void WaitForSetShader()//延迟设置混浊流体
    {
        WJUtils.SetShader(mFluid.gameObject, Shader.Find("LBShader/Water Face"));
        // PourPos is replaced by the glass's parent, so restores return to the parent's pose.
        PourPos = gameObject.transform.parent.gameObject;
        mDrag.GetComponent<MeshCollider>().convex = true;
        mDrag.GetComponent<MeshCollider>().enabled = false;
    }
    protected override void ObjectMoveEvent()
    {
        // WrapAngle maps the angle into -180..180, which makes the negative pour range comparable.
        if (NGUIMath.WrapAngle(mDrag.gameObject.transform.localEulerAngles.z) < -15f)
        {
            if (NGUIMath.WrapAngle(mDrag.gameObject.transform.localEulerAngles.z) > -90f)
            {
                //播放倒水音效
                if (!mPourEffect.isPlaying)
                {
                    mPourEffect.Play();
                }
                if (!Common.IsPlaySoundEffect(PourSound))
                {
                    Common.PlaySoundEffect(PourSound);
                }

                mDrag.gameObject.transform.localEulerAngles -= new Vector3(0, 0, mDeltaPourAngle);
                // Example: starting at 0.075 and losing 0.0006 per call, the water runs out after
                // about 125 pouring calls.
                if (mWaterHeight > 0 && bMovedToPour)
                {
                    mWaterHeight -= mDeltaHeight;
                }
                else
                {
                    //显示正确提示
                    if (!bComplted)
                    {
                        // Fades the fluid material to fully transparent white over 0.8 seconds.
                        HOTween.To(mFluid.gameObject.GetComponent<Renderer>().material, 0.8f, "color", new Color(1f, 1f, 1f, 0f));

                        mDrag.enabled = false;
                        bMovedToPour = false;
                        mPourEffect.Stop();
                        Common.StopSoundEffect(PourSound);
                        mTriggerEvent.gameObject.SetActive(false);
                        // This variant only returns the glass to PourPos; it neither moves it to
                        // the start nor deactivates it.
                        RestoreObjectPos(mDrag.gameObject, PourPos, () =>
                        {
                            if (OnObjectPourCompleted != null)
                            {
                                OnObjectPourCompleted();
                            }
                        });
                        

                    }
                    // Set on each call that reaches this branch; the check above lets the
                    // finishing steps run only once.
                    bComplted = true;
                }
            }
        }
        // Between -15 and 0, above the pour range, everything stops.
        if (NGUIMath.WrapAngle(mDrag.gameObject.transform.localEulerAngles.z) > -15f)
        {
            if (NGUIMath.WrapAngle(mDrag.gameObject.transform.localEulerAngles.z) < 0)
            {
                mPourEffect.Stop();
                Common.StopSoundEffect(PourSound);
            }
        }
    }
    protected override void OnObjectTouchEnd(LBDragRigidBody sender)
    {
        base.OnObjectTouchEnd(sender);
        // If released deeper than mStartRot, the next entry tilts a little further. For example, a
        // release at -60 with mStartRot 50 gives -63.
        if (Mathf.Abs(NGUIMath.WrapAngle(sender.transform.localEulerAngles.z)) > Mathf.Abs(mStartRot))
        {
            mStartRot = NGUIMath.WrapAngle(sender.transform.localEulerAngles.z) - 3f;
        }
    }
    /// <summary>
    /// Same behavior as the base handler, written out without calling it.
    /// </summary>
    protected override void OnObjectTriggerEnter(Collider col)
    {

        if (col.name == gameObject.name)
        {
            if (!bMovedToPour)
            {
                TweenParms parms = new TweenParms();
                parms.Prop("rotation", new Vector3(0, 0, mStartRot));
                HOTween.To(mDrag.transform, 0.5f, parms);
                bMovedToPour = true;
            }
        }
    }
    protected override void OnObjectTriggerExit(Collider col)
    {
        base.OnObjectTriggerExit(col);
        // Uses the same tracking rule as touch end, here read from mDrag after the base exit
        // handling.
        if (Mathf.Abs(NGUIMath.WrapAngle(mDrag.transform.localEulerAngles.z)) > Mathf.Abs(mStartRot))
        {
            mStartRot = NGUIMath.WrapAngle(mDrag.transform.localEulerAngles.z) - 3f;
        }
    }
    protected override void LimitObjectRot()
    {
        // Guarded because Update may run before mDrag has been assigned.
        if (mDrag != null)
        {
            //设置最大账水角度
            mDrag.gameObject.transform.localEulerAngles = new Vector3(mDrag.gameObject.transform.localEulerAngles.x,
                                                                      mDrag.gameObject.transform.localEulerAngles.y,
                                                                      Mathf.Clamp(NGUIMath.WrapAngle(mDrag.gameObject.transform.localEulerAngles.z), -90, 0));

        }
    }
}
