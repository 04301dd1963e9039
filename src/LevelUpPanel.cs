/*
 * Popup showing the chef's rank track of four level icons with heart counts, the current level's
 * name and a chef model. When opened for a level-up, OnBeginShow empties the icons about to
 * animate and OnShowedOver fills the finished level, attaches the frame animation to it, refills
 * the current level and plays the chef's celebration; otherwise the chef just idles. mCanClose
 * stays false until that celebration ends, and only then does a touch on the mask hide the panel
 * and call OnHideOver.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelUpPanel : PopupBoxBase
{
  protected int mLevel = 1;
  protected bool mCanClose;
  protected UILabel mNameLab;
  protected UISprite mForbid;
  protected SkeletonAnimation mXin;
  protected SkeletonAnimation mZhi;
  protected SkeletonAnimation mKuang;



  private const int s_maxLevelIconNum = 4;
  protected UISprite[] mLevelIcons;//等级框

  protected Entity mChef;             //厨师
  protected ParticleEmitter mLHandEffect;       //厨师左手特效
  protected ParticleEmitter mRHandEffect;       //厨师右手特效
  protected GameObject mLHandLine;              //厨师左手延长线
  protected GameObject mRHandLine;              //厨师右手延长线
  protected Entity mGoldCup;


  public bool IsLevelUp;
  public event PopupBoxBase.EventPopupBoxBase OnHideOver;

  /// <summary>
  /// Creates the panel under Screen_Center, adds this component and shows it; isLevelup picks the
  /// animated path and onHideOver runs when the mask closes the panel.
  /// </summary>
  public static LevelUpPanel Popup(bool isLevelup, PopupBoxBase.EventPopupBoxBase onHideOver)
	{
    GameObject parent = GameObject.Find("UI Root/Screen_Center");
    GameObject go = WJUtils.InstantiatePrefab("UI/Base/Prefabs/LevelUpPanel", parent, true);
    
    LevelUpPanel panel = go.AddComponent<LevelUpPanel>();
    panel.IsLevelUp = isLevelup;
    panel.OnHideOver += onHideOver;
    
    panel.Show(0, null);
    return panel;
	}

  protected override void SuperAwake()
  {
    base.SuperAwake();

    mXin = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "xin").GetComponent<SkeletonAnimation>();
    mZhi = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "zhi").GetComponent<SkeletonAnimation>();
    mKuang = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "kuang").GetComponent<SkeletonAnimation>();

    DragObject mask = WJUtils.FindGameObjectByName(gameObject, "mask").GetComponent<DragObject>();
    mask.OnTouchBegin += OnTouchMask;


    mForbid = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Forbid").GetComponent<UISprite>();
    mForbid.gameObject.SetActive(false);

    UILabel lab;

    mLevel = Singleton<GameManager>.Instance.ChefLevel;
    mNameLab = WJUtils.FindGameObjectByName(mContent, "Name").GetComponent<UILabel>();
    
    mNameLab.text = LevelUpTemplate.Tem(mLevel.ToString()).Name;

    // Icons for levels below the current one start full; e.g. with ChefLevel 3, up_01 and up_02
    // are full and up_03 is set from the heart ratio below.
    mLevelIcons = new UISprite[s_maxLevelIconNum];
    for (int i = 0; i < s_maxLevelIconNum; i++)
    {
        mLevelIcons[i] = WJUtils.FindGameObjectByName(mContent, "up_0" + (i + 1).ToString()).GetComponent<UISprite>();
        
        mLevelIcons[i].fillAmount = mLevel > (i + 1) ? 1 : 0;
    }

    mChef = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Chef").AddComponent<Entity>();
    mRHandEffect = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "level_star_r").particleEmitter;
    mLHandEffect = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "level_star_l").particleEmitter;
    mLHandLine = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "level_long_l");
    mRHandLine = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "level_long_r");
    mGoldCup = WJUtils.FindGameObjectByNameInAllChildren(mChef.gameObject, "CH_chef01_cup").AddComponent<Entity>();
    mGoldCup.gameObject.SetActive(false);


    for (int i = 1; i <= 5; i++)
    {
        WJUtils.FindGameObjectByName(mChef.gameObject, "CH_Chef0" + i.ToString()).SetActive(mLevel == i);
    }
    
    // Finished levels show count/count, the current one shows held/needed in a larger font, and
    // later levels show a question mark.
    for (int i = 1; i < mLevel; i++)
    {
        int count = LevelUpTemplate.Tem(i.ToString()).HeartCount;
        lab = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "up_0" + i + "_lab").GetComponent<UILabel>();
        lab.text = count.ToString() + "/" + count.ToString();
        lab.fontSize = 22;
        
        lab.effectStyle = UILabel.Effect.None;
    }
    
    // Level 5 has no icon of its own among the four, so no current label or bar is filled then.
    if (mLevel < 5)
    {
        lab = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "up_0" + mLevel + "_lab").GetComponent<UILabel>();
        lab.effectStyle = UILabel.Effect.None;
        lab.fontSize = 32;
        lab.text = Singleton<GameManager>.Instance.HeartCount.ToString() + "/" + LevelUpTemplate.Tem(mLevel.ToString()).HeartCount.ToString();
        mLevelIcons[mLevel - 1].fillAmount = (float)Singleton<GameManager>.Instance.HeartCount / (float)LevelUpTemplate.Tem(mLevel.ToString()).HeartCount;
    }

    for (int i = mLevel + 1; i <= s_maxLevelIconNum; i++)
    {
        lab = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "up_0" + i + "_lab").GetComponent<UILabel>();
        lab.text = "?";
        
        lab.effectStyle = UILabel.Effect.None;
        lab.fontSize = 22;
    }
  }

  protected override void SuperStart()
  {
    mChef.PlayAnimation("Idle", WrapMode.Loop);
  }

  protected override void OnBeginShow()
  {
    base.OnBeginShow();
    // Empties the icon of the level just finished (index mLevel-2) and, below level 5, the current
    // one, so OnShowedOver can animate both from zero.
    if (IsLevelUp && mLevel >= 2)
    {
      if (mLevel < 5)
      {
        mLevelIcons[mLevel - 1].fillAmount = 0.0f;
      }
      mLevelIcons[mLevel - 2].fillAmount = 0.0f;
    }
    

  }

  protected override void OnShowedOver()
  {
        
    base.OnShowedOver();
    if (IsLevelUp && mLevel >= 2)
    {
      // The finished icon fills over 1.2s; then the frame animation is reparented onto it, scaled
      // by 100 and set to the finished level number (ChefLevel 3 gives 2), and the current icon
      // tweens to its heart ratio.
      TweenParms param = new TweenParms();
      param.Prop("fillAmount", 1);
      param.OnComplete(()=>{
        mXin.gameObject.SetActive(true);
        mZhi.gameObject.SetActive(true);
        mKuang.gameObject.SetActive(true);
        WJUtils.AddChild(mLevelIcons[mLevel - 2].gameObject, mKuang.gameObject, true);
        mKuang.transform.localScale = Vector3.one * 100;
        mKuang.AnimationName = (mLevel - 1).ToString();
        if (mLevel < 5)
        {
          HOTween.To(mLevelIcons[mLevel - 1], 0.6f, "fillAmount", (float)Singleton<GameManager>.Instance.HeartCount / (float)LevelUpTemplate.Tem(mLevel.ToString()).HeartCount);
        }
      });
      HOTween.To(mLevelIcons[mLevel - 2], 1.2f, param);
    
      // OnWinAnimationComplete enables closing once the chef's level animation finishes, and also
      // stops the hand particles and hides the hand lines.
      mChef.OnAnimationCompleted += OnWinAnimationComplete;//回调2
      mRHandEffect.gameObject.SetActive(true);
      mLHandEffect.gameObject.SetActive(true);
      mLHandLine.SetActive(true);
      mRHandLine.SetActive(true);
      // At max level the chef plays level01 together with the gold cup, which was hidden in
      // SuperAwake.
      if (LevelUpTemplate.Tem(mLevel.ToString()).IsMaxLevel)
      {
        mChef.PlayAnimation("level01");
        mGoldCup.gameObject.SetActive(true);
        mGoldCup.PlayAnimation("level01");
        Common.PlaySoundEffect("Voice:chef_007");
        
        
        
      }
      else
      {
        mChef.PlayAnimation("level");
        Common.PlaySoundEffect("Voice:chef_006");
        
      }
      Common.PlaySoundEffect("Common:008_8");
      Common.PlaySoundEffect("Main:018");
    }
    else
    {
      mChef.PlayAnimation("Idle", WrapMode.Loop);
      mCanClose = true;
    }
  }
  
  /// <summary>
  /// Converts the current touch to a world point at z -2 and drops a clone of the hidden Forbid
  /// sprite there, which fades out after 0.3s and is then destroyed.
  /// </summary>
  protected void ShowForbid()
  {
    Vector3 pos = UICamera.currentTouch.pos;
    pos.z = -2.0f;
    pos = UICamera.mainCamera.ScreenToWorldPoint(pos);
    UISprite clone = (Instantiate(mForbid.gameObject) as GameObject).GetComponent<UISprite>();
    WJUtils.AddChild(mForbid.transform.parent.gameObject, clone.gameObject, true);
    clone.transform.position = pos;
    clone.gameObject.SetActive(true);
    TweenParms param = new TweenParms();
    param.Prop("color", new Color(1,1,1,0));
    param.Delay(0.3f);
    param.OnComplete(()=>{
      Destroy(clone.gameObject);
    });
    HOTween.To(clone, 0.3f, param);
  }

  protected void OnWinAnimationComplete()
  {
    mChef.OnAnimationCompleted -= OnWinAnimationComplete;//取消回调2
    mChef.PlayAnimation("Idle", WrapMode.Loop, 0.3f, 0.9f);
    mRHandEffect.emit = false;
    mLHandEffect.emit = false;
    mCanClose = true;
    mLHandLine.SetActive(false);
    mRHandLine.SetActive(false);
  }

  protected bool OnTouchMask(DragObject sender)
  {
    // Drops this touch's focus even when closing is not yet allowed, so an early touch is consumed
    // without hiding the panel.
    sender.RemoveEventFocus();
    if (mCanClose)
    {
      Hide(OnHideOver);
    }

    return true;
  }

  
}
