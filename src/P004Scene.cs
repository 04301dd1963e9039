/*
 * Runs a dessert decoration step in which the player drags sugar shakers, sauce bottles, cream
 * bags or fruit from an NGUI tray onto two foods built in the 3D scene. InitGame finds the scene
 * and UI roots, builds the foods for the current food id, and attaches DragObject handlers to
 * every tray item. Each tray item goes through the same cycle: touch begin freezes the foods, a
 * freeze-moving handler waits for an upward drag past mMaxMoveHeightInNGUI and then lifts the item
 * out of the scroll view and swaps in an active moving handler, and touch end or go back returns
 * it to its tray. Several fields are shared across these handlers. mFoodTypeName decides which
 * colliders count as food. mCDTime spaces sugar and sauce emissions. mCreamFruitInfo tracks each
 * cupcake going from 0 to creamed (1) to topped with fruit (3).
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System;

/// <summary>
/// 制作甜点004
/// </summary>
public class P004Scene : PCookRoom {

	/// <summary>
	/// Substring that TouchPointHitFood looks for in collider names. InitFood1001 sets it to
	/// "SoftCakeMask", and the cream and fruit touch-begin handlers set it to "Cream" and
	/// "CakeFruit", so the tray item touched last decides what a raycast counts as food.
	/// </summary>
	protected string mFoodTypeName = "Not Set";
	/// <summary>
	/// InitFood and SetFoodState only act on 1001 and 1004. Any other id builds no food and wires
	/// no tray.
	/// </summary>
	protected int mCurFoodId;

	protected GameObject mFruit;
    protected GameObject mCandy;

	/// <summary>
	/// Cooldown in seconds between sugar or sauce emissions, shared by both. It is lowered by
	/// Time.deltaTime only on moving events that do not emit.
	/// </summary>
	protected float mCDTime = 0.2f;	
	/// <summary>
	/// Upward drag distance, converted from screen pixels to NGUI units, that a tray item must pass
	/// above its touch-down point before it detaches from the scroll view.
	/// </summary>
	protected float mMaxMoveHeightInNGUI=100;

    /// <summary>
    /// Screen-space depth used to place sugar particles in world space when the shaker is not over
    /// food.
    /// </summary>
    protected float mZValue = 0.66f;
    protected UIScrollView mScrollView;
    protected Vector2 mTouchPos=Vector2.zero;
	/// <summary>
	/// Root object of each food. Index i sits under mFoodPos[i], and physics is toggled per entry
	/// by DelayEnableRigidbody and FreezeObject.
	/// </summary>
	protected List<GameObject> mFoodList;
	/// <summary>
	/// Children of Art/Food in child order. Both InitFood variants use indices 0 and 1, so there
	/// must be at least two.
	/// </summary>
	protected List<Transform> mFoodPos;
	protected GameObject mUIRoot;
	protected int maxNum;

	protected GameObject mIngredientRoot;

	/// <summary>
	/// One material per food, whose _TexWeight1..3 values SetFoodState writes.
	/// </summary>
	protected List<Material> mFoodMaterial;
    protected Transform mSugarRoot;
	protected Transform mSugarShadowRoot;
	/// <summary>
	/// Shadow scale saved when an item is lifted, so touch end can tween it back from zero.
	/// </summary>
	protected Vector3 mTouchShadowScale=Vector3.zero;
	protected Transform mCreamRoot;
	protected Transform mSauceRoot;
	protected Transform mFruitRoot;	
	protected Transform mFruitCloneRoot;
	protected Transform mFruitPlateRoot;

	/// <summary>
	/// World rotation of the touched fruit's first child, taken at touch begin and restored at
	/// touch end and after the fruit comes back.
	/// </summary>
	protected Quaternion mFruitOriginRotation = Quaternion.identity;

	/// <summary>
	/// Sugar emissions left. Each emission attempt lowers it, and once it is zero or below, moves
	/// play the empty sound instead of spawning particles.
	/// </summary>
	protected int mSugarNum = 75;
	protected P016SauceEffect mSauceEffect;
	/// <summary>
	/// Sugar and sauce share this field, so it only refers to the shadow of the item lifted most
	/// recently.
	/// </summary>
	protected GameObject mCurSugarShadow;

	/// <summary>
	/// Progress per cupcake, indexed like mFoodList. A cream hit adds one (0 becomes 1), and a
	/// fruit drop sets the value to 3. QueryCreamDone needs both entries at 1, and QueryDone needs
	/// both at 3.
	/// </summary>
	protected List<int> mCreamFruitInfo;
	/// <summary>
	/// Scene template that InitFood1004 clones into every cupcake.
	/// </summary>
	protected GameObject mCreamCollider;

	protected override void SuperAwake ()
	{
		base.SuperAwake ();
		mCameraRotateX = 1.8f;
	}

	/// <summary>
	/// Base start runs first, then the left and right bounds are pinned to the screen edges.
	/// </summary>
	protected override void SuperStart ()
	{
		base.SuperStart ();
		InitSceneCollider();
	}
	
	/// <summary>
	/// Initialize has to run before InitFood, because InitFood uses every root that Initialize
	/// looks up.
	/// </summary>
	protected override void InitGame ()
	{
		base.InitGame ();
        Initialize();
		InitFood ();
		//还原桌面
		InitDesktopSwitchButton();

        //没有这行的话，加载贴图的时候会突然拉出来显示桌面。
		Invoke("ShowDesktop",0.3f);
	}
		
	/// <summary>
	/// Looks up all scene and UI roots by name and uses each result without a null check, so every
	/// named object must exist. mCurFoodId is read here and used by InitFood.
	/// </summary>
	protected void Initialize()
	{
		GameObject scene = GameObject.Find("Art");
        mCurFoodId = QueryCurFoodId();
		mCreamCollider  = WJUtils.FindGameObjectByNameInAllChildren(scene, "CreamCollider");
		Transform root = WJUtils.FindGameObjectByNameInAllChildren(scene, "Food").transform;
        mFoodPos = new List<Transform>();
        // Keeps the child order of Art/Food, which becomes the food index used everywhere else.
        for (int i = 0; i < root.childCount; i++)
        {
			mFoodPos.Add(root.GetChild(i));
        }
		mUIRoot = GameObject.Find ("UI Root");
		mScrollView = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot,"ScrollView").GetComponent<UIScrollView>();

		mIngredientRoot = WJUtils.FindGameObjectByNameInAllChildren (mUIRoot, "Desk");

		mSugarRoot = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot,"Sugar").transform;
		mSauceRoot = WJUtils.FindGameObjectByNameInAllChildren (mUIRoot, "Sauce").transform;
		mCreamRoot = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot,"Cream").transform;
		mFruitRoot = WJUtils.FindGameObjectByNameInAllChildren (mUIRoot, "Fruit").transform;
		mFruitCloneRoot = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot,"FruitClone").transform;
		mFruitPlateRoot = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot,"FruitPlate").transform;
		mSugarShadowRoot = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot,"Shadow").transform;
		
	}
	/// <summary>
	/// Gives every sugar item except the child named "00" a DragObject in freeze mode. Tag is the
	/// child index plus one, and the skipped "00" still takes up its index. TriggerSugar later
	/// passes the Tag to CandyParticle.Generate as the particle id.
	/// </summary>
	protected void InitSugar()
	{
		for (int i = 0; i < mSugarRoot.childCount; i++) 
		{
			if(mSugarRoot.GetChild(i).name=="00")
			{
				continue;
			}
			DragObject childObject = mSugarRoot.GetChild (i).gameObject.AddComponent<DragObject> ();
			childObject.Tag = i+1;
			childObject.TagGo = childObject.transform.parent.gameObject;
			childObject.TouchEffectPositionBy = new Vector3 (0, 0, -250);
			childObject.TouchEffectRotationBy = Vector3.zero;
			childObject.TouchEffectScaleBy = Vector3.one * 0.12f;
			childObject.CanDragMove = false;
			childObject.IsSmoothMove = true;		
			childObject.OnTouchBegin += OnSugarTouchBegin;
			childObject.OnTouchEnd += OnSugarTouchEnd;
			childObject.OnMoving += OnSugarFreezeMoving;
		}	
	}
	

	/// <summary>
	/// Works like InitSugar but sets no Tag. It adds an Entity to each bag's PR_piping01 child,
	/// which OnCreamMoving later animates. The bag's own name picks its cream prefab.
	/// </summary>
	protected void InitCream()
	{
        mCreamRoot.gameObject.SetActive(true);
		for (int i = 0; i < mCreamRoot.childCount; i++) 
		{
			if(mCreamRoot.GetChild(i).name=="00")
				continue;

			DragObject childObject = mCreamRoot.GetChild (i).gameObject.AddComponent<DragObject> ();
			childObject.TouchEffectPositionBy = new Vector3 (0, 0, -250);
			childObject.TouchEffectRotationBy = Vector3.zero;
			childObject.TouchEffectScaleBy = Vector3.one * 0.12f;
			childObject.CanDragMove = false;
			childObject.IsSmoothMove = true;		
			childObject.OnTouchBegin += OnCreamTouchBegin;
            childObject.OnTouchEnd += OnCreamTouchEnd;
            childObject.OnMoving += OnCreamFreezeMoving;

			GameObject bag = mCreamRoot.GetChild(i).FindChild("PR_piping01").gameObject;
			bag.AddComponent<Entity>();
		}
	}

	/// <summary>
	/// Wires every sauce child, with no "00" skip. Tag is the child index plus one, and
	/// TriggerSauce uses it as the sauce id.
	/// </summary>
	protected void InitSauce()
	{
		mSauceRoot.gameObject.SetActive (true);
        for (int i = 0; i < mSauceRoot.childCount; i++)
        {			
			DragObject childObject = mSauceRoot.GetChild (i).gameObject.AddComponent<DragObject> ();
			childObject.Tag = i+1;
			childObject.TagGo = childObject.transform.parent.gameObject;
			childObject.TouchEffectPositionBy = new Vector3 (0, 0, -250);
			childObject.TouchEffectRotationBy = Vector3.zero;
			childObject.TouchEffectScaleBy = Vector3.one * 0.12f;
			childObject.CanDragMove = false;
			childObject.IsSmoothMove = true;		
			childObject.OnTouchBegin += OnSauceTouchBegin;
			childObject.OnTouchEnd += OnSauceTouchEnd;
			childObject.OnMoving += OnSauceFreezeMoving;
        }
	}

	protected void InitFruit()
	{
		for (int i = 0; i < mFruitRoot.childCount; i++) 
		{
			CloneFruit(i);
		}
	}

	/// <summary>
	/// Hides the tray fruit at index and shows a copy under mFruitCloneRoot with the same local
	/// pose, which grows from 0.01 to the original scale over 0.65 s. The copy keeps the original
	/// name because OnFruitTouchBegin parses that name as an integer and subtracts one to find this
	/// original again, so a fruit named "2" must be child 1.
	/// </summary>
	protected void CloneFruit(int index)
	{
		GameObject originFruit = mFruitRoot.GetChild (index).gameObject;
		GameObject cloneFruit = Instantiate (originFruit) as GameObject;
		cloneFruit.name = originFruit.name;
		cloneFruit.transform.parent = mFruitCloneRoot;
		cloneFruit.transform.localPosition = originFruit.transform.localPosition;
		cloneFruit.transform.localRotation = originFruit.transform.localRotation;
		cloneFruit.transform.localScale = Vector3.one*0.01f;
		cloneFruit.SetActive(true);
		originFruit.SetActive (false);

		DragObject dragFruit = cloneFruit.AddComponent<DragObject> ();
		dragFruit.TouchEffectPositionBy = new Vector3 (0, 0, -250);
		dragFruit.TouchEffectRotationBy = Vector3.zero;
		dragFruit.TouchEffectScaleBy = Vector3.one * 0.1f;
		dragFruit.CanDragMove = false;
		dragFruit.IsSmoothMove = true;	

		dragFruit.OnTouchBegin += OnFruitTouchBegin;
		dragFruit.OnTouchEnd += OnFruitTouchEnd;
		dragFruit.OnMoving+=OnFruitMoving;
		
		TweenParms parms = new TweenParms ();
		parms.Prop("localScale",originFruit.transform.localScale);
		parms.Ease (EaseType.EaseInOutSine);	
		HOTween.To (cloneFruit.transform, 0.65f, parms);
		
	}

	protected void InitSauceEffect()
	{
		mSauceEffect = P016SauceEffect.Generate ();
	}

	//初始化
	protected void InitFood()
    {
        switch (mCurFoodId)
        {
		case 1001:
		{
			InitFood1001();
			InitSugar();
			InitSauce();
			InitSauceEffect();
			// For 1001, sugar and its shadows move 1000 to the right and sauce 1000 to the left,
			// and the cream root stays inactive.
			mSugarRoot.transform.localPosition = new Vector3 (1000, 0, 0);
			mSugarShadowRoot.transform.localPosition = new Vector3 (1000, 0, 0);
			mSauceRoot.transform.localPosition = new Vector3 (-1000, 0, 0);
			mCreamRoot.gameObject.SetActive(false);
			break;
		}
		case 1004:  //奶油
		{
			InitFood1004();		
			InitSugar();
			InitCream();
			InitFruit();
			mSauceRoot.gameObject.SetActive(false);		
			// InitFood1004 already deactivated the sugar root, so sugar stays hidden here until
			// DelayShowDesktop reactivates it after creaming.
			mSugarRoot.transform.localPosition = new Vector3 (0, 0, 0);
			mSugarShadowRoot.transform.localPosition = new Vector3 (0, 0, 0);
			break;
		}
		}
	}
	
	//判断当前点击的点是不是点在食物上
	protected bool TouchPointHitFood(Vector3 touchPos, out GameObject hitGameObject, out Vector3 hitPoint)
	{
		Ray ray = Camera.main.ScreenPointToRay(touchPos);

		RaycastHit[] allHits = Physics.RaycastAll(ray);
		hitGameObject = null;
		hitPoint = Vector3.zero;
		bool result=false;
		for (int i = 0; i < allHits.Length; i++)
		{
			if(allHits[i].collider.name.Contains(mFoodTypeName))
			{
				hitGameObject = allHits[i].collider.gameObject;
				hitPoint=allHits[i].point;
				result=true;
			}
			else if(allHits[i].collider.name.Contains("PR_disk02")&&!result)  //是盘子
			{
					hitPoint=allHits[i].point;
			}
		}
		return result;
	}

	//自动滑动
	protected void AutoScrollView()
    {
		WJNGUITools.ScrollViewAutoScroll(mScrollView,4.0f, 0.0f);
    }

	//触发挤酱和砂糖的效果
	protected void TriggerSauce(GameObject bottle,int id)
	{
		mSauceEffect.SauceId = id;
		mSauceEffect.TargetPoint = WJUtils.FindGameObjectByName (bottle, "point");
		mSauceEffect.Pour ();
	}

	/// <summary>
	/// Projects the shaker's "point" child through the UI camera to the screen and raycasts from
	/// there with the main camera. On a food hit the particle sits 0.01 in front of the hit point.
	/// Otherwise it is placed at depth mZValue with a random z offset of up to ±0.08.
	/// </summary>
	protected void TriggerSugar(GameObject bottle,int id)
	{
		GameObject hitObject;
		Vector3 hitPoint;
		Vector3 pos=bottle.transform.FindChild("point").position;
		// The raycast uses whatever mFoodTypeName holds at this moment, which depends on which
		// tray item was touched last.
		bool result =TouchPointHitFood(UICamera.mainCamera.WorldToScreenPoint(pos),out hitObject,out hitPoint);
		Vector3 particlePos;
		if(result)
		{
			particlePos=hitPoint+new Vector3(0.0f,0.0f,-0.01f);
		}
		else
		{
			particlePos = UICamera.mainCamera.WorldToScreenPoint(pos);
			particlePos.z = mZValue;
			particlePos = Camera.main.ScreenToWorldPoint(particlePos);
			particlePos=particlePos+new Vector3(0.0f,0.0f,UnityEngine.Random.Range(-0.08f,0.08f));
		}
		CandyParticle candyParticle = CandyParticle.Generate (id, "SoftCakeMask", false);
		candyParticle.transform.position = particlePos;
	}
	/// <summary>
	/// 以下是生成食物区
	/// 生成 1001-软胚的例子
	/// </summary>
	protected void InitFood1001()
    {
        mFoodList = new List<GameObject>();
        mFoodMaterial = new List<Material>();
		mFoodTypeName = "SoftCakeMask";

		// The panel is as wide as the screen in NGUI units and 768 tall.
		mScrollView.panel.SetRect (0, 0, WJUtils.Pixel2Ngui (Screen.width), 768);

		mFruitRoot.gameObject.SetActive (false);		
		mFruitCloneRoot.gameObject.SetActive (false);	
		mFruitPlateRoot.gameObject.SetActive (false);	

		int maxCount = 2;
        for (int i = 0; i < maxCount; i++)
        {
			GameObject cloneGameObject = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_donut_mask", mFoodPos[i].gameObject,true);          
			// This name has to contain mFoodTypeName for TouchPointHitFood to count the doughnut
			// as food.
			cloneGameObject.name = "SoftCakeMask";		
			LBDragRigidBody drag = cloneGameObject.AddComponent<LBDragRigidBody>();
			drag.MoveScale = new Vector3 (1.0f, 0.33f, 1.0f);
			(cloneGameObject.AddComponent<MeshCollider> ()).isTrigger = true;
			cloneGameObject.rigidbody.isKinematic = true;	
			cloneGameObject.transform.localPosition = Vector3.zero;
			cloneGameObject.rigidbody.mass = 5;
			cloneGameObject.AddComponent<CollisionTag>().TagType = CollisionTag.Type.C_nor;
			cloneGameObject.AddComponent<CollisionAudioSource>();
			var projector = WJUtils.InstantiatePrefab("Projectors/DonutShadow",cloneGameObject,true);    //阴影

			var model = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_donut_01",cloneGameObject,true);      
			mFoodMaterial.Add(model.renderer.material);
			model.transform.localScale = Vector3.one*0.001f;
			//生成放大动画
			HOTween.To(model.transform,0.645f,"localScale",Vector3.one);

			mFoodList.Add(cloneGameObject);
		}
		
		Invoke("DelayEnableRigidbody",0.5f);
		//判断其状态
		SetFoodState ();

		Invoke ("AutoScrollView",1.0f);	
		// Shifts the content by its overflow, so that AutoScrollView can scroll it back. For
		// example, bounds 1600 wide in a panel 1024 wide give an x shift of -576.
		mScrollView.MoveRelative(new Vector3(-(mScrollView.bounds.size.x-mScrollView.panel.width),0.0f,0.0f));
    }

	/// <summary>
	/// 如果是制作奶油。先在蛋糕上挤奶油，然后把水果放到奶油上。
	/// </summary>
	protected void InitFood1004()
    {
        mFoodList = new List<GameObject>();
        mFoodMaterial = new List<Material>();
		mCreamFruitInfo = new List<int> ();

		mSugarRoot.gameObject.SetActive (false);	
		
		mCreamRoot.localPosition = Vector3.left*1000;
		mFruitCloneRoot.gameObject.SetActive (false);		
		mFruitPlateRoot.gameObject.SetActive (false);	

		int maxCount = 2;

		string[] cakeNames=new string[]{"PR_cakeDown01","PR_cakeDown02","PR_cakeDown03","PR_cakeDown04","PR_cakeDown05"};

		string cakeName=null;
        for (int i = 0; i < maxCount; i++)
        {			
			// Reads keys P012_Mould_00 and P012_Mould_01. A stored "0" means no choice was made,
			// so one of the five names is picked at random (Range 0 to 5 returns 0 to 4).
			cakeName=(string)GetData("P012_Mould_0"+i);
			if(cakeName=="0")
			{
				cakeName=cakeNames[UnityEngine.Random.Range(0,5)];
			}
			var cloneGameObject = new GameObject("SoftCakeMask");
			cloneGameObject.transform.parent=mFoodPos[i];
			cloneGameObject.transform.localPosition=Vector3.zero;
			cloneGameObject.AddComponent<CollisionTag>().TagType = CollisionTag.Type.C_nor;
			cloneGameObject.AddComponent<CollisionAudioSource>();
			var innerCake=WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_cupCake_02",cloneGameObject,true);
			innerCake.transform.localScale=new Vector3(2.35f,2.22f,2.35f);
			innerCake.transform.localPosition=Vector3.up*0.096f;
			innerCake.AddComponent<MeshCollider>().convex=true;
			mFoodMaterial.Add(innerCake.renderer.material);
			var cake=WJUtils.InstantiatePrefab("Entity/Items/Prefab/"+cakeName,cloneGameObject,true);
			cake.transform.localScale=Vector3.one*1.8f;
			cake.transform.localPosition=new Vector3(0.0f,0.025f,0.0f);
			cake.AddComponent<MeshCollider>().convex=true;
			var colliderObject=Instantiate(mCreamCollider) as GameObject;
			colliderObject.SetActive(true);
			colliderObject.transform.parent=cloneGameObject.transform;
			colliderObject.transform.localPosition = Vector3.up*0.138f;
			colliderObject.transform.localScale=new Vector3(2.345f,2.05f,2.345f);


            //动态合并
            var concaveCollider= CombineAllMeshCollider(cloneGameObject, true);
            concaveCollider.convex = true;  //一定要凸化

			// A zero Y move scale keeps cupcakes on the table plane. Doughnuts get 0.33.
			cloneGameObject.AddComponent<LBDragRigidBody>().MoveScale= new Vector3 (1.0f, 0.0f, 1.0f);
			cloneGameObject.rigidbody.isKinematic = true;
			cloneGameObject.transform.localPosition = Vector3.zero;
			cloneGameObject.rigidbody.mass = 5;

			// Locking X and Z rotation and setting a high drag keeps a pushed cupcake upright and
			// slows it down quickly.
			cloneGameObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			cloneGameObject.rigidbody.drag=10;

			var colliderTrigger=WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_cupCake_Collider", cloneGameObject,true);
			// OnCreamMoving and OnFruitMoving parse the hit collider's parent name as the cupcake
			// index into mCreamFruitInfo, and this name supplies that index.
			colliderTrigger.name=i.ToString();
			//投影组件
			var projector=WJUtils.InstantiatePrefab("Projectors/ShadowProjector",cloneGameObject,true);
			
			mFoodList.Add(cloneGameObject);

			mCreamFruitInfo.Add(0);
		}

		Invoke("DelayEnableRigidbody",0.5f);

		mScrollView.MoveRelative(new Vector3(-(mScrollView.bounds.size.x-mScrollView.panel.width),0.0f,0.0f));
		// Unlike InitFood1001, the scroll back starts right away instead of after a delay.
		AutoScrollView ();
		SetFoodState ();
    }

	/// <summary>
	/// Turns physics on for every food once the pop-in is over. FreezeObject toggles it again
	/// during drags.
	/// </summary>
	protected void DelayEnableRigidbody()
	{
		for (int i = 0; i < mFoodList.Count; i++) 
		{
			mFoodList[i].rigidbody.isKinematic = false;
		}
	}

    /// <summary>
    /// 设置食物的状态
    /// </summary>
	protected void SetFoodState()
    {
        float weight1 = 0.0f;
        float weight2 = 0.0f;
        float weight3 = 0.0f;
		int stage=0;
		if(mCurFoodId==1001)
		{
			 stage =(int)GetData("P003_State");
		}
		else if(mCurFoodId==1004)
		{
			 stage =(int)GetData("P021_State");
		}
        for (int i = 0; i < mFoodMaterial.Count; i++)
        {
            switch (stage)
            {
                case 1:
                    {
                        weight1 = 1.00f;
                        weight2 = 0.00f;
                        weight3 = 0.00f;
                        break;
                    }
                case 2:
                    {
                        weight1 = 0.0f;
                        weight2 = 1.0f;
                        weight3 = 0.00f;
                        break;
                    }
                case 3:
                    {
                        weight1 = 0.0f;
                        weight2 = 0.0f;
                        weight3 = 1.0f;
                        break;
                    }
            }
            mFoodMaterial[i].SetFloat("_TexWeight1",weight1);
            mFoodMaterial[i].SetFloat("_TexWeight2", weight2);
            mFoodMaterial[i].SetFloat("_TexWeight3", weight3);
        }
    }


	protected void InitSceneCollider()
	{
        FixedToScreenEdge("Art/Bounds/left", true, 0.15f);
        FixedToScreenEdge("Art/Bounds/right", false, 0.15f);
	}

	/// <summary>
	/// The only caller passes info 1, so the result is true when the entry is odd. For example, 1
	/// and 3 give true, while 0 and 2 give false. That means fruit is accepted on a creamed or
	/// already topped cupcake.
	/// </summary>
	protected bool QuerySpecifiedStepDone(int index,int info)
	{
		bool result = false;
		if ((mCreamFruitInfo [index] & info) == 1) 
		{
			result = true;
		}
		return result;
	}

	protected bool mIsDone;
	/// <summary>
	/// Set 0.2 s after a cream bag is lifted and cleared on the first cream hit or at touch end. A
	/// bag touching a cake right as it is lifted therefore drops no cream.
	/// </summary>
	protected bool mCanDropCream;
	protected bool mCreamDone;
	protected int mSugarAudioNum;
	
	/// <summary>
	/// Latches true the first time both cupcakes reach 3 and stays true from then on.
	/// </summary>
	protected bool QueryDone()
	{
		if(mCreamFruitInfo[0]==3&&mCreamFruitInfo[1]==3)
		{
			mIsDone = true;
		}
		return mIsDone;
	}

	protected void DelaySetTrue()
	{
		mCanDropCream = true;
	}

	/// <summary>
	/// Latches true once both cupcakes have exactly one cream. Each cupcake normally gets only one
	/// cream, because OnCreamMoving destroys the collider it hit.
	/// </summary>
	protected bool QueryCreamDone()
	{
		if(mCreamFruitInfo[0]==1&&mCreamFruitInfo[1]==1)
		{
			mCreamDone=true;
		}
		return mCreamDone;
	}

	/// <summary>
	/// Switches the tray from the cream phase to the sugar and fruit phase. Sugar and fruit start
	/// 1000 units to the sides, and the scroll view is resized and shifted so the new content
	/// scrolls into view.
	/// </summary>
	protected void DelayShowDesktop()
	{
		mSugarRoot.gameObject.SetActive(true);
		mCreamRoot.gameObject.SetActive(false);
		mFruitCloneRoot.gameObject.SetActive(true);			
		mFruitPlateRoot.gameObject.SetActive(true);			

		mSugarRoot.transform.localPosition = Vector3.right*1000;		
		mSugarShadowRoot.transform.localPosition = Vector3.right*1000;	
		mFruitCloneRoot.localPosition = Vector3.left*1000;			
		mFruitPlateRoot.localPosition = Vector3.left*1000;	

		mScrollView.panel.SetRect (0, 0, WJUtils.Pixel2Ngui (Screen.width), 768);		
		AutoScrollView ();
		mScrollView.MoveRelative(new Vector3(-(mScrollView.bounds.size.x-mScrollView.panel.width),0.0f,0.0f));
        ShowDesktop();
	}

	/// <summary>
	/// While a tray item is being dragged, the foods are made kinematic and their drag scripts
	/// turned off so they stay put. Passing false gives them back to physics and player dragging.
	/// </summary>
	protected void FreezeObject(bool freeze)
	{
		for (int i = 0; i < mFoodList.Count; i++) 
		{
			mFoodList[i].GetComponent<LBDragRigidBody>().enabled = !freeze;
			mFoodList[i].rigidbody.isKinematic=freeze;
		}
	}

	//====================================== 砂糖 =====================================
	
	protected void DeduceSugarAudioNum()
	{
		mSugarAudioNum--;
	}

	protected bool mNextButtonRegistered;
	/// <summary>
	/// The flag makes sure the click handler is attached only once, even though every emission
	/// calls this. On click, all foods are fully frozen.
	/// </summary>
	protected void RegisterClickNextButton()
	{
		if(mNextButtonRegistered)
		{
			return;
		}
		mNextButtonRegistered = true;
		mCompleteBut.OnClick+= delegate(DragObject dragObject) {
			for (int i = 0; i < mFoodList.Count; i++) 
			{
				mFoodList[i].rigidbody.constraints=RigidbodyConstraints.FreezeAll;
			}
			return false;
		};
	}

    /// <summary>
    /// Resetting mCDTime to 0.2 holds back the first sugar emission until that much moving time has
    /// passed after the lift.
    /// </summary>
    protected bool OnSugarTouchBegin(DragObject sender)
    {		
		CancelInvoke("AutoScrollView");
		mCDTime = 0.2f;
		mTouchPos = UICamera.currentTouch.pos;
		// The sound is only started if it is not already playing, so quick repeated touches do not
		// stack it.
		if (!Common.IsPlaySoundEffect ("Common:013")) 
		{
			Common.PlaySoundEffect("Common:013");
		}
		FreezeObject (true);
		return false;
    }

	/// <summary>
	/// Returns true without acting until the finger has moved upward past the threshold. After that
	/// it lifts the shaker: it reparents it under the UI root, removes UIDragScrollView so dragging
	/// no longer scrolls the tray, tilts it, and converts the touch into a UI-root local position.
	/// Finally it swaps itself out for OnSugarMoving.
	/// </summary>
	protected bool OnSugarFreezeMoving(DragObject sender,Vector2 delta)
	{
		if(sender.CanDragMove)
		{
			return false;
		}
		if (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxMoveHeightInNGUI)
		{

			sender.CanDragMove=true;
			sender.transform.parent=mUIRoot.transform;
			Destroy(sender.gameObject.GetComponent<UIDragScrollView>());


			HOTween.To(sender.transform,0.3f,"localRotation",new Vector3(-30.0f,0.0f,160.0f));
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z=sender.transform.position.z;
			// The touch is converted at the item's current world depth, so the item keeps its z
			// while following the finger.
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
			HideDesktop(false);
	
			
			sender.OnMoving-=OnSugarFreezeMoving;
			sender.OnMoving+=OnSugarMoving;
			sender.OnMoveEnd+=OnSugarMoveEnd;
			
			// The shadow's scale is saved before it shrinks to zero, and touch end restores it.
			mCurSugarShadow = WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject,"SC_shadow01_01");
			mTouchShadowScale=mCurSugarShadow.transform.localScale;
			HOTween.To(mCurSugarShadow.transform,0.1f,"localScale",Vector3.zero);
		}
		return true;
	}

	
	/// <summary>
	/// Emits only when the cooldown has run out and the move delta is at least 30 pixels. Every
	/// other event, including fast moves during the cooldown, just counts the cooldown down. After
	/// an emission the cooldown becomes 0.1 s.
	/// </summary>
	protected bool OnSugarMoving(DragObject sender,Vector2 delta)
    {
		if (mCDTime <= 0.0f && delta.magnitude>=30.0f)
		{
			if(mSugarNum>0)
			{

				// At most three sugar sounds play at once. If FindSound returns null the slot is
				// not released, because no DeduceSugarAudioNum call is scheduled.
				if(mSugarAudioNum<3)
				{
					Common.PlaySoundEffect ("P004:002");
					mSugarAudioNum++;
					var soundInfo = Common.FindSound ("P004:002");
					if(soundInfo!=null)
					{
						Invoke("DeduceSugarAudioNum",soundInfo.Source.clip.length);
					}

				}
				TriggerSugar (sender.gameObject, sender.Tag);
			}
			else
			{
				if(!Common.IsPlaySoundEffect("Common:019"))
				{
					Common.PlaySoundEffect("Common:019");
				}
				
			}
			// The counter keeps dropping below zero, which still selects the empty-sound branch.
			mSugarNum--;
			mCDTime = 0.1f;
			//显示下一步按钮
			ShowNextStep(false);
			RegisterClickNextButton();
		}
		else
		{
			mCDTime -= Time.deltaTime;
		}
		return false;
	}

	
	/// <summary>
	/// Runs when the lifted shaker stops moving. It shows the desktop again, stops the pouring
	/// sound and unfreezes the foods.
	/// </summary>
	protected bool OnSugarMoveEnd(DragObject sender)
    {
		ShowDesktop();
		if (Common.IsPlaySoundEffect ("P004:002")) 
		{
			Common.StopSoundEffect("P004:002");
		}
		FreezeObject (false);
		return false;
    }

    /// <summary>
    /// The handler swaps undo the ones made in OnSugarFreezeMoving, so the next lift starts again
    /// from freeze mode.
    /// </summary>
    protected bool OnSugarTouchEnd(DragObject sender)
    {
		//滑动回事变成跟随滑动回去否则复原
		if(sender.CanDragMove)
		{
			sender.transform.parent=mSugarRoot;
			sender.OnMoving+=OnSugarFreezeMoving;
			sender.OnMoving-=OnSugarMoving;
			sender.OnMoveEnd-=OnSugarMoveEnd;
			sender.gameObject.AddComponent<UIDragScrollView>();
			sender.CanDragMove=false;

			HOTween.To (mCurSugarShadow.transform, 0.2f, "localScale",mTouchShadowScale);
		}
		FreezeObject (false);
		return false;
    }
	
	//====================================== 奶油界面 =====================================
	
    protected bool OnCreamTouchBegin(DragObject sender)
    {		
		CancelInvoke("AutoScrollView");
		mFoodTypeName = "Cream";
		mTouchPos = UICamera.currentTouch.pos;
		if (!Common.IsPlaySoundEffect ("Common:013")) 
		{
			Common.PlaySoundEffect("Common:013");
		}
		FreezeObject (true);
		return false;
    }

	/// <summary>
	/// Uses the same lift rule as sugar, but does not tilt the bag or hide a shadow. Instead it
	/// schedules DelaySetTrue to allow cream to drop 0.2 s later.
	/// </summary>
	protected bool OnCreamFreezeMoving(DragObject sender,Vector2 delta)
	{
		if(sender.CanDragMove)
		{
			return false;
		}
		if (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxMoveHeightInNGUI)
		{
			
			sender.CanDragMove=true;
			sender.transform.parent=mUIRoot.transform;
			Destroy(sender.gameObject.GetComponent<UIDragScrollView>());
			
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z=sender.transform.position.z;
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
			HideDesktop(false);
			Invoke("DelaySetTrue",0.2f);
		
			
			sender.OnMoving-=OnCreamFreezeMoving;
			sender.OnMoving+=OnCreamMoving;
			sender.OnMoveEnd+=OnCreamMoveEnd;			
		}
		return true;
	}

	
	/// <summary>
	/// On every move the bag's "point" child is projected to the screen and raycast. The first hit
	/// while cream is allowed stops further events for the bag and disables its collider, then
	/// plays the squeeze animation and spawns cream on the hit object. It also adds one to that
	/// cupcake's progress.
	/// </summary>
	protected bool OnCreamMoving(DragObject sender,Vector2 delta)
	{
		GameObject hitObject;
		Vector3 hitPoint;
		Vector3 pos=sender.transform.FindChild("point").position;
		bool result =TouchPointHitFood(UICamera.mainCamera.WorldToScreenPoint(pos), out hitObject, out hitPoint);
		if (result&&mCanDropCream) 
		{
			mCanDropCream=false;
			sender.RemoveEventFocus();
			sender.GetComponent<BoxCollider>().enabled=false;
			Entity bagAnimation=sender.transform.FindChild("PR_piping01").GetComponent<Entity>();
			bagAnimation.PlayAnimation("PR_piping01",0.1f,0.9f);
			// When the squeeze ends, the bag goes back to the tray with its tray handlers
			// restored. OnGoBack then checks whether both cakes are creamed. The handler removes
			// itself, so a bag used again does not run it twice.
			Entity.EventAnimationCompleted onSqueezed=null;
			onSqueezed=delegate {
				bagAnimation.OnAnimationCompleted-=onSqueezed;
				sender.GetComponent<BoxCollider>().enabled=true;
				sender.transform.parent=mCreamRoot;
			
				sender.OnMoving+=OnCreamFreezeMoving;
				sender.OnMoving-=OnCreamMoving;
				sender.OnMoveEnd-=OnCreamMoveEnd;
				// Removing the handler before adding it keeps OnCreamGoBack subscribed only once,
				// however many squeezes this bag performs.
				sender.OnGoBack-=OnCreamGoBack;
				sender.OnGoBack+=OnCreamGoBack;
				sender.gameObject.AddComponent<UIDragScrollView>();
				sender.CanDragMove=false;
				sender.GoBack(true);
				
				ShowDesktop();
				FreezeObject(false);
			};
			bagAnimation.OnAnimationCompleted+=onSqueezed;

			//打奶油 流动的声音
			if(!Common.IsPlaySoundEffect("P004:005"))
			{
				Common.PlaySoundEffect("P004:005",0.0f,true,1.0f,false);
			}
			// The cream prefab is chosen by the bag's name. For example, a bag named "1" loads
			// PR_Cream1.
			GameObject creamObject=WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_Cream"+sender.name,hitObject,true);
			creamObject.transform.localPosition=Vector3.zero;
			creamObject.transform.localScale=Vector3.one*0.1f;
			mCreamFruitInfo[int.Parse(hitObject.transform.parent.name)]++;
			
			// Removing the hit collider stops the same cupcake from taking cream a second time.
			Destroy(hitObject.GetComponent<MeshCollider>());
			TweenParms parms=new TweenParms();
			parms=new TweenParms();
			// The cream sinks 0.0116 over 0.75 s while growing from 0.1 to full size over 1.8 s,
			// and the flowing sound stops when the growth ends.
			parms.Prop("localPosition",Vector3.down*0.0116f);
			HOTween.To(creamObject.transform,0.75f,parms);
			parms=new TweenParms();
			parms.Prop("localScale",new Vector3(1.47f,1.8f,1.47f));
			parms.OnComplete(delegate {
				if(Common.IsPlaySoundEffect("P004:005"))
				{	
					Common.StopSoundEffect("P004:005");
				}
			});
			HOTween.To(creamObject.transform,1.8f,parms);
		}
		return false;
	}

	
	/// <summary>
	/// Once both cakes are creamed the desktop is left hidden, because OnCreamGoBack is about to
	/// switch the tray to the sugar and fruit phase.
	/// </summary>
	protected bool OnCreamMoveEnd(DragObject sender)
	{
		if(!QueryCreamDone())
			ShowDesktop();
		if (Common.IsPlaySoundEffect ("P004:005")) 
		{
			Common.StopSoundEffect("P004:005");
		}
		return false;
	}

    /// <summary>
    /// If the bag was lifted, this puts it back into the tray and restores freeze mode and scroll
    /// forwarding, the same way sugar does.
    /// </summary>
    protected bool OnCreamTouchEnd(DragObject sender)
    {
		if(sender.CanDragMove)
		{
			sender.transform.parent=mCreamRoot;
			sender.OnMoving+=OnCreamFreezeMoving;
			sender.OnMoving-=OnCreamMoving;
			sender.OnMoveEnd-=OnCreamMoveEnd;
			sender.gameObject.AddComponent<UIDragScrollView>();
			sender.CanDragMove=false;
		}
		// Cancelling a pending DelaySetTrue and clearing the flag keep the next lift from being
		// armed too early.
		CancelInvoke("DelaySetTrue");
		mCanDropCream = false;
		FreezeObject (false);
		return false;
    }

	/// <summary>
	/// Runs after a bag finishes returning to the tray. Once both cupcakes are creamed it hides the
	/// desktop and, 0.75 s later, lays out the sugar and fruit tray.
	/// </summary>
	protected bool OnCreamGoBack(DragObject sender)
	{
		if (QueryCreamDone()) 
		{
			HideDesktop(false);
			Invoke("DelayShowDesktop",0.75f);
		}

		return false;
	}

	//===================================== 果酱界面 =========================================
	
	protected bool OnSauceTouchBegin(DragObject sender)
	{		
		CancelInvoke("AutoScrollView");
		if (!Common.IsPlaySoundEffect ("Common:013")) 
		{
			Common.PlaySoundEffect("Common:013");
		}

		mTouchPos = UICamera.currentTouch.pos;
		FreezeObject (true);
		return false;
	}

	/// <summary>
	/// Uses the same lift sequence as OnSugarFreezeMoving, with a tilt of (0, 0, 160). It stores
	/// the bottle's shadow in the field that sugar also uses.
	/// </summary>
	protected bool OnSauceFreezeMoving(DragObject sender,Vector2 delta)
	{
		if(sender.CanDragMove)
		{
			return false;
		}
		if (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxMoveHeightInNGUI)
		{
			
			sender.CanDragMove=true;
			sender.transform.parent=mUIRoot.transform;
			Destroy(sender.gameObject.GetComponent<UIDragScrollView>());
		
			HOTween.To(sender.transform,0.3f,"localRotation",new Vector3(0.0f,0.0f,160.0f));
			Vector3 pos = UICamera.currentTouch.pos;
			pos.z=sender.transform.position.z;
			pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
			pos = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(pos);
			sender.SetRealPos(pos);
			HideDesktop(false);
			
		
			sender.OnMoving-=OnSauceFreezeMoving;
			sender.OnMoving+=OnSauceMoving;
			sender.OnMoveEnd+=OnSauceMoveEnd;

			mCurSugarShadow = WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject,"SC_shadow01_01");
			mTouchShadowScale=mCurSugarShadow.transform.localScale;

			HOTween.To(mCurSugarShadow.transform,0.1f,"localScale",Vector3.zero);

		}
		return true;
	}

	
	/// <summary>
	/// Pours when the cooldown has run out and the move delta is at least 20 pixels, and then waits
	/// 0.15 s before the next pour. Sauce has no quantity limit.
	/// </summary>
	protected bool OnSauceMoving(DragObject sender,Vector2 delta)
	{
		
		if (mCDTime <= 0.0f && delta.magnitude>=20.0f)
		{
			if(!Common.IsPlaySoundEffect("P004:006"))
			{
				Common.PlaySoundEffect ("P004:006");
			}
			ShowNextStep(false);
			RegisterClickNextButton();
			mCDTime = 0.15f;
			TriggerSauce(sender.gameObject,sender.Tag);
		}
		else
		{
			mCDTime -= Time.deltaTime;
		}
	
		return false;
	}


	protected bool OnSauceMoveEnd(DragObject sender)
	{
		ShowDesktop();
		if (Common.IsPlaySoundEffect ("P004:006")) 
		{
			Common.StopSoundEffect("P004:006");
		}
		return false;
	}

    /// <summary>
    /// Returns a lifted bottle to mSauceRoot, restores its freeze-mode handlers and regrows its
    /// shadow.
    /// </summary>
    protected bool OnSauceTouchEnd(DragObject sender)
    {
    	//滑动回事变成跟随滑动回去否则复原
		if(sender.CanDragMove)
		{
			sender.transform.parent=mSauceRoot;
			sender.OnMoving+=OnSauceFreezeMoving;
			sender.OnMoving-=OnSauceMoving;
			sender.OnMoveEnd-=OnSauceMoveEnd;
			sender.gameObject.AddComponent<UIDragScrollView>();
			sender.CanDragMove=false;
			HOTween.To(mCurSugarShadow.transform,0.2f,"localScale",mTouchShadowScale);

		}
		FreezeObject (false);
		return false;
    }

	//================================ 取材料 如水果 =================================

	protected DragObject mTouchingFruit;

	/// <summary>
	/// Remembers the fruit model's world rotation, then turns it toward the local rotation of the
	/// hidden original fruit found through the clone's numeric name.
	/// </summary>
	protected bool OnFruitTouchBegin(DragObject sender)
	{

		CancelInvoke("AutoScrollView");
		if (!Common.IsPlaySoundEffect ("Common:013")) 
		{
			Common.PlaySoundEffect("Common:013");
		}
		mTouchingFruit = sender;
        // Raycasts during this drag count only colliders whose names contain "CakeFruit".
        mFoodTypeName = "CakeFruit";
		mTouchPos = UICamera.currentTouch.pos;
		mFruitOriginRotation = sender.transform.GetChild (0).rotation;


		HOTween.To (sender.transform.GetChild (0), 0.1f, "localRotation", mFruitRoot.GetChild (int.Parse (sender.name)-1).localRotation);
		return false;
	}

	/// <summary>
	/// Before the lift, this only waits for the upward threshold and then detaches the fruit. After
	/// the lift, every move raycasts from the fruit model named PR_CakeFruit plus the fruit's name,
	/// and drops the fruit on a cupcake whose progress is odd.
	/// </summary>
	protected bool OnFruitMoving(DragObject sender,Vector2 delta)
	{
		if (sender.CanDragMove) 
		{
			GameObject hitObject;
			Vector3 hitPoint;
			string fruitName = "CakeFruit";
			bool result=TouchPointHitFood(UICamera.mainCamera.WorldToScreenPoint(sender.transform.FindChild("PR_" + fruitName + sender.name).position), out hitObject, out hitPoint);
			if (result&&QuerySpecifiedStepDone(int.Parse(hitObject.transform.parent.name),1))
			{
				// Marks the cupcake as topped. QueryDone waits for both cupcakes to reach this
				// value.
				mCreamFruitInfo[int.Parse(hitObject.transform.parent.name)]=3;
				Vector3 dropPos = UICamera.mainCamera.WorldToScreenPoint (sender.transform.position);
				// The fruit's screen position is turned back into world space at a fixed depth of
				// 0.45 from the main camera, which is where the placed fruit appears.
				dropPos.z = 0.45f;
				dropPos = Camera.main.ScreenToWorldPoint(dropPos);
				GameObject targetFruit=WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_" + fruitName + sender.name, hitObject, true);
				targetFruit.transform.localScale = Vector3.one * 0.45f;
				targetFruit.transform.position = dropPos;
				// The new fruit is now one of the hit object's children. If there is more than one
				// child, the oldest one shrinks and is destroyed, so a new fruit replaces an
				// earlier one.
				if(hitObject.transform.childCount>1)
				{
					GameObject targetChild=hitObject.transform.GetChild(0).gameObject;
					TweenParms childParms=new TweenParms();
					childParms.Prop("localScale",Vector3.zero);
					childParms.OnComplete(delegate {
						Destroy(targetChild);
					});
					HOTween.To(targetChild.transform,0.75f,childParms);
				}
				TweenParms parms=new TweenParms();
				parms.Prop("localPosition",Vector3.up*0.03f);
				parms.Prop("localScale",Vector3.one*0.405f);
				parms.OnComplete(delegate {
					FreezeObject(false);
					ShowNextStep(false);
					RegisterClickNextButton();
				});
				HOTween.To(targetFruit.transform,1.0f,parms);

				// The tray fruit is hidden and sent back home. When it arrives it reappears, grows
				// from zero to full size and gets its original model rotation back.
				sender.gameObject.SetActive(false);
				sender.RemoveEventFocus();
				sender.transform.parent=mFruitCloneRoot;
				sender.gameObject.AddComponent<UIDragScrollView>();
				sender.CanDragMove=false;
				sender.GoBack(true);
				sender.OnGoBack+=delegate(DragObject dragObject) {
					
					sender.gameObject.SetActive(true);
					sender.transform.localScale = Vector3.zero;
					sender.transform.GetChild(0).rotation = mFruitOriginRotation;
					HOTween.To(sender.transform,1.0f,"localScale",Vector3.one);
					
					
					return false;
				};
				ShowDesktop();
			}
			return false;
		} 
		else 
		{
			if (WJUtils.Pixel2Ngui (UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxMoveHeightInNGUI) 
			{
				sender.CanDragMove = true;
				sender.transform.parent = mUIRoot.transform;
				Destroy (sender.gameObject.GetComponent<UIDragScrollView> ());

				Vector3 pos = UICamera.currentTouch.pos;
				pos.z = sender.transform.position.z;
				pos = UICamera.mainCamera.ScreenToWorldPoint (pos);
				pos = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint (pos);
				sender.SetRealPos (pos);
				HideDesktop (false);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// If the fruit was lifted, it is reparented to the clone tray and given back scroll
	/// forwarding. In every case its model rotates back to the rotation stored at touch begin.
	/// </summary>
	protected bool OnFruitTouchEnd(DragObject sender)
	{		
		if (sender.CanDragMove) {
			sender.transform.parent = mFruitCloneRoot;
			sender.gameObject.AddComponent<UIDragScrollView> ();
			sender.CanDragMove = false;
		}
		HOTween.To (sender.transform.GetChild (0), 0.25f, "rotation", mFruitOriginRotation);
		ShowDesktop ();
		return false;
	}

    /// <summary>
    /// Before each food is handed to PushFinalGood, a descendant named CakeFruit, if one is found,
    /// loses its MeshCollider.
    /// </summary>
    protected override void OnNotifyPushFinalGoods()
    {
        base.OnNotifyPushFinalGoods();
        for (int i = 0; i < mFoodList.Count; i++)
        {
            GameObject fruit=WJUtils.FindGameObjectByNameInAllChildren(mFoodList[i],"CakeFruit");
            if(fruit!=null)
                Destroy(fruit.GetComponent<MeshCollider>());
            PushFinalGood(mFoodList[i]);
        }
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P004;
    }  
}
