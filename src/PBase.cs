/*
 * Base behaviour for scene pages: Unity's Awake and Start call the SuperAwake and SuperStart
 * hooks, and InitGame follows through a zero-delay Invoke. SuperAwake builds shared UI under "UI
 * Root": the snapshot panel, a hidden watermark, and a screen-wide event mask that blocks touches
 * until the static IsLoading flag clears. A half-second timer compares the top anchor's offset
 * with the ad banner and runs AdsUpdate only while they disagree. The class also handles the back
 * key, the snapshot sequence and scene changes, and on destroy it kills tweens, stops sounds and
 * drops the store subscription.
 */
using System;
using System.Runtime.InteropServices;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public abstract class PBase : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag is shared by every PBase instance; the event-mask check and back-key
    /// handling wait for it to be false.
    /// </summary>
    public static bool IsLoading;

    public static PageNumber LastLoadedPage = PageNumber.None;

    protected Snapshot mSnapshot;

    protected GameObject mSnapshotWaterMark;

    protected UIPanel mEventMask;

    protected UIAnchor mTopAnchor;

    protected bool mIsAdsUpdating;

    protected float mStartDofDis;

    private void Awake()
    {
        if (GameObject.Find("FPS Counter") && !Camera.main.gameObject.GetComponent<GUILayer>())
        {
            Camera.main.gameObject.AddComponent<GUILayer>();
        }

        LastLoadedPage = GetPageNum();
        // HOTween is initialised before SuperAwake, ahead of any tween a subclass starts there.
        HOTween.Init(true, true, false);
        SuperAwake();
    }

    private void Start()
    {
        SuperStart();
        // InitGame is deferred by name through Invoke rather than run inside Start; renaming the
        // method would silently stop it from running.
        Invoke("InitGame", 0f);
    }

    protected abstract void AutoInitLeftTopButton();

    protected abstract PageNumber GetPageNum();

    protected virtual void SuperAwake()
    {
        CloseTheMultiTouch();
        AutoInitLeftTopButton();
        AutoInitSnapShot();
        AutoInitSnapShotWatermark();
        AutoInitEventMask();
        AutoInitTopAnchor();
    }

    protected virtual void SuperStart()
    {
        // Ad-layout polling starts after 0.1 s and repeats every 0.5 s.
        InvokeRepeating("OnCheckAdTimer", 0.1f, 0.5f);
        Camera uiCamera = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
        // A near plane of -10 and far plane of 10 keep UI within 10 units in front of or behind
        // the UI camera visible.
        uiCamera.nearClipPlane = -10f;
        uiCamera.farClipPlane = 10f;
    }

    protected virtual void InitGame()
    {
        // Subscribed here and removed in OnDestroy.
        Store.OnStorePurchasedCallback += OnNotityPurchased;
        // Home shows no ads.
        if (GetPageNum() != PageNumber.Home)
        {
            ShowAds();
        }
    }

    protected void AutoInitTopAnchor()
    {
        mTopAnchor = GameObject.Find("UI Root/Screen_Top").GetComponent<UIAnchor>();
    }

    protected void AutoInitEventMask()
    {
        if (mEventMask != null)
        {
            Destroy(mEventMask);
        }

        mEventMask = NGUITools.AddChild<UIPanel>(GameObject.Find("UI Root"));
        mEventMask.name = "Event Mask";
        // Depth 999 with a 9999-unit box collider makes the mask a screen-wide touch catcher
        // whenever its GameObject is active.
        mEventMask.depth = 999;
        mEventMask.gameObject.SetActive(true);
        UIWidget widget = NGUITools.AddChild<UIWidget>(mEventMask.gameObject);
        widget.gameObject.AddComponent<BoxCollider>().size = new Vector3(9999f, 9999f);
        // Polls every 0.3 s until loading ends, then hides the mask and stops polling.
        InvokeRepeating("OnIsLoadingCheck", 0.3f, 0.3f);
    }

    protected void AutoInitSnapShot()
    {
        if (mSnapshot != null)
        {
            Destroy(mSnapshot.gameObject);
        }

        string path = "UI/Base/Prefabs/Snapshot";
        GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load(path) as GameObject);
        go.name = "Snapshot";
        mSnapshot = go.GetComponent<Snapshot>();
        mSnapshot.OnClickClose += OnSnapshotClickClose;
    }

    protected void AutoInitSnapShotWatermark()
    {
        if (mSnapshotWaterMark != null)
        {
            Destroy(mSnapshotWaterMark.gameObject);
        }

        string path = "UI/Base/Prefabs/SnapshotWaterMark";
        mSnapshotWaterMark = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load(path) as GameObject);
        mSnapshotWaterMark.name = "SnapshotWaterMark";
        mSnapshotWaterMark.SetActive(false);
    }

    private void OnDestroy()
    {
        Store.OnStorePurchasedCallback -= OnNotityPurchased;
        // Killing all tweens here stops any still running on this page's objects, such as camera
        // moves from MoveCamera.
        HOTween.Kill();
        WJSound2D.StopAllEffect();
        SuperDestroy();
        WJUtils.SetIapDisabled(WJUtils.IsNetworkAvailable());
    }

    protected virtual void SuperDestroy()
    {
    }

    private void LateUpdate()
    {
        // Back key: Home calls a native action, Main goes to Home, any other page goes to Main;
        // ignored while loading.
        if (Input.GetKeyUp(KeyCode.Escape) && !IsLoading)
        {
            if (GetPageNum() == PageNumber.Home)
            {
                WJUtils.CallAction_Void(16, string.Empty);
            }
            else if (GetPageNum() == PageNumber.Main)
            {
                GotoScene("Home");
            }
            else
            {
                GotoScene("Main");
            }
        }
    }

    protected void OnIsLoadingCheck()
    {
        if (!IsLoading)
        {
            mEventMask.gameObject.SetActive(false);
            CancelInvoke("OnIsLoadingCheck");
        }
    }

    protected void AdsUpdate()
    {
        string[] uiNames;
        if (GetPageNum() == PageNumber.Main)
        {
            uiNames = new string[4]
            {
            "GameMenu",
            "Screen_Top",
            "Screen_TopRight",
            "Screen_TopLeft"
            };
        }
        else
        {
            uiNames = new string[4]
            {
            "GameMenu",
            "Screen_Top",
            "Screen_TopRight",
            "Screen_TopLeft"
            };
        }

        Common.SetUIAnchorOffsetByAds(uiNames);
    }

    protected void OnCheckAdTimer()
    {
        // The layout is stable when the anchor sits within 1 pixel of the full ad height while an
        // ad shows, or above -1 while none shows. With a 100-pixel ad, y = -99.5 is stable, while
        // y = -50 is not and starts AdsUpdate every 0.03 s.
        float y = mTopAnchor.pixelOffset.y;
        if ((y < (0f - Common.GetAdsRealSize().y + 1f) && Common.IsAdsReallyVisible()) || (y > -1f && !Common.IsAdsReallyVisible()))
        {
            // mIsAdsUpdating keeps InvokeRepeating from being stacked and lets the loop be
            // cancelled once.
            if (mIsAdsUpdating)
            {
                mIsAdsUpdating = false;
                CancelInvoke("AdsUpdate");
            }
        }
        else if (!mIsAdsUpdating)
        {
            InvokeRepeating("AdsUpdate", 0.03f, 0.03f);
            mIsAdsUpdating = true;
        }
    }

    protected void OnClickTakePhoto()
    {
        DoSnapshot();
    }

    protected void OnSnapshotClickClose()
    {
        OnNotifySnapshotClose();
        // Ad display is restored after the panel closes, then the captured screenshot is released.
        Common.ShowAdsLastPos();
        Common.ShowChartBoost(true, false, WJUtils.ChartboostLocation.Default);
        WJUtils.ReleaseLastScreenshot();
    }

    protected virtual void OnNotifySnapshotBefore()
    {
        HideAds();
        GameObject adsMask = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "AdsMask");
        if (adsMask != null)
        {
            adsMask.SetActive(false);
        }

        // Disabling touch activates the event mask for the capture; OnNotifySnapshotAfter reverses
        // it.
        SetSceneTouchEnable(false);
    }

    protected virtual void OnNotifySnapshotAfter()
    {
        GameObject adsMask = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "AdsMask");
        if (adsMask != null)
        {
            adsMask.SetActive(true);
        }

        SetSceneTouchEnable(true);
    }

    protected virtual void OnNotifySnapshotClose()
    {
    }

    protected virtual void OnNotityPurchased()
    {
    }

    public string QueryCurrentPage()
    {
        return GetPageNum().ToString();
    }

    protected void FixedToScreenEdge(string name, bool isLeft, float offset = 0.15f)
    {
        Vector3 pos;
        GameObject go = GameObject.Find(name);
        // The point is the bottom-left or bottom-right screen corner on the near clip plane;
        // offset then pushes the object outward along the camera's right axis. For example, isLeft
        // with the default 0.15 puts it 0.15 units left of that corner.
        pos = Camera.main.ScreenToWorldPoint(new Vector3((float)(isLeft ? 0 : Screen.width), 0f, Camera.main.nearClipPlane));
        go.transform.position = pos + Camera.main.transform.right * (float)(isLeft ? -1 : 1) * offset;
        // Forward points along the ray from the camera through the corner, with the camera's up as
        // up.
        go.transform.LookAt(go.transform.position + (pos - Camera.main.transform.position), Camera.main.transform.up);
    }

    protected void SetSceneTouchEnable(bool enable)
    {
        // Inverted: enabling touch hides the mask, and disabling it shows the mask.
        mEventMask.gameObject.SetActive(!enable);
    }

    private void DoSnapshot()
    {
        OnNotifySnapshotBefore();
        WJSound2D.PlayEffectOneShot("Audio/camera");
        // The screen is captured before the watermark is appended; the callback then shows the
        // capture and runs OnNotifySnapshotAfter.
        Texture2D tex = WJUtils.CaptureScreen(Camera.main);
        WJUtils.AppendWatermarkTemplate(mSnapshotWaterMark, delegate
        {
            LBSnapshot.Current.ShowSnapshot(tex);
            OnNotifySnapshotAfter();
            WJUtils.UmengEvent("useCamera");
        });
    }

    protected void GotoScene(string sceneName)
    {
        HideAds();
        LoadingScene.GotoScene(sceneName, "LoadingScene", 0.3f);
        // Touch stays blocked by the mask from here until the scene is replaced.
        SetSceneTouchEnable(false);
    }

    protected void ShowAds()
    {
        Common.ShowAds(Common.AdsPosition.Top);
    }

    protected void HideAds()
    {
        WJUtils.HideAds();
    }

    protected void OpenTheMultiTouch()
    {
        UICamera[] cameras = UnityEngine.Object.FindObjectsOfType<UICamera>();
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].allowMultiTouch = true;
        }
    }

    protected void CloseTheMultiTouch()
    {
        UICamera[] cameras = UnityEngine.Object.FindObjectsOfType<UICamera>();
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].allowMultiTouch = false;
        }
    }

    protected void MoveCamera(GameObject dest, float duration, [Optional][DefaultParameterValue(null)] TweenDelegate.TweenCallback callback, [Optional][DefaultParameterValue((EaseType)0)] EaseType easeType)
    {
        TweenParms tweenParms = new TweenParms();
        // The destination pose is read once, when the tween is built, so later moves of dest are
        // not followed.
        tweenParms.Prop("position", dest.transform.position);
        tweenParms.Prop("rotation", dest.transform.rotation);
        tweenParms.Ease(easeType);
        tweenParms.OnComplete(callback);
        HOTween.To(Camera.main.transform, duration, tweenParms);
    }

    protected MeshCollider CombineAllMeshCollider(GameObject target, bool destroyRigidbody = true)
    {
        MeshCollider[] colliders = target.GetComponentsInChildren<MeshCollider>();
        CombineInstance[] combineInstances = new CombineInstance[colliders.Length];
        for (int i = 0; i < colliders.Length; i++)
        {
            combineInstances[i].mesh = colliders[i].sharedMesh;
            // Maps each child's local space into target's local space, so the combined mesh lines
            // up once assigned to target's collider.
            combineInstances[i].transform = target.transform.worldToLocalMatrix * colliders[i].transform.localToWorldMatrix;
            // Object.Destroy is deferred to the end of the frame, so colliders[i] can still be
            // used on the next line.
            UnityEngine.Object.Destroy(colliders[i]);
            if ((bool)colliders[i].GetComponent<Rigidbody>() && destroyRigidbody)
            {
                UnityEngine.Object.Destroy(colliders[i].GetComponent<Rigidbody>());
            }
        }

        // The new collider's mesh is the children's collider meshes combined, before it is assigned:
        // a MeshCollider bakes its shape when sharedMesh is set.
        Mesh mesh = new Mesh();
        mesh.CombineMeshes(combineInstances);
        target.AddComponent<MeshCollider>().sharedMesh = mesh;
        return target.GetComponent<MeshCollider>();
    }
}
