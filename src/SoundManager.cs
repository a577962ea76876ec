using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's clips by name at GameManager's sound volume, and loops the music at its music
/// volume.
/// </summary>
public class SoundManager : Singleton<SoundManager> {
	
	public AudioClip[] clips = new AudioClip[0];
	public AudioClip music;
	
	private AudioSource musicSource;
	private Dictionary<string, AudioSource> loops = new Dictionary<string, AudioSource>();
	
	protected override void Awake()
	{
		base.Awake();
		musicSource = new GameObject("Music").AddComponent<AudioSource>();
		musicSource.transform.parent = transform;
		musicSource.loop = true;
	}
	
	void Start()
	{
		musicSource.volume = Singleton<GameManager>.Instance.musicVolume;
		if(music != null)
		{
			musicSource.clip = music;
			musicSource.Play();
		}
	}
	
	void Update()
	{
		// Follows the music switch.
		musicSource.volume = Singleton<GameManager>.Instance.musicVolume;
	}
	
	public void PlaySound(string soundName)
	{
		PlaySound(soundName, gameObject);
	}
	
	/// <summary>
	/// Plays the clip once from the given object.
	/// </summary>
	public void PlaySound(string soundName, GameObject source)
	{
		AudioClip clip = FindClip(soundName);
		if(clip == null)
		{
			return;
		}
		AudioSource audioSource = source.GetComponent<AudioSource>();
		if(audioSource == null)
		{
			audioSource = source.AddComponent<AudioSource>();
		}
		audioSource.PlayOneShot(clip, Singleton<GameManager>.Instance.soundVolume);
	}
	
	public void PlayLoopedSound(string soundName)
	{
		PlayLoopedSound(soundName, Singleton<GameManager>.Instance.soundVolume);
	}
	
	/// <summary>
	/// One loop plays per name; asking again while it plays changes nothing.
	/// </summary>
	public void PlayLoopedSound(string soundName, float volume)
	{
		AudioClip clip = FindClip(soundName);
		if(clip == null || loops.ContainsKey(soundName))
		{
			return;
		}
		AudioSource loop = new GameObject(soundName).AddComponent<AudioSource>();
		loop.transform.parent = transform;
		loop.clip = clip;
		loop.loop = true;
		loop.volume = volume;
		loop.Play();
		loops[soundName] = loop;
	}
	
	public void StopLoopedSound(string soundName)
	{
		AudioSource loop;
		if(loops.TryGetValue(soundName, out loop))
		{
			loop.Stop();
			Destroy(loop.gameObject);
			loops.Remove(soundName);
		}
	}
	
	private AudioClip FindClip(string soundName)
	{
		foreach(AudioClip clip in clips)
		{
			if(clip.name == soundName)
			{
				return clip;
			}
		}
		return null;
	}
}
