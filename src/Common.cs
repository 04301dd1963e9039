/*
 * Gathers shared helpers for purchase state, prices, banner placement, a throttled full-screen ad
 * call and sound playback. Purchase and price queries are keyed by StoreTemplate entries. Two
 * statics link calls. s_lastAdPos keeps the last banner position so layout and re-show calls reuse
 * it. s_soundIds maps each sound key to its latest playback id, so stop, pause, resume and query
 * calls can work by key. Sound keys resolve through SoundTemplate, whose Name may list several
 * colon-separated clips, and one is picked at random on each play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class Common
{
	public const string URL_TWITTER = "http://twitter.com/libiitech";
	public const string URL_FACEBOOK = "http://studio.example/t+wxhp";
	public const string URL_FOR_PARENTS = "http://studio.example/for_parents.html";
	public const string MESSAGE_RESET = "Reset?|Are you sure you want to reset?";
	public const string MESSAGE_GOHOME = "Are you sure you want to start over? All changes will be lost.";
	public const string FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
	public const string FACEBOOK_SHARE = "";
	public const string SAVETO_ALBUM_FOLDER = "DessertShop";
	public const string PACKAGE_NAME = "com.torvilor.dessertshop";
	public const string DESCRIPTION_NAME = "甜蜜厨房";
	public const string THIS_APP_ID = "YOUR_APP_ID";
	public const string THIS_APP_STORE_URL = "market://details?id=com.torvilor.dessertshop";
	public const string THIS_APP_STORE_URL_LONG = "https://play.google.com/store/apps/details?id=com.torvilor.dessertshop";
	public const string GOOGLE_ADS_ID = "YOUR_ADMOB_BANNER_ID";
	public const string GOOGLE_ADS_ID_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_ID";
	public const string EMAIL_FEEDBACK = "contact@studio.example|关于 甜蜜厨房 的反馈!(Android) V";
	public const string EMAIL_SHARE = "|甜蜜厨房!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: market://details?id=com.torvilor.dessertshop|";
	public const string RATE_TITLE = "";
	public const string RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
	public const string RATE_URL = "https://play.google.com/store/apps/details?id=com.torvilor.dessertshop";
	public const bool RATE_NEW_VERSION_RATE_AGAIN = false;
	public const string URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";

	public enum AdsPosition
	{
		Top,
		Bottom
	}
	private static AdsPosition s_lastAdPos = AdsPosition.Bottom;

	public static bool IsInAppPurchased()
	{
		// Full unlock holds if the GetAll product is owned, or if both partial bundles are owned.
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem("GetAll").IapId) ||
			(IsInAppDessertPurchased() && IsInAppIngredientsPurchased());
	}
	public static bool IsInAppDessertPurchased()
	{
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem("AllDessert").IapId, StoreTemplate.Tem("GetAll").IapId);
	}

	public static bool IsInAppIngredientsPurchased()
	{
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem("AllIngredients").IapId, StoreTemplate.Tem("GetAll").IapId);
	}

	public static string GetIapGetAllPrice()
	{
		return GetProductPriceByIapId(WJUtils.GetProductInfoList(), StoreTemplate.Tem("GetAll").IapId);
	}

	public static string GetIapDessertPrice()
	{
		return GetProductPriceByIapId(WJUtils.GetProductInfoList(), StoreTemplate.Tem("AllDessert").IapId);
	}

	public static string GetIapIngredientsPrice()
	{
		return GetProductPriceByIapId(WJUtils.GetProductInfoList(), StoreTemplate.Tem("AllIngredients").IapId);
	}

	public static string GetIapNoAdsPrice()
	{
		return GetProductPriceByIapId(WJUtils.GetProductInfoList(), StoreTemplate.Tem("NoAds").IapId);
	}

	public static void ShowAds(AdsPosition adPos)
	{
		// With ads removed the call returns before s_lastAdPos changes, so the remembered position
		// stays as it was.
		if(IsAdsRemoved()) return;
		s_lastAdPos = adPos;
		// Top maps to -1 and Bottom to -2 for the vertical value. The horizontal value is always
		// -2.
		int y = adPos == AdsPosition.Top ? -1 : -2;
		WJUtils.ShowAds(GOOGLE_ADS_ID,'5',-2,y);
	}

	public static AdsPosition GetAdsLastPos() {
		return s_lastAdPos;
	}

	public static void ShowAdsLastPos() {
		ShowAds(s_lastAdPos);
	}

	public static Vector2 GetAdsRealSize() {
		// Gives zero size when ads are removed, so callers derive no offset.
		if(IsAdsRemoved()) return Vector2.zero;
		return WJUtils.GetAdsRealSize('5');
	}

	public static Vector2 GetAdsRealSizeNgui() {
		return WJUtils.Pixel2Ngui(GetAdsRealSize());
	}

	public static bool IsAdsRemoved() {
		return WJUtils.IsAdsRemoved();
	}

	public static bool IsAdsReallyVisible() {
		return WJUtils.IsAdsReallyVisible();
	}

	//每个界面都要设置一下，每次界面出现时都要设置一下
	public static void SetUIAnchorOffsetByAds(string[] anchorGoPaths) {
		// Each call moves the mask height and the anchor offsets only 40% of the way toward their
		// targets, so repeated calls converge instead of jumping.
		bool bAdsOpenning = IsAdsReallyVisible();

		GameObject uiroot = GameObject.Find("UI Root");
		Transform trUIRoot = uiroot.transform;
		GameObject goMask = null;
		//Find Mask
		Transform trMask = trUIRoot.Find("AdsMask");
		if(trMask) { 
			goMask = trMask.gameObject;
		}
		float yoffset = 0;
		if(bAdsOpenning) {
			//Mask Show
			Common.AdsPosition pos = GetAdsLastPos();
			Vector2 nguiSize = GetAdsRealSizeNgui();
			if(!goMask) {
				// The mask is created only once under UI Root. It is pushed 400 units along
				// negative z and named AdsMask so the Find above reuses it on later calls.
				goMask = NGUITools.AddChild(uiroot, Resources.Load("UI/Base/Prefabs/AdsMask") as GameObject);
				goMask.transform.localPosition -= new Vector3(0, 0, 400);
				goMask.name = "AdsMask";
			}

			UIAnchor uianchor = goMask.GetComponent<UIAnchor>();
			UISprite sp = goMask.GetComponent<UISprite>();
			// Width is fixed at 1536. Height blends 60% of the current height with 40% of the
			// banner's NGUI height, e.g. 100 and 150 give 120.
			sp.SetDimensions(1536, (int)(sp.height * 0.6f + 0.4f * nguiSize.y));
			// Side and pivot follow the last banner position, so the mask grows from the same
			// screen edge as the banner.
			if(pos == AdsPosition.Bottom) {
				uianchor.side = UIAnchor.Side.Bottom;
				sp.pivot = UIWidget.Pivot.Bottom;
			} else {
				uianchor.side =  UIAnchor.Side.Top;
				sp.pivot = UIWidget.Pivot.Top;
			}

			goMask.SetActive(true);
			uianchor.enabled = true;

			Vector2 size = Common.GetAdsRealSize();
			// The offset uses the pixel size. A Top banner gives a negative offset and a Bottom
			// banner a positive one.
			yoffset = - size.y;
			if(pos == AdsPosition.Bottom) {
				yoffset = -yoffset;
			}
		} else {
			if(goMask) {
				//Mask Hide
				UISprite sp = goMask.GetComponent<UISprite>();
				UIAnchor uianchor = goMask.GetComponent<UIAnchor>();
				// With no banner the mask is not deactivated; its height just shrinks to 60% on
				// each call, e.g. 120 to 72.
				sp.SetDimensions(1536, (int)(sp.height * 0.6f));
				uianchor.enabled = true;
			}
		}

		foreach(string path in anchorGoPaths) {
			// Paths missing under UI Root are skipped. Any path that is found must carry a
			// UIAnchor.
			if(trUIRoot.Find(path) == null) continue;
			UIAnchor anchor = trUIRoot.Find(path).GetComponent<UIAnchor>();
			if(anchor.pixelOffset.y != yoffset) {
				// Eases the offset 40% toward the target, e.g. 0 toward 90 gives 36, then 57.6.
				// Re-enabling the anchor makes it apply the new offset.
				anchor.pixelOffset.y = anchor.pixelOffset.y * 0.6f + 0.4f * yoffset;
				anchor.enabled = true;
			}
		}
	}

	/// <summary>
	/// Counts ShowChartBoost calls since the last counter-based show.
	/// </summary>
	private static int s_chartBoostCount = 0;

	public static void ShowChartBoost(bool forceCount = false, bool forceShow = false,
	                                   WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete) {
		ChartBoostAddCounter();
		ChartBoostCheckCounterAndShow(forceCount, forceShow, location);
	}

	public static void ChartBoostAddCounter() {
		s_chartBoostCount++;
	}

	public static void ChartBoostCheckCounterAndShow(bool forceCount = false, bool forceShow = false,
	                                                  WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete) {
		if(WJUtils.IsAdsRemoved() && !forceShow) return;
		// Fires only when the count is exactly 3 or a force flag is set, then resets the count to
		// 0. E.g. the third unforced call shows, and the next two do not. With ads removed and
		// forceShow false, the method returns before this test, but ShowChartBoost has already
		// incremented the count.
		if(s_chartBoostCount == 3 || forceCount || forceShow)
		{
			Debug.Log("show chart boost integration.");
			WJUtils.CallAction_Void(31,string.Empty);
			s_chartBoostCount = 0;
		} else {
			// Between counter-based shows, a ready reward video is played instead.
			if(WJUtils.IsGetFreeRewardVideoReady(true)) {
				WJUtils.PlayGetFreeRewardVideo("Play", true);
			}
		}
	}

	public static String GetProductPriceByIapId(List<object> productInfoList, String iapId)
	{
		// Each entry must be a string-keyed dictionary holding productID and productPrice. The
		// first matching id wins, and an empty list or no match yields "unknown".
		foreach (object productInfo in productInfoList)
		{
			Dictionary<string,object> infoDic = (Dictionary<string,object>)productInfo;
			if((String)infoDic["productID"] == iapId)
			{
				return (String)infoDic["productPrice"];
			}
		}
		return "unknown";
	}

	public static string GetProductPriceByIapId(string iapId) {
		return GetProductPriceByIapId(WJUtils.GetProductInfoList(), iapId);
	}

	public static void PlaySoundEffect3D(GameObject go,string soundKey, bool isloop, float minDis,float maxDis, float volume, float delay,int audioSourceIndex = 0) {
		AudioSource ac = null;
		AudioSource[] acs = go.GetComponents<AudioSource>();
		// With too few sources, one new source is added and used, so the index does not promise
		// that position.
		if(acs.Length <= audioSourceIndex) {
			ac = go.AddComponent<AudioSource>();
			ac.playOnAwake = false;
		} else {
			ac = acs[audioSourceIndex];
		}
		SoundTemplate st;
		// The key is checked after the source is chosen, so a missing key can still leave a newly
		// added AudioSource on the object.
		if(!SoundTemplate.Dic().TryGetValue(soundKey,out st))
		{
			Debug.Log("not found SoundEffect key:"+soundKey);
			return ;
		}

		string[] names = st.Name.Split(':');
		// One colon-separated clip name is picked at random and loaded from Resources/Audio.
		ac.clip = Resources.Load<AudioClip>("Audio/"+names[WJUtils.RandomInt(names.Length)]);
		ac.loop = isloop;
		ac.volume = volume;
		ac.rolloffMode = AudioRolloffMode.Logarithmic;
		ac.minDistance = minDis;
		ac.maxDistance = maxDis;
		ac.PlayDelayed(delay);
	}

	public static void PlaySoundEffect3D(GameObject go, string soundKey, int audioSourceIndex = 0) {
		SoundTemplate st;
		if(!SoundTemplate.Dic().TryGetValue(soundKey,out st)) {
			Debug.Log("not found SoundEffect key:"+soundKey);
			return ;
		}
		// Uses fixed distances of 1 to 500, with the template's loop, volume and delay.
		PlaySoundEffect3D(go, soundKey, st.IsLoop, 1.0f, 500.0f, st.Volume, st.Delay, audioSourceIndex);
	}
	
	public static void StopSoundEffect3D(GameObject go,int audioSourceIndex = -1) {
		AudioSource[] acs = go.GetComponents<AudioSource>();
		// -1 stops every AudioSource on the object, and an index past the end does nothing.
		if(audioSourceIndex == -1) {
			foreach(AudioSource ac in acs) {
				ac.Stop();
			}
		} else if(audioSourceIndex < acs.Length) {
			acs[audioSourceIndex].Stop();
		}
	}

	public static int PlaySoundEffect(string soundKey)
	{
		SoundTemplate st;
		if(!SoundTemplate.Dic().TryGetValue(soundKey,out st))
		{
			Debug.Log("not found SoundEffect key:"+soundKey);
			return -1;
		}
		// Passing the found template lets the full form skip a second lookup.
		return PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume, false, st);
	}

	/// <summary>
	/// Loop and volume come from the key's template entry, as in the one-argument form.
	/// </summary>
	public static int PlaySoundEffect(string soundKey, float delay)
	{
		SoundTemplate st = SoundTemplate.Tem(soundKey);
		return PlaySoundEffect(soundKey, delay, st != null && st.IsLoop);
	}

	public static int PlaySoundEffect(string soundKey, float delay, bool isLoop)
	{
		// A missing key is logged by the full form, which finds no entry either.
		SoundTemplate st = SoundTemplate.Tem(soundKey);
		return PlaySoundEffect(soundKey, delay, isLoop, st == null ? 0 : st.Volume, false, st);
	}

	public static void PlaySoundEffectOneShot(string soundKey)
	{
		SoundTemplate st;
		if(!SoundTemplate.Dic().TryGetValue(soundKey,out st))
		{
			Debug.Log("not found SoundEffect key:"+soundKey);
			return;
		}
		PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume, true, st);
	}

	/// <summary>
	/// Holds only the most recent id per key, so once the same key plays again, the earlier
	/// instance can no longer be reached by key.
	/// </summary>
	private static Dictionary<string,int> s_soundIds = new Dictionary<string, int>();
	public static int PlaySoundEffect(string soundKey, float delay, bool isLoop, float volume, bool bOneShot = false, SoundTemplate st = null)
	{
		int soundId = -1;
		// A supplied template skips the lookup, and the key then only names the id slot.
		if(st == null && !SoundTemplate.Dic().TryGetValue(soundKey, out st))
		{
			Debug.Log("not found SoundEffect key:"+soundKey);
			return -1;
		}
		
		string[] names = st.Name.Split(':');
		if(names.Length == 0)
		{
			return -1;
		}
		
		// The int form of Random.Range excludes the upper bound, so three names give index 0, 1 or
		// 2.
		string name = names[UnityEngine.Random.Range(0,names.Length)];
		// An empty entry, as from adjacent colons, plays nothing.
		if(name == string.Empty)
		{
			return -1;
		}
		
		if(bOneShot)
		{
			// One-shot plays return -1 and are not recorded, so key-based stop, pause and query
			// calls cannot reach them.
			WJSound2D.PlayEffectOneShot("Audio/"+name, volume);
		}
		else
		{
			soundId = WJSound2D.PlayEffect("Audio/"+name, isLoop, volume, delay);
			// Only a successful start replaces the stored id; a failed start keeps the previous
			// one.
			if(soundId != -1)
			{
				if(s_soundIds.ContainsKey(soundKey))
				{
					s_soundIds[soundKey] = soundId;
				}
				else
				{
					s_soundIds.Add(soundKey, soundId);
				}
			}
		}
		return soundId;
	}

	public static void StopSoundEffect(string soundKey)
	{
		// Unknown keys are ignored, as in the other key-based wrappers below.
		if(s_soundIds.ContainsKey(soundKey))
		{
			StopSoundEffect(s_soundIds[soundKey]);
		}
	}

	public static void StopSoundEffect(int soundId) {
		WJSound2D.StopEffect(soundId);
	}

	public static WJSound2D.PlayingEffectInfo FindSound(string soundKey)
	{
		WJSound2D.PlayingEffectInfo ret = null;
		if(s_soundIds.ContainsKey(soundKey))
		{
			ret = FindSound(s_soundIds[soundKey]);
		}
		return ret;
	}
	
	public static WJSound2D.PlayingEffectInfo FindSound(int soundId)
	{
		return WJSound2D.FindEffect(soundId);
	}

	public static bool IsPlaySoundEffect(string soundKey)
	{
		bool bret = false;
		if(s_soundIds.ContainsKey(soundKey))
		{
			bret = IsPlaySoundEffect(s_soundIds[soundKey]);
		}
		return bret;
	}

	public static bool IsPlaySoundEffect(int soundId) {
		return WJSound2D.IsPlaying(soundId);
	}

	public static void PauseEffect(int soundId) {
		WJSound2D.PauseEffect(soundId);
	}
	
	public static void PauseEffect(string soundKey)
	{
		if(s_soundIds.ContainsKey(soundKey))
		{
			PauseEffect(s_soundIds[soundKey]);
		}
	}

	public static void ResumeEffect(int soundId) {
		WJSound2D.ResumeEffect(soundId);
	}
	
	public static void ResumeEffect(string soundKey)
	{
		if(s_soundIds.ContainsKey(soundKey))
		{
			ResumeEffect(s_soundIds[soundKey]);
		}
	}
}
