/*
 * Fits the projector once, in Start, to its parent's renderer bounds, or to the collider bounds
 * when there is no renderer, and centres it on them. It stays disabled if there is no parent or
 * the parent has neither. After that, only the rotation is reset on each physics step, so it keeps
 * facing down while the position stays where Start put it.
 */
using UnityEngine;

public class CutGoodsProjector : MonoBehaviour {
    protected Projector mProjector;
    protected Quaternion mQuaternion = Quaternion.Euler(90, 0, 0);
    public float ProjectorScale = 0.25f;

    void Start () 
    {
        mProjector = gameObject.GetComponent<Projector>();
        mProjector.enabled = false;
        SetProjector();

    }

    private void SetProjector()
    {
        if (gameObject.transform.parent)
        {
            if (gameObject.transform.parent.renderer || gameObject.transform.parent.collider)
            {
                if (!mProjector.enabled)
                {
                    mProjector.enabled = true;
                }
                Bounds bounds = gameObject.transform.parent.renderer ? gameObject.transform.parent.renderer.bounds : gameObject.transform.parent.collider.bounds;
                // All three bound extents are summed, e.g. (0.2 + 0.2 + 0.4) × 0.25 gives 0.2.
                mProjector.orthographicSize = (bounds.size.x + bounds.size.z + bounds.size.y) * ProjectorScale;
                gameObject.transform.position = bounds.center;
                gameObject.transform.rotation = mQuaternion;
            }

           
        }

    }

    void FixedUpdate()
    {
        gameObject.transform.rotation = mQuaternion;
    }
}
