/*
 * Plays an impact sound when this object hits something faster than MinSoundForce. The sound is
 * picked by both objects' CollisionTag types, with the key built as "other:self" and looked up in
 * CollisionSoundTemplate. Nothing plays if either tag is missing, if the key has no entry, or if
 * that sound is already playing.
 */
using UnityEngine;

public class CollisionAudioSource : MonoBehaviour
{
	public float MinSoundForce = 0.2f;
	public float SoundVolumeScale = 1;
	
	void OnCollisionEnter (Collision collision)
	{
		float soundForce = collision.relativeVelocity.magnitude;
		if (soundForce > MinSoundForce) {
			GameObject targetGo = null;
			if(collision.contacts.Length > 0){
				targetGo = collision.contacts[0].otherCollider.gameObject;
			}
			
			CollisionTag selfTag = this.gameObject.GetComponent<CollisionTag>();
			CollisionTag otherTag = targetGo != null ? targetGo.GetComponent<CollisionTag>() : null;
			if(selfTag != null && otherTag!=null)
			{
				string key = otherTag.TagType.ToString() + ":" + selfTag.TagType.ToString();
				CollisionSoundTemplate tmp = null;
				if(CollisionSoundTemplate.Dic().ContainsKey(key))
				{
					tmp = CollisionSoundTemplate.Tem(key);
				}
				if(tmp!=null && !Common.IsPlaySoundEffect(tmp.SoundID)){
					// The last argument is the relative speed times SoundVolumeScale. A speed of 2
					// with a scale of 0.5 gives 1.
					Common.PlaySoundEffect(	tmp.SoundID,0,false,collision.relativeVelocity.magnitude*SoundVolumeScale);
				}
			
			}
		}
	}
	
	
}
