/*
 * Plays named audio clips for the game through one persistent manager object. Clips are looked up
 * by name in the inspector-filled sfx and music lists. Background music goes through a single
 * channel, and effects go through a lazily built pool of 64 channels or through a controller on a
 * given target. The manager survives scene loads and re-parents itself under the main camera at
 * startup and on each level load, so pooled channels, which sit at its origin, follow the camera.
 * Every PlayBGM and PlaySFX overload funnels into one full overload, and the array overloads first
 * pick one name at random.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameUtils;

public class SoundManager : MonoBehaviour 
{
	public List<AudioClip> sfx;
	public List<AudioClip> music;
	
	private GameObject _sourceObject;
	private Camera _soundSource;
	
	private List<AudioSourceController> _sfxChannels;
	private AudioSourceController _bgmChannel;
	
	#region Initialization and destroyer
	//================================================
	//	SINGLETON
	//================================================	
	//Store the instance
	private static SoundManager _instance = null;
	
	/// <summary>
	/// Runs when the component is created, including through Instance(). It claims the static slot,
	/// survives scene changes, and calls the level-load handler once directly so the first scene
	/// also gets the camera parenting.
	/// </summary>
	private void Awake () 
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
		OnLevelWasLoaded(0);
	}
	
	//get Instance
	public static SoundManager Instance () 
	{
		// Lazily builds a new manager object when none exists; AddComponent runs Awake, which also
		// assigns _instance.
		if (_instance == null) 
		{
			GameObject go = new GameObject("SOUND MANAGER");
			_instance = go.AddComponent<SoundManager>();
		}
		return _instance;
	}
	
	void OnLevelWasLoaded(int level)
	{
		//set the sound manager as child of the current Camera - to update the distance correctly
		gameObject.transform.parent = Camera.mainCamera.transform;
		// Zeroed local position and rotation put the manager exactly on the camera.
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localEulerAngles = Vector3.zero;
	}
	
	/// <summary>
	/// Detaches from the camera; nothing here re-attaches it until the next level load.
	/// </summary>
	public void DeAttach()
	{
		gameObject.transform.parent = null;
	}
	
	public void StopAllSounds()
	{
		// Reading sfxChannels builds or refills the pool, so this may create channel objects
		// before stopping them.
		for (int i = 0; i < sfxChannels.Count; i++)
		{
			sfxChannels[i].Stop();
		}
		
		bgmChannel.Stop();
	}
	//================================================
	//	END OF SINGLETON BLOCK
	//================================================
	#endregion 
	
	#region Getters and Setters
	//================================================
	//	GETTERS AND SETTERS
	//================================================
	GameObject sourceObject
	{
		get
		{
			if(_sourceObject == null)
			{
				_sourceObject = new GameObject("Source Object Sound");	
			}
			return _sourceObject;
		}
	}
	
	public Camera soundSource
	{
		get
		{
			if(_soundSource == null)
			{
				_soundSource = Camera.mainCamera;
			}
			return _soundSource;
		}
		
		set
		{
			_soundSource = value;
		}
	}
	
	List<AudioSourceController> sfxChannels
	{
		get
		{
			// The getter keeps the pool at 64. First use creates 64 channels under the manager;
			// later reads drop entries Unity reports as destroyed and add new ones until the count
			// is back to 64.
			int sfxChannelCount = 64;
			if(_sfxChannels == null)
			{
				_sfxChannels = new List<AudioSourceController>();
				for(int i = 1; i <= sfxChannelCount; i++)
				{
					GameObject go = new GameObject("sfx channel");
					go.transform.parent = this.gameObject.transform;
					go.transform.localPosition = Vector3.zero;
					AudioSourceController asc = go.AddComponent<AudioSourceController>();
					asc.type = AudioSourceController.SOUND_TYPE.SFX;
					_sfxChannels.Add(asc);
				}
			}
			else
			{
				// Walks backwards so RemoveAt does not shift entries that are still to be checked.
				for(int i = _sfxChannels.Count-1; i >= 0; i--)
				{
					if( _sfxChannels[i] == null)
						_sfxChannels.RemoveAt(i);
				}
				while( _sfxChannels.Count < sfxChannelCount )
				{
					GameObject go = new GameObject("sfx channel");
					go.transform.parent = this.gameObject.transform;
					go.transform.localPosition = Vector3.zero;
					AudioSourceController asc = go.AddComponent<AudioSourceController>();
					asc.type = AudioSourceController.SOUND_TYPE.SFX;
					_sfxChannels.Add(asc);
				}
			}
			return _sfxChannels;
		}
	}
	
	public AudioSourceController bgmChannel
	{
		get
		{
			// Created on first use, and every PlayBGM call goes to this one controller.
			if(_bgmChannel == null)
			{
				GameObject go = new GameObject("bgm");
				go.transform.parent = this.gameObject.transform;
				go.transform.localPosition = Vector3.zero;
				_bgmChannel = go.AddComponent<AudioSourceController>();
				_bgmChannel.type = AudioSourceController.SOUND_TYPE.BMG;
			}
			return _bgmChannel;
		}
	}
	//================================================
	//	END OF GETTERS AND SETTERS
	//================================================
	#endregion
	
	#region PlayBGM

	public AudioSourceController PlayBGM(string audio, float volume, GameObject target)
	{
		// Looks the name up only in the music list and plays it looping. On a miss it logs and
		// returns null without calling the music channel.
		AudioClip sound = GetSoundByName(audio, SOUND_TYPE.MUSIC);
		if(sound != null)
		{			
			AudioSourceController bgmController = bgmChannel;
			bgmController.Play(sound, true, volume);
			return bgmController;
		}
		else
		{
			Debug.LogError("Sound Not Found:" + audio);
			return null;
		}
		
	}
	
	public AudioSourceController PlayBGM(string audio, GameObject target)
	{
		// Default music volume is 0.5.
		return PlayBGM(audio, 0.5f, target);
	}

	public AudioSourceController PlayBGM(string audio, float volume)
	{
		return PlayBGM(audio, volume, this.gameObject);
	}
	
	public AudioSourceController PlayBGM(string audio)
	{
		return PlayBGM(audio, 0.5f, this.gameObject);
	}
	#endregion
	
	#region PlayBMGArray
	
	public AudioSourceController PlayBGM(string[] audioArray, float volume, GameObject target)
	{
		string audio = GetRandomAudio(audioArray);
		return PlayBGM(audio, volume, target);
	}
	
	public AudioSourceController PlayBGM(string[] audioArray, GameObject target)
	{
		string audio = GetRandomAudio(audioArray);
		return PlayBGM(audio, 0.5f, target);
	}

	public AudioSourceController PlayBGM(string[] audioArray, float volume)
	{
		string audio = GetRandomAudio(audioArray);
		return PlayBGM(audio, volume, this.gameObject);
	}

	public AudioSourceController PlayBGM(string[] audioArray)
	{
		string audio = GetRandomAudio(audioArray);
		return PlayBGM(audio, 0.5f, this.gameObject);
	}
	#endregion
	
	#region PLAY SFX
	public AudioSourceController PlaySFX(string audio, float volume, bool loop, GameObject target, float soundRange)
	{
		AudioSourceController controller = null;
		// A null target or the manager itself means a pooled channel, and the first one not
		// playing is taken. With all 64 busy, controller stays null and the error branch logs.
		if(target == null || this.gameObject == target)
		{
			for (int i=0; i < sfxChannels.Count; i++)
			{
				if (! sfxChannels[i].IsPlaying())
				{
					controller = sfxChannels[i];
					break;
				}
			}
		}
		else
		{
			// Any other target gets its own controller, reused if already present, so effects on
			// that target share one source.
			controller = target.GetComponent<AudioSourceController>();
			if(controller == null)
				controller = target.AddComponent<AudioSourceController>();
			controller.type = AudioSourceController.SOUND_TYPE.SFX;
		}
		
		if(controller != null)
		{
			// The holding object is renamed to the clip name, which includes the target's own
			// object when a target is given.
			controller.gameObject.name = audio;
			AudioClip sound = GetSoundByName(audio, SOUND_TYPE.SFX);
			if(sound != null)
			{
				AudioSourceController asc = controller;
				asc.volume = volume;
				// Volume is set before Play; the 7.0 range passed by the shorter overloads reaches
				// the controller here.
				asc.Play(sound, loop, false, soundRange);
				asc.gameObject.transform.parent = (target == null) ? this.gameObject.transform : target.transform;
				return asc;		
			}else
				return null;
		}
		else
		{
			Debug.LogError("No SFX Channel found! Create more...");
			return null;
		}
		
	}
	
	public AudioSourceController PlaySFX(string audio, bool loop, GameObject target)
	{
		return PlaySFX(audio, 1.0f, loop, target, 7.0f);
	}
	
	public AudioSourceController PlaySFX(string audio, float volume)
	{
		return PlaySFX(audio, volume, false, null, 7.0f);
	}
	
	public AudioSourceController PlaySFX(string audio, GameObject target)
	{
		return PlaySFX(audio, 1.0f, false, target, 7.0f);
	}
	
	public AudioSourceController PlaySFX(string audio)
	{
		return PlaySFX(audio, 1.0f, false, null, 7.0f);
	}
	
	#endregion

	#region PLAY SFX ARRAY
	public AudioSourceController PlaySFX(string[] audioArray, float volume, bool loop, GameObject target)
	{
		string audio = GetRandomAudio(audioArray);
		return PlaySFX(audio, volume, loop, target, 7.0f);
	}
	
	public AudioSourceController PlaySFX(string[] audioArray, bool loop, GameObject target)
	{
		string audio = GetRandomAudio(audioArray);
		return PlaySFX(audio, 1.0f, loop, target, 7.0f);	
	}

	public AudioSourceController PlaySFX(string[] audioArray, GameObject target)
	{
		string audio = GetRandomAudio(audioArray);
		return PlaySFX(audio, 1.0f, false, target, 7.0f);
	}
	
	public AudioSourceController PlaySFX(string[] audioArray, float volume)
	{
		string audio = GetRandomAudio(audioArray);
		// These pass the manager itself as target, which takes the same pooled path as null.
		return PlaySFX(audio, volume, false, this.gameObject, 7.0f);
	}
	
	public AudioSourceController PlaySFX(string[] audioArray)
	{
		string audio = GetRandomAudio(audioArray);
		return PlaySFX(audio, 1f, false, this.gameObject, 7.0f);
	}
	
	#endregion
	
	
	#region UTILS
	/// <summary>
	/// Linear search by clip name: the first match wins and null entries are skipped. Any exception
	/// inside, such as from an unset list, is swallowed and yields null.
	/// </summary>
	AudioClip GetSoundByName(string name, SOUND_TYPE type)
	{
		try
		{
			switch (type)
			{
			case SOUND_TYPE.MUSIC:
				for(int i = 0; i < music.Count; i++)
				{
					if(music[i] != null && music[i].name == name)
						return music[i];
				}
				break;
			
			case SOUND_TYPE.SFX:
				for(int i = 0; i < sfx.Count; i++)
				{
					if(sfx[i] != null && sfx[i].name == name)
						return sfx[i];
				}
				break;
			}
		}catch{}
		return null;
	}
	
	
	string GetRandomAudio(string[] audioArray)
	{
		// The int overload of Random.Range excludes the upper bound, so for three names i is 0, 1
		// or 2.
		int i = Random.Range(0, audioArray.Length);
		string audio = audioArray[i];
		return audio;
	}		
	#endregion
}
