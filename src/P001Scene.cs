/*
 * Runs a step-by-step baking scene in which each finished action hands control to the next by
 * tweening the next tool into place. Starting from InitGame, the flour moves to its pour spot;
 * finishing the flour brings the sugar, the sugar brings the kettle, and the kettle brings the egg
 * onto the table. Breaking the egg moves it over the bowl, drops its halves and spawns an egg
 * white, whose landing in the bowl turns the camera to the sieve. Sifting shrinks the dough until
 * the sieve is sent back and the stirrer comes in, and stirring blends the bowl's texture weights
 * until a counter passes 30 and ShowNextStep(true) is called. Boolean flags shared across the
 * handlers gate each stage, and Initialize must run before any handler because it wires every
 * event.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class P001Scene : PCookRoom {
	protected Vector2 mTouchPos=Vector2.zero;
	protected Vector2 mSpeed=Vector2.zero;
	public GameObject Art;
	/// <summary>
	/// Draggable egg; its rigidbody switches between kinematic and dynamic so it can be dropped
	/// onto the table or bowl and then tweened.
	/// </summary>
	protected LBDragRigidBody mDragEgg;
	/// <summary>
	/// Every spawned egg-white clone, added in DropDownEggWhite; OnEggWhiteTrigger reads its count.
	/// </summary>
	protected List<GameObject> EggWhites=new List<GameObject>();
	protected LBDragRigidBody mDragSieve;
	protected LBDragRigidBody mStirDrag;
	protected DragObject mDrag;
	protected LBDragRigidBody mDragFlour;
	protected LBDragRigidBody mDragSugar;
	protected LBDragRigidBody mDragKettle;
	protected GameObject Stir;
	protected GameObject LeftCollider;
	protected List<int> RandomFoodIndex=new List<int>();
	protected TriggerEvent mTriggerEvent;
	protected ParticleSystem mPourFlour;
	protected ParticleSystem mPourSugar;
	protected ParticleSystem mPourWater;
	protected ParticleSystem mFilterSoda;
	protected ParticleSystem mPourFlourSmoke;
	protected GameObject Dough;
	protected GameObject Egg01;
	protected GameObject Egg02;
	protected GameObject EggWhite;
	protected GameObject EggPos;
	protected GameObject BowlTopPos;
	protected GameObject SugarPos;
	protected GameObject FlourPos;
	protected GameObject StirPos;
	protected GameObject KettlePos;
	protected GameObject currEggWhite;
	protected GameObject Bowl;
	protected GameObject BowlFluid;
	protected GameObject CamStirPos;
	protected GameObject CamFilterPos;
	/// <summary>
	/// Vertical distance between the egg and EggPos, refreshed while dragging and on release; a
	/// landing from more than 0.15 breaks the egg.
	/// </summary>
	protected float mEggHeight;
	protected LBFluidWave mFluid;//水面波动
	protected Material mBowlMat;
	private Vector3 EggStartPos=Vector3.zero;
	private Vector3 Egg01StartPos=Vector3.zero;
	private Vector3 Egg02StartPos=Vector3.zero;
	private Vector3 SieveStartPos=Vector3.zero;
	private Vector3 StirStartPos=Vector3.zero;
	/// <summary>
	/// Blend weights written to the bowl material as _TexWeight1 to _TexWeight3; SetTexWeight
	/// shifts weight from the first to the second and then to the third while stirring.
	/// </summary>
	public float mWeight01=1.0f;
	public float mWeight02=0f;
	public float mWeight03=0f;
	public float mHeightOffset=0.08f;
	protected bool isSplitedEgg=false;
	/// <summary>
	/// Stirring progress, raised by 0.1 per stir move event; above 30 the stir step completes and
	/// the value is pinned at 30.
	/// </summary>
	public float mStirTime=0f;
	protected bool bShakedObj=false;
	protected bool bMovedSieve=false;
	protected bool bMovedStir=false;
	protected bool bSplitedAgain=false;


	public int mFoodIndex=0;
	protected bool isEggGround=false;
	protected bool bMovedEgg=false;
		

	public float mMovingTime=0.0f;
	/// <summary>
	/// Multiplier from the damped horizontal drag speed to the sieve particle emission rate.
	/// </summary>
	public float mSieveSpeed=50f;
	/// <summary>
	/// Set once stirring finishes, so later stir move events return at once.
	/// </summary>
	protected bool bCompleted=false;
	protected float mLastTime=0.0f;//鸡蛋刚拖动的时间
	private float mSieveLastTime=0.0f;
	/// <summary>
	/// Stir angle accumulated since the last stir sound; reset after every 180 degrees in either
	/// direction.
	/// </summary>
	private float deltaAngle=0;
	protected override void SuperAwake(){
		base.SuperAwake();	
	}
	protected override void SuperStart(){//只调一次
		base.SuperStart();
	}

	/// <summary>
	/// Initialize has to come first because it looks up every object and subscribes every handler
	/// the chain relies on; the flour tween then starts the sequence, and since its callback is
	/// empty the next step waits for the flour's pour-completed event.
	/// </summary>
	protected override void InitGame()	{		
		base.InitGame();
		Initialize();
		Invoke("WaitForPlayEnter",0.3f);
		MoveObject(mDragFlour.gameObject,FlourPos,()=>{
		});
	
	}

	protected void WaitForPlayEnter(){
		Common.PlaySoundEffect("P001:013");
	}



	/// <summary>
	/// InitParticles searches under mDragSieve, so it only works after InitSieve has run.
	/// </summary>
	protected void Initialize(){
		InitEgg();
		InitPos();
		InitSieve();
		InitSugar();
		InitFlour();
		InitStir();
		InitKettle();
		InitBowl();
		InitParticles();
	}
	protected void InitParticles(){
		mFilterSoda=WJUtils.FindGameObjectByNameInAllChildren(mDragSieve.gameObject,"Seasoning_02").GetComponent<ParticleSystem>();
		mFilterSoda.Stop();
		
		mPourWater=WJUtils.FindGameObjectByNameInAllChildren(Art,"Water_01").GetComponent<ParticleSystem>();
		mPourWater.Stop();

		mPourFlourSmoke=WJUtils.FindGameObjectByNameInAllChildren(Art,"PourFlourSmoke_1").GetComponent<ParticleSystem>();
		mPourFlourSmoke.Stop();
	}
	protected void InitEgg(){
		this.mDragEgg=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_egg").GetComponent<LBDragRigidBody>() ;
		EggStartPos=this.mDragEgg.gameObject.transform.position;
		this.mDragEgg.OnMoving+=OnEggMoving;
		this.mDragEgg.OnTouchBegin+=OnEggTouchBegin;
		this.mDragEgg.OnTouchEnd+=OnEggTouchEnd;
		Egg01=WJUtils.FindGameObjectByNameInAllChildren(mDragEgg.gameObject,"PR_egg_01");
		Egg01StartPos=Egg01.transform.position;
		Egg02=WJUtils.FindGameObjectByNameInAllChildren(mDragEgg.gameObject,"PR_egg_02");
		Egg02StartPos=Egg02.transform.position;

		EggWhite=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_egg_02");
		EggPos=WJUtils.FindGameObjectByNameInAllChildren(Art,"EggPos");

		// The egg's collisions, not its drag events alone, decide when it breaks; see
		// OnEggTriggerEnter.
		this.mDragEgg.gameObject.GetComponent<TriggerEvent>().OnEventCollisionEnter+=OnEggTriggerEnter;
		mDrag=WJUtils.FindGameObjectByNameInAllChildren(Art,"DragObjectCollider").GetComponent<DragObject>();
		mDrag.OnMoving+=OnDragMoving;
	}
	protected void InitSieve(){
		this.mDragSieve=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_strainer").GetComponent<LBDragRigidBody>() ;
		SieveStartPos=this.mDragSieve.gameObject.transform.position;
		this.mDragSieve.OnMoving+=OnSieveMoving;
		this.mDragSieve.OnTouchBegin+=OnSieveTouchBegin;
		this.mDragSieve.OnTouchEnd+=OnSieveTouchEnd;
		CamFilterPos=WJUtils.FindGameObjectByNameInAllChildren(Art,"CamFilterPos");	
		Dough=WJUtils.FindGameObjectByNameInAllChildren(mDragSieve.gameObject,"PR_strainer_2");
	}
	protected void InitSugar(){
		this.mDragSugar=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_sugar").GetComponent<LBDragRigidBody>() ;
		this.mDragSugar.gameObject.GetComponent<PourController>().OnObjectPourCompleted+=OnSugarCompleted;
		// SugarPos is the pour position from the sugar's PourController; OnFlourCompleted tweens
		// the sugar there, just as FlourPos and KettlePos serve the flour and kettle.
		SugarPos=this.mDragSugar.gameObject.GetComponent<PourController>().PourPos;
	}
	protected void InitFlour(){
		this.mDragFlour=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_flour").GetComponent<LBDragRigidBody>() ;
		this.mDragFlour.gameObject.GetComponent<PourController>().OnObjectPourCompleted+=OnFlourCompleted;
		this.mDragFlour.gameObject.GetComponent<PourController>().OnObjectStepPourCompleted+=OnStepFlourCompleted;
		this.mDragFlour.OnTouchEnd+=OnFlourTouchEnd;
		FlourPos=this.mDragFlour.gameObject.GetComponent<PourController>().PourPos;
	}
	protected void InitKettle(){
		this.mDragKettle=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_kettle").GetComponent<LBDragRigidBody>() ;
		this.mDragKettle.gameObject.GetComponent<PourWaterController>().OnObjectPourCompleted+=OnKettleCompleted;
		KettlePos=this.mDragKettle.gameObject.GetComponent<PourWaterController>().PourPos;
	}
	protected void InitStir(){
		this.mStirDrag=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_stir").GetComponent<LBDragRigidBody>() ;
		// Looked up by the same name as mStirDrag; its start position is where the stirrer returns
		// when stirring completes.
		Stir=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_stir");
		StirStartPos=Stir.transform.position;
		StirPos=WJUtils.FindGameObjectByNameInAllChildren(Art,"StirPos");
		this.mStirDrag.OnMoving+=OnStirMoving;
		this.mStirDrag.OnTouchBegin+=OnStirTouchBegin;
		this.mStirDrag.OnTouchEnd+=OnStirTouchEnd;
		CamStirPos=WJUtils.FindGameObjectByNameInAllChildren(Art,"CamStirPos");
	}
	protected void InitPos(){
		BowlTopPos=WJUtils.FindGameObjectByNameInAllChildren(Art,"BowlTopPos");
		LeftCollider=WJUtils.FindGameObjectByNameInAllChildren(Art,"LeftCollider");
	}
	protected void InitBowl(){
		Bowl=WJUtils.FindGameObjectByNameInAllChildren(Art,"PR_bowl01");	
		BowlFluid=WJUtils.FindGameObjectByNameInAllChildren(Bowl,"PR_bowl0X_2");
		// Reading renderer.material gives this renderer its own material instance, so the texture
		// weights written later change only the bowl fluid.
		mBowlMat=BowlFluid.renderer.material;
        BowlFluid.GetComponent<ParticleCollision>().OnCollision+=OnBowlParticleCollision;
	}

	//限制物体位置
	void Update(){
		// Clamping applies only while the sieve is over the bowl: MoveCameraToFilterPos sets the
		// flag when the sieve arrives, and OnSieveMoving clears it when sifting ends.
		if(this.bMovedSieve)
		 LimitSievePos();	
		LimitObjectPos();		
	}


	/// <summary>
	/// Called once per stir move event from OnStirMoving. With the default weights of 1, 0, 0, each
	/// call moves 0.006 from the first weight into the second until the first reaches zero after
	/// about 167 calls, and from then on moves 0.006 from the second into the third; stirring stops
	/// after about 300 calls, leaving the third weight near 0.8.
	/// </summary>
	protected void SetTexWeight(){
		 if (this.mWeight01 > 0f)
        {
            this.mWeight01 -= 0.006f;
            this.mWeight02 += 0.006f;

        }
        if (this.mWeight01 <= 0f)
        {
            this.mWeight01 = 0f;
            this.mWeight02 -= 0.006f;

            this.mWeight03 += 0.006f;
       
        }
        // Once the third weight passes 1 it is pinned at 1 and the method returns before writing,
        // so the material keeps its previous values for that call.
        if (this.mWeight03 > 1.0f)
        {
        	this.mWeight03 = 1f;
            this.CancelInvoke("SetTexWeight");
            return ;

        }
		mBowlMat.SetFloat("_TexWeight1", mWeight01);	
		mBowlMat.SetFloat("_TexWeight2", mWeight02);
		mBowlMat.SetFloat("_TexWeight3", mWeight03);	
	}
	//倒面粉触发的效果
    protected void OnBowlParticleCollision(ParticleSystem.CollisionEvent info)
    {
        // The isPlaying check keeps each collision from restarting the smoke; OnStepFlourCompleted
        // or releasing the flour stops it again.
        if (!mPourFlourSmoke.isPlaying)
            mPourFlourSmoke.Play();
    }

	protected void OnEggTouchBegin(LBDragRigidBody sender){
		Common.PlaySoundEffect("Common:013");
		// Before the egg is split, touching it makes its rigidbody dynamic so it can fall when
		// released.
		if(!isSplitedEgg)
		   sender.rigidbody.isKinematic=false;
		this.mLastTime=Time.time;
		// Clearing the grounded flag means a fresh collision is needed before a knock during this
		// drag can break the egg.
		isEggGround=false;
	}

	protected void OnEggTouchEnd(LBDragRigidBody sender){
		mEggHeight=Mathf.Abs(sender.transform.position.y-EggPos.transform.position.y);
	}
	protected void OnEggMoving(LBDragRigidBody sender){
		mEggHeight=Mathf.Abs(sender.transform.position.y-EggPos.transform.position.y);
		// Breaks the egg when it is knocked while held: a collision after this touch began must
		// have set isEggGround, and more than 0.2 seconds must have passed since the touch, so
		// touching a resting egg does not count; bMovedEgg limits this path to once.
		if(!bMovedEgg && Time.time-mLastTime>0.2f && isEggGround)	{
			Common.PlaySoundEffect("P001:007");
			mDragEgg.enabled=false;
			sender.GetComponent<MeshCollider>().enabled=false;
			SplitEgg();			
			MoveEggToTopBowlPos(mDragEgg.gameObject,0.5f);
			mDragEgg.rigidbody.isKinematic=true;
			bMovedEgg=true;
		}
	}



	protected void OnSieveTouchBegin(LBDragRigidBody sender){
		// The touch position is stored only here, so the sieve speed in OnSieveMoving is measured
		// from where this drag began, not frame to frame.
		mTouchPos=UICamera.currentTouch.pos;
		sender.rigidbody.isKinematic=false;
		Common.PlaySoundEffect("Common:013");
		mSieveLastTime=Time.time;
	}
	protected void OnSieveTouchEnd(LBDragRigidBody sender){
		mFilterSoda.Stop();
		// Zeroing the emission rate makes the next drag start with no particles; the kinematic
		// rigidbody holds the sieve still once released.
		mFilterSoda.emissionRate=0;
		sender.rigidbody.isKinematic=true;
		Common.StopSoundEffect("P001:005");
		
	}
	//设置过滤粉运动的动画
	protected void OnSieveMoving(LBDragRigidBody sender){
		// After sifting finishes, further sieve drag events are ignored.
		if(bMovedStir)
			return;
		Vector2 downPos=UICamera.currentTouch.pos;
		// Worked example: a horizontal offset of 16 after Pixel2Ngui becomes -4 in SqrtSpeed, so
		// the emission rate is 4 times mSieveSpeed, which is 200 with the default of 50.
		mSpeed=downPos-this.mTouchPos;
		mSpeed=WJUtils.Pixel2Ngui(mSpeed);
		this.SqrtSpeed();
		
		// Sifting takes effect only after the sieve has been held for 0.5 seconds; each later move
		// event lowers the dough by 0.0003 and flattens it by 0.001 on y.
		if(Time.time-mSieveLastTime>0.5f){

			if(!mFilterSoda.isPlaying)
				mFilterSoda.Play();
			if(!Common.IsPlaySoundEffect("P001:005"))
				Common.PlaySoundEffect("P001:005");
			Dough.transform.localPosition-=new Vector3(0,0.0003f,0);
			Dough.transform.localScale-=new Vector3(0,0.001f,0);
			mFilterSoda.emissionRate=Mathf.Abs(mSpeed.x)*mSieveSpeed;
		}

		// The dough dropping below a local y of 0.05 ends sifting; bMovedStir stops further sieve
		// handling, and clearing bMovedSieve stops Update from clamping the sieve.
		if(Dough.transform.localPosition.y<0.05 && !bMovedStir){
			Common.StopSoundEffect("P001:005");
			mFilterSoda.Stop();
			this.mDragSieve.enabled=false;
			bMovedSieve=false;
			Invoke("WaitForShowStir",0.1f);
			bMovedStir=true;
		}
	}
	protected void WaitForShowStir(){
		// The bowl's mesh collider is made non-convex, the sieve returns to its start, and only
		// when that tween completes does the camera turn to the stir view.
		Bowl.transform.FindChild("PR_bowl0X_1").GetComponent<MeshCollider>().convex=false;
		MoveObject(mDragSieve.gameObject,SieveStartPos,()=>{
			MoveCameraToStirPos();	

		},0);

		

	}

	protected void OnStirTouchBegin(LBDragRigidBody sender){
		// Resetting the touch position makes the first angle of a drag count from where the finger
		// came down, not from where the previous drag ended.
		mTouchPos=UICamera.currentTouch.pos;
		Common.PlaySoundEffect("Common:013");
		sender.GetComponent<Rigidbody>().isKinematic=false;
		this.CancelInvoke("ChangeStirSpeed");

	}
	protected void OnStirTouchEnd(LBDragRigidBody sender){		

	}


	protected void ChangeStirSpeed(){		

	}

	protected void OnStirMoving(LBDragRigidBody sender){
		if(bCompleted)
			return;
		// The stir angle is the included angle between the previous and current touch vectors,
		// both measured from the screen centre.
		Vector2 center=new Vector2(Screen.width/2f,Screen.height/2f);
		Vector2 downPos;//手指落下的位置
		downPos=UICamera.currentTouch.pos;
		float add_angle=WJUtils.CalcIncludedAngle(this.mTouchPos-center,downPos-center);
		// Each step turns the stirrer by the angle, the fluid by half and the inner PR_stir01 part
		// by 1.5 times; for a 10 degree step they turn by -10, -5 and -15 degrees about y.
		Stir.transform.localRotation*=Quaternion.Euler(0,-add_angle,0);
		mTouchPos=downPos;
		BowlFluid.transform.localRotation*=Quaternion.Euler(0,-add_angle/2,0);
		sender.transform.FindChild("PR_stir01").localRotation*=Quaternion.Euler(0,-add_angle*1.5f,0);
		deltaAngle+=add_angle;
		// The stir sound plays at most once per 180 degrees of accumulated stirring, and not while
		// it is already playing.
		if(Mathf.Abs(deltaAngle)>=180){
			if(!Common.IsPlaySoundEffect("P001:009"))
				Common.PlaySoundEffect("P001:009");
			deltaAngle=0;
		}
		// The counter rises per event, not per degree, so about 300 move events finish stirring
		// however large each step is.
		mStirTime+=0.1f;
		SetTexWeight();
		// On completion the drag is disabled, the stirrer tweens back to its start and
		// ShowNextStep(true) runs on arrival; bCompleted then blocks later events.
		if(mStirTime>30 && !bCompleted){
			sender.enabled=false;
			if(!Common.IsPlaySoundEffect("P001:002"))
				Common.PlaySoundEffect("P001:002");
			MoveObject(sender.gameObject,StirStartPos,()=>{
				ShowNextStep(true);
			},0f);
			 mStirTime=30;
			 bCompleted=true;
		}

	}

	/// <summary>
	/// Flips the horizontal sign and replaces each component by its signed square root to damp
	/// large drags: an x of 16 becomes -4 and a y of -9 becomes -3.
	/// </summary>
	protected void SqrtSpeed(){	
        mSpeed.x=-1*mSpeed.x;

		if(this.mSpeed.x>0) this.mSpeed.x=Mathf.Sqrt(mSpeed.x);
		else this.mSpeed.x=-Mathf.Sqrt(-mSpeed.x);

		if(this.mSpeed.y>0)this.mSpeed.y=Mathf.Sqrt(Mathf.Abs(mSpeed.y));
		else this.mSpeed.y=-Mathf.Sqrt(Mathf.Abs(-mSpeed.y));

	}

	//限制滤粉器的水粉位置
	protected void LimitSievePos(){
		// Keeps the sieve within plus or minus 0.13 on local x and between 0.95 and 1.05 on local
		// y, with local z taken from BowlTopPos's world z.
		this.mDragSieve.gameObject.transform.localPosition=new Vector3(Mathf.Clamp(this.mDragSieve.gameObject.transform.localPosition.x,-0.13f,0.13f),Mathf.Clamp(this.mDragSieve.gameObject.transform.localPosition.y,0.95f,1.05f),BowlTopPos.transform.position.z);
		    // At the edge of either range the emission rate drops by 5 each frame, so pressing
		    // into a corner lowers it by 10 per frame.
		    if( this.mDragSieve.transform.localPosition.x>=0.13f || this.mDragSieve.transform.localPosition.x<=-0.13f)
		     {
		    	      mFilterSoda.emissionRate-=5;
		    	
		     }
		      
		      if(this.mDragSieve.transform.localPosition.y>=1.05f || this.mDragSieve.transform.localPosition.y<=0.95f){
		      	 mFilterSoda.emissionRate-=5;
		      }

		
	}

	protected void LimitObjectPos(){
		
	}
	
	protected void OnStepFlourCompleted(){
		// After a flour pour step the fluid's mesh collider is switched off and the smoke stops.
		BowlFluid.GetComponent<MeshCollider>().enabled=false;
		mPourFlourSmoke.Stop();

	}

	protected void OnFlourCompleted(){//流面粉完成回调
		// Each completion replays the prompt after 0.5 seconds and brings the next tool to its
		// pour position: after the flour comes the sugar, then the kettle, then the egg.
		Invoke("WaitForPlayEnter",0.5f);
		
		MoveObject(mDragSugar.gameObject,SugarPos,()=>{	});
	}
	protected void OnFlourTouchEnd(LBDragRigidBody sender){		
		mPourFlourSmoke.Stop();
	}
	protected void OnSugarCompleted(){
		Invoke("WaitForPlayEnter",0.5f);

		MoveObject(mDragKettle.gameObject,KettlePos,()=>{	});

	}
	protected void OnKettleCompleted(){
		Invoke("WaitForPlayEnter",0.5f);
		MoveObject(mDragEgg.gameObject,EggPos,()=>{	});//鸡蛋拖到桌面上
	}

	protected bool OnDragMoving(DragObject sender,Vector2 delta){
		return false;
	}


	protected void OnEggTriggerEnter(Collision other){
			
		
		// Landing on the bowl, table or bottom collider breaks the egg only if it was let go more
		// than 0.15 above EggPos; a softer landing only marks it grounded, which OnEggMoving needs
		// for a knock. Released 0.2 above EggPos, the egg breaks on the table; released 0.1 above,
		// it only rests.
		if((other.collider.name=="PR_bowl0X_1" || other.collider.name=="P003_Table" || other.collider.name=="BottomCollider") &&!isEggGround){
			if(mEggHeight>0.15f){			
			Common.PlaySoundEffect("P001:007");
			mDragEgg.enabled=false;			
			SplitEgg();			
			MoveEggToTopBowlPos(mDragEgg.gameObject,0.5f);			
			mDragEgg.rigidbody.isKinematic=true;
			Debug.Log("Trigger!!"+other.collider.name);
			}
			isEggGround=true;
		}
			
		// Touching the bowl while the drag is still enabled breaks the egg whatever the height; if
		// the first branch already broke it, the drag is disabled and this branch is skipped.
		if(other.collider.name=="PR_bowl0X_1" && mDragEgg.enabled){				
			Common.PlaySoundEffect("P001:007");
			mDragEgg.enabled=false;			
			SplitEgg();		
			MoveEggToTopBowlPos(mDragEgg.gameObject,0.5f);		
			mDragEgg.rigidbody.isKinematic=true;
			Debug.Log("Trigger!!"+other.collider.name);
			isEggGround=true;
		}

		
	}



	//初次分离鸡蛋清
	protected void  SplitEgg(){
		// Opens the shell by moving the two halves 0.022 and 0.021 apart along local z over 0.1
		// seconds.
		TweenParms parms=new TweenParms();
		parms.Prop("localPosition",Egg01.transform.localPosition+new Vector3(0,0,-0.022f));
		HOTween.To(Egg01.transform,0.1f,parms);
		
		
		parms.Prop("localPosition",Egg02.transform.localPosition+new Vector3(0,0,0.021f));
		HOTween.To(Egg02.transform,0.1f,parms);
		
	}
	//再次分离鸡蛋清
	protected void  AgainSplitEgg(){
		TweenParms parms=new TweenParms();
		// Tilts the halves by 10 and -9 degrees on x.
		parms.Prop("localEulerAngles",Egg01.transform.localEulerAngles+new Vector3(10f,0,0));
		HOTween.To(Egg01.transform,0.1f,parms);
		
		parms.Prop("localEulerAngles",Egg02.transform.localEulerAngles+new Vector3(-9f,0,0));
		HOTween.To(Egg02.transform,0.1f,parms);
	}
	//蛋清放到碗里
	protected void MoveEggToEggPos(GameObject food, float delay){
		// Tweens the egg to the table spot after the delay and gives dragging back when it
		// arrives.
		TweenParms parms = new TweenParms();
		parms.Delay(delay);
		parms.Prop("position",EggPos.transform.position);
		parms.OnComplete(()=>{	
			mDragEgg.enabled=true;
		});
		HOTween.To(food.transform, 0.5f, parms);		
	}
	//蛋清放在碗的上方
	protected void MoveEggToTopBowlPos(GameObject food, float delay){
		TweenParms parms = new TweenParms();
		parms.Delay(delay);
		// The egg arrives over the bowl turned to 90 degrees on y; bSplitedAgain lets the drop and
		// egg-white spawn run only on the first arrival, although both breaking paths call this
		// method.
		parms.Prop("position",BowlTopPos.transform.position);
		parms.Prop("rotation",new Vector3(0,90,0));
		parms.OnComplete(()=>{
		 if(!bSplitedAgain){

			food.GetComponent<MeshCollider>().enabled=false;
			Common.PlaySoundEffect("P001:012");
			mDragEgg.enabled=false;			
			EggDropDown();
			// The egg white appears 0.3 seconds after the halves start to part.
			Invoke("DropDownEggWhite",0.3f);
			bSplitedAgain=true;
		 }			
		});
		HOTween.To(food.transform, 0.8f, parms);		
	}
	

	protected void EggDropDown(){
		TweenParms parms=new TweenParms();
		// Each half slides 0.03 further out along local z over 0.5 seconds, then tilts to 35 or
		// -35 degrees on x over 0.2 seconds.
		parms.Prop("localPosition",Egg01.transform.localPosition+new Vector3(0,0,-0.03f)).OnComplete(()=>{
			TweenParms turnParms=new TweenParms();
			turnParms.Prop("localRotation",new Vector3(35f,0,0));
			HOTween.To(Egg01.transform,0.2f,turnParms);
		});
		
		HOTween.To(Egg01.transform,0.5f,parms);
		
	
		
		parms.Prop("localPosition",Egg02.transform.localPosition+new Vector3(0,0,0.03f)).OnComplete(()=>{
			TweenParms turnParms=new TweenParms();
			turnParms.Prop("localRotation",new Vector3(-35f,0,0));
			HOTween.To(Egg02.transform,0.2f,turnParms);
		});
		HOTween.To(Egg02.transform,0.5f,parms);		
	}

	//流下鸡蛋清
	public void DropDownEggWhite(){
		// The clone becomes a child of BowlTopPos, so it spawns over the bowl.
		currEggWhite=NGUITools.AddChild(BowlTopPos,EggWhite);
		EggWhites.Add(currEggWhite);
		ShowEggWhite(currEggWhite,0.1f);
	}

	public void ShowEggWhite(GameObject egg,float delay){
		// The clone fades to opaque white in 0.3 seconds and grows to unit scale after the delay.
		HOTween.To(egg.renderer.material,0.3f,"color",new Color(1,1,1,1));
		TweenParms parms=new TweenParms();
		parms.Delay(delay);
		parms.Prop("localScale",new Vector3(1,1,1))
			.OnComplete(()=>{
				// The Rigidbody check keeps the physics and trigger setup from being added twice
				// to the same clone; the rigidbody makes it fall, and the trigger reports when it
				// reaches the bowl.
				if(currEggWhite.GetComponent<Rigidbody>()==null){

			currEggWhite.AddComponent<Entity>();
			currEggWhite.GetComponent<Entity>().PlayAnimation("PR_egg_02",WrapMode.Once,0.1f,0.9f);
			currEggWhite.AddComponent<Rigidbody>();		
			currEggWhite.AddComponent<BoxCollider>().isTrigger=true;

			currEggWhite.AddComponent<TriggerEvent>();
			currEggWhite.GetComponent<TriggerEvent>().OnEventTriggerEnter+=OnEggWhiteTrigger;
			Common.PlaySoundEffect("P001:002");
			DisShowEgg();
				}
		});
		HOTween.To(egg.transform,0.5f,parms);
		
	}
	//蛋清流下后，让鸡蛋回到原来位置
	protected void DisShowEgg(){
		TweenParms parms = new TweenParms();
		parms.Delay(0.5f);		
		// Half a second later the emptied egg glides back to where it started.
		parms.Prop("position",EggStartPos);
		HOTween.To(mDragEgg.transform,1,parms);
	}


	protected void OnEggWhiteTrigger(Collider other){
		// Only the bowl counts here; with at least one egg white recorded the camera turns to the
		// sieve view, otherwise the current clone is frozen in place.
		if(other.name=="PR_bowl0X_1"){
				Common.PlaySoundEffect("P001:008");
			if(EggWhites.Count<1){
				currEggWhite.GetComponent<Rigidbody>().isKinematic=true;
			}
			else{
				MoveCameraToFilterPos();
			}
		}
	}
	

	protected void ReShowEgg(){
		// Puts the egg and both halves back at their start positions and rotations, then after 1
		// second slides the egg to EggPos and re-enables dragging and its box collider.
		mDragEgg.gameObject.transform.position=EggStartPos;
		mDragEgg.gameObject.transform.localScale=new Vector3(1,1,1);
		Egg01.transform.position=Egg01StartPos;
		Egg02.transform.position=Egg02StartPos;
		Egg01.transform.localEulerAngles=Vector3.zero;
		Egg02.transform.localEulerAngles=Vector3.zero;
		isSplitedEgg=false;
		Invoke("WaitForShowEgg",1f);
	}

	private void WaitForShowEgg(){
		MoveObject(mDragEgg.gameObject,EggPos,()=>{

			mDragEgg.enabled=true;

			mDragEgg.gameObject.GetComponent<BoxCollider>().enabled=true;

		});
	}




	protected void MoveObject(GameObject target,GameObject endPos,TweenDelegate.TweenCallback callBack){
		TweenParms parms = new TweenParms();		
		// Tweens to endPos's world position over 1 second and runs callBack on arrival.
		parms.Prop("position",endPos.transform.position).OnComplete(()=>{			
		});
		parms.OnComplete(callBack);

		HOTween.To(target.transform, 1f, parms);			
	}
	
	protected void MoveObject(GameObject target,Vector3 endPos,TweenDelegate.TweenCallback callBack,float delay=0){
		TweenParms parms = new TweenParms();	
		// Same as the overload above, but to a fixed point and with an optional start delay.
		parms.Delay(delay);
		parms.Prop("position",endPos).OnComplete(()=>{
		});
		parms.OnComplete(callBack);
		HOTween.To(target.transform, 1f, parms);			
	}

	protected void RestoreObjectPos(GameObject target,GameObject endPos,TweenDelegate.TweenCallback callBack){
		TweenParms parms = new TweenParms();		
		// Matches both rotation and position of endPos over 0.6 seconds.
		parms.Prop("rotation",endPos.transform.rotation);
		parms.Prop("position",endPos.transform.position);
		parms.OnComplete(callBack);
		HOTween.To(target.transform, 0.6f, parms);	
		
	}
	protected  void HideObject(GameObject target){
		// Fades the material alpha to 0 over 0.8 seconds; ShowObject restores opaque white almost
		// at once.
		HOTween.To(target.renderer.material,0.8f,"color",new Color(1,1,1,0));
	}
	protected  void ShowObject(GameObject target){
		HOTween.To(target.renderer.material,0.01f,"color",Color.white);		
	}
	
	
	protected void ShakeObject(){
		Sequence s=new Sequence();
		// Yoyo sequence that nudges the sieve by (0.01, 0.01, 0.015) and back in 0.05 second
		// steps, with its loop count set to 12.
		s=new Sequence(new SequenceParms().Loops(-1,LoopType.Yoyo));
		
		s.Append(HOTween.To(mDragSieve.transform,0.05f,new TweenParms().Prop("localPosition",mDragSieve.transform.localPosition+new Vector3(0.01f,0.01f,0.015f))));
		s.loops=12;
		s.Play();
		Common.PlaySoundEffect("P001:006");
		
	}
	
	
	protected void MoveCameraToStirPos(){
		TweenParms parms=new TweenParms();
		// Moves the main camera to the stir view over 1 second; on arrival the prompt replays and
		// the stirrer tweens to StirPos, where the fluid collider is switched off and FreezeAll
		// keeps physics from moving or turning the stirrer, so only OnStirMoving rotates it.
		parms.Prop("position",CamStirPos.transform.position);
		parms.Prop("rotation",CamStirPos.transform.rotation);
		parms.OnComplete(()=>{
			Invoke("WaitForPlayEnter",0.3f);

			MoveObject(Stir,StirPos,()=>{

				BowlFluid.GetComponent<MeshCollider>().enabled=false;
				Stir.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
			});

		});

		HOTween.To(Camera.main.gameObject.transform,1f,parms);		
	}
	protected void MoveCameraToFilterPos(){
		TweenParms parms=new TweenParms();
		parms.Prop("position",CamFilterPos.transform.position);
		parms.Prop("rotation",CamFilterPos.transform.rotation);
		parms.OnComplete(()=>{			
			// LeftCollider is deactivated once the camera is in place, then the sieve tweens over
			// the bowl, and only on arrival does bMovedSieve turn on clamping in Update.
			LeftCollider.SetActive(false);
			MoveObject(mDragSieve.gameObject,BowlTopPos,()=>{
				bMovedSieve=true;
			});

		});
		
		HOTween.To(Camera.main.gameObject.transform,1f,parms);		
	}
	//定义本场景 Page 编号
	protected override PageNumber GetPageNum()	{
		return PageNumber.P001;
	}
}
