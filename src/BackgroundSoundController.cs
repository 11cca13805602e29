/*
 * Plays looping background music and single sound clips through two AudioSource components taken
 * from the music and sound objects, loading each clip from Resources by path. Init caches both
 * sources once, either from Start or from the first call that needs them. Volumes are kept in
 * fields, so a volume set before the sources exist is applied when the next clip starts.
 */
using UnityEngine;
/// <summary>
/// Контроллер выбора и проигрывания музыки и звука на экранах меню и игры.
/// </summary>
public class BackgroundSoundController : MonoBehaviour {

	public const string MusicMainMenu = "Sounds/MusicMainMenu";
	public const string MusicBackgroundFire = "Sounds/MusicBackgroundFire";
	public const string MusicBackgroundFog = "Sounds/MusicBackgroundFog";
	public const string MusicBackgroundNight = "Sounds/MusicBackgroundNight";
	public const string MusicBackgroundRain = "Sounds/MusicBackgroundRain";
	public const string MusicBackgroundSnow = "Sounds/MusicBackgroundSnow";
	public const string MusicBackgroundVolcano = "Sounds/MusicBackgroundVolcano";

	
	public GameObject music;
	public GameObject sound;
	AudioSource musicSource;
	AudioSource soundSource;
	
	float musicVolume;
	float soundVolume;
	
	/// <summary>
	/// Set by Init so the GetComponent lookups happen only once, even though several entry points
	/// call Init.
	/// </summary>
	bool isInit = false;
	
	// Use this for initialization
	void Start () {
		
		Init();
	}
		
	void Init() {
		
		if (!isInit) {
			
			this.musicSource = music.GetComponent<AudioSource>();
			this.soundSource = sound.GetComponent<AudioSource>();
			
			isInit = true;
		}
	}

	/// <summary>
	/// Включить музыку в главном меню
	/// </summary>
	public void PlayMainMusic() {
		
		// PlayMainMusic can run before Start, and StopSound reads soundSource, so the sources are
		// fetched first.
		Init();
		
		StopSound();
		
		PlayMusic(MusicMainMenu);
	}
	
	/// <summary>
	/// Включить музыку
	/// </summary>
	/// <param name="id">
	/// 0 - fire
	/// 1 - fog
	/// 2 - night
	/// 3 - rain
	/// 4 - snow
	/// 5 - volcano
	/// </param>
	public void PlayGameMusic(int id) {
		
		soundSource.Stop();
		
		// Any id outside 0–5 matches no case, so the sound is still stopped but the music is left
		// as it was.
		switch (id) {
		case 0: PlayMusic(MusicBackgroundFire); break;
		case 1: PlayMusic(MusicBackgroundFog); break;
		case 2: PlayMusic(MusicBackgroundNight); break;
		case 3: PlayMusic(MusicBackgroundRain); break;
		case 4: PlayMusic(MusicBackgroundSnow); break;
		case 5: PlayMusic(MusicBackgroundVolcano); break;
		}
	}
	
	private void PlayMusic(string name) {
		
		Init();
		
		musicSource.Stop();
		
		musicSource.clip = Resources.Load(name) as AudioClip;
		
		musicSource.loop = true;
		// Uses the stored field rather than the source's current volume, so SetMusicVolume calls
		// made earlier take effect here.
		musicSource.volume = musicVolume;
		
		musicSource.Play();
	}
	
	public void StopMusic() {
		
		if(musicSource.clip != null) {
			
			musicSource.Stop();
		}
	}
	
	public void PlaySound(string name) {
		
		soundSource.Stop();
		
		soundSource.clip = Resources.Load(name) as AudioClip;
		
		soundSource.volume = soundVolume;
		
		soundSource.Play();
	}
	
	public void StopSound() {
		
		if(soundSource.clip != null) {
			
			soundSource.Stop();
		}
	}
	
	public void StopAllSound() {
		
		StopMusic();
		StopSound();
	}
	
	public void SetVolume(float volume) {
		
		SetSoundVolume(volume);
		SetMusicVolume(volume);
	}
	
	public void SetSoundVolume(float value) {
		
		soundVolume = value;
		
		if(soundSource == null) {
			
			return;
		}
		
		soundSource.volume = value;
	}
	
	public void SetMusicVolume(float value) {
		
		musicVolume = value;
		
		if(musicSource == null) {
			
			return;
		}
		
		musicSource.volume = value;
	}
}
