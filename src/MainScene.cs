/*
 * Runs the main restaurant scene as a state machine driven by GameManager.MainSceneState.
 * InitGuest runs on awake and again one second after each guest or chef leaves, and it spawns a
 * Guest or a Chef at a stage chosen from that state. In the eating and drinking states, the result
 * container's children are set up as draggable bodies on the platform. The drag callbacks compare
 * the screen distance to the guest's mouth and move the guest through its stages; when eating or
 * drinking finishes, hearts are spawned. Touching a heart flies it to the level panel and adds it,
 * and the last heart lets the guest stand. After enough receptions, a leaving guest switches the
 * state to GetDark, which runs the chef's night-and-morning sequence.
 */
using UnityEngine;
using Holoville.HOTween;

public class MainScene : PBase
{
    /// <summary>
    /// A leaving guest switches the scene to GetDark instead of WaitGuest once
    /// GameManager.ReceptionTimes is 4 or more; OnGuestStand uses the same test.
    /// </summary>
    private const int s_max_ReceptionTimes = 4;

    /// <summary>
    /// When set, Test overwrites the guest, food (1005) and state to WaitEatFood before InitGuest
    /// reads the state.
    /// </summary>
    public bool EatTest;

    /// <summary>
    /// Set by InitGuest and cleared by the OnLeave handlers; the drag and touch handlers read it.
    /// </summary>
    protected Guest mCurGuest;
    /// <summary>
    /// Cup position at the previous water touch or drag event; OnWaterDragging compares against it
    /// to decide whether to add a wave.
    /// </summary>
    protected Vector3 mLastPos = Vector3.zero;


    protected LevelProgressPanel mLevelProgress;
    protected GameObject mGameMenu;
    /// <summary>
    /// ORed with the result of each AddHeart call in one reward round, so it stays true if any
    /// heart caused a level up; reset by LoadHeartRewards.
    /// </summary>
    protected bool mLevelUp;
    /// <summary>
    /// Added to the first result child by InitFinalWater and used by all water handlers.
    /// </summary>
    protected DrinkCup mDrinkCup;
    /// <summary>
    /// Time of the previous water event; the elapsed time since then scales how much is drunk per
    /// drag.
    /// </summary>
    protected float mLastTime;

    //-------------------------------------------------------------
    protected override void SuperAwake()
    {
        base.SuperAwake();
        // The near cover starts hidden; TurnLight(false) shows it when the lights go off.
        ShowNearMask(false);

        // Runs during awake, so the guest is rebuilt from whatever state GameManager holds when
        // the scene loads.
        InitGuest();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void InitGame()
    {
        base.InitGame();

        InitSceneCollider();
        InitLevelProgress();
        Singleton<GameManager>.Instance.CreateContainer();

        // Removed again in SuperDestroy, so each subscription here is paired with an
        // unsubscription.
        Singleton<GameManager>.Instance.OnHeartUp += OnHeartUp;
        Singleton<GameManager>.Instance.OnChefLevelUp += OnLevelUp;

        WJSound2D.PlayBackgroundMusic("Audio/" + SoundTemplate.Tem("Main:001_01").Name, 1);
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();

        Singleton<GameManager>.Instance.Data.Clear();
        Singleton<GameManager>.Instance.RemoveResult();

        Singleton<GameManager>.Instance.OnHeartUp -= OnHeartUp;
        Singleton<GameManager>.Instance.OnChefLevelUp -= OnLevelUp;
    }

    protected override void AutoInitLeftTopButton()
    {
        // Destroys any earlier menu first, so repeated calls leave a single GameMenu object.
        if (mGameMenu != null)
        {
            Object.Destroy(mGameMenu);
        }

        mGameMenu = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load("UI/Base/Prefabs/PopupMenu") as GameObject);
        mGameMenu.name = "GameMenu";
        PopupMenu menu = mGameMenu.GetComponent<PopupMenu>();
        menu.transform.localPosition -= new Vector3(0, 0, 400);	
        // Going home loads the Home scene; taking a photo goes to OnClickTakePhoto, whose snapshot
        // hooks below hide and restore this menu.
        menu.OnClickGoHome += delegate() { GotoScene("Home"); };
        menu.OnClickTakePhoto += OnClickTakePhoto;
    }

    //-------------------------------------------------------------

    protected void Test()
    {
        // Only acts when EatTest is set, and it runs before InitGuest reads MainSceneState, so it
        // decides which branch runs.
        if (EatTest)
        {
            Singleton<GameManager>.Instance.RndomGuest();
            Singleton<GameManager>.Instance.RndomFood();
            Singleton<GameManager>.Instance.SetFood(1005);
            Singleton<GameManager>.Instance.MainSceneState = GameState.WaitEatFood;
        }
    }

    protected void InitLevelProgress()
    {
        mLevelProgress = WJUtils.InstantiatePrefab("UI/Base/Prefabs/LevelProgressPanel", GameObject.Find("Screen_TopRight"), true).GetComponent<LevelProgressPanel>();
        mLevelProgress.OnClick += OnClickLevelProgressPanel;
    }

    protected void InitSceneCollider()
    {
        FixedToScreenEdge("Art/SceneCollider/left", true, 0.15f);
        FixedToScreenEdge("Art/SceneCollider/right", false, 0.15f);
    }

    protected void SetColor(string gameObjectName, Color color, float duration)
    {
        GameObject go = GameObject.Find(gameObjectName);
        // Tweens the material's color property linearly to the target over the given number of
        // seconds.
        HOTween.To(go.renderer.material, duration, "color", color, false, EaseType.Linear, 0);
    }

    protected void ShowNearMask(bool show)
    {
        GameObject nearGo = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art/DarkCover"), "near");
        nearGo.SetActive(show);
        // Resets the cover to black at 0.7 alpha on every call, which overrides any color earlier
        // tweened onto it.
        nearGo.renderer.material.color = new Color(0, 0, 0, 0.7f);
    }

    protected void TurnLight(bool on)
    {
        Common.PlaySoundEffect("Common:008_5");
        ShowNearMask(!on);
        GameObject midGo = GameObject.Find("Art/DarkCover/mid");
        Vector3 p = midGo.transform.localPosition;
        // The mid cover sits at local z 0.6 while the lights are off and at 0.8 while they are on.
        p.z = on ? 0.8f : 0.6f;
        midGo.transform.localPosition = p;

        GameObject go = GameObject.Find("Art");
        WJUtils.FindGameObjectByNameInAllChildren(go, "Light01_03").SetActive(on);
        WJUtils.FindGameObjectByNameInAllChildren(go, "Light01_04").SetActive(on);
    }

    //-------------------------------------------------------------

    protected void InitGuest()
    {
        Test();

        // States not listed here spawn nothing.
        switch (Singleton<GameManager>.Instance.MainSceneState)
        {
            // A fresh guest: the guest and dish are randomized first, so GusetId is valid for
            // Generate. Clicking the guest's tips opens the Choose scene.
            case GameState.WaitGuest:
                //随机一个顾客和一道菜
                Singleton<GameManager>.Instance.RndomGuest();
                Singleton<GameManager>.Instance.RndomFood();

                mCurGuest = Guest.Generate(Singleton<GameManager>.Instance.GusetId);
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.Enter.ToString());
                mCurGuest.OnClickTips += OnClickTips;
                mCurGuest.OnFinshSit += delegate(Guest guest) 
                {
                                    
                };
                break;
            // The guest is rebuilt directly in ChooseIdle, without the enter stage.
            case GameState.WaitChooseFood:
                mCurGuest = Guest.Generate(Singleton<GameManager>.Instance.GusetId);
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.ChooseIdle.ToString());
                mCurGuest.OnClickTips += OnClickTips;
                break;
            case GameState.WaitEatFood:
                mCurGuest = Guest.Generate(Singleton<GameManager>.Instance.GusetId);
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.EatOrDrinkIdle.ToString());
                mCurGuest.OnEatFinsh += delegate(Guest sender) 
                { 
                    // Hearts are only handed out once no food is left in the result, so a dish
                    // made of several pieces rewards a single time.
                    if(Singleton<GameManager>.Instance.QueryResultFoodCount() == 0)
                    {
                        LoadHeartRewards();
                    }
                };
                mCurGuest.OnLeave += delegate(Guest sender) 
                { 
                    mCurGuest = null;
                    // For example, ReceptionTimes 4 gives GetDark and 3 gives WaitGuest. InitGuest
                    // is then called by name one second later to spawn for the new state.
                    Singleton<GameManager>.Instance.MainSceneState = (Singleton<GameManager>.Instance.ReceptionTimes >= s_max_ReceptionTimes) ? GameState.GetDark : GameState.WaitGuest ;
                    Invoke("InitGuest", 1);
                };

                InitFinalFoods();
                break;
            case GameState.WaitDrinkWater:
                mCurGuest = Guest.Generate(Singleton<GameManager>.Instance.GusetId);
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.EatOrDrinkIdle.ToString());
                // Unlike eating, finishing the drink rewards at once, with no count check.
                mCurGuest.OnDrinkFinsh += delegate(Guest sender)
                {
                    LoadHeartRewards();
                };
                mCurGuest.OnLeave += delegate(Guest sender) 
                { 
                    mCurGuest = null;
                    Singleton<GameManager>.Instance.MainSceneState = (Singleton<GameManager>.Instance.ReceptionTimes >= s_max_ReceptionTimes) ? GameState.GetDark : GameState.WaitGuest ;
                    Invoke("InitGuest", 1);
                };
                InitFinalWater();
                break;
            case GameState.GetDark:
                // The reception counter restarts at zero when night begins.
                Singleton<GameManager>.Instance.ReceptionTimes = 0;

                Chef chef = Chef.Generate();
                chef.StageProf.SetNextStage(Chef.ChefStage.Enter.ToString());
                chef.OnGetdark += delegate(Chef sender) 
                {
                    // Over six seconds the far and mid covers darken to 0.4 alpha, and over four
                    // seconds the stars and background fade in fully.
                    SetColor("Art/DarkCover/far", new Color(0, 0, 0, 0.4f), 6.0f);
                    SetColor("Art/DarkCover/mid", new Color(0, 0, 0, 0.4f), 6.0f);
                    SetColor("Art/DarkCover/star", new Color(1, 1, 1, 1), 4.0f);
                    SetColor("Art/DarkCover/background", new Color(1, 1, 1, 1), 4.0f);
                };
                chef.OnLightOffOn += delegate(Chef sender) 
                {
                    TurnLight(false);
                    // Scene touch stays off while the sleeping box is shown. Its hide callback
                    // turns touch and the lights back on, fades the covers out and sends the chef
                    // into EnterInMorning.
                    SetSceneTouchEnable(false);
                    MainSleepingBox.Show( delegate() 
                    {
                        SetSceneTouchEnable(true);
                        TurnLight(true);

                        SetColor("Art/DarkCover/far", new Color(0, 0, 0, 0), 8.0f);
                        SetColor("Art/DarkCover/mid", new Color(0, 0, 0, 0), 8.0f);
                        SetColor("Art/DarkCover/star", new Color(1, 1, 1, 0), 3.0f);
                        SetColor("Art/DarkCover/background", new Color(1, 1, 1, 0), 3.0f);

                        sender.StageProf.SetNextStage(Chef.ChefStage.EnterInMorning.ToString());                        
                    } );
                };

                // The chef leaving starts a new day in WaitGuest. The menu button and progress
                // panel slide back to the positions that OnGuestStand moved them away from, and
                // ads are shown again.
                chef.OnLeave += delegate(Chef sender) 
                {
                    mCurGuest = null;
                    Singleton<GameManager>.Instance.MainSceneState = GameState.WaitGuest;
                    Invoke("InitGuest", 1);

                    SetSceneTouchEnable(true);
                    ShowAds();
                    GameObject menuButton = WJUtils.FindGameObjectByNameInAllChildren(mGameMenu.gameObject, "but_meue");
                    HOTween.To(menuButton.transform, 0.4f, "localPosition", new Vector3(52, -52, 0));
                    HOTween.To(mLevelProgress.transform, 0.4f, "localPosition", new Vector3(0, 0, 0));
                };
                break;
        }
    }

    protected void InitFinalFoods()
    {
        GameObject go = Singleton<GameManager>.Instance.ResultContainer;
        GameObject platform = GameObject.Find("PR_disk01");

        int foodId = Singleton<GameManager>.Instance.GetFood();
        // Ids 1001 to 1006 are stacked pieces and 1007 is the jelly found under "_Pudding"; any
        // other id sets up nothing.
        switch (foodId)
        {
            case 1001:
            case 1002:
            case 1003:
            case 1004:
            case 1005:
            case 1006:
                // Centers the pieces horizontally. With 3 children the offset is -(2/2)*0.1 =
                // -0.1, giving x offsets of -0.1, 0 and 0.1, at heights 0.15, 0.45 and 0.75 above
                // the platform.
                float overDistance = -((go.transform.childCount - 1) / 2.0f) * 0.1f;
                for (int i = 0; i < go.transform.childCount; ++i)
                {
                    //dirty code，重新计算刚体，刚体里面存了一些数据...
                    LBDragRigidBody dragBody = go.transform.GetChild(i).gameObject.GetComponent<LBDragRigidBody>();
                    if (dragBody)
                    {
                        // DestroyImmediate is used because Destroy waits until the end of the
                        // frame, so AddComponent on the next line would still find the old
                        // components.
                        Object.DestroyImmediate(dragBody);
                        Object.DestroyImmediate(go.transform.GetChild(i).rigidbody);
                    }

                    dragBody = go.transform.GetChild(i).gameObject.AddComponent<LBDragRigidBody>();
                    dragBody.OnMoving += OnFoodMoving;
                    dragBody.OnTouchEnd += OnTouchFoodEnd;
                    dragBody.OnTouchBegin += OnTouchFoodBegin;

                    dragBody.rigidbody.position = platform.transform.position + Vector3.up * (i + 0.5f) * 0.3f + new Vector3(overDistance + i * 0.1f, 0, 0);
                    // Food 1006 keeps its current rotation; every other piece is reset to
                    // identity.
                    dragBody.rigidbody.rotation = foodId == 1006 ? dragBody.rigidbody.rotation : Quaternion.identity;
                }
                break;
            case 1007:
                GameObject pudding = WJUtils.FindGameObjectByNameInAllChildren(go, "_Pudding");
                //启动布丁
                Vector3 offset = platform.transform.position + Vector3.up - pudding.transform.position;
                pudding.transform.parent.transform.position += offset;

                //获取控制点根节点
                GameObject controlRoot = pudding.GetComponent<LBJellyObject>().ReferencePointRoot;
                for (int i = 0; i < controlRoot.transform.childCount; ++i)
                {
                    //dirty code，重新计算刚体，刚体里面存了一些数据...
                    LBDragRigidBody dragBody = controlRoot.transform.GetChild(i).gameObject.GetComponent<LBDragRigidBody>();
                    if (dragBody)
                    {
                        // Only the drag component is replaced here; the control point's rigidbody
                        // is kept.
                        Object.DestroyImmediate(dragBody);
                    }

                    dragBody = controlRoot.transform.GetChild(i).gameObject.AddComponent<LBDragRigidBody>();
                    dragBody.Spring = 5.0f;
                    // The z component of MoveScale is zero, so drags move the control points only
                    // in x and y.
                    dragBody.MoveScale = new Vector3(1, 1, 0);

                    dragBody.OnTouchBegin += OnTouchFoodBegin;
                    dragBody.OnTouchEnd += OnTouchFoodEnd;

                    // The pudding handlers add to the shared food handlers by switching gravity on
                    // all sibling control points while one is held.
                    dragBody.OnTouchBegin += OnTouchPuddingBegin;
                    dragBody.OnTouchEnd += OnTouchPuddingEnd;
                    dragBody.OnMoving += OnFoodMoving;
                }
                break;
        }
    }

    protected void InitFinalWater()
    {
        // Only the first child of the result container is used as the cup.
        GameObject go = Singleton<GameManager>.Instance.ResultContainer.transform.GetChild(0).gameObject;
        GameObject platform = GameObject.Find("PR_disk01");

        mDrinkCup = go.AddComponent<DrinkCup>();
        // Expects the cup object to have an LBDragRigidBody once DrinkCup has been added.
        LBDragRigidBody dragBody = mDrinkCup.gameObject.GetComponent<LBDragRigidBody>();
        dragBody.Spring = 1.4f;
        dragBody.rigidbody.position = platform.transform.position + Vector3.up * 0.5f;
        // The cup starts half a unit above the platform with a weaker spring (1.4) than the
        // pudding points.
        dragBody.IsCenter = false;

        dragBody.OnDragging += OnWaterDragging;
        dragBody.OnTouchEnd += OnTouchWaterEnd;
        dragBody.OnTouchBegin += OnTouchWaterBegin;
    }

    protected void EatFood(GameObject go)
    {
        // For the pudding, the jelly component and its root are destroyed. The pudding is
        // reparented in the same frame, before the deferred Destroy runs, so it survives the root
        // and becomes the object that gets eaten.
        if (Singleton<GameManager>.Instance.GetFood() == 1007)
        {
            GameObject pudding = WJUtils.FindGameObjectByNameInAllChildren(Singleton<GameManager>.Instance.ResultContainer, "_Pudding");
            GameObject root = pudding.transform.parent.gameObject;
            Object.Destroy(pudding.GetComponent<LBJellyObject>());
            Object.Destroy(root);

            go = pudding;
            go.transform.parent = Singleton<GameManager>.Instance.ResultContainer.transform; 
        }

        // Removes the physics so that the tween alone drives the transform.
        if (go.GetComponent<LBDragRigidBody>())
        {
            Object.Destroy(go.GetComponent<LBDragRigidBody>());
        }
        if (go.rigidbody)
        {
            Object.Destroy(go.rigidbody);
        }

        GoodsProjector[] projs = go.GetComponentsInChildren<GoodsProjector>();
        if (projs != null)
        {
            for (int i = 0; i < projs.Length; ++i)
            {
                Object.Destroy(projs[i].gameObject);
            }
        }

        // Over 0.6 seconds the food flies to 0.03 below the mouth while shrinking to zero, and it
        // is destroyed when the tween completes.
        TweenParms parm = new TweenParms();
        parm.Prop("position", mCurGuest.Mouth.transform.position - Vector3.up * 0.03f);
        parm.Prop("localScale", Vector3.zero);
        parm.OnComplete(delegate()
        {
            Object.Destroy(go);
        });
        HOTween.To(go.transform, 0.6f, parm);
    }

    protected void LoadHeartRewards()
    {
        mLevelUp = false;

        // The cook result enum value plus one gives the heart count; for example, a value of 2
        // drops 3 hearts.
        int heartCount = (int)Singleton<GameManager>.Instance.CookResult + 1;
        for (int i = 0; i < heartCount; ++i)
        {
            GameObject go = WJUtils.InstantiatePrefab("Entity/Items/Prefab/heartGet", GameObject.Find("HeartRoot"), true);
            DragObject dragObj = go.AddComponent<DragObject>();
            // The hearts cannot be dragged, and touching one collects it.
            dragObj.CanDragMove = false;
            dragObj.NoTouchEffect = true;
            dragObj.OnTouchBegin += OnTouchHeartBegin;

            // Each heart is placed 0.15 higher than the one before it, at a random x within ±0.4,
            // and given a random spin about y.
            dragObj.transform.localPosition = new Vector3(Random.Range(-0.4f, 0.4f), 0.15f * i, 0);
            
            WJUtils.InstantiatePrefab("Projectors/ShadowProjector", dragObj.gameObject, true);

            dragObj.rigidbody.AddRelativeTorque(new Vector3(0, Random.Range(-180, 180), 0));
        }
        
        Common.PlaySoundEffect("Main:011");
    }

    protected void OnTouchPuddingBegin(LBDragRigidBody sender)
    {
        // The touched control point's parent is the control root, so this reaches every control
        // point of the jelly.
        GameObject go = sender.transform.parent.gameObject;
        for (int i = 0; i < go.transform.childCount; ++i )
        {
            go.transform.GetChild(i).gameObject.rigidbody.useGravity = false;
        }
    }

    protected void OnTouchPuddingEnd(LBDragRigidBody sender)
    {
        GameObject go = sender.transform.parent.gameObject;
        for (int i = 0; i < go.transform.childCount; ++i)
        {
            go.transform.GetChild(i).gameObject.rigidbody.useGravity = true;
        }
    }

    protected void OnTouchFoodBegin(LBDragRigidBody sender)
    {
        if (mCurGuest != null)
        {
            mCurGuest.FoodTouching = true;
        }
    }

    protected void OnTouchFoodEnd(LBDragRigidBody sender)
    {
        if (mCurGuest != null)
        {
            mCurGuest.FoodTouching = false;
        }

        // Released within 200 screen units of the mouth while the guest is ready or has its mouth
        // open: the food color is passed to the guest and the food is eaten.
        if (WJUtils.QueryDistanceInScreen(sender.gameObject, mCurGuest.Mouth) < 200)
        {
            if (mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.EatFoodReady.ToString() || mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.EatFoodOpenMouth.ToString())
            {
                FoodColor color;
                if (Singleton<GameManager>.Instance.GetFood() == 1007)
                {
                    // For the pudding, the sender is a control point, and FoodColor is searched
                    // from two levels up.
                    GameObject pudding = sender.transform.parent.parent.gameObject;
                    color = pudding.GetComponentInChildren<FoodColor>();
                    if (color != null)
                    {
                        mCurGuest.FoodColor = color.Color;
                    }
                }
                else
                {
                    color = sender.gameObject.GetComponentInChildren<FoodColor>();
                    if (color != null)
                    {
                        mCurGuest.FoodColor = color.Color;
                    }
                }

                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.EatFood.ToString());
                EatFood(sender.gameObject);
                return;
            }
        }

        // An open mouth is left open. Otherwise the mouth closes unless the guest is idle or
        // already eating.
        if (mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.EatFoodOpenMouth.ToString())
        {
            return;
        }

        if ((mCurGuest.StageProf.GetCurStage() != Guest.GuestStage.EatOrDrinkIdle.ToString() && mCurGuest.StageProf.GetCurStage() != Guest.GuestStage.EatFood.ToString()))
        {
            mCurGuest.StageProf.SetNextStage(Guest.GuestStage.EatFoodCloseMouth.ToString());
        }
    }

    protected void OnFoodMoving(LBDragRigidBody sender)
    {
        // Uses the same 200-unit radius as the release check: moving near an idle guest opens its
        // mouth, and moving away from a ready guest closes it.
        if (WJUtils.QueryDistanceInScreen(sender.gameObject, mCurGuest.Mouth) < 200)
        {
            if (mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.EatOrDrinkIdle.ToString())
            {
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.EatFoodOpenMouth.ToString());
            }
        }
        else
        {
            if (mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.EatFoodReady.ToString())
            {
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.EatFoodCloseMouth.ToString());
            }
        }
    }

    protected void OnTouchWaterBegin(LBDragRigidBody sender)
    {
        mDrinkCup.Touched();

        // A finished cup still registers the touch but no longer makes the guest open its mouth.
        if (mDrinkCup.DegreeOfCompleted < 1)
        {
            mCurGuest.StageProf.SetNextStage(Guest.GuestStage.DrinkOpenMouth.ToString());
        }

        // Resets the baseline, so the first drag measures time and movement from the moment of
        // touch.
        mLastTime = Time.time;
        mLastPos = sender.transform.position;
    }

    protected void OnTouchWaterEnd(LBDragRigidBody sender)
    {
        if (mCurGuest.StageProf.GetCurStage() != Guest.GuestStage.EatOrDrinkIdle.ToString())
        {
            mCurGuest.StageProf.SetNextStage(Guest.GuestStage.DrinkCloseMouth.ToString());
        }

        mDrinkCup.UnTouched();
    }

    protected void OnWaterDragging(LBDragRigidBody sender)
    {
        if (mDrinkCup.DegreeOfCompleted < 1)
        {
            mDrinkCup.LookGuestMouth(mCurGuest.Mouth.transform, 0.1f);
            float distance = WJUtils.QueryDistanceInScreen(mDrinkCup.PipePos, mCurGuest.Mouth);
            //离客人嘴前进
            if (distance < 100)
            {
                if (mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.DrinkReady.ToString())
                {
                    mCurGuest.StageProf.SetNextStage(Guest.GuestStage.DrinkWater.ToString());
                }
            }            
            else
            {
                if (distance > 120)
                {
                    if (mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.DrinkWater.ToString())
                    {
                        mCurGuest.StageProf.SetNextStage(Guest.GuestStage.DrinkReady.ToString());
                    }
                }
            }
        }
        

        if (mCurGuest.StageProf.GetCurStage() == Guest.GuestStage.DrinkWater.ToString() && mDrinkCup.DegreeOfCompleted < 1)
        {
            // The amount drunk is 0.3 times the seconds since the last event; for example, 0.5
            // seconds between drags gives 0.15.
            mDrinkCup.Drink((Time.time - mLastTime) * 0.3f);
            mDrinkCup.CloseToMouth(mCurGuest.Mouth.transform, 0.15f);
            if (mDrinkCup.DegreeOfCompleted >= 1)
            {
                mCurGuest.IsDrinkOver = true;
                mDrinkCup.UnTouched();
                // Once the cup is complete, all three handlers are unsubscribed so that later
                // touches on the thrown cup do nothing.
                sender.OnDragging -= OnWaterDragging;
                sender.OnTouchEnd -= OnTouchWaterEnd;
                sender.OnTouchBegin -= OnTouchWaterBegin;
                Common.StopSoundEffect("Main:017");

                mDrinkCup.ThrowAway();
            }
        }
        else
        {
            mDrinkCup.FarAwayMouth(0.1f);
        }
        
        float moveDistance = (mLastPos - sender.transform.position).magnitude;
        // Moving more than 0.06 world units since the previous event adds a wave.
        if (moveDistance > 0.06f)
        {
            mDrinkCup.AddWave();
        }

        mLastTime = Time.time;
        mLastPos = sender.transform.position;        
    }

    protected bool OnTouchHeartBegin(DragObject sender)
    {
        sender.RemoveEventFocus();

        // OnHeartRemove detaches each heart from HeartRoot at once, so a child count of 1 means
        // this is the last uncollected heart. It is tagged so that the follow-up runs only after
        // the last heart.
        if (GameObject.Find("HeartRoot").transform.childCount == 1)
        {
            sender.gameObject.AddComponent<MonoTag>();
        }

        OnHeartRemove(sender.gameObject);
        return true;
    }

    protected void OnHeartRemove(GameObject go)
    {
        Object.Destroy(go.GetComponent<DragObject>());
        Object.Destroy(go.GetComponent<DelayTrigger>());
        Object.Destroy(go.rigidbody);
        Object.Destroy(go.collider);
        go.transform.parent = null;
        
        // Converts the panel center from the UI camera to screen space, then back into the world
        // through the main camera at depth 2.75.
        Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(mLevelProgress.GetCenterPos());
        pos.z = 2.75f;
        pos = Camera.main.ScreenToWorldPoint(pos);

        Common.PlaySoundEffect("Main:010");

        TweenParms param;
        param = new TweenParms();
        param.Prop("position", pos);
        param.Prop("localRotation", Vector3.zero);
        param.Ease(EaseType.Linear);
        // The heart moves to the panel and adds its heart, then scales away; the tagged last heart
        // either pops up the level-up panel first or lets the guest stand directly.
        param.OnComplete(delegate()
        {
            mLevelUp |= Singleton<GameManager>.Instance.AddHeart(1);
            Common.PlaySoundEffect("Main:016");
            param = new TweenParms();
            param.Prop("localScale", Vector3.zero);
            param.Ease(EaseType.EaseInOutBack);
            param.OnComplete(delegate()
            {
                if (go.GetComponent<MonoTag>() != null)
                {
                    if (mLevelUp)
                    {
                        LevelUpPanel.Popup(true, () => { OnGuestStand(); });
                    }
                    else
                    {
                        OnGuestStand();
                    }                    
                }
          
                Object.Destroy(go);
            });
            HOTween.To(go.transform, 0.5f, param);            
        });
        HOTween.To(go.transform, 0.5f, param);
    }

    protected void OnGuestStand()
    {
        mCurGuest.StageProf.SetNextStage(Guest.GuestStage.Stand.ToString());

        // After the day's last reception, ads are hidden and the menu button and progress panel
        // slide aside until the chef leaves.
        if (Singleton<GameManager>.Instance.ReceptionTimes >= s_max_ReceptionTimes)
        {
            HideAds();
            GameObject menuButton = WJUtils.FindGameObjectByNameInAllChildren(mGameMenu.gameObject, "but_meue");
            HOTween.To(menuButton.transform, 0.4f, "localPosition", new Vector3(-52, -52, 0));
            HOTween.To(mLevelProgress.transform, 0.4f, "localPosition", new Vector3(120, 0, 0));
        }
    }

    protected void OnSelectFood(FoodCabinetCell cell)
    {
        if (Singleton<GameManager>.Instance.MainSceneState == GameState.WaitChooseFood)
        {
            // Compares the picked cell with the dish the guest expects; picks outside
            // WaitChooseFood are ignored.
            if (cell.FoodId == Singleton<GameManager>.Instance.ExpectFoodId)
            {
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.ChooseRight.ToString());
            }
            else
            {
                mCurGuest.StageProf.SetNextStage(Guest.GuestStage.ChooseWrong.ToString());
            }

            Common.PlaySoundEffect("Common:013");
        }
    }

    protected void OnConfirmFood(FoodCabinetCell cell)
    {
        if (Singleton<GameManager>.Instance.MainSceneState == GameState.WaitChooseFood)
        {
            Common.PlaySoundEffect("Main:009");
        }
    }

    protected void OnClickTips(FoodTips tips)
    {
        Common.PlaySoundEffect("Main:005");
        // Any tip click leads to the Choose scene.
        GotoScene("Choose");
    }

    protected void OnLevelUp(int curLevel, int heartCount)
    {
        mLevelProgress.LevelUp();
    }

    protected void OnHeartUp(int curLevel, int heartCount)
    {
        mLevelProgress.HeartUp();
    }

    protected void OnClickLevelProgressPanel()
    {
        LevelUpPanel.Popup(false, null);
    }
    
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();

        // The menu is hidden for the snapshot and reactivated by OnNotifySnapshotAfter.
        if (mGameMenu != null)
        {
            mGameMenu.gameObject.SetActive(false);
        }
    }

    protected override void OnNotifySnapshotAfter()
    {
        base.OnNotifySnapshotAfter();

        if(mGameMenu != null)
        {
            mGameMenu.gameObject.SetActive(true);
        }
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.Main;
    }
}
