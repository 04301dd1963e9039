/*
 * Runs one cooking page. The kettle slides in; when its pour completes it slides out, and the
 * sugar or the pudding bag slides in depending on the current food. When that pour completes, the
 * camera moves to the stirring view and the fire is lit. The fire switch then steps through two
 * heat levels and off, while repeating Invoke timers ramp bubbles and smoke up or down; stirring
 * near the pan and the bubbles passing full strength each call ShowNextStep. Five cruets on a
 * scrolling desk can be pulled upward out of the list and shaken to pour sauce through one shared
 * P009SauceEffect, which also tints the pan fluid that OnNotifyRecordGameData saves.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class P009Scene : PCookRoom {

    public GameObject Art;
    protected GameObject Fluid;
    protected GameObject SaucePan;

    /// <summary>
    /// Starting pan-water color, replaced by InitGameData for food 1007 and applied to the fluid in
    /// InitWater.
    /// </summary>
    public Color mColor = new Color32(124, 250, 255, 255);
    private const float sSwitchDuration = 0.5f;
    /// <summary>
    /// Minimum seconds between two sauce pours while a cruet is held, measured against mLastTime.
    /// </summary>
    private const float s_candy_cd = 0.2f;
    private const int s_max_candy_num = 100;

    protected GameObject CamStirPos;
    protected GameObject KettlePos;
    protected GameObject SugarPos;
    protected Vector3 KettleStartPos = Vector3.zero;
    protected Vector3 SugarStartPos = Vector3.zero;
    protected LBFluidWave mPanFluid;
    protected LBFluidWave mKettleFluid;
    protected LBDragRigidBody mDragKettle;
    protected LBDragRigidBody mDragSugar;
    protected LBDragRigidBody mDragPuding;
    protected DragObject mDragStir;
    protected DragObject mFireSwitch ;
    protected ParticleSystem mPourWater;
    /// <summary>
    /// These three flags form the fire switch's state cycle, Level01 → Level02 → Close → Level01,
    /// and every shown transition leaves exactly one of them true.
    /// </summary>
    public bool bClickLevel01 = true;
    public bool bClickLevel02 = false;
    public bool bClickClose = false;
    /// <summary>
    /// One-shot guard so that finishing the stir calls ShowNextStep only once.
    /// </summary>
    protected bool mMovedToScreen = false;
    protected Vector2 mTouchPos = Vector2.zero;
    protected Vector2 mSpeed = Vector2.zero;
    protected ParticleSystem mSmoke;
    protected ParticleSystem mBubble;
    protected ParticleSystem mFire;
    protected TriggerEvent mTriggerEvent;
    protected bool mIsOpend=false;  //用来判断是否结束
    protected bool mIsSwitching = false;
    protected bool mIsMoved = false; //是否移动成功
    protected bool bMovedKettle = false;
    protected DragObject mOkBtn; //结束按钮

    public float mWaterHeight;
    public float mFluidHeight = 0.06f;
    public float mPourSugarTime;
    /// <summary>
    /// Grows by 0.001 per stir move event near the pan, so stirring ends after roughly 100 such
    /// events, once it passes 0.1.
    /// </summary>
    public float mStirTime;

    protected LBScratch mScratch;
    protected UIScrollView mScrollView;
    protected GameObject mDesk;
    /// <summary>
    /// Time of the last pour or pull-out, used for the s_candy_cd spacing.
    /// </summary>
    protected float mLastTime;
    protected P009SauceEffect mSauceEffect;
    protected int mCandyNum;
    public Color tmpColor;
    /// <summary>
    /// Screen position where the current cruet touch began, used to detect an upward pull.
    /// </summary>
    protected Vector3 mLastTouchPos = Vector3.zero;

    // Use this for initialization
    protected override void SuperAwake () {			
        base.SuperAwake ();
    }

    protected override void SuperStart(){
        base.SuperStart();
    }

    protected override void InitGame()	{		
        base.InitGame();		
        // Setup must run first because the kettle tween reads KettlePos, which InitKettle assigns.
        Initialize();		
        MoveKettleToScreen();
    }

    protected void Initialize(){
        if (Singleton<GameManager>.Instance.GetFood() == 1007) {
            // Must run before InitWater, which paints the fluid with mColor for this food.
            InitGameData();
        }
        InitWater();
        InitKettle();
        InitSugar();
        InitStir();
        InitPos();	
        InitTriggerEvent();
        InitDesk();
        InitSauceEffect();
        // Runs last and leaves the switch disabled until the camera reaches the stir view.
        InitFireSwitch();	
    }

    protected void InitGameData()
    {

        Color32 lastColor;
        // Each stored channel value is narrowed to a byte.
        lastColor.g = (byte)GetData("P014_Color_G");
        lastColor.b = (byte)GetData("P014_Color_B");
        lastColor.r = (byte)GetData("P014_Color_R");
        lastColor.a = (byte)GetData("P014_Color_A");
        mColor = lastColor;
    }

    protected void InitWater(){
        SaucePan = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_saucepan");
        Fluid = WJUtils.FindGameObjectByNameInAllChildren(SaucePan,"SC_Items_23");
        // Default water color; it matches the fallback saved by OnNotifyRecordGameData when no
        // sauce was used, except for food 1007, whose color is set below.
        Fluid.GetComponent<Renderer>().material.color = new Color32(124, 250, 255, 255);
        mSmoke = WJUtils.FindGameObjectByNameInAllChildren(Art,"Smoke").GetComponent<ParticleSystem>();
        // Bubbles, smoke and fire stay stopped until the fire is lit.
        mSmoke.Stop();
        mBubble = WJUtils.FindGameObjectByNameInAllChildren(Art,"Bubble_2").GetComponent<ParticleSystem>();
        mBubble.Stop();
        mFire = WJUtils.FindGameObjectByNameInAllChildren(Art,"Fire").GetComponent<ParticleSystem>();
        mFire.Stop();
        if (Singleton<GameManager>.Instance.GetFood() == 1007) {
            Fluid.GetComponent<Renderer>().material.color = mColor;
        }
        else{
            Fluid.GetComponent<Renderer>().material.color = Fluid.GetComponent<Renderer>().material.color;

        }
        // Tapping the fluid spawns a tinted splash.
        Fluid.GetComponent<DragObject>().OnTouchBegin += OnFluidClick;
    }

    protected void InitFireSwitch(){
        mFireSwitch = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_hearth02_01").GetComponent<DragObject>();
        mFireSwitch.OnClick += OnFireSwitchClick;
        mFireSwitch.enabled = false;
    }

    protected void InitKettle(){
        mDragKettle = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_kettle").GetComponent<LBDragRigidBody>();
        // Finishing the kettle pour starts the next step of the chain.
        mDragKettle.GetComponent<PourWaterController>().OnObjectPourCompleted += OnKettleCompleted;
        KettlePos = mDragKettle.GetComponent<PourWaterController>().PourPos;
    }
    protected void InitSugar(){
        mDragSugar = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_sugar").GetComponent<LBDragRigidBody>();
        // Sugar and pudding both lead to the stir view, but MoveKettleOffToScreen brings in only
        // one of them.
        mDragSugar.GetComponent<PourController>().OnObjectPourCompleted += OnSugarCompleted;
        mDragPuding = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_puddingBag").GetComponent<LBDragRigidBody>();
        mDragPuding.GetComponent<PourController>().OnObjectPourCompleted += OnPudingCompleted;
        // The pudding bag also slides to this same position.
        SugarPos = mDragSugar.GetComponent<PourController>().PourPos;
    }

    protected void InitStir(){
        mDragStir = WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_stir02").GetComponent<DragObject>();
        mDragStir.OnMoving += OnStirMoving;
        // The added collider lets the stir be touched; its centre is raised 0.1 units.
        mDragStir.gameObject.AddComponent<BoxCollider>();
        mDragStir.gameObject.GetComponent<BoxCollider>().center=new Vector3(0f,0.1f,0f);
        mDragStir.gameObject.GetComponent<BoxCollider>().size =new Vector3(0.1f,0.15f,0.1f);
    }

    protected void InitTriggerEvent(){
        mTriggerEvent = WJUtils.FindGameObjectByNameInAllChildren(Art,"CylinderrTrigger").GetComponent<TriggerEvent>();
    }

    protected void InitPos(){

        CamStirPos = WJUtils.FindGameObjectByNameInAllChildren(Art,"CamStirPos");
    }

    //表面效果并围绕倒入点设置扩散
    protected LBFluidWave AddFluidWave(GameObject water){
        LBFluidWave fluidWave = water.AddComponent<LBFluidWave>();
        fluidWave.PrecisionCircle = 8;
        fluidWave.Precision = 10;
        fluidWave.BaseHeight = 8;
        fluidWave.MaxRange = 0.01f;
        // Random.Range with int arguments excludes the maximum, so x falls in -10..9 and y in
        // -1..0.
        for(int i = 0 ; i < 3 ; i++){
            fluidWave.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-10,10),UnityEngine.Random.Range(-1,1)), 1f, 1f, 1f,0.2f, -1f, 0.1f, 5);
        }
        
        // The near-zero delay defers the shader read to a later frame.
        Invoke("WaitForSetShader", 0.0001f);
        
        return fluidWave;
    }
    
    public float mBubbleTime;
    protected void WaitForSetShader(){
        // Reads the shader's _Smooth value into mBubbleTime.
        mBubbleTime = mPanFluid.GetComponent<Renderer>().material.GetFloat("_Smooth");
    }

    protected void AddRandomWave(){
        // Ten waves at random float local positions, with random third parameter between 0.1 and
        // 3.
        for(int i = 0 ; i < 10 ; i++){
            mPanFluid.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-10f,10f),UnityEngine.Random.Range(-10f,10f)), 10, 1f, UnityEngine.Random.Range(0.1f,3f),0.1f, -1f, 0.1f, 5);
        }
    }

    /// <summary>
    /// 初始化酱料效果
    /// </summary>
    protected void InitSauceEffect(){
        mSauceEffect = P009SauceEffect.Generate();		
    }

    /// <summary>
    /// 初始化调料瓶桌面
    /// </summary>
    protected void InitDesk(){
        mDesk = GameObject.Find("Desk");
        mScrollView = GameObject.Find("ScrollView").GetComponent<UIScrollView>();
        // Sizes the desk panel to the full screen width, converted to NGUI units, by 768 high.
        mScrollView.panel.SetRect(0,0,WJUtils.Pixel2Ngui(Screen.width),768);
        mScrollView.Press(false);
        for(int i = 1 ; i <= 5 ; i++){
            DragObject dobj = GameObject.Find("cruet0" + i).AddComponent<DragObject>();
            // Tags 2001–2005 give sauce ids 1–5 after subtracting 2000, which are the ids
            // QuerySauceColor knows.
            dobj.Tag = 2000+i;
            InitDragObject(dobj);
        }
    }

    protected void InitDragObject(DragObject dragObject){
        // TagGo keeps the bottle's slot so that OnTouchItemEnd can put it back.
        dragObject.TagGo = dragObject.transform.parent.gameObject;
        dragObject.IsSmoothMove = true;
        // The bottle starts fixed, so a touch scrolls the desk until OnItemMoving detects an
        // upward pull.
        dragObject.CanDragMove = false;
        dragObject.TouchEffectPositionBy = new Vector3(0,0,-100);
        dragObject.TouchEffectRotationBy = new Vector3(0,0,0);
        dragObject.TouchEffectScaleBy = Vector3.one*0.06f;
        dragObject.OnTouchEnd += OnTouchItemEnd;
        dragObject.OnTouchBegin += OnTouchItemBegin;
        dragObject.OnMoving += OnItemMoving;
        dragObject.OnGoBack += OnItemGoBack;
    }

    protected bool OnFluidClick(DragObject sender){
        RaycastHit hitInfo;
        Vector3 pos = Vector3.zero;
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
        // If the ray misses, pos stays at the world origin and the splash appears there.
        if (Physics.Raycast(ray, out hitInfo)){
            pos = hitInfo.point;
        }
        ParticleSystem ps = AutoDestructParticleSystem.Generate("Particles/Water/Water_06",pos);
        tmpColor =  Fluid.GetComponent<Renderer>().material.color;
        // The splash takes the current fluid color at half alpha.
        tmpColor = new Color(tmpColor.r,tmpColor.g,tmpColor.b,0.5f);
        ps.GetComponent<Renderer>().material.color=tmpColor;

        Common.PlaySoundEffect("P015:005");
        return false;

    }

    /// <summary>
    /// 按下调料瓶
    /// </summary>
    protected bool OnTouchItemBegin(DragObject sender){
        mLastTouchPos = UICamera.currentTouch.pos;
        return false;
    }

    /// <summary>
    /// 推动时
    /// </summary>
    protected bool OnItemMoving(DragObject sender, Vector2 delta){
        // Once pulled out, the bottle pours only when at least s_candy_cd has passed and the move
        // delta is longer than 20. For example, moves at 0.1 s and 0.15 s after a pour are
        // ignored, and one at 0.25 s pours.
        if(sender.CanDragMove){//如果正在移动调料瓶,倒出酱料
            if(Time.time - mLastTime > s_candy_cd && delta.magnitude > 20){
                mLastTime = Time.time;
                if(sender.Tag > 2000){
                    TriggerSauce(sender.gameObject,sender.Tag-2000);
                    // TriggerSauce sets SauceId just before this line, so the fluid fades over 1.5
                    // s to the new sauce's tint.
                    HOTween.To(Fluid.GetComponent<Renderer>().material, 1.5f, "color", mSauceEffect.QuerySauceColor(mSauceEffect.SauceId));
                }
            }
            return false;
        }

        Vector3 t = (Vector3)UICamera.currentTouch.pos;        
        // Pull-out test: the touch must have moved upward by more than 50 NGUI units since it
        // began.
        if (WJUtils.Pixel2Ngui(t.y - mLastTouchPos.y) > 50) {
            // Resetting the timer delays the first pour by s_candy_cd after pull-out.
            mLastTime = Time.time;
            // Reparenting off the scroll content, together with disabling UIDragScrollView, stops
            // the bottle from scrolling with the desk.
            sender.transform.parent = mScrollView.transform.parent;
            sender.CanDragMove = true;
            sender.GetComponent<UIDragScrollView>().enabled = false;
            mScrollView.Press(false);
            HOTween.To(sender.transform, 0.3f, "localRotation", new Vector3(-30,0,160));
 
            // Places the bottle under the finger: the screen point, at the bottle's depth, goes to
            // world space via the UI camera and then into the parent's local space.
            Vector3 pos = (Vector3)UICamera.currentTouch.pos;
            pos.z = sender.transform.position.z;
            pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
            pos = sender.transform.parent.worldToLocalMatrix.MultiplyPoint(pos);
            sender.SetRealPos(pos);
            sender.transform.FindChild("shadow").gameObject.SetActive(false);
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// 松开调料瓶
    /// </summary>
    protected bool OnTouchItemEnd(DragObject sender){
        // Returns the bottle to its slot and to scroll mode; its shadow comes back only in
        // OnItemGoBack.
        sender.CanDragMove = false;
        sender.GetComponent<UIDragScrollView>().enabled = true;
        sender.transform.parent=sender.TagGo.transform;
        return false;
    }

    protected bool OnItemGoBack(DragObject sender){
        sender.transform.FindChild("shadow").gameObject.SetActive(true);
        return false;
    }

    protected void TriggerSauce(GameObject bottle, int id){
        // The id is set before Pour so the stream starts already tinted.
        mSauceEffect.SauceId = id;
        mSauceEffect.TargetPoint = WJUtils.FindGameObjectByName(bottle,"point");
        mSauceEffect.Pour();
        // Checking first avoids stacking copies of the pouring sound on every shake.
        if(!Common.IsPlaySoundEffect("P009:003"))
            Common.PlaySoundEffect("P009:003");
    }

    protected void OnSugarCompleted(){
        MoveCameraToStirPos();
    }

    protected void OnPudingCompleted(){
        MoveCameraToStirPos();
    }

    protected Vector3 CalcBottlePoint3DPos(GameObject bottle){
        GameObject point = WJUtils.FindGameObjectByName(bottle,"point");
        Vector3 targetPos = UICamera.mainCamera.WorldToScreenPoint(point.transform.position);
        // Same projection as P009SauceEffect.PosIn3D, but at depth 0.8.
        targetPos.z = 0.8f;
        targetPos = Camera.main.ScreenToWorldPoint(targetPos);
        return targetPos;
    }

    protected bool OnFireSwitchClick(DragObject sender){
        // First press lights the fire at rate 75 and starts bubbles and smoke at zero. The ramp
        // begins after 1 s and ticks every 0.1 s, and any cooling timer is cancelled. The switch
        // turns to -90.
        if(bClickLevel01){
            Common.PlaySoundEffect("P009:011");
            Common.PlaySoundEffect("P009:004");
            mFire.Play ();
            mFire.emissionRate= 75;
            mBubble.Play();
            mSmoke.Play();
            mBubble.emissionRate = 0;
            mSmoke.emissionRate = 0;
            InvokeRepeating("WaterStartBuble",1,0.1f);
            CancelInvoke("WaterStopBuble");
            RotateFireSwitch(-90);
            bClickLevel01 = false;
            bClickLevel02 = true;
        }else if(bClickLevel02){
            Common.PlaySoundEffect("P009:011");
            InvokeRepeating("WaterStartBuble",1,0.1f);
            mFire.emissionRate= 150;
            RotateFireSwitch(0);
            bClickLevel02 = false;
            bClickClose = true;
        }else if(bClickClose){
            CancelInvoke("WaterStartBuble");
            mFire.Stop();
            InvokeRepeating("WaterStopBuble",1,0.1f);
            RotateFireSwitch(-179);
            Common.PlaySoundEffect("P009:012");
            Common.StopSoundEffect("P009:004");
            Common.StopSoundEffect("P009:007");
            bClickClose = false;
            bClickLevel01 = true;
        }
        return false;
    }

    protected void WaterStartBuble(){

        // From zero, the rate passes 2 after about 21 ticks, which starts the boiling sound. It
        // passes 3 after about 31 ticks, roughly 4 s after lighting, which ends the ramp and calls
        // ShowNextStep.
        mBubble.emissionRate += 0.1f;
        mSmoke.emissionRate+= 0.1f;
        Fluid.GetComponent<LBSpriteSheet>().WaveFrequency++;

        if(mBubble.emissionRate>2 && !Common.IsPlaySoundEffect("P009:007"))
            Common.PlaySoundEffect("P009:007");
        if(mBubble.emissionRate>3){
            CancelInvoke("WaterStartBuble");
            ShowNextStep(false);
        }
    }

    /// <summary>
    /// Keeps repeating until the next lighting cancels it. Example: from 3.1 the rate goes 2.6,
    /// 2.1, 1.6, 1.1, 0.6 and then stops. WaveFrequency counts down but never below 100.
    /// </summary>
    protected void WaterStopBuble(){
        if(Fluid.GetComponent<LBSpriteSheet>().WaveFrequency > 100){
            Fluid.GetComponent<LBSpriteSheet>().WaveFrequency--;
        }
        if(mBubble.emissionRate > 1){
            mBubble.emissionRate -= 0.5f;
        }else{
            mBubble.Stop();
        }
        if(mSmoke.emissionRate > 1){
            mSmoke.emissionRate -= 0.5f;
        }else{
            mSmoke.Stop();
        }



    }
    protected void RotateFireSwitch(float angle){
        // The switch is disabled during the 0.5 s turn and re-enabled on completion, so clicks
        // cannot stack mid-rotation.
        mFireSwitch.enabled = false;
        TweenParms Pa = new TweenParms();
        Pa.Prop("localRotation",new Vector3(0,angle,0));
        Pa.OnComplete(()=>{mFireSwitch.enabled = true;});
        HOTween.To (mFireSwitch.transform,0.5f, Pa);
    }


    protected void OnKettleCompleted(){
        MoveKettleOffToScreen();
    }
    /// <summary>
    /// 拿着搅拌器的时候
    /// </summary>
    protected bool OnStirMoving(DragObject sender, Vector2 delta){
        // Once stirring has passed the threshold, the stir is disabled and the step advances once.
        if(mStirTime > 0.1f){
            if(!mMovedToScreen){ 
                sender.enabled = false;
                ShowNextStep(false);
                mMovedToScreen = true;
            }
            return false;
        }
        // Progress counts only while the stir is within 260 screen units of the pan.
        if(WJUtils.QueryDistanceInScreen(sender.gameObject,SaucePan) < 260){
            if(!Common.IsPlaySoundEffect("P009:008"))
                Common.PlaySoundEffect("P009:008");
            mStirTime += 0.001f; //A一直移动停留的时候
        }
        return false;
    }
    protected void MoveKettleToScreen(){
        Invoke("WaitForEnterSound", 0.5f);
        TweenParms Pa = new TweenParms();
        // The tween moves localPosition toward PourPos's world position over 1 s, and the entry
        // sound plays after 0.5 s.
        Pa.Prop("localPosition",KettlePos.transform.position).OnComplete(()=>{});
        HOTween.To (mDragKettle.gameObject.transform,1f, Pa);
    }

    protected void MoveSugarToScreen(){
        Invoke("WaitForEnterSound", 0.3f);
        TweenParms Pa = new TweenParms();
        Pa.Prop("localPosition" ,SugarPos.transform.position).OnComplete(()=>{});
        HOTween.To (mDragSugar.gameObject.transform,1f, Pa);
    }
    protected void MovePudingToScreen(){
        Invoke("WaitForEnterSound", 0.3f);
        TweenParms Pa = new TweenParms();
        Pa.Prop("localPosition" ,SugarPos.transform.position).OnComplete(()=>{});
        HOTween.To (mDragPuding.gameObject.transform,1f, Pa);
    }
    
    protected void WaitForEnterSound(){
        Common.PlaySoundEffect("P001:013");

    }

    
    protected void MoveKettleOffToScreen(){
        // Food 1003 brings in the sugar and any other food brings in the pudding bag, while the
        // kettle slides 1 unit along local x.
        if (Singleton<GameManager>.Instance.GetFood() == 1003) {
            MoveSugarToScreen();
        }else{
            MovePudingToScreen();
        }
        TweenParms Pa = new TweenParms();
        Pa.Prop("localPosition", mDragKettle.gameObject.transform.localPosition + new Vector3(1,0,0)).OnComplete(()=>{});
        HOTween.To (mDragKettle.gameObject.transform,1f, Pa);
    }
    protected void MoveSugarOffToScreen(){
        TweenParms Pa = new TweenParms();
        Pa.Prop("localPosition", mDragSugar.gameObject.transform.localPosition + new Vector3(1,0,0)).OnComplete(()=>{});
        HOTween.To (mDragSugar.gameObject.transform,1f, Pa);
    }

    protected void MoveCameraToStirPos(){
        // For food 1003 the desktop is shown first and the camera moves afterwards. Both branches
        // end the 1 s camera tween by lighting the fire, the same way the first switch press does,
        // and leave the switch at level 2. Only the 1003 branch also calls ResaveCameraQua.
        if (Singleton<GameManager>.Instance.GetFood() == 1003) {
            InitDesktopSwitchButton();
            ShowDesktop(()=>{
                TweenParms Pa = new TweenParms();
                Pa.Prop("position" ,CamStirPos.transform.position);
                Pa.Prop("rotation" ,CamStirPos.transform.rotation);
                Pa.OnComplete(()=>{
                    mFireSwitch.enabled = true;
                    Common.PlaySoundEffect("P009:011");
                    Common.PlaySoundEffect("P009:004");
                    mFire.Play ();
                    mFire.emissionRate= 75;
                    mBubble.Play();
                    mSmoke.Play();
                    mBubble.emissionRate = 0f;
                    mSmoke.emissionRate = 0f;
                    InvokeRepeating("WaterStartBuble",1,0.1f);
                    CancelInvoke("WaterStopBuble");
                    RotateFireSwitch(-90);
                    bClickLevel01 = false;
                    bClickLevel02 = true;
                    ResaveCameraQua();

                });
                HOTween.To (Camera.main.gameObject.transform,1f, Pa);
            });
        }else{
            TweenParms Pa = new TweenParms();
            Pa.Prop("position" ,CamStirPos.transform.position);
            Pa.Prop("rotation" ,CamStirPos.transform.rotation);
            Pa.OnComplete(()=>{
                mFireSwitch.enabled = true;
                Common.PlaySoundEffect("P009:011");
                Common.PlaySoundEffect("P009:004");
                mFire.Play ();
                mFire.emissionRate= 75;
                mBubble.Play();
                mSmoke.Play();
                mBubble.emissionRate = 0f;
                mSmoke.emissionRate = 0f;
                InvokeRepeating("WaterStartBuble",1,0.1f);
                CancelInvoke("WaterStopBuble");
                RotateFireSwitch(-90);
                bClickLevel01 = false;
                bClickLevel02 = true;
            });
            HOTween.To (Camera.main.gameObject.transform,1f, Pa);
        }
    }

    protected void WaitForShowDesktop(){
        ShowDesktop();
    }

    protected void ShowStir(){
        TweenParms Pa = new TweenParms();
        // Lowers the stir 1 unit over 1 s.
        Pa.Prop("localPosition" ,mDragStir.gameObject.transform.localPosition + new Vector3(0,-1,0)).OnComplete(()=>{});		
        HOTween.To (mDragStir.gameObject.transform,1f, Pa);
    }

    protected void MoveObject(GameObject target, GameObject endPos, TweenDelegate.TweenCallback callBack)
    {
        TweenParms Pa = new TweenParms();
        Pa.Prop("position" ,endPos.transform.position).OnComplete(()=>{});
        Pa.OnComplete(callBack);
        HOTween.To (target.transform,1f, Pa);
    }

    protected void MoveObject(GameObject target, Vector3 endPos, TweenDelegate.TweenCallback callBack, float delay = 0)
    {
        TweenParms Pa = new TweenParms();
        Pa.Delay(delay);
        Pa.Prop("position" ,endPos).OnComplete(()=>{});
        Pa.OnComplete(callBack);
        HOTween.To (target.transform,1f, Pa);
    }

    protected void RestoreObjectPos(GameObject target, GameObject endPos, TweenDelegate.TweenCallback callBack)
    {
        TweenParms Pa = new TweenParms();
        Pa.Prop("rotation" ,endPos.transform.rotation);
        Pa.Prop("position" ,endPos.transform.position);

        Pa.OnComplete(callBack);
        HOTween.To (target.transform,0.6f, Pa);
    }
    protected override void OnNotifyRecordGameData () { 
        Color32 color;
        // Sauce id 0 means no sauce was poured, so the starting water color is saved: the color
        // taken over at start for food 1007, else the default one.
        if(mSauceEffect.SauceId == 0){
            color = Singleton<GameManager>.Instance.GetFood() == 1007 ? (Color32)mColor : new Color32(124, 250, 255, 255);
        }else{
            color = (Color32)mSauceEffect.QuerySauceColor(mSauceEffect.SauceId);
        }
        // The color is stored as four separate channel values.
        SetData("P009_Color_R", color.r );	
        SetData("P009_Color_B", color.b );	
        SetData("P009_Color_G", color.g );	
        SetData("P009_Color_A", color.a );	
    }

    protected override PageNumber GetPageNum () {
        return PageNumber.P009;
    }


}
