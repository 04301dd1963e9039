/*
 * Shows an on-screen cut gesture over a 3D world position: a start point, an end point and a line
 * between them. Generate spawns the hint and subscribes the caller, and Awake hooks drag events on
 * the start point only. Dragging stretches and turns the line toward the finger, and it snaps to
 * the end point when close enough. Releasing in range raises OnCuttingCompleted and removes the
 * hint after two seconds. Releasing elsewhere resets it to the blinking start point.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CutHint : MonoBehaviour {
    public delegate void EventCuttingCompleted(CutHint sender, GameObject start, GameObject end);
    public event EventCuttingCompleted OnCuttingCompleted;

    /// <summary>
    /// This is the distance, in the units the WJUtils position queries return, within which the
    /// finger counts as reaching the end point, both while moving and on release.
    /// </summary>
    private const float s_maxTriggerRange = 32;

    public int Tag;
    protected UISprite mStartPoint;
    protected UISprite mEndPoint;
    protected UISprite mLine;
    protected UISprite mEndPointOut;
    protected UISprite mStartPointOut;
     

    public static CutHint Generate(Vector3 _3d_posInWorld, int tag, EventCuttingCompleted callback)
    {
        // The prefab goes under the NGUI root, and a CutHint component is added only when the
        // prefab has none.
        GameObject go = WJUtils.InstantiatePrefab("UI/Base/Prefabs/CutHint", GameObject.Find("UI Root"), true);
        CutHint ch = go.GetComponent<CutHint>();
        if (ch == null) {
            ch = go.AddComponent<CutHint>();
        }

        ch.Tag = tag;
        ch.OnCuttingCompleted += callback;


        #region Set point on ngui;
        Vector3 pos = Camera.main.WorldToScreenPoint(_3d_posInWorld);//将世界坐标转换为屏幕坐标
        // Zeroing z keeps the 3D object's depth from carrying into the UI camera conversion.
        pos.z = 0;
        pos = UICamera.mainCamera.ScreenToWorldPoint(pos);//将屏幕坐标转换为Ngui坐标
        ch.transform.position = pos;
        #endregion

        return ch;
    }

    void Awake()
    {
        // Each child is found by name and must carry a UISprite, because later calls use these
        // fields without null checks.
        mStartPoint = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "StartPoint").GetComponent<UISprite>();
        mEndPoint = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "EndPoint").GetComponent<UISprite>();
        mLine = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Line").GetComponent<UISprite>();
        mEndPointOut = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "EndPointOutside").GetComponent<UISprite>();
        mStartPointOut = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "StartPointOutside").GetComponent<UISprite>();
      


        // Only the start point is draggable; the end point is reached by position checks, not by
        // its own touch events.
        DragObject drag = mStartPoint.GetComponent<DragObject>();
        drag.OnTouchBegin += new DragObject.EventTouchBegin(OnTouchStartPointBegin);
        drag.OnTouchEnd += new DragObject.EventTouchEnd(OnTouchStartPointEnd);
        drag.OnMoving += OnStartPointMoving;
       
        
        mStartPoint.alpha = 0;
        mEndPoint.alpha = 0;
        mLine.alpha =  0;
      
    }


    void Start()
    {
        Blink(mStartPoint);
        ShowOutside(mStartPointOut);
    }

    protected void ShowOutside(UISprite sprite)
    {
        HOTween.Kill(sprite);

        sprite.alpha = 0;
        TweenParms tp = new TweenParms();
        tp.Prop("alpha", 1);
        // Once the ring has faded in, its own TweenScale and TweenColor components are enabled and
        // restarted, giving the ongoing pulse that HideOutside turns off.
        tp.OnComplete(delegate()
        {
            sprite.GetComponent<TweenScale>().enabled = true;
            sprite.GetComponent<TweenScale>().ResetToBeginning();
            sprite.GetComponent<TweenColor>().enabled = true;
            sprite.GetComponent<TweenColor>().ResetToBeginning();
                
        });


        HOTween.To(sprite, 0.3f, tp);
        HOTween.To(sprite.transform, 0.3f, "localScale", Vector3.one);
    }

    protected void HideOutside(UISprite sprite)
    {
        HOTween.Kill(sprite);
        sprite.GetComponent<TweenScale>().enabled = false;
        sprite.GetComponent<TweenColor>().enabled = false;
        HOTween.To(sprite, 0.3f, "alpha", 0);
    }

    protected void FadeShow(UISprite sprite)
    {
        HOTween.Kill(sprite);
        HOTween.To(sprite, 0.3f, "alpha", 1);
    }

    protected void FadeHide(UISprite sprite)
    {
        HOTween.Kill(sprite);
        HOTween.To(sprite, 0.3f, "alpha", 0);
    }

    protected void Blink(UISprite sprite)
    {
        // It fades in to alpha 1 and scale 1 over 0.3 s, then loops forever: alpha swings between
        // 1 and 0.6 each 0.6 s and scale between 1 and 0.9 each 0.3 s. Tweens on both the sprite
        // and its transform are killed first so loops from an earlier call do not stack.
        HOTween.Kill(sprite);
        HOTween.Kill(sprite.transform);
        TweenParms tp = new TweenParms();
        tp.Prop("alpha", 1);
        tp.OnComplete(delegate()
        {
            tp = new TweenParms();
            tp.Prop("alpha", 0.6f);
            tp.Loops(-1, LoopType.Yoyo);
            HOTween.To(sprite, 0.6f, tp);
            tp = new TweenParms();
            tp.Prop("localScale", Vector3.one * 0.9f);
            tp.Loops(-1, LoopType.Yoyo);
            HOTween.To(sprite.transform, 0.3f, tp);
        });


        HOTween.To(sprite, 0.3f, tp);
        HOTween.To(sprite.transform, 0.3f, "localScale", Vector3.one);


    }

    protected void ToColor(UISprite sprite, Color color)
    {
        HOTween.Kill(sprite);
        HOTween.To(sprite, 0.2f, "color", color);
    }

    protected void ToScale(UISprite sprite, float scale)
    {
        HOTween.Kill(sprite.transform);
        HOTween.To(sprite.transform, 0.3f, "localScale", Vector3.one * scale);
    }

    protected bool OnTouchStartPointBegin(DragObject sender)
    {
        HOTween.Kill(mLine); 
        ToScale(mStartPoint, 1.0f);
        FadeShow(mStartPoint);

        Blink(mEndPoint);

        #region Adjust transform for the Line
        // The line's up axis is turned toward the end point, and its height regrows from 1.
        mLine.transform.rotation = Quaternion.LookRotation(Vector3.forward, (mEndPoint.transform.position - mLine.transform.position).normalized);
        mLine.height = 1;
        // Height is in the line's local units, so the screen distance is divided by its y scale:
        // 200 apart at scale 2 gives height 100, truncated to an int for the sprite.
        float mag = ((WJUtils.QueryPositionInScreen(mEndPoint.gameObject) - WJUtils.QueryPositionInScreen(mStartPoint.gameObject))).magnitude / mLine.transform.localScale.y;
        FadeShow(mLine);
        ToColor(mLine, new Color(1, 1, 1, 1));
        HOTween.To(mLine, 0.3f, "height", (int)mag);

        #endregion

        HideOutside(mStartPointOut);
        ShowOutside(mEndPointOut);

        return false;
    }

    protected bool OnStartPointMoving(DragObject sender, Vector2 delta)
    {
        Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        // Rotation follows the raw finger position; in range of the end point, both rotation and
        // length snap to the end point and the line turns white, otherwise it takes the miss tint.
        Quaternion r = Quaternion.LookRotation(Vector3.forward, (pos - mLine.transform.position).normalized);
        pos = WJUtils.Pixel2Ngui(UICamera.currentTouch.pos);
        float magnitude = (pos - WJUtils.QueryPositionInScreen(mEndPoint.gameObject)).magnitude;
        if (magnitude < s_maxTriggerRange)
        {
            r = Quaternion.LookRotation(Vector3.forward, (mEndPoint.gameObject.transform.position - mLine.transform.position).normalized);
            pos = WJUtils.QueryPositionInScreen(mEndPoint.gameObject);
            ToColor(mLine, new Color(1, 1, 1, 1));
        }
        else
        {
            ToColor(mLine, new Color(1 ,0.353f , 0.337f, 1));
        }

        magnitude = (pos - WJUtils.QueryPositionInScreen(mStartPoint.gameObject)).magnitude / mLine.transform.localScale.y;
        HOTween.Kill(mLine.transform);
        HOTween.To(mLine, 0.15f, "height", (int)magnitude);
        HOTween.To(mLine.transform, 0.15f, "rotation", r);

        return false;
    }

    protected bool OnTouchStartPointEnd(DragObject sender)
    {
       
        Vector3 pos = WJUtils.Pixel2Ngui(UICamera.currentTouch.pos);
        float magnitude = (pos - WJUtils.QueryPositionInScreen(mEndPoint.gameObject)).magnitude;
        if (magnitude < s_maxTriggerRange)
        {
            // The drag component is removed so the finished hint cannot be dragged again, and the
            // event is raised only on this successful release.
            sender.RemoveEventFocus();
            Destroy(sender);
         
            FadeHide(mEndPoint);
            FadeHide(mStartPoint);
            FadeHide(mLine);

            HideOutside(mStartPointOut);
            HideOutside(mEndPointOut);

            ToScale(mEndPoint, 1.5f);
            ToScale(mStartPoint, 1.5f);

            if (OnCuttingCompleted != null)
            {
                OnCuttingCompleted(this, mStartPoint.gameObject, mEndPoint.gameObject);
            }
            // The two-second delay outlasts the 0.3 s fades and scale-ups, so they play out first.
            Destroy(this.gameObject, 2);
        }
        else
        {
            // A miss restores the state Start set up: the start point blinks with its ring, and
            // the end point and line are hidden.
            HideOutside(mEndPointOut);
            ShowOutside(mStartPointOut);
            Blink(mStartPoint);
            ToScale(mEndPoint, 1.0f);
            FadeHide(mEndPoint);
            FadeHide(mLine);
        }


        return true;

    }

    
  
}
