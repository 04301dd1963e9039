/*
 * Runs a freezer step. The player opens the freezer door by dragging it, then drags the mould tray
 * in, and two moulds of coloured liquid turn into puddings before the door reopens by itself. All
 * motion uses HOTween. The door-opening tween is built paused and is played either by the player's
 * drag or by the end of freezing; its completion callback brings the tray out and moves the
 * camera. While mIsFreezing is set, Update turns mFreezerIndicator; at its limit it swaps the
 * liquid for puddings and starts the reopening. mCanOpenDoor, mIsDoorTweening, mIsFoodIn and
 * mFoodState carry progress between these callbacks.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class P022Scene : PCookRoom
{
	public enum FoodState
	{
		Raw = 0,
		Freezed = 1
	}

	protected GameObject mFreezerDoor;
	protected GameObject mFreezerIndicator;
	protected Transform mFreezerCloseCameraPos;//放下蛋液时镜头位置
	protected Transform mFreezerOpenCameraPos;//开门时镜头位置
	protected GameObject mFoodDisk;//模具盘
	protected Transform mFoodDiskStartPos;//模具盘初始位置
	protected Transform mFoodDiskInPos;//放入模具盘入冰箱的位置
	protected Transform mFoodDiskOutPos;//模具盘取出冰箱的位置

	/// <summary>
	/// Set when the door closes on the tray; cleared by Update at the indicator limit or when the
	/// tray comes out.
	/// </summary>
	protected bool mIsFreezing;

	//计时
	protected float mFreezeNeedTime = 15f;//冻成固态需要的时间


	protected FoodState mFoodState;


	/// <summary>
	/// Becomes false once the tray goes in; after that, the door opens only through Update's
	/// end-of-freezing sequence.
	/// </summary>
	protected bool mCanOpenDoor = true;
	protected List<Transform> mMouldList;
	protected List<LBFluidWave> mFluid;
	protected Color mFluidColor = Color.white;
	protected List<GameObject> mPuddingList;
	protected List<ParticleSystem> mSmokeList;

	protected Tweener mDoorTweener;
	protected bool mIsDoorTweening;
	protected Tweener mDoorTipTweener;
	protected Tweener mFreezerTweener;

	/// <summary>
	/// True until the first door opening finishes; it picks which sound that opening plays.
	/// </summary>
	protected bool mIsFoodIn = true;

	protected List<UITexture> mIceList;

	/// <summary>
	/// Picks both the pudding prefab and the fluid colour; it is set in SetFluidColor.
	/// </summary>
	protected int mPuddingIndex = 0;
	
	/// <summary>
	/// Stays 0 until the door is first released away from closed, then becomes 1 so the ice fade-in
	/// happens only once.
	/// </summary>
	protected int mIceEffectState;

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
		Initialize();
		InitDoorTweener(1.5f);
		InitDoorTipTweener();
		InitFreezerTweener();
		// InitFood1007 must run last because it needs mMouldList and mPuddingIndex, which
		// Initialize fills.
		InitFood1007();
	}

	protected void Initialize()
	{
		GameObject art = GameObject.Find("Art");
		mFreezerDoor = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_freezer_02");
		GameObject draggingDoor = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_freezer_03");
		DragObject drag = draggingDoor.AddComponent<DragObject>();
		drag.NoTouchEffect = true;
		drag.CanDragMove = false;
		drag.OnTouchBegin += OnFreezerDoorTouchBegin;
		drag.OnMoving += OnFreezerDoorMoving;
		drag.OnTouchEnd += OnFreezerDoorTouchEnd;
		drag.OnMoveEnd += OnFreezerDoorMoveEnd;

		mFreezerIndicator = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_freezer_01");
		mFreezerCloseCameraPos = WJUtils.FindGameObjectByNameInAllChildren(art, "CameraPos01").transform;
		mFreezerOpenCameraPos = WJUtils.FindGameObjectByNameInAllChildren(art, "CameraPos02").transform;

		mFoodDisk = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_disk02");
		drag = mFoodDisk.AddComponent<DragObject>();
		drag.NoTouchEffect = true;

		drag.OnMoving += OnFoodDiskMoving;
		mFoodDiskStartPos = WJUtils.FindGameObjectByNameInAllChildren(art, "FoodDiskPos01").transform;
		mFoodDiskInPos = WJUtils.FindGameObjectByNameInAllChildren(art, "FoodDiskPos02").transform;
		mFoodDiskOutPos = WJUtils.FindGameObjectByNameInAllChildren(art, "FoodDiskPos03").transform;
		Transform disk = mFoodDisk.transform;
		mMouldList = new List<Transform>();
		// Each child of the tray is a mould; InitFood1007 uses only the first two.
		for(int i = 0;i < disk.childCount;i++){
			mMouldList.Add(disk.GetChild(i));
		}

		SetFluidColor();
		mFluid = new List<LBFluidWave>();
		mFluid.Add(AddFluidWave(WJUtils.FindGameObjectByNameInAllChildren(art, "fluid01")));
		mFluid.Add(AddFluidWave(WJUtils.FindGameObjectByNameInAllChildren(art, "fluid02")));

		Transform particles = GameObject.Find("Particles").transform;
		mSmokeList = new List<ParticleSystem>();
		for(int i = 0;i < particles.childCount;i++){
			mSmokeList.Add(particles.GetChild(i).GetComponent<ParticleSystem>());
		}

		GameObject uiRoot = GameObject.Find("UI Root");
		mIceList = new List<UITexture>();
		// Finds ice01 to ice06; the loops elsewhere assume six entries.
		for(int i = 1; i < 7; i++)
		{
			mIceList.Add(WJUtils.FindGameObjectByNameInAllChildren(uiRoot, "ice0"+i).GetComponent<UITexture>());
		}

	}

	protected void InitFood1007()
	{
		mPuddingList = new List<GameObject>();
		for(int i = 0;i < 2;i++){
			//模具
			GameObject tempMould = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_puddingModel",mMouldList[i].gameObject, true);
			tempMould.transform.localPosition = new Vector3(0f, 0.025f, 0f);
			GameObject pudding = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_pudding0"+mPuddingIndex, tempMould, true);
			pudding.transform.localPosition = new Vector3(0f, 0.105f, 0f);
			pudding.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
			pudding.transform.localScale = Vector3.one * 0.985f;
			pudding.SetActive(false);
			mPuddingList.Add(pudding);
		}
	}

	protected void InitDoorTweener(float duration = 1.5f)
	{
		TweenParms parms = new TweenParms();
		parms.Prop("rotation", Quaternion.Euler(0f, -80f, 0f));
		// The first completed opening plays one sound and clears mIsFoodIn; later openings play
		// another. After a 0.2 s delay the tray slides out over 2 s while the camera moves to the
		// open view. When the tray arrives, freezing is cleared and the indicator is set to 30
		// degrees; if the food is frozen, the next step shows 1.2 s later.
		parms.OnComplete(delegate(){
			if(mIsFoodIn)
			{
				Common.PlaySoundEffect("Common:018", 1.3f);
				mIsFoodIn = false;
			}else
			{
				Common.PlaySoundEffect("P021:007", 0.75f);
			}
			MoveRotate(mFoodDisk, 2f, mFoodDiskOutPos, false, delegate(){
				mIsFreezing = false;
				mFreezerIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,30f));
				if(mFoodState == FoodState.Freezed)
				{
					Invoke("DelayShowNextStep", 1.2f);
				}			
				return;
			}, 0.2f);
			MoveRotate(Camera.main.gameObject, 2f, mFreezerOpenCameraPos);
			return;
		});
		//开门动画
		mDoorTweener = HOTween.To(mFreezerDoor.transform, duration, parms);
		// Pausing straight after creation keeps the door shut until HOTween.Play is called.
		HOTween.Pause(mDoorTweener);
		//将自身控制的动画先关闭
	}

	protected LBFluidWave AddFluidWave(GameObject go)
	{
		LBFluidWave wave = go.AddComponent<LBFluidWave>();
		wave.PrecisionCircle = 8;
		wave.Precision = 10;
		wave.BaseHeight = 0.055f;
		wave.MaxRange = 0.02f;
		wave.MoveSpeed = 3f;
		// Each fluid gets its own random wave origin within ±0.1 of its local centre.
		wave.AddWaveInLocalPosition (new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)), 0.1f, 0.005f, 2f, 0f, -1f, 0.1f, 5f);
		wave.Color = mFluidColor;
		return wave;
	}

	protected void SetFluidColor()
	{
		mPuddingIndex = (int)GetData("P005_Fruit_00");
		// Zero means no fruit was stored. Integer Random.Range excludes the upper bound, so the
		// result is 1 to 5.
		if(mPuddingIndex == 0)
		{
			mPuddingIndex = UnityEngine.Random.Range(1, 6);
		}
		mFluidColor = Singleton<GameManager>.Instance.QueryFruitColor(mPuddingIndex);
		mFluidColor.a = 245f / 255f;
	}

	protected void MoveRotate(GameObject target, float duration, Transform desTrans, bool isRelative = false, TweenDelegate.TweenCallback callback = null, float delay = 0f)
	{
		TweenParms parms = new TweenParms();
		parms.Delay(delay);
		parms.Prop("position", desTrans.position, isRelative);
		parms.Prop("rotation", desTrans.rotation, isRelative);
		parms.Ease(EaseType.EaseInOutSine);
		parms.OnComplete(callback);
		HOTween.To(target.transform, duration, parms);
	}

	protected void RotateObject(GameObject target, float duration, Quaternion desRot, bool isRelative = false, TweenDelegate.TweenCallback callback = null)
	{
		TweenParms parms = new TweenParms();
		parms.Prop("rotation", desRot, isRelative);
		parms.Ease(EaseType.Linear);
		parms.OnComplete(callback);
		HOTween.To(target.transform, duration, parms);
	}

	protected void Update()
	{
		if(mIsFreezing)
		{
			Quaternion tempQua = mFreezerIndicator.transform.localRotation;
			// Lowers the quaternion's z component directly, by 1/mFreezeNeedTime per second. From
			// the 30-degree setting (z = sin 15° ≈ 0.259) down to −0.070 is about 0.329, so
			// roughly 4.9 s.
			tempQua.z -= Time.deltaTime / mFreezeNeedTime;
			if(tempQua.z < -0.070f)
			{
				tempQua.z = -0.070f;
				mIsFreezing = false;
				// mIsFreezing is cleared in this same frame, so the bounce tween below is created
				// only once per freezing run.
				if(mFoodState == FoodState.Raw)
				{
					Common.PlaySoundEffect("P022:009");
					Common.StopSoundEffect("P022:008");
					Common.StopSoundEffect("P022:007");
					mFoodState = FoodState.Freezed;

					for(int i = 0;i < 2;i++){
						mPuddingList[i].SetActive(true);
						Destroy(mFluid[i].gameObject);
					}
				}
				//结束缩小回弹动画
				TweenParms tempTw = new TweenParms();
				tempTw.Prop("localScale", Vector3.one * 1.14f);
				tempTw.OnComplete(delegate{
					HOTween.Pause(mFreezerTweener);
					Common.PlaySoundEffect("P022:002");
					HOTween.Play(mDoorTweener);
					mIsDoorTweening = true;
					SetEffectState(true);
					mCanOpenDoor = false;

					for(int i = 0; i < 6; i++)
					{
						HOTween.Kill(mIceList[i]);
						HOTween.To(mIceList[i], 4, "alpha", 0.99f);
					}
				});
				tempTw.Loops(12, LoopType.YoyoInverse);
				HOTween.To(mFreezerIndicator.transform, 0.25f, tempTw);
			}
			mFreezerIndicator.transform.localRotation = tempQua;
		}

	}

	protected void SetEffectState(bool enabled)
	{
		for(int i = 0; i < mSmokeList.Count; i++)
		{
			mSmokeList[i].enableEmission = enabled;
		}
	}

	protected void InitDoorTipTweener()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("rotation", Quaternion.Euler(0, -2f, 0));
		// An endless −2-degree wobble of the door; the first touch pauses it.
		parms.Loops(-1, LoopType.YoyoInverse);
		mDoorTipTweener = HOTween.To(mFreezerDoor.transform, 1, parms);
	}

	protected void InitFreezerTweener()//定义不断缩小的动画
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", Vector3.one * 0.9f);
		parms.Loops(-1, LoopType.YoyoInverse);
		// Targets the door's parent so the whole freezer pulses; it stays paused until the door
		// closes on the tray.
		mFreezerTweener = HOTween.To(mFreezerDoor.transform.parent, 1, parms);
		//先将动画暂停，等到判断缩小后播放
		HOTween.Pause(mFreezerTweener);
	}

	protected void DelayShowNextStep()
	{
		ShowNextStep(true);
	}

	protected void DelayPlayDoorCloseAudio()
	{
		Common.PlaySoundEffect("P022:003");
	}

	protected bool OnFreezerDoorTouchBegin(DragObject sender)
	{
		if(!mCanOpenDoor)
		{
			return true;
		}
		HOTween.Pause(mDoorTipTweener);
		SetEffectState(true);
		return true;
	}

	protected bool OnFreezerDoorMoving(DragObject sender, Vector2 delta)
	{
		if(!mCanOpenDoor)
		{
			return true;
		}
		// Only drags with a non-negative x delta start the opening.
		if(delta.x < 0)
		{
			return true;
		}
		// mIsDoorTweening makes sure Play and the sound start only once per opening.
		if(!mIsDoorTweening)
		{
			HOTween.Play(mDoorTweener);
			mIsDoorTweening = true;
			SetEffectState(true);
			Common.PlaySoundEffect("P022:002");
		}
		return true;
	}

	protected bool OnFreezerDoorMoveEnd(DragObject sender)
	{
		// A quaternion y of 0.05 or less means the door is within about 5.7 degrees of closed,
		// taking rotation about y only. In that case the opening is paused.
		if(Mathf.Abs(mFreezerDoor.transform.localRotation.y) <= 0.05f)
		{
			HOTween.Pause(mDoorTweener);
			Common.PauseEffect("P022:002");
			mIsDoorTweening = false;
		}else{
			if(mIceEffectState == 0)
			{
				mIceEffectState = 1;
				for(int i = 0; i < 6; i++)
				{
					HOTween.To(mIceList[i], 2, "alpha", 0.99f);
				}
			}
		}

		return true;
	}

	protected bool OnFreezerDoorTouchEnd(DragObject sender)
	{
		return true;
	}

	protected bool OnFoodDiskMoving(DragObject sender, Vector2 delta)
	{
		if(!Common.IsPlaySoundEffect("P022:005"))
		{
			Common.PlaySoundEffect("P022:005");
		}
		// Drags with a y delta under 5 only play the sliding sound.
		if(delta.y < 5f)
		{
			return true;
		}

		// Kills any running tray tween and drops the drag focus, so the drag stops driving the
		// tray.
		HOTween.Kill(mFoodDisk.transform);
		sender.RemoveEventFocus();
		MoveRotate(mFoodDisk, 1.05f, mFoodDiskInPos, false, delegate(){
			Common.PlaySoundEffect("P022:006");
			RotateObject(mFreezerDoor, 0.95f, Quaternion.Euler(new Vector3(0f, 0f, 0f)), false, delegate(){
				Invoke("DelayPlayDoorCloseAudio", 0.1f);
				mIsFreezing = true;
				SetEffectState(false);
				mCanOpenDoor = false;
				// Rebuilds the door tween, paused, with a 2 s duration for the reopening after
				// freezing.
				InitDoorTweener(2f);
				Destroy(mFreezerDoor.transform.GetChild(1).GetComponent<BoxCollider>());
				HOTween.Play(mFreezerTweener);
				Common.PlaySoundEffect("P022:007");
				Common.PlaySoundEffect("P022:008");
			});
			MoveRotate(Camera.main.gameObject, 1, mFreezerCloseCameraPos);
			// With its DragObject removed, the tray cannot be dragged once it is inside.
			Destroy(mFoodDisk.GetComponent<DragObject>());
			return;
		},0);

		for(int i = 0; i < 6; i++)
		{
			HOTween.Kill(mIceList[i]);
			// Kill stops any earlier fade on the ice overlays, which then fade to 0.1 over 7 s.
			HOTween.To(mIceList[i], 7, "alpha", 0.1f);
		}
		return true;
	}

	protected override PageNumber GetPageNum ()
	{
		return PageNumber.P022;
	}
}
