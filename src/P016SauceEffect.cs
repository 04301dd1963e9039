/*
 * Sauce particle effect that tracks a UI target point in the 3D scene, pours in short bursts, and
 * paints its sauce color onto the SoftCakeMask drawing board wherever particles hit it.
 */
using UnityEngine;

public class P016SauceEffect : MonoBehaviour 
{
    public GameObject TargetPoint;

    protected int mSauceId;
    protected Color mColor = Color.white;

    /// <summary>
    /// Builds the effect from the sauce particle prefab and names it.
    /// </summary>
    public static P016SauceEffect Generate()
    {
        P016SauceEffect effect = WJUtils
            .InstantiatePrefab ("Particles/Sauce/Sauce")
                .AddComponent<P016SauceEffect>();
        effect.name = "p016_sauce_effect";

        return effect;
    }

    public int SauceId
    {
        get
        {
            return mSauceId;
        }
        // Setting the id looks up the sauce color and applies it both to new particles and to the
        // points painted on collision.
        set 
        {
            mSauceId = value;
            mColor = GameManager.Instance.QuerySauceColor(mSauceId);
			particleSystem.startColor = mColor;
        }
    }

    private void Awake()
    {
		particleSystem.Stop();
    }

    /// <summary>
    /// Stopped again here, drawn at render queue 4001, and parked at x 100 until a target point
    /// moves it.
    /// </summary>
    void Start () 
    {
		particleSystem.Stop();
		gameObject.AddComponent<RenderQueueAdjust>().RenderQueue = 4001;
        transform.position = new Vector3(100, 1, 1);
    }
    
    void Update () 
    {
        if (TargetPoint)
        {
            transform.position = PosIn3D();
        }
    }

    /// <summary>
    /// Projects the UI target to screen space, then back into the main camera's world at depth 0.8.
    /// </summary>
    protected Vector3 PosIn3D()
    {
        Vector3 point = UICamera.mainCamera.WorldToScreenPoint(TargetPoint.transform.position);
        point.z = 0.8f;
        point = Camera.main.ScreenToWorldPoint(point);
        return point;
    }

    /// <summary>
    /// Each call plays for 0.3 s; calling again cancels the pending stop, so repeated calls keep it
    /// pouring.
    /// </summary>
    public void Pour()
    {
        CancelInvoke("StopPour");
		particleSystem.Play();
        Invoke("StopPour", 0.3f);
    }

    private void StopPour ()
    {
        CancelInvoke("StopPour");
		particleSystem.Stop();
    }

    /// <summary>
    /// Holds one event, so only the first collision per callback is used; a ray cast straight down
    /// from one unit above that hit point paints the board.
    /// </summary>
    UnityEngine.ParticleSystem.CollisionEvent[] collisionEvents = new UnityEngine.ParticleSystem.CollisionEvent[1];
    void OnParticleCollision(GameObject other) {
        if (other.name == "SoftCakeMask")
        {
            particleSystem.GetCollisionEvents(other, collisionEvents);
            LBDrawingboard drawingboard = other.GetComponent<LBDrawingboard>();
            Vector3 pos = collisionEvents[0].intersection;
            drawingboard.DrawPoint(new Ray(pos + Vector3.up, Vector3.down), mColor, Vector2.one);
        }
    }
}
