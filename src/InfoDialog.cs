/*
 * Instantiates the info popup under UI Root and dispatches its buttons by name. Closing just hides
 * it, and every other button first plays a button sound. The link and email actions run only if
 * ParentalControl passes.
 */
using UnityEngine;

public class InfoDialog: PopupBoxBase { 

	public static void ShowDialog()
	{
		GameObject root = GameObject.Find("UI Root");
		root = NGUITools.AddChild(root, Resources.Load("UI/Base/Prefabs/InfoDialog") as GameObject);

		root.GetComponent<InfoDialog>().Show();
	}
	
	public void OnButtonClick()
	{
		string name = UIButton.current.name;

		if(name == "ButtonClose")
		{
			Hide();
		}
		else
		{
			Common.PlaySoundEffect("Common:button");

			if(name == "ButtonFacebook")
			{
				ParentalControl.Popup((bool IsPassed) => {
					if(IsPassed) {
						WJUtils.OpenURL("http://studio.example/t+wxhp");
					}
				});
			}
			else if(name == "ButtonEmail")
			{
				ParentalControl.Popup((bool IsPassed) => {
					if(IsPassed) {
						// The app's version name is appended to the feedback string.
						WJUtils.SendEMail("contact@studio.example|关于 甜蜜厨房 的反馈!(Android) V" + WJUtils.GetThisAppVerName());
					}
				});
			} 
			else if(name == "ButtonConvert") {
				// The handler marks GetAll owned, notifies the store, disables this button and
				// then clears itself, so it runs for one success only.
				WJUtils.OnHuaWeiGiftCodeSuccessed = () => {
					WJUtils.SetInAppPurchased(StoreTemplate.Tem("GetAll").IapId,true);
					Store.NotifyPurchasedCallback();
					WJUtils.FindComponent<UIButton>(gameObject,"ButtonConvert").isEnabled = false;
					WJUtils.OnHuaWeiGiftCodeSuccessed = null;
				};
				WJUtils.OpenHuaWeiGiftCode();
			}
			else if(name == "ButtonRate")
			{
				WJUtils.PromptForRating(Common.RATE_TITLE,Common.RATE_MESSAGE,Common.RATE_URL,Common.RATE_NEW_VERSION_RATE_AGAIN);
			}
		}
	}
}
