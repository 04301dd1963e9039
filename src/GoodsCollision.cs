/*
 * Forwards each physics collision on this object to the assigned EventCollider callback, when set.
 */
using UnityEngine;

public class GoodsCollision : MonoBehaviour {
    public EventCollider OnColliderEnter;
   
    void OnCollisionEnter(Collision collision)
    {
        if (OnColliderEnter != null)
        {
            OnColliderEnter(this.gameObject, collision);
        }
    }
   
    
}
