/*
 * Keeps the game's audio on one persistent object: a looping AudioSource plays music, and an
 * AudioSource per sound clip is added to the same GameObject on demand and cached in
 * _soundsHashtable by clip name. Music and sound settings are read from PlayerPrefs in Awake and
 * written back by the switch and save methods. Update removes cached sources that have finished
 * playing, so one-shot sounds do not pile up as components. Awake must run before other members
 * because it creates the table and the music source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : BaseBehaviour {
	private const string soundVolumeKey = "soundVolumeKey";	
	private const string musicVolumeKey = "musicVolumeKey";
	
	private AudioSource _backgroundSource;
	private Hashtable _soundsHashtable;
	private bool _isInit;
	private bool _isBusy;
	
	private float _pitch = 1.0f;	
	private float _musicVolume = 0.5f;
	private float _soundVolume = 1.0f;
	
	public SoundController() {
	}

	public override void Awake() {
        _soundsHashtable = new Hashtable();
        _backgroundSource = this.gameObject.AddComponent<AudioSource>();
        _backgroundSource.playOnAwake = false;
		// A panLevel of 0 makes the source 2D, so its position does not change what is heard.
		_backgroundSource.panLevel = 0.0f;
        _backgroundSource.loop = true;
		_backgroundSource.pitch = this._pitch;
		_backgroundSource.volume = this._musicVolume;
                
        this.gameObject.isStatic = true;
        // Survives scene loads, so music continues across scenes.
        MonoBehaviour.DontDestroyOnLoad(this.gameObject);

        _isInit = true;
		
		// Stored values only act as off switches: a stored 0 gives 0, and any other value or a
		// missing key gives 0.5 for music and 1 for sounds.
		this.musicVolume = PlayerPrefs.HasKey(musicVolumeKey) && (PlayerPrefs.GetFloat(musicVolumeKey) == 0.0f) ? 0.0f : 0.5f; 		
		this.soundVolume = PlayerPrefs.HasKey(soundVolumeKey) && (PlayerPrefs.GetFloat(soundVolumeKey) == 0.0f) ? 0 : 1; 
    }
	
	///------------------------------------
	/// setters & getters
	///------------------------------------
	
	public float pitch {
		get { return _pitch; }
		set {
			_pitch = value;
			_backgroundSource.pitch = _pitch;
			
			// Applies to every cached sound source and skips entries whose component was
			// destroyed.
			foreach (AudioSource source in _soundsHashtable.Values) {
				if (null == source) {
					continue;
				}
				
				source.pitch = _pitch;
			}
		}
	}
	
	public override void dealloc() {
		// Without Awake the table and music source do not exist, so there is nothing to release.
		if (false == _isInit) {
			return;
		}
		
		// The table is cleared first; stopAllSounds(false) then stops every sound component on the
		// object without destroying it.
		_soundsHashtable.Clear();		
		stopAllSounds(false);
		stopMusic();
		_backgroundSource = null;		
		base.dealloc();
	}

	///------------------------------------
	/// public methods
	///------------------------------------
	
	public void playMenu1() {		
		playMusic("LUCHA_MENU_1_Am_90bpm_2");
	}
	
	public void playMenu2() {		
		playMusic("LUCHA_MENU_2_Cm_63bpm_SHORT");
	}

	public void btnClick() {
        playSound("menu/MENU_BUTTON");
	}
	
	public void menuScroll() {
		playSound("menu/MENU_SCROLL");
	}
		
	public void zombieDeath() {
        // Integer Random.Range excludes its upper bound, so this picks zombie_death_1 or
        // zombie_death_2.
        playGameSound("zombie_death_" + UnityEngine.Random.Range(1, 3));
	}
	
	public void moveToCamera() {
		GameObject camera = GameObject.FindGameObjectWithTag(GameConstants.kMainCameraTag);
        
		if (null == camera) {
			return;
		}
		gameObject.transform.position = camera.transform.position;
	}
	
	public void switchMusic() {
		// Toggles between 0 and 0.5 only; any other value, such as the 0.2 used during the
		// mini-game, becomes 0.5.
		musicVolume = (musicVolume == 0.5f) ? 0.0f : 0.5f; 		
		
		PlayerPrefs.SetFloat(musicVolumeKey, musicVolume);
		PlayerPrefs.Save();
	}
	
	public void save() {
		PlayerPrefs.SetFloat(musicVolumeKey, musicVolume);
		PlayerPrefs.SetFloat(soundVolumeKey, soundVolume);
		PlayerPrefs.Save();
	}
	
	public void switchSound() {
		// Any value other than 1 becomes 1, and 1 becomes 0.
		soundVolume = (soundVolume == 1.0f) ? 0 : 1; 		
		
		PlayerPrefs.SetFloat(soundVolumeKey, soundVolume);
		PlayerPrefs.Save();
	}
	
	public float musicVolume {
		set {
			this._musicVolume = value;
			this._backgroundSource.volume = this._musicVolume;
		}
		
		get { return this._musicVolume; }
	}

	public float soundVolume {
		get { return _soundVolume; }
		
		set {
			this._soundVolume = value;	
			setAllSoundsVolume(this._soundVolume);
		}
	}

	public void stopAllSounds(bool useDestroy = true) {
		AudioSource[] sources = this.gameObject.GetComponents<AudioSource>();
		foreach (AudioSource source in sources) {
			if ((source == _backgroundSource) || (null == source)) {
				continue;
			}
			source.Stop();
	
			if (!useDestroy) {
				continue;
			}
			
			GameObject.Destroy(source);
		}
	}

    public void setAllSoundsVolume(float soundVolume) {
        AudioSource[] sources = this.gameObject.GetComponents<AudioSource>();
        foreach (AudioSource source in sources) {
            if ((source == _backgroundSource) || (null == source)) {
                continue;
            }
            
			// Each source's current volume is stored in its spread field before being overwritten,
			// so restoreAllSoundsVolumes can put it back; a second call before restoring
			// overwrites that stored value.
			source.spread = source.volume;		
            source.volume = soundVolume;
        }
    }
	
	public void restoreAllSoundsVolumes() {
		AudioSource[] sources = this.gameObject.GetComponents<AudioSource>();
		foreach (AudioSource source in sources) {
			if ((source == _backgroundSource) || (null == source)) {
				continue;
			}
			
			source.volume = source.spread;
		}
	}

    public void stopMusic() {
        this._backgroundSource.Stop();
        this._backgroundSource.clip = null;
    }

    public AudioSource playGameSound(string audioClipName, float volume = -1) {
        return playSound("game/" + audioClipName, volume);
    }
    
    public AudioSource playSound(string audioClipName, float volume = -1)  {
		// Returns null when sounds are disabled or muted, so callers must allow for a null source.
		if (!isEnableSounds || (0.0f == _soundVolume)) {
            return null;
        }
        
        AudioSource source = this.audioSourceByName(audioClipName);
		source.Stop();
		// -1 keeps the source's current volume.
		source.volume = (volume != -1)  ? volume : source.volume;
		source.Play();
		
        return source;
    }

    public void stopSound(string audioClipName) {
		
		// Uses the name part of the path as the key, the same key audioSourceByName stores under.
		if (!this._soundsHashtable.ContainsKey(PathUtils.getNameByPath(audioClipName))) {
			return;
		}
		
		AudioSource source = this.audioSourceByName(audioClipName);		
		source.Stop();		
		this._soundsHashtable.Remove(PathUtils.getNameByPath(audioClipName));
		GameObject.Destroy(source);
	}
	
	public void playMusic(string audioClipName) {
        if (!isEnableMusic) {
            return;
        }
        
		// The same clip already loaded is not restarted; the object is only moved to the camera.
		if ((null != this._backgroundSource.clip) && (this._backgroundSource.clip.name == audioClipName)) {
			this.moveToCamera();
			
			return;
		}
		
		AudioClip clip = Resources.Load("sounds/music/" + audioClipName) as AudioClip;
		// A missing clip is only logged; the current music is still stopped and a null clip
		// assigned.
		if (null == clip) {
			Debug.LogError("Not found music with name: " + audioClipName);
		}
		
		this.stopMusic();
		this.moveToCamera();
		
		this._backgroundSource.clip = clip;
		this._backgroundSource.Play();
	}

    private AudioSource audioSourceByName(string name) {
        AudioSource source = null;

        // The cache key is the name part of the path while loading uses the full path, so two
        // paths with the same file name share one source.
        string resourceName = PathUtils.getNameByPath(name);
        
		if (this._soundsHashtable.ContainsKey(resourceName)) {
			source = (AudioSource)this._soundsHashtable[resourceName];
            if (null != source) {
                return source;
            }
            
            // An entry whose component was destroyed is dropped and a new source is made below.
            this._soundsHashtable.Remove(resourceName);			
		}
		
		source = this.gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
		source.panLevel = 0.0f;
        source.loop = false;
		source.volume = this._soundVolume;
		source.pitch = this._pitch;
		
		AudioClip clip = Resources.Load("sounds/sound/" + name) as AudioClip;
		if (null == clip) {
			Debug.LogError("Not found sound with name: " + name);
		}
		source.clip = clip;
		this._soundsHashtable.Add(resourceName, source);
				
		return source;
	}
	
	///------------------------------------
	/// Monobehaviour methods
	///------------------------------------
	
	private void Update() {
		// Guard that keeps the cleanup from running again while it is already in progress.
		if (this._isBusy) {
			return;
		}
		this._isBusy = true;
		
		List<AudioSource> cleanedSources = new List<AudioSource>();
		
		// Finished sources are collected first because stopSound removes entries from the table,
		// which cannot happen while enumerating it.
		foreach (AudioSource source in this._soundsHashtable.Values) {
			if ((null == source) || source.isPlaying) {
				continue;
			}
			
			cleanedSources.Add(source);
		}
		
		foreach (AudioSource source in cleanedSources) {
			// A source whose clip was not found has no name to stop it by; it stays for reuse.
			if ((null == source) || (null == source.clip)) {
				continue;
			}
			
			// stopSound stops, unregisters and destroys the source, found by its clip's name.
			this.stopSound(source.clip.name);
		}
		
		this._isBusy = false;
	}
	
	///------------------------------------
	/// getters & setters
	///------------------------------------
	
	private bool isEnableSounds {
		get { return GameConstants.ENABLE_SOUNDS; }
	}
	
	private bool isEnableMusic {
		get { return GameConstants.ENABLE_MUSIC && GameConstants.ENABLE_SOUNDS; }
	}
}
