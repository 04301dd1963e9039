// Stand-in for the vendor SDK (WJUtils): the platform services (ads, store, rating, sharing, analytics...), which
// are not here; each call is logged and keeps the state it reports. Billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public static partial class WJUtils
{
	// ---- Start and setup ----

	public static void Start(string packageName, string appKey)
	{
		Debug.Log("WJUtils.Start(" + packageName + ", " + appKey + ")");
	}

	public static void SetIapDisabled(bool disabled)
	{
		Debug.Log("WJUtils.SetIapDisabled(" + disabled + ")");
	}

	public static void SyncHuaWeiStorePlist()
	{
		Debug.Log("WJUtils.SyncHuaWeiStorePlist()");
	}

	// ---- Native actions (31 is the interstitial) ----

	private static readonly List<int> s_calledActions = new List<int>();

	/// <summary>The action numbers passed to CallAction_Void, in call order.</summary>
	public static readonly ReadOnlyCollection<int> CalledActions = s_calledActions.AsReadOnly();

	public static void CallAction_Void(int action, string param)
	{
		Debug.Log("WJUtils.CallAction_Void(" + action + ", " + param + ")");
		s_calledActions.Add(action);
	}

	// ---- Banner ads and interstitials: no ad is ever really shown ----

	private static bool s_adsVisible;

	public static void ShowAds(string adsId, char adsType, int x, int y)
	{
		Debug.Log("WJUtils.ShowAds(" + adsId + ", " + adsType + ", " + x + ", " + y + ")");
		s_adsVisible = true;
	}

	public static void HideAds()
	{
		Debug.Log("WJUtils.HideAds()");
		s_adsVisible = false;
	}

	public static bool IsAdsVisible()
	{
		return s_adsVisible;
	}

	public static bool IsAdsReallyVisible()
	{
		return false;
	}

	public static Vector2 GetAdsRealSize(char adsType)
	{
		return Vector2.zero;
	}

	public static void PrepareAdsFullScreen(string adsId)
	{
		Debug.Log("WJUtils.PrepareAdsFullScreen(" + adsId + ")");
	}

	public static void ChartboostParentControlPass(bool isPass)
	{
		Debug.Log("WJUtils.ChartboostParentControlPass(" + isPass + ")");
	}

	public static void ShowChartboostOnPlayButton(bool show)
	{
		Debug.Log("WJUtils.ShowChartboostOnPlayButton(" + show + ")");
	}

	public static void ShowForParentDialog(string appId, string url)
	{
		Debug.Log("WJUtils.ShowForParentDialog(" + appId + ", " + url + ")");
	}

	// ---- Reward videos: never ready, so the close event is never raised ----

#pragma warning disable 0067
	public static event GetFreeRewardVideoCloseDelegate OnGetFreeRewardVideoClose;
#pragma warning restore 0067

	public static bool IsGetFreeRewardVideoReady(bool b)
	{
		return false;
	}

	public static void PlayGetFreeRewardVideo(string key, bool b)
	{
		Debug.Log("WJUtils.PlayGetFreeRewardVideo(" + key + ", " + b + ")");
	}

	public static bool IsGetFreeUnlocked(string key)
	{
		return false;
	}

	// ---- More games ----

	public static void ShowMoreGameButton(int x, int y, int w, int h, string appId, string defaultUrl, char c = '1', bool b = false)
	{
		Debug.Log("WJUtils.ShowMoreGameButton(" + x + ", " + y + ", " + w + ", " + h + ", " + appId + ")");
	}

	public static void HideMoreGameButton()
	{
		Debug.Log("WJUtils.HideMoreGameButton()");
	}

	public static void ShowMoreGameDialog(string appId, string defaultUrl)
	{
		Debug.Log("WJUtils.ShowMoreGameDialog(" + appId + ")");
	}

	public static void UpdateMoreGameData(string appId)
	{
		Debug.Log("WJUtils.UpdateMoreGameData(" + appId + ")");
	}

	public static void MoreGameDialogClickContinue()
	{
		Debug.Log("WJUtils.MoreGameDialogClickContinue()");
	}

	public static bool IsMoreGameEnabled()
	{
		return false;
	}

	// ---- Rating, e-mail, URLs, leaderboards, analytics ----

	public static void CheckRatingOnStartup(string title, string message, string url, bool rateAgainOnNewVersion)
	{
		Debug.Log("WJUtils.CheckRatingOnStartup(" + title + ")");
	}

	public static void PromptForRating(string title, string message, string url, bool rateAgainOnNewVersion)
	{
		Debug.Log("WJUtils.PromptForRating(" + title + ")");
	}

	public static void RateDoRating(string url)
	{
		Debug.Log("WJUtils.RateDoRating(" + url + ")");
	}

	public static void SendEMail(string content)
	{
		Debug.Log("WJUtils.SendEMail(" + content + ")");
	}

	public static void OpenURL(string url)
	{
		Debug.Log("WJUtils.OpenURL(" + url + ")");
	}

	public static void GameCenterShowLeaderBoard()
	{
		Debug.Log("WJUtils.GameCenterShowLeaderBoard()");
	}

	public static void UmengEvent(string eventId)
	{
		Debug.Log("WJUtils.UmengEvent(" + eventId + ")");
	}

	// ---- Gift codes: the stand-in never reports a success ----

	public static Action OnHuaWeiGiftCodeSuccessed;

	public static void OpenHuaWeiGiftCode()
	{
		Debug.Log("WJUtils.OpenHuaWeiGiftCode()");
	}

	// ---- Screenshots, album, sharing ----

	public static Texture2D CaptureScreen(Camera camera)
	{
		Debug.Log("WJUtils.CaptureScreen()");
		return new Texture2D(Screen.width, Screen.height);
	}

	/// <summary>Shows the watermark object, then reports completion at once.</summary>
	public static void AppendWatermarkTemplate(GameObject watermark, Action onCompleted)
	{
		Debug.Log("WJUtils.AppendWatermarkTemplate()");
		if (watermark != null) watermark.SetActive(true);
		if (onCompleted != null) onCompleted();
	}

	/// <summary>No file is written, so the path is empty.</summary>
	public static string SaveLastScreenshot(bool toAlbum)
	{
		Debug.Log("WJUtils.SaveLastScreenshot(" + toAlbum + ")");
		return string.Empty;
	}

	public static void SaveLastScreenshotToSystemAlbum(string albumName)
	{
		Debug.Log("WJUtils.SaveLastScreenshotToSystemAlbum(" + albumName + ")");
	}

	public static void ReleaseLastScreenshot()
	{
		Debug.Log("WJUtils.ReleaseLastScreenshot()");
	}

	public static void SharePhoto(string imagePath, string text, string facebookAppId)
	{
		Debug.Log("WJUtils.SharePhoto(" + imagePath + ", " + text + ")");
	}

	// ---- Billing: answers unpaid. Only a test's own SetInAppPurchased call marks a product; nothing is persisted. ----

	private static readonly HashSet<string> s_purchased = new HashSet<string>();

	public static void SetInAppPurchased(string iapId, bool purchased)
	{
		Debug.Log("WJUtils.SetInAppPurchased(" + iapId + ", " + purchased + ")");
		if (purchased) s_purchased.Add(iapId);
		else s_purchased.Remove(iapId);
	}

	/// <summary>True if any of the ids is purchased.</summary>
	public static bool IsInAppPurchased(params string[] iapIds)
	{
		foreach (string id in iapIds)
		{
			if (s_purchased.Contains(id)) return true;
		}
		return false;
	}

	/// <summary>The purchase never completes: the callback is never called.</summary>
	public static void InAppPurchase(int tag, string iapId, IapCallback callback)
	{
		Debug.Log("WJUtils.InAppPurchase(" + tag + ", " + iapId + ")");
	}

	/// <summary>
	/// Restores nothing: the callback gets an empty value (a restore counts only for "R").
	/// </summary>
	public static void InAppRestore(int tag, IapCallback callback)
	{
		Debug.Log("WJUtils.InAppRestore(" + tag + ")");
		if (callback != null) callback(tag, string.Empty);
	}

	/// <summary>No product information is available.</summary>
	public static List<object> GetProductInfoList()
	{
		return new List<object>();
	}

	public static bool IsAdsRemoved()
	{
		return false;
	}
}
