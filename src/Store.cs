/*
 * Runs the in-app purchase panel in two layouts. The full store has get-all, dessert, ingredients,
 * no-ads and restore buttons, while the mini store shows get-all plus either dessert or
 * ingredients. SuperStart caches the widgets in Init, hides banner ads while the panel is up,
 * shows it, and fills prices and purchased states through Refresh. Each purchase button runs a
 * parental check and then starts a purchase that reports to OnIapCallback. That callback plays a
 * sound, refreshes, raises the static purchase event and closes the panel shortly after. Closing
 * raises OnHide and destroys the panel.
 */
using UnityEngine;

public class Store : PopupBoxBase 
{
    /// <summary>
    /// These tags let OnIapCallback tell a restore result from a purchase result, since both report
    /// to the same callback.
    /// </summary>
    protected const int RESTORE_TAG = 9001;
    protected const int PURCHASED_TAG = 9002;

	public delegate void EventStore();
	
	public static event EventStore OnHide;
	/// <summary>
	/// This event is static so listeners such as PopupMenu hear purchases from whichever store
	/// instance is open. NotifyPurchasedCallback lets other code raise it too.
	/// </summary>
	public static event EventStore OnStorePurchasedCallback;

	public static bool IsShowed = false;
	
	public bool IsMiniStore = false;
	public bool IsDessertStore = false;
	
	/// <summary>
	/// Records whether banner ads were showing when the panel opened. It decides whether ads are
	/// hidden while the panel is open and shown again after it hides.
	/// </summary>
	protected bool mIsAdsVisible = false;
	protected UIButton mBtnGetAll;
	protected UIButton mBtnNoAds;
	protected UIButton mBtnDessert;
	protected UIButton mBtnIngredients;
	protected UIButton mBtnRestore;
	protected UIButton mBtnClose;
	protected UILabel mLabGetAll;
	protected UILabel mLabNoAds;
	protected UILabel mLabDessert;
	protected UILabel mLabIngredients;
	protected UISprite mGetAllPurchased;
	protected UISprite mNoAdsPurchased;
	protected UISprite mDessertPurchased;
	protected UISprite mIngredientsPurchased;
	/// <summary>
	/// The purchase handlers set this just before a purchase starts, and OnIapCallback reads it to
	/// pick a sound. An empty value means no sound.
	/// </summary>
	protected string mCurIapKey = string.Empty;
	
	public static void ShowDialog(bool isMini = false, bool isDessert = false)
	{
		MessageBoxDialog.ShowMessage("请连接网络后免费解锁！", null, 0f);
	}

	public static void NotifyPurchasedCallback()
    {
		if(OnStorePurchasedCallback != null)OnStorePurchasedCallback();
	}
	
	protected override void SuperStart()
	{
		base.SuperStart();
		// Init must run before Refresh, because Refresh writes to the labels and buttons that Init
		// looks up.
		this.Init();
		this.mIsAdsVisible = WJUtils.IsAdsVisible();
		if(this.mIsAdsVisible == true)WJUtils.HideAds();
		this.Show(0.1f, null);
        this.Refresh();
        this.mCurIapKey = string.Empty;
	}

	protected override void OnShowedOver()
	{
		base.OnShowedOver();
		// Ads are hidden again once the show animation ends, using the state saved in SuperStart.
		if (this.mIsAdsVisible == true)
			WJUtils.HideAds();
        this.Refresh();
	}
	
	protected override void OnHidedOver()
	{
		base.OnHidedOver();
		// Ads come back only if they were showing when the store opened.
		if (this.mIsAdsVisible == true)
			Common.ShowAdsLastPos();
	}
	
	void OnDestroy()
	{
		IsShowed = false;
	}
	
	#region
	protected void OnClickGetAll()
	{
		ParentalControl.Popup(delegate(bool IsPassed) {
			if(IsPassed){
                this.mCurIapKey = "GetAll";
                WJUtils.InAppPurchase(PURCHASED_TAG,
                                      StoreTemplate.Tem("GetAll").IapId,
                                      this.OnIapCallback);
			}
		});

	}
	
	protected void OnClickDessert()
	{
		ParentalControl.Popup(delegate(bool IsPassed) {
			if(IsPassed){
                this.mCurIapKey = "AllDessert";
                WJUtils.InAppPurchase(PURCHASED_TAG,
                                      StoreTemplate.Tem("AllDessert").IapId,
                                      this.OnIapCallback);
			}
		});
	}
	
	protected void OnClickIngredients()
	{
		ParentalControl.Popup(delegate(bool IsPassed) {
			if(IsPassed){
                this.mCurIapKey = "AllIngredients";
                WJUtils.InAppPurchase(PURCHASED_TAG,
                                      StoreTemplate.Tem("AllIngredients").IapId,
                                      this.OnIapCallback);
			}
		});
	}
	
	protected void OnClickNoAds()
	{
		ParentalControl.Popup(delegate(bool IsPassed) {
			if(IsPassed){
                // No-ads and restore clear the key, so a key left over from an earlier purchase
                // attempt cannot pick a sound for them.
                this.mCurIapKey = string.Empty;
				WJUtils.InAppPurchase(PURCHASED_TAG,
                                      StoreTemplate.Tem("NoAds").IapId,
                                      this.OnIapCallback);
			}
		});
	}
	
	protected void OnClickRestore()
	{
		ParentalControl.Popup(delegate(bool IsPassed) {
			if(IsPassed){
                this.mCurIapKey = string.Empty;
                WJUtils.InAppRestore(RESTORE_TAG, this.OnIapCallback);
			}
		});
	}
	
	protected void OnClickClose()
	{
		// Cancelling first drops the automatic close that OnIapCallback schedules, so a manual
		// close followed by the timer does not run Hide twice.
		this.CancelInvoke("OnClickClose");
		this.Hide(() => {
            if(OnHide != null) Store.OnHide();
            // The object is destroyed 0.3 seconds after the hide completes, and OnDestroy then
            // clears IsShowed.
            Object.Destroy(this.gameObject,0.3f);
        }, false);
	}

    private void OnIapCallback(int callbackTag, string callbackValue)
    {
        // Any purchase-tag callback counts as success whatever its value, while a restore counts
        // only when its value is "R". Other restore values are ignored, with no refresh or close.
        // For example, a restore with "R" and an empty key plays no sound but still refreshes,
        // raises the event and closes.
        if (callbackTag == PURCHASED_TAG ||
           (callbackTag == RESTORE_TAG && callbackValue == "R"))
        {
            if (this.mCurIapKey == "GetAll")
            {
                Common.PlaySoundEffect("Common:012");
            }
            else if (this.mCurIapKey == "AllDessert")
            {
                Common.PlaySoundEffect("Common:011");
            }
            else if (this.mCurIapKey == "AllIngredients")
            {
                Common.PlaySoundEffect("Common:010");
            }
            this.Refresh();
            if (OnStorePurchasedCallback != null)
            {
                Store.OnStorePurchasedCallback();
            }
            // Cancelling before scheduling keeps at most one pending close. Two quick callbacks
            // therefore close the panel once, 0.6 seconds after the last one.
            this.CancelInvoke("OnClickClose");
            this.Invoke("OnClickClose", 0.6f);
        }
    }
	#endregion

	#region
	protected void Init()
	{
		this.transform.localPosition = new Vector3(0,0,-400);
		if(this.IsMiniStore == false)
		{
			this.mBtnRestore    = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject,"restore").GetComponent<UIButton>();
			this.mBtnClose      = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "close").GetComponent<UIButton>();
			this.mBtnDessert    = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "Dessert").GetComponent<UIButton>();
			this.mBtnGetAll     = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "GetAll").GetComponent<UIButton>();
			this.mBtnIngredients= WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "Ingredients").GetComponent<UIButton>();
			this.mBtnNoAds      = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "NoAds").GetComponent<UIButton>();
			this.mLabDessert    = WJUtils.FindGameObjectByNameInAllChildren(
				mBtnDessert.gameObject, "price").GetComponent<UILabel>();
			this.mLabGetAll     = WJUtils.FindGameObjectByNameInAllChildren(
				mBtnGetAll.gameObject, "price").GetComponent<UILabel>();
			this.mLabIngredients= WJUtils.FindGameObjectByNameInAllChildren(
				mBtnIngredients.gameObject, "price").GetComponent<UILabel>();
			this.mLabNoAds      = WJUtils.FindGameObjectByNameInAllChildren(
				mBtnNoAds.gameObject, "price").GetComponent<UILabel>();
			this.mNoAdsPurchased =WJUtils.FindGameObjectByNameInAllChildren(
				mBtnNoAds.gameObject, "Purchased").GetComponent<UISprite>();
			this.mGetAllPurchased =WJUtils.FindGameObjectByNameInAllChildren(
				mBtnGetAll.gameObject, "Purchased").GetComponent<UISprite>();
			this.mIngredientsPurchased =WJUtils.FindGameObjectByNameInAllChildren(
				mBtnIngredients.gameObject, "Purchased").GetComponent<UISprite>();
			this.mDessertPurchased =WJUtils.FindGameObjectByNameInAllChildren(
				mBtnDessert.gameObject, "Purchased").GetComponent<UISprite>();
			this.mBtnClose.onClick.Add(
				new EventDelegate(this.OnClickClose));
			this.mBtnRestore.onClick.Add(
				new EventDelegate(this.OnClickRestore));
			this.mBtnDessert.onClick.Add(
				new EventDelegate(this.OnClickDessert));
			this.mBtnGetAll.onClick.Add(
				new EventDelegate(this.OnClickGetAll));
			this.mBtnNoAds.onClick.Add(
				new EventDelegate(this.OnClickNoAds));
			this.mBtnIngredients.onClick.Add(
				new EventDelegate(this.OnClickIngredients));
			// The restore button is wired up but starts hidden.
			mBtnRestore.gameObject.SetActive(false);
		}
		else
		{
			// The mini layout never looks up the no-ads button, the restore button or the no-ads
			// label and badge, so those fields stay null. Refresh must keep its IsMiniStore checks
			// around them.
			this.mBtnGetAll     = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "GetAll").GetComponent<UIButton>();
			this.mBtnClose      = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "close").GetComponent<UIButton>();
			this.mBtnDessert    = WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "Dessert").GetComponent<UIButton>();
			this.mBtnIngredients= WJUtils.FindGameObjectByNameInAllChildren(
				this.gameObject, "Ingredients").GetComponent<UIButton>();
			this.mLabDessert    = WJUtils.FindGameObjectByNameInAllChildren(
				mBtnDessert.gameObject, "price").GetComponent<UILabel>();
			this.mLabGetAll     = WJUtils.FindGameObjectByNameInAllChildren(
				mBtnGetAll.gameObject, "price").GetComponent<UILabel>();
			this.mLabIngredients= WJUtils.FindGameObjectByNameInAllChildren(
				mBtnIngredients.gameObject, "price").GetComponent<UILabel>();
			this.mGetAllPurchased =WJUtils.FindGameObjectByNameInAllChildren(
				mBtnGetAll.gameObject, "Purchased").GetComponent<UISprite>();
			this.mIngredientsPurchased =WJUtils.FindGameObjectByNameInAllChildren(
				mBtnIngredients.gameObject, "Purchased").GetComponent<UISprite>();
			this.mDessertPurchased =WJUtils.FindGameObjectByNameInAllChildren(
				mBtnDessert.gameObject, "Purchased").GetComponent<UISprite>();
			this.mBtnClose.onClick.Add(
				new EventDelegate(this.OnClickClose));
			this.mBtnDessert.onClick.Add(
				new EventDelegate(this.OnClickDessert));
			this.mBtnGetAll.onClick.Add(
				new EventDelegate(this.OnClickGetAll));
			this.mBtnIngredients.onClick.Add(
				new EventDelegate(this.OnClickIngredients));
			// Only one of dessert or ingredients stays visible. A dessert store hides ingredients,
			// and any other mini store hides dessert.
			if(IsDessertStore == true){
				mBtnIngredients.gameObject.SetActive(false);
			}else{
				mBtnDessert.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Prices are re-read on every call. Each button is disabled and its Purchased badge shown once
	/// Common reports the item owned, and owning the full purchase also disables restore.
	/// </summary>
	protected void Refresh()
	{
		this.mLabDessert.text = Common.GetIapDessertPrice();
		this.mLabGetAll.text  = Common.GetIapGetAllPrice();
		this.mLabIngredients.text  = Common.GetIapIngredientsPrice();
		if(this.IsMiniStore == false)
		{
			this.mLabNoAds.text  = Common.GetIapNoAdsPrice();
		}
		this.mBtnGetAll.isEnabled = !Common.IsInAppPurchased();
		this.mBtnDessert.isEnabled = !Common.IsInAppDessertPurchased();
		this.mBtnIngredients.isEnabled = !Common.IsInAppIngredientsPurchased();
		if(this.IsMiniStore == false)
		{
			this.mBtnNoAds.isEnabled = !Common.IsAdsRemoved();
			this.mBtnRestore.isEnabled = !Common.IsInAppPurchased();
		}
		if(this.IsMiniStore == false){
			this.mNoAdsPurchased.gameObject.SetActive(
				Common.IsAdsRemoved());
		}
		mDessertPurchased.gameObject.SetActive(
			Common.IsInAppDessertPurchased());
		mIngredientsPurchased.gameObject.SetActive(
			Common.IsInAppIngredientsPurchased());
		mGetAllPurchased.gameObject.SetActive(
			Common.IsInAppPurchased());
	}
	#endregion
}
