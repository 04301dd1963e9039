/*
 * A pouring particle effect that follows a UI target point, placed in the main camera's scene at a
 * fixed depth plus OffSet. Pour plays the particles for 0.3 s, and each call restarts that timer.
 * Trigger contact with a collider named CylinderrTrigger also plays or stops the particles and the
 * mSound loop and keeps bTrigger up to date.
 */
using UnityEngine;

public class P017SauceEffect : MonoBehaviour {
	
    protected int mSauceId;

    protected Color mColor = Color.white;

	public Vector3 OffSet = Vector3.zero;

	public GameObject TargetPoint;

	public bool bTrigger;

    public string mSound;

    public int SauceId {
        get { return mSauceId; }
        set {
            mSauceId = value;
            // Setting the id refreshes mColor; ids outside 1 to 5 give red.
            mColor = QuerySauceColor(mSauceId);
        }
    }

	// Use this for initialization
    void Start () {
		// Starts stopped, so only Pour or a trigger contact emits.
		particleSystem.Stop();
        
        gameObject.AddComponent<RenderQueueAdjust>().RenderQueue = 4001;
	}

    public Color QuerySauceColor(int sauceId) {
        Color color = Color.red;
        switch (sauceId) {
            case 1:
                color = new Color32(254, 184, 58, 255);
                break;
            case 2:
                color = new Color32(131, 234, 254, 255);
                break;
            case 3:
                color = new Color32(247, 108, 54, 255);
                break;
            case 4:
                color = new Color32(103, 59, 17, 255);
                break;
            case 5:
                color = new Color32(163, 246, 75, 255);
                break;
        }
        return color;
    }

	// Update is called once per frame
	void Update () 
	{
		if (TargetPoint)
		{
			transform.position = PosIn3D();
		}
	}
	
	protected Vector3 PosIn3D()
	{
        Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(TargetPoint.transform.position);
		// Fixed 1.3 units in front of the main camera.
		pos.z = 1.3f;
		pos = Camera.main.ScreenToWorldPoint(pos);
		pos += OffSet;
		return pos;
	}
	
	// 倒出调味料
	public void Pour()
	{
        // Cancels the pending stop, so rapid pours extend emission: calls at 0 and 0.2 s stop it
        // at 0.5 s.
        CancelInvoke("StopPour");
		particleSystem.Play();
        Invoke("StopPour", 0.3f);
	}

    void StopPour() {
        CancelInvoke("StopPour");
        particleSystem.Stop();
    }
	
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "CylinderrTrigger")
		{
			particleSystem.Play();
			bTrigger = true;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.name == "CylinderrTrigger")
		{
            // Stay fires on every physics step, so the sound starts only when it is not already
            // playing.
            if (!Common.IsPlaySoundEffect(mSound)) {
                Common.PlaySoundEffect(mSound);
			}
			bTrigger = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.name == "CylinderrTrigger")
		{
			particleSystem.Stop();
            Common.StopSoundEffect(mSound);
			bTrigger = false;
		}
	}
}
