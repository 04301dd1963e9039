/*
 * Responds to NGUI presses on a touchable entity. Each press plays an animation named after this
 * object, plays the same animation on ConnectedObject if one is set, plays SoundID, and, when
 * HasEffect is set, adds a copy of EffectPrefab at EffectPoint.
 */
using UnityEngine;

public class TouchObject : Entity {
	public TouchObject ConnectedObject;
	public bool HasEffect;
	public GameObject EffectPrefab;
	public Transform EffectPoint;
	public string SoundID = "Common:003";
	// Use this for initialization
	void Start () {
	}
	
	void OnPress(bool isPressed) {
		// Presses are ignored while an animation is still playing, and releases do nothing.
		if(isPressed && !IsPlaying()) {
			PlayAnimation (gameObject.name, 0.1f, 0.9f);
			if(ConnectedObject != null) {
				ConnectedObject.PlayAnimation(ConnectedObject.name, 0.1f, 0.9f);
			}
			Common.PlaySoundEffect(SoundID);
			if(HasEffect) {
				GameObject eff = Instantiate(EffectPrefab) as GameObject;
				eff.transform.parent = EffectPoint;
				eff.transform.localPosition = Vector3.zero;
				eff.AddComponent<AutoDestructParticleSystem>();
			}
		}
	}
}
