/*
 * Scripts the chef's visits as stages run by the inherited StagePerformer, in two chains: Enter,
 * Byebye, LeaveInNight, and EnterInMorning, Welcome, Leave. Each Enter handler starts a walk or
 * gesture, with HOTween moves or an animation-completed handler that requests the next stage. Most
 * Exit handlers stop the looping footstep sound or unsubscribe that handler. OnGetdark fires at
 * the start of Enter, OnLightOffOn at the end of LeaveInNight, and OnLeave at the end of Leave,
 * just before the object is destroyed.
 */
using UnityEngine;
using Holoville.HOTween;

public class Chef : Character
{
  public enum ChefStage
  {
    Enter,
    Byebye,
    LeaveInNight,
    EnterInMorning,
    Welcome,
    Leave
  }
  public delegate void EventNotify(Chef chef);


  public event EventNotify OnLeave;
  public event EventNotify OnGetdark;
  public event EventNotify OnLightOffOn;


  override protected void Init()
  {
    base.Init();

    mStagePerformer.Add(ChefStage.Enter.ToString(), OnEnterEnter, OnEnterUpdate, OnEnterExit);
    mStagePerformer.Add(ChefStage.Byebye.ToString(), OnByebyeEnter, OnByebyeUpdate, OnByebyeExit);
    mStagePerformer.Add(ChefStage.LeaveInNight.ToString(), OnLeaveInNightEnter, OnLeaveInNightUpdate, OnLeaveInNightExit);
    mStagePerformer.Add(ChefStage.EnterInMorning.ToString(), OnEnterInMorningEnter, OnEnterInMorningUpdate, OnEnterInMorningExit);
    mStagePerformer.Add(ChefStage.Welcome.ToString(), OnWelcomeEnter, OnWelcomeUpdate, OnWelcomeExit);
    mStagePerformer.Add(ChefStage.Leave.ToString(), OnLeaveEnter, OnLeaveUpdate, OnLeaveExit);

    // Shows only the child model matching ChefLevel; e.g. level 3 activates CH_Chef03 and hides
    // CH_Chef01, 02, 04 and 05.
    for (int i = 1; i <= 5; i++)
    {
      WJUtils.FindGameObjectByName(gameObject, "CH_Chef0" + i.ToString()).SetActive(Singleton<GameManager>.Instance.ChefLevel == i);
    }
  }

  /// <summary>
  /// Instantiates the chef prefab under Art, turns it to -90 degrees about Y and attaches this
  /// component, whose Awake runs Init once the object is active.
  /// </summary>
  public static Chef Generate()
  {
    string prefabPath = "Entity/Characters/Prefab/CH_chef01";
    GameObject clone = WJUtils.InstantiatePrefab(prefabPath, GameObject.Find("Art"), true);
    clone.transform.rotation = Quaternion.Euler(0, -90, 0);
    return clone.AddComponent<Chef>();
  }

  protected void OnEnterEnter(Stage stage)
  {
    if (OnGetdark != null)
    {
      OnGetdark(this);
    }

    // The move to the fixed point waits 1.0s and takes 2.0s, ending at 3.0s; the turn to -180
    // waits 2.7s and takes 0.6s, ending at 3.3s, so the chef turns only after arriving, and then
    // Byebye starts.
    transform.position = mCharacterEnterPoint;
    PlayAnimation("Walk", WrapMode.Loop);
		
    Common.PlaySoundEffect("Main:013", 1, true, 1, false, null);
    
    TweenParms param = new TweenParms();
    param.Prop("rotation", new Vector3(0, -180f, 0));
    param.Delay(2.7f);
    param.Ease(EaseType.Linear);
    param.OnComplete(()=>{
      
      StageProf.SetNextStage(ChefStage.Byebye.ToString());
    });
    HOTween.To(transform, 0.6f, param);
    
    HOTween.To(transform, 2.0f, "position", mCharacterFixedPoint, false, EaseType.Linear, 1.0f);
  }

  protected void OnEnterUpdate(Stage stage)
  {
		
  }

  protected void OnEnterExit(Stage stage)
  {
    Common.StopSoundEffect("Main:013");
  }

  protected void OnByebyeEnter(Stage stage)
  {
    PlayAnimation("wave", WrapMode.Loop);
    // The next stage comes from the animation-completed event; OnByebyeExit also removes the
    // handler, so it cannot fire after the stage is left another way.
    OnAnimationCompleted += OnWaveCompleted;
    Common.PlaySoundEffect("Main:003");
    
  }

  protected void OnWaveCompleted()
  {
    // Unsubscribes first so a repeated completion cannot request LeaveInNight twice.
    OnAnimationCompleted -= OnWaveCompleted;
    PlayAnimation("Idle", WrapMode.Loop, 0.3f, 0.9f);
    StageProf.SetNextStage(ChefStage.LeaveInNight.ToString());
  }

  protected void OnByebyeUpdate(Stage stage)
  {
		
  }

  protected void OnByebyeExit(Stage stage)
  {
    OnAnimationCompleted -= OnWaveCompleted;
  }

  protected void OnLeaveInNightEnter(Stage stage)
  {
    Common.PlaySoundEffect("Main:013", 0, true, 1, false, null);
    PlayAnimation("Walk", WrapMode.Loop, 0.3f, 0.9f);
    TweenParms param = new TweenParms();
    // The walk out waits 0.3s and takes 2.0s while the turn to -90 starts at once; no next stage
    // is requested, so the performer stays in LeaveInNight until changed elsewhere.
    param.Prop("position", mCharacterLeavePoint);
    param.Ease(EaseType.Linear);
    param.Delay(0.3f);
    param.OnComplete(()=>{
      if (OnLightOffOn != null)
      {
        OnLightOffOn(this);
      }
      Common.StopSoundEffect("Main:013");
    });
    HOTween.To(transform, 2.0f, param);
    HOTween.To(transform, 0.6f, "rotation", new Vector3(0, -90, 0), false, EaseType.Linear, 0.0f);
  }

  protected void OnLeaveInNightUpdate(Stage stage)
  {
		
  }

  protected void OnLeaveInNightExit(Stage stage)
  {
    Common.StopSoundEffect("Main:013");
  }

  protected void OnEnterInMorningEnter(Stage stage)
  {
    Common.PlaySoundEffect("Main:013", 1, true, 1, false, null);
    PlayAnimation("Walk", WrapMode.Loop, 0.3f, 0.9f);
    // Starts facing +90, then uses the same 1.0s+2.0s move and 2.7s+0.6s turn timing as Enter.
    transform.rotation = Quaternion.Euler(0, 90, 0);
    TweenParms param = new TweenParms();
    param.Prop("rotation", new Vector3(0, -180f, 0));
    param.Ease(EaseType.Linear);
    param.Delay(2.7f);
    param.OnComplete(()=>{
      
      StageProf.SetNextStage(ChefStage.Welcome.ToString());
      Common.StopSoundEffect("Main:013");
    });
    HOTween.To(transform, 0.6f, param);
    HOTween.To(transform, 2.0f, "position", mCharacterFixedPoint, false, EaseType.Linear, 1.0f);
  }

  protected void OnEnterInMorningUpdate(Stage stage)
  {
		
  }

  protected void OnEnterInMorningExit(Stage stage)
  {
		
  }

  protected void OnWelcomeEnter(Stage stage)
  {
		Common.PlaySoundEffect("Main:002");
    PlayAnimation("Welcome", WrapMode.Loop, 0.1f, 0.9f);
    // Leave is requested on animation completion; OnWelcomeExit drops the handler if the stage is
    // left earlier.
    OnAnimationCompleted += OnWelcomeCompleted;
  }

  protected void OnWelcomeCompleted()
  {
    OnAnimationCompleted -= OnWelcomeCompleted;
    StageProf.SetNextStage(ChefStage.Leave.ToString());
  }

  protected void OnWelcomeUpdate(Stage stage)
  {
		
  }

  protected void OnWelcomeExit(Stage stage)
  {
    OnAnimationCompleted -= OnWelcomeCompleted;
  }

  protected void OnLeaveEnter(Stage stage)
  {
    Common.PlaySoundEffect("Main:013", 0, true, 1, false, null);
    PlayAnimation("Walk", WrapMode.Loop, 0.3f, 0.9f);
    TweenParms param = new TweenParms();
    param.Prop("position", mCharacterLeavePoint);
    param.Ease(EaseType.Linear);
    param.Delay(0.3f);
    param.OnComplete(()=>{
      if (OnLeave != null)
      {
        OnLeave(this);
      }
      Common.StopSoundEffect("Main:013");
      Destroy(gameObject);
    });
    HOTween.To(transform, 2.0f, param);
    HOTween.To(transform, 0.6f, "rotation", new Vector3(0, -90, 0), false, EaseType.Linear, 0.0f);
  }

  protected void OnLeaveUpdate(Stage stage)
  {
		
  }

  protected void OnLeaveExit(Stage stage)
  {
    Common.StopSoundEffect("Main:013");
  }
}
