/*
 * Drives app-level lifecycle on top of WJApplication. At start it sets up WJUtils, plays the title
 * sound and tweens two splash icons to full scale, then after SPLASH_WAIT_TIME seconds runs Init
 * and loads the Home scene. Returning to the foreground refreshes more-game data and the rating
 * check, and forces a counter-based ad show. The more-games and rating handlers act only through
 * the ParentalControl.Popup result.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class ApplicationScene : WJApplication {

	private const string FIRST_SCENE_NAME = "Home";
	private const float SPLASH_WAIT_TIME = 3.0f;

	public ApplicationScene() : base() {
	}

	public override void OnApplicationStart() {
		WJUtils.Start(Common.PACKAGE_NAME,"YOUR_APP_KEY");
		WJUtils.SetIapDisabled(WJUtils.IsNetworkAvailable());
		WJSound2D.PlayEffect("Audio/titlesound", false, 1.0f, 0);
		ShowLibiigame("Libiigame");
		ShowLibiigame("Libiigame_1");
		// Invoke finds the method by its name string, so renaming LoadFirstScene would silently
		// stop the delayed scene load.
		this.Invoke("LoadFirstScene", SPLASH_WAIT_TIME);
	}

	public override void OnApplicationWillEnterForeground() {
		WJUtils.UpdateMoreGameData(Common.THIS_APP_ID);
		WJUtils.CheckRatingOnStartup(Common.RATE_TITLE,Common.RATE_MESSAGE,Common.RATE_URL,Common.RATE_NEW_VERSION_RATE_AGAIN);
		Common.ShowChartBoost(true, false, WJUtils.ChartboostLocation.HomeScreen);
	}

	public override void OnApplicationDidEnterBackground() {
	}

	public override void OnMoreGameEvent(WJApplication.MoreGameEvent e) {
		switch (e)
		{
		case WJApplication.MoreGameEvent.Show:
		case WJApplication.MoreGameEvent.Selected:
			Common.PlaySoundEffectOneShot("Common:popup");
			break;
		case WJApplication.MoreGameEvent.Close:
			Common.PlaySoundEffectOneShot("Common:close");
				break;
		}
	}

	protected void OnChartboostParentControl() {
		ParentalControl.Popup((bool IsPass) => {
			WJUtils.ChartboostParentControlPass(IsPass);
		});
	}

	protected void OnClickMoregameItem() {
		// The screen counts as home only when an object named PBase exists and carries a HomeScene
		// component. Only then is the more-games button hidden while the popup is open.
		bool ishomescene = true;
		GameObject pbase = GameObject.Find("PBase");
		if(pbase == null) {
			ishomescene = false;
		} else {
			ishomescene = (pbase.GetComponent<HomeScene>() != null);
		}
		if(ishomescene) {
			WJUtils.HideMoreGameButton();
		}
		ParentalControl.Popup((bool IsPass) => {
			if (IsPass) {
				WJUtils.MoreGameDialogClickContinue();
			}
			// The button is restored whether or not the check passed, so each hide is paired with
			// a show.
			if(ishomescene) {
				WJUtils.ShowMoreGameButton(-1, -1, 64, 64, Common.THIS_APP_ID,Common.URL_MOREGAME_DEF,'1',false);
			}
		});
	}

	protected void OnRateClicked() {
		ParentalControl.Popup((bool IsPass) => {
			if (IsPass) {
				WJUtils.RateDoRating(Common.RATE_URL);
			}
		});
	}

	private void ShowLibiigame(string icon) {
		GameObject go = GameObject.Find(icon);
		// Scales to (1,1,1) over 0.6 s after a 0.6 s delay, with an overshooting ease.
		HOTween.To(go.transform, 0.6f, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0.6f);
	}

	private void LoadFirstScene() {
		Init();
		Application.LoadLevel(FIRST_SCENE_NAME);
	}

	private void Init() {
		WJUtils.CallAction_Void(14,string.Empty);
		WJUtils.SyncHuaWeiStorePlist();
		WJUtils.UpdateMoreGameData(Common.THIS_APP_ID);
		WJUtils.CheckRatingOnStartup(Common.RATE_TITLE,Common.RATE_MESSAGE,Common.RATE_URL,Common.RATE_NEW_VERSION_RATE_AGAIN);
		WJUtils.PrepareAdsFullScreen(Common.GOOGLE_ADS_ID_INTERSTITIAL);
	}
}
