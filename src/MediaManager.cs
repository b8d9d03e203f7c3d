/*
 * Plays the game's music and sound effects through AudioSource components it adds to its own
 * GameObject, finding each clip by enum value in the serialized media list. The first instance to
 * wake becomes the static Instance. Dashboard music, plain effects and wheel flicks play only
 * while their volume is above 0.9, so those volumes work as on and off switches rather than
 * levels. Plain effects share one source, wheel flicks rotate over six, and channel effects get a
 * fresh source per type that a coroutine frees once it stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class MediaManager : MonoBehaviour
{
	[SerializeField]
	SoundFXStruct[]	m_mediaList;

	AudioSource		musicSource;
	/// <summary>
	/// One source serves every PlaySoundFX call, so a new effect cuts off the one before it.
	/// </summary>
	AudioSource		sfxSource;
	/// <summary>
	/// Created lazily by PlayDashboardMusic; while it is null, the MusicVolume setter only stores
	/// the value.
	/// </summary>
	AudioSource		dashboardMusic;
	/// <summary>
	/// Six sources let overlapping flicks play at once; WheelFlickSFX indexes this array directly,
	/// so indices must be 0 to 5.
	/// </summary>
	AudioSource[] m_WheelSoundSource; //Wheel Sound fx
	float 			musicVolume = 0.5f;
	float 			soundFXVolume = 1f;

	/// <summary>
	/// Holds at most one live source per effect type; PlaySoundFXChannel adds entries and
	/// StopSoundFXChannel removes them.
	/// </summary>
	Dictionary<SoundFXTypes, AudioSource> channelLibrary;

	public enum SoundFXTypes
	{
		NONE,

		BUTTON_CLICK,
		CORRECT_ANSWER,
		DAILY_REWARDS,
		IN_APP_PURCHASE,
		MAIN_MENU,
		QUESTION_TIMER,
		TOURNAMENT,
		USE_CHEAT,
		WHEEL_SPIN,
		WHISTLE,
		WRONG_ANSWER,
		WHEEL_FLICK, //Redo event wheel flicking sound fx
		DASHBOARD_MUSIC, //Dashboard background music file
		LEVEL_UP, //Level up sound fx
		TIMER_COUNTDOWN //Timer count down sound fx
	};

	public	static	MediaManager	Instance{get; private set;}

	public	float	MusicVolume
	{
		// Example: setting 0.5 pauses running dashboard music and setting 1 resumes it; the value
		// is stored either way.
		set{musicVolume = value;
			if(dashboardMusic != null)
			{
				if(musicVolume > 0.9f)
				{
					PlayDashboardMusic();				
				}
				else
				{
					PauseDashboardMusic();
				}
			}

		}

		get{return musicVolume;}

	}

	public	float	SoundFXVolume
	{
		set{soundFXVolume = value;}
		get{return soundFXVolume;}
	}

	// Use this for initialization
	void Awake () 
	{
		// Only the first instance becomes Instance, but every instance still adds its own sources
		// below; MusicVolume is set here before dashboardMusic exists, so it only stores 1.
		if( Instance == null )
		{
			Instance = this;
			MusicVolume = 1f;
			SoundFXVolume = 1f;
		}

		m_WheelSoundSource = new AudioSource[6];
		for(int i =0; i<m_WheelSoundSource.Length;i++)
		{
			m_WheelSoundSource[i] = gameObject.AddComponent<AudioSource>();
		}
		musicSource = gameObject.AddComponent<AudioSource>();
		sfxSource = gameObject.AddComponent<AudioSource>();

		channelLibrary = new Dictionary<SoundFXTypes, AudioSource>();
	}

	public	void	PlayMusic(AudioClip audioClip)
	{
		musicSource.clip = audioClip;
		musicSource.volume = musicVolume;
		musicSource.loop = false;

		musicSource.Play();
	}

	public void PlayDashboardMusic()
	{
		if(dashboardMusic == null)
		{
			dashboardMusic = gameObject.AddComponent<AudioSource>();
		}

		if(dashboardMusic.clip == null)
		{
			// The clip is looked up only while none is set; if the matching entry has no clip, the
			// source stays without one.
			AudioClip clip = Array.Find(m_mediaList, s => s.m_SoundFXType == SoundFXTypes.DASHBOARD_MUSIC).m_audioClip;

			if(clip != null)
			{
				dashboardMusic.clip = clip;
			}
		}

		dashboardMusic.volume = musicVolume;
		dashboardMusic.loop = true;

		// Below the threshold the source is set up but not started.
		if(dashboardMusic.volume > 0.9f)
		{
			if(dashboardMusic.isPlaying)
			{
				dashboardMusic.UnPause();
			}
			else
			{
				dashboardMusic.Play();
			}		
		}
	}

	public void PauseDashboardMusic()
	{
		if(dashboardMusic != null)
		{
			dashboardMusic.Pause();
		}
	}

	public	void	PlaySoundFX(SoundFXTypes type, bool loop=false)
	{
		if(soundFXVolume > 0.9f)
		{
			AudioClip clip = Array.Find(m_mediaList, s => s.m_SoundFXType == type).m_audioClip;

			sfxSource.clip = clip;
			sfxSource.volume = soundFXVolume;
			sfxSource.loop = loop;

			sfxSource.Play();		
		}
	}

	public	void	StopAllSoundFX()
	{
		// Touches only the shared effect source, leaving channel and wheel sources playing;
		// clearing the clip makes a second call do nothing.
		if(sfxSource.clip != null)
		{
			sfxSource.Stop();
			sfxSource.clip = null;
		}
	}

	public void WheelFlickSFX(int i,SoundFXTypes type, bool loop = false)
	{
		if(soundFXVolume > 0.9f)
		{
			AudioClip clip = Array.Find(m_mediaList, s => s.m_SoundFXType == type).m_audioClip;

			m_WheelSoundSource[i].clip = clip;
			m_WheelSoundSource[i].volume = soundFXVolume;
			m_WheelSoundSource[i].loop = loop;
			m_WheelSoundSource[i].Play();		
		}
	}

	public void PlaySoundFXChannel(SoundFXTypes type, bool loop = false)
	{
		// Stopping first frees the key, so the Add below does not throw on a repeated call for the
		// same type; unlike PlaySoundFX, no volume check is made.
		StopSoundFXChannel(type);

		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		AudioClip clip = Array.Find(m_mediaList, s => s.m_SoundFXType == type).m_audioClip;

		newSource.clip = clip;
		newSource.volume = soundFXVolume;
		newSource.loop = loop;
		newSource.Play();

		channelLibrary.Add(type, newSource);

		// A looping clip keeps its source until StopSoundFXChannel is called.
		StartCoroutine(onAudioComplete(type, newSource));
	}

	public	void	StopSoundFXChannel(SoundFXTypes type)
	{
		AudioSource thisSource;

		if(channelLibrary.ContainsKey(type) && channelLibrary.TryGetValue(type, out thisSource))
		{
			thisSource.Stop();
			// Destroy removes the component, so the waiting coroutine sees the source stopped or
			// null and ends.
			Destroy(thisSource);
			channelLibrary.Remove(type);
		}
	}

	/// <summary>
	/// Waits until the clip ends, or the source is destroyed, and then frees the channel if it is
	/// still this source's.
	/// </summary>
	IEnumerator onAudioComplete(SoundFXTypes type, AudioSource source)
	{
		while(source != null && source.isPlaying)
		{
			yield return null;
		}
		AudioSource current;
		if(channelLibrary.TryGetValue(type, out current) && current == source)
		{
			StopSoundFXChannel(type);
		}
	}
}
