/*
 * Adds behavior around the shared LBPopupMenu. An oversized mask behind the menu buttons dims the
 * scene while the menu is open and closes the menu when touched. Start hooks the store purchase
 * event and the menu's open and close events, then removes the store button once the full purchase
 * is owned and the more-games button when that feature is off. Button clicks are routed by name,
 * and outside code reacts through the public events.
 */
using Holoville.HOTween;
using UnityEngine;

public class PopupMenu : MonoBehaviour
{
	public delegate void EventParamNull ();

	public event EventParamNull OnClickGoHome;
	public event EventParamNull OnClickTakePhoto;
	public event EventParamNull OnPurchased;
	public event EventParamNull OnMenuOpen;
	public event EventParamNull OnMenuClose;

	protected DragObject mMask;

	void Start()
	{
		Store.OnStorePurchasedCallback += OnStoreCallback;
		LBPopupMenu.Current.OnCloseMenu += OnClosePopupMenu;
		LBPopupMenu.Current.OnOpenMenu += OnOpenPopupMenu;
		CreateMaskSprite();
		if(Common.IsInAppPurchased() == true)
        {
			LBPopupMenu.Current.RemoveButton("but_store");
		}
        if (WJUtils.IsMoreGameEnabled() == false)
        {
			LBPopupMenu.Current.RemoveButton("but_mgame");
        }
	}
	
	void OnDestroy()
	{
		Store.OnStorePurchasedCallback -= OnStoreCallback;
	}

	#region
	protected void CreateMaskSprite(){
		// The mask sits 50 depth units below the menu buttons so they stay clickable above it, and
		// the 2999 scale stretches it far past the menu. It starts fully transparent, inactive and
		// disabled until OnOpenPopupMenu turns it on.
		UISprite mask = NGUITools.AddSprite(this.gameObject,LBPopupMenu.Current.ButtonAtlas,"none");
		mask.depth = LBPopupMenu.Current.ButtonDepth - 50;
		mask.color = new Color(0,0,0,0);
		this.mMask = mask.gameObject.AddComponent<DragObject>();
		this.mMask.NoTouchEffect = true;
		this.mMask.CanDragMove = false;
		this.mMask.TouchIncreaseZorder = 0;
		this.mMask.transform.localScale = new Vector3(2999,2999,1);
		this.mMask.gameObject.SetActive(false);
		this.mMask.enabled = false;
		this.mMask.OnTouchBegin += OnTouchMaskSprite;
		this.mMask.name = "Mask";
	}
	
	/// <summary>
	/// A touch on the active mask closes the menu and drops the mask's event focus.
	/// </summary>
	protected bool OnTouchMaskSprite(DragObject sender){
		LBPopupMenu.Current.CloseMenu(true);
		this.mMask.RemoveEventFocus();
		return true;
	}

	protected void OnOpenPopupMenu()
	{
		this.mMask.enabled = true;
		this.mMask.gameObject.SetActive(true);
		UISprite mask = this.mMask.GetComponent<UISprite>();
		// Killing any tween still on the sprite means only this fade, to 0.3 alpha over 0.3
		// seconds, drives its color.
		HOTween.Kill(mask);
		TweenParms parms = new TweenParms();
		parms.Prop("color", new Color(0f,0f,0f,0.3f));
		HOTween.To(mask,0.3f,parms);
		if(OnMenuOpen != null) OnMenuOpen();
	}

	protected void OnClosePopupMenu(){
		UISprite mask = this.mMask.GetComponent<UISprite>();
		HOTween.Kill(mask);
		TweenParms parms = new TweenParms();
		parms.Prop("color",new Color(0f,0f,0f,0f));
		// The mask stays active and keeps catching touches until the fade to transparent ends.
		// Only then is it disabled and hidden.
		parms.OnComplete(delegate {
			this.mMask.enabled = false;
			this.mMask.gameObject.SetActive(false);
		});
		HOTween.To(mask,0.3f,parms);
		if(OnMenuClose != null) OnMenuClose();
	}

	protected void OnStoreCallback()
	{
		// OnPurchased fires on every store purchase callback, but the store button is removed only
		// once the full purchase is owned.
		if(OnPurchased != null) OnPurchased();
        if (Common.IsInAppPurchased() == true)
        {
            LBPopupMenu.Current.RemoveButton("but_store");
        }
	}
	
	public void OnPopupMenuClick(LBPopupMenu popupMenu)
	{
		// The clicked button is identified by name through UIButton.current, so renaming a button
		// breaks its branch here. Names that match no branch do nothing.
		string buttonName = UIButton.current.name;
		if(buttonName == "but_pic"){
			LBPopupMenu.Current.CloseMenu(false);
			if(this.OnClickTakePhoto != null) this.OnClickTakePhoto();
		}else if(buttonName == "but_home"){
			Common.PlaySoundEffect("Common:button");
			if(this.OnClickGoHome != null)	this.OnClickGoHome();
		}
		else if(buttonName == "but_store")
		{
			Store.ShowDialog(false, false);
            LBPopupMenu.Current.CloseMenu(false);
		}
		else if(buttonName == "but_meue")
		{
			Common.PlaySoundEffect("Common:button");
		}
		else if(buttonName == "but_mgame")
		{
			WJUtils.ShowMoreGameDialog("YOUR_MORE_GAMES_APP_ID",
			                           "market://search?q=libiitech&c=apps");
		}
		else if(buttonName == "but_info")
		{
			InfoDialog.ShowDialog();
		}
		else if(buttonName == "but_app")
		{
			InfoDialog.ShowDialog();
        }   
        else if (buttonName == "but_gamecenter")
        {
            Common.PlaySoundEffect("Common:button");
            WJUtils.GameCenterShowLeaderBoard();
        }
	}
	#endregion
}
