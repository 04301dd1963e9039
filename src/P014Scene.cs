/*
 * Runs a juicer step in which milk and then sugar are poured before the fruit is blended.
 * Initialize tweens the milk carton into place. The first milk touch opens the juicer cover, and
 * milk particle hits raise a milk surface. When the milk pour finishes, the sugar slides in. When
 * the sugar pour finishes, the camera moves to the stir view and the cover closes. The chosen
 * fruit pieces set a juice color, blended with white, which tints the kettle fill and is saved as
 * four byte channels when game data is recorded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P014Scene : P006Scene
{
    protected GameObject SugarPos;
    protected GameObject MilkPos;
    protected LBDragRigidBody mDragSugar;
    protected LBDragRigidBody mDragMilk;
    protected LBFluidWave mMilkWave;
    protected GameObject FruitPos;
    protected bool bShowCover = false;
    public float mPourMilkTime = 0;
    public float mPourSugarTime = 0;
    /// <summary>
    /// Five fruit colors, indexed by fruit id in the same order as AllFruitPieces P01 to P05.
    /// </summary>
    public List<Color> mAllColors = new List<Color>();
    public List<Color> mSeletedColors = new List<Color>();
    public Color mColor;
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
    }
    /// <summary>
    /// InitSugar and InitMilk must run before ShowMilk, because ShowMilk tweens mDragMilk toward
    /// MilkPos. mFruitCount is 1, so every mFluidWave and mSprayWater lookup below uses index 0.
    /// </summary>
    protected override void Initialize()
    {
        InitGameData();

        InitJuicer();
        InitPos();
        InitKettlesPos();
        InitKettleItem();
        InitKettles(1);

        InitSugar();
        InitMilk();
        ShowMilk();

        mFruitCount = 1;
        InitAllFruits();
        InitMilkFluidWave();

    }
    protected void InitMilkFluidWave()
    {
        mMilkWave = GameObject.Find("MilkFluid").GetComponent<LBFluidWave>();
        mMilkWave.GetComponent<ParticleCollision>().OnCollision += new ParticleCollision.EventOnParticleCollision(OnMilkWaveCollision);
        mMilkWave.BaseHeight = 1f;
        mMilkWave.Color = Color.white;
        mMilkWave.GetComponent<MeshRenderer>().enabled = false;
    }
    protected void InitAllFruits()
    {
        // Each id in mFruitID indexes both AllFruitPieces and mAllColors, so ids must lie in 0 to
        // 4.
        FruitPos = WJUtils.FindGameObjectByNameInAllChildren(Machine, "FruitPos");
        for (int i = 1; i <= 5; i++)
        {
            AllFruitPieces.Add(WJUtils.FindGameObjectByNameInAllChildren(FruitPos, "P0" + i));
            AllFruitPieces[i - 1].SetActive(false);
        }
        IniFruit();
    }
    protected void IniFruit()
    {
        mAllColors.Add(new Color32(239, 101, 110, 255));
        mAllColors.Add(new Color32(195, 230, 75, 255));
        mAllColors.Add(new Color32(249, 209, 65, 255));
        mAllColors.Add(new Color32(235, 226, 68, 255));
        mAllColors.Add(new Color32(222, 108, 109, 255));

        foreach (int i in mFruitID)
        {
            AllFruitPieces[i].SetActive(true);
            mSeletedColors.Add(mAllColors[i]);
        }
        // Averages the selected colors with white, alpha included. For one fruit with id 0, red is
        // (239/255 + 1) / 2 ≈ 0.969, green is (101/255 + 1) / 2 ≈ 0.698, blue ≈ 0.716, and alpha
        // is 1. Any count other than 1 to 3 leaves mColor as it was.
        switch (mFruitID.Count)
        {
            case 1:
                mColor = (mSeletedColors[0] + Color.white) / 2.0f;
                break;
            case 2:
                mColor = (mSeletedColors[0] + mSeletedColors[1] + Color.white) / 3.0f;
                break;
            case 3:
                mColor = (mSeletedColors[0] + mSeletedColors[1] + mSeletedColors[2] + Color.white) / 4.0f;
                break;
        }
        SetColor(mColor);
    }
    protected void InitPos()
    {
        WaterPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "WaterPos");

        CamPourPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamPourPos");
        CamStirPos = WJUtils.FindGameObjectByNameInAllChildren(Art, "CamStirPos");
    }
    protected void InitSugar()
    {
        mDragSugar = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_sugar").GetComponent<LBDragRigidBody>();
        mDragSugar.GetComponent<PourController>().OnObjectPourCompleted += new PourController.OnPourCompleted(OnSugarCompleted);
        mDragSugar.OnTouchBegin += new LBDragRigidBody.EventDragRigidBody(OnSugarTouchBegin);
        mDragSugar.OnTouchEnd += new LBDragRigidBody.EventDragRigidBody(OnSugarTouchEnd);
        mDragSugar.OnMoving += new LBDragRigidBody.EventDragRigidBody(OnSugarMoving);
        SugarPos = mDragSugar.GetComponent<PourController>().PourPos;
    }
    protected void InitMilk()
    {
        mDragMilk = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_milk").GetComponent<LBDragRigidBody>();
        mDragMilk.GetComponent<PourController>().OnObjectPourCompleted += new PourController.OnPourCompleted(OnMilkCompleted);
        mDragMilk.OnTouchBegin += new LBDragRigidBody.EventDragRigidBody(OnMilkTouchBegin);
        mDragMilk.OnTouchEnd += new LBDragRigidBody.EventDragRigidBody(OnMilkTouchEnd);
        mDragMilk.OnMoving += new LBDragRigidBody.EventDragRigidBody(OnMilkMoving);
        // MilkPos is the milk's own pour spot, the one its PourController returns it to.
        MilkPos = mDragMilk.GetComponent<PourController>().PourPos;
    }
    protected void OnSugarCompleted()
    {
        DisShowSugar();
    }
    protected void OnMilkCompleted()
    {
        ShowSugar();
    }
    protected void OnMilkTouchBegin(LBDragRigidBody drag)
    {
        // Nothing in this class clears the flag, and DisShowSugar closes the cover without
        // resetting it, so touching the milk opens the cover at most once.
        if (!bShowCover)
        {
            MoveJuicerCover(true);
            bShowCover = true;
        }
    }
    protected void OnMilkTouchEnd(LBDragRigidBody drag)
    {
    }
    protected void OnMilkMoving(LBDragRigidBody drag)
    {
    }
    protected void OnSugarTouchBegin(LBDragRigidBody drag)
    {

    }
    protected void OnSugarTouchEnd(LBDragRigidBody drag)
    {

    }
    protected void OnSugarMoving(LBDragRigidBody drag)
    {

    }
    protected void OnMilkWaveCollision(ParticleSystem.CollisionEvent info)
    {
        // Adds a ripple only once mAddWaveDuration has gone below zero, then resets it to 0.3, so
        // bursts of collisions do not each start a ripple.
        if (mAddWaveDuration < 0)
        {
            mMilkWave.AddWaveInWorldPosition(info.intersection, 0.6f, 0.15f, 5.0f, 0.2f, 1.0f, 0.6f, 1.8f);
            mAddWaveDuration = 0.3f;
        }
        // The milk surface stays hidden until the first particle lands, because InitMilkFluidWave
        // disables its renderer.
        if (mMilkWave.GetComponent<MeshRenderer>().enabled == false)
        {
            mMilkWave.GetComponent<MeshRenderer>().enabled = true;
        }
        // The height starts at 1 and is capped at 5, so it rises over about (5 - 1) / 0.015 ≈ 267
        // collisions.
        mMilkWave.BaseHeight += 0.015f;
        if (mMilkWave.BaseHeight > 5f)
        {
            mMilkWave.BaseHeight = 5f;
        }
    }
    protected override void DisShowFruitPieces()
    {
        // Subtracting a negative z moves the pieces down 0.01 and forward 0.035 per call, and they
        // are hidden once y falls below 0.38.
        FruitPos.transform.localPosition -= new Vector3(0f, 0.010f, -0.035f);
        if (FruitPos.transform.localPosition.y < 0.38f)
        {
            FruitPos.SetActive(false);
        }
    }
    /// <summary>
    /// This runs repeatedly, as the CancelInvoke by name shows. The first call reveals the kettle
    /// surface and starts the closing animation at 0.3 speed, and each later call raises it by 0.08
    /// until it reaches 8.
    /// </summary>
    protected override void WaterFlowToKettle()
    {
        if (mFluidWave[mFruitCount - 1].GetComponent<MeshRenderer>().enabled == false)
        {
            mFluidWave[mFruitCount - 1].GetComponent<MeshRenderer>().enabled = true;
            mJucierAnimator.CrossFade(Animator.StringToHash("PR_juicer_05_Close"), 0.1f);
            mJucierAnimator.speed = 0.3f;
        }
        (mFluidWave[mFruitCount - 1].GetComponent<Renderer>()).material.color = mColor;
        if (mFluidWave[mFruitCount - 1].BaseHeight >= 8f)
        {
            CancelInvoke("WaterFlowToKettle");
            mFluidWave[mFruitCount - 1].BaseHeight = 8f;
            mFlowWater.Stop();
            mSprayWater[mFruitCount - 1].Stop();
            // mIsStartStir keeps ShowNextStep from firing again if another call arrives after the
            // kettle is full.
            if (!mIsStartStir)
            {
                ShowNextStep(true);
                mIsStartStir = true;
            }
        }
        else
        {
            mFluidWave[mFruitCount - 1].BaseHeight += 0.08f;
        }
    }
    protected override void StartStirFruits()
    {
        mMilkWave.gameObject.SetActive(false);
        // mStirTime accumulates frame time on each call, so mShowKettle turns true on the first
        // call after half a second of stirring.
        if (mStirTime > 0.5f && mShowKettle == false)
        {
            mShowKettle = true;
        }
        if (mJuicerEffect.isPlaying == false)
        {
            mJuicerEffect.Play();
        }

        mStirTime += Time.deltaTime;
        // The fan tween shortens by 0.1 on each call while it is at least 0.3, which speeds the
        // fan up until the duration reaches about 0.2.
        if (mFanTweener.duration >= 0.3f)
        {
            mFanTweener.duration -= 0.1f;
        }
    }
    protected override void CompleteStirFruits()
    {
        mSprayWater[mFruitCount - 1].Stop();
        CancelInvoke("StartStirFruits");
        CancelInvoke("DisShowFruitPieces");
        // Both follow-ups start half a second after stirring ends. StopStirFtuits then repeats
        // every 0.1 seconds, and WaitForPlayWaterFlow runs once.
        InvokeRepeating("StopStirFtuits", 0.5f, 0.1f);
        Invoke("WaitForPlayWaterFlow", 0.5f);
        FruitPieces.Clear();
        if (mJuicerEffect.isPlaying)
        {
            mJuicerEffect.Stop();
        }

    }
    protected void ShowMilk()
    {
        Invoke("WaitForEnterSound", 0.3f);
        TweenParms parms = new TweenParms();
        // The camera moves to the pour view only after the carton has arrived, via the OnComplete
        // callback.
        parms.Prop("position", MilkPos.transform.position).OnComplete(() =>
        {
            MoveCameraToPourPos();
        });
        HOTween.To(mDragMilk.gameObject.transform, 1.0f, parms);
    }
    protected void DisShowMilk()
    {
        TweenParms parms = new TweenParms();
        // The offset is relative to the current local position, so each call moves the carton
        // another 1.2 along x and -0.2 along z.
        parms.Prop("localPosition", mDragMilk.gameObject.transform.localPosition + new Vector3(1.2f, 0.0f, -0.2f)).OnComplete(() =>
        {
        });
        HOTween.To(mDragMilk.gameObject.transform, 1.0f, parms);
    }
    protected void ShowSugar()
    {
        Invoke("WaitForEnterSound", 0.3f);
        TweenParms parms = new TweenParms();
        // SugarPos is the sugar's PourController.PourPos, taken in InitSugar.
        parms.Prop("position", SugarPos.transform.position).OnComplete(() =>
        {
        });

        HOTween.To(mDragSugar.gameObject.transform, 1.0f, parms);
    }

    protected override void OnFruitCollision(Collision col)
    {
    }

    /// <summary>
    /// Runs when the sugar pour completes. The camera, cover and sugar move at the same time, and
    /// the sugar slides off by the same offset DisShowMilk uses.
    /// </summary>
    protected virtual void DisShowSugar()
    {
        MoveCameraToStirPos();
        MoveJuicerCover(false);
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", mDragSugar.gameObject.transform.localPosition + new Vector3(1.2f, 0.0f, -0.2f)).OnComplete(() =>
        {
        });
        HOTween.To(mDragSugar.gameObject.transform, 1.0f, parms);
    }
    protected void WaitForEnterSound()
    {
        Common.PlaySoundEffect("P001:013");
    }
    protected override void MoveCameraToStirPos()
    {
        TweenParms parms = new TweenParms();
        // Position and rotation share one 1-second tween. The juicer becomes draggable, and the
        // hint and tip effects start, only once the camera has settled.
        parms.Prop("position", CamStirPos.transform.position).OnComplete(() =>
        {
            mDragJuicer.enabled = true;
            mJuicerAnim.PlayAnimation("PR_juicer_hint", WrapMode.Loop, 0.1f, 0.9f);
            mTipOk.emit = true;
        });
        parms.Prop("rotation", CamStirPos.transform.rotation);

        HOTween.To(Camera.main.gameObject.transform, 1.0f, parms);
    }
    protected override void OnNotifyRecordGameData()
    {
        base.OnNotifyRecordGameData();
        // The Color to Color32 conversion turns each 0 to 1 channel into a 0 to 255 byte, and each
        // byte is stored under its own key.
        Color32 color = mColor;
        SetData("P014_Color_R", color.r);
        SetData("P014_Color_B", color.b);
        SetData("P014_Color_G", color.g);
        SetData("P014_Color_A", color.a);
    }
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P014;
    }
}
