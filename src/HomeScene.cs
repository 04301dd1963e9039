/*
 * Runs the home page. InitGame wires the store, info and parents buttons, sets GameManager to wait
 * for a guest with zero receptions, starts the music and waits for the homepage Spine animation to
 * finish. On its first completion the animation switches to a looping idle and the Play button
 * appears, leading to the main scene. The store button is hidden once an in-app purchase is
 * recorded. The more-games button is hidden when the store or main scene takes over and restored
 * when the store closes.
 */
using UnityEngine;
using Holoville.HOTween;
using Spine;

public class HomeScene : PBase 
{
    protected GameObject mStore;
    protected SkeletonAnimation mHomepage;
    private static ParentalControl.EventTested eb;

    #region Virtual Functions
    protected override void SuperAwake()
    {
        base.SuperAwake();



    }

    protected override void SuperStart()
    {
        base.SuperStart();
     
    }

    protected override void InitGame()
    {
        base.InitGame();

        InitButton();

        Singleton<GameManager>.Instance.MainSceneState = GameState.WaitGuest;
        Singleton<GameManager>.Instance.ReceptionTimes = 0;

        // Store.OnHide is static, so SuperDestroy removes the handler again to keep a destroyed
        // page from being called.
        Store.OnHide  += OnStoreHide;

        WJSound2D.PlayBackgroundMusic("Audio/" + SoundTemplate.Tem("Home:001_01").Name, 1);
        Common.PlaySoundEffect("Home:002");
        mHomepage = GameObject.Find("homepage").GetComponent<SkeletonAnimation>();
        mHomepage.state.Complete += OnSkeletonAnimationCompleted;
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
        Store.OnHide -= OnStoreHide;
    }

    /// <summary>
    /// Left empty with no base call, so the base class's version does not run for this page.
    /// </summary>
    protected override void AutoInitLeftTopButton()
    {
    }

    protected void InitButton()
    {
        GameObject.Find("store").GetComponent<DragObject>().OnClick += OnClickStore;
        GameObject.Find("info").GetComponent<DragObject>().OnClick += OnClickInfo;
        GameObject.Find("forparents").GetComponent<DragObject>().OnClick += OnClickForparents;

        this.PopupButton("forparents", 0.6f);
        this.PopupButton("info", 0.9f);

        mStore = GameObject.Find("store");

        if (Common.IsInAppPurchased())
        {
            mStore.SetActive(false);
        }
        else
        {
            this.PopupButton("store", 1.2f);
        }

        WJUtils.ShowMoreGameButton(-1, -1, 64, 64, "YOUR_APP_ID", "market://search?q=lorvaria&c=apps");
    }
    #endregion

    #region Functions of protected
    /// <summary>
    /// The collider stays off until the pop-in ends so the button cannot be tapped mid-animation;
    /// the 0.6, 0.9 and 1.2 s delays bring the buttons in one after another.
    /// </summary>
    protected void PopupButton(string name, float delay)
    {
        GameObject go = GameObject.Find(name);
        go.collider.enabled = false;
        go.transform.localScale = Vector3.zero;
        TweenParms tp = new TweenParms();
        tp.Delay(delay);
        tp.Ease(EaseType.EaseOutBack);
        tp.Prop("localScale", Vector3.one);
        tp.OnComplete(delegate() { go.collider.enabled = true; });
        HOTween.To(go.transform, 0.3f, tp);
    }

    protected void ShowPlayButton(float delay)
    {
        UISprite btn = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "Play").GetComponent<UISprite>();
        btn.gameObject.SetActive(true);
        // The delegate binds by method name, so OnClickPlay must keep that name.
        btn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickPlay"));
    }

    protected void GotoMainScene()
    {
        WJUtils.ShowChartboostOnPlayButton(true);
        GotoScene(PageNumber.Main.ToString());
        WJUtils.HideMoreGameButton();
    }
    #endregion

    #region Deletage of Event
    protected void OnSkeletonAnimationCompleted(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Unsubscribing first makes this run only on the intro's first completion; the idle loop
        // that follows would otherwise raise it again.
        mHomepage.state.Complete -= OnSkeletonAnimationCompleted;
        mHomepage.loop = true;
        mHomepage.AnimationName = "aniIdle";
        ShowPlayButton(0);
    }

    protected bool OnClickInfo(DragObject sender)
    {
        InfoDialog.ShowDialog();
        return false;
    }

    protected bool OnClickStore(DragObject sender)
    {
        WJUtils.HideMoreGameButton();
        Store.ShowDialog(false);
        return false;
    }

    protected void OnClickPlay()
    {
        GotoMainScene();
    }

    protected bool OnClickForparents(DragObject sender)
    {

        // The parents' page opens only when the parental check reports a pass.
        ParentalControl.Popup(delegate(bool IsPassed)
        {
            if (IsPassed)
            {
                WJUtils.ShowForParentDialog("YOUR_APP_ID", "http://torvilor.example/for_parents.html");
            }
        });

        return false;
    }

    protected void OnStoreHide()
    {
        WJUtils.ShowMoreGameButton(-1, -1, 64, 64, "YOUR_APP_ID", "market://search?q=lorvaria&c=apps");
    }

    #endregion

    #region Override Functions

    protected override PageNumber GetPageNum()
    {
        return PageNumber.Home;
    }

    #endregion

    protected override void OnNotityPurchased()
    {
        base.OnNotityPurchased();
        if (Common.IsInAppPurchased())
        {
            mStore.SetActive(false);
        }
    }

   
}
