/*
 * Runs a two-stage dough scene in which each stage is chained to the next by Invoke and
 * InvokeRepeating timers. First, a rolling pin is dragged by touch and pushed by physics forces,
 * and a paste animation advances only as far as the pin moves while it overlaps the bottom
 * collider. When that animation ends, the pin is shoved away, the camera moves, and the player
 * draws on a jam-colored drawing board. Once the board reports it is finished, the camera returns,
 * a white fade plays, and a second paste is rolled by vertical drags, with a repeating timer
 * turning touch height into animation speed. The touch fields are written by the drag handlers and
 * read by those timers and by FixedUpdate.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Object = UnityEngine.Object;

public class P015Scene : PCookRoom
{
    /// <summary>
    /// Duration in seconds of every brush and trail fade tween in ShowBrush and HideBrush.
    /// </summary>
    private const float sJamDipCD = 0.3f;
    
    /// <summary>
    /// Touch heights in NGUI units that map to rates 0 and 1 in
    /// OnAutoControlResultPasteAnimationSpeed; a touch at 330 gives a rate of 0.5.
    /// </summary>
    private const float s_bottommostInNgui = 200f;
    private const float s_highestInNgui = 460f;
    
    /// <summary>
    /// Multiplier that turns the gap between the target rate and the current schedule into an
    /// animation speed.
    /// </summary>
    private const float s_ani_speed_scale = 4f;
    
    ///
    /// 团面
    /// 
    protected Entity mPaste;
    
    ///
    /// 操作后的面团
    /// 
    protected Entity mResultPaste;

    protected GameObject mPasteDragCol;
    /// <summary>
    /// Set on the first touch of the result paste; tells OnResultPasteAnimationCompleted to switch
    /// from the ready loop to the roll animation.
    /// </summary>
    protected bool mPlayPasteRoll;
	
    /// <summary>
    /// True while a finger is on the result paste collider; read by the speed-control timer.
    /// </summary>
    protected bool mIsPasteTouched;
    protected float mTouchPosyInNgui;
    /// <summary>
    /// Schedule recorded at the last touched speed update; if it is above 0.2 when the roll
    /// animation ends, the scene finishes.
    /// </summary>
    protected float mLastAniRate;

    protected GameObject mRollPin;
    protected GameObject mRollPinCol;
    protected GameObject mRollPinColBack;
    protected GameObject mRollPinColFront;
    protected GameObject mRollPinColBottom;
    protected GameObject mRollPinColTop;
    /// <summary>
    /// Latest touch on the rolling pin in screen pixels, written by the drag handlers and read by
    /// FixedUpdate.
    /// </summary>
    protected Vector3 mTouchRollpinPos = Vector3.zero;
    protected bool mIsTouchRollpin;

    protected GameObject mCameraPos1;
    protected GameObject mCameraPos2;

    protected GameObject mBrush;
    protected GameObject mBrushJam;
    protected GameObject mTrailObject;

    protected LBDrawingboard mDrawingboard;
    /// <summary>
    /// Pin position at the previous OnPasteTick, used to measure how far the pin moved in one tick.
    /// </summary>
    protected Vector3 mLastRollPinPos = Vector3.zero;

    /// <summary>
    /// Overwritten by InitColor, which InitGame calls before the brush, board and fluid wave copy
    /// this color.
    /// </summary>
    protected Color mJamColor = new Color(0.8f, 0.3f, 0.5f, 1f);
    protected Vector3 mLastTouchPos = Vector3.zero;
    public P015Scene()
    {
    }
    protected override void SuperAwake()
    {
        base.SuperAwake();
    }
    protected override void SuperStart()
    {
        base.SuperStart();
    }

    /// <summary>
    /// InitColor must run before InitBrush, InitDrawingboard and InitFluidWave, which copy
    /// mJamColor into materials. OnPasteTick, started by InitPaste, first fires 0.03 s later, after
    /// InitRollPin has already filled the collider fields it reads.
    /// </summary>
    protected override void InitGame ()
    {
        base.InitGame ();

        InitPaste();
        InitRollPin();
        InitCameraPos();
        
        InitColor();
        InitBrush();
        InitDrawingboard();

        InitResultPaste();
        
        InitFluidWave();
    }
    
    protected void InitFluidWave()
    {
        // The wave reuses the jam color at alpha 0.9, and its touch sound starts only when it
        // isn't already playing, so repeated touches do not stack it.
        LBFluidWave wave = GameObject.Find("FluidWave").GetComponent<LBFluidWave>();
        wave.BaseHeight = 0.02f;
        wave.Color =  new Color(mJamColor.r, mJamColor.g, mJamColor.b, 0.9f);
        wave.OnTouch += delegate(LBFluidWave sender) {
            if (!Common.IsPlaySoundEffect("P015:005"))
                Common.PlaySoundEffect("P015:005");
        };
    }

    /// <summary>
    /// Brush, brush jam and trail start fully transparent; ShowBrush fades them in later.
    /// </summary>
    protected void InitBrush ()
    {
        mBrush = GameObject.Find ("PR_brush");
        mBrushJam = GameObject.Find("PR_brush_jam");
        mTrailObject = GameObject.Find("Trail");
        Color color = mJamColor;
        color.a = 0;
        mBrush.renderer.material.color = new Color(1, 1, 1, 0);
        mBrushJam.renderer.material.color = color;
        mTrailObject.renderer.material.color = color;
    }

    /// <summary>
    /// The board stays hidden until the camera move in OnImpulseRollingPin activates it; its
    /// DragObject events drive the drawing.
    /// </summary>
    protected void InitDrawingboard ()
    {
        mDrawingboard = GameObject.Find ("LBDrawingboard").GetComponent<LBDrawingboard> ();
        mDrawingboard.renderer.material.color = mJamColor;
        mDrawingboard.gameObject.SetActive (false);

        DragObject drag = mDrawingboard.GetComponent<DragObject> ();
        drag.OnTouchBegin += OnTouchDrawingBoardBegin;
        drag.OnMoving += OnDrawingBoardMoving;
    }

    protected void InitColor ()
    {
        // A stored fruit id of 0 means none was chosen, so a random id from 1 to 5 is picked,
        // since the int overload of Range excludes its upper bound.
        int fruitId = (int)GetData("P005_Fruit_00");
        if (fruitId == 0)
        {
            fruitId = UnityEngine.Random.Range(1, 6);
        }
        
        mJamColor = GameManager.Instance.QueryFruitColor (fruitId);
        
        GameObject.Find ("PR_brush_jam").renderer.material.color = mJamColor;
        GameObject.Find ("PR_jam02").renderer.material.color = mJamColor;
    }

    protected void InitCameraPos ()
    {
        mCameraPos1 = GameObject.Find ("CameraPos1");
        mCameraPos2 = GameObject.Find ("CameraPos2");
    }
    
    protected void InitPaste()
    {
        // The paste animation starts at speed 0, so it advances only when OnPasteTick sets a speed
        // from the pin's motion. The 0.03 s tick repeats until OnPasteAniCompleted cancels it.
        mPaste = GameObject.Find("PR_paste_01").AddComponent<Entity>();
        mPaste.PlayAnimation("PR_paste_01", 0, 0.9f);
        mPaste.AnimationSpeed = 0;
        mPaste.OnAnimationCompleted += OnPasteAniCompleted;
        InvokeRepeating("OnPasteTick", 0.03f, 0.03f);
    }
    
    /// <summary>
    /// The result paste and its drag collider stay inactive until OnEnterResultPaste.
    /// </summary>
    protected void InitResultPaste()
    {
        mResultPaste = GameObject.Find("PR_paste_02").AddComponent<Entity>();
        mResultPaste.gameObject.SetActive(false);
        
        mPasteDragCol = GameObject.Find("PR_paste_02_collider");
        mPasteDragCol.SetActive(false);
    }

    protected void InitRollPin()
    {
        mRollPin = GameObject.Find("PR_rollingPin");
        
        mRollPinCol = GameObject.Find("RollingPinCollider");
        mRollPinColBack = GameObject.Find("RollingPinCollider/back");
        mRollPinColFront = GameObject.Find("RollingPinCollider/front");
        mRollPinColBottom = GameObject.Find("RollingPinCollider/bottom");
        // The top collider is searched among the children of the collider root rather than with
        // GameObject.Find, which returns only active objects; OnEnableRollPinColTop activates it
        // later.
        mRollPinColTop = WJUtils.FindGameObjectByNameInAllChildren(mRollPinCol, "top");
        
        // Seeds the previous position so the first OnPasteTick measures no jump.
        mLastRollPinPos = mRollPin.transform.position;
        
        // After 0.6 s the pin is released to fall onto the dough.
        Invoke("OnRollPinFalldown", 0.6f);
    }
    
    /// <summary>
    /// Drag handlers are attached only here, so the pin can't be grabbed before it drops; the top
    /// collider is enabled another 0.6 s later.
    /// </summary>
    protected void OnRollPinFalldown()
    {
        LBDragRigidBody dragRigidbody = mRollPin.GetComponent<LBDragRigidBody>();
        dragRigidbody.OnMoving += OnRollingPinMoving;
        dragRigidbody.OnTouchBegin += OnTouchRollingPinBegin;
        dragRigidbody.OnTouchEnd += OnTouchRollingPinEnd;

        mRollPin.rigidbody.isKinematic = false;
        mRollPin.rigidbody.WakeUp();
        Invoke("OnEnableRollPinColTop", 0.6f);
    }

    protected void OnEnableRollPinColTop ()
    {
        mRollPinColTop.SetActive (true);
    }

    /// <summary>
    /// Fades the brush in to white and the trail to the jam color over sJamDipCD. Once the brush
    /// jam reaches mJamColor, an endless yoyo tween bobs the brush 0.1 forward and turns it, until
    /// HideBrush kills that tween.
    /// </summary>
    protected void ShowBrush ()
    {
        HOTween.To (mBrush.renderer.material, sJamDipCD, "color", Color.white);
        HOTween.To (mTrailObject.renderer.material, sJamDipCD, "color", mJamColor);

        TweenParms param = new TweenParms ();
        param.Prop ("color", mJamColor);
        param.OnComplete (delegate() {
            param = new TweenParms ();
            param.Prop ("localPosition", mBrush.transform.localPosition + Vector3.forward * 0.1f);
            param.Prop ("localRotation", new Vector3 (90, 45, 0));
            param.Loops (-1, LoopType.Yoyo);
            HOTween.To (mBrush.transform, 0.8f, param);//brush 上下移动
        });
        HOTween.To (mBrushJam.renderer.material, sJamDipCD, param);
    }

    protected void HideBrush ()
    {
        // mBrushJam doubles as a once-only flag: it is cleared at the end of this block, so later
        // board touches skip it. Existing tweens, including the endless bobbing loop, are killed
        // before the fade-out, and the brush is destroyed 0.6 s later, after the 0.3 s fades have
        // ended.
        if (mBrushJam) 
		{

            HOTween.Kill (mBrush.renderer.material);
            HOTween.Kill (mBrushJam.renderer.material);
            HOTween.Kill (mBrush.transform);
            
            HOTween.To (mBrush.renderer.material, sJamDipCD, "color", new Color (1, 1, 1, 0));
            HOTween.To (mBrushJam.renderer.material, sJamDipCD, "color", new Color (mJamColor.r, mJamColor.g, mJamColor.b, 0));
            HOTween.To (mTrailObject.renderer.material, sJamDipCD, "color", new Color (mJamColor.r, mJamColor.g, mJamColor.b, 0));
            
            Invoke ("OnRemoveBrush", 0.6f);
            mBrushJam = null;
        }
    }

    protected void OnRemoveBrush ()
    {
        CancelInvoke ("OnRemoveBrush");
        Destroy (mBrush.gameObject);
        mBrush = null;
    }

    /// <summary>
    /// Stores the touch in screen pixels for FixedUpdate and starts the rolling sound P015:002,
    /// whose volume OnPasteTick then adjusts.
    /// </summary>
    protected void OnTouchRollingPinBegin (LBDragRigidBody sender)
    {
        mIsTouchRollpin = true;
        mTouchRollpinPos = (Vector3)UICamera.currentTouch.pos;
        Common.PlaySoundEffect("P015:002", 0, true);
        Common.PlaySoundEffect("Common:013");
    }

    protected void OnTouchRollingPinEnd (LBDragRigidBody sender)
    {
        mIsTouchRollpin = false;
        Common.StopSoundEffect ("P015:002");
    }

    protected void OnRollingPinMoving (LBDragRigidBody sender)
    {
        mTouchRollpinPos = (Vector3)UICamera.currentTouch.pos;
    }

    /// <summary>
    /// The tick stops here, and the pin loses its drag component and guide colliders. Gravity and
    /// repeated forward impulses from OnImpulseRollingPin then carry it off the dough.
    /// </summary>
    protected void OnPasteAniCompleted ()
    {
        CancelInvoke ("OnPasteTick");
        Destroy(mRollPin.GetComponent<LBDragRigidBody>());
        Destroy(mRollPinCol.gameObject);
        mIsTouchRollpin = false;

        mRollPin.rigidbody.useGravity = true;
        InvokeRepeating("OnImpulseRollingPin", 0.3f, 0.03f);
    }

    /// <summary>
    /// Runs every 0.03 s: the rolling sound fades by 20% and the pin gets a forward impulse of 0.1.
    /// Once its z passes 0.3, the timer stops and the camera moves to CameraPos2. On arrival the
    /// pin is frozen, the board is shown and the brush fades in.
    /// </summary>
    protected void OnImpulseRollingPin ()
    {
        WJSound2D.PlayingEffectInfo info = Common.FindSound ("P015:002");
        if (info != null) {
            info.Source.volume *= 0.8f;
        }

        mRollPin.rigidbody.AddForce (Vector3.forward * 0.1f, ForceMode.Impulse);

        if (mRollPin.transform.position.z > 0.3f) 
		{
            CancelInvoke ("OnImpulseRollingPin");

            MoveCamera(mCameraPos2, 0.8f, delegate() {
                Common.StopSoundEffect ("P015:002");
                mRollPin.rigidbody.isKinematic = true;
                mDrawingboard.gameObject.SetActive (true);
                ShowBrush ();
            }, EaseType.EaseOutBack);

        }
    }

    void FixedUpdate ()
    {
        // While the pin is held, it is pushed along world forward in proportion to how far the
        // touch is above (positive) or below (negative) the pin on screen, in NGUI units. For
        // example, 50 units above gives a force of 1. The force is applied at the center of mass,
        // so it adds no torque.
        if (mIsTouchRollpin) {
            Vector3 position = Camera.main.WorldToScreenPoint (mRollPin.transform.position);
            float deltaY =  WJUtils.Pixel2Ngui(mTouchRollpinPos.y - position.y);
            mRollPin.rigidbody.AddForceAtPosition(Vector3.forward * deltaY * 0.02f, mRollPin.rigidbody.worldCenterOfMass, ForceMode.Force);
        }
    }

    /// <summary>
    /// Every 0.03 s the guide colliders follow the paste animation as the schedule goes from 0 to 1
    /// (Mathf.Lerp clamps it): the root drops from y 0.76 to 0.62, the back wall moves from z 0.134
    /// to 0.24, and the front wall from -0.18 to -0.24.
    /// </summary>
    protected void OnPasteTick ()
    {
        Vector3 position = mRollPinCol.transform.position;
        position.y = Mathf.Lerp (0.76f, 0.62f, mPaste.AnimationSchedule);
        mRollPinCol.transform.position = position;

        position = mRollPinColBack.transform.localPosition;
        position.z = Mathf.Lerp (0.134f, 0.24f, mPaste.AnimationSchedule);
        mRollPinColBack.transform.localPosition = position;

        position = mRollPinColFront.transform.localPosition;
        position.z = Mathf.Lerp (-0.18f, -0.24f, mPaste.AnimationSchedule);
        mRollPinColFront.transform.localPosition = position;

        WJSound2D.PlayingEffectInfo info = Common.FindSound ("P015:002");
        // The paste rolls only while the pin overlaps the bottom collider. Its speed is 30 times
        // the distance moved since the last tick, clamped to 0..1, so 0.02 units in one tick gives
        // 0.6, and the sound volume eases 30% toward the same value. Off the dough, the speed is 0
        // and the volume decays 10% per tick.
        if (mRollPin.collider.bounds.Intersects (mRollPinColBottom.collider.bounds)) {
            Vector3 delta = mRollPin.transform.position - mLastRollPinPos;
            mPaste.AnimationSpeed = Mathf.Clamp(delta.magnitude * 30, 0, 1);
            if (info != null) {
                info.Source.volume = Mathf.Lerp(info.Source.volume, delta.magnitude * 30, 0.3f);
            }
        } else {
            if (info != null) {
                info.Source.volume *= 0.9f;
            }
            mPaste.AnimationSpeed = 0;
        }
                
        // Updated every tick, in contact or not, so a new contact measures only one tick of
        // motion.
        mLastRollPinPos = mRollPin.transform.position;
    }
    
    protected bool OnTouchDrawingBoardBegin (DragObject sender)
    {
        // The first board touch hides the brush; later touches do nothing there because of
        // HideBrush's own guard.
        HideBrush ();
        mLastTouchPos = (Vector3)UICamera.currentTouch.pos;
        return false;
    }

    protected bool OnDrawingBoardMoving(DragObject sender, Vector2 delta)
    {
        // Each move draws a white point of size 1.5 at the touch, and the spreading sound starts
        // only when a point was drawn and the sound isn't already playing.
        if (mDrawingboard.DrawPoint((Vector3)UICamera.currentTouch.pos, Color.white, Vector2.one * 1.5f))
        {
            if (!Common.IsPlaySoundEffect("P015:003"))
                Common.PlaySoundEffect("P015:003");
        }
        mLastTouchPos = (Vector3)UICamera.currentTouch.pos;

        // Once IsFinishDraw(0.55) is true, the camera returns to CameraPos1, a white fade is
        // spawned under UI Root, and the result paste is entered 1 s later. Destroying the sender
        // DragObject stops further board events.
        if (mDrawingboard.IsFinishDraw(0.55f)) {
            MoveCamera(mCameraPos1, 0.6f, delegate() {
                WJUtils.InstantiatePrefab("Particles/FadeWhite/FadeWhite", GameObject.Find("UI Root"), true);
                Invoke("OnEnterResultPaste", 1f);
            }, EaseType.EaseOutBack);
            Destroy(sender);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Swaps the first paste and the board for the result paste, which loops its ready animation. A
    /// DragObject that cannot move is added to the paste collider so vertical drags can steer the
    /// roll.
    /// </summary>
    protected void OnEnterResultPaste()
    {
        Destroy(mPaste.gameObject);
        Destroy(mDrawingboard.gameObject);
        mResultPaste.gameObject.SetActive(true);
        mResultPaste.PlayAnimation("PR_paste_02_ready", 0.1f, 0.9f);
        mResultPaste.OnAnimationCompletedWithName += OnResultPasteAnimationCompleted;
        
        mPasteDragCol.SetActive(true);
        DragObject dragObject = mPasteDragCol.gameObject.AddComponent<DragObject>();
        dragObject.NoTouchEffect = true;
        dragObject.CanDragMove = false;
        dragObject.OnTouchBegin += OnTouchResultPasteBegin;
        dragObject.OnTouchEnd += OnTouchResultPasteEnd;
        dragObject.OnMoving += OnResultPasteMoving;
    }

    /// <summary>
    /// While the ready animation ends untouched, it is replayed; after the first touch, the roll
    /// animation starts at speed 1 along with the 0.1 s speed timer. When the roll animation ends
    /// with a last recorded schedule above 0.2, the drag collider is removed and the paste gets a
    /// rigidbody limited to z motion and x rotation. Impulses then pull it toward z 0, and
    /// ShowNextStep follows 2 s later; otherwise the roll restarts.
    /// </summary>
    protected void OnResultPasteAnimationCompleted (string name, Entity sender)
    {
        if (name == "PR_paste_02_ready") {
            if (mPlayPasteRoll) {
                mResultPaste.PlayAnimation("PR_paste_02", 0, 1.0f);
                mResultPaste.AnimationSpeed = 1.0f;
                InvokeRepeating("OnAutoControlResultPasteAnimationSpeed", 0.1f, 0.1f);
            } else {
                mResultPaste.PlayAnimation("PR_paste_02_ready", 0.1f, 0.9f);
            }
        } else {
            if (mLastAniRate > 0.2f) {
                mPasteDragCol.GetComponent<DragObject>().RemoveEventFocus();
                Destroy(mPasteDragCol);
            
                mResultPaste.gameObject.AddComponent<Rigidbody>();
                mResultPaste.gameObject.collider.enabled = true;
                mResultPaste.gameObject.rigidbody.drag = 5f;
                mResultPaste.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY
                    | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                CancelInvoke("OnAutoControlResultPasteAnimationSpeed");
                InvokeRepeating("OnImpulseResultPaste", 0f, 0.1f);
                
                Invoke("OnGameCompleted", 2);
            } else {
                mResultPaste.PlayAnimation("PR_paste_02", 0, 1.0f);
                mResultPaste.AnimationSpeed = 1.0f;
            }
        }
    }

    protected void OnGameCompleted ()
    {
        ShowNextStep(true);
    }
    
    /// <summary>
    /// Every 0.1 s applies an impulse of 0.3 times the offset from the center of mass to the z 0
    /// plane, damped by the rigidbody drag of 5. For example, at z 0.2 the impulse is 0.06 toward
    /// negative z.
    /// </summary>
    protected void OnImpulseResultPaste()
    {
        Vector3 center = mResultPaste.rigidbody.worldCenterOfMass;
        center.z = 0;
        Vector3 impulse = center - mResultPaste.rigidbody.worldCenterOfMass;

        mResultPaste.gameObject.rigidbody.AddForceAtPosition(impulse * 0.3f, 
            mResultPaste.rigidbody.worldCenterOfMass, ForceMode.Impulse);
    }

    
    /// <summary>
    /// The first touch speeds the ready animation to 2 so it ends sooner and hands over to the
    /// roll; the touch height is stored in NGUI units for the speed timer.
    /// </summary>
    protected bool OnTouchResultPasteBegin(DragObject sender)
    {
        if (!mPlayPasteRoll)
        {
            mResultPaste.AnimationSpeed = 2.0f;
        }
        mPlayPasteRoll = true;
        mIsPasteTouched = true;
        mTouchPosyInNgui = WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y);
        return false;
    }
    
    protected bool OnTouchResultPasteEnd(DragObject sender)
    {
        mIsPasteTouched = false;
        return true;
    }
    
    protected bool OnResultPasteMoving(DragObject sender, Vector2 delta)
    {
        mTouchPosyInNgui = WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y);
        return false;
    }
    
    /// <summary>
    /// Every 0.1 s, while touched and playing, the touch height sets a target rate of (y - 200) /
    /// 260, clamped to 0.1..2, so y 330 gives 0.5. The speed is 4 times the gap to the current
    /// schedule: 0.5 against a schedule of 0.2 gives 1.2, and the speed turns negative past the
    /// target. The rolling sound plays when the speed exceeds 0.2 in either direction. Without a
    /// touch, the speed decays 20% per call.
    /// </summary>
    protected void OnAutoControlResultPasteAnimationSpeed()
    {
        if (mIsPasteTouched && mResultPaste.IsPlaying())
        {
            float rate = (mTouchPosyInNgui - s_bottommostInNgui) / (s_highestInNgui - s_bottommostInNgui);
            rate = Mathf.Clamp(rate, 0.1f, 2.0f);
            
            float speed = (rate - mResultPaste.AnimationSchedule) * s_ani_speed_scale;
            mLastAniRate = mResultPaste.AnimationSchedule;
            mResultPaste.AnimationSpeed = speed;
            
            if (Mathf.Abs(speed) > 0.2f)
            {
                if (!Common.IsPlaySoundEffect("P015:004"))
                    Common.PlaySoundEffect("P015:004");
            }
        }
        else
        {
            mResultPaste.AnimationSpeed *= 0.8f;
        }
        
        // The drag collider follows the roll, moving from z -0.122 to 0.19 as the schedule
        // advances.
        if (mResultPaste.IsPlaying())
        {
            Vector3 position = mPasteDragCol.transform.localPosition;
            position.z = Mathf.Lerp (-0.122f, 0.19f, mResultPaste.AnimationSchedule);
            mPasteDragCol.transform.localPosition = position;
        }
    }

    protected override PageNumber GetPageNum ()
    {
        return PageNumber.P015;
    }
}
