/*
 * Runs a juice-making scene: the player lifts fruit plates and then add-ins out of NGUI scroll
 * lists, their pieces drop into a juicer, a touch on the juicer blends them, and the coloured
 * juice flows into a kettle until its level is full. Drag callbacks on cloned list items start
 * HOTween moves, and tween completion callbacks, Invoke and InvokeRepeating timers chain the
 * steps: plate pour, camera to pour spot, add-ins, camera to stir spot, blend, pour to kettle,
 * next step. The state they share is mColor, which a fruit choice sets and add-ins average into,
 * and FruitPieces, the objects that fall into the juicer and get hidden during blending.
 * mFruitCount picks which kettle's liquid, spray and colour are used; it is 1 as set here. When
 * game data is recorded, the final colour is saved as four byte channels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Scene controller for page P017, built on PCookRoom, which supplies the desktop lists, the event
/// mask and the camera fields used here.
/// </summary>
public class P017Scene : PCookRoom
{
    public GameObject Art;
    public GameObject UIRoot;

    public GameObject Center;

    protected GameObject JuicerCover;
    protected GameObject CamPourPos;
    protected GameObject CamStirPos;
    protected GameObject CamStartPos;
    protected GameObject PourPos;
    protected GameObject WaterPos;
    protected GameObject KettleItem;
    protected GameObject FruitPlateItem;

    protected GameObject Machine;
    protected GameObject TmpFruitPlate;
    protected GameObject Fruit;
    protected GameObject Burden;
    protected GameObject Trigger;

    /// <summary>
    /// mFruits holds the five inactive template plate items, mDeskFruits the clone currently shown
    /// for each tag (index is tag minus one), and mSelectedFruits the tags already poured.
    /// </summary>
    protected List<GameObject> mFruits;
    protected GameObject[] mDeskFruits;
    protected List<int> mSelectedFruits;
    protected List<GameObject> FruitPlates;

    /// <summary>
    /// Same three roles as the fruit lists, for the eight add-in items; index in mDeskBurdens is
    /// tag minus one.
    /// </summary>
    protected List<GameObject> mBurdens;
    protected GameObject[] mDeskBurdens;
    protected List<int> mSelectedBurdens;

    /// <summary>
    /// Screen position where a fruit-plate touch began; later moves and the release are measured as
    /// vertical distance from it.
    /// </summary>
    protected Vector2 mTouchPos = Vector2.zero;
    protected Vector3 mLastTouchPos = Vector3.zero;

    protected DragObject mDragJuicer;

    protected LBFluidWave mMilkWave;

    protected UITweener mFanTweener;

    protected Sequence mSeqMachine;

    protected Sequence mSeqMachineCover;

    protected UIScrollView mScrollView;

    /// <summary>
    /// Objects that are in, or on their way into, the juicer; DisShowFruitPieces sinks and hides
    /// them, and CompleteStirFruits empties the list.
    /// </summary>
    protected List<GameObject> FruitPieces = new List<GameObject>();
    protected List<GameObject> Kettles = new List<GameObject>();
    protected List<GameObject> KettlesPos = new List<GameObject>();
    protected List<GameObject> AllFruitPieces = new List<GameObject>();

    protected List<LBFluidWave> mFluidWave = new List<LBFluidWave>();
    protected List<ParticleSystem> mSprayWater = new List<ParticleSystem>();

    /// <summary>
    /// One-based index into Kettles, mFluidWave and mSprayWater; InitKettles(1) creates only one
    /// kettle, so 1 is the only valid value.
    /// </summary>
    protected int mFruitCount = 1;
    protected List<int> mFruitID = new List<int>();

    protected bool mShowKettle;
    protected bool mIsShowCamEffect;
    protected bool mIsStartStir;
    protected bool bShowCover;

    protected float mLastTime;
    protected int mCandyNum;
    private const float s_candy_cd = 0.2f;
    private const int s_max_candy_num = 100;

    protected ParticleSystem mJuicerEffect;
    protected ParticleSystem mFlowWater;
    protected Animator mJucierAnimator;

    protected Entity mJuicerAnim;
    protected TriggerEvent mJucierTrigger;

    protected TriggerEvent mMilkTrigger;

    protected GameObject FruitPlatePos;
    protected GameObject FruitPos;

    protected P017SauceEffect mMilkEffect;
    protected P017SauceEffect mSugarEffect;

    /// <summary>
    /// Juice colour: a fruit touch overwrites it, milk, cocoa-like and cookie add-ins average into
    /// it, and SetColor applies it to every liquid effect when blending starts.
    /// </summary>
    public Color mColor = Color.green;

    protected ParticleEmitter mTipOk;

    /// <summary>
    /// Set after the first milk pour averages white into mColor, so holding the bottle longer does
    /// not keep lightening the colour.
    /// </summary>
    protected bool bChangColor;

    /// <summary>
    /// Counted down every frame in Update and reset to 0.3 after each ripple, so OnFluidCollision
    /// adds at most one surface ripple every 0.3 seconds.
    /// </summary>
    protected float mAddWaveDuration;

    protected int mFruitIndex;

    public float mStirTime = 0f;

    /// <summary>
    /// Tag of the add-in touched last; the milk surface only rises while it is 1.
    /// </summary>
    public int mBurdenID;

    /// <summary>
    /// Number of add-ins that have reached the juicer; MoveObjectToJuicer shrinks and destroys the
    /// fifth and later ones.
    /// </summary>
    public int mObjCount = 0;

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
    }

    /// <summary>
    /// Order matters: InitJuicer must run before InitKettles, which reparents the first kettle
    /// under Machine. InitEffect sets Trigger before any add-in touch can use it. The juicer drag
    /// stays disabled until MoveCameraToStirPos finishes.
    /// </summary>
    protected virtual void Initialize()
    {
        InitPos();

        InitJuicer();

        InitKettles(1);

        InitDesktopSwitchButton();

        InitScrollView();

        InitBurden();

        ShowDesktop();

        InitFruits();

        mDragJuicer.enabled = false;

        InitEffect();

        InitMilkFluidWave();
    }

    protected void InitMilkFluidWave()
    {
        // GameObject.Find only finds active objects, so MilkFluid must be active when the scene
        // starts. Its surface starts at height 1 and stays hidden until the first milk particle
        // lands.
        mMilkWave = GameObject.Find("MilkFluid").GetComponent<LBFluidWave>();
        mMilkWave.GetComponent<ParticleCollision>().OnCollision += OnMilkWaveCollision;
        mMilkWave.BaseHeight = 1f;
        mMilkWave.Color = Color.white;
        mMilkWave.GetComponent<MeshRenderer>().enabled = false;

        // The same MilkFluid object also carries a trigger; OnMilkCollsion freezes whatever enters
        // it.
        mMilkTrigger = WJUtils.FindGameObjectByNameInAllChildren(Art, "MilkFluid").GetComponent<TriggerEvent>();
        mMilkTrigger.OnEventCollisionEnter += OnMilkCollsion;
    }

    protected void InitEffect()
    {
        Trigger = WJUtils.FindGameObjectByNameInAllChildren(Art, "CylinderrTrigger");

        mMilkEffect = WJUtils.FindGameObjectByNameInAllChildren(Art, "p017_milk_effect").GetComponent<P017SauceEffect>();
        mSugarEffect = WJUtils.FindGameObjectByNameInAllChildren(Art, "p017_sugar_effect").GetComponent<P017SauceEffect>();
    }

    protected void InitPos()
    {
        CamStartPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamStartPos");
        CamPourPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamPourPos");
        CamStirPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamStirPos");
        PourPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "PourPos");
        WaterPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "WaterPos");
        FruitPlatePos = WJUtils.FindGameObjectByNameInAllChildren(Art, "FPRePos");
        Fruit = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "Fruit");
        Burden = WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "Burden");
        FruitPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "FruitPos");
    }

    protected void InitKettlesPos()
    {
        GameObject kettlePosRoot = WJUtils.FindGameObjectByNameInAllChildren(Art, "KettlePos");
        // Collects slots P01 to P03 in order. InitKettles indexes them by kettle number minus one,
        // so at most three kettles can be placed.
        for (int i = 1; i <= 3; ++i)
        {
            KettlesPos.Add(WJUtils.FindGameObjectByNameInAllChildren(kettlePosRoot, "P0" + i));
        }
    }

    protected void InitJuicer()
    {
        mDragJuicer = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_03").GetComponent<DragObject>();
        mDragJuicer.OnTouchBegin += OnJuicerTouchBegin;
        mDragJuicer.OnTouchEnd += OnJuicerTouchEnd;
        mDragJuicer.enabled = false;

        JuicerCover = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_04");

        mFanTweener = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_02").GetComponent<TweenRotation>();

        mJucierAnimator = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_05").GetComponent<Animator>();
        // Speed 0 freezes the spout animator until OnJuicerTouchBegin sets it to 1.
        mJucierAnimator.speed = 0f;

        Machine = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer");

        // Builds the endless shake sequence and pauses it at once, so the machine stays still.
        ShakeJuicerMachine();
        mSeqMachine.Pause();

        mJuicerEffect = WJUtils.FindGameObjectByNameInAllChildren(Art, "Oil_05").GetComponent<ParticleSystem>();
        mJuicerEffect.Stop();

        mJuicerAnim = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_juicer_1").GetComponent<Entity>();
        mJuicerAnim.OnAnimationCompletedWithName += OnJuicerAnimationnCompleted;

        mJucierTrigger = WJUtils.FindGameObjectByNameInAllChildren(mJuicerAnim.gameObject, "Collider").GetComponent<TriggerEvent>();

        // The "ok" hint particles stay off until the camera reaches the stir position.
        mTipOk = mJuicerAnim.transform.FindChild("tip_ok").GetComponent<ParticleEmitter>();
        mTipOk.emit = false;
    }

    protected void InitScrollView()
    {
        mScrollView = WJUtils.FindGameObjectByNameInAllChildren(mDesktopTarget, "ScrollView").GetComponent<UIScrollView>();
    }

    protected void InitFruits()
    {
        mFruits = new List<GameObject>();
        FruitPlates = new List<GameObject>();
        // Each scene item FruitPlateItem0i becomes a template with Tag i, paired with the 3D plate
        // PR_disk0i at FruitPlates[i-1]. Templates are hidden and have no touch handlers; only
        // their clones react.
        for (int i = 1; i <= 5; ++i)
        {
            DragObject drag = GameObject.Find("FruitPlateItem0" + i).AddComponent<DragObject>();
            // CanDragMove false lets the item scroll with the list until an upward drag lifts it
            // out.
            drag.CanDragMove = false;
            drag.TouchEffectPositionBy = new Vector3(0, 0, -250f);
            drag.TouchEffectRotationBy = Vector3.zero;
            drag.TouchEffectScaleBy = Vector3.one * 0.1f;
            drag.Tag = i;
            drag.IsSmoothMove = true;
            mFruits.Add(drag.gameObject);
            drag.gameObject.SetActive(false);

            FruitPlates.Add(WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_disk0" + i));
        }

        mSelectedFruits = new List<int>();

        mDeskFruits = new GameObject[5];
        for (int i = 1; i <= 5; ++i)
        {
            // One visible clone per tag becomes the item the player actually touches.
            DragObject drag = CloneFruits(i).GetComponent<DragObject>();
            mDeskFruits[i - 1] = drag.gameObject;
        }
    }

    /// <summary>
    /// Finds the template whose Tag equals tag and clones it under the same parent at the same
    /// local position. The clone starts at 1% scale with a random roll, then tweens to upright full
    /// size in 0.6 s with an EaseOutBack overshoot. Returns null if no template has that tag. The
    /// replacement item after a successful drop is made the same way.
    /// </summary>
    protected GameObject CloneFruits(int tag)
    {
        GameObject clone = null;

        for (int i = 0; i < mFruits.Count; ++i)
        {
            if (mFruits[i].GetComponent<DragObject>().Tag == tag)
            {
                clone = Instantiate(mFruits[i]) as GameObject;
                clone.transform.parent = mFruits[i].transform.parent;
                clone.transform.localPosition = mFruits[i].transform.localPosition;
                clone.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-180f, 180f));
                clone.transform.localScale = Vector3.one * 0.01f;
                clone.SetActive(true);

                DragObject drag = clone.GetComponent<DragObject>();
                drag.OnTouchBegin += OnTouchFruitPlateBegin;
                drag.OnTouchEnd += OnTouchFruitPlateEnd;
                drag.OnMoving += OnFruitPlatesMoving;

                TweenParms parms = new TweenParms();
                parms.Prop("localRotation", Vector3.zero);
                parms.Prop("localScale", Vector3.one);
                parms.Ease(EaseType.EaseOutBack);

                HOTween.To(clone.transform, 0.6f, parms);

                break;
            }
        }

        return clone;
    }

    protected void InitAllFruitPlates()
    {
        for (int i = 1; i <= 5; ++i)
        {
            AllFruitPieces.Add(WJUtils.FindGameObjectByNameInAllChildren(UIRoot, "FruitPlateItem0" + i));
        }
    }

    protected void InitKettleItem()
    {
        KettleItem = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_kettle");
    }

    /// <summary>
    /// Clones PR_kettle into the first count slots. Each clone's Liquid surface starts empty
    /// (BaseHeight 0) and its spray is stopped.
    /// </summary>
    protected void InitKettles(int count)
    {
        InitKettleItem();
        
        InitKettlesPos();

        for(int i = 1; i <= count; ++i)
        {
            Kettles.Add(NGUITools.AddChild(KettlesPos[i-1], KettleItem));
            Kettles[i-1].SetActive(true);
            Kettles[i - 1].name = "Kettle0" + i;
            Kettles[i-1].transform.localPosition = Vector3.zero;

            mFluidWave.Add(Kettles[i - 1].transform.FindChild("Liquid").GetComponent<LBFluidWave>());
            mFluidWave[i-1].BaseHeight = 0f;

            mSprayWater.Add(WJUtils.FindGameObjectByNameInAllChildren(Kettles[i - 1], "Oil_04").GetComponent<ParticleSystem>());
            mSprayWater[i-1].Stop();
        }

        mFlowWater = WJUtils.FindGameObjectByNameInAllChildren(Art, "Water_01").GetComponent<ParticleSystem>();
        mFlowWater.Stop();

        // Parenting the first kettle to Machine makes it follow any machine movement.
        Kettles[0].transform.parent = Machine.transform;

        // Runs WaitForEnableFluid on a later frame rather than in this call.
        Invoke("WaitForEnableFluid", 0.001f);
    }

    protected void WaitForEnableFluid()
    {
        foreach (LBFluidWave fluid in mFluidWave)
        {
            // Liquid stays hidden and its collider off; MoveFruitPlatesToPourPos turns the
            // colliders back on when a plate arrives at the pour position.
            fluid.GetComponent<MeshRenderer>().enabled = false;
            fluid.gameObject.GetComponent<ParticleCollision>().OnCollision += OnFluidCollision;
            fluid.GetComponent<BoxCollider>().enabled = false;
        }
    }

    protected void InitBurden()
    {
        mBurdens = new List<GameObject>();
        // Eight add-ins with tags 1 to 8. Tag 1 pours milk and tag 2 sugar. Tag 3 drops PR_else,
        // tags 4 to 6 drop ice and tags 7 and 8 drop a cookie.
        for (int i = 1; i <= 8; ++i)
        {
            DragObject drag = WJUtils.FindGameObjectByNameInAllChildren(Burden, "Burden0" + i).AddComponent<DragObject>();
            drag.CanDragMove = false;
            drag.TouchEffectPositionBy = new Vector3(0, 0, -250f);
            drag.TouchEffectRotationBy = Vector3.zero;
            drag.TouchEffectScaleBy = Vector3.one * 0.1f;
            drag.Tag = i;
            drag.IsSmoothMove = true;
            mBurdens.Add(drag.gameObject);
            drag.gameObject.SetActive(false);
        }

        mSelectedBurdens = new List<int>();

        mDeskBurdens = new GameObject[8];
        for (int i = 1; i <= 8; ++i)
        {
            DragObject drag = CloneBurdens(i).GetComponent<DragObject>();
            mDeskBurdens[i - 1] = drag.gameObject;
        }
    }

    /// <summary>
    /// Same cloning and pop-in tween as CloneFruits, but wired to the add-in handlers.
    /// </summary>
    protected GameObject CloneBurdens(int tag)
    {
        GameObject clone = null;

        for (int i = 0; i < mBurdens.Count; ++i)
        {
            if (mBurdens[i].GetComponent<DragObject>().Tag == tag)
            {
                clone = Instantiate(mBurdens[i]) as GameObject;
                clone.transform.parent = mBurdens[i].transform.parent;
                clone.transform.localPosition = mBurdens[i].transform.localPosition;
                clone.transform.localRotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-180f, 180f));
                clone.transform.localScale = Vector3.one * 0.01f;
                clone.SetActive(true);

                DragObject drag = clone.GetComponent<DragObject>();
                drag.OnTouchBegin += OnTouchBurdenBegin;
                drag.OnTouchEnd += OnTouchBurdenEnd;
                drag.OnMoving += OnBurdenMoving;

                TweenParms parms = new TweenParms();
                parms.Prop("localRotation", Vector3.zero);
                parms.Prop("localScale", Vector3.one);
                parms.Ease(EaseType.EaseOutBack);

                HOTween.To(clone.transform, 0.6f, parms);

                break;
            }
        }

        return clone;
    }

    protected bool OnTouchBurdenBegin(DragObject sender)
    {
        Common.PlaySoundEffect("Common:013");

        mLastTouchPos = UICamera.currentTouch.pos;

        // Records which add-in is held; milk and sugar bottles also become currDrag and switch on
        // the pour trigger.
        mBurdenID = sender.Tag;
        if (sender.Tag == 1 || sender.Tag == 2)
        {
            currDrag = sender;
            Trigger.SetActive(true);
        }

        if (sender.Tag == 1 || sender.Tag == 2)
        {
            currDrag = sender;
            Trigger.SetActive(true);
        }

        bCollider = false;

        return false;
    }

    protected void WaitForMove()
    {
        MoveCameraToStirPos();
    }

    private DragObject currDrag;
    protected bool bEnable;
    private bool bCollider;

    /// <summary>
    /// While a milk or sugar bottle is held and its effect reports bTrigger, a new 0.5 s tween
    /// toward a 45° tilt starts every frame.
    /// </summary>
    void Update()
    {
        mAddWaveDuration -= Time.deltaTime;
        if (currDrag != null)
        {
            if (mMilkEffect.bTrigger || mSugarEffect.bTrigger)
            {
                TweenParms parms = new TweenParms();
                parms.Prop("rotation", new Vector3(0, 0, 45f));

                HOTween.To(currDrag.transform, 0.5f, parms);
            }
        }
    }

    protected bool OnBurdenMoving(DragObject sender, Vector2 delta)
    {
        // An item that is already lifted is being poured. Milk blends with white once: for
        // example, red (1,0,0) becomes (1,0.5,0.5). Sugar leaves the colour unchanged. Both show
        // the done button, whose action hides the desktop and moves the camera to the stir
        // position 0.2 s later.
        if (sender.CanDragMove)
        {
            switch (sender.Tag)
            {
                case 1:
                    PourMilk(sender.gameObject, sender.Tag);
                    if (mMilkEffect.bTrigger && !bChangColor)
                    {
                        mColor = (mColor + Color.white) / 2f;
                        ShowOperationCompletedBtn(delegate()
                        {
                            Invoke("WaitForMove", s_candy_cd);
                            HideDesktop(true, null);
                        });

                        bChangColor = true;
                    }
                    break;
                case 2:
                    PourSugar(sender.gameObject, sender.Tag);
                    if (mSugarEffect.bTrigger)
                    {
                        ShowOperationCompletedBtn(delegate()
                        {
                            Invoke("WaitForMove", s_candy_cd);
                            HideDesktop(true, null);
                        });
                    }
                    break;
            }
            
            return false;
        }

        // Lift threshold: the finger must have moved more than 50 NGUI units up from the touch
        // start before the item leaves the list.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mLastTouchPos.y) > 50f)
        {
            mLastTime = Time.time;

            // Reparents the item out of the scroll content and releases the scroll view's press so
            // the list stops following the finger. The touch point is converted to world space at
            // the item's depth, then into its parent's local space, so the item jumps under the
            // finger.
            sender.transform.parent = mScrollView.transform.parent;
            sender.CanDragMove = true;
            sender.GetComponent<UIDragScrollView>().enabled = false;
            mScrollView.Press(false);

            Vector3 pos = UICamera.currentTouch.pos;
            pos.z = sender.transform.position.z;
            pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
            pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
            sender.SetRealPos(pos);

            // On the first lift of the milk bottle, the pieces already in the juicer are frozen
            // and their colliders turned off, so poured milk does not push them around. bEnable is
            // cleared again when a bottle is released.
            if (!bEnable)
            {
                if (sender.Tag == 1)
                {
                    foreach (GameObject piece in FruitPieces)
                    {
                        piece.rigidbody.isKinematic = true;

                        if (piece.GetComponent<MeshCollider>() != null)
                        {
                            piece.GetComponent<MeshCollider>().enabled = false;
                        }
                    }
                }

                bEnable = true;
            }

            return true;
        }

        return false;
    }

    protected bool OnTouchBurdenEnd(DragObject sender)
    {
        // Releasing either bottle clears the triggers and tweens the held bottle back upright.
        if (sender.Tag == 1 || sender.Tag == 2)
        {
            bEnable = false;
            Trigger.SetActive(false);

            mMilkEffect.bTrigger = false;
            mSugarEffect.bTrigger = false;

            TweenParms parms = new TweenParms();
            parms.Prop("rotation", new Vector3(0, 0, 0f));
            HOTween.To(currDrag.transform, 0.5f, parms);
        }

        // A drop counts only if the finger ended more than 100 units above where it started.
        // Anything shorter falls to the else branch, which returns a lifted item to the list.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mLastTouchPos.y) > 100f)
        {
            // Bottles always go back to the list after a drop, and their particles and sounds
            // stop.
            if (sender.Tag == 1 || sender.Tag == 2)
            {
                sender.CanDragMove = false;
                sender.GetComponent<UIDragScrollView>().enabled = true;
                sender.transform.parent = Burden.transform;

                mMilkEffect.GetComponent<ParticleSystem>().Stop();
                mSugarEffect.GetComponent<ParticleSystem>().Stop();

                Common.StopSoundEffect(mMilkEffect.mSound);
                Common.StopSoundEffect(mSugarEffect.mSound);
            }
            
            if (sender.Tag >= 3)
            {
                // Converts the UI item's screen position to a world point 0.8 units in front of
                // the main camera, so the spawned 3D object appears where the icon was.
                Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
                pos.z = 0.8f;
                pos = Camera.main.ScreenToWorldPoint(pos);

                Color color = Color.white;

                string name = string.Empty;

                switch (sender.Tag)
                {
                    case 3:
                        name = "PR_else";
                        color = new Color32(98, 56, 41, 255);

                        // Averages the item colour with the juice colour. Example: white averaged
                        // with Color32(98,56,41) (about 0.384, 0.220, 0.161) gives about (0.692,
                        // 0.610, 0.580). Ice leaves the colour unchanged.
                        mColor = (mColor + color) / 2f;
                        break;
                    case 4:
                    case 5:
                    case 6:
                        name = "PR_ice";
                        break;
                    case 7:
                    case 8:
                        name = "PR_cookie";
                        color = new Color32(230, 167, 97, 255);

                        mColor = (mColor + color) / 2f;
                        break;
                }

                GameObject extra = WJUtils.InstantiatePrefab("Entity/Items/Prefab/" + name, Art, true);
                extra.name = "TmpObj";
                extra.transform.position = pos;
                extra.transform.localScale = Vector3.one * 0.6f;
                extra.transform.rotation = sender.transform.rotation;

                if (sender.Tag == 7 || sender.Tag == 8)
                {
                    // Cookies take their rotation from the PR_cookie child instead of the icon
                    // itself.
                    extra.transform.rotation = sender.transform.FindChild("PR_cookie").rotation;
                }

                MoveObjectToJuicer(extra);

                // The dropped icon is replaced in the list by a fresh clone with the same tag. The
                // spawned object joins FruitPieces so blending hides it.
                mDeskBurdens[sender.Tag - 1] = CloneBurdens(sender.Tag);
                mSelectedBurdens.Add(sender.Tag);

                FruitPieces.Add(extra);

                Destroy(sender.gameObject);

                ShowOperationCompletedBtn(delegate() 
                {
                    Invoke("WaitForMove", s_candy_cd);
                    HideDesktop(true, null);
                });

                return true;
            }
        }
        else
        {
            if (sender.CanDragMove)
            {
                sender.transform.parent = Burden.transform;
                sender.gameObject.GetComponent<UIDragScrollView>().enabled = true;
                sender.CanDragMove = false;
            }
        }

        return false;
    }

    /// <summary>
    /// Blocks input with the event mask and tweens the item to FruitPos over 0.5 s. On arrival it
    /// is parented to Machine and given a rigidbody and convex collider so it falls.
    /// WaitForPlayColSound clears the mask 0.5 s later.
    /// </summary>
    protected void MoveObjectToJuicer(GameObject item)
    {
        mEventMask.gameObject.SetActive(true);
        TweenParms moveParms = new TweenParms();
        moveParms.Prop("position", FruitPos.transform.position);
        moveParms.OnComplete(delegate
        {
            mObjCount++;
            item.transform.parent = Machine.transform;
            item.AddComponent<Rigidbody>();
            item.AddComponent<MeshCollider>().convex = true;

            Invoke("WaitForPlayColSound", 0.5f);
            // mObjCount counts every arrival. The first four items stay; from the fifth on, each
            // is taken out of FruitPieces and shrinks to nothing after a 0.8 s delay, then is
            // destroyed.
            if (mObjCount >= 5)
            {
                FruitPieces.Remove(item);
                TweenParms shrinkParms = new TweenParms();
                shrinkParms.Delay(0.8f);
                shrinkParms.Prop("localScale", Vector3.zero).OnComplete(delegate()
                {
                    Destroy(item);
                });
                HOTween.To(item.transform, 0.3f, shrinkParms);
            }
        });
        HOTween.To(item.transform, 0.5f, moveParms);
    }

    protected void WaitForPlayColSound()
    {
        Common.PlaySoundEffect("Common:007");
        mEventMask.gameObject.SetActive(false);
    }

    protected void OnFruitCollision(Collision col)
    {
        Common.PlaySoundEffect("Common:005");
    }

    protected void OnObjectCollision(Collision col)
    {
        mEventMask.gameObject.SetActive(false);
    }

    protected void OnMilkCollsion(Collision col)
    {
        // Anything entering the milk trigger becomes kinematic, so it stops at the milk instead of
        // falling through.
        col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    protected void OnMilkWaveCollision(ParticleSystem.CollisionEvent info)
    {
        // The milk level rises by 0.001 per particle hit, only while milk (tag 1) is selected, and
        // stops once it is above 10.
        if (mMilkWave.BaseHeight > 10f)
        {
            return;
        }

        if (mBurdenID == 1)
        {
            if (!mMilkWave.GetComponent<MeshRenderer>().enabled)
            {
                mMilkWave.GetComponent<MeshRenderer>().enabled = true;
            }

            mMilkWave.BaseHeight += 0.001f;
        }
    }

    protected void PourMilk(GameObject bottle, int id)
    {
        mMilkEffect.SauceId = id;
        // The effect's target is the bottle's child named "point".
        mMilkEffect.TargetPoint = WJUtils.FindGameObjectByName(bottle, "point");
    }

    protected void PourSugar(GameObject bottle, int id)
    {
        mSugarEffect.SauceId = id;
        mSugarEffect.TargetPoint = WJUtils.FindGameObjectByName(bottle, "point");
    }

    /// <summary>
    /// Does not move the camera itself: it hides the desktop and swaps the fruit list for the
    /// add-in list. WaitForMoveCamera does the camera move once the plate returns.
    /// </summary>
    protected void MoveCameraToPourPos()
    {
        HideDesktop(true, delegate()
        {
            Fruit.SetActive(false);
            Burden.SetActive(true);
        });
    }

    protected void WaitForMoveCamera()
    {
        // Tweens the camera to CamPourPos in 1 s. On arrival it stores the new camera orientation,
        // sets mCameraRotateX to 5, unblocks input and shows the desktop again, now with the
        // add-in list.
        TweenParms parms = new TweenParms();
        parms.Prop("position", CamPourPos.transform.position);
        parms.Prop("rotation", CamPourPos.transform.rotation);
        parms.OnComplete(delegate()
        {
            ResaveCameraQua();
            mCameraRotateX = 5f;
            mEventMask.gameObject.SetActive(false);
            InitDesktopSwitchButton();
            ShowDesktop(delegate()
            {
            });
        });

        HOTween.To(Camera.main.gameObject.transform, 1f, parms);
    }

    protected virtual void MoveCameraToStirPos()
    {
        // Closes the cover, then moves the camera to the stir view. Only on arrival does the
        // juicer accept touches, with a looping hint animation and the ok particles.
        MoveJuicerCover(false);
        
        TweenParms parms = new TweenParms();
        parms.Prop("position", CamStirPos.transform.position);
        parms.Prop("rotation", CamStirPos.transform.rotation);
        parms.OnComplete(delegate() 
        {
            mDragJuicer.enabled = true;
            mJuicerAnim.PlayAnimation("PR_juicer_hint", WrapMode.Loop, 0.1f, 0.9f);
            mTipOk.emit = true;
        });
        HOTween.To(Camera.main.gameObject.transform, 1f, parms);
    }

    protected void MoveCameraToStartPos(TweenDelegate.TweenCallback call)
    {
        TweenParms parms = new TweenParms();
        parms.Prop("position", CamStartPos.transform.position);
        parms.Prop("rotation", CamStartPos.transform.rotation);
        parms.OnComplete(call);

        HOTween.To(Camera.main.gameObject.transform, 1f, parms);
    }

    protected bool OnBowlMoving(DragObject drag, Vector2 delta)
    {
        // Logs the screen distance between the dragged object and the juicer cover when it exceeds
        // 380; always returns false.
        if (WJUtils.QueryDistanceInScreen(drag.gameObject, JuicerCover) > 380f)
        {
            Debug.Log(WJUtils.QueryDistanceInScreen(drag.gameObject, JuicerCover));
        }

        return false;
    }

    protected bool OnJuicerTouchBegin(DragObject drag)
    {
        Common.PlaySoundEffect("P006:008");
        Common.PlaySoundEffect("P006:004");

        // Hides the milk surface, since blended juice replaces it from here on.
        mMilkWave.gameObject.SetActive(false);

        mFanTweener.enabled = true;
        // PR_juicer_Function plays once; its completion reaches CompleteStirFruits through
        // OnJuicerAnimationnCompleted.
        mJuicerAnim.PlayAnimation("PR_juicer_Function", WrapMode.Once, 0.1f, 0.9f);
        mJucierAnimator.CrossFade(Animator.StringToHash("PR_juicer_05_Open"), 0.1f);
        mJucierAnimator.SetBool("_Function", true);

        // Both timers tick every 0.1 s. The 0.0888 s offset makes the piece-sinking ticks fall
        // between the stirring ticks.
        InvokeRepeating("StartStirFruits", 0f, 0.1f);
        InvokeRepeating("DisShowFruitPieces", 0.0888f, 0.1f);

        mJucierAnimator.speed = 1f;

        mTipOk.emit = false;
        // Kinematic pieces ignore physics, so the position steps in DisShowFruitPieces are not
        // undone by gravity.
        foreach (GameObject piece in FruitPieces)
        {
            piece.GetComponent<Rigidbody>().isKinematic = true;
        }

        // Pushes the final mColor into every liquid effect before any juice appears.
        SetColor(mColor);

        return false;
    }

    protected void OnJuicerAnimationnCompleted(String name, Entity entity)
    {
        if (name == "PR_juicer_Close")
        {
            Common.PlaySoundEffect("Common:008_2");
        }

        if (name == "PR_juicer_Function")
        {
            CompleteStirFruits();
        }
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
        // Disabling the drag on release means one touch starts blending only once.
        mDragJuicer.enabled = false;
        return false;
    }

    protected void OnFluidCollision(ParticleSystem.CollisionEvent info)
    {
        // mAddWaveDuration gates how often a surface ripple is added; it is set to 0.3 after each
        // ripple, so a ripple needs Update to count it below zero again first.
        if (mAddWaveDuration < 0f)
        {
            mFluidWave[mFruitCount - 1].AddWaveInWorldPosition(info.intersection, 0.6f, 0.15f, 5f, s_candy_cd, 1f, 0.6f, 1.8f);
            mAddWaveDuration = 0.3f;
        }

        // The flow particles' start colour, set by SetColor, tints the kettle liquid.
        mFluidWave[mFruitCount-1].GetComponent<Renderer>().material.color = mFlowWater.startColor;

        if (!mSprayWater[mFruitCount-1].isPlaying)
        {
            mSprayWater[mFruitCount - 1].Play();
        }

        // Each flow particle that hits the kettle liquid raises it one step.
        WaterFlowToKettle();
    }

    protected virtual void WaterFlowToKettle()
    {
        // On the first hit, the liquid is revealed and the spout animation crossfades to Close, at
        // 0.45 speed.
        if (!mFluidWave[mFruitCount-1].GetComponent<MeshRenderer>().enabled)
        {
            mFluidWave[mFruitCount - 1].GetComponent<MeshRenderer>().enabled = true;
            mJucierAnimator.CrossFade(Animator.StringToHash("PR_juicer_05_Close"), 0.1f);
            mJucierAnimator.speed = 0.45f;
        }

        // The level rises 0.08 per hit, so it reaches 6 after about 75 hits. The first time it
        // reaches 6, the flow and spray stop and the camera returns to the start view, then
        // ShowNextStep runs. The increment at the end of this method still runs on that call.
        if (mFluidWave[mFruitCount-1].BaseHeight >= 6f && !mIsStartStir)
        {
            CancelInvoke("WaterFlowToKettle");
            mFluidWave[mFruitCount-1].BaseHeight = 6f;
            mFlowWater.Stop();
            mSprayWater[mFruitCount - 1].Stop();
            MoveCameraToStartPos(delegate()
            {
                ShowNextStep(true);
            });
            mIsStartStir = true;
        }
        mFluidWave[mFruitCount-1].BaseHeight += 0.08f;
    }

    protected void StartStirFruits()
    {
        // Runs every 0.1 s while blending. mStirTime grows by the frame delta, not by 0.1, per
        // tick.
        mMilkWave.BaseHeight -= 0.3f;
        if (mStirTime > 0.45 && !mShowKettle)
        {
            mShowKettle = true;
        }

        if (!mJuicerEffect.isPlaying)
        {
            mJuicerEffect.Play();
        }

        if (mStirTime > 0.02f && !mIsShowCamEffect)
        {
            mIsShowCamEffect = true;
        }

        mStirTime += Time.deltaTime;

        // Shortening the fan tween's duration by 0.1 each tick speeds up the spin. From 1.0, it
        // stops shrinking once it drops below 0.3, at about 0.2 after eight ticks.
        if (mFanTweener.duration < 0.3f)
        {
            return;
        }
        
        mFanTweener.duration -= 0.1f;
    }

    protected void DisShowFruitPieces()
    {
        // Each tick, every piece moves 0.1 down and 0.035 along local z, and is hidden once y is
        // below 0.29. A piece at y 0.6 is hidden on the fourth tick (0.2); on the third (0.3) it
        // is still shown.
        foreach (GameObject piece in FruitPieces)
        {
            piece.transform.localPosition -= new Vector3(0f, 0.1f, -0.035f);
            if (piece.transform.localPosition.y < 0.29f)
            {
                piece.SetActive(false);
            }
        }
    }

    protected void CompleteStirFruits()
    {
        // Blending is done: the blended juice starts flowing into the kettle and the stir timers
        // stop. The fan starts slowing after 0.5 s. Only the FruitPieces list is cleared; the
        // objects stay in the scene.
        mFlowWater.Play();
        Common.PlaySoundEffect("P006:007");
        mSprayWater[mFruitCount - 1].Stop();
        CancelInvoke("StartStirFruits");
        CancelInvoke("DisShowFruitPieces");
        InvokeRepeating("StopStirFtuits", 0.5f, 0.1f);
        FruitPieces.Clear();

        if (mJuicerEffect.isPlaying)
        {
            mJuicerEffect.Stop();
        }
    }

    protected void StopStirFtuits()
    {
        // Lengthens the fan tween by 0.1 per tick until it exceeds 3 s, then disables it. The
        // timer keeps firing afterwards, but each tick just returns.
        if (mFanTweener.duration > 3f)
        {
            mFanTweener.enabled = false;
            return;
        }
        mFanTweener.duration += 0.1f;
    }

    protected bool OnTouchFruitPlateBegin(DragObject sender)
    {
        mTouchPos = UICamera.currentTouch.pos;

        Common.PlaySoundEffect("Common:013");

        // Choosing a plate replaces the colour outright, wiping out any earlier add-in blending.
        switch (sender.Tag)
        {
            case 1:
                mColor = new Color32(239, 101, 110, 255);                
                break;
            case 2:
                mColor = new Color32(195, 230, 75, 255);
                break;
            case 3:
                mColor = new Color32(249, 209, 65, 255);
                break;
            case 4:
                mColor = new Color32(235, 226, 68, 255);
                break;
            case 5:
                mColor = new Color32(222, 108, 109, 255);
                break;
        }

        return false;
    }

    protected bool OnFruitPlatesMoving(DragObject sender, Vector2 delta)
    {
        // Once lifted, the plate is moved by DragObject itself.
        if (sender.CanDragMove)
            return false;

        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > 50f)
        {
            // The juicer cover opens on the first plate lift only.
            if (!bShowCover)
            {
                MoveJuicerCover(true);
                bShowCover = true;
            }

            sender.CanDragMove = true;
            // Unlike add-ins, the plate's UIDragScrollView is destroyed here and re-added if the
            // plate goes back to the list.
            sender.transform.parent = GameObject.Find("UI Root").transform;
            mScrollView.Press(false);
            Destroy(sender.gameObject.GetComponent<UIDragScrollView>());

            Vector3 pos = UICamera.currentTouch.pos;
            pos.z = sender.transform.position.z;
            pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
            pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
            sender.SetRealPos(pos);
        }

        return true;
    }

    protected bool OnTouchFruitPlateEnd(DragObject sender)
    {
        // The same 100-unit drop threshold as for add-ins. On a drop, the matching 3D plate is
        // placed where the icon was and starts toward the pour position.
        if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > 100f)
        {
            Vector3 curpos = UICamera.mainCamera.WorldToScreenPoint(sender.transform.position);
            curpos.z = 0.8f;
            curpos = Camera.main.ScreenToWorldPoint(curpos);

            TmpFruitPlate = FruitPlates[sender.Tag - 1];
            TmpFruitPlate.transform.position = curpos;

            MoveFruitPlatesToPourPos();

            MoveCameraToPourPos();

            // The plate's children are collected here. The pour coroutine only starts after the
            // 0.5 s move finishes, so the list is full by then.
            for (int i = 0; i < TmpFruitPlate.transform.childCount; ++i)
            {
                FruitPieces.Add(TmpFruitPlate.transform.GetChild(i).gameObject);
            }

            mDeskFruits[sender.Tag - 1] = CloneFruits(sender.Tag);
            mSelectedFruits.Add(sender.Tag);

            Destroy(sender.gameObject);

            return true;
        }

        if (sender.CanDragMove)
        {
            sender.transform.parent = Fruit.transform;
            sender.gameObject.AddComponent<UIDragScrollView>();
            sender.CanDragMove = false;
        }

        return false;
    }

    protected void MoveFruitPlatesToPourPos()
    {
        // Input stays blocked until the first WaitForPlayColSound after pouring starts.
        mEventMask.gameObject.SetActive(true);
        TweenParms parms = new TweenParms();
        parms.Prop("position", PourPos.transform.position)
            .OnComplete(delegate() 
            {
                // Kettle liquid colliders are enabled only now, so flow particles cannot fill the
                // kettle before a plate has been poured.
                foreach (LBFluidWave fluid in mFluidWave)
                {
                    fluid.GetComponent<BoxCollider>().enabled = true;
                }
                StartCoroutine(PourFruitPiecesToMachine());
                RotateFruitPlates(TmpFruitPlate);
            });
        HOTween.To(TmpFruitPlate.transform, 0.5f, parms);
    }

    protected IEnumerator PourFruitPiecesToMachine()
    {
        // Releases one piece every 0.5 s. A convex MeshCollider is required for a non-kinematic
        // rigidbody, and freezing X and Z makes each piece drop straight down into the machine.
        foreach (GameObject piece in FruitPieces)
        {
            if (piece.GetComponent<Rigidbody>() == null)
            {
                piece.AddComponent<Rigidbody>();
            }

            piece.AddComponent<MeshCollider>();
            piece.GetComponent<MeshCollider>().convex = true;
            piece.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            piece.transform.parent = Machine.transform;

            yield return new WaitForSeconds(0.5f);

            Invoke("WaitForPlayColSound", 0.1f);
        }
    }

    protected void WaitForEnableFruits()
    {
        foreach (GameObject fruit in FruitPieces)
        {
            fruit.rigidbody.isKinematic = true;

            if (fruit.GetComponent<MeshCollider>() != null)
            {
                fruit.GetComponent<MeshCollider>().enabled = false;
            }
        }
    }

    protected void RotateFruitPlates(GameObject plate)
    {
        TweenParms parms = new TweenParms();
        // Tips the plate 90° over 2 s to pour. plate and TmpFruitPlate are the same object when
        // called from MoveFruitPlatesToPourPos.
        parms.Prop("localRotation", new Vector3(-90f, 0f, 0f))
            .OnComplete(delegate() 
            {
                mFruitIndex++;
                ReturnFruitPlate(plate);
            });
        HOTween.To(TmpFruitPlate.transform, 2f, parms);
    }

    /// <summary>
    /// Sends the plate to FPRePos in 1 s, then moves the camera 0.1 s later. From the drop that is
    /// 0.5 + 2 + 1 + 0.1 = 3.6 s before the camera moves.
    /// </summary>
    protected void ReturnFruitPlate(GameObject plate)
    {
        TweenParms parms = new TweenParms();
        parms.Prop("position", FruitPlatePos.transform.position)
            .OnComplete(delegate() 
            {
                Invoke("WaitForMoveCamera", 0.1f);
            });
        HOTween.To(plate.transform, 1f, parms);
    }

    /// <summary>
    /// Applies the colour to the spout mesh, the flow and juicer particles, both Water_02 pieces,
    /// the flow's SubEmitter and the current kettle's spray and its SubEmitter.
    /// </summary>
    protected void SetColor(Color color)
    {
        mJucierAnimator.gameObject.GetComponent<Renderer>().material.color = color;

        mFlowWater.startColor = color;

        mJuicerEffect.startColor = color;

        mSprayWater[mFruitCount - 1].startColor = color;

        WJUtils.FindGameObjectByNameInAllChildren(mFlowWater.gameObject, "Water_02").GetComponentInChildren<ParticleSystem>().startColor = color;

        WJUtils.FindGameObjectByNameInAllChildren(mFlowWater.gameObject, "Water_02").GetComponent<Renderer>().material.color = color;
        WJUtils.FindGameObjectByNameInAllChildren(mFlowWater.gameObject, "SubEmitter").GetComponent<Renderer>().material.color = color;
        
        WJUtils.FindGameObjectByNameInAllChildren(mSprayWater[mFruitCount - 1].gameObject, "SubEmitter").GetComponent<Renderer>().material.color = color;

        WJUtils.FindGameObjectByNameInAllChildren(mSprayWater[mFruitCount - 1].gameObject, "SubEmitter").GetComponent<ParticleSystem>().startColor = color;
    }

    protected void MoveJuicerCover(bool up)
    {
        // Opening is skipped while the open animation is already playing. Closing always restarts;
        // its sound plays when the close animation completes.
        if (up)
        {
            if (!mJuicerAnim.IsPlaying("PR_juicer_Open"))
            {
                Common.PlaySoundEffect("P006:002");
                mJuicerAnim.PlayAnimation("PR_juicer_Open", WrapMode.Once, 0.1f, 0.9f);
            }
                
            return;
        }

        mJuicerAnim.PlayAnimation("PR_juicer_Close", WrapMode.Once, 0.1f, 0.9f);
    }

    protected void ShakeJuicerMachine()
    {
        // Loops(-1) with Yoyo vibrates the machine back and forth forever, 0.035 s per leg, around
        // the local position captured here.
        mSeqMachine = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
        mSeqMachine.Append(HOTween.To(Machine.transform, 0.035f, new TweenParms().Prop("localPosition", Machine.transform.localPosition + new Vector3(0.0055f, 0.0018f, 0.0125f))));
    }

    protected void ShakeJuicerCover()
    {
        // Each loop jolts the cover 0.03 along world x and back in 0.04 s. 80 loops last about 3.2
        // s, around the position captured when the sequence is built.
        mSeqMachineCover = new Sequence();             
        mSeqMachineCover.Append(HOTween.To(JuicerCover.transform, 0.01f, new TweenParms().Prop("position", JuicerCover.transform.position + new Vector3(0.03f, 0f, 0f))));
        mSeqMachineCover.Append(HOTween.To(JuicerCover.transform, 0.015f, new TweenParms().Prop("position", JuicerCover.transform.position - new Vector3(0.03f, 0f, 0f))));
        mSeqMachineCover.Append(HOTween.To(JuicerCover.transform, 0.015f, new TweenParms().Prop("position", JuicerCover.transform.position)));
        mSeqMachineCover.loops = 80;
        mSeqMachineCover.Play();
    }

    /// <summary>
    /// Picks catchCount distinct values from 0 to arrayCount-1 with a partial Fisher–Yates shuffle,
    /// or returns null if catchCount is larger. Example with 4 and 2: indices [0,1,2,3], a roll of
    /// 1 takes 1 and swaps it to the end, giving [0,3,2,1] with length 3. A second roll of 1 takes
    /// 3, so the result is [1,3].
    /// </summary>
    protected int[] ArrayRandomNoRepeatElement(int arrayCount, int catchCount)
    {
        if (catchCount > arrayCount)
        {
            return null;
        }

        int[] catchArray = new int[catchCount];
        int[] indices = new int[arrayCount];
        for (int i = 0; i < arrayCount; i++)
        {
            indices[i] = i;
        }

        int iRand = 0;
        int nLen = arrayCount;
        int nIndex = 0;

        for (int j= 0; j < catchCount; ++j)
        {
            iRand = UnityEngine.Random.Range(0, nLen);
            catchArray[j] = indices[iRand];
            if (iRand != nLen - 1)
            {
                nIndex = indices[iRand];
                indices[iRand] = indices[nLen - 1];
                indices[nLen - 1] = nIndex;
            }
            nLen--;
        }
        return catchArray;
    }

    protected override void OnNotifyRecordGameData()
    {
        base.OnNotifyRecordGameData();

        // Color32 turns each 0–1 channel into a byte from 0 to 255; each channel is stored under
        // its own key.
        Color32 color = mColor;
        SetData("P017_Color_R", color.r);
        SetData("P017_Color_B", color.b);
        SetData("P017_Color_G", color.g);
        SetData("P017_Color_A", color.a);
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P017;
    }
}
