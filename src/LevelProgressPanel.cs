/*
 * Shows the chef's level and heart progress toward the next level: Start finds the child widgets
 * and Init draws the current state, HeartUp animates the bar after a heart is gained, and LevelUp
 * plays a fill-to-full, icon swap and refill sequence. Each method reads ChefLevel and HeartCount
 * from GameManager at call time, so those must already hold the new values. Clicks on the bar or
 * the max icon are forwarded to OnClick.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelProgressPanel : MonoBehaviour
{
    public delegate void EventClick();
    public event EventClick OnClick;

  protected UIWidget mProgress;               //进度框
  protected UISprite mProgressIcon;           //等级标识
  protected UISprite mProgressFill;           //进度条
  protected UISprite mLvMaxIcon;              //max图标
  protected GameObject mEffectPoint;          //特效点

	void Start () 
  {
    mEffectPoint = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "EffectPoint");
    mProgress = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Progress").GetComponent<UIWidget>() ;
    mProgressIcon = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Icon").GetComponent<UISprite>() ;
    mProgressFill = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "fill").GetComponent<UISprite>();
    mLvMaxIcon = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "LvMax").GetComponent<UISprite>();
    Init();
	}

  protected void Init()
  {
    DragObject drag = mProgress.GetComponent<DragObject>();
    drag.OnClick += OnClickMe;

    drag = mLvMaxIcon.GetComponent<DragObject>();
    drag.OnClick += OnClickMe;

    int level = Singleton<GameManager>.Instance.ChefLevel;
    int exp;
    // Fill is hearts held over hearts the level needs, e.g. 3 of 10 gives 0.3; at max level the
    // bar is hidden and only the max icon stays visible.
    LevelUpTemplate lut  = LevelUpTemplate.Tem(level.ToString());
    exp = Singleton<GameManager>.Instance.HeartCount;
    if (lut.IsMaxLevel)
    {
      mProgress.alpha = 0;
    }
    else
    {
      mLvMaxIcon.alpha = 0;
      mProgressFill.fillAmount = (float)exp / (float)lut.HeartCount;
      mProgressIcon.spriteName = "LV_0" + level;
    }
  }

  protected bool OnClickMe(DragObject sender)
  {
    if(OnClick != null)
    {
      OnClick();
    }
                

    return false;
  }

  public void HeartUp()
  {
    int level = Singleton<GameManager>.Instance.ChefLevel;
    int exp;
    LevelUpTemplate lut  = LevelUpTemplate.Tem(level.ToString());
    exp = Singleton<GameManager>.Instance.HeartCount;
    // Kills running tweens on all four widgets so this animation does not fight one left over from
    // an earlier HeartUp or LevelUp.
    HOTween.Kill(mProgress);
    HOTween.Kill(mProgressIcon);
    HOTween.Kill(mLvMaxIcon);
    HOTween.Kill(mProgressFill);
    HOTween.To(mProgressFill, 0.6f, "fillAmount", (float)exp / (float)lut.HeartCount);
    WJUtils.InstantiatePrefab("Particles/GetHeart/GetHeart", mEffectPoint, true);
  }

  public void LevelUp()
  {
    int level = Singleton<GameManager>.Instance.ChefLevel;
    LevelUpTemplate lut = LevelUpTemplate.Tem(level.ToString());
    int Exp = Singleton<GameManager>.Instance.HeartCount;
    HOTween.Kill(mProgress);
    HOTween.Kill(mProgressIcon);
    HOTween.Kill(mLvMaxIcon);
    HOTween.Kill(mProgressFill);
    // Sequence: fill to 1 over 0.6s and play the level particle, then either fade the bar out and
    // the max icon in, or fade icon and fill out over 0.3s, reset the fill to 0 with the new
    // sprite (level 2 gives LV_02), fade the icon back in and tween the fill to the new ratio.
    TweenParms param = new TweenParms();
    param.Prop("fillAmount", 1);
    param.OnComplete(()=>{
      WJUtils.InstantiatePrefab("Particles/OpLevel/OpLevel", mEffectPoint, true);
      if (lut.IsMaxLevel)
      {
        HOTween.To(mProgress, 0.3f, "alpha", 0);
        HOTween.To(mLvMaxIcon, 0.3f, "alpha", 1);
      }
      else
      {
        param = new TweenParms();
        param.Prop("alpha", 0);
        param.OnComplete(()=>{
          mProgressFill.alpha = 1f;
          mProgressFill.fillAmount = 0f;
          mProgressIcon.spriteName = "LV_0" + level;
          param = new TweenParms();
          param.Prop("alpha", 1);
          param.OnComplete(() => {
            HOTween.To(mProgressFill, 0.6f, "fillAmount", (float)Exp / (float)lut.HeartCount);
          });
          HOTween.To(mProgressIcon, 0.3f, param);
        });
        HOTween.To(mProgressIcon, 0.3f, param);
        HOTween.To(mProgressFill, 0.3f, "alpha", 0);
      }
    });
    HOTween.To(mProgressFill, 0.6f, param);
  }

  public Vector3 GetCenterPos()
  {
    return mLvMaxIcon.transform.position;
  }
}
