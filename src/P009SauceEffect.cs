/*
 * Drives a sauce stream made of particles. Generate instantiates the sauce prefab and attaches
 * this component. Setting SauceId tints the particles, and Update keeps the emitter under the
 * bottle's point. Pour runs the stream briefly. Particles that hit SoftCakeMask paint the same
 * tint onto its drawing board.
 */
using UnityEngine;

/// <summary>
/// 浇酱效果
/// </summary>
public class P009SauceEffect : MonoBehaviour {
    
    public GameObject TargetPoint;			//对着的瓶口对象

    protected int mSauceId;
    protected Color mColor = Color.white;

    public static P009SauceEffect Generate(){
        P009SauceEffect se = WJUtils.InstantiatePrefab("Particles/Sauce/Sauce").AddComponent<P009SauceEffect>();
        se.name = "p009_sauce_effect";
        return se;
    }

    public int SauceId{
        get{ return mSauceId; }
        set{ 
            mSauceId = value;
            // The tint is cached so that collision painting uses exactly the particle color.
            mColor = QuerySauceColor(mSauceId);
            particleSystem.startColor = mColor;
        }
    }

    void Start () {
        particleSystem.Stop();

        gameObject.AddComponent<RenderQueueAdjust>().RenderQueue = 4001;
    }

    public Color QuerySauceColor(int sauceId){
        // Any id outside 1–5, including the default 0, falls back to red.
        Color targetColor = Color.red;
        switch(sauceId){
            case 1:    targetColor =  new Color32(255,219, 68,170); break;
            case 2:    targetColor =  new Color32( 68,239,255,170); break;
            case 3:    targetColor =  new Color32(255, 68,110,170); break;
            case 4:    targetColor =  new Color32(154,240, 64,170); break;
            case 5:    targetColor =  new Color32(255, 97,221,170); break;
        }
        return targetColor;
    }
    
    void Update(){
        if(TargetPoint){
            transform.position = PosIn3D();
        }
    }
    
    protected Vector3 PosIn3D(){
        Vector3 targetPos = UICamera.mainCamera.WorldToScreenPoint(TargetPoint.transform.position);
        // A fixed depth of 1.2 in front of the main camera turns the UI-space point into a 3D
        // spot.
        targetPos.z = 1.2f;
        targetPos = Camera.main.ScreenToWorldPoint(targetPos);
        return targetPos;
    }
    
    public void Pour(){
        // Cancelling first restarts the 0.3 s timer, so repeated calls keep the stream running
        // until 0.3 s after the last one.
        CancelInvoke("StopPour");
        particleSystem.Play();
        Invoke("StopPour",0.3f);
    }
    
    void StopPour(){
        CancelInvoke("StopPour");
        particleSystem.Stop();
    }

	ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[1];
	void OnParticleCollision(GameObject other){
		if(other.name == "SoftCakeMask"){
            particleSystem.GetCollisionEvents(other, collisionEvents);
			LBDrawingboard db = other.GetComponent<LBDrawingboard>();
            Vector3 v = collisionEvents[0].intersection;
			// A downward ray from one unit above the first hit is passed on.
			db.DrawPoint(new Ray(v + Vector3.up, Vector3.down),mColor, Vector2.one);
		}
	}
}
