/*
 * Base class for a cooking-step page that adds to PBase the page's sound and music, a top-left
 * back button, pop-up buttons for the next step, for completion and for a finished operation, and
 * a desk that slides up with a flipping toggle icon. ShowNextStep uses GameManager.IsLastOperate
 * to choose between going to the next operator scene (OnClickNext, then OnGoToNextScene after 2 s)
 * and finishing the dish (OnClickComplete grades the result, then OnGoToMainScene after 3 s). The
 * desk state lives in the mdt* fields, and InitDesktopSwitchButton must run before SwitchDesktop,
 * ShowDesktop or HideDesktop do anything useful. Shared data, food id and results are kept on the
 * GameManager singleton.
 */
using UnityEngine;
using Holoville.HOTween;

public class PCookRoom : PBase {
	public delegate void EventResponse();
	/// <summary>
	/// Local y of the desk when it is closed; the open position is y = 0.
	/// </summary>
	const float s_min_desktop_height = -220.0f;
	const float s_switch_duration = 0.4f;
	
	protected DragObject mGoNextBut;
	
	protected DragObject mCompleteBut;
	
	protected DragObject mOpCompleteBut;

	protected DragObject mGobackBut;
	
	protected bool mIsNextStepDone = false;
	
	protected DragObject mDesktopSwitch;
	
	protected GameObject mDesktopTarget;

	/// <summary>
	/// Degrees of extra X tilt applied on top of mStartCameraRotation while the desk is open.
	/// </summary>
	protected float mCameraRotateX = -2.0f;
	
	/// <summary>
	/// Captured by ResaveCameraQua; call it again after moving the camera, or closing the desk will
	/// snap back to the old pose.
	/// </summary>
	protected Quaternion mStartCameraRotation = Quaternion.identity;
	
	/// <summary>
	/// Set once a drag on the toggle icon passes 30 NGUI units, which turns the release into a
	/// non-tap.
	/// </summary>
	protected bool mdtIsMoved = false;
	
	/// <summary>
	/// Flipped at the start of a switch, not at its end, so it holds the state the desk is heading
	/// to.
	/// </summary>
	protected bool mdtIsOpend = false;
	
	/// <summary>
	/// True from the start of a switch until its last icon tween completes; it blocks taps on the
	/// icon.
	/// </summary>
	protected bool mdtIsSwitching = false;
	
	protected Vector2 mdtLasTouchPos = Vector2.zero;

	protected override void SuperAwake () {
		base.SuperAwake ();

		// GetFood returns -1 when no food is set; the error is logged and food id 1001 is used so
		// the scene can still run.
		if(Singleton<GameManager>.Instance.GetFood() == -1) {
			Debug.LogError("need a food setting！");
			Singleton<GameManager>.Instance.SetFood(1001);
		}
	}
	
	protected override void SuperStart () {
		base.SuperStart ();

		// Chartboost support
		Common.ShowChartBoost(false, false, WJUtils.ChartboostLocation.LevelComplete);
	}
	
	protected override void InitGame () {
		base.InitGame ();
		
		Common.PlaySoundEffect(GetPageNum().ToString() + ":001");
		WJSound2D.PlayBackgroundMusic("Audio/" + SoundTemplate.Tem(GetPageNum().ToString() + ":001_01").Name, 1.0f);
	}

	void ShowGoNextButton() {
		// Created only once; repeated calls do nothing until OnClickNext removes the button and
		// nulls the field.
		if(mGoNextBut == null) {
			mGoNextBut = WJUtils.InstantiatePrefab("UI/Base/Prefabs/GoNextBut", GameObject.Find("UI Root/Screen_TopRight")).GetComponent<DragObject>();
			mGoNextBut.transform.localPosition = new Vector3(-64.0f, -64.0f, -400.0f);
			mGoNextBut.OnClick += OnClickNext;

			PopupSprite(mGoNextBut.gameObject.GetComponent<UISprite>());
		}
	}
	void ShowCompleteButton() {
		if(mCompleteBut == null) {
			mCompleteBut = WJUtils.InstantiatePrefab("UI/Base/Prefabs/CompleteBut", GameObject.Find("UI Root/Screen_TopRight")).GetComponent<DragObject>();
			mCompleteBut.transform.localPosition = new Vector3(-64.0f, -64.0f, -400.0f);
			mCompleteBut.OnClick += OnClickComplete;

			PopupSprite(mCompleteBut.gameObject.GetComponent<UISprite>());
		}		
	}
	
	/// <summary>
	/// The sprite starts invisible at 1% scale, fades in over 0.2 s and grows to full size over 0.4
	/// s with EaseOutBack overshoot.
	/// </summary>
	void PopupSprite(UISprite spr) {
		spr.alpha = 0.0f;
		spr.transform.localScale = Vector3.one * 0.01f;
		HOTween.To(spr, 0.2f, "alpha", 1.0f);
		HOTween.To(spr.transform, s_switch_duration, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0.0f);
	}
	
	protected void ResaveCameraQua() {
		mStartCameraRotation = Camera.main.transform.localRotation;
	}
	
	protected void InitDesktopSwitchButton() {
		if(mDesktopSwitch == null) {
			mDesktopTarget = GameObject.Find("Desk");
			if(mDesktopTarget == null) {
				Debug.LogError("没有找到'Desk'桌子对象，检查下！");
			}
			// The desk always starts lowered, matching mdtIsOpend = false below.
			mDesktopTarget.transform.localPosition = new Vector3(0.0f, s_min_desktop_height, 0.0f);

			GameObject prefab = WJUtils.InstantiatePrefab("UI/Base/Prefabs/DesktopSwitch", GameObject.Find("UI Root/Screen_BottomRight"));
			mDesktopSwitch = prefab.FindGameObjectByName("icon").GetComponent<DragObject>();
			mDesktopSwitch.OnTouchBegin += OnTouchSwitchButtonBegin;
			mDesktopSwitch.OnMoving += OnMoveSwitchButton;
			mDesktopSwitch.OnTouchEnd += OnTouchSwitchButtonEnd;
			mDesktopSwitch.transform.localPosition = new Vector3(72.0f, 72.0f, -200.0f);
			mDesktopSwitch.GetComponent<UISprite>().spriteName = "BtnTool";

			// The icon is placed at x = 72 from the bottom-right anchor and slides in to x = -72.
			HOTween.To(mDesktopSwitch.transform, s_switch_duration, "localPosition", new Vector3(-72.0f, 72.0f, -200.0f), false, EaseType.EaseOutBack, 0.0f);
			
			mdtLasTouchPos = Vector2.zero;
			mdtIsMoved = false;
			mdtIsOpend = false;
			mdtIsSwitching = false;
			
			// The camera rotation is saved here so later open and close tilts are measured from
			// it.
			ResaveCameraQua();
		}
	}
	
	protected void SwitchDesktop() {
		SwitchDesktopWithParams(false, null);
	}
	
	protected void SwitchDesktopWithParams(bool remove = false, EventResponse callback = null) {
		CheckDesktop();
		// Cancels a pending Invoke of SwitchDesktop, so a queued toggle cannot flip the desk
		// straight back after this one.
		CancelInvoke("SwitchDesktop");
		
		// Running tweens on the icon, desk and camera are stopped so the new tweens start from the
		// current values instead of competing with the old ones.
		HOTween.Kill(mDesktopSwitch.transform);
		HOTween.Kill(mDesktopTarget.transform);
		HOTween.Kill(Camera.main.transform);

		// The icon ignores input until the last chained tween re-enables it.
		mDesktopSwitch.enabled = false;
		mdtIsSwitching = true;
		mdtIsOpend = !mdtIsOpend;
		
		TweenParms param = new TweenParms();
		if(mdtIsOpend) {
			Common.StopSoundEffect ("Common:001");
			Common.PlaySoundEffect("Common:001");
			
			HOTween.To(mDesktopTarget.transform, s_switch_duration, "localPosition", Vector3.zero, false, EaseType.EaseOutBack, 0.0f);
			// The opening tilt is start rotation * X(mCameraRotateX); closing goes back to the start
			// rotation. It is applied relative to the saved rotation, not the current one, so
			// repeated toggles do not add up.
			HOTween.To(Camera.main.transform, s_switch_duration, "localRotation", mStartCameraRotation * Quaternion.Euler(mCameraRotateX, 0.0f, 0.0f), false, EaseType.EaseOutBack, 0.0f);
			// The icon does a card flip: it turns 90° on Y so it is edge-on, the sprite is swapped
			// in OnComplete while it is invisible, and then it turns back to 0°. On opening it
			// also rises from y = 72 to y = 144.
			param.Prop("localPosition", new Vector3(-72.0f, 144.0f, -200.0f));
			param.Prop("localRotation", new Vector3(0.0f, 90.0f, 0.0f));
			param.OnComplete(() => {
				mDesktopSwitch.GetComponent<UISprite>().spriteName = "BtnBack";
				param = new TweenParms();
				param.Prop("localRotation", new Vector3(0.0f, 0.0f, 0.0f));
				param.OnComplete(() => {
					mdtIsSwitching = false;
					mDesktopSwitch.enabled = true;
					
					if(callback != null) {
						callback();
					}
				});				
				HOTween.To(mDesktopSwitch.transform, 0.2f, param);
			});
			HOTween.To(mDesktopSwitch.transform, 0.2f, param);
		} else {
			Common.StopSoundEffect ("Common:001");
			Common.PlaySoundEffect("Common:001");
			HOTween.To(mDesktopTarget.transform, s_switch_duration, "localPosition", new Vector3(0.0f, s_min_desktop_height, 0.0f), false, EaseType.EaseInBack, 0.0f);
			HOTween.To(Camera.main.transform, s_switch_duration, "localRotation", mStartCameraRotation, false, EaseType.EaseInBack, 0.0f);
			// Closing runs the same flip, but back to BtnTool, and returns the icon to y = 72.
			param.Prop("localRotation", new Vector3(0.0f, 90.0f, 0.0f));
			param.OnComplete(() => {
				mDesktopSwitch.GetComponent<UISprite>().spriteName = "BtnTool";
				param = new TweenParms();
				param.Prop("localRotation", new Vector3(0.0f, 0.0f, 0.0f));
				param.Prop("localPosition", new Vector3(-72.0f, 72.0f, -200.0f));
				param.OnComplete(() => {
					// With remove, the icon slides out to x = 72 and is destroyed after the
					// callback. mdtIsSwitching stays true and mDesktopSwitch becomes null, so
					// later Show/HideDesktop calls do nothing.
					if(remove) {
						param = new TweenParms();
						param.Prop("localPosition", new Vector3(72.0f, 72.0f, -200.0f));
						param.Ease(EaseType.EaseInBack);
						param.OnComplete(() => {
							if(callback != null) {
								callback();
							}
							Destroy(mDesktopSwitch.gameObject);
							mDesktopSwitch = null;
						});
						HOTween.To(mDesktopSwitch.transform, 0.3f, param);
					} else {
						if(callback != null) {
							callback();
						}
						mdtIsSwitching = false;
						mDesktopSwitch.enabled = true;
					}
				});
				HOTween.To(mDesktopSwitch.transform, 0.2f, param);
			});
			HOTween.To(mDesktopSwitch.transform, 0.2f, param);
		}
	}
	
	protected void ShowDesktop(EventResponse callback) {
		// Opens only from the closed state and only after InitDesktopSwitchButton has run;
		// otherwise the callback is never called.
		if(mdtIsOpend == false && mDesktopSwitch != null && mDesktopTarget != null) {
			SwitchDesktopWithParams(false, callback);
		}
	}
	
	protected void ShowDesktop() {
		if(mdtIsOpend == false && mDesktopSwitch != null && mDesktopTarget != null) {
			SwitchDesktopWithParams(false);
		}		
	}

	/// <summary>
	/// An open desk is closed through a full switch. A closed desk with remove set, and no switch
	/// running, only slides the icon out and destroys it. In every other case, for example closed
	/// with remove false, the callback runs at once.
	/// </summary>
	protected void HideDesktop(bool remove = false, EventResponse callback = null) {
		if(mDesktopSwitch != null && mDesktopTarget != null) {
			if(mdtIsOpend == true) {
				SwitchDesktopWithParams(remove, callback);
			} else if(remove == true && mdtIsSwitching == false) {
				mdtIsSwitching = true;
				mDesktopSwitch.enabled = true;
				TweenParms param = new TweenParms();
				param.Prop("localPosition", new Vector3(72.0f, 72.0f, -200.0f));
				param.Ease(EaseType.EaseInBack);
				param.OnComplete(() => {
					if(callback != null) {
						callback();
					}
					Destroy(mDesktopSwitch.gameObject);
					mDesktopSwitch = null;
				});
				HOTween.To(mDesktopSwitch.transform, 0.3f, param);
			} else {
				if(callback != null) {
					callback();
				}
			}
		}
	}
	
	/// <summary>
	/// Only logs; callers continue and touch the fields regardless.
	/// </summary>
	void CheckDesktop() {
		if(mDesktopSwitch == null || mDesktopTarget == null) {
			Debug.LogError("没有找到桌子‘Desk' 或 桌子切换按钮未初始化！请检查！");
		}
	}

	protected override void AutoInitLeftTopButton ()
	{
		mGobackBut = WJUtils.InstantiatePrefab("UI/Base/Prefabs/Goback", GameObject.Find("Screen_TopLeft")).GetComponent<DragObject>();
		mGobackBut.transform.localPosition = new Vector3(64.0f, -64.0f, -400.0f);
		mGobackBut.OnClick += OnClickGoback;
	}
	
	/// <summary>
	/// Only the first call acts, and nothing in this class resets mIsNextStepDone. With
	/// gotoNextStep true, no button is shown and the click handler runs at once with a null sender,
	/// which skips the click sound.
	/// </summary>
	protected void ShowNextStep(bool gotoNextStep = false) {
		if(mIsNextStepDone == true) {
			return ;
		}
		
		mIsNextStepDone = true;
		
		if(Singleton<GameManager>.Instance.IsLastOperate() == true) {
			if(gotoNextStep == true) {
				OnClickComplete(null);
			} else {
				ShowCompleteButton();
			}
		} else {
			if(gotoNextStep == true) {
				OnClickNext(null);
			} else {
				ShowGoNextButton();
			}
		}
	}
	
	protected void ShowOperationCompletedBtn(EventResponse callback) {
		if(mOpCompleteBut == null) {

			mOpCompleteBut = WJUtils.InstantiatePrefab("UI/Base/Prefabs/OpCompleteBut", GameObject.Find("UI Root/Screen_TopRight")).GetComponent<DragObject>();
			mOpCompleteBut.transform.localPosition = new Vector3(-72.0f, -64.0f, -400.0f);
			// The callback runs before the button is removed, and the field is nulled so a later
			// ShowOperationCompletedBtn call can make a new button.
			mOpCompleteBut.OnClick += (DragObject sender) => {
				Common.PlaySoundEffect("Common:button");
				if(callback != null) {
					callback();
				}
				RemoveBtn(mOpCompleteBut);
				mOpCompleteBut = null;
				WJUtils.InstantiatePrefab("Particles/OpFinish_Small/OpFinish_Small", GameObject.Find("UI Root"));
				return false;
			};
			
			PopupSprite(mOpCompleteBut.gameObject.GetComponent<UISprite>());
		}
	}
	
	protected void RemoveBtn(DragObject btn) {
		if(btn != null) {
			// Destroying the collider first stops further clicks. Killing the old tweens stops
			// PopupSprite from fighting the fade-out, and the object is destroyed when the 0.4 s
			// shrink to zero ends.
			Destroy(btn.collider);
			UISprite spr = btn.gameObject.GetComponent<UISprite>();
			HOTween.Kill(spr.transform);
			HOTween.Kill(spr);
			HOTween.To(spr, 0.3f, "alpha", 0, false, EaseType.Linear, 0);
			
			TweenParms prams = new TweenParms();
			prams.Prop("localScale", Vector3.zero);
			prams.Ease(EaseType.EaseInOutBack);
			prams.OnComplete(() =>{
				Destroy(btn.gameObject);
			});
			HOTween.To(spr.transform, s_switch_duration, prams);
		}
	}

    protected void PushFinalGood(GameObject go)
    {
        Singleton<GameManager>.Instance.PushResult(go);
    }
	
	protected void HideCookRoomUI() {
		// hide ads
		HideAds();

		// The back button slides 150 units left, and HideDesktop(true) closes the desk if it is
		// open and removes its icon.
		HOTween.To(mGobackBut.transform, 0.3f, "localPosition",  mGobackBut.transform.localPosition + Vector3.left * 150.0f, false, EaseType.EaseInBack, 0);
		HideDesktop(true);
	}
	
	protected int QueryCurFoodId() {
		return Singleton<GameManager>.Instance.GetFood();
	}
	
	protected void SetData(string key, DataValue data) {
		// Data lives on GameManager, so it carries over between step scenes until OnClickGoback
		// clears it.
		Singleton<GameManager>.Instance.Data[key] = data;
	}
	
	/// <summary>
	/// A missing key is logged and yields a new default DataValue, not null.
	/// </summary>
	protected DataValue GetData(string key) {
		if(Singleton<GameManager>.Instance.Data.ContainsKey(key) == true) {
			return Singleton<GameManager>.Instance.Data[key];
		} else {
			Debug.LogError("No Key!!!!!!!!!!!!!!!!!!!");
			return new DataValue();
		}
	}
	
	protected void DamageFood() {
		// OnClickComplete reads this flag to keep a correct dish at Succeed instead of Perfect.
		Singleton<GameManager>.Instance.IsFoodDamaged = true;
	}
	
    protected bool OnClickNext(DragObject sender)
    {
		// A null sender means the call came from ShowNextStep rather than from a tap.
		if(sender != null) {
        	Common.PlaySoundEffect("Common:button");
		}

		// The subclass hook runs before the button is removed and the scene change is scheduled.
		OnNotifyRecordGameData();

        RemoveBtn(mGoNextBut);
        mGoNextBut = null;
        // Touch stays off for the 2 s wait, so nothing else can start before the scene changes.
        SetSceneTouchEnable(false);

        ParticleControl pc = ParticleControl.Generate(GameObject.Find("Screen_Top"), new Vector3(0.0f, 0.0f, -600.0f), "OpFinish");
        pc.IsAutoDestroy = true;
        pc.EmitTime = 2.0f;
        // The 2 s delay matches the particle's EmitTime.
        Invoke("OnGoToNextScene", 2.0f);

        Common.PlaySoundEffect("Common:017");
        Common.PlaySoundEffect("Common:008_7");

		HideCookRoomUI();

        return false;
    }

    protected void OnGoToNextScene()
    {
        // The next scene name is read before GoToNextOperator is called.
        GotoScene(Singleton<GameManager>.Instance.QueryNextOperatorScene());
        Singleton<GameManager>.Instance.GoToNextOperator();
    }

    protected bool OnClickComplete(DragObject sender)
    {		
		if(sender != null) {
        	Common.PlaySoundEffect("Common:button");
		}
        Singleton<GameManager>.Instance.ReceptionTimes++;
        Singleton<GameManager>.Instance.MainSceneState = GameState.WaitEatFood;
		// For food id 1002 the main scene waits for drinking instead of eating.
		if(Singleton<GameManager>.Instance.GetFood() == 1002) {
			Singleton<GameManager>.Instance.MainSceneState = GameState.WaitDrinkWater;
		}

        //区分是否成功烹制，并且是否有浪费，判断烹制的结果
        Singleton<GameManager>.Instance.CookResult = Singleton<GameManager>.Instance.GetFood() == Singleton<GameManager>.Instance.ExpectFoodId ? GameManager.eCookResult.Succeed : GameManager.eCookResult.Failure;
        // Grading: a food id different from ExpectFoodId gives Failure. A matching id with
        // IsFoodDamaged set stays Succeed, and a matching id without damage becomes Perfect.
        if (Singleton<GameManager>.Instance.CookResult == GameManager.eCookResult.Succeed && !Singleton<GameManager>.Instance.IsFoodDamaged)
            Singleton<GameManager>.Instance.CookResult = GameManager.eCookResult.Perfect;

        // Results are cleared before OnNotifyPushFinalGoods, so goods a subclass pushes there
        // through PushFinalGood are kept.
        Singleton<GameManager>.Instance.RemoveResult();

        OnNotifyPushFinalGoods();

        RemoveBtn(mCompleteBut);
        mCompleteBut = null;
        SetSceneTouchEnable(false);


        ParticleControl pc = ParticleControl.Generate(GameObject.Find("Screen_Top"), new Vector3(0.0f, 0.0f, -600.0f), "OpFinish");
        pc.IsAutoDestroy = true;
        pc.EmitTime = 3.0f;
        GameCompletePanel.Show();

		HideCookRoomUI();

        // The 3 s delay matches the particle's EmitTime.
        Invoke("OnGoToMainScene", 3.0f);
        Common.PlaySoundEffect(GetPageNum().ToString() + ":001_02");
        Common.PlaySoundEffect("Common:008_6");

        return false;
    }

    protected void OnGoToMainScene() {
		// Chartboost support
		Common.ShowChartBoost(false, false, WJUtils.ChartboostLocation.LevelComplete);
        GotoScene(PageNumber.Main.ToString());
    }

	protected bool OnClickGoback(DragObject sender) {
		Common.PlaySoundEffect("Common:009");
		Common.StopSoundEffect(GetPageNum().ToString() + ":001");

		// Yes wipes the shared Data and saved results and returns to the main scene. Either answer
		// stops the Common:009 sound.
		MessageBoxDialog.ShowMessageYesNo("Are you sure you want to stop?", delegate(MessageBoxDialog.MessageBoxResult result) {
			if(result == MessageBoxDialog.MessageBoxResult.Yes) {
				Singleton<GameManager>.Instance.Data.Clear();
				// clear the save results
				Singleton<GameManager>.Instance.RemoveResult();
				OnGoToMainScene();
			}
			Common.StopSoundEffect("Common:009");
		});

		return false;
	}
	
	protected bool OnTouchSwitchButtonBegin(DragObject sender) {
		// Stores the start point for the 30-unit tap test in OnMoveSwitchButton.
		mdtLasTouchPos = UICamera.currentTouch.pos;
		mdtIsMoved = false;
		return false;
	}
	
	protected bool OnTouchSwitchButtonEnd(DragObject sender) {	
		// A release counts as a tap only if the finger stayed within 30 NGUI units and no switch
		// is in progress. A running switch keeps its tweens, so its completion still runs.
		if(mdtIsMoved == false && mdtIsSwitching == false) {
			SwitchDesktop();
		} else if(mdtIsSwitching == false) {
			// After a drag, tweens on the icon are stopped. In both branches the icon then scales
			// back to 1 over 0.3 s.
			HOTween.Kill(sender.transform);
		}
		
		HOTween.To(sender.transform, 0.3f, "localScale", Vector3.one);
		return true;		
	}

	protected bool OnMoveSwitchButton(DragObject sender, Vector2 delta) {
		if(mdtIsMoved == false) {
			// The pixel distance is converted to NGUI units. For example, a drag of 40 units marks
			// a move, while 20 units still counts as a tap on release.
			if(WJUtils.Pixel2Ngui(mdtLasTouchPos - UICamera.currentTouch.pos).magnitude > 30.0f) {
				mdtIsMoved = true;
				HOTween.Kill(sender.transform);
				HOTween.To(sender.transform, 0.3f, "localScale", Vector3.one);
			}
		}
		
        return false;
    }

    /// <summary>
    /// Empty hooks for subclasses; PushFinalGoods is called during completion and RecordGameData
    /// before moving to the next step.
    /// </summary>
    protected virtual void OnNotifyPushFinalGoods() {
    }

    protected virtual void OnNotifyRecordGameData() {
    }

    /// <summary>
    /// Sound ids are built as GetPageNum() + ":001", so subclasses override this to point them at
    /// their own page.
    /// </summary>
    protected override PageNumber GetPageNum() {
        return PageNumber.None;
    }
}
