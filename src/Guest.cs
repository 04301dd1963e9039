/*
 * A guest character that walks in, sits, waits for a food choice, reacts, eats or drinks, then
 * stands and walks off before destroying itself. Each GuestStage is registered with the inherited
 * stage performer as enter, update and exit handlers. Most transitions come from
 * animation-completion callbacks: the enter handler subscribes them, and the exit handler
 * unsubscribes them again so that leaving a stage early leaves no stale callback behind. When
 * PauseTurnHead is not set, FixedTick steers the head and eyes toward the camera or toward the
 * current touch. Outside code drives eating and drinking by setting FoodTouching and IsDrinkOver
 * and by listening to the Finsh/Leave events.
 */
using UnityEngine;
using Holoville.HOTween;

public class Guest : Character
{
	/// <summary>
	/// Each member's ToString() is the key registered in Init and passed to SetNextStage, so
	/// renaming a member changes its stage key.
	/// </summary>
	public enum GuestStage
	{
		Enter,
		Sitting,
		ChooseIdle,
		ChooseWrong,
		ChooseRight,
		EatOrDrinkIdle,
		EatFoodOpenMouth,
		EatFoodReady,
		EatFoodCloseMouth,
		EatFood,
		DrinkOpenMouth,
		DrinkReady,
		DrinkCloseMouth,
		DrinkWater,
		DrinkOver,
		Stand,
		Leave,
		BodyTouched
	}

	public delegate void EventNotify( Guest guest );
	public event FoodTips.EventClick OnClickTips;
	public event EventNotify OnFinshSit;
	public event EventNotify OnLeave;
	public event EventNotify OnEatFinsh;
	public event EventNotify OnDrinkFinsh;
	/// <summary>
	/// Distance in front of the camera at which a screen touch is projected into world space to
	/// give the head a look target.
	/// </summary>
	private const float sLookAtClipPlane = 2f;
	/// <summary>
	/// Seconds without any touch in ChooseIdle before the guest plays its prompt gesture.
	/// </summary>
	private const float max_countdown = 8f;

	/// <summary>
	/// Loads prefab "CH_&lt;guestId&gt;" under the "Art" object, for example 1003 gives
	/// ".../CH_1003". It turns the prefab 180 degrees about Y and attaches this component. Sound
	/// keys later use GusetId-1000, so 1003 maps to "Voice:role3_...".
	/// </summary>
	public static Guest Generate( int guestId ) 
	{
		string path = "Entity/Characters/Prefab/CH_" + guestId;
		GameObject guest = WJUtils.InstantiatePrefab( path, GameObject.Find( "Art" ), true );
		guest.transform.rotation = Quaternion.Euler( 0,180, 0 );
		return guest.AddComponent<Guest>();
	}

	protected GameObject mLookTarget;
	protected bool mPauseTurnHead;
	/// <summary>
	/// Smoothed world point the head currently looks at; each tick it is lerped toward the real
	/// target rather than jumping to it.
	/// </summary>
	protected Vector3 mCurLookAt = Vector3.zero;

	protected GameObject mLocationHead;
	protected GameObject mLocationMouth;
	protected GameObject mLocationLEye;
	protected GameObject mLocationREye;

	protected FoodTips mFoodTips;

	/// <summary>
	/// mTurnHeadBuffer measures how long the current touch has been held, and mReHeadBuffer how
	/// long since it ended; whichever is active sets the follow speed.
	/// </summary>
	protected float mTurnHeadBuffer;
	protected float mReHeadBuffer;

	protected GameObject mEatEffect;
	protected GameObject mSpitEffect;

	/// <summary>
	/// Stage that a body touch interrupted; the guest returns to it when the reaction animation
	/// completes.
	/// </summary>
	private string mlastStage = string.Empty;

	/// <summary>
	/// The setter returns early when the value is unchanged, so repeated sets don't reset the ramp
	/// buffers. On resume, the look point is reset to one unit ahead of the head, so the head
	/// starts from its current facing instead of snapping to a stale point.
	/// </summary>
	public bool PauseTurnHead
	{
		get{ return mPauseTurnHead;}
		set
		{
			if( mPauseTurnHead == value )
			{
				return;
			}
			mPauseTurnHead = value;
			mReHeadBuffer = 0f;
			mTurnHeadBuffer = 0f;
			if( !mPauseTurnHead )
			{
				mCurLookAt = mLocationHead.transform.position + mLocationHead.transform.forward;
			}
		}
	}

	public GameObject Mouth
	{
		get{ return mLocationMouth;}
	}
	
	/// <summary>
	/// Set by outside code; EatFoodReady polls it and closes the mouth once it is false.
	/// </summary>
	public bool FoodTouching
	{
		get;
		set;
	}
	
	/// <summary>
	/// Checked after each drink cycle in DrinkWater to decide whether to move on to DrinkOver.
	/// </summary>
	public bool IsDrinkOver
	{
		get;
		set;
	}

	/// <summary>
	/// Tint applied to the eat and spit particles before they play.
	/// </summary>
	public Color FoodColor
	{
		get;
		set;
	}



	#region Update

	protected override void FixedTick( )
	{
		base.FixedTick();

		TurnHeadToTarget();
	}



	#endregion

	#region Init       

	/// <summary>
	/// The head, mouth and eye bones and the two effects are found by child name, so the prefab
	/// must use exactly these names.
	/// </summary>
	protected override void Init( )
	{
		base.Init();
		FoodTouching = false;
		IsDrinkOver = false;
		FoodColor = Color.blue;

		// add stage state 
		mStagePerformer.Add( GuestStage.Enter.ToString(), OnEnterEnter, OnEnterUpdate, OnEnterExit );
		mStagePerformer.Add( GuestStage.Sitting.ToString(), OnSittingEnter, OnSittingUpdate, OnSittingExit );
		mStagePerformer.Add( GuestStage.ChooseIdle.ToString(), OnChooseIdleEnter, OnChooseIdleUpdate, OnChooseIdleExit );
		mStagePerformer.Add( GuestStage.ChooseWrong.ToString(), OnChooseWrongEnter, OnChooseWrongUpdate, OnChooseWrongExit );
		mStagePerformer.Add( GuestStage.ChooseRight.ToString(), OnChooseRightEnter, OnChooseRightUpdate, OnChooseRightExit );
		mStagePerformer.Add( GuestStage.EatOrDrinkIdle.ToString(), OnEatOrDrinkIdleEnter, OnEatOrDrinkIdleUpdate, OnEatOrDrinkIdleExit );
		mStagePerformer.Add( GuestStage.EatFoodReady.ToString(), OnEatFoodReadyEnter, OnEatFoodReadyUpdate, OnEatFoodReadyExit );
		mStagePerformer.Add( GuestStage.EatFoodOpenMouth.ToString(), OnEatFoodOpenMouthEnter, OnEatFoodOpenMouthUpdate, OnEatFoodOpenMouthExit );
		mStagePerformer.Add( GuestStage.EatFoodCloseMouth.ToString(), OnEatFoodCloseMouthEnter, OnEatFoodCloseMouthUpdate, OnEatFoodCloseMouthExit );
		mStagePerformer.Add( GuestStage.EatFood.ToString(), OnEatFoodEnter, OnEatFoodUpdate, OnEatFoodExit );
		mStagePerformer.Add( GuestStage.DrinkOpenMouth.ToString(), OnDrinkOpenMouthEnter, OnDrinkOpenMouthUpdate, OnDrinkOpenMouthExit );
		mStagePerformer.Add( GuestStage.DrinkReady.ToString(), OnDrinkReadyEnter, OnDrinkReadyUpdate, OnDrinkReadyExit );
		mStagePerformer.Add( GuestStage.DrinkCloseMouth.ToString(), OnDrinkCloseMouthEnter, OnDrinkCloseMouthUpdate, OnDrinkCloseMouthExit );
		mStagePerformer.Add( GuestStage.DrinkWater.ToString(), OnDrinkWaterEnter, OnDrinkWaterUpdate, OnDrinkWaterExit );
		mStagePerformer.Add( GuestStage.DrinkOver.ToString(), OnDrinkOverEnter, OnDrinkOverUpdate, OnDrinkOverExit );
		mStagePerformer.Add( GuestStage.Stand.ToString(), OnStandEnter, OnStandUpdate, OnStandExit );
		mStagePerformer.Add( GuestStage.Leave.ToString(), OnLeaveEnter, OnLeaveUpdate, OnLeaveExit );
		mStagePerformer.Add( GuestStage.BodyTouched.ToString(), OnBodyTouchedEnter, OnBodyTouchedUpdate, OnBodyTouchedExit );

		mLocationHead = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "head");
		mLocationMouth = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "mouth_x1");

		mLocationLEye = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "eye_l");
		mLocationREye = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "eye_r");

		// The tip bubble is parented to the head at a fixed local offset. Its clicks are re-raised
		// as OnClickTips, so listeners don't need the FoodTips instance.
		mFoodTips = FoodTips.Generate( mLocationHead, new Vector3( -0.443f, 0.343f, 0.175f ) );
		mFoodTips.OnClick += ( sender )=> { if( OnClickTips != null ) { OnClickTips( sender ); } };
		
		// The first look point is the camera position.
		mCurLookAt = Camera.main.transform.position;
		PauseTurnHead = false;

		mEatEffect = WJUtils.FindGameObjectByNameInAllChildren( gameObject, "Eat");
		mSpitEffect = WJUtils.FindGameObjectByNameInAllChildren( gameObject, "Spit");
		// Both effects start stopped, so they show only while eating or spitting; StopParticle
		// skips an object that was not found.
		StopParticle(mEatEffect);
		StopParticle(mSpitEffect);

		InitBodyTouch();
	}

	/// <summary>
	/// Tints the root's renderer material and then every ParticleSystem found by
	/// GetComponentsInChildren, which includes the root itself.
	/// </summary>
	protected void SetParticleColor( GameObject particle, Color color )
	{
		if(particle)
		{
			ParticleSystem[] particles = particle.GetComponentsInChildren<ParticleSystem>();
			particle.GetComponent<ParticleSystem>().renderer.material.color = color;
			if(particles!=null)
			{
				for(int i=0;i<particles.Length;i++)
				{
					particles[i].renderer.material.color = color;
				}
			}
		}
	}

	/// <summary>
	/// Stop(true) and Play(true) also act on child systems; a missing object is skipped through
	/// Unity's bool conversion.
	/// </summary>
	protected void StopParticle(GameObject particle)
	{
		if(particle)
		{
			particle.GetComponent<ParticleSystem>().Stop(true);
		}
	}

	protected void PlayParticle(GameObject particle)
	{
		if(particle)
		{
			particle.GetComponent<ParticleSystem>().Play(true);
		}
	}

	/// <summary>
	/// Hooks OnTouchBody to each BodyPartsAnimation sitting on a child collider's object, so each
	/// touchable part reports the object that was hit.
	/// </summary>
	protected void InitBodyTouch()
	{
		Collider[] colliders = GetComponentsInChildren<Collider>();
		for( int i = 0; i < colliders.Length; i++ )
		{
			BodyPartsAnimation anime = colliders[i].GetComponent<BodyPartsAnimation>();
		
			if( anime )
			{
				anime.OnTouch += OnTouchBody;
			}
		}
	}

	/// <summary>
	/// Holding a touch zeroes mReHeadBuffer and releasing it zeroes mTurnHeadBuffer, so the active
	/// buffer counts time since the current phase began. The ratio is clamp(buffer, 0, 0.5)*2,
	/// squared, then multiplied by deltaTime*4. Example with dt 0.02: at 0.25 s the ratio is 0.5² *
	/// 0.08 = 0.02 per tick, and from 0.5 s on it is 0.08. The follow therefore eases in after each
	/// change of target.
	/// </summary>
	protected void TurnHeadToTarget()
	{
		if( PauseTurnHead )
		{
			return;
		}
		Vector3 targetPos = Camera.main.transform.position;

		mTurnHeadBuffer += Time.deltaTime;
		mReHeadBuffer +=Time.deltaTime; 

		bool touch = false;
		Vector3 touchPos = Vector3.zero;
		if( Input.touchCount > 0 )
		{
			touch = true;
			touchPos = Input.GetTouch(0).position;
		}
		if( touch )
		{
			touchPos.z = sLookAtClipPlane;
			// Only the first touch counts; it is projected 2 units in front of the camera.
			targetPos = Camera.main.ScreenToWorldPoint(touchPos);
			mReHeadBuffer = 0f;
		}
		else
		{
			mTurnHeadBuffer = 0f;
		}
		
		float ratio = Mathf.Clamp((touch ? mTurnHeadBuffer : mReHeadBuffer),0f,0.5f)*2;
		ratio = Mathf.Pow(ratio, 2);
		ratio *= Time.deltaTime * 4;
		mCurLookAt = Vector3.Lerp( mCurLookAt, targetPos, ratio );
		if( mLocationHead )
		{
			// The head faces the smoothed point directly, while the eyes only lerp part of the way
			// each tick using the same ratio.
			mLocationHead.transform.LookAt( mCurLookAt );
	       
			mLocationLEye.transform.localRotation = Quaternion.Lerp(mLocationLEye.transform.localRotation, CalcRotation( mLocationLEye.transform.position, mCurLookAt ), ratio );
			mLocationREye.transform.localRotation = Quaternion.Lerp(mLocationREye.transform.localRotation, CalcRotation( mLocationREye.transform.position, mCurLookAt ), ratio );
		}
	}

	/// <summary>
	/// Maps the world-space offset to a small eye rotation: pitch is -dy*30 and yaw is -dx*8, each
	/// clamped to ±10 degrees. Example: dy 0.2 gives -6 degrees of pitch, and dx 2 gives -16, which
	/// is clamped to -10 of yaw.
	/// </summary>
	protected Quaternion CalcRotation( Vector3 src, Vector3 des )
	{
		Vector3 delta = des - src;
		return Quaternion.Euler( Mathf.Clamp(- delta.y * 30, -10, 10), Mathf.Clamp(- delta.x * 8, -10, 10), 0 );
	}
	#endregion

	#region Enter
	/// <summary>
	/// Snaps to the enter point, loops the walk sound and animation, and tweens linearly over 4
	/// seconds to the fixed point. The tween's completion, not an animation, moves the guest to
	/// Sitting.
	/// </summary>
	protected void OnEnterEnter( Stage stage )
	{
		transform.position = mCharacterEnterPoint;
		Common.PlaySoundEffect( "Main:013",0,true,1f,false,null );
		PlayAnimation( "nor_walk", WrapMode.Loop, 0.1f, 0.9f );
		TweenParms tp = new TweenParms();
		tp.Prop("position", mCharacterFixedPoint);
		tp.Ease(EaseType.Linear);
		tp.OnComplete(()=>
		{
			StageProf.SetNextStage( GuestStage.Sitting.ToString() );
		});
		HOTween.To(transform, 4, tp);

		PauseTurnHead = true;
	}
	
	protected void OnEnterUpdate( Stage stage )
	{
		// do nothing
	}
	
	/// <summary>
	/// Stops the looping walk sound started on entry.
	/// </summary>
	protected void OnEnterExit( Stage stage )
	{
		Common.StopSoundEffect( "Main:013" );
		PauseTurnHead = false;
	}
	
	#endregion
	
	#region Sitting
	/// <summary>
	/// OnSitCompleted removes itself, and the exit handler removes it too in case the stage ends
	/// another way.
	/// </summary>
	protected void OnSittingEnter( Stage stage )
	{
		PlayAnimation( "nor_sit", WrapMode.Loop, 0.1f, 0.4f);
		OnAnimationCompleted += OnSitCompleted;
		PauseTurnHead = true;
	}
	
	protected void OnSitCompleted()
	{
		StageProf.SetNextStage( GuestStage.ChooseIdle.ToString() );
		OnAnimationCompleted -= OnSitCompleted;
	}
	
	protected void OnSittingUpdate( Stage stage )
	{
		// do nothing
	}
	
	/// <summary>
	/// OnFinshSit and the WaitChooseFood state are raised on exit, so they follow whatever path
	/// leaves Sitting.
	/// </summary>
	protected void OnSittingExit( Stage stage )
	{
		if( OnFinshSit != null )
		{
			OnFinshSit( this );
		}

		Singleton<GameManager>.Instance.MainSceneState = GameState.WaitChooseFood;

		OnAnimationCompleted -= OnSitCompleted;
		PauseTurnHead = false;
	}
	
	#endregion


	#region ChooseIdle
	/// <summary>
	/// The bubble shows the food GameManager expects, and the idle countdown restarts on every
	/// entry.
	/// </summary>
	protected void OnChooseIdleEnter( Stage stage )
	{
		transform.position = mCharacterFixedPoint;
		PlayAnimation( "nor_idle", WrapMode.Loop, 0.3f, 0.9f );
		mFoodTips.FoodID = Singleton<GameManager>.Instance.ExpectFoodId;
		mFoodTips.Show( );
		chooseIdle_countdown = max_countdown;
	}

	/// <summary>
	/// Ends the prompt gesture: loops idle again, resumes head turning and unsubscribes itself.
	/// </summary>
	protected void OnGuestAniCompleted( string name, Entity sender )
	{
		PauseTurnHead = false;
		PlayAnimation("nor_idle", WrapMode.Loop, 0.1f, 0.9f);
		OnAnimationCompletedWithName -= OnGuestAniCompleted;
	}

	protected float chooseIdle_countdown;
	/// <summary>
	/// Any touch refills the countdown to 8 seconds. After 8 untouched seconds, the guest plays
	/// voice _003 and "nor_sign" once. The IsPlaying check keeps the gesture from restarting while
	/// it plays, and the refill spaces prompts 8 seconds apart.
	/// </summary>
	protected void OnChooseIdleUpdate( Stage stage )
	{
		bool touch = false;
		if( Input.touchCount > 0 )
		{
			touch = true;
		}
		if( touch )
		{
			chooseIdle_countdown = max_countdown;
		}
		
		chooseIdle_countdown -= Time.deltaTime;
		if( chooseIdle_countdown < 0f )
		{
			if( !IsPlaying("nor_sign") )
			{
				Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_003" );
				PlayAnimation( "nor_sign", 0.1f, 1f );
				PauseTurnHead = true;
				chooseIdle_countdown = max_countdown;
				OnAnimationCompletedWithName += OnGuestAniCompleted;
			}
		}
	}
	
	/// <summary>
	/// Removes the prompt callback in case the stage ends mid-gesture, and hides the bubble.
	/// </summary>
	protected void OnChooseIdleExit( Stage stage )
	{
		OnAnimationCompletedWithName -= OnGuestAniCompleted;
		PauseTurnHead = false;
		mFoodTips.Hide( );
	}
	#endregion
	
	#region ChooseWrong
	/// <summary>
	/// Plays a one-shot reaction and then returns to ChooseIdle; the callback stays subscribed
	/// until the exit handler removes it.
	/// </summary>
	protected void OnChooseWrongEnter( Stage stage )
	{
		PlayAnimation( "nor_nor", 0.1f, 1f );
		OnAnimationCompleted +=OnGuestWrongAniCompleted;
		PauseTurnHead = true;
	}

	protected void OnGuestWrongAniCompleted()
	{
		StageProf.SetNextStage( GuestStage.ChooseIdle.ToString() );
	}
	
	protected void OnChooseWrongUpdate( Stage stage )
	{

	}
	
	protected void OnChooseWrongExit( Stage stage )
	{
		OnAnimationCompleted -= OnGuestWrongAniCompleted;
		PauseTurnHead = false;
	}
	#endregion
	
	#region ChooseRight
	/// <summary>
	/// Same pattern as ChooseWrong with a different clip, and it also returns to ChooseIdle.
	/// </summary>
	protected void OnChooseRightEnter( Stage stage )
	{
		PlayAnimation( "nor_happy", 0.1f, 1f );
		OnAnimationCompleted += OnGuestRightAniCompleted;
		PauseTurnHead = true;
	}

	protected void OnGuestRightAniCompleted()
	{
		StageProf.SetNextStage( GuestStage.ChooseIdle.ToString() );
	}
	
	protected void OnChooseRightUpdate( Stage stage )
	{
		
	}
	
	protected void OnChooseRightExit( Stage stage )
	{
		OnAnimationCompleted -= OnGuestRightAniCompleted;
		PauseTurnHead = false;
	}
	#endregion
	
	#region EatOrDrinkIdle
	/// <summary>
	/// Resting stage between eat and drink actions; it has no transition of its own, so outside
	/// code picks the next stage.
	/// </summary>
	protected void OnEatOrDrinkIdleEnter( Stage stage )
	{
		transform.position = mCharacterFixedPoint;
		PlayAnimation( "nor_idle", WrapMode.Loop, 0.1f, 0.9f );
	}
	
	protected void OnEatOrDrinkIdleUpdate( Stage stage )
	{
		
	}
	
	protected void OnEatOrDrinkIdleExit( Stage stage )
	{
		
	}
	#endregion
	#region EatFoodOpenMouth
	/// <summary>
	/// Plays voice _007 and the mouth-open clip, then moves to EatFoodReady when the clip
	/// completes.
	/// </summary>
	protected void OnEatFoodOpenMouthEnter( Stage stage )
	{
		Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_007");
		PlayAnimation( "eat_want", 0.1f, 0.9f );
		OnAnimationCompleted += OnEatFoodOpenMouthCompleted;
	}
	
	protected void OnEatFoodOpenMouthCompleted()
	{
		StageProf.SetNextStage( GuestStage.EatFoodReady.ToString() );
		OnAnimationCompleted -= OnEatFoodOpenMouthCompleted;
	}
	
	protected void OnEatFoodOpenMouthUpdate( Stage stage )
	{
		
	}
	
	protected void OnEatFoodOpenMouthExit( Stage stage )
	{
		OnAnimationCompleted -= OnEatFoodOpenMouthCompleted;
	}
	#endregion
	#region EatFoodReady
	protected void OnEatFoodReadyEnter( Stage stage )
	{
		PlayAnimation( "eat_hard01", WrapMode.Loop, 0.1f, 0.9f );
	}
	
	/// <summary>
	/// Polled every update; if FoodTouching is already false on entry, the guest closes its mouth
	/// on the first update.
	/// </summary>
	protected void OnEatFoodReadyUpdate( Stage stage )
	{
		if( !this.FoodTouching )
		{
			StageProf.SetNextStage( GuestStage.EatFoodCloseMouth.ToString() );
		}
	}
	
	protected void OnEatFoodReadyExit( Stage stage )
	{
		
	}
	#endregion
	
	#region EatFoodCloseMouth
	/// <summary>
	/// A one-shot mouth-close clip that returns to EatOrDrinkIdle.
	/// </summary>
	protected void OnEatFoodCloseMouthEnter( Stage stage )
	{
		PlayAnimation( "eat_hard02", 0.1f, 1f );
		OnAnimationCompleted += OnEatFoodCloseMouthCompleted;
	}
	
	protected void OnEatFoodCloseMouthCompleted()
	{
		StageProf.SetNextStage( GuestStage.EatOrDrinkIdle.ToString() );
		OnAnimationCompleted -= OnEatFoodCloseMouthCompleted;
	}
	
	protected void OnEatFoodCloseMouthUpdate( Stage stage )
	{

	}
	
	protected void OnEatFoodCloseMouthExit( Stage stage )
	{
		OnAnimationCompleted -= OnEatFoodCloseMouthCompleted;
	}
	#endregion
	#region EatFood
	/// <summary>
	/// Runs a chain of clips: "eat_hard", then a good or bad reaction, then EatOrDrinkIdle plus
	/// OnEatFinsh. Killing tweens on the head first keeps an earlier one from fighting the
	/// 0.6-second return to zero local rotation.
	/// </summary>
	protected void OnEatFoodEnter( Stage stage )
	{
		Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_005" );
		PlayAnimation( "eat_hard", 0.3f, 1f );
		OnAnimationCompleted += OnEatFoodCompleted;
		PauseTurnHead = true;
		
		HOTween.Kill(mLocationHead.transform);
		HOTween.To(mLocationHead.transform, 0.6f, "localRotation",Vector3.zero);

		SetParticleColor(mEatEffect,FoodColor);
		PlayParticle(mEatEffect);
	}
	
	/// <summary>
	/// Failure plays voice _009 with "eat_bad" and the spit particles; any other result plays _008
	/// with "eat_nice". The eat particles stop in both cases.
	/// </summary>
	protected void OnEatFoodCompleted()
	{
		OnAnimationCompleted -= OnEatFoodCompleted;
		if( Singleton<GameManager>.Instance.CookResult == GameManager.eCookResult.Failure )
		{
			Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_009" );
			PlayAnimation( "eat_bad", 0.1f, 0.9f );
			OnAnimationCompleted += OnEatFoodTasteBadCompleted;

			SetParticleColor(mSpitEffect,FoodColor);
			PlayParticle(mSpitEffect);
		}
		else
		{
			Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_008" );
			PlayAnimation( "eat_nice", 0.1f, 0.9f );
			OnAnimationCompleted += OnEatFoodDelicousCompleted;
		}
		StopParticle(mEatEffect);
	}
	
	protected void OnEatFoodDelicousCompleted()
	{
		StageProf.SetNextStage( GuestStage.EatOrDrinkIdle.ToString() );
		OnAnimationCompleted -= OnEatFoodDelicousCompleted;
		// OnEatFinsh is raised after the stage change is requested.
		if( OnEatFinsh != null )
		{
			OnEatFinsh( this );
		}
	}
	
	/// <summary>
	/// Stops the spit particles started in OnEatFoodCompleted before leaving.
	/// </summary>
	protected void OnEatFoodTasteBadCompleted()
	{
		StopParticle(mSpitEffect);
		StageProf.SetNextStage( GuestStage.EatOrDrinkIdle.ToString() );
		OnAnimationCompleted -= OnEatFoodTasteBadCompleted;
		if( OnEatFinsh != null )
		{
			OnEatFinsh( this );
		}
	}
	
	protected void OnEatFoodUpdate( Stage stage )
	{
		
	}
	
	/// <summary>
	/// The stage can end at any step of the chain, so all three possible callbacks are removed.
	/// </summary>
	protected void OnEatFoodExit( Stage stage )
	{
		OnAnimationCompleted -= OnEatFoodDelicousCompleted;
		OnAnimationCompleted -= OnEatFoodTasteBadCompleted;
		OnAnimationCompleted -= OnEatFoodCompleted;
		PauseTurnHead = false;
	}
	#endregion
	#region DrinkOpenMouth
	/// <summary>
	/// Moves to DrinkReady when the clip completes; DrinkReady itself waits for outside code.
	/// </summary>
	protected void OnDrinkOpenMouthEnter( Stage stage )
	{
		PlayAnimation( "eat_want02",WrapMode.Loop, 0.1f, 0.7f );
		OnAnimationCompleted += OnDrinkOpenMouthCompleted;
	}
	
	protected void OnDrinkOpenMouthCompleted()
	{
		StageProf.SetNextStage( GuestStage.DrinkReady.ToString() );
		OnAnimationCompleted -= OnDrinkOpenMouthCompleted;
	}
	
	protected void OnDrinkOpenMouthUpdate( Stage stage )
	{
		
	}
	
	protected void OnDrinkOpenMouthExit( Stage stage )
	{
		OnAnimationCompleted -= OnDrinkOpenMouthCompleted;
	}
	#endregion
	#region DrinkReady
	protected void OnDrinkReadyEnter( Stage stage )
	{
		PlayAnimation( "eat_water01", WrapMode.Loop, 0.1f, 0.9f );
	}
	
	protected void OnDrinkReadyUpdate( Stage stage )
	{
		
	}
	
	protected void OnDrinkReadyExit( Stage stage )
	{
		
	}
	#endregion
	#region DrinkCloseMouth
	/// <summary>
	/// Moves to EatOrDrinkIdle when the mouth-close clip completes.
	/// </summary>
	protected void OnDrinkCloseMouthEnter( Stage stage )
	{
		PauseTurnHead = true;
		PlayAnimation( "eat_water02", WrapMode.Loop, 0.1f, 0.7f );
		OnAnimationCompleted += OnDrinkCloseMouthCompleted;
	}
	
	protected void OnDrinkCloseMouthCompleted()
	{
		StageProf.SetNextStage( GuestStage.EatOrDrinkIdle.ToString() );
		OnAnimationCompleted -= OnDrinkCloseMouthCompleted;
	}
	
	protected void OnDrinkCloseMouthUpdate( Stage stage )
	{
		
	}
	
	protected void OnDrinkCloseMouthExit( Stage stage )
	{
		PauseTurnHead = false;
		OnAnimationCompleted -= OnDrinkCloseMouthCompleted;
	}
	#endregion
	#region DrinkWater
	/// <summary>
	/// Starts a cycle in which the two handlers swap each other in. "eat_water" completes, then
	/// "eat_want02" plays, and when it completes the sounds restart and IsDrinkOver is checked. The
	/// cycle repeats until that flag is set.
	/// </summary>
	protected void OnDrinkWaterEnter( Stage stage )
	{
		PauseTurnHead = true;
		Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_006" );
		Common.PlaySoundEffect("Main:017");
		PlayAnimation( "eat_water", WrapMode.Loop, 0.1f, 0.9f );
		OnAnimationCompleted += OnAniamtionDrinkWaterCompleted;
	}
	
	protected void OnAniamtionDrinkWaterCompleted()
	{
		OnAnimationCompleted -= OnAniamtionDrinkWaterCompleted;
		OnAnimationCompleted += OnAniamtionDrinkWaterOpenMouthCompleted;

		PlayAnimation( "eat_want02", WrapMode.Loop, 0.1f, 0.7f );
	}

	protected void OnAniamtionDrinkWaterOpenMouthCompleted()
	{
		// Re-subscribes before the IsDrinkOver check, so on the DrinkOver branch the drink
		// callback is still attached and the exit handler removes it.
		OnAnimationCompleted += OnAniamtionDrinkWaterCompleted;
		OnAnimationCompleted -= OnAniamtionDrinkWaterOpenMouthCompleted;
		// Stopping and then playing restarts each sound from its start on every cycle.
		Common.StopSoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_006" );
		Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_006" );
		Common.StopSoundEffect( "Main:017" );
		Common.PlaySoundEffect( "Main:017" );

		if( IsDrinkOver )
		{
			StageProf.SetNextStage( GuestStage.DrinkOver.ToString() );
		}
		else
		{
			PlayAnimation( "eat_water", WrapMode.Loop, 0.1f, 0.9f );
		}
	}
	
	protected void OnDrinkWaterUpdate( Stage stage )
	{
		
	}
	
	/// <summary>
	/// Removes whichever of the two cycle handlers is attached and silences both looping sounds.
	/// </summary>
	protected void OnDrinkWaterExit( Stage stage )
	{
		OnAnimationCompleted -= OnAniamtionDrinkWaterCompleted;
		OnAnimationCompleted -= OnAniamtionDrinkWaterOpenMouthCompleted;
		Common.StopSoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_006" );
		Common.StopSoundEffect( "Main:017" );
		PauseTurnHead = false;
	}
	#endregion
	#region DrinkOver
	/// <summary>
	/// The reaction is chosen by CookResult, as in eating. Its completion returns to EatOrDrinkIdle
	/// and raises OnDrinkFinsh.
	/// </summary>
	protected void OnDrinkOverEnter( Stage stage )
	{
		PauseTurnHead = true;
		if( Singleton<GameManager>.Instance.CookResult == GameManager.eCookResult.Failure )
		{
			Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_009" );	
			PlayAnimation( "eat_bad", WrapMode.Loop, 0.1f, 1f );
		}
		else
		{
			Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_008" );
			PlayAnimation( "eat_nice",WrapMode.Loop, 0.1f, 1f );
		}
		OnAnimationCompleted += OnAnimationDrinkExpressionOver;
	}
	
	protected void OnAnimationDrinkExpressionOver()
	{
		StageProf.SetNextStage( GuestStage.EatOrDrinkIdle.ToString() );
		OnAnimationCompleted -= OnAnimationDrinkExpressionOver;
		if( OnDrinkFinsh != null )
		{
			OnDrinkFinsh( this );
		}
	}
	
	protected void OnDrinkOverUpdate( Stage stage )
	{
		
	}
	
	protected void OnDrinkOverExit( Stage stage )
	{
		OnAnimationCompleted -= OnAnimationDrinkExpressionOver;
		PauseTurnHead = false;
	}
	#endregion
	#region  Stand
	/// <summary>
	/// Stops voice clips _010 to _013 before standing up.
	/// </summary>
	protected void OnStandEnter( Stage stage )
	{
		string soundkey = "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000);
		Common.StopSoundEffect( soundkey+"_010" );
		Common.StopSoundEffect( soundkey+"_011" );
		Common.StopSoundEffect( soundkey+"_012" );
		Common.StopSoundEffect( soundkey+"_013" );
		PlayAnimation( "nor_up", WrapMode.Loop, 0.1f, 0.9f );
		PauseTurnHead = true;
	}
	
	protected void OnStandUpdate( Stage stage )
	{
		// Moves to Leave once the stage's TickTime reaches 0.5.
		if( stage.TickTime >= 0.5f )
		{
			StageProf.SetNextStage( GuestStage.Leave.ToString() );
		}
	}
	
	protected void OnStandExit( Stage stage )
	{
		PauseTurnHead = false;
	}
	#endregion
	#region Leave
	/// <summary>
	/// Tweens linearly over 4 seconds to the leave point. On completion it raises OnLeave, stops
	/// the walk sound and destroys the guest.
	/// </summary>
	protected void OnLeaveEnter( Stage stage )
	{
		Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_014" );
		Common.PlaySoundEffect( "Main:013",0,true,1f,false,null );
		PlayAnimation( "nor_walk", WrapMode.Loop, 0.3f, 0.9f );
		TweenParms tp = new TweenParms();
		tp.Prop("position", mCharacterLeavePoint);
		tp.Ease(EaseType.Linear);
		tp.OnComplete(()=>
		              {
			if( OnLeave != null )
			{
				OnLeave( this );
			}
			Common.StopSoundEffect( "Main:013" );
			Destroy( gameObject );
		});
		HOTween.To(transform, 4, tp);
		PauseTurnHead = true;
	}
	
	protected void OnLeaveUpdate( Stage stage )
	{
		
	}
	
	/// <summary>
	/// Also stops the walk sound in case the stage ends before the tween completes.
	/// </summary>
	protected void OnLeaveExit( Stage stage )
	{
		PauseTurnHead = false;
		Common.StopSoundEffect( "Main:013" );
	}
	#endregion

	#region Touched
	/// <summary>
	/// Records the interrupted stage, then plays the touched part's clip and its voice suffix;
	/// mBodyPartsAnimation must already be set by OnTouchBody.
	/// </summary>
	protected void OnBodyTouchedEnter( Stage stage )
	{
		OnAnimationCompleted += OnBodyAnimationCompleted;
		mlastStage = stage.LastStage;
		PlayAnimation( mBodyPartsAnimation.AnimationName, 0.1f, 1f );
		Common.PlaySoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+mBodyPartsAnimation.SoundIDSuffix );
		PauseTurnHead = true;
	}

	/// <summary>
	/// Returns to the stage recorded on entry.
	/// </summary>
	protected void OnBodyAnimationCompleted()
	{
		OnAnimationCompleted -= OnBodyAnimationCompleted;
		mStagePerformer.SetNextStage( mlastStage );
	}

	protected void OnBodyTouchedUpdate( Stage stage )
	{

	}

	protected void OnBodyTouchedExit( Stage stage )
	{
		OnAnimationCompleted -= OnBodyAnimationCompleted;
		PauseTurnHead = false;
	}

	/// <summary>
	/// Touches count only in the two idle stages, so walking, eating, drinking or a running
	/// reaction are never interrupted. The touched part is stored before SetNextStage because the
	/// BodyTouched enter handler reads it.
	/// </summary>
	protected void OnTouchBody( GameObject sender )
	{
		if( mStagePerformer.GetCurStage() == GuestStage.ChooseIdle.ToString() ||
		    mStagePerformer.GetCurStage() == GuestStage.EatOrDrinkIdle.ToString() )
		{
			Common.StopSoundEffect( "Voice:role"+(Singleton<GameManager>.Instance.GusetId-1000)+"_003" );
			mBodyPartsAnimation = sender.GetComponent<BodyPartsAnimation>();
			mStagePerformer.SetNextStage( GuestStage.BodyTouched.ToString() );
		}
	}

	private BodyPartsAnimation mBodyPartsAnimation;
	#endregion
	
}
