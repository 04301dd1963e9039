/*
 * Runs a positive-Z pour into a fluid found by the name "Liquid". Between 20 and 90 degrees each
 * pouring call tips the object further and lowers mWaterOffset, which also sets the fluid shader's
 * _MaxHeight above the object. When the offset reaches 0.035, or the object is not marked at the
 * pour position, the fluid fades and the object tweens to PourPos. After a 1 s delay it moves to
 * its start, deactivates and raises this class's own completion event. mStartRot tracks the
 * deepest tilt reached, plus 3.
 */
using UnityEngine;
using Holoville.HOTween;
public class PourWaterController : PourController
{
    /// <summary>
    /// Hides the base event; only handlers added through this type are called when this override
    /// finishes.
    /// </summary>
    public delegate void OnPourCompleted();
    public event OnPourCompleted OnObjectPourCompleted;
    protected LBFluidWave mFluid;
    /// <summary>
    /// Example: from 0.075 down to the 0.035 threshold at 0.0002 per call takes about 200 pouring
    /// calls.
    /// </summary>
    public float mWaterOffset = 0.075f;
    public float mDeltaPourAngle = 0.13f;
    public float mDeltaHeight = 0.0002f;
    /// <summary>
    /// Copied into the fluid's BaseHeight during initialization.
    /// </summary>
    public float mWaterHeight = 10f;
    protected Color mColor = new Color32(0, 255, 255, 230);

    protected override void Initialize()
    {
        base.Initialize();
        InitFluidWave();
    }
    protected override void Update()
    {
        base.Update();
        UpdateFluidHeight();
    }
    protected void UpdateFluidHeight()
    {
        // Skipped until InitFluidWave has found the fluid.
        if (mFluid != null)
        {
            mFluid.GetComponent<Renderer>().material.SetFloat("_MaxHeight", mDrag.gameObject.transform.position.y + mWaterOffset);     
        }
    }
    protected void InitFluidWave()
    {
        // Needs an active scene object named "Liquid" carrying LBFluidWave, otherwise this throws.
        mFluid = GameObject.Find("Liquid").GetComponent<LBFluidWave>();
        mFluid.BaseHeight = mWaterHeight;
        mFluid.Color = new Color(mColor.r, mColor.g, mColor.b, 0.9f);
        Invoke("WaitForSetShader", 0.0001f);
        mPourEffect.startColor = mColor;  
    }
    protected void WaitForSetShader()
    {
        WJUtils.SetShader(mFluid.gameObject, Shader.Find("LBShader/Water Face"));
        // Only convex is set here; the collider stays enabled.
        mDrag.GetComponent<MeshCollider>().convex = true;
    }
    protected override void ObjectMoveEvent()
    {
        // Uses the raw 0..360 angle, which the base 0–90 clamp keeps in range, so pouring runs
        // strictly between 20 and 90 degrees.
        if (mDrag.gameObject.transform.localEulerAngles.z > 20f)
        {
            if (mDrag.gameObject.transform.localEulerAngles.z < 90f)
            {
                //播放倒水音效
              
                if (!Common.IsPlaySoundEffect(PourSound))
                {
                    Common.PlaySoundEffect(PourSound);
                }
                if (!mPourEffect.isPlaying)
                {
                    mPourEffect.Play();
                }
                mDrag.gameObject.transform.localEulerAngles += new Vector3(0, 0, mDeltaPourAngle);
                // Pouring continues only while water is above 0.035 and the object is at the pour
                // position; otherwise it finishes.
                if (mWaterOffset > 0.035f && bMovedToPour)
                {
                    mWaterOffset -= mDeltaHeight;
                }
                else
                {
                    //显示正确提示
                    if (!bComplted)
                    {
                        HOTween.To(mFluid.gameObject.GetComponent<Renderer>().material, 0.8f, "color", new Color(1f, 1f, 1f, 0f));

                        mDrag.enabled = false;
                        bMovedToPour = false;
                        mPourEffect.Stop();
                        Common.StopSoundEffect(PourSound);
                        mTriggerEvent.gameObject.SetActive(false);
                        // Returns to PourPos first, then moves to the start after a 1 second delay
                        // before hiding the object.
                        RestoreObjectPos(mDrag.gameObject, PourPos, () =>
                        {
                            MoveObject(mDrag.gameObject, mStartPos, () =>
                            {
                                mDrag.gameObject.SetActive(false);
                                if (OnObjectPourCompleted != null)
                                {
                                    OnObjectPourCompleted();
                                }
                            },1f);
                        });
                    }
                    // The bComplted check above makes the finishing steps run only once.
                    bComplted = true;
                }
            }
        }
        // Between 0 and 20 degrees both the particles and the sound stop.
        if (mDrag.gameObject.transform.localEulerAngles.z > 0f)
        {
            if (mDrag.gameObject.transform.localEulerAngles.z < 20f)
            {
                mPourEffect.Stop();
                Common.StopSoundEffect(PourSound);
                
            }
        }
    }
    protected override void OnObjectTouchEnd(LBDragRigidBody sender)
    {
        base.OnObjectTouchEnd(sender);
        if (Mathf.Abs(NGUIMath.WrapAngle(sender.transform.localEulerAngles.z)) > Mathf.Abs(mStartRot))
        {
            // Example: a release at 70 degrees with mStartRot 50 makes the next entry tilt to 73.
            mStartRot = NGUIMath.WrapAngle(sender.transform.localEulerAngles.z)+3f;
        }
    }
    protected override void OnObjectTriggerExit(Collider col)
    {
        base.OnObjectTriggerExit(col);
        if (Mathf.Abs(NGUIMath.WrapAngle(mDrag.transform.localEulerAngles.z)) > Mathf.Abs(mStartRot))
        {
            mStartRot = NGUIMath.WrapAngle(mDrag.transform.localEulerAngles.z)+3f;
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
}
