/*
 * Handles the snapshot panel's buttons by name. Share and email go through a parental check and
 * act only when it passes, while saving to the album and closing act at once.
 */
using UnityEngine;

public class Snapshot : MonoBehaviour 
{
	public delegate void EventClose();
	public event EventClose OnClickClose;

	void OnSnapshotButtonClick()
	{
		string buttonName = UIButton.current.name;
		if(buttonName == "ButtonShare")
		{
			// SaveLastScreenshot runs inside the callback, so nothing is saved or shared when the
			// check fails.
			ParentalControl.Popup(delegate(bool IsPassed) {
				if(IsPassed){
					Common.PlaySoundEffect("Common:button");
					WJUtils.SharePhoto(WJUtils.SaveLastScreenshot(false),
					                   string.Empty,
					                   "YOUR_FACEBOOK_APP_ID");
				}
			});
		}
		else if(buttonName == "ButtonEmail")
		{
			ParentalControl.Popup(delegate(bool IsPassed) {
				if(IsPassed){
					Common.PlaySoundEffect("Common:button");
					WJUtils.SendEMail("|甜蜜厨房!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!" +
					                  "\n\n 这是下载地址: market://details?id=com.torvilor.dessertshop|" +
					                  WJUtils.SaveLastScreenshot(false));
				}
			});
		}
		else if(buttonName == "ButtonPhotos")
		{
			Common.PlaySoundEffect("Common:button");
			WJUtils.SaveLastScreenshotToSystemAlbum("DessertShop");
		}
		else if(buttonName == "ButtonClose")
		{
			Common.PlaySoundEffect("Common:close");
			// Closing only raises OnClickClose; this class does not hide or destroy itself.
			if(OnClickClose != null) OnClickClose();
		}
	}
}
