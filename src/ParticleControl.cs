using UnityEngine;
#pragma warning disable 618

// Drives an effect's particle systems (and legacy emitters): emits for a while or until Stop, and
// with IsAutoDestroy removes the effect once the last particle is gone.
public class ParticleControl: MonoBehaviour {

	public bool IsAutoDestroy = true;
	// Seconds of emission counted from the last Emit; below 0 emits until Stop.
	public float EmitTime = -1;

	protected bool mIsEmitting = false;
	protected float mEmitStartTime;

	/// <summary>
	/// Puts the effect "Particles/name/name" under parent at localPos and starts it emitting until
	/// Stop (set EmitTime in the same frame to limit it). Null if the prefab can't be loaded.
	/// </summary>
	public static ParticleControl Generate(GameObject parent, Vector3 localPos, string name)
	{
		GameObject go = WJUtils.InstantiatePrefab("Particles/" + name + "/" + name, parent);
		if(go == null)
			return null;
		go.transform.localPosition = localPos;
		ParticleControl pc = go.AddComponent<ParticleControl>();
		pc.Emit(-1);
		return pc;
	}

	public void Emit(float seconds)
	{
		EmitTime = seconds;
		mEmitStartTime = Time.time;
		mIsEmitting = true;
		foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Play();
		}
		foreach(ParticleEmitter pe in GetComponentsInChildren<ParticleEmitter>())
		{
			pe.emit = true;
		}
	}

	public void Stop()
	{
		mIsEmitting = false;
		foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Stop();
		}
		foreach(ParticleEmitter pe in GetComponentsInChildren<ParticleEmitter>())
		{
			pe.emit = false;
		}
	}

	void Update()
	{
		if(mIsEmitting && EmitTime >= 0 && Time.time - mEmitStartTime >= EmitTime)
		{
			Stop();
		}
		if(IsAutoDestroy && !mIsEmitting && !IsAlive())
		{
			Destroy(gameObject);
		}
	}

	protected bool IsAlive()
	{
		foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			if(ps.IsAlive(true))
				return true;
		}
		foreach(ParticleEmitter pe in GetComponentsInChildren<ParticleEmitter>())
		{
			if(pe.particleCount > 0)
				return true;
		}
		return false;
	}
}
