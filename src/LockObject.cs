/*
 * Covers a locked item with a lock or get-free badge until the in-app ingredients purchase or the
 * reward-video unlock for GetFreeKey removes it. Start destroys it at once when either is already
 * done; otherwise the badge type follows whether a reward video is ready. A tap, or an upward drag
 * of more than 100 units, opens the store for the lock, or a parental gate then the reward video
 * for get-free. Store and reward-video events, subscribed in Start and removed in OnDestroy,
 * re-check and remove the badge.
 */
using UnityEngine;
using Holoville.HOTween;

public class LockObject : MonoBehaviour
{
  public enum eState
  {
    GetFree,
    Lock
  }
  public string GetFreeKey = "Not_Set";
  
  protected Vector2 mTouchPos = Vector2.zero;
  protected Vector3 mScale = Vector3.one;
  protected Vector3 mPosition = Vector3.zero;
  protected bool mIsMoved;
  protected int mTouchId = int.MinValue;
  protected UISprite mSprite;
  protected eState mState;

  void Awake()
  {
    gameObject.hideFlags = HideFlags.NotEditable; //请勿删除此行
    
    mSprite = gameObject.GetComponent<UISprite>();
    mScale = transform.localScale;
    mPosition = transform.localPosition;
  }

  void Start()
  {
    Store.OnStorePurchasedCallback += OnPurchased;
    WJUtils.OnGetFreeRewardVideoClose += OnRewardVideoCallback;

    


    bool removable = false;
    removable = !Common.IsInAppIngredientsPurchased();
    if (removable)
    {
      removable = !WJUtils.IsGetFreeUnlocked(GetFreeKey);
    }
    
    if (removable)
    {
      mState = WJUtils.IsGetFreeRewardVideoReady(true) ? eState.GetFree : eState.Lock;
      mSprite.spriteName = (mState == eState.Lock) ? "lock" : "getFree";
      // MakePixelPerfect resizes the widget for the new sprite; the scale and position saved in
      // Awake are then reapplied.
      mSprite.MakePixelPerfect();
      transform.localScale = mScale;
      transform.localPosition = mPosition;
    }
    else
    {
      Destroy(gameObject);
    }
  }

  void OnDestroy()
  {
    Store.OnStorePurchasedCallback -= OnPurchased;
    WJUtils.OnGetFreeRewardVideoClose -= OnRewardVideoCallback;
  }

  protected void RemoveBtn()
  {
    GameObject eff = WJUtils.InstantiatePrefab("Particles/UnLock/UnLock", gameObject, true);
    // Moves the effect up to the parent so it outlives this object's Destroy.
    eff.transform.parent = gameObject.transform.parent;
    eff.AddComponent<RenderQueueAdjust>().RenderQueue = 4000;

    Destroy(gameObject);
    if (!Common.IsPlaySoundEffect("P002:005"))
    {
      Common.PlaySoundEffect("P002:005");
    }
  }

  protected void OnPurchased()
  {
    if (Common.IsInAppIngredientsPurchased())
    {
      RemoveBtn();
    }
  }

  protected void OnRewardVideoCallback(string getFreeLockKey, int rewarded)
  {
    // Ignores which key closed the video; after 0.2s DoRewardUnlock checks this object's own key.
    Invoke("DoRewardUnlock", 0.2f);
  }


  protected void DoRewardUnlock()
  {
    if (WJUtils.IsGetFreeUnlocked(GetFreeKey))
    {
      RemoveBtn();
    }
  }

  void OnPress(bool isPressed)
  {
    if (isPressed)
    {
      // An mTouchId of int.MinValue means no touch is tracked; a second finger is ignored until
      // the first lifts.
      if (mTouchId == int.MinValue)
      {
        mIsMoved = false;
        mTouchId = UICamera.currentTouchID;
        mTouchPos = UICamera.currentTouch.pos;
        Watching(true);
      }
    }
    else
    {
      if (mTouchId == UICamera.currentTouchID)
      {
        mTouchId = int.MinValue;
        if (!mIsMoved)
        {
          if (mState == eState.Lock)
          {
            Store.ShowDialog(true);
          }
          else
          {
            ParentalControl.Popup((bool IsPassed)=>{
              if (IsPassed)
              {
                WJUtils.PlayGetFreeRewardVideo(GetFreeKey, true);
              }
            });
          }
        }

        Watching(false);
      }
    }
  }

  void OnDrag(Vector2 delta)
  {
    if (mTouchId == UICamera.currentTouchID)
    {
      mIsMoved = true;
      
      // Screen y grows upward, so this fires once the touch has moved more than 100 NGUI units up
      // from where it started.
      if (WJUtils.Pixel2Ngui(UICamera.currentTouch.pos.y - mTouchPos.y) > 100.0f)
      {
        if (mState == eState.Lock)
        {
          Store.ShowDialog(true);
        }
        else
        {
          ParentalControl.Popup((bool IsPassed)=>{
            if (IsPassed)
            {
              WJUtils.PlayGetFreeRewardVideo(GetFreeKey, true);
            }
          });
        }

        // Clearing focus resets mTouchId, so the later release no longer matches and cannot open a
        // second dialog.
        RemoveEventFocus();
        //把关卡选择的滑动条 强行停止
        UIDragScrollView drag = GetComponent<UIDragScrollView>();
        if (drag)
        {
          drag.scrollView.Press(false);
        }
        Watching(false);
      }
    }
  }

  protected void Watching(bool watching)
  {
    // Kills the running scale tween first so press and release animations never overlap.
    HOTween.Kill(transform);
    if (watching)
    {
      HOTween.To(transform, 0.3f, "localScale", mScale * 1.15f, false, EaseType.EaseOutBack, 0f);
    }
    else
    {
      HOTween.To(transform, 0.2f, "localScale", mScale);
    }
  }

  protected void RemoveEventFocus()
  {
    UICamera.MouseOrTouch touch = UICamera.currentTouch;

    // Falls back to looking up the tracked touch id when no touch is current.
    if (touch == null && mTouchId != int.MinValue)
    {
      touch = UICamera.GetTouch(mTouchId);
    }

    if (touch != null)
    {
      touch.dragStarted = false;
      touch.pressed = null;
      touch.dragged = null;
      touch.current = null;
    }

    mTouchId = int.MinValue;
  }

}
