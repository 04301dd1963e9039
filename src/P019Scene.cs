/*
 * Runs a frying scene in which butter pieces shrink in a fryer, then a bread slice appears and
 * cooks through raw, cooked and overcooked looks. InitGame finds the scene objects, builds the
 * bread and butter, and starts the fryer fade-in and the oil tweens. LateUpdate shrinks the butter
 * each frame, starts the bread and fry timer at a size threshold, and passes the timer to
 * SetFoodState, which turns it into three shader texture weights. The hearth knob steps a gear
 * between 1 and 3, which sets fire size, audio volume and the next stage length, and the fryer
 * knob tosses the bread. The final state is saved when game data is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P019Scene : PCookRoom 
{
	/// <summary>
	/// The values start at 1 and are stored as ints under P019_State by OnNotifyRecordGameData.
	/// </summary>
	public enum FoodState
	{
		Raw = 1,
		Cooked = 2,
		OverCooked = 3,
	}

	protected bool		mIsButterExist = true;
	/// <summary>
	/// One of these four axes is picked at random on each fryer-knob touch and used as the torque
	/// axis for the bread.
	/// </summary>
	protected Vector3[]	mDirections = new Vector3[]{Vector3.back, Vector3.left, Vector3.right, Vector3.forward};
	protected Vector3	mDirection = Vector3.zero;
	protected GameObject mFryer;
	protected List<GameObject> mButterList;
	protected List<Transform> mButterEffectList;
	protected List<TrailRenderer> mButterTrailList;
	protected bool		mBreadStarted;
	protected int		mButterNum;
	protected GameObject mFryerKnob;
	protected List<GameObject> mFoodList;
	protected List<Material> mFoodMaterial;
	protected float		mFryCurTime;
	protected bool		mIsFrying;
	protected bool		mFryStarted;
	protected FoodState mFoodState = FoodState.Raw;
	/// <summary>
	/// Length of the current fry stage; at each stage timeout it is replaced by mFryNextNeedTime,
	/// so a gear change only affects the stage after the next timeout.
	/// </summary>
	protected float		mFryNeedTime = 12.0f;
	protected float		mFryNextNeedTime = 18.0f;
	protected ParticleSystem mOilEffect;
	protected ParticleSystem mSmokeEffect;
	protected Entity	mFryerEntity;
	protected Transform	mButterScale;
	protected Material	mFryerMaterial;
	protected GameObject mHearthKnob;
	public	Texture2D	mOil;
	public	Texture2D	mOil2;
	protected Texture2D	mUsedOil;
	protected bool		mCanSwitch;
	protected Material	mOilMaterial;
	protected GameObject mOilTrans;
	protected Vector3	mButterLastPos = Vector3.zero;
	protected float		mNextTime = 0.0f;
	public	float		ExchangTime = 0.16f;
	protected Transform	mFireTrans;
	protected float		mNextPlayAudioTime;
	/// <summary>
	/// Hearth gear, kept between 1 and 3; mHearthGearAdd decides whether the next tap raises or
	/// lowers it.
	/// </summary>
	protected int		mHearthGear = 2;
	protected bool		mHearthGearAdd = true;
	/// <summary>
	/// Last weights written by SetFoodState, used to keep the blend from moving backwards within a
	/// state.
	/// </summary>
	protected float		mLastW1;
	protected float		mLastW2;
	protected float		mLastW3;
	protected Vector3	mPlanePoint = Vector3.zero;
	protected bool		mButterLimited;
	/// <summary>
	/// Horizontal plane through the fryer's planePoint, onto which butter drags are projected.
	/// </summary>
	protected Plane		mPlane;
	protected float		mLastDistance = float.MaxValue;
	protected Vector3	mRealPosition = Vector3.zero;
	protected bool		mFoodDamaged = false;

	protected GameObject mBread;
	protected Rigidbody	mBreadRgb;

	protected override void SuperAwake ()
	{
		base.SuperAwake ();
	}
	
	protected override void SuperStart ()
	{
		base.SuperStart ();
	}

	protected override void InitGame ()
	{
		base.InitGame ();

		Initialize ();

		InitFood ();

		InitButterList ();

		InitOilTexture ();

		// The fryer starts at alpha 0.2 and MaterialEffect raises it 0.01 per call after a 2.2 s
		// delay.
		InvokeRepeating ("MaterialEffect", 2.2f, 0.02f);

		Common.PlaySoundEffect ("P019:002", 0, true, 0.6f);
		Common.PlaySoundEffect ("P019:003", 0, true, 0.6f);
	}

	protected void Initialize()
	{
		GameObject art = GameObject.Find ("Art");
		mFryer = WJUtils.FindGameObjectByNameInAllChildren (art, "PR_fryer_02");
		mFryerKnob = WJUtils.FindGameObjectByNameInAllChildren (mFryer, "PR_fryer_02_01");
		mFryerMaterial = mFryer.renderer.materials[0];
		mFryerMaterial.SetColor ("_Color", new Color (1.0f, 1.0f, 1.0f, 0.2f));

		mBread = WJUtils.FindGameObjectByNameInAllChildren (art, "Bread");

		mOilEffect = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("Particles"), "Oil_02").GetComponent<ParticleSystem> ();
		mSmokeEffect = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("Particles"), "Smoke").GetComponent<ParticleSystem> ();
		mSmokeEffect.transform.localScale = Vector3.one * 0.01f;

		mButterScale = WJUtils.FindGameObjectByNameInAllChildren (art, "s_butter").transform;
		mOilMaterial = WJUtils.FindGameObjectByNameInAllChildren (art, "PR_fryer_03_Oil").renderer.material;
		mOilTrans = WJUtils.FindGameObjectByNameInAllChildren (art, "PR_fryer_03_Oil");
		mOilTrans.transform.localScale = Vector3.zero;

		mHearthKnob = WJUtils.FindGameObjectByNameInAllChildren (art, "PR_hearth_02");
		DragObject knobBoject = mHearthKnob.transform.GetChild (0).gameObject.AddComponent<DragObject> ();
		knobBoject.NoTouchEffect = true;
		knobBoject.CanDragMove = false;
		knobBoject.OnTouchBegin += OnHearthKnobTouchBegin;
		knobBoject.OnTouchEnd += OnHearthKnobTouchEnd;
		mFireTrans = GameObject.Find ("Fire").transform;

		mPlanePoint = WJUtils.FindGameObjectByNameInAllChildren (mFryer, "planePoint").transform.position;
		// The three points differ only along x and z, so the plane is horizontal at the height of
		// planePoint.
		mPlane = new Plane (mPlanePoint, mPlanePoint + Vector3.right, mPlanePoint + Vector3.forward);
	}

	protected void LateUpdate()
	{
		if (mIsFrying)
		{
			mFryCurTime += Time.deltaTime;

			// In the Raw stage with the default 12 s, this fires after 12 s of frying; the next
			// stage then lasts mFryNextNeedTime, 18 s at gear 2.
			if( mFryCurTime >= mFryNeedTime )
			{
				mFryCurTime = 0;
				mFryNeedTime = mFryNextNeedTime;

				if( mFoodState == FoodState.Raw )
				{
					ShowNextStep (false);

					mFoodState = FoodState.Cooked;
					// mFryNeedTime already holds the new stage length here, so at gear 2 the smoke
					// colour fades over 54 s.
					Holoville.HOTween.HOTween.To (mSmokeEffect, mFryNeedTime * 3, "startColor", new Color (0.4627451f, 0.4509804f, 0.45882353f));
				}
				else
				{
					mIsFrying = false;
					// After the second stage times out, the timer is restarted at 0.7 of the stage
					// time; FakeChangeState then advances it 15x faster, marks the food damaged
					// once it passes 0.71 and stops.
					mFryCurTime = mFryNextNeedTime * 0.7f;
					InvokeRepeating ("FakeChangeState", 2.0f, 0.01f);
				}
			}

			// Runs on every frying frame, after any stage switch, so the weights reflect the new
			// state in the same frame.
			SetFoodState ();
		}

		if (mIsButterExist)
		{
			Vector3 local = Vector3.zero;
			// Each frame shrinks every active butter and its trail widths by 0.3%; OnButterMoving
			// applies the same factor again while a butter is dragged.
			for(int i = 0; i<mButterNum; i++)
			{
				local = mButterList[i].transform.localScale;
				local *= 0.997f;
				mButterList[i].transform.localScale = local;
				mButterTrailList[i].startWidth *= 0.997f;
				mButterTrailList[i].endWidth *= 0.997f;
			}

			local = mButterScale.localScale;

			// Once the butter gauge falls to 0.32 this block stops running, so shrinking below
			// that point only happens through dragging.
			if(local.x <= 0.32f)
			{
				HideButterEffect();
				mIsButterExist = false;
			}

			// Bread start runs once; it also hooks up the fryer knob, so the fryer-knob handlers
			// and mFryerEntity are only in use after this.
			if(!mBreadStarted && local.x < 0.65f)
			{
				mBread.SetActive (true);
				Common.PlaySoundEffect ("P019:005");
				mIsFrying = true;
				mBreadStarted = true;

				InitFryerKnob ();

				Invoke("EnableEmission", 0.25f);
			}
		}
		else
		{
			// Reached only after the butter is gone; frying is switched on once the bread has
			// dropped to a height of 0.94 or below.
			if(!mFryStarted)
			{
				if(mBread.transform.position.y <= 0.94f)
				{
					mIsFrying = true;
					mFryStarted = true;
				}
			}
		}
	}

	protected void FakeChangeState()
	{
		// Called every 0.01 s, it advances the timer 15 times the frame delta; from 0.7 of the
		// stage time it stops at 0.71 and marks the food damaged.
		mFryCurTime += Time.deltaTime * 15;

		if (mFryCurTime >= mFryNeedTime * 0.71f)
		{
			DamageFood ();
			mFoodDamaged = true;
			CancelInvoke ("FakeChangeState");
		}
		
		SetFoodState();
	}

	protected void FakeChangeState2()
	{
		// Advances the timer ten times the frame delta per call until it reaches 1.5 times the
		// stage time, then fixes the state at OverCooked.
		mFryCurTime += Time.deltaTime * 10;

		if (mFryCurTime >= mFryNeedTime * 1.5f)
		{
			CancelInvoke ("FakeChangeState2");
			mFoodState = FoodState.OverCooked;
		}
		
		SetFoodState();
	}
	
	protected void InitFood()
	{
		int index = -1;
		
		string[] prefabNames = new string[]{"PR_streusel_slice_01", "PR_streusel_slice_02", 
			"PR_streusel_slice_03", "PR_streusel_slice_04", "PR_streusel_slice_05"};
		mFoodMaterial = new List<Material> ();
		
		// Stored bread values 1 to 5 select slices 01 to 05; a stored 0 gives -1 and a random
		// slice from 0 to 4 is used instead.
		index = (int)GetData ("P005_Bread_00") - 1;
		if (index == -1)
			index = Random.Range (0, 5);
		
		GameObject go = WJUtils.InstantiatePrefab ("Entity/Items/Prefab/" + prefabNames [index], mBread, true);
		go.transform.localScale = new Vector3 (0.85f, 0.85f, 0.85f);
		go.transform.localPosition = Vector3.forward * 0.03f;
		mFoodMaterial.Add (go.renderer.material);
		// The combined collider is made convex because Unity needs convex mesh colliders on a
		// non-kinematic rigidbody.
		CombineAllMeshCollider (mBread, true).convex = true;
		LBDragRigidBody dragRigidBody = mBread.AddComponent<LBDragRigidBody>();
		// A zero y component keeps drag movement to the horizontal plane.
		dragRigidBody.MoveScale = new Vector3 (0.35f, 0f, 0.35f);
		dragRigidBody.Drag = 13.0f;
		dragRigidBody.OnMoving += OnBreadMoving;
		mBreadRgb = dragRigidBody.GetComponent<Rigidbody> ();
		mBreadRgb.mass = 1.5f;
		mBreadRgb.drag = 2.0f;
		mBreadRgb.collisionDetectionMode = CollisionDetectionMode.Continuous;
		
		// The bread stays hidden until LateUpdate activates it when the butter gauge drops below
		// 0.65.
		mBread.SetActive (false);
	}

	protected void InitButterList()
	{
		Transform list = GameObject.Find ("butterList").transform;
		// The integer Random.Range excludes the upper bound, so 2 or 3 butter pieces are used,
		// taken from the first children of butterList.
		mButterNum = Random.Range(2, 4);
		mButterList = new List<GameObject> ();
		mButterTrailList = new List<TrailRenderer> ();
		mButterEffectList = new List<Transform> ();

		for(int i=0; i<mButterNum; i++)
		{
			Transform indexTrans = list.GetChild (i);
			indexTrans.gameObject.SetActive (true);
			DragObject dragObj = indexTrans.gameObject.AddComponent<DragObject>();
			dragObj.NoTouchEffect = true;
			dragObj.IsSmoothMove = true;
			dragObj.OnTouchBegin += OnButterTouchBegin;
			dragObj.OnMoveBegin += OnButterMoveBegin;
			dragObj.OnMoving += OnButterMoving;
			dragObj.OnTouchEnd += OnButterTouchEnd;
			mButterList.Add (indexTrans.gameObject);
			// The three lists are kept parallel by index: child 0 of each butter is its trail and
			// child 1 its effect.
			mButterTrailList.Add (indexTrans.GetChild (0).GetComponent<TrailRenderer>());
			mButterEffectList.Add (indexTrans.GetChild (1));
		}
	}
	
	protected void EnableEmission()
	{
		mOilEffect.enableEmission = true;
		mSmokeEffect.enableEmission = true;
		// The smoke grows from the 0.01 scale set in Initialize to full size over 7 s.
		HOTween.To (mSmokeEffect.transform, 7.0f, "localScale", Vector3.one);
	}
	
	protected void SetButterTrailActive(bool active)
	{
		for (int i=0; i<mButterTrailList.Count; i++) 
		{
			mButterTrailList[i].gameObject.SetActive(active);
		}
	}

	protected void SetFoodState()
	{
		float w1 = 0.0f, w2 = 0.0f, w3 = 0.0f;

		switch (mFoodState)
		{
		case FoodState.Raw:
			// Raw blends texture 1 into texture 2 linearly; at 6 s of 12, w1 and w2 are both 0.5.
			w2 = mFryCurTime / mFryNeedTime;
			w1 = 1.0f - w2;
			w3 = 0.0f;
			// If the new weight is lower than the last one, the previous pair is kept, so the
			// blend never goes back.
			if(w2 < mLastW2)
			{
				w2 = mLastW2;
				w1 = mLastW1;
			}
			break;
		case FoodState.Cooked:
			w3 = mFryCurTime / mFryNeedTime;
			// Dividing by 1.5 slows the change; at 9 s of 18, w3 is 0.333 and w2 0.667.
			w3 /= 1.5f;
			w2 = 1.0f - w3;
			w1 = 0.0f;
			if(w3 < mLastW3)
			{
				w3 = mLastW3;
				w2 = mLastW2;
			}

			// w3 reaches 0.43 when the timer hits 0.645 of the stage time, 11.61 s at 18 s, which
			// damages the food.
			if( w3 >= 0.43f )
			{
				DamageFood ();
				mFoodDamaged = true;
				CancelInvoke("FakeChangeState");
				// This runs on every frame while w3 stays at or above 0.43, so the repeating
				// invoke is registered only when it is not already running.
				if (!IsInvoking ("FakeChangeState2"))
					InvokeRepeating ("FakeChangeState2", 3.5f, 0.01f);
			}
			break;
		case FoodState.OverCooked:
			w1 = 0.0f;
			w2 = 0.0f;
			w3 = 1.0f;
			break;
		}
		// The last weights are stored inside the loop, so they only update when at least one food
		// material exists.
		for(int i =0; i<mFoodMaterial.Count; i++)
		{
			mFoodMaterial[i].SetFloat ("_TexWeight1", w1);
			mFoodMaterial[i].SetFloat ("_TexWeight2", w2);
			mFoodMaterial[i].SetFloat ("_TexWeight3", w3);
			mLastW1 = w1;
			mLastW2 = w2;
			mLastW3 = w3;
		}
	}

	protected void InitFryerKnob()
	{
		// Uses a DragObject already on the knob instead of adding one, so the knob object must
		// carry that component.
		DragObject knobBoject = mFryerKnob.GetComponent<DragObject> ();
		knobBoject.OnTouchBegin += OnFryerKnobTouchBegin;
		knobBoject.OnMoving += OnFryerKnobMoving;
		knobBoject.OnTouchEnd += OnFryerKnobTouchEnd;
		mFryerEntity = mFryer.AddComponent<Entity> ();
	}

	protected void HideButterEffect()
	{
		for (int i=0; i<mButterEffectList.Count; i++) 
		{
			// Each effect is child 1 of its butter, so its parent is the butter itself, scaled to
			// zero over 1.25 s.
			HOTween.To( mButterEffectList[i].parent, 1.25f,"localScale", Vector3.zero);
			mButterTrailList[i].startWidth = 0.0f;
			mButterTrailList[i].endWidth = 0.0f;
		}
	}

	protected void MaterialEffect()
	{
		Color temp = mFryerMaterial.GetColor ("_Color");
		temp.a += 0.01f;
		// When the step would reach full opacity the colour is left unchanged, so alpha settles
		// just under 1 after about 80 calls while the invoke keeps running.
		if (temp.a >= 1.0f) 
		{
			return;
		}
		mFryerMaterial.SetColor ("_Color", temp);
	}

	protected void InitOilTexture()
	{
		// The oil colour fades to opaque white over 12 s while the oil mesh grows from zero scale
		// over 6 s; only the scale tween's completion enables texture switching.
		TweenParms tween = new TweenParms ();
		tween.Prop ("color", new Color (1.0f, 1.0f, 1.0f, 1.0f));
		HOTween.To (mOilMaterial, 12.0f, tween);
		tween = new TweenParms ();
		tween.Prop ("localScale", Vector3.one);
		tween.OnComplete (delegate {
			mCanSwitch = true;
		});
		HOTween.To (mOilTrans.transform, 6.0f, tween);
	}

	protected void Update()
	{
		if(mCanSwitch)
		{
			ChangeOilTexture();
		}
	}

	protected void ChangeOilTexture()
	{
		// mUsedOil starts unset, so the first switch chooses mOil, after which the two textures
		// alternate every ExchangTime seconds.
		if (Time.time > mNextTime)
		{
			if(mUsedOil == mOil)
			{
				mOilMaterial.SetTexture("_MainTex", mOil2);
				mUsedOil = mOil2;
			}
			else
			{
				mOilMaterial.SetTexture("_MainTex", mOil);
				mUsedOil = mOil;
			}
			mNextTime = Time.time + ExchangTime;
		}
	}
	
	protected void PlayOilAndGasAudio(float volume)
	{
		// Adjusts the two looping sounds started in InitGame if they are still found.
		WJSound2D.PlayingEffectInfo info = Common.FindSound ("P019:002");
		if (info != null)
		{
			info.Source.volume = volume;
		}
		info = Common.FindSound ("P019:003");
		if (info != null)
		{
			info.Source.volume = volume;
		}
	}


	#region Event

	protected bool OnFryerKnobTouchBegin(DragObject sender)
	{
		mDirection = mDirections [Random.Range (0, 4)];
		SetButterTrailActive (false);
		mFryerEntity.PlayAnimation ("PR_fryer_02", 0.0f, 0.9f);
		// The force and torque are each applied twice with independent random values, giving a
		// larger and more varied first toss.
		mBreadRgb.AddForce (Vector3.up * Random.Range (0.5f, 0.74f));
		mBreadRgb.AddTorque (mDirection * Random.Range (0.75f, 1.35f));
		mBreadRgb.AddForce (Vector3.up * Random.Range (0.5f, 0.74f));
		mBreadRgb.AddTorque (mDirection * Random.Range (0.75f, 1.35f));
		return false;
	}

	protected bool OnFryerKnobMoving(DragObject sender, Vector2 delta)
	{
		if (!mFryerEntity.IsPlaying ("PR_fryer_02"))
		{
			mFryerEntity.PlayAnimation ("PR_fryer_02", 0.0f, 0.9f);
		}
		
		if (!Common.IsPlaySoundEffect ("P019:004"))
		{
			Common.PlaySoundEffect ("P019:004");
		}
		// Each drag update keeps pushing the bread with smaller random forces around the axis
		// chosen at touch begin.
		mBreadRgb.AddForce (Vector3.up * Random.Range (0.23f, 0.74f));
		mBreadRgb.AddTorque (mDirection * Random.Range (0.25f, 1.35f));
		return true;
	}

	protected bool OnFryerKnobTouchEnd(DragObject sender)
	{
		return false;
	}

	protected bool OnButterTouchBegin(DragObject sender)
	{
		sender.transform.GetChild (0).gameObject.SetActive (true);
		mLastDistance = 0f;
		return false;
	}

	protected bool OnButterMoveBegin(DragObject sender)
	{
		mButterLastPos = sender.transform.position;
		return false;
	}
	
	protected bool OnButterMoving(DragObject sender, Vector2 delta)
	{
		Ray ray = Camera.main.ScreenPointToRay (UICamera.currentTouch.pos);
		float dis = 0.0f, currLength = 0.0f;
		mPlane.Raycast (ray, out dis);
		Vector3 point = ray.GetPoint (dis);
		Vector3 scale = Vector3.zero;
		
		// The hit point lies on the plane through planePoint, so this distance is purely
		// horizontal.
		currLength = (mPlanePoint - point).magnitude;

		// Keeps the butter within 0.14 of planePoint in x and z; a point 0.28 away along x is
		// scaled by 0.5 and placed 0.14 away.
		if (currLength > 0.14f) 
		{
			point.x = (point.x - mPlanePoint.x) * 0.14f / currLength + mPlanePoint.x;
			point.z = (point.z - mPlanePoint.z) * 0.14f / currLength + mPlanePoint.z;
			sender.transform.position = point;
		}
		else
		{
			sender.transform.position = point;
		}
		
		for (int i=0; i<mButterNum; i++)
		{
			scale = mButterList[i].transform.localScale;
			scale *= 0.997f;
			mButterList[i].transform.localScale = scale;
			mButterTrailList[i].startWidth *= 0.997f;
			mButterTrailList[i].endWidth *= 0.997f;
		}
		
		scale = mButterScale.localScale;
		// 0.15 is below the 0.32 point where LateUpdate stops shrinking, so this can only be
		// reached through continued dragging.
		if (scale.x < 0.15f)
		{
			sender.RemoveEventFocus ();
		}
		return true;
	}

	protected bool OnButterTouchEnd (DragObject sender)
	{
		return true;
	}

	protected void OnBreadMoving(LBDragRigidBody sender)
	{
		if (!Common.IsPlaySoundEffect ("P019:004"))
		{
			// Limits the bread-sliding sound to one start per 0.5 s, and only when it isn't
			// already playing.
			if (Time.time > mNextPlayAudioTime)
			{
				Common.PlaySoundEffect ("P019:004");
				mNextPlayAudioTime = Time.time + 0.5f;
			}
		}
	}

	protected bool OnHearthKnobTouchBegin (DragObject sender)
	{
		HOTween.To (mHearthKnob.transform, 0.1f, "localScale", Vector3.one * 1.1f);
		
		if(mHearthGearAdd)
		{
			mHearthGear ++;

			if(mHearthGear == 2)
			{
				Common.PlaySoundEffect("P009:011");
			}
			else
			{
				Common.PlaySoundEffect("P009:012");
			}

			// The collider is disabled until the rotation tween finishes, so further taps on the
			// knob have no effect while it turns.
			sender.GetComponent<MeshCollider>().enabled = false;
			TweenParms tween = new TweenParms();
			// Gear 3 gives 0 degrees, gear 2 gives -90 and gear 1 gives -180.
			tween.Prop("localRotation", Quaternion.Euler(0, -90f * (3 - mHearthGear), 0));
			tween.OnComplete(delegate {
				if(mHearthGear == 3)
				{
					mHearthGearAdd = false;
				}
				// Gear 3 gives 12 s, gear 2 gives 18 s and gear 1 gives 24 s for the next fry
				// stage.
				mFryNextNeedTime = 18f * ( 1 + (2f - mHearthGear) / 3f);
				// Volume is 1 at gear 3, about 0.72 at gear 2 and about 0.43 at gear 1.
				PlayOilAndGasAudio(Mathf.Lerp(0.15f, 1, mHearthGear / 3.0f));
				sender.GetComponent<MeshCollider>().enabled = true;
			});
			HOTween.To(mHearthKnob.transform, 0.5f, tween);
			mFireTrans.localScale = Vector3.one * (mHearthGear / 3.0f);
		}
		else
		{
			// From gear 3 the knob steps down to 1 and then turns back up, so the gear cycles 2,
			// 3, 2, 1, 2 and so on.
			mHearthGear --;

			if(mHearthGear == 1)
			{
				Common.PlaySoundEffect("P009:011");
			}
			else
			{
				Common.PlaySoundEffect("P009:012");
			}

			sender.GetComponent<MeshCollider>().enabled = false;
			TweenParms tween = new TweenParms();
			tween.Prop("localRotation", Quaternion.Euler(0, -90f * (3 - mHearthGear), 0));
			tween.OnComplete(delegate {
				if(mHearthGear == 1)
				{
					mHearthGearAdd = true;
				}
				mFryNextNeedTime = 18 * ( 1 + (2 - mHearthGear) / 3.0f);
				PlayOilAndGasAudio(Mathf.Lerp(0.15f, 1, mHearthGear / 3.0f));
				sender.GetComponent<MeshCollider>().enabled = true;
			});
			HOTween.To(mHearthKnob.transform, 0.5f, tween);

			mFireTrans.localScale = Vector3.one * (mHearthGear / 3.0f);
			// At the lowest gear the fire is tweened from one third scale down to zero over 0.5 s.
			if (mHearthGear == 1)
			{
				HOTween.To(mFireTrans, 0.5f, "localScale", Vector3.zero);
			}
		}
		
		return true;
	}

	protected bool OnHearthKnobTouchEnd (DragObject sender)
	{
		HOTween.To (mHearthKnob.transform, 0.1f, "localScale", Vector3.one);
		return true;
	}
	#endregion


	#region 重载函数
	protected override void OnNotifyRecordGameData()
	{
		base.OnNotifyRecordGameData();

		// Damaged food is saved as OverCooked even if the shown state has not reached it yet.
		if (mFoodDamaged)
		{
			mFoodState = FoodState.OverCooked;
		}
		SetData("P019_State", (int)mFoodState);
	}

	protected override PageNumber GetPageNum()
	{ 
		return PageNumber.P019;
	}
	#endregion
}
