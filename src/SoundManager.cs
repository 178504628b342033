using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sound effects and music by clip name from Resources, on two audio sources.
/// </summary>
public class SoundManager : MonoBehaviour {

	public float sfxVolume = 1f;
	public float musicVolume = 1f;

	private AudioSource sfxSource;
	private AudioSource musicSource;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	private static SoundManager instance;

	public static SoundManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SoundManager>();
			}
			if (instance == null) {
				instance = new GameObject("SoundManager").AddComponent<SoundManager>();
			}
			return instance;
		}
	}

	void Awake () {
		sfxSource = gameObject.AddComponent<AudioSource>();
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
	}

	AudioClip GetClip (string name) {
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip)) {
			clip = Resources.Load<AudioClip>(name);
			clips[name] = clip;
		}
		return clip;
	}

	public void playSfx (string name) {
		sfxSource.PlayOneShot(GetClip(name), sfxVolume);
	}

	/// <summary>
	/// Interrupt stops the effect playing on the sfx source and plays this one in its place.
	/// </summary>
	public void playSfx (string name, float volume, SoundInterruptType interruptType) {
		sfxSource.Stop();
		sfxSource.clip = GetClip(name);
		sfxSource.volume = volume;
		sfxSource.Play();
	}

	public void playMusic (string name) {
		playMusic(name, 1);
	}

	/// <summary>
	/// loop 1 repeats the music, 0 plays it once.
	/// </summary>
	public void playMusic (string name, int loop) {
		musicSource.Stop();
		musicSource.clip = GetClip(name);
		musicSource.loop = loop != 0;
		musicSource.volume = musicVolume;
		musicSource.Play();
	}

	public void stopMusic () {
		musicSource.Stop();
	}
}
