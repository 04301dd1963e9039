using UnityEngine;

// Removes a one-shot effect once none of its particle systems has a particle left.
public class AutoDestructParticleSystem: MonoBehaviour {

	/// <summary>
	/// Plays the effect at path at a world position; its root ParticleSystem, or null if the
	/// prefab can't be loaded.
	/// </summary>
	public static ParticleSystem Generate(string path, Vector3 worldPos)
	{
		GameObject go = WJUtils.InstantiatePrefab(path);
		if(go == null)
			return null;
		go.transform.position = worldPos;
		return Attach(go);
	}

	/// <summary>
	/// Plays the effect at path under parent (resetTransform as WJUtils.InstantiatePrefab).
	/// </summary>
	public static ParticleSystem Generate(GameObject parent, string path, bool resetTransform = false)
	{
		GameObject go = WJUtils.InstantiatePrefab(path, parent, resetTransform);
		if(go == null)
			return null;
		return Attach(go);
	}

	protected static ParticleSystem Attach(GameObject go)
	{
		go.AddComponent<AutoDestructParticleSystem>();
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		if(ps == null)
		{
			ps = go.GetComponentInChildren<ParticleSystem>();
		}
		return ps;
	}

	// Checked each frame from the first one on, never at the moment it is added.
	void Update()
	{
		foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			if(ps.IsAlive(true))
				return;
		}
		Destroy(gameObject);
	}
}
