// Stand-in for the vendor SDK (WJSound2D): keeps real books of the sounds it plays, each on an AudioSource of its own.
using System.Collections.Generic;
using UnityEngine;

public class WJSound2D : MonoBehaviour
{
	public class PlayingEffectInfo
	{
		public AudioSource Source;
		internal bool Paused;
	}

	private static WJSound2D s_instance;
	private static int s_nextId = 1;

	private readonly Dictionary<int, PlayingEffectInfo> mEffects = new Dictionary<int, PlayingEffectInfo>();
	private AudioSource mOneShot;
	private AudioSource mMusic;

	// A hidden object "WJSound2D", made on first use and kept across level loads.
	private static WJSound2D Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("WJSound2D");
				go.hideFlags = HideFlags.HideInHierarchy;
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<WJSound2D>();
				s_instance.mOneShot = s_instance.NewSource("OneShot");
				s_instance.mMusic = s_instance.NewSource("BackgroundMusic");
			}
			return s_instance;
		}
	}

	// Each source sits on a child object of its own, so Source.audio is that source.
	private AudioSource NewSource(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = transform;
		return go.AddComponent<AudioSource>();
	}

	/// <summary>Plays the clip and returns its id (1, 2, 3...), or -1 if the clip can't be loaded.</summary>
	public static int PlayEffect(string path, bool isLoop, float volume, float delay)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
		{
			Debug.Log("WJSound2D.PlayEffect: no clip " + path);
			return -1;
		}
		WJSound2D sound = Instance;
		int id = s_nextId++;
		AudioSource source = sound.NewSource("Effect" + id);
		source.clip = clip;
		source.loop = isLoop;
		source.volume = volume;
		if (delay > 0) source.PlayDelayed(delay);
		else source.Play();
		sound.mEffects[id] = new PlayingEffectInfo { Source = source };
		Debug.Log("WJSound2D.PlayEffect(" + path + ", loop " + isLoop + ", volume " + volume + ", delay " + delay + ") id " + id);
		return id;
	}

	/// <summary>Plays the clip without an id; it is not tracked.</summary>
	public static void PlayEffectOneShot(string path, float volume = 1)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
		{
			Debug.Log("WJSound2D.PlayEffectOneShot: no clip " + path);
			return;
		}
		Instance.mOneShot.PlayOneShot(clip, volume);
		Debug.Log("WJSound2D.PlayEffectOneShot(" + path + ", volume " + volume + ")");
	}

	/// <summary>One looping music source; each call replaces what it plays.</summary>
	public static void PlayBackgroundMusic(string path, float volume = 1)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
		{
			Debug.Log("WJSound2D.PlayBackgroundMusic: no clip " + path);
			return;
		}
		AudioSource music = Instance.mMusic;
		music.Stop();
		music.clip = clip;
		music.loop = true;
		music.volume = volume;
		music.Play();
		Debug.Log("WJSound2D.PlayBackgroundMusic(" + path + ", volume " + volume + ")");
	}

	/// <summary>The effect's info, or null once it is stopped or finished.</summary>
	public static PlayingEffectInfo FindEffect(int soundId)
	{
		PlayingEffectInfo info;
		if (s_instance == null || !s_instance.mEffects.TryGetValue(soundId, out info)) return null;
		return info;
	}

	/// <summary>True while the effect plays; a paused effect counts as not playing.</summary>
	public static bool IsPlaying(int soundId)
	{
		PlayingEffectInfo info = FindEffect(soundId);
		return info != null && !info.Paused && info.Source.isPlaying;
	}

	public static void StopEffect(int soundId)
	{
		if (FindEffect(soundId) != null) s_instance.Drop(soundId);
	}

	public static void PauseEffect(int soundId)
	{
		PlayingEffectInfo info = FindEffect(soundId);
		if (info == null || info.Paused) return;
		info.Source.Pause();
		info.Paused = true;
	}

	public static void ResumeEffect(int soundId)
	{
		PlayingEffectInfo info = FindEffect(soundId);
		if (info == null || !info.Paused) return;
		info.Paused = false;
		info.Source.Play();
	}

	/// <summary>Stops every effect, tracked or one-shot; the background music goes on.</summary>
	public static void StopAllEffect()
	{
		if (s_instance == null) return;
		foreach (int id in new List<int>(s_instance.mEffects.Keys)) s_instance.Drop(id);
		s_instance.mOneShot.Stop();
	}

	private void Drop(int soundId)
	{
		AudioSource source = mEffects[soundId].Source;
		mEffects.Remove(soundId);
		source.Stop();
		Destroy(source.gameObject);
	}

	// Finished effects (not playing and not paused) leave the books.
	private void Update()
	{
		List<int> finished = new List<int>();
		foreach (KeyValuePair<int, PlayingEffectInfo> pair in mEffects)
		{
			if (!pair.Value.Paused && !pair.Value.Source.isPlaying) finished.Add(pair.Key);
		}
		foreach (int id in finished) Drop(id);
	}
}
