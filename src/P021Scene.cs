/*
 * Runs the oven step of a baking scene. The door is opened by dragging its knob, and the tray is
 * pushed in by an upward drag on the ovenware. Closing the door starts a timed bake in Update.
 * Update blends each food material from raw to cooked to overcooked and unlocks the oven button
 * once the food is cooked. Pressing that button stops baking, opens the door and slides the tray
 * out before the next step is shown. The shared flags mIsCooking, mDoorLocked and
 * mOvenButtonLocked gate these stages, and the food state is saved as its enum number.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

/// <summary>
/// 面包, 蛋糕 
/// </summary>
public class P021Scene : PCookRoom
{
    /// <summary>
    /// Numbered from 1 because OnNotifyRecordGameData saves the state as an int under "P021_State",
    /// so a saved 2 means Cooked.
    /// </summary>
    public enum FoodState
    {
        Raw = 1,
        Cooked = 2,
        OverCooked = 3,
    }

    /// <summary>
    /// Only consulted when the queried food id is 1001: true selects the 1004 cup cake branch,
    /// false the 1005 branch.
    /// </summary>
    public bool IsCupCake;
	protected GameObject mOvenDoor;
	protected GameObject mOvenButton;
	protected GameObject mOvenIndicator;
	protected Transform mOvenCloseCameraPos;
	protected Transform mOvenOpenCameraPos;
	protected GameObject mOvenware;
	protected Transform mOvenwareStartPos;
	protected Transform mOvenwareInPos;
	protected Transform mOvenwareOutPos;
	/// <summary>
	/// Seconds spent in the current stage; Update resets it to 0 each time a stage ends.
	/// </summary>
	protected float mCurCookTime;
    /// <summary>
    /// Length of the current stage. Update multiplies it by 3.3 at the Raw to Cooked switch, so the
    /// overcook stage lasts 4.5 × 3.3 = 14.85 s.
    /// </summary>
    protected float mCookNeedTime = 4.5f;
	protected bool mIsCooking;
	protected List<Transform> mMouldList;
	protected List<Material> mFoodMaterial;
    protected FoodState mFoodState = FoodState.Raw;
	protected int mCurrentFoodId;
	protected ParticleSystem mOilParticle;
	protected List<Transform> mFoodList;

	protected Tweener mIndicatorTweener;
	protected Tweener mOvenButtonTweener;
    protected Material mOvenLightMaterail;
    protected Tweener mOvenLightTweener;

    protected GameObject mShakeTarget;

    /// <summary>
    /// The oven light tweens between these two colours, which differ mainly in alpha (0 to 1), so
    /// the light fades in and out.
    /// </summary>
    public Color FromColor = new Color(252.0f / 255.0f, 158.0f / 255.0f, 34.0f / 255.0f, 0);
    public Color ToColor = new Color(253.0f / 255.0f, 159.0f / 255.0f, 34.0f / 255.0f, 1);

    public float FlashTime = 1.0f;
    /// <summary>
    /// Delay in seconds between the door closing and the smoke effects reaching full emission
    /// through DelayShowSmoke.
    /// </summary>
    protected float mDelayTime = 1.5f;

    /// <summary>
    /// InitFood1004 reads indexes 0 and 1, so this array needs at least two entries for food 1004;
    /// mEffectPrefab2 serves food 1005.
    /// </summary>
    public GameObject[] mEffectPrefab;
    public GameObject mEffectPrefab2;
    protected List<ParticleSystem> mSmokeEffectList;

    protected Tweener mDoorTipTweener;
    protected Tweener mOvenTweener;
    protected Tweener mDoorTweener;
    /// <summary>
    /// Once mDoorLocked is set by the first knob drag, every later door event returns early, so the
    /// door can only be opened once by hand.
    /// </summary>
    protected bool mIsDoorTweening = false;
    protected bool mDoorLocked = false;

    /// <summary>
    /// Starts locked; Update unlocks it when the food reaches Cooked, and a button press locks it
    /// again.
    /// </summary>
    protected bool mOvenButtonLocked = true;
    protected ParticleAnimator mOvenButtonTip;

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
        // Picks which "Food<id>" child of the ovenware Initialize activates and which InitFood
        // branch runs.
        mCurrentFoodId = QueryCurFoodId();

        if (mCurrentFoodId == 1001)
        {
            // For example, a queried id of 1001 with IsCupCake false becomes 1005.
            mCurrentFoodId = IsCupCake ? 1004 : 1005;
        }
    }

    protected override void InitGame()
    {
        base.InitGame();
        Initialize();
        InitFood();
        // Runs after InitFood so the materials exist; with mCurCookTime at 0 and state Raw, every
        // material starts with weights 1, 0, 0.
        SetFoodState();
        InitDoorTipTweener();
        InitOvenTweener();
        InitDoorTweener();
    }

    /// <summary>
    /// Looks up scene objects under "Art" by name and attaches DragObject handlers to the knob,
    /// button and ovenware. It also builds the light and indicator tweens in a paused state, and
    /// fills mMouldList with the children of the active food root in child order.
    /// </summary>
    protected void Initialize()
    {
        var art = GameObject.Find("Art");
        mOvenDoor = art.FindGameObjectByNameInAllChildren("PR_oven_02");
        var knob = mOvenDoor.FindGameObjectByNameInAllChildren("PR_oven_doorknob");
        var knobdrag = knob.AddComponent<DragObject>();
        knobdrag.NoTouchEffect = true;
        knobdrag.CanDragMove = false;
        knobdrag.OnTouchBegin += OnOvenDoorTouchBegin;
        knobdrag.OnMoving += OnOvenDoorMoving;
        knobdrag.OnMoveEnd += OnOvenDoorMoveEnd;
        knobdrag.OnTouchEnd += OnOvenDoorTouchEnd;

        mOvenButton = art.FindGameObjectByNameInAllChildren("PR_oven_04");
        mOvenButtonTip = mOvenButton.FindGameObjectByNameInAllChildren("tip_ok").GetComponent<ParticleAnimator>();
        mOvenButtonTip.gameObject.SetActive(false);

        var buttondrag = mOvenButton.AddComponent<DragObject>();
        buttondrag.NoTouchEffect = true;
        buttondrag.CanDragMove = false;
        buttondrag.OnTouchBegin += OnOvenButtonTouchBegin;
        buttondrag.OnTouchEnd += OnOvenButtenTouchEnd;

        mOvenIndicator = art.FindGameObjectByNameInAllChildren("PR_oven_03");
        mOvenCloseCameraPos = art.FindGameObjectByNameInAllChildren("CameraPos01").transform;
        mOvenOpenCameraPos = art.FindGameObjectByNameInAllChildren("CameraPos02").transform;

        mShakeTarget = art.FindGameObjectByNameInAllChildren("PR_oven_06");

        mOvenware = art.FindGameObjectByNameInAllChildren("PR_ovenware");
        var wareDrag = mOvenware.AddComponent<DragObject>();
        wareDrag.NoTouchEffect = true;
        wareDrag.CanDragMove = false;
        wareDrag.OnMoving += OnOvenwareMoving;
        // Kept off until the door tween finishes and slides the tray out, so the tray cannot be
        // dragged before the door is open.
        mOvenware.GetComponent<BoxCollider>().enabled = false;

        mOvenwareStartPos = art.FindGameObjectByNameInAllChildren("OvenwarePos01").transform;
        mOvenwareInPos = art.FindGameObjectByNameInAllChildren("OvenwarePos02").transform;
        mOvenwareOutPos = art.FindGameObjectByNameInAllChildren("OvenwarePos03").transform;

        mOvenLightMaterail = art.FindGameObjectByNameInAllChildren("PR_oven_light").renderer.material;
        mOvenLightMaterail.color = FromColor;
        TweenParms oven_light_parms = new TweenParms();
        oven_light_parms.Prop("color", ToColor);
        // A loop count of -1 repeats forever; the tween is paused until baking starts.
        oven_light_parms.Loops(-1, LoopType.YoyoInverse);
        mOvenLightTweener = HOTween.To(mOvenLightMaterail, FlashTime, oven_light_parms);
        HOTween.Pause(mOvenLightTweener);

        mOilParticle = UnityEngine.GameObject.Find("Particles").FindGameObjectByNameInAllChildren("Oil_03").GetComponent<ParticleSystem>();
        mOilParticle.enableEmission = false;

        // The ovenware must contain a child named "Food" plus the id, such as "Food1004", or this
        // lookup has nothing to use.
        var foodRoot = mOvenware.FindGameObjectByNameInAllChildren("Food" + mCurrentFoodId).transform;
        foodRoot.gameObject.SetActive(true);
        mMouldList = new List<Transform>();
        mFoodList = new List<Transform>();
        mFoodMaterial = new List<Material>();
        for (int i = 0; i < foodRoot.childCount; ++i)
        {
            mMouldList.Add(foodRoot.GetChild(i));
        }

        // Relative 10 s turn of −175° about z, paused until baking begins in OnOvenwareMoving.
        mIndicatorTweener = HOTween.To(mOvenIndicator.transform, 10f, "rotation", Quaternion.Euler(new Vector3(0f, 0f, -175f)), true);
        HOTween.Pause(mIndicatorTweener);
    }

    protected void InitFood()
    {
        switch (mCurrentFoodId)
        {
            case 1004:
                InitFood1004();
                break;
            case 1005:
                InitFood1005();
                break;
        }
    }

    /// <summary>
    /// Builds two cup cakes, one per mould. Each has a liner prefab from saved data with a cake
    /// prefab nested inside, whose material feeds SetFoodState. Each mould also gets one of the
    /// smoke effects at a low emission rate.
    /// </summary>
    protected void InitFood1004()
    {
        int foodCount = 2;
        var foodArray = new string[]{ "PR_cakeDown01", "PR_cakeDown02", "PR_cakeDown03", "PR_cakeDown04", "PR_cakeDown05" };
        string food = null;
        mSmokeEffectList = new List<ParticleSystem>();
        for (int i = 0; i < foodCount; ++i)
        {
            // Reads "P012_Mould_00" and "P012_Mould_01"; the value is cast straight to string and
            // used as a prefab name.
            food = (string)GetData("P012_Mould_0" + i);
            if (food == "0")
            {
                // A stored "0" means no liner was chosen, so a random one is used; the int
                // Random.Range excludes 5 and gives indexes 0 to 4.
                food = foodArray[Random.Range(0, 5)];
            }

            var foodObj = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + food, mMouldList[i].gameObject);
            var cakeObj = WJUtils.InstantiatePrefab("Entity/Items/Prefab/PR_cupCake_02", foodObj);
            cakeObj.transform.localPosition = new Vector3(0f, 0.0386f, 0f);
            // The flattened 0.3 height is the cake's starting size; OnOvenwareMoving later grows
            // it to 1.25 on every axis over 11 s.
            cakeObj.transform.localScale = new Vector3(1.15f, 0.3f, 1.15f);
            mFoodList.Add(cakeObj.transform);
            mFoodMaterial.Add(cakeObj.renderer.material);

            var smoke = mEffectPrefab[i].GetComponent<ParticleSystem>();
            mEffectPrefab[i].transform.parent = mMouldList[i];
            mEffectPrefab[i].transform.localPosition = new Vector3(0f, 0.065f, 0f);
            mEffectPrefab[i].transform.localScale = Vector3.one;
            // Low rate for now; DelayShowSmoke raises it once baking starts.
            smoke.emissionRate = 1.0f;
            smoke.maxParticles = 30;
            mSmokeEffectList.Add(smoke);
        }
    }

    /// <summary>
    /// Turns the stage and its progress into three shader weights for raw, cooked and overcooked
    /// textures, and writes them to every food material.
    /// </summary>
    protected void SetFoodState()
    {
        float raw = 0f;
        float cook = 0f;
        float over = 0f;

        switch (mFoodState)
        {
            case FoodState.Raw:
                // Halfway through the 4.5 s raw stage, t = 2.25 gives cook 0.5 and raw 0.5.
                cook = mCurCookTime / mCookNeedTime;
                raw = 1f - cook;
                over = 0f;
                break;
            case FoodState.Cooked:
                // When the state switches, Update has already reset the time to 0, so the weights
                // go on smoothly from cook 1 to over 0. At t = 7.425 of 14.85 they are cook 0.5
                // and over 0.5.
                over = mCurCookTime / mCookNeedTime;
                cook = 1f - over;
                raw = 0f;
                break;
            case FoodState.OverCooked:
                raw = 0f;
                cook = 0f;
                over = 1f;
                break;
        }

        for (int i = 0; i < mFoodMaterial.Count; ++i)
        {
            mFoodMaterial[i].SetFloat("_TexWeight1", raw);
            mFoodMaterial[i].SetFloat("_TexWeight2", cook);
            mFoodMaterial[i].SetFloat("_TexWeight3", over);
        }
    }

    protected Transform mFood1005Root;

    /// <summary>
    /// Builds one soft cake whose prefab index comes from saved fruit data. The material of every
    /// direct child of that prefab is added to mFoodMaterial, and a single smoke effect is placed
    /// over the mould.
    /// </summary>
    protected void InitFood1005()
    {
        int foodCount = 1;
        var foodArray = new string[] { "PR_softCake01", "PR_softCake02", "PR_softCake03", "PR_softCake04", "PR_softCake05" };
        string food = null;
        mFood1005Root = mOvenware.FindGameObjectByNameInAllChildren("Food1005").transform;

        int index = 0;
        mSmokeEffectList = new List<ParticleSystem>();
        for (int i = 0; i < foodCount; ++i)
        {
            // The stored value is treated as 1-based; a result below 0, such as from a stored 0,
            // is raised to 0.
            index = (int)GetData("P005_Fruit_00") - 1;
            index = index < 0 ? 0 : index;
            food = foodArray[index];

            var foodObj = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + food, mMouldList[i].gameObject);
            foodObj.transform.localScale = Vector3.one;

            for (int j = 0, jn = foodObj.transform.childCount; j < jn; ++j)
            {
                mFoodMaterial.Add(foodObj.transform.GetChild(j).gameObject.renderer.material);
            }

            var smoke = mEffectPrefab2.GetComponent<ParticleSystem>();
            mEffectPrefab2.transform.parent = mMouldList[i];
            mEffectPrefab2.transform.position = mMouldList[i].position;
            // The local position set here overrides the world position set just above, leaving the
            // smoke 0.07 above the mould's origin.
            mEffectPrefab2.transform.localPosition = new Vector3(0f, 0.07f, 0f);
            mEffectPrefab2.transform.localScale = Vector3.one;
            smoke.emissionRate = 5.0f;
            smoke.maxParticles = 30;
            mSmokeEffectList.Add(smoke);
        }
    }

    /// <summary>
    /// Tweens the target's position and rotation to those of desTrans with sine easing, and calls
    /// callback when finished.
    /// </summary>
    protected void MoveRotate(GameObject target, float duration, Transform desTrans, bool isRelative = false, TweenDelegate.TweenCallback callback = null)
    {
        var tweenParms = new TweenParms();
        tweenParms.Prop("position", desTrans.position, isRelative);
        tweenParms.Prop("rotation", desTrans.rotation, isRelative);
        tweenParms.Ease(EaseType.EaseInOutSine);
        tweenParms.OnComplete(callback);
        HOTween.To(target.transform, duration, tweenParms);
    }

    /// <summary>
    /// Like MoveRotate but with rotation only and linear easing.
    /// </summary>
    protected void RotateObject(GameObject target, float duration, Quaternion desRot, bool isRelative = false, TweenDelegate.TweenCallback callback = null)
    {
        var tweenParms = new TweenParms();
        tweenParms.Prop("rotation", desRot, isRelative);
        tweenParms.Ease(EaseType.Linear);
        tweenParms.OnComplete(callback);
        HOTween.To(target.transform, duration, tweenParms);
    }

    /// <summary>
    /// Advances the bake while mIsCooking is true. The first time the stage ends, the state moves
    /// to Cooked and the oven button is unlocked with a tip, a shake and a pulse. The second time
    /// it moves to OverCooked, baking stops and DamageFood runs. SetFoodState runs every cooking
    /// frame.
    /// </summary>
    protected void Update()
    {
        if (mIsCooking)
        {
            mCurCookTime += Time.deltaTime;

            if (mCurCookTime >= mCookNeedTime)
            {
                mCurCookTime = 0f;
                // The stretched time is used both for the overcook stage and for the indicator and
                // smoke colour tweens below, which take 14.85 × 1.3 ≈ 19.3 s.
                mCookNeedTime *= 3.3f;

                if (mFoodState == FoodState.Raw)
                {
                    mFoodState = FoodState.Cooked;
                    mOvenButtonLocked = false;
                    mOvenButtonTip.gameObject.SetActive(true);

                    Common.PlaySoundEffect("P021:008");
                    Common.StopSoundEffect("P021:003");

                    // Replaces the indicator tween with a relative turn of a random 100 to 110
                    // degrees.
                    mIndicatorTweener = HOTween.To(mOvenIndicator.transform, mCookNeedTime * 1.3f, "rotation", Quaternion.Euler(new Vector3(0f, 0f, Random.Range(100f, 110f))), true);
                    var shakeParam = new TweenParms();
                    // Ten yoyo loops of 0.25 s give a 2.5 s pulse at 1.05 scale.
                    shakeParam.Loops(10, LoopType.YoyoInverse);
                    shakeParam.Prop("localScale", Vector3.one * 1.05f);
                    HOTween.To(mShakeTarget.transform, 0.25f, shakeParam);

                    var indicatorParam = new TweenParms();
                    indicatorParam.Loops(10, LoopType.YoyoInverse);
                    indicatorParam.Prop("localScale", Vector3.one * 1.05f);
                    HOTween.To(mOvenIndicator.transform, 0.25f, indicatorParam);

                    var buttonParam = new TweenParms();
                    buttonParam.Prop("localScale", Vector3.one * 1.1f);
                    buttonParam.Loops(-1, LoopType.YoyoInverse);
                    mOvenButtonTweener = HOTween.To(mOvenButton.transform, 0.5f, buttonParam);

                    for (int i = 0; i < mSmokeEffectList.Count; ++i)
                    {
                        HOTween.To(mSmokeEffectList[i], mCookNeedTime * 1.3f, "startColor", new Color(118.0f / 255.0f, 115.0f / 255.0f, 117.0f / 255.0f));
                    }
                }
                else
                {
                    // Reached only if the button is not pressed during the 14.85 s after Cooked.
                    mFoodState = FoodState.OverCooked;
                    mIsCooking = false;

                    DamageFood();
                }
            }

            SetFoodState();
        }
    }

    /// <summary>
    /// A looping 2° wobble of the door that hints it can be opened; OnOvenDoorTouchBegin pauses it.
    /// </summary>
    protected void InitDoorTipTweener()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("rotation", Quaternion.Euler(-2f, 0f, 0f));
        parms.Loops(-1, LoopType.YoyoInverse);
        mDoorTipTweener = HOTween.To(mOvenDoor.transform, 0.8f, parms);
    }

    /// <summary>
    /// Pulses the door's parent up to 1.226 scale in a loop during baking; the button press kills
    /// it.
    /// </summary>
    protected void InitOvenTweener()
    {
        var parms = new TweenParms();
        parms.Prop("localScale", Vector3.one * 1.226f);
        parms.Loops(-1, LoopType.YoyoInverse);
        mOvenTweener = HOTween.To(mOvenDoor.transform.parent, 1f, parms);
        HOTween.Pause(mOvenTweener);
    }

    /// <summary>
    /// Built paused, and played by the first knob drag. On completion it stops any bake, light, oil
    /// and indicator, then slides the tray out and enables its collider so OnOvenwareMoving can
    /// take it back in.
    /// </summary>
    protected void InitDoorTweener()
    {
        var parms = new TweenParms();
        parms.Prop("rotation", Quaternion.Euler(-75.63f, 0f, 0f));
        parms.OnComplete(delegate()
        {
            mIsCooking = false;
            HOTween.Pause(mOvenLightTweener);
            mOilParticle.enableEmission = false;
            HOTween.Pause(mIndicatorTweener);
            // Clears any running tweens on the ovenware before the new slide starts.
            HOTween.Kill(mOvenware);
            Common.PlaySoundEffect("Common:018", 0.715f);
            MoveRotate(mOvenware, 1.6f, mOvenwareOutPos, false, delegate()
            {
                mOvenware.GetComponent<BoxCollider>().enabled = true;
            });
        });
        mDoorTweener = HOTween.To(mOvenDoor.transform, 1.25f, parms);
        HOTween.Pause(mDoorTweener);
    }

    protected void DelayShowNextStep()
    {
        ShowNextStep(true);
    }

    /// <summary>
    /// Invoked mDelayTime seconds after the door closes, and raises smoke to 10 per second for 1004
    /// or 25 for 1005.
    /// </summary>
    protected void DelayShowSmoke()
    {
        for (int i = 0; i < mSmokeEffectList.Count; ++i)
        {
            mSmokeEffectList[i].enableEmission = true;
            mSmokeEffectList[i].maxParticles = 1000;
            mSmokeEffectList[i].emissionRate = (mCurrentFoodId == 1004) ? 10 : 25;
        }
    }

    /// <summary>
    /// Pausing leaves the light at some mid-loop colour, so a 0.35 s tween returns it to FromColor.
    /// </summary>
    protected void StopOvenLightEffect()
    {
        HOTween.Pause(mOvenLightTweener);
        HOTween.To(mOvenLightMaterail, 0.35f, "color", FromColor);
    }

    protected void DelayPlayDoorAudio()
    {
        Common.PlaySoundEffect("P021:004");
    }

    // 烤箱门 ===================================
    protected bool OnOvenDoorTouchBegin(DragObject sender)
    {
        // Returning true in every branch is the only result these door handlers give.
        if (mDoorLocked)
        {
            return true;
        }

        HOTween.Pause(mDoorTipTweener);
        HOTween.Pause(mDoorTweener);
        return true;
    }

    protected bool OnOvenDoorMoving(DragObject sender, Vector2 delta)
    {
        if (mDoorLocked)
        {
            return true;
        }

        // Starts the door tween on the first drag movement only; setting mDoorLocked here makes
        // every later door event return early.
        if (!mIsDoorTweening)
        {
            HOTween.Play(mDoorTweener);
            mIsDoorTweening = true;
            mDoorLocked = true;
            Common.PlaySoundEffect("P021:004");
        }
        return true;
    }

    protected bool OnOvenDoorMoveEnd(DragObject sender)
    {
        if (mDoorLocked)
        {
            return true;
        }

        // This reads the x component of the rotation quaternion, not an angle. For a pure x
        // rotation, 0.286 matches roughly 33°.
        if (Mathf.Abs(mOvenDoor.transform.localRotation.x) <= 0.286f)
        {
            HOTween.Pause(mDoorTweener);
            mIsDoorTweening = false;
            Common.StopSoundEffect("P021:004");
        }

        return true;
    }

    protected bool OnOvenDoorTouchEnd(DragObject sender)
    { 
        return true;
    }

    // 烤箱开关 ================================
    protected bool OnOvenButtonTouchBegin(DragObject sender)
    {
        // Returns false only while locked, which happens before the food is cooked or after the
        // first press.
        if (mOvenButtonLocked)
        {
            return false;
        }

        Common.StopSoundEffect("P021:002");
        Common.PlaySoundEffect("P017:009");

        // Locks again so a second press does nothing, then kills the pulse, shake and indicator
        // scale tweens started by Update.
        mOvenButtonLocked = true;
        mOvenButtonTip.autodestruct = true;
        HOTween.Kill(mOvenTweener);
		HOTween.Kill(mOvenButtonTweener);
		HOTween.Kill(mOvenIndicator.transform);
        HOTween.Kill(mShakeTarget.transform);
        HOTween.To(mOvenButton.transform, 1f, "localPosition", new Vector3(0.093f, 0.3909f, -0.222f));

		mIsCooking = false;
        Common.PauseEffect("P021:002");
        StopOvenLightEffect();
		mOilParticle.enableEmission = false;
        Invoke("DelayPlayDoorAudio", 0.25f);

        // The door opens with its own tween rather than mDoorTweener, so that tween's completion
        // handler is not run again. The callback slides the tray out and shows the next step 1.2 s
        // later.
        RotateObject(mOvenDoor, 1.2f, Quaternion.Euler(new Vector3(-75.63f, 0f, 0f)), false, delegate()
        {
            HOTween.Pause(mIndicatorTweener);
            Common.PlaySoundEffect("P021:007", 0.8f);
            MoveRotate(mOvenware, 2f, mOvenwareOutPos, false, delegate()
            {
                Invoke("DelayShowNextStep", 1.2f);
                mOvenware.GetComponent<DragObject>().enabled = false;
            });
        });

        // Kills the colour tweens on the smoke and sets a steadier rate of 15 for 1005 or 7 for
        // 1004, capped at 100 particles.
        for (int i = 0; i < mSmokeEffectList.Count; ++i)
        {
            HOTween.Kill(mSmokeEffectList[i]);
            if (mCurrentFoodId == 1005)
            {
                mSmokeEffectList[i].emissionRate = 15;
            }
            else if (mCurrentFoodId == 1004)
            {
                mSmokeEffectList[i].emissionRate = 7;
            }
            mSmokeEffectList[i].maxParticles = 100;
        }

        return true; 
    }

    protected bool OnOvenButtenTouchEnd(DragObject sender)
    { 
        return true;
    }

    // 蛋糕 ====================================
    protected bool OnOvenwareMoving(DragObject sender, Vector2 delta)
    {
        if (!Common.IsPlaySoundEffect("P021:006"))
        {
            Common.PlaySoundEffect("P021:006");
        }

        // Only a drag whose frame delta has y of at least 8 pushes the tray in; smaller moves just
        // keep the sliding sound playing.
        if (delta.y < 8.0f)
        {
            return true;
        }

        // Releases the drag and disables the collider at once, so the push-in sequence cannot
        // start twice.
        sender.RemoveEventFocus();
        sender.GetComponent<BoxCollider>().enabled = false;
        MoveRotate(mOvenware, 0.85f, mOvenwareInPos, false, delegate()
        {
            Common.PlaySoundEffect("P021:007");
            // After the tray is in, the door closes, and only then does baking start along with
            // its sounds, smoke, oil, light, indicator and oven pulse.
            RotateObject(mOvenDoor, 0.95f, Quaternion.Euler(new Vector3(0f, 0f, 0f)), false, delegate()
            {
                sender.enabled = false;
                Common.PlaySoundEffect("P021:005");
                Common.PlaySoundEffect("P021:003");
                Common.PlaySoundEffect("P021:002");
                mIsCooking = true;
                Invoke("DelayShowSmoke", mDelayTime);
                mOilParticle.enableEmission = true;
                HOTween.Play(mIndicatorTweener);
                HOTween.Play(mOvenTweener);
                HOTween.Play(mOvenLightTweener);

                // mFoodList is filled only for 1004, and mFood1005Root only for 1005, so each
                // growth tween applies to one food type.
                for (int i = 0; i < mFoodList.Count; ++i)
                {
                    HOTween.To(mFoodList[i], 11, "localScale", Vector3.one * 1.25f);
                }

                if (mFood1005Root != null)
                {
                    HOTween.To(mFood1005Root, 11, "localScale", Vector3.one);
                }
            });
        });

        return true; 
    }

    protected override void OnNotifyRecordGameData()
    {
        base.OnNotifyRecordGameData();
        // Saves the enum value: 1 raw, 2 cooked, 3 overcooked.
        SetData("P021_State", (int)mFoodState);
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P021;
    }
}
