/*
 * Drives a bottle that the player drags over a trigger point to pour from. FixedUpdate turns the
 * bottle's horizontal distance from mTriggerPoint into a two-state machine: it tilts the bottle,
 * calls ObjectMoveEvent on each step to tilt it further and use up liquid, and starts or stops the
 * water particles and the pouring sound. Update separately maps the bottle's z angle to a liquid
 * height and writes it to the water surface material. Touch callbacks from LBDragRigidBody switch
 * physics on and off and send the bottle back with GoBack. When the liquid runs out, or the level
 * falls below zero after a return, OnObjectPourCompleted is raised.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class KettleController : MonoBehaviour
{
	public GameObject mCollider;

	public ParticleSystem mWaterEffect;

	public Transform mWaterTrans;//水所在的transform

	public float OffsetValue = -0.00001f;//偏移值

	public Transform mTriggerPoint;

	protected float mAmp = 1.2f;
	/// <summary>
	/// Degrees added to the z tilt on each pouring physics step in ObjectMoveEvent.
	/// </summary>
	protected float mDeltaAngle = 0.1f;//x轴某角度
	/// <summary>
	/// Divisor in Update's level formula; a smaller value gives a lower level for the same tilt.
	/// </summary>
	protected float mCalAngle = 105f;//倾斜角度
	protected float mMaxHeight = 0.115f;//最高液面
	protected float mCurHeight = 0.115f;//当前液面
	protected float mDeltaHeight = 0.0005f;//液面减少量
	protected float mLiquidLeft = 0.28f;//剩余液量
	public float mStartRotationZ = 30f;//液面下降的起始角度
	protected float mEmitSpeed = 15f;//水滴下落的速率

	protected Vector2 mTouchPos = Vector2.zero;
	protected Vector2 mSpeed = Vector2.zero;

	public Color mColor = (Color)new Color32(0, 255, 255, 230);
	
	protected bool mIsMoved = false;//是否按下水瓶移动
	protected bool mCompleted = false;
	
	protected Vector3 mStartPosition = Vector3.zero;//初始时摇晃瓶子的位置
	protected Quaternion mStartRotation = Quaternion.identity;//初始时摇晃瓶子的旋转角度

	protected LBDragRigidBody mDrag;
	/// <summary>
	/// 0 means the bottle is upright and away from the pour zone; 1 means it is tilted over the
	/// trigger, where pouring can happen.
	/// </summary>
	protected int mState = 0;//瓶子在桌面上的状态
	protected Material mFluidMaterial;//水面材质
	/// <summary>
	/// Lowest level computed so far; float.MaxValue means none has been computed yet.
	/// </summary>
	protected float mLastHeight = float.MaxValue;
	protected bool mIsPouring;//是否正在倒
	protected bool mAddAmp;//增加液面下降的尖锐程度
	
	public event OnPourCompleted OnObjectPourCompleted;

	public delegate void OnPourCompleted();

	public bool mNeedCal = true;	//液面下降是否开关

	//外部初始化
	public void Initialize()
	{
		InitDragObject();
		InitFluidWave();
		mStartPosition = new Vector3(0.66f, 0.75f, -0.06f);
		mStartRotation = Quaternion.identity;
	}

	//螺旋烧杯自身初始化
	public void Reset()
	{
		// Sets up a fresh pour with 0.245 of liquid and a 66.5-degree starting tilt. Resetting
		// mLastHeight restarts the level ratchet, and mCurHeight keeps its value until the next
		// tilt recalculates it.
		mState = 0;

		Invoke("DelayEnableDrag", 0.65f);
		mLiquidLeft = 0.245f;
		mCompleted = false;
		mMaxHeight = 0.115f;
		mLastHeight = float.MaxValue;
		mStartRotationZ = 66.5f;
		mDrag.RemoveFoucs();
	}

	//正常时回原位
	public void GoBack(TweenDelegate.TweenCallback callBack)
	{
		TweenParms parms = new TweenParms();
		parms.Prop("position", mStartPosition);
		parms.Prop("rotation", mStartRotation);
		parms.OnComplete(callBack);
		HOTween.To(mDrag.transform, 0.6f, parms);
	}//end GoBack

	protected void DelayEnableDrag()
	{
		mDrag.enabled = true;
	}
	
	//初始化拖拽脚本
	protected void InitDragObject()
	{
		mDrag = this.gameObject.GetComponent<LBDragRigidBody>();
		mDrag.OnMoving += OnObjectMoving;
		mDrag.OnTouchBegin += OnObjectTouchBegin;
		mDrag.OnTouchEnd += OnObjectTouchEnd;
		
		//关闭特效
		mWaterEffect.enableEmission = false;
	}//end InitDragObject()

	protected void FixedUpdate()
	{	
		float x = this.transform.position.x - mTriggerPoint.position.x;
		// State 0 is entered when x is between 0.04 and 0.15, but state 1 is left only past 0.23
		// or below 0.04, so small wobbles do not flip the tilt. Between 0.08 and 0.09, or 0.17 and
		// 0.18, the bottle stays tilted but does not pour.
		switch(mState)
		{
		case 0://x = 0
				
			if(x < 0.15f && x > 0.04f)
			{
				mState = 1;
				TweenParms parms = new TweenParms();
				parms.Prop("rotation", new Vector3(0f, 0f, mStartRotationZ));
				
				HOTween.To(mDrag.transform, 0.75f, parms);
				
				mIsMoved = true;
				
				mIsPouring = true;
			}
			break;
		case 1:		
			if(x < 0.17f && x > 0.09f)
			{
				ObjectMoveEvent();
			}			
			else if(x > 0.18f || x < 0.08f)
			{
				mWaterEffect.enableEmission = false;
				CancelInvoke("DelayEnableEffect");
				if(Common.IsPlaySoundEffect("P023:002"))
				{
					Common.PauseEffect("P023:002");
				}			
				if(x > 0.23f || x < 0.04f)
				{
					mState = 0;
					TweenParms parms = new TweenParms();
					//回x = 0		
					parms.Prop("rotation", new Vector3(0f, 0f, 0f));
					parms.OnComplete(delegate{
						mIsPouring = false;
					});
					HOTween.To(mDrag.transform, 0.75f, parms);
				}
			}else
			{
				if(Common.IsPlaySoundEffect("P023:002"))
				{
					Common.PauseEffect("P023:002");
				}
				mWaterEffect.enableEmission = false;
				CancelInvoke("DelayEnableEffect");
			}
			break;
		default:
			mWaterEffect.enableEmission = false;
			CancelInvoke("DelayEnableEffect");
			if(Common.IsPlaySoundEffect("P023:002"))
			{
				Common.PauseEffect("P023:002");
			}
			break;
		}
	}

	protected void Update()
	{
		if(mFluidMaterial != null)
		{
			float ang = NGUIMath.WrapAngle(mDrag.transform.eulerAngles.z);
			if(ang > 0f && mNeedCal)
			{
				// Example: with a tilt of 30, mCalAngle 105 and mAmp 1.2, the level is 0.115 × (1
				// − 30/105 × 1.2) ≈ 0.0756. The offset below then adds 30 × −0.00001 = −0.0003.
				mCurHeight = mMaxHeight * (1 - ang / mCalAngle * mAmp);
				// The level can only fall, so tilting back does not refill the bottle. The offset
				// is added after the ratchet value is stored, so mLastHeight never includes it.
				if(mCurHeight >= mLastHeight)
				{
					mCurHeight = mLastHeight;
				}else{
					mLastHeight = mCurHeight;
				}
				mCurHeight += ang * OffsetValue;
			}
			if(mIsPouring && mWaterEffect.enableEmission)
			{
				// Past the starting tilt, mCalAngle shrinks quickly down to a floor of 10, which
				// makes the level drop faster. Otherwise it drifts down slowly until it reaches
				// 100.
				if(ang > mStartRotationZ && mCalAngle >= 10f)
				{
					mCalAngle -= 0.006f;
				}
				else if(mCalAngle >= 100f)
				{
					mCalAngle -= 0.0002f;
				}
				if(mAddAmp && mAmp<=3f)
				{
					mAmp += 0.001f;
				}
			}
			// The shader takes a world-space height, so the level is added to the water
			// transform's y.
			mFluidMaterial.SetFloat("_MaxHeight", mWaterTrans.position.y + mCurHeight);
		}
	}

	protected void InitFluidWave()
	{
		mWaterEffect.startColor = mColor;
		mFluidMaterial = GameObject.Find("waterface").renderer.material;
		mFluidMaterial.color = mColor;
	}
	
	
	protected void DelayEnableEffect()
	{
		mWaterEffect.enableEmission = true;
	}

	protected void ObjectMoveEvent()
	{
		// mLiquidLeft is the amount of liquid left: each pouring physics step uses 0.0012.
		// Reset's 0.245 lasts about 204 steps.
		if(mLiquidLeft > 0f)
		{
			mDrag.transform.localEulerAngles += new Vector3(0f, 0f, mDeltaAngle);
			mLiquidLeft -= mDeltaHeight * 2.4f;
			if(!mWaterEffect.enableEmission )
			{
				// Emission starts 0.1 s later; the CancelInvoke calls in FixedUpdate drop it if
				// the bottle leaves the pour zone first.
				Invoke("DelayEnableEffect", 0.1f);
			}
			if(!Common.IsPlaySoundEffect("P023:002"))
			{
				Common.PlaySoundEffect("P023:002");
			}
		}
		else{
			//液体流尽
			mCollider.SetActive(false);
			mNeedCal = false;
			if(mCurHeight < 0)
			{
				mColor.a = 0f;
				HOTween.To(mWaterTrans.renderer.material, 0.25f, "color", mColor);
			}
			mIsPouring = false;
			// Freezing mMaxHeight at the final level stops any later recalculation from starting
			// above it.
			mMaxHeight = mCurHeight;
			mCompleted = true;
			mDrag.enabled = false;
			mIsMoved = false;
			mAddAmp = true;
			mWaterEffect.enableEmission = false;
			CancelInvoke("DelayEnableEffect");
			if(Common.IsPlaySoundEffect("P023:002"))
			{
				Common.PauseEffect("P023:002");
			}
			// Once the bottle is back, level calculation resumes after 0.15 s and the completion
			// event is raised.
			GoBack(delegate{
				Invoke("DelaySetCalTrue", 0.15f);
				if(OnObjectPourCompleted != null)
				{
					OnObjectPourCompleted();
				}
				return;
			});
		}
	}

	protected void DelaySetCalTrue()
	{
		mNeedCal = true;
	}
	//触摸开始
	protected void OnObjectTouchBegin(LBDragRigidBody sender)
	{
		mCollider.SetActive(true);
		mTouchPos = UICamera.currentTouch.pos;
		// Physics is on only while the bottle is held; OnObjectTouchEnd makes the rigidbody
		// kinematic again.
		mDrag.GetComponent<Rigidbody>().isKinematic = false;
		mDrag.GetComponent<Rigidbody>().mass = 0.5f;
		Common.PlaySoundEffect("Common:014");
	}

	protected void SqrtSpeed()
	{
		// Negates x, then takes a signed square root of each component to damp large drags; for
		// example, (4, −9) becomes (−2, −3).
		mSpeed.x = -mSpeed.x;
		if(mSpeed.x > 0)
		{
			mSpeed.x = Mathf.Sqrt(mSpeed.x);
		}else
		{
			mSpeed.x = -Mathf.Sqrt(-mSpeed.x);
		}
		if(mSpeed.y > 0)
		{
			mSpeed.y = Mathf.Sqrt(Mathf.Abs(mSpeed.y));
		}else
		{
			mSpeed.y = -Mathf.Sqrt(Mathf.Abs(-mSpeed.y));
		}
	}
	
	//移动
	protected void OnObjectMoving(LBDragRigidBody sender)
	{
		Vector2 pos = UICamera.currentTouch.pos;
		// The displacement is measured from the touch start, not the previous frame. After
		// conversion, a y of 4 becomes 2 in SqrtSpeed, giving an emission rate of 30.
		mSpeed = pos - mTouchPos;
		mSpeed = WJUtils.Pixel2Ngui(mSpeed);
		SqrtSpeed();
		if(mIsMoved)
		{
			mWaterEffect.emissionRate = mSpeed.y * mEmitSpeed;
		}
	}
	
	//触摸结束
	protected void OnObjectTouchEnd(LBDragRigidBody sender)
	{
		mCollider.SetActive(false);
		mIsMoved = false;
		mState = 0;
		mDrag.GetComponent<Rigidbody>().isKinematic = true;
		mDrag.enabled = false;

		// Level calculation pauses while the bottle returns. The callback then either completes
		// the pour if the level fell below zero, or turns calculation back on after 0.1 s.
		mNeedCal = false;
		if(!mCompleted)
		{
			GoBack(delegate{
				mDrag.enabled = true;
				if(mCurHeight < 0)
				{
					mIsPouring = false;
					mMaxHeight = mCurHeight;
					mCompleted = true;
					mDrag.enabled = false;
					mIsMoved = false;
					mAddAmp = true;
					mWaterEffect.enableEmission = false;
					CancelInvoke("DelayEnableEffect");
					if(Common.IsPlaySoundEffect("P023:002"))
					{
						Common.PauseEffect("P023:002");
					}
					if(OnObjectPourCompleted != null)
					{
						OnObjectPourCompleted();
					}					
				}else{
					Invoke("DelaySetCalTrue", 0.1f);
				}
				return;
			});
		}
		// The particles and sound stop at once, whether or not the bottle is sent back.
		mWaterEffect.enableEmission = false;
		CancelInvoke("DelayEnableEffect");
		if(Common.IsPlaySoundEffect("P023:002"))
		{
			Common.PauseEffect("P023:002");
		}
	}//end OnObjectTouchEnd()
	
}
