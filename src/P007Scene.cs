/*
 * Runs a drink-making scene in stages. The player drags a glass from a scrolling desk onto the
 * table, pours juice into it from one kettle per chosen fruit, pipes cream on top with a sauce
 * bottle, sprinkles candy and adds a fruit slice, then pushes in a straw. InitGame calls
 * Initialize, which reads the fruit choice, builds the desk items and kettles, and shows only the
 * glass desk. Each stage ends through ShowOperationCompletedBtn, whose callback hides one desk,
 * shows the next and moves the camera. GlassID is shared by nearly every later step as the index
 * GlassID-1 into the per-glass lists, and mEventMask is switched on while placement tweens run and
 * off in their completion callbacks. OnNotifyPushFinalGoods strips physics and events from the
 * finished glass and hands it to PushFinalGood.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

// 果汁对象P007场景
public class P007Scene : PCookRoom
{
	#region Maincontrols
	/// <summary>
	/// Root searched by name for scene objects in the Init methods; it is also passed as the parent
	/// argument to WJUtils.InstantiatePrefab for spawned cream, fruit and straws, and DisShowGlass
	/// moves a replaced glass back under it.
	/// </summary>
	public GameObject Art;
	public GameObject UIRoot;
	/// <summary>
	/// Target for the sauce bottle: OnSauceMoving starts piping once the free bottle's screen
	/// distance to this object drops under 200, and TriggerSauce moves the bottle to this position
	/// plus a per-glass height.
	/// </summary>
	public GameObject GlassCenter;
	#endregion
	
	#region Colliders
	/// <summary>
	/// Found in InitCollider. Right and Trigger start inactive and WaitForEnableCollider turns them
	/// on after the glass is confirmed; all three are deactivated when the pouring stage is
	/// completed.
	/// </summary>
	protected GameObject RightCollider;
	protected GameObject TriggerCollider;
	protected GameObject BottomCollider;
	#endregion
	
	#region Desks
	protected GameObject GlassDesk;
	protected GameObject CandyDesk;
	protected GameObject StrawDesk;
	protected GameObject SauceDesk;
	protected GameObject FruitDesk;
	
	/// <summary>
	/// Minimum seconds between two candy drops in OnCandyMoving; TriggerSauce also uses it as the
	/// length of the bottle's downward press.
	/// </summary>
	const float s_candy_cd = 0.2f;
	/// <summary>
	/// Cap on candy drops for one drink, checked against mCandyNum in both OnCandyMoving and
	/// TriggerCandy.
	/// </summary>
	const int s_max_candy_num = 100;
	#endregion
	
	#region Glass item
	protected List<GameObject> Glasses = new List<GameObject>();
	
	/// <summary>
	/// DragGlasses holds the hidden template for each glass type (Tag 1..5) that CloneGlasses
	/// copies. mDeskGlasses keeps the visible desk copy for each tag, and mSelectedGlasses logs
	/// every tag placed, duplicates included.
	/// </summary>
	protected List<GameObject> DragGlasses;
	protected List<DragObject> mDragGlasses = new List<DragObject>();
	protected List<int> mSelectedGlasses;
	protected GameObject[] mDeskGlasses;
	
	protected GameObject GlassPos;
	protected GameObject StrawTopPos;
	/// <summary>
	/// 1-based glass type, taken from the touched desk item's Tag in OnTouchGlassBegin; it must
	/// stay in 1..5 because later steps index lists with GlassID-1 and pick per-glass heights by
	/// it.
	/// </summary>
	public int GlassID = 1;
	
	/// <summary>
	/// PreGlass is the glass standing on the table. TmpGlass and TmpGlassShadow hold the newly
	/// placed glass until the placement tweens finish and promote it to PreGlass; TmpGlass then
	/// stays the working glass for cream, fruit, straw and the final push.
	/// </summary>
	protected GameObject PreGlass;
	protected GameObject TmpGlass;
	protected GameObject TmpCream;
	
	protected GameObject PreGlassShadow;
	protected GameObject TmpGlassShadow;
	
	/// <summary>
	/// Per-glass lists, filled in InitGlasses in the order PR_glass01..05: the liquid surface and
	/// splash particles here, and the fruit, cream and straw anchors in FruitPos, CreamPos and
	/// StrawPos.
	/// </summary>
	protected List<LBFluidWave> mGlassFluid = new List<LBFluidWave>();
	protected List<ParticleSystem> mGlassSprayWater = new List<ParticleSystem>();
	protected List<float> mGlassFluidHeight = new List<float>();
	/// <summary>
	/// Tag of the glass on the table. OnGlassMoving and OnTouchGlassEnd ignore the desk item with
	/// this tag, and OnTouchGlassEnd takes its first-placement branch only when the value is 0.
	/// </summary>
	public int PreGlassID = 1;
	
	protected GameObject PreStraw;
	protected GameObject TmpStraw;
	protected GameObject TmpStrawShadow;
	
	/// <summary>
	/// Fruit slice sitting on the glass. Placing a new slice makes DisShowPreFruit knock this one
	/// off with physics, and OnTableCollision removes it when it lands.
	/// </summary>
	protected GameObject PreFruit;
	protected GameObject TmpFruit;
	protected GameObject TmpFruitShadow;
	
	/// <summary>
	/// Screen position at touch start for the sauce and candy bottles; their Moving handlers
	/// measure the upward drag from it.
	/// </summary>
	protected Vector3 mLastTouchPos = Vector3.zero;
	#endregion
	
	#region Fruit item
	protected List<GameObject> Straw = new List<GameObject>();
	/// <summary>
	/// Distinct fruit ids, one kettle each, filled by InitGameData; WaitForSetColor maps each id to
	/// a juice colour.
	/// </summary>
	public List<int> mFruitID = new List<int>();
	
	protected List<GameObject> KettlesPos = new List<GameObject>();
	
	protected List<DragObject> mDragBottles = new List<DragObject>();
	protected List<DragObject> mDragStraws = new List<DragObject>();
	
	protected List<GameObject> FruitPos = new List<GameObject>();
	protected List<GameObject> CreamPos = new List<GameObject>();
	protected List<GameObject> StrawPos = new List<GameObject>();
	
	/// <summary>
	/// Index i of KettlesPos, mDragKettles, mFluidWave, mPourWater and mFluidHeight all describe
	/// kettle i+1; InitKettlesPos and InitKettles build them together.
	/// </summary>
	protected List<LBDragRigidBody> mDragKettles = new List<LBDragRigidBody>();
	protected List<LBFluidWave> mFluidWave = new List<LBFluidWave>();
	protected List<ParticleSystem> mPourWater = new List<ParticleSystem>();
	
	/// <summary>
	/// Remaining level per kettle, starting at 0.06. ControlPourFluid raises the glass only while
	/// the held kettle's value is above 0.
	/// </summary>
	protected List<float> mFluidHeight = new List<float>();

	protected GameObject mCandyGO;

	/// <summary>
	/// Thirteen hidden desk fruit templates, tagged 1..13, with their visible clones kept by tag in
	/// mDeskFruits.
	/// </summary>
	protected List<GameObject> DragFruits;
	protected List<int> mSelectedFruits;
	protected GameObject[] mDeskFruits;

	protected List<GameObject> DragStraws;
	protected List<int> mSelectedStraws;
	protected GameObject[] mDeskStraws;
	
	protected List<GameObject> DragCandyFruts;
	/// <summary>
	/// Touch start for glass, fruit and straw items. An upward drag of more than 50 pulls the item
	/// out of the scroll view, and a release more than 100 above the start places it.
	/// </summary>
	protected Vector2 mTouchPos = Vector2.zero;
	/// <summary>
	/// 1-based index of the kettle being held, recovered from the kettle's name in
	/// OnTouchKettleBegin.
	/// </summary>
	public int KettleID;
	/// <summary>
	/// Prefab number 1..5 for the fruit slice, derived from the touched desk fruit's Tag range.
	/// </summary>
	public int CakeFruitID;
	
	protected GameObject CurrKettle;
	protected Vector2 mSpeed = Vector2.zero;
	/// <summary>
	/// Number of kettles, fixed by InitGameData and lowered by one each time a kettle reports its
	/// pour complete.
	/// </summary>
	public int mFruitCount;
	
	public int mCurrFruitID;
	/// <summary>
	/// Last particle impact point on the liquid; ControlPourFluid places the overflow effect there.
	/// </summary>
	private Vector3 mSprayPos = Vector3.zero;
	
	/// <summary>
	/// Set when piping starts and never cleared here, so only the first sauce bottle that reaches
	/// the glass makes cream.
	/// </summary>
	protected bool bMovedCream = false;
	protected bool bSaucedCream = false;
	/// <summary>
	/// Sauce bottle last touched; OnCreamAnimationCompleted sends this bottle back to the desk.
	/// </summary>
	protected DragObject tmpPipDrag;
	#endregion
	
	#region Decorates
	public int StrawID;
	protected UIScrollView mScrollView;
	protected LBScratch mDecorateScratch;
	#endregion
	
	#region Camera Status
	protected GameObject CamPullJuicerPos;
	protected GameObject CamStartPos;
	protected GameObject CamStrawPos;
	
	protected GameObject KettleItem;
	protected GameObject KettlePosRoot;
	/// <summary>
	/// Local position the sauce bottle had under its desk parent when touched; it tweens back there
	/// after piping.
	/// </summary>
	public Vector3 SauceReturnPos;
	
	protected TriggerEvent mTableTrigger;
	
	/// <summary>
	/// Stage flags: bShowGlass blocks glass swaps once the glass is confirmed, while bShowSauce and
	/// bShowStraw make sure each completion button is offered only once.
	/// </summary>
	public bool bShowGlass;
	public bool bShowSauce;
	public bool bShowCandy;
	public bool bShowFruit;
	public bool bShowStraw;
	
	protected bool bMovedKettle = false;
	/// <summary>
	/// While true, OnTouchGlassEnd places no glass.
	/// </summary>
	public bool bMoving = false;
	
	/// <summary>
	/// Cleared on every kettle touch; the first particle hit afterwards blends that kettle's colour
	/// into the glass, once.
	/// </summary>
	protected bool bChangeColor = false;

	/// <summary>
	/// mLastAddWaveTime throttles surface waves to one per 0.06 s, mLastTime is the last candy
	/// drop, and mCandyNum counts the drops.
	/// </summary>
	protected float mLastAddWaveTime;
	protected float mLastTime;
	protected int mCandyNum;

	protected DragObject mOkBtn;
	
	/// <summary>
	/// Overflow particles shown at mSprayPos once the liquid passes the glass's maximum height.
	/// </summary>
	protected ParticleSystem mPourEffect;
	#endregion
	
	/// <summary>
	/// mKettleColor is the held kettle's juice colour, read on touch. mCurrGlassColor is the
	/// running mix shown in the glass.
	/// </summary>
	public Color mKettleColor;
	public Color mPreGlassColor;
	public Color mCurrGlassColor;

	public float mPullWaterTime = 0f;
	
	public int PreKettleID;
	
	#region Unity functions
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
		// Base setup must finish before Initialize looks up the desktop and scene objects.
		base.InitGame();

		Initialize();
	}
	#endregion
	
	#region My function
	
	/// <summary>
	/// Order matters here. InitGameData fixes mFruitCount before InitKettlesPos and InitKettles use
	/// it, InitDesk finds mScrollView before InitDecorates presses it, and InitPos supplies
	/// GlassPos and the camera anchors that the later stages tween to.
	/// </summary>
	protected void Initialize()
	{
		InitGameData();

		InitDesktopSwitchButton();

		InitDesk();
		InitDecorates();
		InitStraws();
		InitPos();
		InitKettlesPos();
		InitKettles();
		ShowDesktop();

		InitGlasses();
		
		InitCollider();
	}

	protected void InitCollider()
	{
		// Both the table and the object named SC_Items_17 send collisions to OnTableCollision, so
		// fallen fruit and glass contacts are handled on either surface.
		RightCollider = WJUtils.FindGameObjectByNameInAllChildren(Art,"RightCollider");
		TriggerCollider = WJUtils.FindGameObjectByNameInAllChildren(Art,"CylinderrTrigger");
		BottomCollider = WJUtils.FindGameObjectByNameInAllChildren(Art, "BottomCollider");
		
		TriggerCollider.SetActive(false);
		RightCollider.SetActive(false);
		
		mTableTrigger = WJUtils.FindGameObjectByNameInAllChildren(Art,"P003_Table").GetComponent<TriggerEvent>();
		mTableTrigger.OnEventCollisionEnter+=OnTableCollision;
		
		WJUtils.FindGameObjectByNameInAllChildren(Art, "SC_Items_17").GetComponent<TriggerEvent>().OnEventCollisionEnter+=OnTableCollision;
	}
	
	protected void InitGameData()
	{
		// 初始化选中的水果
		mFruitCount = (int)GetData("P005_Count");
		
		// Keys are built by appending the index, so index 2 reads P005_Fruit_02. Repeated ids are
		// skipped, and mFruitCount is then reset to the number of distinct ids.
		for(int i=0;i<mFruitCount;i++)
		{
			int id = (int)GetData("P005_Fruit_0"+i);
			
			if(!mFruitID.Contains(id))
			{
				mFruitID.Add(id);
			}
		}
		
		mFruitCount = mFruitID.Count;
		// With no stored choice, 1 to 3 kettles are picked (the int upper bound of Random.Range is
		// exclusive). ArrayRandomNoRepeatElement returns distinct values 0..4, which are shifted
		// to ids 1..5; for example {3,0} gives ids 4 and 1.
		if(mFruitCount == 0)
		{
			mFruitCount = Random.Range(1,4);
			
			int[] ids = ArrayRandomNoRepeatElement(5, mFruitCount);
			
			for(int i=0;i<ids.Length;i++)
			{
				mFruitID.Add(ids[i] + 1);
			}			
		}
	}
	
	protected void InitDesk()
	{
		mScrollView = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"ScrollView").GetComponent<UIScrollView>();
		
		// Only the glass desk stays visible; the sauce, fruit, candy and straw desks are shown
		// stage by stage.
		GlassDesk = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"glass");
		SauceDesk = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"sauce");
		FruitDesk = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"fruit");
		CandyDesk = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"candy");
		StrawDesk = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"straw");
		SauceDesk.SetActive(false);
		FruitDesk.SetActive(false);
		CandyDesk.SetActive(false);
		StrawDesk.SetActive(false);
	}
	
	protected void InitGlasses()
	{
		// Both the liquid and the glass body report particle hits to OnGlassFluidCollision. The
		// liquid starts at BaseHeight 0 with its renderer off, so it appears only once juice
		// arrives.
		for(int i=1;i<=5;i++)
		{
			Glasses.Add(WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_glass0"+i));
			mGlassFluid.Add(WJUtils.FindGameObjectByNameInAllChildren(Glasses[i-1].gameObject,"Liquid").GetComponent<LBFluidWave>());
			mGlassFluid[i-1].gameObject.GetComponent<ParticleCollision>().OnCollision+=OnGlassFluidCollision;
			
			Glasses[i-1].GetComponent<ParticleCollision>().OnCollision+=OnGlassFluidCollision;
			mGlassFluid[i-1].BaseHeight = 0f;
			mGlassFluid[i-1].GetComponent<MeshRenderer>().enabled = false;
			
			mGlassSprayWater.Add(WJUtils.FindGameObjectByNameInAllChildren(Glasses[i-1].gameObject,"Oil_04").GetComponent<ParticleSystem>());
			mGlassSprayWater[i-1].Stop();
			
			FruitPos.Add(Glasses[i-1].transform.FindChild("FruitPos").gameObject);

			CreamPos.Add(Glasses[i-1].transform.FindChild("CreamPos").gameObject);
			
			StrawPos.Add(Glasses[i-1].transform.FindChild("StrawPos").gameObject);
			
			mGlassFluid[i-1].MoveSpeed = 0.4f;
			mGlassFluid[i-1].MaxRange = 0.025f;
			mGlassFluid[i-1].Frequency = 4f;
			mGlassFluid[i-1].Duration = 0.03f;
			mGlassFluid[i-1].Damping = 2f;
			mGlassFluid[i-1].DestoryDamping = 0.003f;
			mGlassFluid[i-1].DestoryDelay = 6f;
		}
		
		// PreGlass starts as glass 1, matching PreGlassID's initial value of 1, so
		// MoveGlassToTable has a glass to freeze and slide away.
		PreGlass = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_glass01");
		
		mPourEffect = WJUtils.FindGameObjectByNameInAllChildren(Art, "Water_02").GetComponent<ParticleSystem>();
		mPourEffect.Stop();
		
		InitGlassObj();
	}
	
	protected void InitGlassObj()
	{
		DragGlasses = new List<GameObject>();
		DragObject glass;
		
		// Each template Glass01..05 gets a DragObject that cannot move until it is lifted, is
		// tagged 1..5 and hidden; CloneGlasses then puts one live copy of each on the desk.
		for(int i=1;i<=5;i++)
		{
			glass = GameObject.Find("Glass0"+i).AddComponent<DragObject>();
			glass.CanDragMove = false;
			glass.TouchEffectPositionBy = new Vector3(0,0,-250);
			glass.TouchEffectRotationBy = Vector3.zero;
			glass.TouchEffectScaleBy = Vector3.one*0.1f;
			glass.Tag = i;
			glass.IsSmoothMove = true;
			DragGlasses.Add(glass.gameObject);
			glass.gameObject.SetActive(false);
		}
		
		mSelectedGlasses = new List<int>();
		
		mDeskGlasses = new GameObject[5];
		for(int i=1;i<=5;i++)
		{
			glass = CloneGlasses(i).GetComponent<DragObject>();
			mDeskGlasses[i-1] = glass.gameObject;
		}
	}
	
	/// <summary>
	/// Copies the template whose Tag matches into the same parent and slot, starting at scale 0.01
	/// with a random z tilt, then springs it to full size and upright over 0.6 s with EaseOutBack.
	/// Touch handlers go on the copy only. Returns null when no template has the tag.
	/// </summary>
	protected GameObject CloneGlasses(int tag)
	{		
		GameObject go = null;
		
		for(int i=0;i<DragGlasses.Count;i++)
		{
			if(DragGlasses[i].GetComponent<DragObject>().Tag == tag)
			{
				go = Object.Instantiate(DragGlasses[i]) as GameObject;
				go.transform.parent = DragGlasses[i].transform.parent;
				go.transform.localPosition = DragGlasses[i].transform.localPosition;
				go.transform.localRotation = Quaternion.Euler(0,0,Random.Range(-180f,180f));
				go.transform.localScale = Vector3.one*0.01f;
				go.SetActive(true);
				
				DragObject drag = go.GetComponent<DragObject>();
				drag.OnTouchBegin+=OnTouchGlassBegin;
				drag.OnTouchEnd+=OnTouchGlassEnd;
				drag.OnMoving+=OnGlassMoving;
				
				TweenParms param = new TweenParms();
				param.Prop("localRotation",Vector3.zero);
				param.Prop("localScale",Vector3.one);
				param.Ease(EaseType.EaseOutBack);
				HOTween.To(go.transform, 0.6f, param);
				
				break;
			}
		}
		
		return go;
	}
	
	/// <summary>
	/// Candy bottles get Tag 1001..1005 and sauce bottles 2001..2005, so subtracting 1000 or 2000
	/// gives the item id 1..5 used for candy particles and cream prefabs.
	/// </summary>
	protected void InitDecorates()
	{
		mScrollView.Press(false);
		
		DragCandyFruts = new List<GameObject>();
		DragObject candy;
		for(int i=1;i<=5;i++)
		{
			candy = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"candy0"+i).AddComponent<DragObject>();
			candy.Tag = 1000 + i;
			InitCandyDragObject(candy);
			DragCandyFruts.Add(candy.gameObject);
			
			candy = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"sauce0"+i).AddComponent<DragObject>();
			candy.Tag = 2000 + i;
			InitSauceDragObject(candy);
		}
		
		InitFruitObj();
	}
	
	protected void InitFruitObj()
	{
		DragFruits = new List<GameObject>();
		DragObject fruit;
		
		// Thirteen desk fruits are set up the same way as the glasses, tagged 1..13, and each gets
		// one live clone.
		for(int i=1;i<=13;i++)
		{
			fruit = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"fruit0"+i).AddComponent<DragObject>();
			fruit.CanDragMove = false;
			fruit.TouchEffectPositionBy = new Vector3(0,0,-250);
			fruit.TouchEffectRotationBy = Vector3.zero;
			fruit.TouchEffectScaleBy = Vector3.one*0.1f;
			fruit.Tag = i;
			fruit.IsSmoothMove = true;
			DragFruits.Add(fruit.gameObject);
			fruit.gameObject.SetActive(false);
		}
		
		mSelectedFruits = new List<int>();
		
		mDeskFruits = new GameObject[13];
		for(int i=1;i<=13;i++)
		{
			fruit = CloneFruits(i).GetComponent<DragObject>();
			mDeskFruits[i-1] = fruit.gameObject;
		}
	}
	
	protected GameObject CloneFruits(int tag)
	{
		GameObject go = null;
		
		for(int i=0;i<DragFruits.Count;i++)
		{
			if(DragFruits[i].GetComponent<DragObject>().Tag == tag)
			{
				go = Object.Instantiate(DragFruits[i]) as GameObject;
				go.transform.parent = DragFruits[i].transform.parent;
				go.transform.localPosition = DragFruits[i].transform.localPosition;
				go.transform.localRotation = Quaternion.Euler(0,0,Random.Range(-180f,180f));
				go.transform.localScale = Vector3.one*0.01f;
				go.SetActive(true);
				
				DragObject drag = go.GetComponent<DragObject>();
				drag.OnTouchEnd+=OnCakeFruitTouchItemEnd;
				drag.OnTouchBegin+=OnCakeFruitTouchItemBegin;
				drag.OnMoving+=OnCakeFruitItemMoving;
				
				TweenParms param = new TweenParms();
				param.Prop("localRotation",Vector3.zero);
				param.Prop("localScale",Vector3.one);
				param.Ease(EaseType.EaseOutBack);
				HOTween.To(go.transform, 0.6f, param);
				
				break;
			}
		}
		
		return go;
	}
	
	protected void InitSauceDragObject(DragObject dragObject)
	{
		// TagGo remembers the bottle's original parent, so the TouchEnd handlers can return the
		// bottle there after a drag has moved it under the scroll view's parent.
		dragObject.TagGo = dragObject.transform.parent.gameObject;
		dragObject.IsSmoothMove = true;
		dragObject.CanDragMove = false;
		dragObject.TouchEffectPositionBy = new Vector3(0,0,-200);
		dragObject.TouchEffectRotationBy = new Vector3(0,0,0);
		dragObject.TouchEffectScaleBy = Vector3.one*0.06f;
		
		dragObject.OnTouchEnd+=OnSauceTouchEnd;
		dragObject.OnTouchBegin+=OnSauceTouchBegin;
		dragObject.OnMoving+=OnSauceMoving;
	}
	
	protected void InitCandyDragObject(DragObject dragObject)
	{
		dragObject.TagGo = dragObject.transform.parent.gameObject;
		dragObject.IsSmoothMove = true;
		dragObject.CanDragMove = false;
		dragObject.TouchEffectPositionBy = new Vector3(0,0,-200);
		dragObject.TouchEffectRotationBy = new Vector3(0,0,0);
		dragObject.TouchEffectScaleBy = Vector3.one*0.06f;
		
		dragObject.OnTouchEnd+=OnCandyTouchEnd;
		dragObject.OnTouchBegin+=OnCandyTouchBegin;
		dragObject.OnMoving+=OnCandyMoving;
	}
	
	protected void InitStraws()
	{
		InitStrawObj();
	}
	
	protected void InitStrawObj()
	{
		DragStraws = new List<GameObject>();
		DragObject straw;
		
		// Straws lift by (0,50,-10) on touch, while glasses and fruit push toward the camera by
		// 250.
		for(int i=1;i<=13;i++)
		{
			straw = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget,"straw0"+i).AddComponent<DragObject>();
			straw.CanDragMove = false;
			straw.TouchEffectPositionBy = new Vector3(0,50,-10);
			straw.TouchEffectRotationBy = Vector3.zero;
			straw.TouchEffectScaleBy = Vector3.one*0.1f;
			straw.Tag = i;
			straw.IsSmoothMove = true;
			DragStraws.Add(straw.gameObject);
			straw.gameObject.SetActive(false);
		}
		
		mSelectedStraws = new List<int>();
		
		mDeskStraws = new GameObject[13];
		for(int i=1;i<=13;i++)
		{
			straw = CloneStraws(i).GetComponent<DragObject>();
			mDeskStraws[i-1] = straw.gameObject;
		}
	}
	
	protected GameObject CloneStraws(int tag)
	{
		GameObject go = null;
		
		for(int i=0;i<DragStraws.Count;i++)
		{
			if(DragStraws[i].GetComponent<DragObject>().Tag == tag)
			{
				go = Object.Instantiate(DragStraws[i]) as GameObject;
				go.transform.parent = DragStraws[i].transform.parent;
				go.transform.localPosition = DragStraws[i].transform.localPosition;
				go.transform.localRotation = Quaternion.Euler(0,0,Random.Range(-180f,180f));
				go.transform.localScale = Vector3.one*0.01f;
				go.SetActive(true);
				
				DragObject drag = go.GetComponent<DragObject>();
				drag.OnTouchEnd+=OnTouchStrawEnd;
				drag.OnTouchBegin+=OnTouchStrawBegin;
				drag.OnMoving+=OnStrawMoving;
				
				TweenParms param = new TweenParms();
				param.Prop("localRotation",Vector3.zero);
				param.Prop("localScale",Vector3.one);
				param.Ease(EaseType.EaseOutBack);
				HOTween.To(go.transform, 0.6f, param);
				
				break;
			}
		}
		
		return go;
	}
	
	protected void InitKettlesPos()
	{
		// Anchors P01, P02, ... under KettlePos, one per kettle; at least mFruitCount of them must
		// exist.
		KettlePosRoot = WJUtils.FindGameObjectByNameInAllChildren(Art,"KettlePos");
		for(int i=1;i<=mFruitCount;i++)
		{
			KettlesPos.Add(WJUtils.FindGameObjectByNameInAllChildren(KettlePosRoot,"P0"+i));
		}
	}
	
	protected void InitKettles()
	{
		KettleItem = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_kettle");
		// Each kettle is a copy of PR_kettle added under its anchor and renamed PR_kettle_0N so
		// OnTouchKettleBegin can recover N. Each gets touch handlers, a pour-complete hook, its
		// liquid surface and pour particles, and a shadow projector.
		for(int i=1;i<=mFruitCount;i++)
		{
			mFluidHeight.Add(0.06f);
			
			mDragKettles.Add(NGUITools.AddChild(KettlesPos[i-1], KettleItem).GetComponent<LBDragRigidBody>());
			mDragKettles[i-1].gameObject.SetActive(true);
			
			mDragKettles[i-1].name = "PR_kettle_0"+i;
			mDragKettles[i-1].transform.localPosition = Vector3.zero;
			
			mDragKettles[i-1].OnTouchBegin+=OnTouchKettleBegin;
			mDragKettles[i-1].OnTouchEnd+=OnTouchKettleEnd;
			mDragKettles[i-1].OnMoving+=OnKettleMoving;
			mDragKettles[i-1].GetComponent<PourLeftWaterController>().OnObjectPourCompleted+=OnKettleCompleted;
			
			mFluidWave.Add(WJUtils.FindGameObjectByNameInAllChildren(mDragKettles[i-1].gameObject,"Liquid").GetComponent<LBFluidWave>());
			mPourWater.Add(mDragKettles[i-1].transform.FindChild("Water_01").GetComponent<ParticleSystem>());
			mPourWater[i-1].Stop();
			
			WJUtils.InstantiatePrefab("Projectors/ShadowProjector",mDragKettles[i-1].gameObject,true);
		}
		
		// Colours are applied on a near-zero Invoke delay in WaitForSetColor, not in this loop.
		base.Invoke("WaitForSetColor",0.0001f);
	}
	
	protected void WaitForSetColor()
	{
		// Switches each kettle's liquid to the water shader and clears its glow alpha, then
		// colours the liquid and its pour particles by fruit id; an id outside 1..5 leaves the
		// kettle's colour unchanged.
		for(int i=0;i<mFruitCount;i++)
		{
			WJUtils.SetShader(mFluidWave[i].gameObject,Shader.Find("LBShader/Water Face"));
			mFluidWave[i].GetComponent<Renderer>().material.SetColor("_GlowColor",new Color32(255,255,255,0));
			
			switch(mFruitID[i])
			{
			case 1:
				SetKettleColor(i,new Color32(239,101,110,255));
				break;
			case 2:
				SetKettleColor(i,new Color32(195,230,75,255));
				break;
			case 3:
				SetKettleColor(i,new Color32(249,209,65,255));
				break;
			case 4:
				SetKettleColor(i,new Color32(235,226,68,255));
				break;
			case 5:
				SetKettleColor(i,new Color32(222,108,109,255));
				break;
			}
		}
	}
	
	protected void SetKettleColor(int index,Color color)
	{
		// Keeps the liquid surface and the pour stream of one kettle the same colour;
		// OnTouchKettleBegin later reads this material colour back.
		mFluidWave[index].GetComponent<Renderer>().material.color = color;
		mPourWater[index].startColor = color;
	}
	
	protected void InitPos()
	{
		GlassPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"GlassPos");
		
		StrawTopPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"StrawTopPos");
		
		CamPullJuicerPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"CamPullJuicerPos");
		CamStartPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"CamStartPos");
		CamStrawPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"CamStrawPos");
	}
	
	protected bool OnSauceTouchBegin(DragObject sender)
	{
		// Records where the drag started and which bottle is in use, so piping and its return can
		// find both later.
		mLastTouchPos = UICamera.currentTouch.pos;
		SauceReturnPos = sender.transform.localPosition;
		tmpPipDrag = sender;
		
		Common.PlaySoundEffect("Common:013");
		return false;
	}

	protected bool OnSauceMoving(DragObject sender, Vector2 delta)
	{
		// This handler has two phases. While the bottle still sits in the scroll view, an upward
		// drag of more than 50 lifts it out; once it is free (CanDragMove), the handler only
		// watches its distance to GlassCenter to start piping once.
		if(sender.CanDragMove)
		{
			if(WJUtils.QueryDistanceInScreen(sender.gameObject, GlassCenter) < 200 && !bMovedCream)
			{
				TriggerSauce(sender.Tag - 2000, sender);
				bMovedCream = true;
			}
			return false;
		}

		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mLastTouchPos.y)>50)
		{
			mLastTime = Time.time;

			sender.transform.parent = mScrollView.transform.parent;

			sender.CanDragMove = true;

			sender.GetComponent<UIDragScrollView>().enabled = false;
			// The scroll view is released and the bottle's UIDragScrollView disabled, so from here
			// the finger moves the bottle instead of scrolling the desk.
			mScrollView.Press(false);
			
			HOTween.To(sender.transform, 0.3f, "localRotation",new Vector3(-30,0,-30));

			// The touch point is given the bottle's current depth, turned into a world point by
			// the UI camera, then into the new parent's local space, so the bottle jumps under the
			// finger without changing depth.
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z = sender.transform.position.z;
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
			return true;
		}

		return false;
	}

	protected bool OnSauceTouchEnd(DragObject sender)
	{
		// Puts the bottle back under its desk parent with scrolling restored.
		sender.CanDragMove = false;

		sender.GetComponent<UIDragScrollView>().enabled = true;
		
		sender.transform.parent = sender.TagGo.transform;

		return false;
	}

	
	protected bool OnCandyTouchBegin(DragObject sender)
	{
		mLastTouchPos = UICamera.currentTouch.pos;
		
		Common.PlaySoundEffect("Common:013");
		
		// The bottle's shadow hides while it is held and comes back in OnCandyTouchEnd.
		WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject,"shadow").SetActive(false);
		
		return false;
	}
	
	protected bool OnCandyMoving(DragObject sender, Vector2 delta)
	{
		// Once lifted, shaking the bottle drops candy; before that, the same upward-drag test as
		// the sauce bottle lifts it out of the scroll view.
		if(sender.CanDragMove)
		{
			// Candy is dropped at most once every s_candy_cd seconds, and only while the drag
			// speed is above 20. TriggerCandy counts each drop toward the cap.
			if(Time.time - mLastTime > s_candy_cd && delta.magnitude > 20 && mCandyNum <= s_max_candy_num)
			{
				mLastTime = Time.time;
				
				TriggerCandy(sender.gameObject, sender.Tag - 1000);
				
				Common.PlaySoundEffect("P007:015");
				
				// The first successful drop offers the completion button once. Pressing it hides
				// the desktop and runs WaitForShowUI, after a 0.3 s delay when the desktop was not
				// open.
				if(bShowStraw==false)
				{
					ShowOperationCompletedBtn(delegate
					{
						if(mdtIsOpend)
						{
							HideDesktop(true, delegate {
								WaitForShowUI();
							});
						}
						else
						{
							HideDesktop(true, delegate {
								base.Invoke("WaitForShowUI",0.3f);
							});
						}
					}	);
					
					bShowStraw = true;
				}
			}
			
			// Once the cap is reached, this sound restarts on further moving events whenever it is
			// not already playing.
			if(mCandyNum >= s_max_candy_num && !(Common.IsPlaySoundEffect("Common:019")))
			{
				Common.PlaySoundEffect("Common:019");
			}

			return false;
		}

		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mLastTouchPos.y)>50)
		{
			mLastTime = Time.time;
			
			sender.transform.parent = mScrollView.transform.parent;
			
			sender.CanDragMove = true;
			
			sender.GetComponent<UIDragScrollView>().enabled = false;
			mScrollView.Press(false);
			
			// Tilts the bottle to (-30,0,160) over 0.3 s.
			HOTween.To(sender.transform, 0.3f, "localRotation",new Vector3(-30,0,160));
			
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z = sender.transform.position.z;
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
			return true;
		}
		return false;
	}
	
	protected void WaitForShowUI()
	{
		// Opens the straw stage. It shows only the straw desk, narrows the scroll background to
		// 1024 and recentres it, and turns the glass collider on and the cream and liquid
		// colliders off; input stays blocked until the camera reaches CamStrawPos and the desktop
		// is shown.
		CandyDesk.SetActive(false);
		FruitDesk.SetActive(false);
		StrawDesk.SetActive(true);
		
		mScrollView.transform.FindChild("quad").GetComponent<UISprite>().width = 1024;
		mScrollView.transform.FindChild("quad").transform.localPosition = new Vector3(0,0,0);
		
		WJNGUITools.ScrollViewAutoScroll(mScrollView,5,0);
		
		TmpGlass.GetComponent<MeshCollider>().enabled = true;
		TmpCream.GetComponent<MeshCollider>().enabled = false;
		mGlassFluid[GlassID-1].GetComponent<BoxCollider>().enabled = false;
		
		mEventMask.gameObject.SetActive(true);
		
		MoveCameraToStrawPos(delegate {
			InitDesktopSwitchButton();
			mCameraRotateX = 5;
			ShowDesktop(delegate {
				mEventMask.gameObject.SetActive(false);
			});
		});
	}
	
	protected bool OnCandyTouchEnd(DragObject sender)
	{
		sender.CanDragMove = false;

		sender.GetComponent<UIDragScrollView>().enabled = true;
		
		sender.transform.parent = sender.TagGo.transform;
		
		WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject,"shadow").SetActive(true);

		return false;
	}
	
	protected void TriggerCandy(GameObject bottle, int id)
	{
		// Each drop adds one to mCandyNum and spawns a CandyParticle at the bottle's projected
		// point, with up to 0.08 of random offset along z.
		if(mCandyNum < s_max_candy_num)
		{
			mCandyNum++;
			
			CandyParticle.Generate(id, "SoftCakeMask", false).transform.position = CalcBottlePoint3DPos(bottle) + new Vector3(0, 0, Random.Range(-0.08f, 0.08f));
		}
	}
	
	protected void TriggerSauce(int id, DragObject sender)
	{
		// Disabling the DragObject stops further touches on this bottle until
		// OnCreamAnimationCompleted enables it again.
		sender.enabled = false;
		
		SetSceneTouchEnable(false);
		
		float posY = 0f;
		
		// Per-glass height above GlassCenter where the bottle stops; for example glass 4 stops 0.4
		// above it, and an unknown GlassID stops at the centre.
		switch(GlassID)
		{
		case 1:
			posY = 0.3f;
			break;
		case 2:
			posY = 0.05f;
			break;
		case 3:
			posY = 0.31f;
			break;
		case 4:
			posY = 0.4f;
			break;
		case 5:
			posY = 0.25f;
			break;
		}
		
		TweenParms param = new TweenParms();
		param.Prop("position",GlassCenter.transform.position + new Vector3(0, posY, 0));
		// After arrival, the bottle bobs down 0.15 and back three times, the piping animation
		// plays, and the cream grows at CreamPos from scale 0.01 to a per-glass size over 1 s.
		param.OnComplete(delegate
		{
			// Both legs read sender.transform.position once, when the sequence is built, so each
			// bob returns to the arrival point.
			Sequence doTween = new Sequence();
			doTween.Append(HOTween.To(sender.transform, s_candy_cd,
			                    new TweenParms().Prop("position",
				                     sender.transform.position + new Vector3(0, -0.15f, 0))));
			doTween.Append(HOTween.To(sender.transform, 0.25f,
			                    new TweenParms().Prop("position",
				                     sender.transform.position)));
			doTween.loops = 3;
			doTween.Play();
			
			Entity entity = WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject,"PR_piping").GetComponent<Entity>();
			entity.PlayAnimation("PR_piping01_1",WrapMode.Once,0.1f,0.9f);
			
			// The handler is added on every call, so each new piping animation adds another
			// subscription on the same entity.
			entity.OnAnimationCompletedWithName+=OnCreamAnimationCompleted;
			
			Common.PlaySoundEffect("P007:016");
			base.Invoke("WaitForPlayCreamSound",0.8f);
			
			// The sauce id picks the cream prefab; sauce 3, for example, loads PR_Cream03.
			TmpCream = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_Cream0"+id, Art, true);
			TmpCream.name = "TmpCream";
			TmpCream.transform.position = CreamPos[GlassID-1].transform.position;
			TmpCream.transform.localScale = Vector3.one*0.01f;
			
			Vector3 to = Vector3.one;
			
			switch(GlassID)
			{
			case 1:
				to = new Vector3(1.6f, 1.3f, 1.6f);
				break;
			case 2:
				to = new Vector3(1.66f, 1.33f, 1.66f);
				break;
			case 3:
				to = new Vector3(1.8f, 1.36f, 1.8f);
				break;
			case 4:
				to = new Vector3(1.8f, 1.3f, 1.8f);
				break;
			case 5:
				to = new Vector3(1.7f, 1.3f, 1.7f);
				break;
			}
			
			TweenParms param1 = new TweenParms();
			param1.Prop("localScale",to);
			param1.OnComplete(delegate {
			});
			
			HOTween.To(TmpCream.transform, 1f, param1);
		});
		HOTween.To(sender.gameObject.transform, 0.5f, param);
	}
	
	protected void WaitForPlayCreamSound()
	{
		Common.PlaySoundEffect("P007:016");
	}
	
	protected void OnCreamAnimationCompleted(string name, Entity entity)
	{
		// The cream becomes a convex trigger so OnCreamTriggerEnter can catch falling candy. The
		// bottle returns to SauceDesk over 1 s after a 0.5 s delay, then the cream is parented to
		// the glass and the candy and fruit stage opens.
		if(name == "PR_piping01_1")
		{
			TmpCream.AddComponent<MeshCollider>().convex = true;
			TmpCream.collider.GetComponent<MeshCollider>().isTrigger = true;
			TmpCream.AddComponent<TriggerEvent>().OnEventTriggerEnter+=OnCreamTriggerEnter;
			tmpPipDrag.transform.parent = SauceDesk.transform;
			
			TweenParms param = new TweenParms();
			param.Delay(0.5f);
			param.Prop("localPosition", SauceReturnPos);
			param.Prop("localRotation",Vector3.zero);
			param.OnComplete(delegate
			                 {
				tmpPipDrag.enabled = true;
				TmpCream.transform.parent = Glasses[GlassID-1].transform;
				
				if(mdtIsOpend)
				{
					HideDesktop(true, delegate {
						WaitForShowCreamUI();
					});
				}
				else
				{
					HideDesktop(true, delegate {
						base.Invoke("WaitForShowCreamUI",0.3f);
					});
				}
			});
			
			HOTween.To(tmpPipDrag.transform, 1f, param);
		}
	}
	
	private void OnAutoScroll()
	{
		WJNGUITools.ScrollViewAutoScroll(mScrollView,6,0);
	}
	
	protected void WaitForShowCreamUI()
	{
		// Widens the scroll background to 2000, shifts it 512 right and scrolls back by the
		// content width, then swaps the sauce desk for the candy and fruit desks and moves the
		// camera.
		mScrollView.transform.FindChild("quad").GetComponent<UISprite>().width = 2000;
		mScrollView.transform.FindChild("quad").transform.localPosition = new Vector3(512,0,0);
		mScrollView.MoveRelative(new Vector3(-mScrollView.bounds.size.x,0,0));
		
		SauceDesk.SetActive(false);
		CandyDesk.SetActive(true);
		FruitDesk.SetActive(true);
		
		MoveCameraToCandyFruitPos();
	}
	
	protected void MoveCameraToCandyFruitPos()
	{
		// Moves the camera to a fixed candy and fruit view. When the desktop is shown it
		// auto-scrolls, and 1.5 s later WaitForEnable turns the event mask off.
		TweenParms param = new TweenParms();
		param.Prop("position", new Vector3(0.712f,0.96f,-0.7f));
		param.Prop("rotation", Vector3.one*1.5f);
		param.OnComplete(delegate
		                 {
			InitDesktopSwitchButton();
			ShowDesktop(delegate {
				OnAutoScroll();
				base.Invoke("WaitForEnable",1.5f);
			});
		});
		
		HOTween.To(Camera.main.transform, 0.5f, param);
	}
	
	protected void WaitForEnable()
	{
		mEventMask.gameObject.SetActive(false);
	}
	
	protected void SauceReturnToStartPos()
	{
		// Tweens the cream to the current glass's CreamPos over 1.2 s.
		TweenParms param = new TweenParms();
		param.Prop("position",CreamPos[GlassID-1].transform.position);
		param.Prop("rotation",Vector3.one*1.5f);
		param.OnComplete(delegate {
			
		});
		
		HOTween.To(TmpCream.transform, 1.2f, param);
	}
	
	protected void OnGlassTriggerEnter(Collision col)
	{
	}
	
	protected void OnCreamTriggerEnter(Collider col)
	{
		// Candy that falls into the cream is renamed Candy and parented to it. Its drag, physics,
		// collider and particle components are destroyed, so it stays put and no longer matches
		// the PR_candy test.
		if(col.collider.name.StartsWith("PR_candy"))
		{
			col.transform.parent = TmpCream.transform;
			col.name = "Candy";
			
			Object.Destroy(col.GetComponent<LBDragRigidBody>());
			Object.Destroy(col.GetComponent<Rigidbody>());
			Object.Destroy(col.GetComponent<MeshCollider>());
			Object.Destroy(col.GetComponent<CandyParticle>());
		}
	}
	
	protected Vector3 CalcBottlePoint3DPos(GameObject bottle)
	{
		// Projects the bottle's "point" child through the UI camera to screen space and back out
		// through the main camera at depth 0.5, so candy appears in the 3D scene where the 2D
		// bottle is drawn.
		GameObject point = WJUtils.FindGameObjectByName(bottle, "point");
		
		Vector3 temp = UICamera.mainCamera.WorldToScreenPoint(point.transform.position);
		
		temp.z = 0.5f;
		
		temp = Camera.main.ScreenToWorldPoint(temp); 

		return temp;
	}
	
	protected bool OnCakeFruitTouchItemBegin(DragObject sender)
	{
		mTouchPos = UICamera.currentTouch.pos;
		
		// Tag ranges map the 13 desk fruits onto 5 prefabs: 1-2 give 1, 3-5 give 2, 6-7 give 3,
		// 8-10 give 4 and 11-13 give 5. For example, tag 9 loads PR_CakeFruit04.
		if(sender.Tag>=1 && sender.Tag<=2)
		{
			CakeFruitID = 1;
		}
		
		if(sender.Tag>=3 && sender.Tag<=5)
		{
			CakeFruitID = 2;
		}
		
		if(sender.Tag>=6 && sender.Tag<=7)
		{
			CakeFruitID = 3;
		}
		
		if(sender.Tag>=8 && sender.Tag<=10)
		{
			CakeFruitID = 4;
		}
		
		if(sender.Tag>=11 && sender.Tag<=13)
		{
			CakeFruitID = 5;
		}
		
		Common.PlaySoundEffect("Common:013");
		
		return false;
	}
	
	protected bool OnCakeFruitTouchItemEnd(DragObject sender)
	{
		// A release more than 100 above the touch start places a slice; it uses the same mTouchPos
		// as the 50 threshold for lifting.
		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mTouchPos.y)>100)
		{
			Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
			pos.z = 0.5f;
			pos = Camera.main.ScreenToWorldPoint(pos);

			TmpFruit = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_CakeFruit0"+CakeFruitID,Art,true);
			HOTween.To(TmpGlass.renderer.material,0.1f,"color",new Color(1f,1f,1f,1f));
			TmpFruit.transform.parent = GlassPos.transform;
			TmpFruit.transform.position = pos + new Vector3(0f,0f,-0.1f);
			TmpFruit.transform.localScale = Vector3.one*0.5f;
			TmpFruit.transform.rotation = sender.transform.rotation;
			
			MoveFruitToGlass();
			
			if(bShowStraw==false)
			{
				ShowOperationCompletedBtn(delegate
				{
					if(mdtIsOpend)
					{
						HideDesktop(true, delegate {
							WaitForShowUI();
						});
					}
					else
					{
						HideDesktop(true, delegate {
							base.Invoke("WaitForShowUI",0.3f);
						});
					}
				});
				
				bShowStraw = true;
			}

			// The used desk item is replaced by a fresh clone in the same slot and destroyed, so
			// the desk never runs out; mSelectedFruits logs the tag.
			mDeskFruits[sender.Tag-1] = CloneFruits(sender.Tag);
			mSelectedFruits.Add(sender.Tag);
			Object.Destroy(sender.gameObject);
			
			return true;
		}
		else
		{
			// On a short drag, the lifted item goes back under FruitDesk and regains
			// UIDragScrollView, so it scrolls with the desk again.
			if(sender.CanDragMove)
			{
				sender.transform.parent = FruitDesk.transform;
				
				sender.gameObject.AddComponent<UIDragScrollView>();
				
				sender.CanDragMove = false;
			}
		}
		return false;
	}
	
	protected bool OnCakeFruitItemMoving(DragObject sender, Vector2 delta)
	{
		// Returns true once the upward drag has passed 50, and on every event while the item stays
		// on the desk below that threshold.
		if(sender.CanDragMove)
		{
			return false;
		}

		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mTouchPos.y)>50)
		{
			sender.CanDragMove = true;

			sender.transform.parent = GameObject.Find("UI Root").transform;
			
			mScrollView.Press(false);
			
			Object.Destroy(sender.gameObject.GetComponent<UIDragScrollView>());
			
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z = sender.transform.position.z;
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
		}
		
		return true;
	}
	
	protected void MoveFruitToGlass()
	{
		// Input is blocked while the new slice flies to the glass. The old slice is knocked off
		// first, and the name Fruit set on completion is what OnTableCollision matches later.
		mEventMask.gameObject.SetActive(true);
		
		if(PreFruit!=null)
		{
			DisShowPreFruit();
		}
		
		TweenParms param = new TweenParms();
		param.Prop("position",FruitPos[GlassID-1].transform.position);
		param.Prop("rotation",FruitPos[GlassID-1].transform.rotation);
		param.OnComplete(delegate {
			TmpFruit.transform.parent = FruitPos[GlassID-1].transform;
			TmpFruit.name = "Fruit";
			PreFruit = TmpFruit;
			mEventMask.gameObject.SetActive(false);
		});
		HOTween.To(TmpFruit.transform,0.5f,param);

	}
	
	protected void DisShowPreFruit()
	{
		// Gives the old slice a convex collider and a non-kinematic rigidbody with a relative
		// acceleration of (30,25,0), so it tumbles off the glass.
		PreFruit.AddComponent<Rigidbody>();
		PreFruit.AddComponent<MeshCollider>().convex = true;
		PreFruit.rigidbody.isKinematic = false;
		PreFruit.rigidbody.AddRelativeForce(30,25,0,ForceMode.Acceleration);
	}
	
	protected void OnKettleCompleted()
	{
		// Called from a kettle's PourLeftWaterController when that kettle reports its pour
		// complete.
		mFruitCount--;
	}
	
	protected void OnTouchKettleBegin(LBDragRigidBody sender)
	{
		// Only the held kettle keeps its collider and physics; the others become kinematic with
		// colliders off, so they cannot be knocked over.
		CurrKettle = sender.gameObject;
		
		foreach(LBDragRigidBody drag in mDragKettles)
		{
			drag.GetComponent<MeshCollider>().enabled = false;
			drag.GetComponent<Rigidbody>().isKinematic = true;
		}
		sender.GetComponent<MeshCollider>().enabled = true;
		sender.GetComponent<Rigidbody>().isKinematic = false;
		
		// KettleID comes from the name InitKettles gave the kettle, so PR_kettle_02 gives 2; any
		// other name leaves KettleID as it was.
		switch(sender.name)
		{
		case "PR_kettle_01":
			KettleID = 1;
			break;
		case "PR_kettle_02":
			KettleID = 2;
			break;
		case "PR_kettle_03":
			KettleID = 3;
			break;
		}
		
		// The colour read here feeds OnGlassFluidCollision. Clearing bChangeColor lets this
		// kettle's colour be mixed into the glass once.
		mKettleColor = mFluidWave[KettleID-1].GetComponent<Renderer>().material.color;
		
		bChangeColor = false;
	}
	
	protected void OnKettleMoving(LBDragRigidBody sender)
	{
		
	}
	
	protected void OnTouchKettleEnd(LBDragRigidBody sender)
	{
		// On release, every kettle gets its collider back and stays kinematic until the next
		// touch.
		foreach(LBDragRigidBody drag in mDragKettles)
		{
			drag.GetComponent<MeshCollider>().enabled = true;
			drag.GetComponent<Rigidbody>().isKinematic = true;
		}
	}
	
	protected void OnGlassFluidCollision(ParticleSystem.CollisionEvent info)
	{
		// On the first hit, while the liquid is still hidden, its colour is set straight to the
		// kettle's; after that the renderer stays on and later hits only blend.
		if(!mGlassFluid[GlassID-1].GetComponent<MeshRenderer>().enabled)
		{
			mGlassFluid[GlassID-1].GetComponent<Renderer>().material.color = mKettleColor;
			mCurrGlassColor = mKettleColor;
			HOTween.To(mGlassFluid[GlassID-1].GetComponent<Renderer>().renderer.material,0.5f,"color",mKettleColor);
		}
		
		mGlassFluid[GlassID-1].GetComponent<MeshRenderer>().enabled = true;
		mGlassSprayWater[GlassID-1].transform.position = info.intersection;
		mSprayPos = info.intersection;
		// Waves are added at most once per 0.06 s, 0.15 above the impact point, however many
		// particles hit in between.
		if(Time.time - mLastAddWaveTime > 0.06f)
		{
			mGlassFluid[GlassID-1].AddWaveInWorldPosition(info.intersection+new Vector3(0,0.15f,0),0.4f,0.025f,4f,0.03f,2f,0.003f,4f);
			mLastAddWaveTime = Time.time;
		}
		
		if(!mGlassSprayWater[GlassID-1].isPlaying)
		{
			mGlassSprayWater[GlassID-1].Play();
		}
		
		if(!bChangeColor)
		{
			// Averages the current glass colour with the new kettle's colour. Red (1,0,0,1)
			// followed by green (0,1,0,1) gives (0.5,0.5,0,1); on the very first kettle the
			// average equals the kettle colour.
			mCurrGlassColor = (mCurrGlassColor + mKettleColor)/2f;
			HOTween.To(mGlassFluid[GlassID-1].GetComponent<Renderer>().renderer.material,0.5f,"color",mCurrGlassColor);
			mGlassSprayWater[GlassID-1].startColor = mCurrGlassColor;
			mGlassSprayWater[GlassID-1].transform.FindChild("SubEmitter").GetComponent<Renderer>().material.color = mCurrGlassColor;
			mGlassSprayWater[GlassID-1].transform.FindChild("SubEmitter").GetComponent<ParticleSystem>().startColor = mCurrGlassColor;
			
			bChangeColor = true;
		}
		
		// Per-glass fill step and target height; a GlassID outside 1..5 makes a hit raise nothing.
		switch(GlassID)
		{
		case 1:
			ControlPourFluid(0.0055f,1.72f,1.72f);
			break;
		case 2:
			ControlPourFluid(0.0035f,0.9f,0.9f);
			break;
		case 3:
			ControlPourFluid(0.004f,1.18f,1.18f);
			break;
		case 4:
			ControlPourFluid(0.0045f,1.32f,1.32f);
			break;
		case 5:
			ControlPourFluid(0.005f,1.5f,1.5f);
			break;
		}
	}
	
	protected void ControlPourFluid(float delta,float completeHeight, float maxHeight)
	{
		// Above maxHeight, the liquid stops rising and the overflow effect plays at the last
		// impact point in the mixed colour.
		if(mGlassFluid[GlassID-1].BaseHeight > maxHeight)
		{
			if(!mPourEffect.isPlaying)
			{
				mPourEffect.Play();
			}
			mPourEffect.startColor = mCurrGlassColor;
			mPourEffect.GetComponent<Renderer>().material.color = mCurrGlassColor;
			WJUtils.FindGameObjectByNameInAllChildren(mPourEffect.gameObject, "SubEmitter").GetComponent<Renderer>().material.color = mCurrGlassColor;
			WJUtils.FindGameObjectByNameInAllChildren(mPourEffect.gameObject, "SubEmitter").GetComponent<ParticleSystem>().startColor = mCurrGlassColor;
			mPourEffect.transform.position = mSprayPos;
		}
		else if(mFluidHeight[KettleID-1] > 0)
		{
			// The kettle level falls by an amount scaled from mSpeed.y, while the glass rises by a
			// fixed step per particle hit.
			mFluidHeight[KettleID-1] -= 0.001f * mSpeed.y/60f;
			mGlassFluid[GlassID-1].BaseHeight += delta;

			// completeHeight equals maxHeight in every call. For glass 2 (step 0.0035, limit 0.9),
			// the 258th hit brings BaseHeight to about 0.903, which offers the button once; later
			// hits take the overflow branch.
			if(mGlassFluid[GlassID-1].BaseHeight>completeHeight && bShowSauce==false)
			{
				// Confirming the pour swaps to the sauce desk, slides the kettles away, turns off
				// the pouring colliders and the glass's MeshCollider and "Collider" child, then
				// returns the camera to CamStartPos.
				ShowOperationCompletedBtn(delegate {
					GlassDesk.SetActive(false);
					SauceDesk.SetActive(true);
					
					StartCoroutine(DisShowKettle());
					BottomCollider.SetActive(false);
					RightCollider.SetActive(false);
					TriggerCollider.SetActive(false);
					
					Glasses[GlassID-1].GetComponent<MeshCollider>().enabled = false;
					
					Object.Destroy(TmpGlass.transform.FindChild("Collider").gameObject);
					
					MoveCameraToStartPos(delegate {
						InitDesktopSwitchButton();
						ShowDesktop();
					});
				});
				bShowSauce = true;
			}
		}
	}
	
	/// <summary>
	/// Kettles are frozen first, then slid 1 unit along world x in reverse order, 0.3 seconds apart.
	/// </summary>
	protected System.Collections.IEnumerator DisShowKettle()
	{
		foreach(LBDragRigidBody kettle in mDragKettles)
		{
			kettle.GetComponent<MeshCollider>().enabled = false;
			kettle.transform.FindChild("Liquid").GetComponent<BoxCollider>().enabled = false;
			
			kettle.rigidbody.isKinematic = true;
		}
		
		// Index Count-i-1 walks from the last kettle to the first; with 3 kettles, kettle 3 moves
		// at once, kettle 2 after 0.3 s and kettle 1 after 0.6 s.
		for(int i=0;i<mDragKettles.Count;i++)
		{
			TweenParms param = new TweenParms();
			param.Prop("position",mDragKettles[mDragKettles.Count-i-1].transform.position + new Vector3(-1f,0f,0f));
			HOTween.To(mDragKettles[mDragKettles.Count-i-1].transform, 1.2f, param);
			yield return new WaitForSeconds(0.3f);
		}
	}
	#endregion
	
	protected bool OnTouchGlassBegin(DragObject sender)
	{
		mTouchPos = UICamera.currentTouch.pos;
		
		// GlassID is set on touch, before OnTouchGlassEnd decides whether this glass is placed.
		GlassID = sender.Tag;

		Common.PlaySoundEffect("Common:014");
		
		return false;
	}

	protected bool OnGlassMoving(DragObject sender, Vector2 delta)
	{
		// The glass already on the table, and every glass once the choice is locked, stays in the
		// scroll view.
		if(PreGlassID == sender.Tag || bShowGlass)
		{		
			return false;
		}
		
		if(sender.CanDragMove)
		{
			return false;
		}

		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mTouchPos.y)>50)
		{
			sender.CanDragMove = true;
			sender.transform.parent = GameObject.Find("UI Root").transform;
			
			mScrollView.Press(false);
			
			Object.Destroy(sender.gameObject.GetComponent<UIDragScrollView>());
			
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z = sender.transform.position.z;
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
		}

		return true;
	}
	
	protected bool OnTouchGlassEnd(DragObject sender)
	{
		if(PreGlassID == sender.Tag || bShowGlass)
		{
			return false;
		}
		
		// A release more than 100 above the touch start places the glass, unless bMoving is set.
		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mTouchPos.y)>100 && !bMoving)
		{
			Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
			pos.z = 0.8f;
			pos = Camera.main.ScreenToWorldPoint(pos);
			
			// First placement: the desk glass's matching table glass is moved to the release point
			// and tweened to GlassPos with input blocked. It then drops under physics, and
			// WaitForShow is invoked 1 s later.
			if(PreGlassID == 0)
			{
				TmpGlass = Glasses[sender.Tag-1];
				HOTween.To(TmpGlass.renderer.material, 0.1f, "color", new Color(1f,1f,1f,1f));
				TmpGlass.transform.parent = GlassPos.transform;
				TmpGlass.transform.position = pos;
				TmpGlass.transform.localScale = Vector3.one;
				TmpGlass.transform.rotation = sender.transform.rotation;
				
				TmpGlassShadow = WJUtils.InstantiatePrefab("Projectors/ShadowProjector", TmpGlass, true);
				
				mDeskGlasses[sender.Tag-1] = CloneGlasses(sender.Tag);
				mSelectedGlasses.Add(sender.Tag);
				Object.Destroy(sender.gameObject);
				
				mEventMask.gameObject.SetActive(true);
				TweenParms param1 = new TweenParms();
				param1.Prop("position",GlassPos.transform.position).OnComplete(delegate
				{
					mEventMask.gameObject.SetActive(false);
					PreGlass = TmpGlass;
					PreGlassShadow = TmpGlassShadow;
					PreGlassID = GlassID;
					
					TmpGlass.GetComponent<Rigidbody>().isKinematic = false;
					TmpGlass.rigidbody.AddForce(0,-1,0,ForceMode.Acceleration);
					base.Invoke("WaitForShow",1f);
				});
				
				HOTween.To(TmpGlass.transform, 0.6f, param1);
				
				return true;
			}
			else if(PreGlassID != GlassID)
			{
				TmpGlass = Glasses[GlassID-1];
				HOTween.To(TmpGlass.renderer.material, 0.1f, "color", new Color(1f,1f,1f,1f));
				TmpGlass.transform.parent = GlassPos.transform;
				TmpGlass.transform.position = pos;
				TmpGlass.transform.localScale = Vector3.one;
				TmpGlass.transform.rotation = sender.transform.rotation;
				
				MoveGlassToTable(TmpGlass);
				
				TmpGlassShadow = WJUtils.InstantiatePrefab("Projectors/ShadowProjector", TmpGlass, true);
				
				mDeskGlasses[sender.Tag-1] = CloneGlasses(sender.Tag);
				mSelectedGlasses.Add(sender.Tag);
				Object.Destroy(sender.gameObject);
				
				return true;
			}
		}
		else 
		{
			if(sender.CanDragMove)
			{
				sender.transform.parent = GlassDesk.transform;
				
				sender.gameObject.AddComponent<UIDragScrollView>();
				
				sender.CanDragMove = false;
			}
		}
		return false;
	}
	
	protected void WaitForShow()
	{
		// The completion button commits the glass. Its callback lowers and reparents the kettles
		// with physics on, removes the glass's rigidbody so it stays put, enables the pouring
		// colliders after 1.2 s, shifts the camera and locks the glass choice through bShowGlass.
		ShowOperationCompletedBtn(delegate
		{
			HideDesktop(true, delegate 
			{
				foreach(GameObject pos in KettlesPos)
				{
					// The kettle anchor points are lowered by a fixed 0.7535 units once the glass
					// is confirmed, which brings the kettles, still their children, down into
					// pouring reach.
					pos.transform.position -= new Vector3(0,0.7535f,0);
				}
				
				foreach(LBDragRigidBody kettle in mDragKettles)
				{
					kettle.transform.parent = KettlePosRoot.transform;
					kettle.GetComponent<MeshCollider>().enabled = true;
					
					kettle.GetComponent<Rigidbody>().isKinematic = false;
					kettle.GetComponent<Rigidbody>().AddForce(0,-0.5f,0);
				}
				Object.Destroy(TmpGlass.GetComponent<Rigidbody>());
				
				base.Invoke("WaitForEnableCollider",1.2f);
				
				MoveCameraToPourJuicerPos();
				bShowGlass = true;
			});
		});
	}
	
	protected void WaitForEnableCollider()
	{
		TriggerCollider.SetActive(true);
		RightCollider.SetActive(true);
		
		// Glass 2 gets its right collider 0.09 lower than the other glasses.
		if(GlassID == 2)
		{
			RightCollider.transform.localPosition += new Vector3(0,-0.09f,0);
		}
	}
	
	protected void MoveGlassToTable(GameObject glass)
	{
		// The old shadow is destroyed at once. After the new glass reaches GlassPos it drops under
		// physics, the old glass is frozen, and DisShowGlass slides it away.
		mEventMask.gameObject.SetActive(true);
		
		Object.Destroy(PreGlassShadow);
		
		TweenParms param = new TweenParms();
		param.Prop("position",GlassPos.transform.position).OnComplete(delegate
		{
			TmpGlass.GetComponent<Rigidbody>().isKinematic = false;
			TmpGlass.rigidbody.AddForce(0,-1,0,ForceMode.Acceleration);
			PreGlass.GetComponent<Rigidbody>().isKinematic = true;
			DisShowGlass();
		});
		HOTween.To(glass.transform, 0.8f, param);
	}
	
	protected void DisShowGlass()
	{
		TweenParms param = new TweenParms();
		// Slides the old glass 0.75 along local x, then parents it to Art at the world origin and
		// promotes TmpGlass, its shadow and GlassID to current.
		param.Prop("localPosition",PreGlass.transform.localPosition + new Vector3(0.75f,0,0)).OnComplete(delegate
		{
			PreGlass.transform.parent = Art.transform;
			PreGlass.transform.position = Vector3.zero;
			PreGlass = TmpGlass;
			PreGlassShadow = TmpGlassShadow;
			PreGlassID = GlassID;
			
			mEventMask.gameObject.SetActive(false);
		});
		HOTween.To(PreGlass.transform, 0.5f, param);
	}
	
	protected bool OnTouchStrawBegin(DragObject sender)
	{
		mTouchPos = UICamera.currentTouch.pos;
		
		Common.PlaySoundEffect("Common:013");
		
		// Tag ranges map the 13 desk straws onto 5 prefabs: 1-3 give 1, 4-5 give 2, 6-8 give 3,
		// 9-11 give 4 and 12-13 give 5. For example, tag 10 loads PR_ctubularis04.
		if(sender.Tag>=1 && sender.Tag<=3)
		{
			StrawID = 1;
		}
		
		if(sender.Tag>=4 && sender.Tag<=5)
		{
			StrawID = 2;
		}
		
		if(sender.Tag>=6 && sender.Tag<=8)
		{
			StrawID = 3;
		}
		
		if(sender.Tag>=9 && sender.Tag<=11)
		{
			StrawID = 4;
		}
		
		if(sender.Tag>=12 && sender.Tag<=13)
		{
			StrawID = 5;
		}
		
		return false;
	}
	
	protected bool OnStrawMoving(DragObject sender, Vector2 delta)
	{
		if(sender.CanDragMove)
		{			
			return false;
		}

		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mTouchPos.y)>50)
		{
			sender.CanDragMove = true;

			sender.transform.parent = GameObject.Find("UI Root").transform;
			
			mScrollView.Press(false);
			
			Object.Destroy(sender.gameObject.GetComponent<UIDragScrollView>());
			
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z = sender.transform.position.z;
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
		}

		return true;
	}
	
	protected bool OnTouchStrawEnd(DragObject sender)
	{
		// Same placing rule as fruit, except the straw is not parented on spawn; MoveStrawToGlass
		// attaches it to TmpGlass once it arrives.
		if(WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y-mTouchPos.y)>100)
		{
			Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
			pos.z = 0.5f;
			pos = Camera.main.ScreenToWorldPoint(pos);
			
			TmpStraw = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_ctubularis0"+StrawID,Art,true);
			TmpStraw.name = "Straw";
			TmpStraw.transform.position = pos;
			TmpStraw.transform.localScale = Vector3.one;
			TmpStraw.transform.rotation = sender.transform.rotation;
			
			MoveStrawToGlass(TmpStraw);
			
			mDeskStraws[sender.Tag-1] = CloneStraws(sender.Tag);
			mSelectedStraws.Add(sender.Tag);
			Object.Destroy(sender.gameObject);

			return true;
		}
		else
		{
			if(sender.CanDragMove)
			{
				sender.transform.parent = StrawDesk.transform;
				
				sender.gameObject.AddComponent<UIDragScrollView>();
				
				sender.CanDragMove = false;
			}
		}
		return false;
	}
	
	protected void MoveStrawToGlass(GameObject straw)
	{
		// Input is blocked while the straw moves, and any earlier straw shrinks away first.
		mEventMask.gameObject.SetActive(true);
		
		if(PreStraw!=null)
		{
			DisShowStraw();
		}
		
		TweenParms param = new TweenParms();
		// The same TweenParms is used for two legs: first to StrawTopPos, then its target and
		// callback are replaced to drop into the glass's StrawPos. Only at the end does the straw
		// join the glass, unblock input and call ShowNextStep.
		param.Prop("position",StrawTopPos.transform.position).OnComplete(delegate
		{
			param.Prop("position",StrawPos[GlassID-1].transform.position);
			param.OnComplete(delegate
			{
				TmpStraw.transform.parent = TmpGlass.transform;
				bShowStraw = true;
				
				PreStraw = TmpStraw;
				
				mEventMask.gameObject.SetActive(false);
				
				Common.PlaySoundEffect("Common:009_5");
				
				ShowNextStep(false);
			});
			HOTween.To(straw.transform,0.5f,param);
		});
		HOTween.To(straw.transform,0.5f,param);

	}

	protected void MoveCameraToStrawPos(TweenDelegate.TweenCallback call)
	{
		TweenParms param = new TweenParms();
		param.Prop("position",CamStrawPos.transform.position);
		param.Prop("rotation",CamStrawPos.transform.rotation);
		param.OnComplete(call);
		
		HOTween.To(Camera.main.gameObject.transform, 1f, param);
	}
	
	protected void DisShowStraw()
	{
		// Shrinks the old straw to 0.01 over 1 s and destroys it when done.
		TweenParms param = new TweenParms();
		param.Prop("localScale",Vector3.one*0.01f).OnComplete(delegate
		{
			Object.Destroy(PreStraw);
		});
		HOTween.To(PreStraw.transform, 1f, param);
	}
	
	protected void RestoreObject(GameObject target)
	{
		TweenParms param = new TweenParms();
		// Uses the same upright, full-size spring as the Clone helpers, over 0.5 s.
		param.Prop("localRotation",Vector3.zero);
		param.Prop("localScale",Vector3.one);
		param.Ease(EaseType.EaseOutBack);
		HOTween.To(target.transform, 0.5f, param);
	}
	
	protected void MoveCameraToPourJuicerPos()
	{
		TweenParms param = new TweenParms();
		// Shifts the camera 0.15 left of wherever it is, so repeated calls would add up.
		param.Prop("position",Camera.main.gameObject.transform.position + new Vector3(-0.15f,0f,0f));
		param.OnComplete(delegate
		{
			
		});
		HOTween.To(Camera.main.gameObject.transform, 1f, param);
	}
	
	/// <summary>
	/// 相机回到初始位置
	/// </summary>
	protected void MoveCameraToStartPos(TweenDelegate.TweenCallback call)
	{
		// Tweens camera position and rotation to CamStartPos over 1 s, then runs the caller's
		// callback.
		TweenParms param = new TweenParms();
		param.Prop("position",CamStartPos.transform.position);
		param.Prop("rotation",CamStartPos.transform.rotation);
		param.OnComplete(call);
		
		HOTween.To(Camera.main.gameObject.transform, 1f, param);
	}
	
	protected void OnTableCollision(Collision col)
	{
		// Fruit reaching the table loses its rigidbody, shrinks over 1 s after a 0.5 s delay, and
		// is then destroyed.
		if(col.collider.name.StartsWith("Fruit"))
		{
			if(col.collider.rigidbody)
			{
				Object.Destroy(col.collider.rigidbody);
			}
			TweenParms param = new TweenParms();
			param.Delay(0.5f);
			param.Prop("localScale",Vector3.one*0.01f);
			param.OnComplete(delegate {
				Object.Destroy(col.collider.gameObject);
			});
			
			HOTween.To(col.collider.transform, 1f, param);
		}
		
		if(col.collider.name.StartsWith("PR_glass") || col.collider.name.StartsWith("Liquid"))
		{
			Common.PlaySoundEffect("Common:005");
		}
	}
	
	protected int[] ArrayRandomNoRepeatElement(int arrayCount, int catchCount)
	{
		// Partial Fisher-Yates draw. Each chosen value is swapped to the end and the range
		// shrinks, so values never repeat; catchCount above arrayCount returns null. For example,
		// with (5,2) and a first offset of 1, the output starts with 1, the array becomes
		// [0,4,2,3,1], and the next draw picks from the first four.
		if(catchCount > arrayCount)
		{
			return null;
		}

		int[] outArray = new int[catchCount];
		
		int[] currArray = new int[arrayCount];
		for(int i=0;i<arrayCount;i++)
		{
			currArray[i] = i;
		}
		
		int offset = 0;
		int currEnd = arrayCount;
		int tmpBox = 0;
		for(int count=0;count<catchCount;count++)
		{
			offset = Random.Range(0,currEnd);
			outArray[count] = currArray[offset];
			if(offset != currEnd -1)
			{
				tmpBox = currArray[offset];
				currArray[offset] = currArray[currEnd-1];
				currArray[currEnd-1] = tmpBox;
			}
			currEnd--;
		}
		
		return outArray;
	}
	
	protected bool OnClickComplete(DragObject sender)
	{
		Debug.Log(13);
		return false;
	}

	protected override void OnNotifyPushFinalGoods()
	{
		// Runs after every stage. It requires TmpGlass, TmpStraw and TmpCream to be set, strips
		// their colliders, physics and event components, makes the glass collider convex, and
		// resets layers to 0 before PushFinalGood.
		Object.Destroy(mGlassFluid[GlassID - 1].GetComponent<BoxCollider>());
		Object.Destroy(mGlassFluid[GlassID - 1].GetComponent<ParticleCollision>());
		Object.Destroy(TmpGlassShadow);
		Object.Destroy(TmpStraw.rigidbody);
		Object.Destroy(TmpStraw.GetComponent<MeshCollider>());
		Object.Destroy(TmpStraw.GetComponent<BoxCollider>());
		
		Object.Destroy(TmpCream.GetComponent<MeshCollider>());
		Object.Destroy(TmpCream.GetComponent<TriggerEvent>());
		Object.Destroy(TmpGlass.GetComponent<TriggerEvent>());
		
		TmpGlass.GetComponent<MeshCollider>().enabled = true;
		TmpGlass.GetComponent<MeshCollider>().convex = true;
		Object.Destroy(TmpGlass.GetComponent<ParticleCollision>());
		Object.Destroy(mGlassFluid[GlassID - 1].GetComponent<TriggerEvent>());
		TmpGlass.layer = 0;
		mGlassFluid[GlassID - 1].gameObject.layer = 0;
		
		PushFinalGood(TmpGlass);
	}
	
	protected override PageNumber GetPageNum()
	{
		return PageNumber.P007;
	}
}
