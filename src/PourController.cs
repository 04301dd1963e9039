/*
 * Drives a drag-and-pour interaction: it listens to drag events from the LBDragRigidBody on the
 * same GameObject and to trigger events from a TriggerEvent found under "Art". On trigger enter it
 * tweens the object's tilt to mStartRot. While the object stays in the trigger, ObjectMoveEvent
 * pours in the 45–90 degree range and adds to mPourTime until it passes mPourMaxTime. It then
 * disables dragging, raises the step event, tweens back to PourPos and then to the start position,
 * hides the object and raises the completion event. Update clamps the Z tilt every frame, and
 * releasing the object before completion tweens it back to PourPos.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
    /// <summary>
    /// 到达倒入位置后，物体的倾斜角为50°
    /// 倒水
    /// 完成倒水后有倾向档次定时器监测
    /// </summary>
public class PourController : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// Raised only at the very end of the sequence, after the object has returned to its start
    /// position and been deactivated.
    /// </summary>
    public delegate void OnPourCompleted(); 
    public event OnPourCompleted OnObjectPourCompleted;
    /// <summary>
    /// Raised the moment mPourTime passes mPourMaxTime, before any return tween starts.
    /// </summary>
    public delegate void OnPourStepCompleted(); 
    public event OnPourStepCompleted OnObjectStepPourCompleted;
    /// <summary>
    /// Read from this GameObject in InitDragObject and dereferenced without null checks afterwards,
    /// so the component must be present when Start runs.
    /// </summary>
    protected LBDragRigidBody    mDrag;              //拖拽物体组件
    /// <summary>
    /// Set when trigger enter starts the tilt tween, and cleared on trigger exit, touch end and
    /// completion; it keeps repeated enters from restarting the tween.
    /// </summary>
    public bool                  bMovedToPour;       //判断是否已经移动到倒水位置
    protected TriggerEvent       mTriggerEvent;      //碰撞器
    /// <summary>
    /// Screen position recorded at touch begin; OnObjectMoving measures mSpeed as the offset from
    /// here, not per frame.
    /// </summary>
    protected Vector2             mTouchPos = Vector2.zero;//保存按下的位置
    /// <summary>
    /// Offset since touch began, converted with WJUtils.Pixel2Ngui and then compressed to a signed
    /// square root by SqrtSpeed, with X negated.
    /// </summary>
    protected Vector2             mSpeed = Vector2.zero;//保存移动的速度
    /// <summary>
    /// World position captured during initialization; the completion sequence tweens the object
    /// back here.
    /// </summary>
    protected Vector3             mStartPos = Vector3.zero;//保存初始化位置
    public Vector3                mDragPos = Vector3.zero;//保存移动的位置
    public Vector3                mDragRot = Vector3.zero;//保存移动的旋转角度
    public Vector3                mDragFrom = Vector3.zero;//保存物体运动开始时的位置
    public Vector3                mdragTo = Vector3.zero;//保存物体运动时的位置
    /// <summary>
    /// Divisor in LimitObjectPourPos: a larger value gives less rise for the same vertical drag
    /// speed.
    /// </summary>
    public float                   mHeightFactor = 80f;       //高度系数
    /// <summary>
    /// Once true, touch end no longer tweens the object back to PourPos. It is set only when the
    /// pour finishes.
    /// </summary>
    protected bool                bComplted;          //倒水标志位
    /// <summary>
    /// Grows by 0.1 on each ObjectMoveEvent call made while the tilt is in the pour range.
    /// </summary>
    protected float                mPourTime;          //倒水时间
    public float                  mStartRot = 50f;    //倒水位置下的倾斜角度
    public GameObject             PourPos;            //倒水位置
    public float                  mEmitSpeed = 15f;   //每时间段发射的粒子数量
    public ParticleSystem         mPourEffect;        //倒水粒子效果
    /// <summary>
    /// Compared with mPourTime; at 0.1 per call, the default 50 needs about 500 trigger-stay calls
    /// inside the pour range.
    /// </summary>
    public float                  mPourMaxTime = 50f; //倒水时间定时器完成倒水的最长时间
    public string                 PourSound;          //倒水声音
    public string                 TouchSound;         //按下声音    
    #endregion


    #region 生命周期
    /// <summary>
    /// Initialize is virtual, so subclasses extend setup by overriding it and calling the base.
    /// </summary>
    void Start()
    {
        Initialize();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void Initialize()
    {
        // Drag setup runs first because it assigns mDrag, which subclass initializers use right
        // after base.Initialize.
        InitDragObject();
        InitTriggerEvent();
    }
    /// <summary>
    /// 初始化一些变量
    /// </summary>
    protected void InitDragObject()
    {
        mDrag = gameObject.GetComponent<LBDragRigidBody>();
        mDrag.OnMoving += new LBDragRigidBody.EventDragRigidBody(OnObjectMoving);
        mDrag.OnTouchBegin += new LBDragRigidBody.EventDragRigidBody(OnObjectTouchBegin);
        mDrag.OnTouchEnd += new LBDragRigidBody.EventDragRigidBody(OnObjectTouchEnd);
        // Stopped up front so the particles play only once ObjectMoveEvent sees a pour angle.
        mPourEffect.Stop();
        // Recorded before any drag moves the object.
        mStartPos = mDrag.gameObject.transform.position;
    }
    /// <summary>
    /// 碰撞管理器
    /// </summary>
    protected void InitTriggerEvent()
    {
        // Both the "Art" object and its descendant "CylinderrTrigger" must exist with a
        // TriggerEvent component, otherwise this line throws.
        mTriggerEvent = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"),"CylinderrTrigger").GetComponent<TriggerEvent>();
        mTriggerEvent.OnEventTriggerEnter += new TriggerEvent.EventTriggerEnter(OnObjectTriggerEnter);
        mTriggerEvent.OnEventTriggerStay += new TriggerEvent.EventTriggerStay(OnObjectTriggerStay);
        mTriggerEvent.OnEventTriggerExit += new TriggerEvent.EventTriggerExit(OnObjectTriggerExit);
    }
    /// <summary>
    /// Subclasses override this, call the base clamp first, and then update their fluid.
    /// </summary>
    protected virtual void Update()
    {
        LimitObjectRot();
    }
    #endregion


    #region 上升倒水体系
    /// <summary>
    /// 根据拖动自动调整倒水角度
    /// </summary>
    protected void LimitObjectPourPos()
    {
        // Does nothing when the moved position would fall below the height where the drag started.
        if (mDrag.gameObject.transform.localPosition.y + mDragPos.y < mDragFrom.y)
        {
            return;
        }
        // A downward drag is treated as zero, so this method never lowers the object or tilts it
        // back.
        if (mSpeed.y < 0)
        {
            mSpeed.y = 0.0f;
        }
        // Example: mSpeed.y = 8 with mHeightFactor = 80 gives y = current y + mDragPos.y + 0.1 and a
        // Z tilt of 24 degrees.
        MoveToPourPos(mDrag.gameObject, 
                      new Vector3(mDrag.gameObject.transform.position.x + mDragPos.x,
                                  mDrag.gameObject.transform.position.y + mDragPos.y + mSpeed.y /mHeightFactor,
                                  mDrag.gameObject.transform.position.z + mDragPos.z),
                      new Vector3(0, 0, mSpeed.y * 3f));
    }
    /// <summary>
    /// 移动到倒水位置
    /// </summary>
    /// <param name="drag">拖拽物体</param>
    /// <param name="pos">位置</param>
    /// <param name="angle">角度</param>
    protected void MoveToPourPos(GameObject drag,Vector3 pos,Vector3 angle)
    {
        // Position and rotation tween together over 0.5 seconds from whatever pose the object has
        // now.
        TweenParms parms = new TweenParms();
        parms.Prop("position", pos);
        parms.Prop("rotation", angle);
        HOTween.To(drag.transform, 0.5f, parms);//第一个HOTween是TWEEN动画库里的类
    }
    #endregion


    #region 倒水体系
    /// <summary>
    /// 将物体的Z轴旋转度限制在一定范围内
    /// </summary>
    protected virtual void LimitObjectRot()
    {
        //设置最大账水角度
        mDrag.gameObject.transform.localEulerAngles = new Vector3(mDrag.gameObject.transform.localEulerAngles.x,
                                                                  mDrag.gameObject.transform.localEulerAngles.y,
                                                                  Mathf.Clamp(NGUIMath.WrapAngle(mDrag.gameObject.transform.localEulerAngles.z), 0, 90));

    }
    /// <summary>
    /// 进入碰撞区后移动到倒水位置   
    /// </summary>
    /// <param name="col"></param>
    protected virtual void OnObjectTriggerEnter(Collider col)
    {
        // The shared trigger reacts only to a collider whose name equals this GameObject's name.
        if (col.name == gameObject.name)
        {
            if (!bMovedToPour)
            {
                // Only the rotation is tweened; the position stays where the drag left it.
                TweenParms parms = new TweenParms();
                parms.Prop("rotation", new Vector3(0,0, mStartRot));
                HOTween.To(mDrag.transform, 0.5f, parms);
                bMovedToPour = true;
            }
        }
    }
    /// 停留在碰撞区
    protected void OnObjectTriggerStay(Collider col)
    {
        // Unity calls this on every physics step while the objects overlap, so pouring advances
        // once per step rather than once per frame.
        if (col.name == gameObject.name)
        {
            ObjectMoveEvent();
        }

    }
    /// <summary>
    /// 离开碰撞区后恢复位置
    /// </summary>
    /// <param name="col"></param>
    protected virtual void OnObjectTriggerExit(Collider col)
    {
        if (col.name == gameObject.name)
        {
            if (bMovedToPour)
            {
                // Leaving the trigger stops the effect and sound and tweens the tilt back to zero.
                if (mPourEffect.isPlaying)
                {
                    mPourEffect.Stop();
                }
                TweenParms parms = new TweenParms();
                parms.Prop("rotation", Vector3.zero);
                HOTween.To(mDrag.transform, 0.5f, parms);
                Common.StopSoundEffect(PourSound);

                // Cleared so that entering the trigger again tilts the object again.
                bMovedToPour = false;
            }
        }
    }
    protected virtual void ObjectMoveEvent()
    {
        // Raw localEulerAngles.z runs from 0 to 360; with the 0–90 clamp in LimitObjectRot,
        // pouring happens strictly between 45 and 90.
        if (mDrag.gameObject.transform.localEulerAngles.z > 45f)
        {
            if (mDrag.gameObject.transform.localEulerAngles.z < 90f)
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
                mPourTime += 0.1f;
                // Tips the object slowly further. From 50 degrees it takes 800 calls to reach 90,
                // where pouring stops; at default settings completion comes after about 500.
                mDrag.gameObject.transform.localEulerAngles += new Vector3(0, 0, 0.05f);
                if (mPourTime > mPourMaxTime)
                {
                    // Dragging is disabled and the trigger is hidden so no further stay events
                    // arrive during the return tweens.
                    mDrag.enabled = false;
                    bMovedToPour = false;
                    mPourEffect.Stop();
                    Common.StopSoundEffect(PourSound);
                    mTriggerEvent.gameObject.SetActive(false);
                    //显示正确提示
                    bComplted = true;
                    if (OnObjectStepPourCompleted != null)
                    {
                        OnObjectStepPourCompleted();
                    }
                    // The return has two stages: a 0.6 s tween to PourPos's pose, then a 1 s move
                    // to mStartPos after a 0.35 s delay, then deactivation and the event.
                    RestoreObjectPos(mDrag.gameObject,PourPos, () =>
                    {
                        MoveObject(mDrag.gameObject, mStartPos, () =>
                        {
                            mDrag.gameObject.SetActive(false);
                            if (OnObjectPourCompleted != null)
                            {
                                OnObjectPourCompleted();
                            }
                        }, 0.35f);
                    });
                }
            }
        }
        // Between 0 and 45 degrees the particles stop; the sound is left as is here.
        if (mDrag.gameObject.transform.localEulerAngles.z > 0)
        {
            if (mDrag.gameObject.transform.localEulerAngles.z < 45)
            {
                mPourEffect.Stop();
            }
        }
    }
    #endregion

    #region 事件
    /// <summary>
    /// 拖拽物体初始化
    /// </summary>
    /// <param name="sender"></param>
    protected void OnObjectTouchBegin(LBDragRigidBody sender)
    {
        mTouchPos = UICamera.currentTouch.pos;
        // While held, the body uses physics with its mass set to 0.5.
        mDrag.GetComponent<Rigidbody>().isKinematic = false;
        mDrag.GetComponent<Rigidbody>().mass = 0.5f;
        // The trigger is active only while the object is held.
        mTriggerEvent.gameObject.SetActive(true);
        Common.PlaySoundEffect(TouchSound);
    }
    /// <summary>
    /// 拖拽结束事件
    /// </summary>
    /// <param name="sender"></param>
    protected virtual void OnObjectTouchEnd(LBDragRigidBody sender)
    {
        bMovedToPour = false;
        mTriggerEvent.gameObject.SetActive(false);
        // Making the body kinematic and disabling the drag freezes the object until the restore
        // tween's callback re-enables dragging.
        mDrag.GetComponent<Rigidbody>().isKinematic = true;
        mDrag.enabled = false;
        // An unfinished pour snaps back to PourPos's pose; after completion the completion tweens
        // take over instead.
        if (!bComplted)
        {
            RestoreObjectPos(mDrag.gameObject ,PourPos, () =>
            {
                mDrag.enabled = true;
            });
        }
        mPourEffect.Stop();
        Common.StopSoundEffect(PourSound);
    }
    /// <summary>
    /// 移动事件需要获取拖动的速度，来调整倒水速度
    /// </summary>
    /// <param name="sender"></param>
    protected void OnObjectMoving(LBDragRigidBody sender)
    {
        // Speed is the total displacement since touch begin, so holding still away from the start
        // point keeps a nonzero speed.
        Vector2 p = UICamera.currentTouch.pos;
        mSpeed = p - mTouchPos;
        mSpeed = WJUtils.Pixel2Ngui(mSpeed);
        SqrtSpeed();
    }
    /// <summary>
    /// 改编数据，优化倒水体验
    /// </summary>
    protected void SqrtSpeed()
    {
        mSpeed.x = -mSpeed.x;

        // Signed square root: after the negation, an original X of -16 becomes 16 and then 4, and
        // a Y of -9 becomes -3. Zero takes the else branch and stays 0.
        if (mSpeed.x > 0)
        {
            mSpeed.x = Mathf.Sqrt(mSpeed.x);
        }
        else
        {
            mSpeed.x= -Mathf.Sqrt(-mSpeed.x);
        }
        if (mSpeed.y > 0)
        {
            mSpeed.y = Mathf.Sqrt(Mathf.Abs(mSpeed.y));
        }
        else
        {
            mSpeed.y = -Mathf.Sqrt(Mathf.Abs(-mSpeed.y));
        }
 
    }
    #endregion

    #region 公共部分
    /// <summary>
    /// 移动到指定的物体的位置，并有回调函数
    /// </summary>
    /// <param name="target">需要移动的物体</param>
    /// <param name="endPos">目标物体</param>
    /// <param name="callBack">回调函数</param>
    protected void MoveObject(GameObject target, GameObject endPos, TweenDelegate.TweenCallback callBack)
    {
        TweenParms parms = new TweenParms();
        // The target position is read from endPos once, at call time; later moves of endPos are
        // not followed.
        parms.Prop("position", endPos.transform.position);   
        parms.OnComplete(()=> { 
        }); 
        parms.OnComplete(callBack);
        // Position-only tween lasting 1 second, with the callback run on completion.
        HOTween.To(target.transform, 1.0f, parms);

    }
    /// <summary>
    /// 移动到指定位置，并有回调函数
    /// </summary>
    /// <param name="target">需要移动的物体</param>
    /// <param name="endPos">目标位置</param>
    /// <param name="callBack">回调函数</param>
    protected void MoveObject(GameObject target, Vector3 endPos, TweenDelegate.TweenCallback callBack,float delay = 0)
    {
        TweenParms parms = new TweenParms();
        // Delay in seconds before the 1 second move begins; it defaults to none.
        parms.Delay(delay);
        parms.Prop("position", endPos);
        parms.OnComplete(() =>
        {
        });
        parms.OnComplete(callBack);
        HOTween.To(target.transform, 1.0f, parms);

    }
    /// <summary>
    /// 恢复物体到倒水开始的位置函数
    /// </summary>
    /// <param name="target"></param>
    /// <param name="endPos"></param>
    /// <param name="callBack"></param>
    protected void RestoreObjectPos(GameObject target, GameObject endPos,TweenDelegate.TweenCallback callBack)
    {
        TweenParms parms = new TweenParms();
        // Both rotation and position are read from endPos at call time and reached together in 0.6
        // seconds.
        parms.Prop("rotation", endPos.transform.rotation);
        parms.Prop("position", endPos.transform.position);
        parms.OnComplete(callBack);
        HOTween.To(target.transform, 0.6f, parms);
    }
    #endregion
}
