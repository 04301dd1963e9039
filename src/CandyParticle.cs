/*
 * Spawns one candy piece under "Art" and lets it fall as a physics body until it touches a
 * collider whose name is TargetName. It then sticks to that object: it is reparented to it, loses
 * its physics components and removes this script. IsAutoAttachment is static, so turning it off
 * stops the sticking for every candy at once.
 */
using UnityEngine;

public class CandyParticle : MonoBehaviour
{
	public int Id;
	public string TargetName = string.Empty;
	public bool IsCollision = false;
	public static bool IsAutoAttachment = true;
	
	public static CandyParticle Generate (int id, string targetName, bool isCollision = false)
	{
		// The integer Random.Range excludes its upper bound, so the prefab suffix is 1 to 5.
		GameObject go = WJUtils.InstantiatePrefab ("Entity/Items/Prefab/PR_candy0" + id + "_in_0" + Random.Range (1, 6), GameObject.Find ("Art"));
		
		CandyParticle c = go.AddComponent<CandyParticle> ();
		c.Id = id;
		c.TargetName = targetName;
		c.IsCollision = isCollision;
		
		return c;
	}
	
	void Start ()
	{
		this.gameObject.AddComponent<LBDragRigidBody> ();
		this.rigidbody.mass = 0.03f;
		this.rigidbody.rotation = Random.rotation;
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (!IsAutoAttachment)
			return;
		
		for (int i = 0; i < collision.contacts.Length; ++i) {
			if (collision.contacts [i].otherCollider.name == TargetName) {
				
				this.transform.parent = collision.gameObject.transform;
				// With IsCollision set, the collider is kept but moved to the Ignore Raycast
				// layer; otherwise the collider is destroyed.
				if (IsCollision) {
					this.gameObject.layer = LayerMask.NameToLayer ("Ignore Raycast");
				} else {
					Destroy (this.gameObject.collider);
				}
				
				Destroy (this.gameObject.GetComponent<LBDragRigidBody> ());
				
				Destroy (this.rigidbody);
				Destroy (this);
				break;
			}
		}
	}
}
