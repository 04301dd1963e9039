/*
 * Runs a cooking step in which one to three fruits on sticks are swirled in a pan of tinted liquid
 * until a coating shows, then each fruit is lifted away. InitGame calls Initialize. Initialize
 * reads the fruit count, the fruit and stick ids and the colour from stored game data, then spawns
 * and places the prefabs. Dragging the slot that sits in the pan moves it on a flat plane and
 * raises mWrapTime, which fades the wrap in. Past 15 the slot is tweened to its end slot, and the
 * next slot is lowered in or the next step is shown. mCurrFruitID, mWrapTime, bMoved and
 * bDragMoving carry state between the touch callbacks and the tween callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;

public class P010Scene : PCookRoom {

	public GameObject Art;
	public GameObject UIRoot;

	protected GameObject SaucePan;
	/// <summary>
	/// Three draggable slot objects; each fruit and its stick are parented to one slot, so tweening
	/// a slot moves both.
	/// </summary>
	protected List<GameObject> StickFruitPos = new List<GameObject>();
	protected List<GameObject> StickFruitEndPos = new List<GameObject>();
	protected List<GameObject> Fruits = new List<GameObject>();
	protected List<GameObject> Sticks = new List<GameObject>();
	protected List<GameObject> FruitWraps = new List<GameObject>();
	protected ParticleSystem mSmoke;

	protected GameObject Fluid;
	protected LBFluidWave mPanFluid;
	protected GameObject TopPos;
	protected GameObject StartPos;

	protected GameObject TmpWrap;
	protected GameObject TmpShadow;
	protected List<ParticleSystem> mOils = new List<ParticleSystem>();
	protected List<ParticleSystem> mSprayOils = new List<ParticleSystem>();
	protected GoodsProjector mSprayShadow;

	protected Vector2 mTouchPos = Vector2.zero;
	/// <summary>
	/// Set once a fruit has passed the threshold in a drag, so later move events in the same touch
	/// cannot start a second hand-off; it is cleared on the next touch begin.
	/// </summary>
	protected bool bMoved = false;
	/// <summary>
	/// One-based index of the touched slot; it selects entries in FruitWraps, mOils and mSprayOils.
	/// </summary>
	public int mCurrFruitID = 1;
	/// <summary>
	/// Stays false from touch begin until the first move event, so touch end can tell a tap from a
	/// drag.
	/// </summary>
	public bool bDragMoving = false;

	public int mFruitCount = 0;
	public List<int> mFruitID = new List<int>();
	public List<int> mStickID = new List<int>();

	/// <summary>
	/// Coating progress from 0 to past 15, where 15 maps to _Cutoff 1 and alpha 0.65.
	/// </summary>
	public float mWrapTime = 0f;

	public Color mColor = Color.red;
	protected List<LBDragRigidBody> mDragRgStickFruits = new List<LBDragRigidBody>();

	/// <summary>
	/// Horizontal plane through mCenterPoint, used to turn screen touches into pan positions.
	/// </summary>
	protected Plane mPlane;
	protected Vector3 mCenterPoint = Vector3.zero;
	/// <summary>
	/// Accumulated swirl angle that paces the stirring sound; it is not reset between fruits.
	/// </summary>
	private float deltaAngle;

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
        // Initialize runs only after the base setup has finished.
        base.InitGame();
        Initialize();
    }

	protected void Initialize()
	{
        // The order matters: the game data feeds every later step, the slots must exist before
        // GenerateStickFruits parents the fruits and sticks to them, and the wraps need Fruits to
        // exist already.
        InitGameData();
        InitPos();
		InitSaucePan();
        InitCandyFruits();
		InitSticks();
		InitFruitWraps();
		GenerateStickFruits();
		InitSmoke();
		InitWater();
	}

    protected void InitGameData()
	{
		mFruitCount = (int)GetData("P008_Count");

		for(int i =0;i<mFruitCount;i++)
		{
			// The keys carry a leading zero, so i = 0 reads "P008_Fruit_00" and "P008_Stick_00".
			mFruitID.Add((int)GetData("P008_Fruit_0"+i));
			mStickID.Add((int)GetData("P008_Stick_0"+i));
		}
		if(mFruitCount==0)        //为了保证不是从P08场景过来的也可以正常运行
		{
			// The integer Random.Range excludes its upper bound, so this picks 1, 2 or 3 fruits,
			// never more than the three slots.
			mFruitCount = UnityEngine.Random.Range(1, 4);

			// The indices are distinct values in 0..4, so adding 1 gives ids 1..5. Fruit ids and
			// stick ids are drawn separately, so they do not match each other.
			int[] arrayFruit = ArrayRandomNoRepeatElement(5, mFruitCount);
			for (int i = 0; i < arrayFruit.Length; i++)
				mFruitID.Add(arrayFruit[i]+1);

			int[] arrayStick = ArrayRandomNoRepeatElement(5, mFruitCount);
			for (int i = 0; i < arrayStick.Length; i++)
				mStickID.Add(arrayStick[i]+1);
		}

		Color32 _color = new Color32();
		_color.g = (byte)GetData("P009_Color_G");
		_color.b = (byte)GetData("P009_Color_B");
		_color.r = (byte)GetData("P009_Color_R");
		_color.a = (byte)GetData("P009_Color_A");
		mColor = _color;
		
	}

	protected void InitWater()
	{
		SaucePan = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_saucepan");
		Fluid = WJUtils.FindGameObjectByNameInAllChildren(Art,"SC_Items_23");
		// Tints the pan liquid with the colour read in InitGameData. Any collision with the liquid
		// starts the spray effect for the current slot.
		Fluid.GetComponent<Renderer>().material.color = mColor;
		Fluid.GetComponent<TriggerEvent>().OnEventCollisionEnter += OnFluidCollisionEnter;
	}
	
	protected LBFluidWave AddFluidWave(GameObject water)
	{
        // The component is seeded with ten waves at random local points within ±10.
        // WaitForSetShader and AddRandomWave read mPanFluid, so the returned component has to be
        // stored there before those invokes fire.
        LBFluidWave fluidWave = water.AddComponent<LBFluidWave>();
		fluidWave.PrecisionCircle = 8;
		fluidWave.Precision = 10;
		fluidWave.BaseHeight = 3f;
		fluidWave.MaxRange = 0.01f;

		for(int i =0;i<10;i++)
		{
			fluidWave.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-10f, 10f),UnityEngine.Random.Range(-10f, 10f)), 10f, 1f, 6f, 0.1f, -1f, 0.1f,5f);
		}
		fluidWave.Color = mColor;
		Invoke("WaitForSetShader",0.0001f);

		// A new batch of ten waves is added every 5 seconds, starting after the first 5 seconds.
		InvokeRepeating("AddRandomWave", 5f, 5f);

		return fluidWave;
	}

	protected void WaitForSetShader()
	{
		mPanFluid.gameObject.GetComponent<Renderer>().material.SetFloat ("_Smooth", 1f);
	}

	protected void AddRandomWave()
	{		
		for(int i =0;i<10;i++)	
		{		
			// The integer Random.Range(1, 7) gives a whole value from 1 to 6 for this parameter.
			mPanFluid.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-10f, 10f),UnityEngine.Random.Range(-10f, 10f)), 10f, 1f, UnityEngine.Random.Range(1, 7), 0.1f, -1f, 0.1f,5f);	
		}	
	}

	protected void InitSmoke()
	{
		mSmoke = WJUtils.FindGameObjectByNameInAllChildren(Art,"Smoke").GetComponent<ParticleSystem>();
		// The smoke is stopped until WaitForBubble raises its emission.
		mSmoke.Stop();
	}

	protected void InitPos()
	{
		GameObject _fruitPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"CandyFruitPos");
		GameObject _fruitEndPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"CandyFruitEndPos");

		// The scene always has exactly three slots and three end slots, named P01–P03, whatever
		// mFruitCount is. mOils, mSprayOils and StickFruitPos are indexed by mCurrFruitID-1.
		// Only slot 1 can be touched at first; each next slot is enabled once it is lowered into
		// the pan, so fruits are coated in slot order and empty slots are never touched.
		for(int i =1;i<=3;i++)
        {
			StickFruitPos.Add(WJUtils.FindGameObjectByNameInAllChildren(_fruitPos,"P0"+i));
			StickFruitPos[i-1].GetComponent<DragObject>().OnMoving += OnStickFruitMoving;
			StickFruitPos[i-1].GetComponent<DragObject>().OnTouchBegin += OnStickFruitTouchBegin;
			StickFruitPos[i-1].GetComponent<DragObject>().OnTouchEnd += OnStickFruitTouchEnd;
			StickFruitPos[i-1].GetComponent<DragObject>().OnClick += OnStickFruitClick;
			StickFruitPos[i-1].GetComponent<DragObject>().enabled = i==1;
			mOils.Add(StickFruitPos[i-1].transform.FindChild("Oil_01").gameObject.GetComponent<ParticleSystem>());
			mOils[i-1].Stop();
			mSprayOils.Add(StickFruitPos[i-1].transform.FindChild("Oil_04").gameObject.GetComponent<ParticleSystem>());
			mSprayOils[i-1].Stop();

			StickFruitEndPos.Add(WJUtils.FindGameObjectByNameInAllChildren(_fruitEndPos,"P0"+i));
        }

        // TopPos is the lift point on the way to the end slots. StartPos is where the next slot is
        // lowered into the pan.
        TopPos = WJUtils.FindGameObjectByNameInAllChildren(_fruitEndPos, "TopPos");
        StartPos = WJUtils.FindGameObjectByNameInAllChildren(_fruitPos, "StartPos");
		mCenterPoint = WJUtils.FindGameObjectByNameInAllChildren(_fruitPos,"CenterPoint").transform.position;
		// The three points all lie at the centre's height, so the plane is horizontal at that
		// height.
		mPlane = new Plane(mCenterPoint,mCenterPoint+Vector3.right,mCenterPoint+Vector3.forward);
	}
    protected void InitCandyFruits()
	{
        for (int i = 1; i <= mFruitCount; i++)
        {
            // Fruit id 3, for example, loads "PR_CandyFruit03" and is named "Fruit03".
            // GenerateStickFruits checks that name.
            Fruits.Add(NGUITools.AddChild(Art, Resources.Load("Entity/Items/Prefab/PR_CandyFruit0" + mFruitID[i - 1]) as GameObject));
			Fruits[i-1].transform.localScale = Vector3.one*0.8f;
            Fruits[i - 1].name = "Fruit0" + mFruitID[i - 1];
        }
        
	}

    protected void InitCakeFruits()
    {
        for (int i = 1; i <= mFruitCount; i++)
        {
            Fruits.Add(NGUITools.AddChild(Art, Resources.Load("Entity/Items/Prefab/PR_CakeFruit0" + mFruitID[i - 1]) as GameObject));
			
        }
		
    }
    protected void InitSticks()
	{
        for (int i = 1; i <= mFruitCount; i++)
        {
            Sticks.Add(NGUITools.AddChild(Art, Resources.Load("Entity/Items/Prefab/PR_stick0" + mStickID[i - 1]) as GameObject));
            // Sticks are named by their slot number, not by the stick id that picked the prefab.
            Sticks[i - 1].name = "Stick0" + i;
        }
        
	}

	protected void InitFruitWraps()
	{
		for(int i = 1;i<=mFruitCount;i++)
		{
			FruitWraps.Add(NGUITools.AddChild(Art,Resources.Load("Entity/Items/Prefab/PR_CandyFruit0"+mFruitID[i-1]+"_Wrap") as GameObject));
			// The wrap follows its fruit. This requires InitCandyFruits to have filled Fruits
			// first.
			FruitWraps[i-1].transform.parent = Fruits[i-1].transform;
			FruitWraps[i-1].transform.localPosition = Vector3.zero;
			FruitWraps[i-1].transform.localScale = Vector3.one;
			FruitWraps[i-1].GetComponent<Renderer>().material.color = new Color(mColor.r,mColor.g,mColor.b,1f);
			// The wrap starts at _Cutoff 1 with transparent white, so it is hidden. The drag then
			// sets _Cutoff to mWrapTime/15 and the alpha to mWrapTime/15*0.65; for example,
			// mWrapTime 7.5 gives 0.5 and 0.325.
			FruitWraps[i-1].GetComponent<Renderer>().material.SetFloat("_Cutoff",1);
			FruitWraps[i-1].GetComponent<Renderer>().material.color = new Color(1,1,1,0);
			FruitWraps[i-1].transform.localScale = Vector3.one*1.1f;
            FruitWraps[i - 1].AddComponent<MeshCollider>().convex = true;
            // MoveFruitStickToEndPos finds the wrap by this name.
            FruitWraps[i - 1].name = "Wrap";
		}

	}
	protected void InitSaucePan()
	{
		SaucePan = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_saucepan");
	}
    protected void GenerateStickFruits()
    {
        
        // The slot at index i is indexed directly, so mFruitCount must not exceed the three slots.
        for (int i = 0; i < mFruitCount; i++)
        {
            Sticks[i].transform.parent = StickFruitPos[i].transform;
            Sticks[i].transform.localPosition = new Vector3(0f, 0.1f, 0f);
            Sticks[i].transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            Fruits[i].transform.parent = StickFruitPos[i].transform;
            Fruits[i].transform.localPosition = new Vector3(0f, 0f, 0f);
            Fruits[i].transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			// Only the fruit with id 3 is turned 90° about x and offset, and its wrap is shifted
			// to match.
			if(Fruits[i].name=="Fruit03")
			{
				Debug.Log(Fruits[i].name);
				Fruits[i].transform.localEulerAngles = new Vector3(90, 0f, 0f);
				Fruits[i].transform.localPosition = new Vector3(0f, 0.06f, -0.06f);
				FruitWraps[i].transform.localPosition = new Vector3(0f, -0.0075f, 0f);

			}
        }
    }

	protected void OnFluidCollisionEnter (Collision col) {
		// Plays the spray effect of the slot chosen at the last touch begin.
		mSprayOils[mCurrFruitID -1].Play();
	}

    protected void WaitForBubble()
    {
        // The emission rises 0.1 per call and is clamped on the call after it goes past 10; for
        // example, 9.95 becomes 10.05, and the next call sets it to 10.
        if (mSmoke.emissionRate <= 10f)
        {
            mSmoke.emissionRate += 0.1f;
        }
        else
        {
            mSmoke.emissionRate = 10f;
        }
    }

	protected bool OnStickFruitTouchBegin(DragObject sender)
	{
		bMoved = false;
		// Slot names other than P01 to P03 leave mCurrFruitID unchanged.
		switch(sender.name)
		{
		case "P01":
			mCurrFruitID = 1;
			break;
		case "P02":
			mCurrFruitID = 2;
			break;
		case "P03":
			mCurrFruitID = 3;
			break;
		}
		bDragMoving = false;
		// Saved as the previous touch point for the first swirl-angle step in OnStickFruitMoving.
		mTouchPos = UICamera.currentTouch.pos;
		return false;
	}

	protected bool OnStickFruitClick(DragObject sender)
	{

		return false;
	}
	
	protected bool OnStickFruitTouchEnd(DragObject sender)
    {
		// A tap without a drag dips the slot to height 0.75 over 0.35 s. The same parms object
		// then gets a new target of 0.8 and a new callback, and is tweened again over 0.3 s.
		if(bDragMoving==false)
		{
			TweenParms parms = new TweenParms ();
			parms.Prop("position", new Vector3(sender.transform.position.x,0.75f,sender.transform.position.z));
			parms.OnComplete(()=>{
				parms.Prop("position", new Vector3(sender.transform.position.x,0.8f,sender.transform.position.z));
				parms.OnComplete(()=>{
					// A tap adds 0.2, twice a single move event. The check that finishes a fruit
					// only happens in OnStickFruitMoving.
					mWrapTime+=0.2f;
					FruitWraps[mCurrFruitID-1].GetComponent<Renderer>().material.SetFloat("_Cutoff",mWrapTime/15);
					HOTween.To(FruitWraps[mCurrFruitID-1].renderer.material, 0.015f, "color", new Color(mColor.r,mColor.g,mColor.b,(mWrapTime/15f*0.65f)));
				});
				
				HOTween.To(sender.transform,0.3f,parms);
			});
			HOTween.To(sender.transform,0.35f,parms);
		}
		bDragMoving = true;
		return true;
	}

	protected bool OnStickFruitMoving(DragObject sender, Vector2 delta)
	{
		Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
		float dist;

		// The point where the touch ray meets the pan plane becomes the target for the slot.
		mPlane.Raycast(ray,out dist);
		Vector3 endPos = ray.GetPoint(dist);
		Vector3 direction = Vector3.zero;

		dist = (mCenterPoint - endPos).magnitude;
		// Keeps the slot within 0.14 of the centre on the plane. For example, with the centre at x
		// = 0 and the hit at x = 0.28, dist is 0.28 and x becomes 0.28*0.14/0.28 = 0.14.
		if(dist>0.14f)
		{	
			endPos.x = (endPos.x-mCenterPoint.x)*0.14f/dist + mCenterPoint.x;
			endPos.z = (endPos.z-mCenterPoint.z)*0.14f/dist + mCenterPoint.z;
		}
		else
		{
		}



		// Killing the running tweens lets this 0.15 s move replace a dip from a tap or an earlier
		// move that is still in flight.
		HOTween.Kill(sender.transform);
		HOTween.To(sender.transform,0.15f,"position",(object)endPos);
		bDragMoving = true;

		Vector2 centerPos = new Vector2(Screen.width/2f,Screen.height/2f);
		Vector2 currentPos = UICamera.currentTouch.pos;

		// The slot turns about its local y by the negated angle between the previous and current
		// touch directions, both measured from the screen centre.
		float deltaValue = WJUtils.CalcIncludedAngle(mTouchPos-centerPos, currentPos-centerPos );

		sender.transform.localRotation*=Quaternion.Euler(0f,-deltaValue,0f);
		deltaAngle += deltaValue;
		// Once the angle adds up to 180° either way, the stirring sound plays if it is not already
		// playing, and the count starts again.
		if(Mathf.Abs(deltaAngle)>=180f)
		{
			if(!Common.IsPlaySoundEffect("P010:002"))
			{
				Common.PlaySoundEffect("P010:002");
			}
			deltaAngle = 0.0f;
		}
		mTouchPos = currentPos;

		// Each move event adds 0.1, so a fruit needs about 150 move events to pass 15.
		mWrapTime+=0.1f;
        FruitWraps[mCurrFruitID - 1].GetComponent<Renderer>().material.SetFloat("_Cutoff", mWrapTime / 15);
		HOTween.To(FruitWraps[mCurrFruitID-1].renderer.material, 0.0015f, "color", new Color(mColor.r,mColor.g,mColor.b,(mWrapTime/15f*0.65f)));
		
		if(mWrapTime > 15f && bMoved==false)
		{
			// Disabling the slot ends its dragging. mWrapTime stays above 15 until the tween
			// callback resets it, and bMoved stops a repeat in the meantime.
			sender.enabled = false;
			CancelInvoke("WaitForBubble");
			//将木棍沾好果汁的水果移到终点位置

			switch(mCurrFruitID)
			{
			case 1:
				// Fruit 1 hands over to the stick in slot 2 and fruit 2 to slot 3. The fruits are
				// finished in slot order, since only the slot in the pan can be touched;
				// mFruitCount only counts down and never picks the slot.
				MoveFruitStickToEndPos(StickFruitPos[0],StickFruitEndPos[0],()=>{
					mFruitCount--;
					if(mFruitCount>0){
						MoveFruitStickToStartPos(StickFruitPos[1],StickFruitEndPos[1]);
					}
					else{
						ShowNextStep(true);
					}
					mWrapTime = 0f;
					// Each case stops its own slot's drip; mCurrFruitID is not read when the tween
					// completes.
					mOils[0].Stop();
					Common.PlaySoundEffect("Common:009_1");
				});
				break;
			case 2:
				MoveFruitStickToEndPos(StickFruitPos[1],StickFruitEndPos[1],()=>{
					mFruitCount--;
					if(mFruitCount>0){
						MoveFruitStickToStartPos(StickFruitPos[2],StickFruitEndPos[2]);
					}
					else{
						ShowNextStep(false);
					}
					mWrapTime = 0f;
					mOils[1].Stop();
					Common.PlaySoundEffect("Common:009_1");
				});
				break;
			case 3:
				MoveFruitStickToEndPos(StickFruitPos[2],StickFruitEndPos[2],()=>{
					mFruitCount--;
					ShowNextStep(false);
					mWrapTime = 0f;
					mOils[2].Stop();
					Common.PlaySoundEffect("Common:009_1");
				});
				break;
			}

			bMoved = true;
		}

		return true;
	}

	protected void MoveFruitStickToStartPos(GameObject fruitStick,GameObject pos)
	{
		TweenParms parms = new TweenParms ();
		// The slot goes to StartPos over 0.6 s, then sinks 0.16 over 0.3 s. Only after that is its
		// DragObject enabled, so it cannot be touched while it is moving.
		parms.Prop("position", StartPos.transform.position);
		parms.Prop("rotation", StartPos.transform.rotation);
		parms.OnComplete(()=>{
			parms.Prop("position",StartPos.transform.position+new Vector3(0f,-0.16f,0f));
			parms.OnComplete(()=>{
				fruitStick.GetComponent<DragObject>().enabled = true;
			});
			HOTween.To(fruitStick.transform,0.3f,parms);
		});
		HOTween.To(fruitStick.transform,0.6f,parms);
	}

	protected void MoveFruitStickToEndPos(GameObject fruitStick,GameObject pos,TweenDelegate.TweenCallback call)
	{
		TmpWrap = WJUtils.FindGameObjectByNameInAllChildren(fruitStick,"Wrap");
		// TmpWrap is kept in a field because ShowSprayShadow reads it when it fires 0.5 s after
		// the lift.
		TmpShadow = WJUtils.InstantiatePrefab("Projectors/ShadowProjector",TmpWrap,true);
		mOils[mCurrFruitID-1].Play();
		// With its BoxCollider disabled, the finished slot no longer takes part in collisions.
		fruitStick.GetComponent<BoxCollider>().enabled = false;

		TweenParms parms = new TweenParms ();
		// The path runs to TopPos in 0.5 s and then to the end slot in 0.5 s, after which call
		// runs. The spray shadow appears about halfway along the second leg.
		parms.Prop("position", TopPos.transform.position);
		parms.Prop("rotation", TopPos.transform.rotation);
		parms.OnComplete(()=>{
			Invoke("ShowSprayShadow",0.5f);
			TweenParms parms_2 = new TweenParms ();
			parms_2.Prop("position",pos.transform.position);
			parms_2.Prop("rotation", pos.transform.rotation);
			parms_2.OnComplete(call);
			HOTween.To(fruitStick.transform,0.5f,parms_2);
		});
		HOTween.To(fruitStick.transform,0.5f,parms);
	}

	protected void ShowSprayShadow()
	{
		mSprayShadow = WJUtils.InstantiatePrefab("Projectors/SprayProjector",TmpWrap,true).GetComponent<GoodsProjector>();
		mSprayShadow.GetComponent<Projector>().material.color = mColor;
		// The projector grows from 0.3.
		mSprayShadow.ProjectorScale = 0.3f;
		InvokeRepeating("SpreadSprayShow",0f,0.01f);
	}

	protected void SpreadSprayShow()
	{
		// The scale grows 0.01 every 0.01 s while it is 0.45 or less, so it stops after about
		// sixteen steps, near 0.46.
		if(mSprayShadow.ProjectorScale <= 0.45f)
		{
			mSprayShadow.ProjectorScale += 0.01f;
		}
		else
		{
			CancelInvoke("SpreadSprayShow");
		}
	}

	/// <summary>
	/// 产生数组中不重复的随机数，存储在一个整型数组中返回
	/// 数组最小初值为0
	/// </summary>
	/// <param name="arrayCount">数组的长度</param>
	/// <param name="catchCount">想要随机产生的数字个数</param>
	/// <returns>返回一个int[]数组</returns>
	protected int[] ArrayRandomNoRepeatElement(int arrayCount, int catchCount)
	{
		//储存数字个数不能超过数组个数
		if (catchCount > arrayCount)
			return null;
		//储存结果数组
		int[] arrayResult = new int[catchCount];
		//辅助数组，长度等于arrayCount
		int[] arrayAssist = new int[arrayCount];
		//辅助数组赋值
		for (int i = 0; i < arrayCount; i++)
			arrayAssist[i] = i;
		//辅助变量
		int randomValue = 0;
		//尚未被选中的数字个数
		int remainingCount = arrayCount;
		// 辅助交换
		int temp = 0;
		//产生不重复的随机数
		for (int i = 0; i < catchCount; i++)
		{
			//产生一个随机数下标，下标不得小于0，不得大于等于remainingCount
			randomValue = UnityEngine.Random.Range(0, remainingCount);
			//储存随机数
			arrayResult[i] = arrayAssist[randomValue];
			//如果不是最后一个未选中的元素，则交换到末尾
			if (randomValue != (remainingCount - 1))
			{
				//赋值临时变量
				temp = arrayAssist[randomValue];
				//交换下标
				arrayAssist[randomValue] = arrayAssist[remainingCount - 1];
				//交换值
				arrayAssist[remainingCount - 1] = temp;
			}
			// Each pick is swapped past the shrinking range, so it cannot be drawn again. For
			// example, with 5 values, picking index 1 gives 1 and swaps it to the end, leaving
			// [0,4,2,3,1]; the next draw covers only indices 0 to 3.
			remainingCount--;
		}

		// A null result is only possible when catchCount is greater than arrayCount. InitGameData
		// asks for at most 3 of 5.
		return arrayResult;
	}

	protected override void OnNotifyRecordGameData() 
	{
		base.OnNotifyRecordGameData();
	}

	protected override PageNumber GetPageNum()
    {
        // Identifies this scene to the base class as page P010.
        return PageNumber. P010;
    }
}
