/*
 * Keeps a downward projector fitted to its parent every frame. It is sized from the parent's
 * renderer or collider bounds and placed just above the parent's centre of mass or position. It
 * stays off while the parent has neither a renderer nor a collider.
 */
using UnityEngine;

public class GoodsProjector : MonoBehaviour {
    protected Projector mProjector;
    public float ProjectorScale = 0.25f;
	 void Start () 
    {
       mProjector = gameObject.GetComponent<Projector>();
       mProjector.enabled = false;
        // Calling Update once here places the projector before the first frame.
        Update();
      
	}
	 
	void Update () {

        if (gameObject.transform.parent)
        {
            if (gameObject.transform.parent.renderer || gameObject.transform.parent.collider)
            {
                if (!mProjector.enabled)
                {
                    mProjector.enabled = true;
                }
                Bounds bounds = gameObject.transform.parent.renderer ? gameObject.transform.parent.renderer.bounds : gameObject.transform.parent.collider.bounds;
                // Bounds of 0.4 by 0.2 give aspect 2 and size (0.4 + 0.2) × 0.25 = 0.15.
                mProjector.aspectRatio = bounds.size.x / bounds.size.z;
                mProjector.orthographicSize = (bounds.size.x + bounds.size.z) * ProjectorScale;

                gameObject.transform.position = ((gameObject.transform.parent.rigidbody ? gameObject.transform.parent.rigidbody.worldCenterOfMass : gameObject.transform.parent.position) + Vector3.up * 0.06f);
                gameObject.transform.rotation = Quaternion.Euler(90, 0, 0);
            }

           
        }


	}


}
