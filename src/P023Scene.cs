/*
 * Drives a step in which the kettle pours fluid into two puddings, one after the other. InitGame
 * picks the fluid color from stored fruit data, finds the kettle, camera target, puddings and
 * fluid objects under "Art", then subscribes to the kettle's pour-completed event. A completion
 * plays an effect once and schedules DelayResetKettleController a second later. That call sends
 * the kettle back and either slides the filled pudding away and activates the next one, or, after
 * the second, moves the kettle, puddings and camera, adds fluid waves and advances to the next
 * step. mCurrentPuddingIndex and mEffectPlayed are shared between the event handler and these
 * delayed calls.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class P023Scene : PCookRoom
{
  protected Transform mPudding;

  protected GameObject mKettle;

  protected Color mFluidColor= Color.white;

  protected int mFluidIndex;

  protected bool mIsDone;

  /// <summary>
  /// Puddings still to fill; it starts at 2 to match the two entries of mPuddingList and mFluid,
  /// and reaching 0 sets mIsDone.
  /// </summary>
  protected int mUncompletedNum= 2;

  protected Transform mCameraPos;

  protected Transform mPuddingModel;

  protected Transform mCurrentModel;

  protected List<GameObject> mPuddingList;

  protected KettleController mKettleController;

  protected int mCurrentPuddingIndex;

  protected List<GameObject> mFluid;

  protected bool mEffectPlayed;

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
    // The color is read first because InitKettle copies mFluidColor into the controller, and
    // Initialize must run before InitKettle because it sets mKettle.
    GetFluidColor();
    Initialize();
    InitKettle();
  }

  protected void Initialize()
  {
    GameObject art = GameObject.Find("Art");
    mKettle = WJUtils.FindGameObjectByNameInAllChildren(art, "PR_kettle");
    mCameraPos = WJUtils.FindGameObjectByNameInAllChildren(art, "cameraPos01").transform;
    mPuddingModel = WJUtils.FindGameObjectByNameInAllChildren(art, "PuddingModel").transform;
    mPuddingList = new List<GameObject>();
    mPuddingList.Add(WJUtils.FindGameObjectByNameInAllChildren(art, "01"));
    mPuddingList.Add(WJUtils.FindGameObjectByNameInAllChildren(art, "02"));
    mCurrentModel = mPuddingModel.FindChild("01");
    mFluid = new List<GameObject>();
    mFluid.Add(WJUtils.FindGameObjectByNameInAllChildren(art, "fluid01"));
    mFluid.Add(WJUtils.FindGameObjectByNameInAllChildren(art, "fluid02"));
  }

  protected void InitKettle()
  {
    mKettleController = mKettle.GetComponent<KettleController>();
    mKettleController.OnObjectPourCompleted += OnPuddingCompleted;
    mKettleController.mColor = mFluidColor;
    mKettleController.Initialize();
  }

  protected void GetFluidColor()
  {
    int fruitId = (int)GetData("P005_Fruit_00");
    // A stored id of 0 is replaced by a random id from 1 to 5, since the integer Range excludes
    // its upper bound.
    if (fruitId == 0)
    {
      fruitId = UnityEngine.Random.Range(1, 6);
    }

    mFluidColor = GameManager.Instance.QueryFruitColor(fruitId);
    mFluidColor.a = 245f / 255f;
  }

  protected Transform AddFluidWave(GameObject go)
  {
    LBFluidWave wave = go.AddComponent<LBFluidWave>();
    wave.PrecisionCircle = 8;
    wave.Precision = 10;
    wave.BaseHeight = 0.065f;
    wave.MaxRange = 0.02f;
    wave.MoveSpeed = 3f;
    wave.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)), 0.1f, 0.005f, 2f, 0f, -1f, 0.1f, 5f);
    wave.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f)), 0.1f, 0.005f, 2f, 0f, -1f, 0.1f, 5f);
    wave.Color = mFluidColor;
    return wave.transform;
  }

  protected void DelayShowNextStep()
  {
    ShowNextStep(true);
  }

  protected void DelayResetKettleController()
  {
    // Once both puddings are counted, later calls return here without touching the kettle.
    if (mUncompletedNum <= 0)
    {
      return;
    }

    // Cleared so the next pudding's completion plays its effect again.
    mEffectPlayed = false;
    mUncompletedNum--;
    if (mUncompletedNum == 0)
    {
      mIsDone = true;
    }

    // GoBack's callback resets the kettle only while puddings remain, but sets mNeedCal in both
    // cases.
    mKettleController.GoBack(delegate
    {
      if (!mIsDone)
      {
        mKettleController.Reset();
      }

      mKettleController.mNeedCal = true;
    });
    if (mIsDone)
    {
      Common.PlaySoundEffect("Common:018");
      TweenParms tweenParms = new TweenParms();
      tweenParms.Prop("position", Vector3.right, true);
      HOTween.To(mKettle.transform, 2f, tweenParms);
      HOTween.To(mPuddingList[0].transform, 1f, "position", Vector3.right * 0.227f, true);
      HOTween.To(mPuddingList[1].transform, 1f, "position", Vector3.right * 0.038f, true);
      tweenParms = new TweenParms();
      tweenParms.Prop("position", mCameraPos.position);
      tweenParms.Prop("rotation", mCameraPos.rotation);
      // After the camera reaches cameraPos01, a further one-second wait passes before
      // ShowNextStep.
      tweenParms.OnComplete(delegate
      {
        Invoke("DelayShowNextStep", 1f);
      });
      HOTween.To(Camera.main.transform, 1f, tweenParms);
      mPuddingList[0].GetComponent<MeshCollider>().convex = false;
      mPuddingList[1].GetComponent<MeshCollider>().convex = false;
      AddFluidWave(mFluid[0]);
      AddFluidWave(mFluid[1]);
      mFluid[0].AddComponent<RenderQueueAdjust>().RenderQueue = 2000;
      mFluid[1].AddComponent<RenderQueueAdjust>().RenderQueue = 2000;
      return;
    }

    // For the first pudding: it slides 0.38 units left over one second, then the index becomes 1,
    // pudding 02 is activated and, a second later, made kinematic.
    TweenParms slideParms = new TweenParms();
    slideParms.Prop("position", Vector3.left * 0.38f, true);
    slideParms.OnComplete(delegate
    {
      mCurrentPuddingIndex++;
      if (mCurrentPuddingIndex < 2)
      {
        mPuddingList[mCurrentPuddingIndex].SetActive(true);
        Invoke("DelaySetRigibody", 1f);
      }
    });
    HOTween.To(mPuddingList[mCurrentPuddingIndex].transform, 1f, slideParms);
  }

  protected void DelaySetRigibody()
  {
    // Runs after the slide callback has advanced mCurrentPuddingIndex, so it targets the newly
    // shown pudding.
    mPuddingList[mCurrentPuddingIndex].GetComponent<Rigidbody>().isKinematic = true;
  }

  protected void OnPuddingCompleted()
  {
    if (!mEffectPlayed)
    {
      mEffectPlayed = true;
      AutoDestructParticleSystem.Generate(mPuddingList[mCurrentPuddingIndex].transform.FindChild("effect").gameObject, "Particles/donut_done/donut_done");
      Common.PlaySoundEffect("P002:005");
    }

    // The kettle may report completion more than once; the IsInvoking check keeps a single pending
    // reset, so mUncompletedNum drops once per pudding.
    if (!IsInvoking("DelayResetKettleController"))
    {
      Invoke("DelayResetKettleController", 1f);
    }
  }

  protected override PageNumber GetPageNum()
  {
    return PageNumber.P023;
  }
}
