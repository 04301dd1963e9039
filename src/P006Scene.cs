/*
 * Runs a juicer step in which the player pours up to three chosen fruits into a juicer, blends
 * each one and fills one kettle per fruit. The chosen fruits are read from saved data, or picked
 * at random when none are stored. Each becomes a draggable plate, and each gets a kettle cloned
 * into a slot. Dragging a plate upward sends it to the pour position, and its pieces drop into the
 * machine as physics bodies. Touching the juicer starts the blend; when the blend animation ends,
 * juice flows into the kettle at index mFruitCount - 1. Each full kettle lowers mFruitCount until
 * none remain and the next step is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;

public class P006Scene : PCookRoom {

	public GameObject Art;

	protected Vector2 mTouchPos = Vector2.zero;

	public GameObject UIRoot;

	protected GameObject JuicerCover;
	protected GameObject CamPourPos;
	protected GameObject CamStirPos;
	protected GameObject CamStartPos;
	protected GameObject PourPos;
	protected GameObject WaterPos;
	protected GameObject KettleItem;
	protected GameObject FruitPlateItem;
	protected GameObject ScrollView;

	protected GameObject CurrPlate;
	protected GameObject Machine;

	/// <summary>
	/// Pieces of the plate now being poured; filled on plate release, moved and hidden during
	/// blending, and cleared when blending ends.
	/// </summary>
	protected List<GameObject> FruitPieces = new List<GameObject>();
	/// <summary>
	/// Cloned kettles, in slot order, parallel to KettlesPos, mFluidWave and mSprayWater; the one
	/// at mFruitCount - 1 is the current target.
	/// </summary>
	protected List<GameObject> Kettles = new List<GameObject>();
	protected List<GameObject> KettlesPos = new List<GameObject>();

	protected DragObject mDragBowl;
	protected DragObject mDragJuicer;

	/// <summary>
	/// The five plate objects, indexed by the zero-based fruit id held in mFruitID.
	/// </summary>
	protected List<GameObject> AllFruitPieces = new List<GameObject>();

	protected List<LBFluidWave> mFluidWave = new List<LBFluidWave>();
	protected List<ParticleSystem> mSprayWater = new List<ParticleSystem>();

	protected UITweener mFanTweener;

	protected Sequence mSeqMachine;
	protected Sequence mSeqMachineCover;

	/// <summary>
	/// Set once mStirTime passes 0.45 s during blending, and cleared when a kettle returns with
	/// more fruits left.
	/// </summary>
	protected bool mShowKettle = false;
	/// <summary>
	/// Guards WaterFlowToKettle so the kettle's return tween starts only once, even though fluid
	/// collisions keep arriving after the kettle is full.
	/// </summary>
	protected bool mIsStartStir = false;
	/// <summary>
	/// Blocks a second plate release from starting a pour until the current kettle is full and the
	/// camera is back at its start.
	/// </summary>
	protected bool bMovedToJuicer = false;

	protected ParticleEmitter mTipOk;
	protected ParticleSystem mJuicerEffect;
	protected ParticleSystem mFlowWater;

	protected Animator mJucierAnimator;

	protected Entity mJuicerAnim;
	protected GameObject FruitPlatePos;

	protected float mAddWaveDuration = 0.3f;

	/// <summary>
	/// Counts finished plate tilts; written in RotateFruitPlates and not read in this class.
	/// </summary>
	protected int mFruitIndex = 0;
	public float mStirTime;
	/// <summary>
	/// Fruits still to juice; it also picks the current kettle through the index mFruitCount - 1.
	/// </summary>
	public int mFruitCount;
	public List<int> mFruitID = new List<int>();
	/// <summary>
	/// One-based id from the touched plate's name, used to find its "PR_disk0" child; unlike
	/// mFruitID, it does not start at zero.
	/// </summary>
	public int mCurrFruitID;


	protected override void InitGame()
	{
		base.InitGame();

		Initialize();
	}

	protected override void SuperAwake ()
	{
		base.SuperAwake ();
	}

	protected override void SuperStart ()
	{
		base.SuperStart ();
	}

	// Initialation
	protected virtual void Initialize()
	{
		// The order matters: InitJuicer finds Machine and mJuicerAnim, which InitKettles uses, and
		// IniFruitPlates creates the kettles and mFlowWater that SetColor later needs.
		InitGameData();

		InitPos();

		InitJuicer();

		InitAllFruitPlates();
		IniFruitPlates();

		InitDesktopSwitchButton();

		ShowDesktop();
	}

	protected void InitGameData()
	{
		// Stored fruit values start at 1 and are shifted to zero-based plate indexes, and
		// duplicates are dropped. For example, stored 2, 2, 5 gives mFruitID {1, 4} and a count of
		// 2.
		mFruitCount = (int)GetData("P005_Count");
		for(int i = 0; i < mFruitCount; i++)
		{
			int fruitId = (int)GetData("P005_Fruit_0" + i);
			fruitId -= 1;
			if(!mFruitID.Contains(fruitId))
			{
				mFruitID.Add(fruitId);
			}
		}
		mFruitCount = mFruitID.Count;

		if(mFruitCount == 0)
		{
			// With an int range the upper bound is exclusive, so this picks 1 to 3 distinct fruits
			// out of indexes 0 to 4.
			mFruitCount = Random.Range(1, 4);
			int[] arrayIndexs = ArrayRandomNoRepeatElement(5, mFruitCount);
			for(int i = 0; i < arrayIndexs.Length; i++)
			{
				mFruitID.Add(arrayIndexs[i]);
			}
		}
	}

	protected void InitPos()
	{
		CamStartPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamStartPos");
		CamPourPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamPourPos");
		CamStirPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamStirPos");
		PourPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "PourPos");
		WaterPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "WaterPos");
		FruitPlatePos = WJUtils.FindGameObjectByNameInAllChildren(Art, "FPRePos");
	}

	protected void InitKettlesPos()
	{
		GameObject _kettlePos = WJUtils.FindGameObjectByNameInAllChildren(Art, "KettlePos");
		// Looks up the slot objects "P01" to "P03" under "KettlePos"; InitKettles uses one per
		// kettle.
		for (int i = 1; i <= 3; i++) {
			KettlesPos.Add(WJUtils.FindGameObjectByNameInAllChildren(_kettlePos, "P0" + i));
		}
	}

	protected void InitJuicer()
	{
		mDragJuicer = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_03").GetComponent<DragObject>();
		mDragJuicer.OnTouchBegin += OnJuicerTouchBegin;
		mDragJuicer.OnTouchEnd += OnJuicerTouchEnd;
		// Stays disabled until the pieces have been poured in; WaitForStirFruit turns it on.
		mDragJuicer.enabled = false;

		JuicerCover = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_04");
		mFanTweener = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_02").GetComponent<TweenRotation>();
		mJucierAnimator = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_05").GetComponent<Animator>();
		mJucierAnimator.speed = 0f;

		Machine = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer");

		ShakeJuicerMachine();
		// The shake sequence is built here and paused at once, so the machine stays still at
		// startup.
		mSeqMachine.Pause();

		mJuicerEffect = WJUtils.FindGameObjectByNameInAllChildren(Art, "Oil_05").GetComponent<ParticleSystem>();
		mJuicerEffect.Stop();

		mJuicerAnim = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_1").GetComponent<Entity>();
		mJuicerAnim.OnAnimationCompletedWithName += OnJuicerAnimationnCompleted;
		Machine.GetComponent<TriggerEvent>().OnEventCollisionEnter += OnFruitCollision;
		// Pieces that hit either the machine body or the juicer's "Collider" child are frozen by
		// OnFruitCollision.
		mJuicerAnim.transform.FindChild("Collider").GetComponent<TriggerEvent>().OnEventCollisionEnter += OnFruitCollision;

		mTipOk = mJuicerAnim.transform.FindChild("tip_ok").GetComponent<ParticleEmitter>();
		mTipOk.emit = false;
	}

	protected void InitAllFruitPlates()
	{
		for (int i = 1; i <= 5; i ++) {
			AllFruitPieces.Add(WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "FruitPlateItem0" + i));
			AllFruitPieces[i - 1].GetComponent<DragObject>().OnClick += OnClickFruitePlate;
			AllFruitPieces[i - 1].GetComponent<DragObject>().OnTouchEnd += OnTouchFruitPlateEnd;
			AllFruitPieces[i - 1].GetComponent<DragObject>().OnTouchBegin += OnTouchFruitPlateBegin;
			AllFruitPieces[i - 1].GetComponent<DragObject>().OnMoving += OnFruitPlatesMoving;

			AllFruitPieces[i -1].SetActive(false);
		}
	}

	protected void IniFruitPlates()
	{
		foreach(int fruitID in mFruitID)
		{
			// Only the chosen fruits' plates are shown. All five were hidden by
			// InitAllFruitPlates, which must run first.
			AllFruitPieces[fruitID].SetActive(true);
		}

		switch(mFruitCount)
		{
		case 1:
			InitKettles(1);
			AllFruitPieces[mFruitID[0]].transform.localPosition = new Vector3(0f, -85f, -80f);
			break;
		case 2:
			InitKettles(2);
			AllFruitPieces[mFruitID[0]].transform.localPosition = new Vector3(-200f, -85f, -80f);
			AllFruitPieces[mFruitID[1]].transform.localPosition = new Vector3(200f, -85f, -80f);
			break;
		case 3:
			InitKettles(3);
			for(int i = 0; i < 3; i++)
			{
				// For three fruits the x positions are -200, 0 and 200.
				AllFruitPieces[mFruitID[i]].transform.localPosition = new Vector3(200f * i - 200f, -85f, -80f);
			}
			break;
		}
	}

	protected void InitKettleItem()
	{
		KettleItem = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_kettle");
	}

	protected void InitKettles(int count)
	{
		InitKettleItem();
		InitKettlesPos();
		for(int i = 1; i <= count; i++)
		{
			// Each kettle is a clone of the scene kettle, placed at the origin of its slot; the
			// liquid starts empty with BaseHeight 0.
			Kettles.Add(NGUITools.AddChild(KettlesPos[i - 1], KettleItem));
			Kettles[i-1].SetActive(true);
			Kettles[i-1].name = "Kettle0" + i;
			Kettles[i-1].transform.localPosition = Vector3.zero;
			mFluidWave.Add(Kettles[i-1].transform.FindChild("Liquid").GetComponent<LBFluidWave>());
			mFluidWave[i-1].gameObject.GetComponent<ParticleCollision>().OnCollision += OnFluidCollision;
			mFluidWave[i-1].BaseHeight = 0f;
			mSprayWater.Add(WJUtils.FindGameObjectByNameInAllChildren(Kettles[i-1], "Oil_04").GetComponent<ParticleSystem>());
			mSprayWater[i-1].Stop();

			WJUtils.InstantiatePrefab("Projectors/ShadowProjector", Kettles[i-1], true).GetComponent<GoodsProjector>().ProjectorScale = 0.2f;
		}
		mFlowWater = WJUtils.FindGameObjectByNameInAllChildren(Art, "Water_01").GetComponent<ParticleSystem>();
		mFlowWater.Stop();
		WJUtils.FindGameObjectByNameInAllChildren(mFlowWater.gameObject, "Water_02").GetComponent<ParticleSystem>().Stop();

		// Hides the liquid collider and renderer after a short delay rather than at once; the
		// renderer reappears on the first flow collision, and the collider is turned on when
		// blending starts.
		Invoke("WaitForEnableFluid", 0.001f);

		if(mFruitCount == 1)
		{
			// With a single fruit the kettle sits under the spout from the start, parented to the
			// machine.
			Kettles[0].transform.position = WaterPos.transform.position;
			Kettles[0].transform.parent = Machine.transform;

		}
	}

	protected void WaitForEnableFluid()
	{
		foreach(LBFluidWave fluidWave in mFluidWave)
		{
			fluidWave.GetComponent<BoxCollider>().enabled = false;
			fluidWave.GetComponent<MeshRenderer>().enabled = false;
		}
	}

	/// <summary>
	/// 摄像机移动到榨汁机倒入水果的位置
	/// </summary>
	protected void MoveCameraToPourPos()
	{
		TweenParms tParms = new TweenParms();
		tParms.Prop("position", CamPourPos.transform.position);
		tParms.Prop("rotation", CamPourPos.transform.rotation);
		HOTween.To(Camera.main.gameObject.transform, 1f, tParms);
	}

	/// <summary>
	/// 摄像机移动到榨汁机搅拌水果的位置
	/// </summary>
	protected virtual void MoveCameraToStirPos()
	{
		TweenParms tParms = new TweenParms();
		// The completion callback belongs to the whole tween, so the juicer cover closes when the
		// camera reaches the stir view.
		tParms.Prop("position", CamStirPos.transform.position).OnComplete(delegate {
			MoveJuicerCover(false);
		});
		tParms.Prop("rotation", CamStirPos.transform.rotation);
		HOTween.To(Camera.main.gameObject.transform, 1f, tParms);
	}

	/// <summary>
	/// 摄像机移动到初始位置
	/// </summary>
	protected void MoveCameraToStartPos(TweenDelegate.TweenCallback call)
	{
		TweenParms tParms = new TweenParms();
		tParms.Prop("position", CamStartPos.transform.position);
		tParms.Prop("rotation", CamStartPos.transform.rotation);
		tParms.OnComplete(call);
		HOTween.To(Camera.main.gameObject.transform, 1f, tParms);
	}

	protected bool OnBowlMoving(DragObject drag, Vector2 delta)
	{
		// Only logs the distance when the object is more than 380 screen units from the cover; it
		// always returns false.
		if(WJUtils.QueryDistanceInScreen(drag.gameObject, JuicerCover) > 380f)
		{
			Debug.Log(WJUtils.QueryDistanceInScreen(drag.gameObject, JuicerCover));
		}

		return false;
	}

	protected bool OnJuicerTouchBegin(DragObject drag)
	{
		Common.PlaySoundEffect("P006:009");

		mFanTweener.enabled = true;

		mJuicerAnim.PlayAnimation("PR_juicer_Function", WrapMode.Once, 0.1f, 0.9f);
		mJucierAnimator.CrossFade(Animator.StringToHash("PR_juicer_05_Open"), 0.1f);
		mJucierAnimator.SetBool("_Function", true);

		// Two repeating timers 0.1 s apart; the piece-sinking timer is offset by 0.0888 s so its
		// ticks fall between the stir ticks.
		InvokeRepeating("StartStirFruits", 0f, 0.1f);
		InvokeRepeating("DisShowFruitPieces", 0.0888f, 0.1f);

		mJucierAnimator.speed = 1f;

		foreach(GameObject fruitPiece in FruitPieces)
		{
			// Kinematic pieces stop falling, so DisShowFruitPieces can slide them down directly.
			fruitPiece.GetComponent<Rigidbody>().isKinematic = true;
		}

		Common.PlaySoundEffect("P006:004");

		mTipOk.emit = false;

		foreach(LBFluidWave fluidWave in mFluidWave)
		{
			// Turning the liquid colliders on lets flow particles reach OnFluidCollision.
			fluidWave.GetComponent<BoxCollider>().enabled = true;
		}
		return false;
	}

	protected void WaitForPlayFunction()
	{
		Common.PlaySoundEffect("P006:005");
	}

	protected void WaitForPlayStop()
	{
		Common.PlaySoundEffect("P006:006");
	}

	protected bool OnJuicerTouchEnd(DragObject drag)
	{
		mDragJuicer.enabled = false;

		return false;
	}

	protected void Update()
	{
		// Counts down the 0.3 s between surface ripples of the fluid collision handlers.
		mAddWaveDuration -= Time.deltaTime;
	}

	protected void OnFluidCollision(ParticleSystem.CollisionEvent info)
	{
		// At most one ripple per 0.3 s, while the fill in WaterFlowToKettle still runs on every
		// collision event.
		if(mAddWaveDuration < 0f)
		{
			mFluidWave[mFruitCount-1].AddWaveInWorldPosition(info.intersection, 0.6f, 0.15f, 5f, 0.2f, 1f, 0.6f, 1.8f);
			mAddWaveDuration = 0.3f;
		}
		mFluidWave[mFruitCount-1].GetComponent<Renderer>().material.color = mFlowWater.startColor;

		if(!mSprayWater[mFruitCount-1].isPlaying)
		{
			mSprayWater[mFruitCount-1].Play();
		}

		WaterFlowToKettle();
	}

	protected virtual void WaterFlowToKettle()
	{
		if(!mFluidWave[mFruitCount-1].GetComponent<MeshRenderer>().enabled)
		{
			mFluidWave[mFruitCount-1].GetComponent<MeshRenderer>().enabled = true;
		}

		// Each collision adds 0.06 to BaseHeight, so an empty kettle is full after about 100
		// collision events, at the height of 6.
		if(mFluidWave[mFruitCount-1].BaseHeight >= 6f)
		{
			mFluidWave[mFruitCount-1].BaseHeight = 6f;
			mFlowWater.Stop();
			mSprayWater[mFruitCount-1].Stop();

			if(!mIsStartStir)
			{
				// The callback runs when the kettle is back, and lowering mFruitCount makes the
				// next kettle current.
				MoveKettleToStartPos(Kettles[mFruitCount-1],KettlesPos[mFruitCount-1], delegate() {
					mFruitCount--;
					if(mFruitCount > 0)
					{
						mShowKettle = false;
						mStirTime = 0f;

						MoveCameraToStartPos(delegate() {
							InitDesktopSwitchButton();
							ShowDesktop();
							// These flags are cleared only once the camera is back, so no plate
							// can start a new pour while the view is moving.
							mIsStartStir = false;
							bMovedToJuicer = false;
						});

						Common.PlaySoundEffect("P006:008");
					}
					else {
						MoveCameraToStartPos(delegate() {
							// No fruits are left, so the step ends after the camera returns.
							ShowNextStep(true);
						});
					}
				});
				mIsStartStir = true;


			}
		}
		else
		{
			mFluidWave[mFruitCount-1].BaseHeight += 0.06f;
		}
	}

	protected virtual void StartStirFruits()
	{
		if(mStirTime > 0.45f && !mShowKettle)
		{
			mShowKettle = true;
		}

		if(!mJuicerEffect.isPlaying)
		{
			mJuicerEffect.Play();
		}

		// Adds the frame time, not the 0.1 s repeat interval, so mStirTime grows more slowly than
		// real time.
		mStirTime += Time.deltaTime;

		if(mFanTweener.duration < 0.3f)
		{
			return;
		}

		// Each tick shortens the fan rotation period by 0.1, speeding it up until the period is
		// below 0.3.
		mFanTweener.duration -= 0.1f;
	}

	protected virtual void DisShowFruitPieces()
	{
		foreach(GameObject fruitPiece in FruitPieces)
		{
			// Each tick moves a piece down by 0.01 and raises its local z by 0.035; it is hidden
			// once its local y drops below 0.26.
			fruitPiece.transform.localPosition -= new Vector3(0f, 0.01f, -0.035f);

			if(fruitPiece.transform.localPosition.y < 0.26f)
			{
				fruitPiece.SetActive(false);
			}
		}
	}

	protected void OnJuicerAnimationnCompleted(string name, Entity entity)
	{
		if(name == "PR_juicer_Close")
		{
			Common.PlaySoundEffect("Common:008_2");
		}

		if(name == "PR_juicer_Function")
		{
			// The end of the one-shot blend animation is what ends blending and starts the pour
			// into the kettle.
			CompleteStirFruits();
		}
	}

	protected virtual void CompleteStirFruits()
	{
		MoveKettleToWaterPos(Kettles[mFruitCount-1]);
		mSprayWater[mFruitCount-1].Stop();

		CancelInvoke("StartStirFruits");
		CancelInvoke("DisShowFruitPieces");
		// Starts slowing the fan 0.5 s later; StopStirFtuits cancels itself.
		InvokeRepeating("StopStirFtuits", 0.5f, 0.1f);
		FruitPieces.Clear();

		if(mJuicerEffect.isPlaying)
		{
			mJuicerEffect.Stop();
		}
	}

	protected void StopStirFtuits()
	{
		// Lengthens the rotation period by 0.1 per tick and disables the fan once the period
		// passes 3.
		if(mFanTweener.duration > 3f)
		{
			mFanTweener.enabled = false;
			CancelInvoke("StopStirFtuits");
			return;
		}
		mFanTweener.duration += 0.1f;
	}

	protected bool OnClickFruitePlate(DragObject drag)
	{
		return false;
	}

	/// <summary>
	/// 托盘跟随手指到固定位置
	/// </summary>
	protected bool OnFruitPlatesMoving(DragObject sender, Vector2 delta)
	{
		if(sender.CanDragMove)
		{
			return false;
		}

		// Once the finger has risen more than 50 NGUI units from the touch start, the plate leaves
		// the scroll view, moves under "UI Root" and jumps to the finger. After that, later calls
		// return false at once.
		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > 50f)
		{
			sender.CanDragMove = true;

			sender.transform.parent = GameObject.Find("UI Root").transform;
			Destroy(sender.gameObject.GetComponent<UIDragScrollView>());

			Vector3 touchPoint = UICamera.currentTouch.pos;
			touchPoint.z = sender.transform.position.z;

			touchPoint = UICamera.mainCamera.ScreenToWorldPoint(touchPoint);

			touchPoint = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(touchPoint);

			sender.SetRealPos(touchPoint);
		}
		return true;
	}

	protected bool OnTouchFruitPlateBegin(DragObject sender)
	{
		mTouchPos = UICamera.currentTouch.pos;
		CurrPlate = sender.gameObject;

		Common.PlaySoundEffect("Common:013");

		// Maps the plate name to the one-based fruit id and the juice color. Any other name keeps
		// the previous id and color.
		switch(sender.name)
		{
		case "FruitPlateItem01":
			mCurrFruitID = 1;
			SetColor(new Color32(239, 101, 110, 255));
			break;
		case "FruitPlateItem02":
			mCurrFruitID = 2;
			SetColor(new Color32(195, 230, 75, 255));
			break;
		case "FruitPlateItem03":
			mCurrFruitID = 3;
			SetColor(new Color32(249, 209, 65, 255));
			break;
		case "FruitPlateItem04":
			mCurrFruitID = 4;
			SetColor(new Color32(235, 226, 68, 255));
			break;
		case "FruitPlateItem05":
			mCurrFruitID = 5;
			SetColor(new Color32(222, 108, 109, 255));
			break;
		}

		return false;
	}

	protected bool OnTouchFruitPlateEnd(DragObject sender)
	{
		// A release more than 100 NGUI units above the touch start counts as a drop onto the
		// juicer. It counts only if no other plate is already on its way.
		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > 100f && !bMovedToJuicer)
		{
			SetDragFruitPlatesEnable(false);

			MoveJuicerCover(true);

			// Moves the plate from UI space into the 3D scene, at a point 0.8 units in front of
			// the main camera under the same screen point, and shrinks it to 0.4.
			Vector3 midPos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
			midPos.z = 0.8f;
			midPos = Camera.main.ScreenToWorldPoint(midPos);
			sender.transform.position = midPos;
			sender.transform.localScale = Vector3.one * 0.4f;
			sender.transform.rotation = sender.transform.rotation;
			sender.transform.parent = Art.transform;
			MoveFruitPlatesToPourPos(sender.gameObject, midPos);

			HideDesktop(true, null);
			MoveCameraToPourPos();
			GameObject disk = WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject, "PR_disk0" + mCurrFruitID);

			// The disk's children become the pieces that are poured, blended and hidden.
			for(int i = 0 ; i < disk.transform.childCount; i++)
			{
				FruitPieces.Add(disk.transform.GetChild(i).gameObject);
			}

			bMovedToJuicer = true;

			return true;
		}

		return false;
	}

	protected void SetColor(Color color)
	{
		mJucierAnimator.gameObject.GetComponent<Renderer>().material.color = color;

		mFlowWater.startColor = color;
		mJuicerEffect.startColor = color;

		// Colors only the current kettle's spray, so this needs the kettles built by InitKettles
		// and a count of at least 1.
		mSprayWater[mFruitCount-1].startColor = color;

		WJUtils.FindGameObjectByNameInAllChildren(mFlowWater.gameObject, "Water_02").GetComponentInChildren<ParticleSystem>().startColor = color;
		WJUtils.FindGameObjectByNameInAllChildren(mFlowWater.gameObject, "Water_02").GetComponent<Renderer>().material.color = color;

		WJUtils.FindGameObjectByNameInAllChildren(mFlowWater.gameObject, "SubEmitter").GetComponent<Renderer>().material.color = color;
		WJUtils.FindGameObjectByNameInAllChildren(mSprayWater[mFruitCount-1].gameObject, "SubEmitter").GetComponent<Renderer>().material.color = color;
		WJUtils.FindGameObjectByNameInAllChildren(mSprayWater[mFruitCount-1].gameObject, "SubEmitter").GetComponent<ParticleSystem>().startColor = color;
	}

	protected void MoveFruitPlatesToPourPos(GameObject plate, Vector3 pos)
	{
		// Disabling the collider keeps the plate from being touched again while it flies and
		// tilts.
		plate.GetComponent<BoxCollider>().enabled = false;
		plate.transform.position = pos;

		TweenParms tParms = new TweenParms();
		tParms.Prop("position", PourPos.transform.position);
		tParms.OnComplete(delegate {
			// When the plate reaches the pour position, the pieces start dropping and the plate
			// tilts at the same time.
			StartCoroutine(PourFruitPiecesToMachine());
			RotateFruitPlates(plate);
		});
		HOTween.To(plate.transform, 1f, tParms);
	}

	protected IEnumerator PourFruitPiecesToMachine()
	{
		foreach(GameObject fruitPiece in FruitPieces)
		{
			// Each piece gets a convex mesh collider, since Unity needs convex mesh colliders on
			// non-kinematic rigidbodies. Pieces then drop 0.35 s apart, so four pieces take 1.4 s;
			// the juicer becomes touchable 1.6 s later.
			if(fruitPiece.GetComponent<Rigidbody>() == null)
			{
				fruitPiece.AddComponent<Rigidbody>();
			}
			fruitPiece.AddComponent<MeshCollider>();
			fruitPiece.GetComponent<MeshCollider>().convex = true;
			fruitPiece.transform.parent = Machine.transform;
			yield return new WaitForSeconds(0.35f);
		}

		Invoke("WaitForStirFruit", 1.6f);

	}

	protected virtual void OnFruitCollision(Collision col)
	{
		if(col.collider.GetComponent<Rigidbody>() != null)
		{
			// Freezes each piece where it lands and turns off its collider, so it no longer
			// collides.
			col.collider.GetComponent<Rigidbody>().isKinematic = true;
		}

		if(col.collider.GetComponent<MeshCollider>())
		{
			col.collider.GetComponent<MeshCollider>().enabled = false;
		}

		Common.PlaySoundEffect("Common:005");
	}

	protected void WaitForStirFruit()
	{
		mDragJuicer.enabled = true;
		mJuicerAnim.PlayAnimation("PR_juicer_hint", WrapMode.Loop, 0.1f, 0.9f);
		mTipOk.emit = true;
	}

	protected void RotateFruitPlates(GameObject plate)
	{
		MoveCameraToStirPos();

		TweenParms tParms = new TweenParms();
		// The disk tilts to -90 degrees over 1.2 s while the camera moves to the stir view. Then
		// the plate returns to FruitPlatePos and plate dragging is re-enabled.
		tParms.Prop("localRotation", new Vector3(-90f,0f,0f)).OnComplete(delegate {
			mFruitIndex++;
			ReturnFruitPlate(plate);
		});

		HOTween.To(plate.transform.FindChild("PR_disk0" + mCurrFruitID).transform, 1.2f, tParms);
	}

	protected void ReturnFruitPlate(GameObject plate)
	{
		TweenParms tParms = new TweenParms();
		tParms.Prop("position", FruitPlatePos.transform.position).OnComplete(delegate {
			SetDragFruitPlatesEnable(true);
		});

		HOTween.To(plate.transform, 1f, tParms);
	}

	protected void MoveJuicerCover(bool up)
	{
		if(up)
		{
			// Skips the call while the open animation is already playing, so neither the clip nor
			// its sound restarts.
			if(!mJuicerAnim.IsPlaying("PR_juicer_Open"))
			{
				Common.PlaySoundEffect("P006:002");

				mJuicerAnim.PlayAnimation("PR_juicer_Open", WrapMode.Once, 0.1f, 0.9f);
			}
		}
		else
		{
			mJuicerAnim.PlayAnimation("PR_juicer_Close", WrapMode.Once, 0.1f, 0.9f);
		}
	}

	/// <summary>
	/// 设置“托盘”是否接受拖拽事件
	/// </summary>
	/// <param name="bEnable"></param>
	protected void SetDragFruitPlatesEnable(bool bEnable)
	{
		if(bEnable)
		{
			// Every plate is switched, including hidden ones, so at most one plate drags at a time
			// while a pour runs.
			foreach(GameObject fruitsPlate in AllFruitPieces)
			{
				fruitsPlate.GetComponent<DragObject>().enabled = true;
			}
		}
		else
		{
			foreach(GameObject fruitsPlate in AllFruitPieces)
			{
				fruitsPlate.GetComponent<DragObject>().enabled = false;
			}
		}
	}

	protected virtual void MoveKettleToWaterPos(GameObject kettle)
	{
		// With one fruit the kettle already waits at WaterPos, so a 0.1 s tween is enough. With
		// several, it first lifts by (0, 0.05, -0.1) over 0.5 s and then moves to the spout over
		// 0.8 s.
		if(mFruitID.Count == 1)
		{
			TweenParms tParms = new TweenParms();

			tParms.Prop("position", WaterPos.transform.position);
			tParms.OnComplete(delegate {
				Invoke("WaitForPlayWaterFlow", 0.5f);
			});
			HOTween.To(kettle.transform, 0.1f, tParms);
		}
		else
		{
			TweenParms tParms = new TweenParms();

			tParms.Prop("localPosition", kettle.transform.localPosition + new Vector3(0f, 0.05f, -0.1f));
			tParms.OnComplete(delegate {
				tParms.Prop("position", WaterPos.transform.position).OnComplete(delegate {
					Common.PlaySoundEffect("P006:008");
					Invoke("WaitForPlayWaterFlow", 0.2f);
				});
				HOTween.To(kettle.transform, 0.8f, tParms);
			});
			HOTween.To(kettle.transform, 0.5f, tParms);
		}
	}

	protected void WaitForPlayWaterFlow()
	{
		Common.PlaySoundEffect("P006:007");
		// The flow particles hit the liquid collider, which drives the ripple and fill steps in
		// OnFluidCollision.
		mFlowWater.Play();
		mJucierAnimator.CrossFade(Animator.StringToHash("PR_juicer_05_Close"), 0.1f);
		mJucierAnimator.speed = 0.3f;
	}

	protected void MoveKettleToStartPos(GameObject kettle, GameObject pos, TweenDelegate.TweenCallback call)
	{
		if(mFruitCount == 1)
		{
			// With one fruit the kettle stays at WaterPos after a 0.8 s delay. Otherwise it slides
			// 0.3 along local x and then back into its slot.
			pos = WaterPos;
			TweenParms tParms = new TweenParms();
			tParms.Delay(0.8f);
			tParms.Prop("position", pos.transform.position);
			tParms.OnComplete(call);
			HOTween.To(kettle.transform, 1f, tParms);
		}
		else
		{
			TweenParms tParms = new TweenParms();
			tParms.Delay(0.5f);
			tParms.Prop("localPosition", kettle.transform.localPosition + new Vector3(0.3f, 0f, 0f));
			tParms.OnComplete(delegate {
				TweenParms tParmsIn = new TweenParms();
				tParmsIn.Prop("position", pos.transform.position);
				tParmsIn.OnComplete(call);
				HOTween.To(kettle.transform, 0.5f, tParmsIn);
			});
			HOTween.To(kettle.transform, 0.5f, tParms);
		}
	}

	protected void ShakeJuicerMachine()
	{
		// Loops without end, going back and forth between the starting local position and a small
		// offset every 0.035 s.
		mSeqMachine = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
		mSeqMachine.Append(
			HOTween.To(Machine.transform, 0.035f, new TweenParms().Prop("localPosition", Machine.transform.localPosition + new Vector3(0.0055f,0.0018f,0.0125f)))
			);
	}

	protected void ShakeJuicerCover()
	{
		mSeqMachineCover = new Sequence();
		mSeqMachineCover.Append(
			HOTween.To(JuicerCover.transform, 0.01f, new TweenParms().Prop("position", JuicerCover.transform.position + new Vector3(0.03f,0f,0f)))
			);
		mSeqMachineCover.Append(
			HOTween.To(JuicerCover.transform, 0.015f, new TweenParms().Prop("position", JuicerCover.transform.position - new Vector3(0.03f,0f,0f)))
		);
		mSeqMachineCover.Append(
			HOTween.To(JuicerCover.transform, 0.015f, new TweenParms().Prop("position", JuicerCover.transform.position))
		);

		// Each loop moves 0.03 right, back left and then to the start, taking 0.04 s; 80 loops
		// last about 3.2 s.
		mSeqMachineCover.loops = 80;
		mSeqMachineCover.Play();
	}

	protected int[] ArrayRandomNoRepeatElement(int arrayCount, int catchCount)
	{
		// Returns null when more values are asked for than exist.
		if(catchCount > arrayCount)
		{
			return null;
		}

		int[] iRtValue = new int[catchCount];
		int[] iTemp = new int[arrayCount];

		//初始化数组
		for(int i = 0; i < arrayCount; i++)
		{
			iTemp[i] = i;
		}

		int index = 0;
		int end = arrayCount;
		int temp = 0;
		// Example with 5 and 2: the temp array is {0,1,2,3,4}. Index 1 gives 1 and swaps with the
		// last slot, making {0,4,2,3,1}. The next pick comes from the first four slots, so 1
		// cannot come up again.
		for(int i = 0; i < catchCount; i++)
		{
			//在0 - T之间随机产生一个数作为下标, 由于这个下标所对应的数已经被获取过了, 所以将该下标所对应的数交换到数组末尾, 并且T--, 由于每次获取数都是在0 - T之间
			//, 所以以前获取过的数永远不会被获取到
			index = Random.Range(0, end);
			iRtValue[i] = iTemp[index];
			if(index != end - 1)
			{
				temp = iTemp[index];
				iTemp[index] = iTemp[end-1];
				iTemp[end-1] = temp;
			}
			end--;
		}

		return iRtValue;
	}

	#region 存档

	protected override void OnNotifyRecordGameData()
	{
		base.OnNotifyRecordGameData();

		// Saves under P006 keys the current count and that many zero-based ids. The P005 values
		// read at start are one-based.
		SetData("P006_Count",mFruitCount);

		for(int i = 0; i < mFruitCount; i++)
		{
			SetData("P006_Fruit_0" + i, mFruitID[i]);
		}
	}

	#endregion

	protected override PageNumber GetPageNum()
	{
		return PageNumber.P006;
	}
}
