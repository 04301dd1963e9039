/*
 * Shows a sleeping overlay and reports when it is done. Show instantiates the prefab under the
 * bottom-left anchor, attaches this component and subscribes the callback. Start slides the object
 * up 200 units after one second, adds smoke and starts the clock animation and sound; the sound
 * stops five seconds later. One second after the animation completes, the object slides back down,
 * and two seconds after that OnHide fires and the overlay destroys itself.
 */
using UnityEngine;
using Holoville.HOTween;

public class MainSleepingBox : MonoBehaviour
{
    public delegate void EventHide();
    public event EventHide OnHide;

    protected Entity mClock;
    protected GameObject mShowedObject;

    //-------------------------------------
    public static void Show(EventHide hide)
    {
        // The component is added at runtime, so its Start runs after Show has already subscribed
        // the callback.
        MainSleepingBox mainSleepBox = WJUtils.InstantiatePrefab("UI/Base/Prefabs/Sleeping", GameObject.Find("UI Root/Screen_BottomLeft"), true).AddComponent<MainSleepingBox>();
        mainSleepBox.OnHide += hide;
    }

    private void Start()
    {
        mShowedObject = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Object");
        mClock = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "clock").GetComponent<Entity>();

        mClock.OnAnimationCompleted += OnAniCompleted;
        mClock.DelayPlayAnimation(1.0f, "SC_Items_24", WrapMode.Once);
        Invoke("OnClockRun", 1.0f);

        TweenParms parm = new TweenParms();
        parm.Prop("localPosition", mShowedObject.transform.localPosition + Vector3.up * 200);
        parm.Ease(EaseType.EaseOutBack);
        parm.Delay(1.0f);
        parm.OnComplete(delegate()
        {
            WJUtils.InstantiatePrefab("Particles/Smoke/Sleep", WJUtils.FindGameObjectByNameInAllChildren(gameObject, "SleepEffect"), true);
        });
        HOTween.To(mShowedObject.transform, 0.5f, parm);
    }

    private void OnClockRun()
    {
        Common.PlaySoundEffect("Common:008_3");
        Invoke("OnClockStop", 5);
    }

    private void OnClockStop()
    {
        Common.StopSoundEffect("Common:008_3");
        Common.PlaySoundEffect("Common:008_4");
    }

    private void OnAniCompleted()
    {
        // Chains the timed steps: one second after the clock animation ends the object hides, and
        // two seconds later it is removed.
        Invoke("OnHideObject", 1);
    }

    private void OnHideObject()
    {
        HOTween.To(mShowedObject.transform, 0.5f, "localPosition", mShowedObject.transform.localPosition - Vector3.up * 200, false, EaseType.EaseInBack, 0);
        Invoke("OnDestroyMe", 2);
    }

    private void OnDestroyMe()
    {
        if (OnHide != null)
        {
            // Fires before the overlay is destroyed; MainScene uses it to bring back the lights
            // and start the morning.
            OnHide();
        }
        Destroy(gameObject);
    }
}
