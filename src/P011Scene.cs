/*
 * Builds a cooking page where food made from stored values sits on plates, and the player lifts
 * sugar and cream items out of a scrolling desk tray to sprinkle particles on the food or paint
 * onto it. InitGame runs Initialize first to cache the scene roots and plate slots, then places
 * the edge bounds, builds the food for the current food id and hooks drag handlers onto the tray
 * items. Each tray item starts with a freeze moving handler, and an upward drag past
 * mMaxMoveHeightInNGUI lifts it under the UI root and swaps in the real moving handler. Its
 * touch-end handler swaps the handlers back and returns it to the tray. Food rigidbodies stay
 * kinematic until DelayUseForce releases them, and OnNotifyPushFinalGoods strips joints and drag
 * bodies before each food is handed to PushFinalGood.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P011Scene : PCookRoom {
	//fruit prefab组件
	protected GameObject mFruit = null;
	//candy prefab组件
	protected GameObject mCandy = null;
    //ScrollView 可控面板
    protected UIScrollView mScrollView = null;
	//记录第二场景食材列表
	protected List<GameObject> mFoodList = null;
	//记录食材里托盘列表
	protected List<Transform> mDiskList = null;
	//UI Root
	protected GameObject mUIRoot = null;
	//食材所在节点
	protected GameObject mIngredientRoot = null;
	//game object的父级节点
	protected GameObject mArt = null;
	/// <summary>
	/// Parent of the draggable sugar items; InitSugar adds a DragObject to each child, and
	/// OnSugarTouchEnd returns lifted items here.
	/// </summary>
	protected Transform mSugarRoot = null;
	/// <summary>
	/// Parent of the cream items; a child named 00 gets no drag handling, and OnCreamTouchEnd
	/// returns lifted items here.
	/// </summary>
	protected Transform mCreamRoot = null;
	//拖动操作使用的实际屏幕点按手指移动的最大距离（NGUI用单位）
	protected float mMaxMoveHeightInNGUI = 80.0f;
	//撒糖的时间间隔
	protected float mCDTime = 0.2f;
	//初始Z值，支持调整
	protected float mZValue = 0.955f;
	//食材类型
	protected string mFoodTypeName = "Not Set";
	//记录按下第二场景食材的点
	protected Vector2 mTouchPos = Vector2.zero;

	/// <summary>
	/// Shadow scale saved when a sugar item is lifted, because the shadow is tweened to zero while
	/// lifted and OnSugarTouchEnd restores this value.
	/// </summary>
	protected Vector3 mTouchShadowScale = Vector3.zero;

	/// <summary>
	/// Screen-space ends of the current paint segment; after each segment the end becomes the next
	/// start, so successive moves join into one line.
	/// </summary>
	protected Vector3 mDrawStartPos = Vector3.zero;
	protected Vector3 mDrawEndPos = Vector3.zero;

	/// <summary>
	/// Number of sugar sound plays still counted as running; OnSugarMoving caps it at 3, and
	/// DeduceSugarAudioNum lowers it after each clip's length.
	/// </summary>
	protected int mSugarAudioNum = 0;
	/// <summary>
	/// Remaining sugar shakes; each shake lowers it, and once it is 0 or below, shakes play another
	/// sound instead of spawning particles.
	/// </summary>
	protected int mSugarNum = 75;
	//当前影子
	protected GameObject mCurSugarShadow = null;
	/// <summary>
	/// Board being painted by a cream item; it is null when no stroke is open, so the next hit on
	/// food starts a fresh stroke.
	/// </summary>
	protected LBDrawingboard mCurDrawingboard = null;

	protected Color mJamColor = Color.red;

	/// <summary>
	/// Paint colours for cream items, chosen by the item's name parsed as a number minus one.
	/// </summary>
	public Color[] drawColor = null;
	/// <summary>
    /// 当前食材编号
    /// </summary>
    protected int mCurFoodId = 0;
	/// <summary>
    /// 画板索引
    /// </summary>
    protected int mDrawIndex = 0;

    /// <summary>
    /// Bodies built for the food; they start kinematic and DelayUseForce turns them non-kinematic.
    /// </summary>
    protected List<Rigidbody> mRigidBodyList = null;
	
	protected override void SuperAwake()
    {
        base.SuperAwake();
        // Sets the base class camera X rotation for this page after the base awake has run.
        mCameraRotateX = 1.8f;
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }
	#region override methods
    protected override void InitGame()
    {
        // Order matters: Initialize caches the roots and plate list that the collider, food and
        // desktop setup below all use.
        base.InitGame();
		Initialize();
		InitSceneCollider();
		InitFood();

		InitDesktopSwitchButton();
		ShowDesktop();

        // The auto scroll fires after 1 second unless a sugar or cream touch cancels it first. The
        // move below shifts the content left by its overflow width, so with content 1500 wide in a
        // 1024 panel it moves by -476 to show the far end.
        Invoke("AutoScrollView", 1f);
        mScrollView.MoveRelative(new Vector3(-(mScrollView.bounds.size.x - mScrollView.panel.width), 0, 0));
    }
	#endregion


	protected void Initialize()
	{
		// Reads the food id, then caches the children of Art's Disk as plate slots in child order,
		// followed by the UI scroll view and the desk's sugar and cream parents.
		mCurFoodId = QueryCurFoodId();

		mArt = GameObject.Find("Art");
		Transform disk = WJUtils.FindGameObjectByNameInAllChildren(mArt, "Disk").transform;
		mDiskList = new List<Transform>();
		for (int i = 0; i < disk.childCount; i ++)
		{
			mDiskList.Add(disk.GetChild(i));
		}

		mUIRoot = GameObject.Find("UI Root");

		mScrollView = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "ScrollView").GetComponent<UIScrollView>();
        // The panel is stretched to the full screen width in NGUI units, with a fixed height of
        // 768.
        mScrollView.panel.SetRect(0, 0, WJUtils.Pixel2Ngui(Screen.width), 768.0f);
		mIngredientRoot = WJUtils.FindGameObjectByNameInAllChildren(mUIRoot, "Desk");
		mSugarRoot = WJUtils.FindGameObjectByNameInAllChildren(mIngredientRoot, "Sugar").transform;

		mCreamRoot = WJUtils.FindGameObjectByNameInAllChildren(mIngredientRoot, "Cream").transform;
	}

    protected void InitJamColor()
    {
        // The four channels are read one by one into a Color32, and its conversion to Color scales
        // each byte to the 0 to 1 range.
        Color32 jamColor;
        jamColor.g = (byte)GetData("P017_Color_G");
        jamColor.b = (byte)GetData("P017_Color_B");
        jamColor.r = (byte)GetData("P017_Color_R");
        jamColor.a = (byte)GetData("P017_Color_A");
        mJamColor = jamColor;
    }

	/// <summary>
	/// Each sugar child gets a DragObject tagged with its 1-based position, which TriggerSugar uses
	/// as the particle id. Dragging starts disabled, so the freeze handler alone decides when an
	/// item leaves the tray.
	/// </summary>
	protected void InitSugar()
	{
		DragObject drag = null;
		for (int i = 0; i < mSugarRoot.childCount; i ++)
		{
			drag = mSugarRoot.GetChild(i).gameObject.AddComponent<DragObject>();
			drag.TouchEffectPositionBy = new Vector3(0, 0, -250.0f);
            drag.TouchEffectRotationBy = Vector3.zero;
            drag.TouchEffectScaleBy = Vector3.one * 0.12f;
            drag.Tag = i + 1;
			drag.TagGo = drag.transform.parent.gameObject;
			drag.CanDragMove = false;
			drag.IsSmoothMove = true;
			
			drag.OnTouchBegin += OnSugarTouchBegin;
			drag.OnTouchEnd += OnSugarTouchEnd;
			drag.OnMoving += OnSugarFreezeMoving;
		}
	}

	/// <summary>
	/// Works like InitSugar, but skips the child named 00 and sets no tag or touch offset; cream
	/// items choose their paint colour by name instead.
	/// </summary>
	protected void InitCream()
	{
		DragObject drag = null;
		for (int i = 0; i < mCreamRoot.childCount; i ++)
		{
			if (mCreamRoot.GetChild(i).name == "00")
			{
				continue;
			}
			drag = mCreamRoot.GetChild(i).gameObject.AddComponent<DragObject>();
			drag.TouchEffectPositionBy = Vector3.zero;
			drag.TouchEffectRotationBy = Vector3.zero;
			drag.TouchEffectScaleBy = Vector3.one * 0.12f;
			drag.CanDragMove = false;
			drag.IsSmoothMove = true;
			
			drag.OnTouchBegin += OnCreamTouchBegin;
			drag.OnTouchEnd += OnCreamTouchEnd;
			drag.OnMoving += OnCreamFreezeMoving;
		}
	}

	protected void InitFood()
	{
		// Only ids 1003 and 1006 build food, and the sugar and cream setup below runs for every
		// id.
		switch (mCurFoodId)
        {
            case 1003:
                InitFood1003();
                break;
            case 1006:
                InitFood1006();
                break;
		}
		InitSugar();
		InitCream();
	}

	protected void AutoScrollView()
    {
		// Reached through Invoke by its name string from InitGame, so the method name and that
		// string must stay the same.
		WJNGUITools.ScrollViewAutoScroll(mScrollView, 4, 0f);
    }

	/// <summary>
	/// Builds one candy per stored entry. Entry i goes onto mDiskList[i], so the stored count must
	/// not exceed the number of plates.
	/// </summary>
	protected void InitFood1003()
    {
		mFoodList = new List<GameObject>();
        mRigidBodyList = new List<Rigidbody>();
		mFoodTypeName = "SoftCakeMask";
		int count = (int)GetData("P008_Count");

        int fruitId = 0;
        string fruitName = string.Empty;
        string stickName = string.Empty;
        Color32 color32;
        color32.g = (byte)GetData("P009_Color_G");
        color32.b = (byte)GetData("P009_Color_B");
        color32.r = (byte)GetData("P009_Color_R");
        color32.a = (byte)GetData("P009_Color_A");
        Color powderCandyColor = color32;
        // The wrap keeps the stored RGB values but gets a fixed alpha of 170/255, about 0.67.
        powderCandyColor.a = 170.0f / 255.0f;

        for (int i = 0; i < count; i ++)
		{
		    //拿到水果和棒子的ID
            fruitId = (int)GetData("P008_Fruit_0" + i);
            // A stored id is appended after a 0, so fruit id 3 gives PR_CandyFruit03. An id of 0
            // picks a random fruit and stick from 1 to 5, because integer Random.Range excludes
            // its upper bound of 6.
            fruitName = "PR_CandyFruit0" + fruitId;
            stickName = "PR_stick0" + (string)GetData("P008_Stick_0" + i);
            if (fruitId == 0)
            {
                fruitId = UnityEngine.Random.Range(1, 6);
                fruitName = "PR_CandyFruit0" + fruitId;
                stickName = "PR_stick0" + UnityEngine.Random.Range(1, 6);
            }
            //创建一个空的物体
            GameObject tmp = new GameObject("SoftCakeMask");
            tmp.transform.parent = mDiskList[i];
            tmp.transform.localPosition = Vector3.zero;
            tmp.transform.localRotation = Quaternion.identity;
            //设置大小
            tmp.transform.localScale = Vector3.one * 1.1f;
            //创建糖果
            GameObject candyGo = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + fruitName, tmp, true);
            candyGo.name = "SoftCakeMask";
			//添加mesh碰撞器
			candyGo.AddComponent<MeshCollider>().convex = true;
			// Candy and stick each get a drag body with vertical movement scaled to 0.6. Both
			// start kinematic, so the pieces hold their place until DelayUseForce.
			candyGo.AddComponent<LBDragRigidBody>().MoveScale = new Vector3(1, 0.6f, 1);
			candyGo.AddComponent<CollisionTag>().TagType = CollisionTag.Type.C_nor;
			candyGo.AddComponent<CollisionAudioSource>();

            candyGo.rigidbody.drag = 0.5f;
            candyGo.rigidbody.isKinematic = true;

            mRigidBodyList.Add(candyGo.rigidbody);
            //创建棒子
            GameObject stickGo = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + stickName, candyGo, true);
            //需要对应调节放置
            if (fruitId == 1)
            {
                stickGo.transform.localPosition = new Vector3(0, 0.06f, 0);
                stickGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            }
            else if (fruitId == 3)
            {
                stickGo.transform.localPosition = new Vector3(0, 0.074f, 0);
                stickGo.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            }
            else
            {
                stickGo.transform.localPosition = new Vector3(0, 0.1f, 0);
                stickGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            }
			//添加mesh碰撞器
			stickGo.AddComponent<MeshCollider>().convex = true;
			//添加节点间
			stickGo.AddComponent<FixedJoint>().connectedBody = candyGo.rigidbody;
			// The joint ties the stick to the candy body so the two move as one;
			// OnNotifyPushFinalGoods removes it before the food is finished.
			stickGo.AddComponent<LBDragRigidBody>().MoveScale = new Vector3(1, 0.6f, 1);
            
            stickGo.rigidbody.drag = 0.5f;
            stickGo.rigidbody.isKinematic = true;

            mRigidBodyList.Add(stickGo.rigidbody);
            //加载蒙皮
            GameObject mengPiGo = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + fruitName + "_Wrap", candyGo, true);
            mengPiGo.renderer.material.color = powderCandyColor;
            mengPiGo.renderer.material.SetFloat("_Cutoff", 1.0f);
            //加载影子
            WJUtils.InstantiatePrefab("Projectors/ShadowProjector", candyGo, true);
            //加载绘图用的
            stickGo = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + fruitName + "_draw", candyGo, true);
            // This copy is scaled to 1.02 so paint shows over the candy. If the candy prefab has
            // no children of its own, it lands at child index 3 after the stick, wrap and shadow,
            // the index stored in mDrawIndex.
            stickGo.transform.localScale = Vector3.one * 1.02f;
            if (fruitId == 3)
            {
                // Fruit 3 is laid down by turning its whole holder 90 degrees about X and shifting
                // it after all the children are built.
                tmp.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
                tmp.transform.localPosition = new Vector3(0, 0.053f, -0.067f);
            }

			//记录画图用的index索引
			mDrawIndex = 3;
            mFoodList.Add(tmp);
		}
        //使用呆滞一小会，请勿删除
        Invoke("DelayUseForce", 0.35f);
    }

	/// <summary>
	/// Builds a single food on plate slot 3 from three bread slices at local Z offsets of +0.0433,
	/// 0 and -0.0433, with jam layers at +0.032 and -0.0178 between them.
	/// </summary>
	protected void InitFood1006()
    {
        InitJamColor();
		mFoodList = new List<GameObject>();
		mFoodTypeName = "SoftCakeMask";
        mRigidBodyList = new List<Rigidbody>();

		GameObject tmp = new GameObject("SoftCakeMask");
		
		tmp.transform.parent = mDiskList[3];
		tmp.transform.localRotation = Quaternion.Euler(Vector3.left * 90);	
	
		int id = -1;
		string[] breadName = new string[] {"PR_streusel_slice_01", "PR_streusel_slice_02", "PR_streusel_slice_03", "PR_streusel_slice_04", "PR_streusel_slice_05"};
		string[] jamName = new string[] {"PR_streusel_jam_01", "PR_streusel_jam_02", "PR_streusel_jam_03", "PR_streusel_jam_04", "PR_streusel_jam_05"};
		// The stored bread id is 1-based, so a stored value of 3 gives index 2 and picks
		// PR_streusel_slice_03 and PR_streusel_jam_03.
		id = (int)GetData("P005_Bread_00") - 1;//这个场景点击面包的时候保存相应数据

		GameObject part = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + breadName[id], tmp, true);
		part.transform.localPosition = Vector3.forward * 0.0433f;
		SetFoodState(part.renderer.material);
		part = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + breadName[id], tmp, true);
		// The middle slice goes on the built-in Ignore Raycast layer, so the default raycasts in
		// TouchPointHitFood pass through it.
		part.layer = LayerMask.NameToLayer("Ignore Raycast");
		SetFoodState(part.renderer.material);
		part = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + breadName[id], tmp, true);
		part.transform.localPosition = Vector3.back * 0.0433f;
		SetFoodState(part.renderer.material);

		// The colliders are combined while only the three slices exist, and the resulting shared
		// mesh is reused for the draw part below.
		MeshCollider meshCollider = CombineAllMeshCollider(tmp, true);
		meshCollider.convex = true;

		// With three slices and two jam layers added first, the draw part becomes child index 5,
		// matching this value.
		mDrawIndex = 5;
		part = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + jamName[id], tmp, true);
		part.transform.localScale = new Vector3(1, 1, 1.1f);
		part.transform.localPosition = Vector3.forward * 0.032f;
		part.renderer.material.color = mJamColor;

		part = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + jamName[id], tmp, true);
		part.transform.localScale = new Vector3(1, 1, 1.1f);
		part.transform.localPosition = Vector3.back * 0.0178f;
		part.renderer.material.color = mJamColor;

		tmp.AddComponent<CollisionTag>().TagType = CollisionTag.Type.C_nor;
		tmp.AddComponent<CollisionAudioSource>();
		part = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_streusel_draw", tmp, true);
		// The draw part uses the merged bread mesh for both display and collision and is scaled to
		// 1.05. Its collider stays off until a cream stroke starts on it in OnCreamMoving.
		part.GetComponent<MeshFilter>().mesh = meshCollider.sharedMesh;
		part.GetComponent<MeshCollider>().sharedMesh = meshCollider.sharedMesh;
		part.GetComponent<MeshCollider>().enabled = false;
		part.transform.localScale = Vector3.one * 1.05f;

		// The holder is scaled 1.5 in X and Y and then given a drag body with vertical movement
		// scaled to 0.5. It starts kinematic, like the candy pieces.
		tmp.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		tmp.AddComponent<LBDragRigidBody>().MoveScale = new Vector3(1, 0.5f, 1);
		tmp.rigidbody.drag = 0.5f;
		tmp.rigidbody.isKinematic = true;
        tmp.transform.localPosition = Vector3.zero;//推向碰撞器
		mFoodList.Add(tmp);
        mRigidBodyList.Add(tmp.rigidbody);
        //加载影子
        WJUtils.InstantiatePrefab("Projectors/ShadowProjector", tmp, true);

        //使用呆滞一小会，请勿删除
        Invoke("DelayUseForce", 0.35f);
    }


	/// <summary>
    /// 设置面包的状态：添加不同的蜂蜜或黄油
    /// </summary>
	protected void SetFoodState(Material foodMaterial)
	{
		// Stored state 1, 2 or 3 sets exactly one of the three texture weights to 1; any other
		// state leaves all three at 0.
		float butterWeight = 0.0f ;
		float honeyWeight = 0.0f ;
		float creamWeight = 0.0f ;
		
		int state = (int)GetData("P019_State") ;
		switch (state)
		{
			case 1:
				butterWeight = 1.0f ;
				break ;
			case 2:
				honeyWeight = 1.0f ;
				break ;
			case 3:
				creamWeight = 1.0f ;
				break ;
		}
		
		foodMaterial.SetFloat("_TexWeight1", butterWeight) ;
		foodMaterial.SetFloat("_TexWeight2", honeyWeight) ;
		foodMaterial.SetFloat("_TexWeight3", creamWeight) ;
		
	}

	/// <summary>
	/// Inits the size of the scene collider.
	/// 根据相机屏幕坐标导入预制体计算位置和大小
	/// </summary>
	protected void InitSceneCollider()
	{
        // The left and right bounds are fixed to the screen edges with the same 0.15 argument, and
        // the boolean picks which edge each one follows.
        FixedToScreenEdge("Art/Bounds/left", true, 0.15f);
        FixedToScreenEdge("Art/Bounds/right", false, 0.15f);
	}

    /// <summary>
    /// 忽略物理碰撞一小会
    /// </summary>
    protected void DelayUseForce()
    {
        // Called by name through Invoke 0.35 s after the food is built. Every body in
        // mRigidBodyList is released, including the 1003 sticks, which are not in mFoodList.
        for (int i = 0; i < mRigidBodyList.Count; i++)
        {
            mRigidBodyList[i].isKinematic = false;
        }
    }

	/// <summary>
    /// 参数一：点击的屏幕坐标转为成world坐标点
    /// 参数二：输出，射线碰撞到的物体
    /// 参数三：输出，返回射线碰撞的点
    /// </summary>
    protected bool TouchPointHitFood(Vector3 touchPos, out GameObject hitGameObject, out Vector3 hitPoint)
    {
        // The ray starts from a screen point. RaycastAll uses the default layer mask, so Ignore
        // Raycast objects are never hit.
        Ray ray = Camera.main.ScreenPointToRay(touchPos);
        RaycastHit[] hits;
        hits = Physics.RaycastAll(ray);
        hitGameObject = null;
        hitPoint = Vector3.zero;

        // Returns the first hit in array order whose collider name contains mFoodTypeName. On a
        // miss the outputs stay null and zero.
        for (int i = 0; i < hits.Length; ++i)
        {
			if (hits[i].collider.name.Contains(mFoodTypeName))
            {
                hitGameObject = hits[i].collider.gameObject;
                hitPoint = hits[i].point;
                return true;
            }
        }
        return false;   //未命中道具  
    }

	protected void SetKinematic(bool isKinematic = false)
    {
        // Sets the Rigidbody on each holder in mFoodList; SetKinematicFalse is the form with no
        // argument.
        for (int i = 0; i < mFoodList.Count; i ++)
        {
            mFoodList[i].GetComponent<Rigidbody>().isKinematic = isKinematic;
        }
    }
    protected void SetKinematicFalse()
    {
        SetKinematic(false);
    }

	protected void TriggerSugar(GameObject bottle, int id)
	{
		GameObject food = null;
		Vector3 hitPoint = Vector3.zero;
		//得到scoop的绝对坐标，转换屏幕坐标之后传入函数判断
		Vector3 touchPos = bottle.transform.FindChild("point").position;

		// The ray comes from the item's child named point, projected to screen space with the UI
		// camera.
		bool isHit = TouchPointHitFood(UICamera.mainCamera.WorldToScreenPoint(touchPos), out food, out hitPoint);
		if (isHit)
		{
            // On a food hit, the particle is placed at the hit point moved by -0.01 in Z.
            CandyParticle.Generate(id, "SoftCakeMask", false).transform.position = hitPoint + new Vector3(0, 0, -0.01f);
		}
		else
		{
			// On a miss, the screen point is mapped back into the world with the main camera at
			// depth mZValue, then jittered in Z by up to 0.08 either way.
			hitPoint = UICamera.mainCamera.WorldToScreenPoint(touchPos);
			hitPoint.z = mZValue;
			hitPoint = Camera.main.ScreenToWorldPoint(hitPoint);
			CandyParticle.Generate(id, "SoftCakeMask", false).transform.position = hitPoint + new Vector3(0, 0, Random.Range(-0.08f, 0.08f));
		}
	}

	/// <summary>
    /// 辅助获得颜色对应index
    /// </summary>
    public int GetIndexFromColor(Color color)
    {
        // Exact equality with five fixed colours gives 1 to 5, and any other colour gives 0. Each
        // Color32 is converted to a float Color first, so only colours built from the same bytes
        // match.
        int index = 0;
        if (color == (Color)new Color32(254, 184, 58, 255))
        {
            index = 1;
        }
        else if (color == (Color)new Color32(131, 234, 254, 255))
        {
            index = 2;
        }
        else if (color == (Color)new Color32(247, 108, 54, 255))
        {
            index = 3;
        }
        else if (color == (Color)new Color32(103, 59, 17, 255))
        {
            index = 4;
        }
        else if (color == (Color)new Color32(163, 246, 75, 255))
        {
            index = 5;
        }
        return index;
    }

	protected void DeduceSugarAudioNum()
	{
		// Scheduled after each sugar sound for the length of its clip, which frees one slot under
		// the 3-sound cap.
		mSugarAudioNum --;
	}

    #region Events

    protected bool OnSugarTouchBegin(DragObject sender)
    {
        CancelInvoke("AutoScrollView");
        // Resets the shake cooldown and records the press point that OnSugarFreezeMoving measures
        // against.
        mCDTime = 0.2f;
        // play sound
		if (!Common.IsPlaySoundEffect("Common:013"))
        {
			Common.PlaySoundEffect("Common:013");
        }
        //记下最开始按下的点
        mTouchPos = UICamera.currentTouch.pos;
        return false;
    }

    protected bool OnSugarFreezeMoving(DragObject sender, Vector2 delta)
    {
        if (sender.CanDragMove)
        {
            return false;
        }
        //calc delta pos between first touch and current touch
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxMoveHeightInNGUI)
        {
			// hide desk
			HideDesktop();
            //drag scroll view part
            sender.CanDragMove = true;
            sender.transform.parent = mUIRoot.transform; //set to mask parent

            Destroy(sender.gameObject.GetComponent<UIDragScrollView>());
            //应该是倒的
            HOTween.To(sender.transform, 0.3f, "localRotation", new Vector3(-30, 0, 160));
            Vector3 touchPoint = UICamera.currentTouch.pos;
            touchPoint.z = sender.transform.position.z;
            touchPoint = UICamera.mainCamera.ScreenToWorldPoint(touchPoint);
            // The touch is mapped into the world at the item's own depth, then into UI root local
            // space, the item's new parent space.
            touchPoint = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(touchPoint);
            sender.SetRealPos(touchPoint);

            // The handler swap means later moves go to OnSugarMoving until OnSugarTouchEnd swaps
            // them back.
            sender.OnMoving -= OnSugarFreezeMoving;
            sender.OnMoving += OnSugarMoving;

            sender.OnMoveBegin += OnSugarMoveBegin;
            sender.OnMoveEnd += OnSugarMoveEnd;

            // The shadow is found by name, its scale is saved, and it shrinks to zero while the
            // item is lifted.
            mCurSugarShadow = WJUtils.FindGameObjectByNameInAllChildren(sender.gameObject, "SC_shadow01_01");
            mTouchShadowScale = mCurSugarShadow.transform.localScale;
			HOTween.To(mCurSugarShadow.transform, 0.2f, "localScale", Vector3.zero);
        }
        return true;
    }

    protected bool OnSugarMoving(DragObject sender, Vector2 delta)
    {
		// play sound
		if (mCDTime <= 0 && delta.magnitude >= 30)
		{
			if (mSugarNum > 0)
			{
				// Up to 3 sugar sounds may overlap, and each play schedules DeduceSugarAudioNum
				// for that clip's length.
				if (mSugarAudioNum < 3)
				{
					Common.PlaySoundEffect("P011:002");
					mSugarAudioNum++;
					WJSound2D.PlayingEffectInfo info = Common.FindSound("P011:002");
					if (info != null)
					{
						Invoke("DeduceSugarAudioNum", info.Source.clip.length);
					}
				}
				TriggerSugar(sender.gameObject, sender.Tag);
			}
			else
			{
				if (!Common.IsPlaySoundEffect("Common:019"))
				{
					Common.PlaySoundEffect("Common:019");
				}
			}
			// The counter drops even when empty: at 1 a shake spawns a last particle and leaves 0,
			// and the next shake plays the empty sound and leaves -1. The next cooldown is 0.1 s,
			// shorter than the 0.2 s set at touch start.
			mSugarNum --;
			mCDTime = 0.1f;
            ShowNextStep(false);
		}
		else
		{
			mCDTime -= Time.deltaTime;
		}
        return false;
    }

    protected bool OnSugarMoveBegin(DragObject sender)
    { 
        return false;
    }
    protected bool OnSugarMoveEnd(DragObject sender)
    {
		//show desk
		ShowDesktop();
		// stop playing sound
		if (Common.IsPlaySoundEffect("P011:002"))
		{
			Common.StopSoundEffect("P011:002");
		}
        return false;
    }

    protected bool OnSugarTouchEnd(DragObject sender)
    {
        // Only a lifted item is restored: its parent returns to mSugarRoot, the freeze handler is
        // back, the scroll-drag component is added again and the shadow grows to its saved scale.
        if (sender.CanDragMove)
        {
            sender.transform.parent = mSugarRoot; //set to scene parent
            sender.OnMoving += OnSugarFreezeMoving;
            sender.OnMoving -= OnSugarMoving;

            sender.OnMoveBegin -= OnSugarMoveBegin;
            sender.OnMoveEnd -= OnSugarMoveEnd;

            sender.gameObject.AddComponent<UIDragScrollView>();
            sender.CanDragMove = false;
			HOTween.To(mCurSugarShadow.transform, 0.2f, "localScale", mTouchShadowScale);
        }
        return false;
    }

	protected bool OnCreamTouchBegin(DragObject sender)
    {
        // Same as the sugar touch start, except the shake cooldown is left unchanged.
        CancelInvoke("AutoScrollView");
        // play sound
		if (!Common.IsPlaySoundEffect("Common:013"))
        {
			Common.PlaySoundEffect("Common:013");
        }
        //记下最开始按下的点
        mTouchPos = UICamera.currentTouch.pos;
        return false;
    }

	protected bool OnCreamFreezeMoving(DragObject sender, Vector2 delta)
    {
        // Lifts a cream item just like OnSugarFreezeMoving, but it keeps its shadow and hooks no
        // move-begin handler.
        if (sender.CanDragMove)
        {
            return false;
        }
        //calc delta pos between first touch and current touch
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > mMaxMoveHeightInNGUI)
        {
			// hide desk
			HideDesktop();
            //drag scroll view part
            sender.CanDragMove = true;
            sender.transform.parent = mUIRoot.transform; //set to mask parent

            Destroy(sender.gameObject.GetComponent<UIDragScrollView>());
            HOTween.To(sender.transform, 0.3f, "localRotation", new Vector3(-30, 0, 160));
            Vector3 touchPoint = UICamera.currentTouch.pos;
            touchPoint.z = sender.transform.position.z;
            touchPoint = UICamera.mainCamera.ScreenToWorldPoint(touchPoint);
            touchPoint = mUIRoot.transform.worldToLocalMatrix.MultiplyPoint(touchPoint);
            sender.SetRealPos(touchPoint);

            sender.OnMoving -= OnCreamFreezeMoving;
            sender.OnMoving += OnCreamMoving;

            sender.OnMoveEnd += OnCreamMoveEnd;
        }
        return true;
    }
	
	/// <summary>
	/// A hit on a new board makes it current, turns its collider on and records the start point.
	/// Each later hit on the same board draws a segment from the last point, and a miss turns the
	/// collider off and closes the stroke.
	/// </summary>
	protected bool OnCreamMoving(DragObject sender, Vector2 delta)
	{

		GameObject food = null;
		Vector3 hitPoint = Vector3.zero;
		
		//得到scoop的绝对坐标，转换屏幕坐标之后传入函数判断
		Vector3 touchPos = sender.transform.FindChild("point").position;
		
		//使用 UI摄像机
		bool isHit = TouchPointHitFood(UICamera.mainCamera.WorldToScreenPoint(touchPos), out food, out hitPoint);
		if (isHit)
		{
            ShowNextStep(false);
			if (!Common.IsPlaySoundEffect("P011:005"))
			{
				Common.PlaySoundEffect("P011:005");
			}
			//只有点中mask，且划动了一定距离之时，才可以染色
            Transform maskParentTrm = food.transform;
            // mDrawIndex picks the draw child set while building the food: 3 for 1003 and 5 for
            // 1006.
            maskParentTrm = maskParentTrm.GetChild(mDrawIndex);
			if (mCurDrawingboard != null && mCurDrawingboard.transform == maskParentTrm)
			{
                // The line gap follows the drag speed: delta 40 gives 40/15 > 1 and so 40/5 = 8,
                // while deltas of 15 or less give 2.
                mCurDrawingboard.Linegap = delta.magnitude / 15 > 1 ? (int)(delta.magnitude / 5) : 2;
				mDrawEndPos = UICamera.mainCamera.WorldToScreenPoint(touchPos);
				// The item's name chooses the colour: 03 parses to 3 and paints with drawColor[2],
				// using a brush size of 0.18 in both axes.
				mCurDrawingboard.DrawLine(mDrawStartPos, mDrawEndPos, drawColor[int.Parse(sender.name) - 1], Vector2.one * 0.18f);
				mDrawStartPos = mDrawEndPos;
			}
			else
			{
                mCurDrawingboard = maskParentTrm.GetComponent<LBDrawingboard>();
                mCurDrawingboard.SetPaintBrushShader("LBShader/Draw Texture1");
                //前面一次性打开碰撞器，后面篡改法线的时候，不知道是不是算力不够的原因，会让绘制卡主
                mCurDrawingboard.GetComponent<MeshCollider>().enabled = true;
				mDrawStartPos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.FindChild("point").position);
			}
		}
		else if (mCurDrawingboard != null)
		{
            mCurDrawingboard.GetComponent<MeshCollider>().enabled = false;
			mCurDrawingboard = null;
		}
        return false;
    }

	//第二场景抬起摇动果酱瓶子的事件
    protected bool OnCreamMoveEnd(DragObject sender)
    {
		// show desk
		ShowDesktop();
		// stop playing sound
		if (Common.IsPlaySoundEffect("P011:005"))
		{
			Common.StopSoundEffect("P011:005");
		}
        return false;
    }
	
	//果酱瓶子放置在task区域
    protected bool OnCreamTouchEnd(DragObject sender)
    {
		// Any open stroke is closed on every touch end, so the board's collider is off and the
		// next stroke starts fresh.
		if (mCurDrawingboard != null)
		{
            mCurDrawingboard.GetComponent<MeshCollider>().enabled = false;
			mCurDrawingboard = null;
		}
        // Only a lifted item is restored, just as in OnSugarTouchEnd but with no shadow to
        // restore.
        if (sender.CanDragMove)
        {
            sender.transform.parent = mCreamRoot; //set to scene parent
            sender.OnMoving += OnCreamFreezeMoving;
            sender.OnMoving -= OnCreamMoving;

            sender.OnMoveEnd -= OnCreamMoveEnd;

            sender.gameObject.AddComponent<UIDragScrollView>();
            sender.CanDragMove = false;
        }
        return false;
    }

    #endregion
	#region override methods
	protected override void OnNotifyPushFinalGoods()
    {
        // Strips drag physics from each food before PushFinalGood. A 1003 holder takes its candy's
        // world pose, the candy is reset under it and loses its joints and drag bodies, and the
        // colliders are merged again. Other foods lose drag bodies on children from index 5 on.
        base.OnNotifyPushFinalGoods();
        //把完成的食材给标准化
		Transform oldFood = null;
		Transform newFood = null;
        for (int i = 0; i < mFoodList.Count; i ++)
        {
            if (QueryCurFoodId() == 1003)
            {
				oldFood = mFoodList[i].transform.GetChild(0);
				newFood = mFoodList[i].transform;
                // The pose is copied before the child is reset, which keeps the candy where it
                // came to rest in the world.
                newFood.position = oldFood.position;
                newFood.rotation = oldFood.rotation;
                //拔掉子节点
				oldFood.transform.localPosition = Vector3.zero;
				oldFood.transform.localRotation = Quaternion.identity;
                //拔掉新的上的拖动刚体
				Destroy(oldFood.GetComponent<LBDragRigidBody>());
				for (int j = 0; j < oldFood.childCount; j ++)
				{
					newFood = oldFood.GetChild(j);
					Destroy(newFood.GetComponent<FixedJoint>());
					Destroy(newFood.GetComponent<LBDragRigidBody>());
				}
				//重新合并
				CombineAllMeshCollider(mFoodList[i], true).convex = true;
            }
            else
            {
				oldFood = mFoodList[i].transform;
				for (int j = 5; j < oldFood.childCount; j ++)
				{
					newFood = oldFood.GetChild(j);
					Destroy(newFood.GetComponent<LBDragRigidBody>());
				}
            }
            PushFinalGood(mFoodList[i]);
        }
    }

	protected override PageNumber GetPageNum()
    {
		// Identifies this page to the base class.
		return PageNumber.P011;
    }
	#endregion
}
