/*
 * Runs a frying scene in which the player drags a fryer basket up and down beside a machine
 * holding two donuts. Initialize finds the scene objects under Art, hooks their drag and collision
 * events, stops the particle systems and builds a looping shake tween. Every frame, Update moves
 * the bubble emitters onto the donuts and clamps the heights of the donuts and the basket. Moving
 * the basket within 411 screen units of the machine starts frying effects, the needle timer and a
 * repeating blend of three donut textures; moving it beyond 430 stops them. The blend sets
 * mDonutState to 2 and then 3, and the state is saved through SetData.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class P003Scene : PCookRoom
{
    public GameObject Art;
    protected LBFluidWave mFluidWave;
    protected LBDragRigidBody mRgDragFryer;
    protected GameObject Oil;
    protected GameObject Donut01;
    protected GameObject Donut02;
    protected GameObject Needle;
    protected GameObject FryerMachine;
    protected GameObject ColBotom;
    protected GameObject ColTop;
    protected GameObject FryerCenter;
    protected Sequence SeqMachineShake;
    /// <summary>
    /// One entry per child of PR_Macaroni, kept index-aligned with PR_MacaronisAnimator.
    /// </summary>
    protected List<GameObject> PR_Macaronis = new List<GameObject>();
    protected List<Animator> PR_MacaronisAnimator = new List<Animator>();
    protected ParticleSystem mOil02;
    protected ParticleSystem mSmoke;
    protected List<ParticleSystem> mOils01 = new List<ParticleSystem>();
    protected ParticleSystem mBubble01;
    protected ParticleSystem mBubble02;
    protected Material mDonutMat01;
    protected Material mDonutMat02;

    /// <summary>
    /// True between the start and stop branches of OnFryerMoving; it gates the donut drag sound and
    /// stops the start branch from re-running.
    /// </summary>
    protected bool bFried;
    /// <summary>
    /// Latches so that ShowNextStep runs only once per scene.
    /// </summary>
    protected bool bFriedOver;
    /// <summary>
    /// Set and cleared by the basket's collision enter and exit events.
    /// </summary>
    protected bool bColliderFryer;
    /// <summary>
    /// Shader blend weights, with 1 moved from the first to the third by SetDonutTexWeight in steps
    /// of 0.01.
    /// </summary>
    public float mDonutWeight01 = 1f;
    public float mDonutWeight02;
    public float mDonutWeight03;

    /// <summary>
    /// Becomes 2 when weight one reaches 0 and 3 when weight three passes 1.
    /// </summary>
    public int mDonutState = 1;   // 甜甜圈炸的狀態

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
        // Runs after the base setup, so every lookup below expects Art to already hold its
        // children.
        Initialize();
    }

    protected void Initialize()
    {
        InitDonut();
        InitFryer();
        InitNeedle();
        InitOil();
        InitMacaronis();

        Common.PlaySoundEffect("P003:002");
    }

    protected void InitOil()
    {
        // ---oil
        Oil = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_fryer_Oil");

        // Finds Oil_01_01 to Oil_01_05 and stores them at indices 0 to 4.
        for (int i = 1; i <= 5; i++)
        {
            mOils01.Add(WJUtils.FindGameObjectByNameInAllChildren(Art, "Oil_01_0" + i.ToString()).GetComponent<ParticleSystem>());
            mOils01[i - 1].Stop();
        }
        mOil02 = WJUtils.FindGameObjectByNameInAllChildren(Art, "Oil_02").GetComponent<ParticleSystem>();
        mOil02.Stop();

        // ---bubble
        mBubble01 = WJUtils.FindGameObjectByNameInAllChildren(Art, "Bubble_1").GetComponent<ParticleSystem>();
        mBubble01.Stop();
        // A rate of zero keeps the bubbles empty even while playing until SetDonutTexWeight raises
        // it.
        mBubble01.emissionRate = 0;

        mBubble02 = WJUtils.FindGameObjectByNameInAllChildren(Art, "Bubble_2").GetComponent<ParticleSystem>();
        mBubble02.Stop();
        mBubble02.emissionRate = 0;
    }

    private void EnableOilCollider()
    {
        mFluidWave.gameObject.GetComponent<BoxCollider>().enabled = false;
    }


    protected void InitDonut()
    {
        Donut01 = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_donut01");
        // Both donuts get drag handlers: touching one makes it non-kinematic, and dragging one
        // plays a sound.
        Donut01.rigidbody.WakeUp();
        mDonutMat01 = Donut01.GetComponent<Renderer>().material;
        Donut01.GetComponent<LBDragRigidBody>().OnDragging += OnDonut01Dragging;
        Donut01.GetComponent<LBDragRigidBody>().OnTouchBegin += OnDonut01TouchBegin;


        Donut02 = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_donut02");
        mDonutMat02 = Donut02.GetComponent<Renderer>().material;
        Donut02.GetComponent<LBDragRigidBody>().OnDragging += OnDonut02Dragging;
        Donut02.GetComponent<LBDragRigidBody>().OnTouchBegin += OnDonut02TouchBegin;
        Donut02.rigidbody.WakeUp();
    }

    protected void InitFryer()
    {
        // ---fryerbar
        mRgDragFryer = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_fryer_1").AddComponent<LBDragRigidBody>();
        // The basket's drag scale is 1.2 on y and zero on x and z, and LimitDragFryer bounds its
        // height as well.
        mRgDragFryer.UseGravity = false;
        mRgDragFryer.IsCenter = false;
        mRgDragFryer.MoveScale = new Vector3(0, 1.2f, 0);
        mRgDragFryer.OnDragging += OnFryerMoving;
        mRgDragFryer.OnTouchBegin += OnFryerTouchBegin;
        mRgDragFryer.OnTouchEnd += OnFryerTouchEnd;
        mRgDragFryer.GetComponent<TriggerEvent>().OnEventCollisionEnter += OnFryerCollisionEnter;
        mRgDragFryer.GetComponent<TriggerEvent>().OnEventCollisionExit += OnFryerCollisionExit;
        // A box collider is added in code and given its centre and size right after.
        mRgDragFryer.gameObject.AddComponent<BoxCollider>();
        mRgDragFryer.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0, -0.06f);
        mRgDragFryer.gameObject.GetComponent<BoxCollider>().size = new Vector3(0.11f, 0.09f, -0.2f);

        // ---fryer machine
        FryerMachine = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_fryer");

        ColBotom = WJUtils.FindGameObjectByNameInAllChildren(Art, "ColliderBottom"); // 讓炸爐震動
        ColBotom.GetComponent<TriggerEvent>().OnEventCollisionEnter += OnFryerCollsionBottom;

        ColTop = WJUtils.FindGameObjectByNameInAllChildren(Art, "ColliderTop");
        ColTop.GetComponent<TriggerEvent>().OnEventCollisionEnter += OnFryerCollsionTop;

        mSmoke = WJUtils.FindGameObjectByNameInAllChildren(Art, "Smoke").GetComponent<ParticleSystem>();

        // Center is looked up under the basket, so the donut clamp window in LimitDonutPos moves
        // with the basket.
        FryerCenter = WJUtils.FindGameObjectByNameInAllChildren(mRgDragFryer.gameObject, "Center");


        mSmoke.Stop();

        // Must come after FryerMachine is found, because the tween offsets its current
        // localPosition.
        ShakeMachine();
    }

    protected void InitNeedle()
    {
        Needle = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_fryer_3");
    }

    protected void InitMacaronis()
    {
        GameObject macaronis01 = WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_Macaroni");

        for (int i = 0; i < macaronis01.transform.childCount; i++)
        {
            PR_Macaronis.Add(macaronis01.transform.GetChild(i).gameObject);
            PR_MacaronisAnimator.Add(PR_Macaronis[i].transform.GetChild(0).GetComponent<Animator>());
            PR_MacaronisAnimator[i].speed = 0;
        }

        // Two cruet animators are appended after the macaroni ones. With 3 children, for example,
        // they land at indices 3 and 4, which the two lines after this one freeze.
        PR_MacaronisAnimator.Add(WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_cruet01").GetComponent<Animator>());
        PR_MacaronisAnimator.Add(WJUtils.FindGameObjectByNameInAllChildren(Art, "PR_cruet05").GetComponent<Animator>());
        PR_MacaronisAnimator[macaronis01.transform.childCount].speed = 0;
        PR_MacaronisAnimator[macaronis01.transform.childCount + 1].speed = 0;
    }

    protected LBFluidWave AddFluidWave(GameObject oil)
    {
        // Adds a wave surface with two waves placed at random within ±0.1 of the local origin.
        LBFluidWave fluidWave = oil.AddComponent<LBFluidWave>();
        fluidWave.PrecisionCircle = 8;
        fluidWave.Precision = 10;
        fluidWave.BaseHeight = 0.1f;
        fluidWave.MaxRange = 0.01f;

        for (int i = 0; i < 2; i++)
        {
            fluidWave.AddWaveInLocalPosition(
                new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f)),
                .1f, .005f, 2f, 0f, -1f, 0.1f, 5f);
        }
        fluidWave.Color = new Color(1, 1, 0.35f, 0.5f);

        return fluidWave;
    }

    protected void Update()
    {
        // Bubbles are placed before the clamps run, so they use the donut positions from before
        // this frame's clamp.
        BubblePosFollow();
        LimitDonutPos();
        LimitDragFryer();
    }

    protected void LimitDragFryer()
    {
        // Keeps the basket between local heights 0.28 and 0.55 and pins its x and z. At the top
        // the donuts turn kinematic so they stay in place.
        if (mRgDragFryer.transform.localPosition.y > 0.55f)
        {
            Donut01.rigidbody.isKinematic = true;
            Donut02.rigidbody.isKinematic = true;
            mRgDragFryer.transform.localPosition = new Vector3(-0.0008340168f, 0.55f, -0.3457533f);
        }
        else if (mRgDragFryer.transform.localPosition.y < 0.28f)
        {
            mRgDragFryer.transform.localPosition = new Vector3(-0.0008340168f, 0.28f, -0.3457533f);
        }
    }

    protected void LimitDonutPos()
    {
        // Clamps each donut's local y to a window from 0.1 below to 0.2 above the world y of
        // Center. For example, if the centre is at 0.3, the range is 0.2 to 0.5.
        Donut01.transform.localPosition = new Vector3(Donut01.transform.localPosition.x, Mathf.Clamp(Donut01.transform.localPosition.y, FryerCenter.transform.position.y - 0.1f, FryerCenter.transform.position.y + 0.2f), Donut01.transform.localPosition.z);
        Donut02.transform.localPosition = new Vector3(Donut02.transform.localPosition.x, Mathf.Clamp(Donut02.transform.localPosition.y, FryerCenter.transform.position.y - 0.1f, FryerCenter.transform.position.y + 0.2f), Donut02.transform.localPosition.z);
    }

    protected void BubblePosFollow()
    {
        mBubble01.gameObject.transform.position = new Vector3(Donut01.transform.position.x, Donut01.transform.position.y, Donut01.transform.position.z);
        mBubble02.gameObject.transform.position = new Vector3(Donut02.transform.position.x, Donut02.transform.position.y, Donut02.transform.position.z);
    }

    protected void OnDonut01TouchBegin(LBDragRigidBody sender)
    {
        sender.rigidbody.isKinematic = false;
    }

    /// <summary>
    /// The guard stops the sound from restarting on every drag event while it is still playing.
    /// </summary>
    protected void OnDonut01Dragging(LBDragRigidBody sender)
    {
        if (bFried && !bColliderFryer)
        {
            if (!Common.IsPlaySoundEffect("P003:007"))
                Common.PlaySoundEffect("P003:007");
        }
    }

    protected void OnDonut02TouchBegin(LBDragRigidBody sender)
    {
        sender.rigidbody.isKinematic = false;
    }

    protected void OnDonut02Dragging(LBDragRigidBody sender)
    {
        if (bFried && !bColliderFryer)
        {
            if (!Common.IsPlaySoundEffect("P003:007"))
                Common.PlaySoundEffect("P003:007");
        }
    }

    /// <summary>
    /// Makes the basket and both donuts dynamic so physics follows the drag.
    /// </summary>
    protected void OnFryerTouchBegin(LBDragRigidBody drag)
    {
        Common.PlaySoundEffect("Common:016");
        Donut01.rigidbody.isKinematic = false;
        Donut02.rigidbody.isKinematic = false;
        drag.rigidbody.isKinematic = false;
    }

    /// <summary>
    /// Freezes the basket where it is released and lifts the constraints that OnFryerMoving put on
    /// the donuts.
    /// </summary>
    protected void OnFryerTouchEnd(LBDragRigidBody drag)
    {
        Donut01.rigidbody.isKinematic = false;
        Donut02.rigidbody.isKinematic = false;
        drag.rigidbody.isKinematic = true;
        Donut01.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        Donut02.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }


    protected void OnFryerMoving(LBDragRigidBody drag)
    {
        // Freezes x, z and rotation so the donuts only rise and fall with the basket, while the
        // downward forces press them in.
        Donut01.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Donut02.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Donut01.rigidbody.AddForce(0, -2f, 0);
        Donut02.rigidbody.AddForce(0, -1f, 0);

        // Frying starts below 411 and stops above 430. The gap keeps small movements near the edge
        // from toggling the two branches back and forth.
        if (!bFried && drag.gameObject.QueryDistanceInScreen(FryerMachine) < 411)
        {

            if (!Common.IsPlaySoundEffect("P003:004"))
                Common.PlaySoundEffect("P003:004");
            if (!Common.IsPlaySoundEffect("P003:003"))
            {
                Common.PlaySoundEffect("P003:003");
                SeqMachineShake.Play();
            }

            // Each drag event while frying raises this sound by 0.1 until its volume reaches 1.
            if (Common.FindSound("P003:003").Source.audio.volume < 1)
                Common.FindSound("P003:003").Source.audio.volume += 0.1f;
            mSmoke.Play();
            mOil02.Play();

            SeqMachineShake.Play();
            mBubble01.Play();
            mBubble02.Play();
            foreach (ParticleSystem oil in mOils01)
            {
                oil.Stop();
            }

            foreach (Animator mac in PR_MacaronisAnimator)
            {
                mac.speed = 1;
            }

            // The needle turns every 0.1 s. RestoreNeedle is cancelled so the two do not fight,
            // and browning begins after 1 s at one step per 0.065 s.
            InvokeRepeating("RotateNeedle", 0, 0.1f);
            CancelInvoke("RestoreNeedle");
            InvokeRepeating("SetDonutTexWeight", 1, 0.065f);
            bFried = true;
        }

        // Reverses the start branch: it pauses the shake, swaps the needle timers, stops browning,
        // swaps the oil particles and freezes the animators.
        if (bFried && drag.gameObject.QueryDistanceInScreen(FryerMachine) > 430)
        {
            Common.PlaySoundEffect("P003:006");
			Common.PlaySoundEffect("P003:011");
            SeqMachineShake.Pause();
            CancelInvoke("RotateNeedle");
            InvokeRepeating("RestoreNeedle", 0, 0.05f);
            CancelInvoke("SetDonutTexWeight");

            mSmoke.Stop();
            mOil02.Stop();
            mBubble01.Stop();
            mBubble02.Stop();
            foreach (ParticleSystem oil in mOils01)
            {
                oil.Play();
            }

            foreach (Animator mac in PR_MacaronisAnimator)
            {
                mac.speed = 0;
            }

            // Resets the wave frequency that RotateNeedle raised by 1 per tick.
            Oil.GetComponent<LBSpriteSheet>().WaveFrequency = 600f;

            RestoreNeedle();
            bFried = false;
        }

        // 0.548 sits just under the 0.55 clamp, so donuts held kinematic at the top become dynamic
        // once the basket moves down.
        if (mRgDragFryer.transform.localPosition.y < 0.548f)
        {
            Donut01.rigidbody.isKinematic = false;
            Donut02.rigidbody.isKinematic = false;
        }
    }

    protected void OnFryerCollsionBottom(Collision col)
    {
        // Starts the shake, smoke and needle rotation but leaves bFried and the browning timer
        // untouched.
        if (col.collider.name == "ColliderBottom")
        {
            SeqMachineShake.Play();

            mSmoke.Play();
            InvokeRepeating("RotateNeedle", 0, 0.1f);
        }
    }

    protected void OnFryerCollisionEnter(Collision col)
    {
        bColliderFryer = true;
    }

    protected void OnFryerCollisionExit(Collision col)
    {
        bColliderFryer = false;
    }

    protected void OnFryerCollsionTop(Collision col)
    {
        return;
    }

    protected bool OnFryerMovingEnd(DragObject sender)
    {
        return true;
    }

    protected void ShakeMachine()
    {
        // Loops without end in yoyo mode: a 0.05 s move of (0.0005, 0, 0.0035) and back. It is
        // built once, then played and paused.
        SeqMachineShake = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
        SeqMachineShake.Append(HOTween.To(FryerMachine.transform, 0.05f, new TweenParms().Prop("localPosition", FryerMachine.transform.localPosition + new Vector3(0.0005f, 0, 0.0035f))));
    }

    protected void RotateNeedle()
    {
        // Raises the oil wave frequency by 1 per tick up to just over 1000.
        if (Oil.GetComponent<LBSpriteSheet>().WaveFrequency <= 1000)
            Oil.GetComponent<LBSpriteSheet>().WaveFrequency += 1;

        // Tests the y component of the rotation quaternion, not an angle in degrees.
        if (Mathf.Abs(Needle.transform.localRotation.y) > 0.85f)
            return;
        Needle.transform.localEulerAngles += new Vector3(0, -1f, 0);
    }

    protected void RestoreNeedle()
    {
        if (Needle.transform.localRotation.y <= 0.05f)
            return;
        Needle.transform.localEulerAngles += new Vector3(0, 1f, 0);
    }

    protected void SetDonutTexWeight()
    {
        // Phase one: weight one falls and weight two rises. At 0.01 per 0.065 s tick, this takes
        // about 100 ticks, or roughly 6.5 s.
        if (mDonutWeight01 > 0)
        {
            mDonutWeight01 -= 0.01f;
            mDonutWeight02 += 0.01f;
        }

        // Phase two: weight two falls and weight three rises, and the first tick here moves the
        // state to 2.
        if (mDonutWeight01 <= 0)
        {
            mDonutWeight01 = 0;
            mDonutWeight02 -= 0.01f;
            mDonutWeight03 += 0.01f;
            if (!bFriedOver)
            {
                ShowNextStep(false);
                mDonutState = 2;
                bFriedOver = true;
            }
        }

        // When weight three passes 1, after about another 100 ticks, the state becomes 3,
        // DamageFood is called and the timer stops itself.
        if (mDonutWeight03 > 1)
        {
            mDonutWeight03 = 1;
            mDonutState = 3;
            DamageFood();
            CancelInvoke("SetDonutTexWeight");
            return;
        }

        mDonutMat01.SetFloat("_TexWeight1", mDonutWeight01);
        mDonutMat01.SetFloat("_TexWeight2", mDonutWeight02);
        mDonutMat01.SetFloat("_TexWeight3", mDonutWeight03);
        mDonutMat02.SetFloat("_TexWeight1", mDonutWeight01);
        mDonutMat02.SetFloat("_TexWeight2", mDonutWeight02);
        mDonutMat02.SetFloat("_TexWeight3", mDonutWeight03);
        // Emission follows 151 × weight two. For example, 0.5 gives 75.5. Once the rate reaches
        // 150 or more it is no longer updated, so the later fall of weight two leaves it high.
        if (mBubble01.emissionRate < 150)
        {
            mBubble01.emissionRate = 151 * mDonutWeight02;
            mBubble02.emissionRate = 151 * mDonutWeight02;
        }
    }

    protected override void OnNotifyRecordGameData()
    {
        base.OnNotifyRecordGameData();
        // Records the final state under the P003_State key.
        SetData("P003_State", mDonutState);
    }
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P003;
    }
}
