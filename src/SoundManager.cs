/*
 * Looks up music and sound AudioSources by child object name under two scene objects, plays and
 * stops them, mutes or unmutes all of them together, and fades music volume over time. Awake must
 * run first, because it builds both name-to-source dictionaries and the two fade lists that the
 * public methods and Update use. FadeMusic queues a fade entry, and Update moves each queued
 * volume by speed times frame time until it reaches its bound. PlayMusic and a fade-in both record
 * the started track name in currentMusic.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// Pairs a source with its volume change per second; a speed of 0.5 takes two seconds to go
	/// from 0 to 1.
	/// </summary>
	private struct AudioFade {
		public AudioSource audioSourceRef;
		public float      fadeSpeed;
	}
	private Dictionary <string, AudioSource> musicContainer;
	private Dictionary <string, AudioSource> soundContainer;
	

	private List <AudioFade> fadeInList;
	private List <AudioFade> fadeOutList;

	public static readonly string BACKGROUND_MUSIC  = "BgMusic";
	public static readonly string FALL_FX  = "Fall";
	public static readonly string CLICK_FX  = "Click";
	public static readonly string COLLECTIBLE_GET  = "Collectible_Get";
	public static readonly string[] WIND_FXs = {"Wind_0", "Wind_1", "Wind_2"};
	public static readonly string[] PET_FXs  = {"Pet_0", "Pet_1"};

	/// <summary>
	/// True means muted, because the flag is copied straight to AudioSource.mute on each source.
	/// </summary>
	private bool  audioCurrValue;
	public string currentMusic;

	// Use this for initialization
	private void Awake() {
		fadeInList  = new List<AudioFade>();
		fadeOutList = new List<AudioFade>();

		musicContainer = CreateSoundContainer("Audio/Musics");
		soundContainer = CreateSoundContainer("Audio/Sounds");
	}

	private void Update() {
		// The list is walked backwards so that RemoveAt does not shift entries not yet visited.
		// AudioSource.volume is clamped to 0..1, so a rising volume stops at exactly 1, and the
		// entry is dropped on the next frame.
		if (fadeInList.Count > 0) {
			for (int musicIndex = fadeInList.Count - 1; musicIndex >= 0; musicIndex--) {
				if (fadeInList[musicIndex].audioSourceRef.volume < 1) {
					fadeInList[musicIndex].audioSourceRef.volume += fadeInList[musicIndex].fadeSpeed * Time.deltaTime;
				} else {
					fadeInList.RemoveAt(musicIndex);
				}
			}
		}

		if (fadeOutList.Count > 0) {
			for (int musicIndex = fadeOutList.Count - 1; musicIndex >= 0; musicIndex--) {
				// The same clamp stops a falling volume at 0, and the entry is then removed.
				if (fadeOutList[musicIndex].audioSourceRef.volume > 0) {
					fadeOutList[musicIndex].audioSourceRef.volume -=
						fadeOutList[musicIndex].fadeSpeed * Time.deltaTime;
				} else {
					fadeOutList.RemoveAt(musicIndex);
				}
			}
		}
	}

	public void SetCurrentAudio(bool audio) {
		audioCurrValue = audio;

		ChangeMusicVolume();
		ChangeSoundVolume();
	}

	//Create a dictionary structure with all the musics/sounds
	private Dictionary <string, AudioSource> CreateSoundContainer(string audioPath) {
		// Each source is keyed by its GameObject name, so the play methods take those names, and
		// two children with one name make Add throw. With no sources found, this returns null.
		AudioSource[] audioSources = GameObject.Find(audioPath).GetComponentsInChildren<AudioSource>();
		Dictionary <string, AudioSource> container;

		if (audioSources.Length > 0) {
			container = new Dictionary <string, AudioSource>();

			foreach (AudioSource audio in audioSources) {
				container.Add(audio.transform.name, audio);
			}
		} else {
			Debug.LogWarning("There are no " + (audioPath.Contains("Musics") ? "Musics" : "Sounds"));
			return null;
		}

		return container;
	}

	public void PlaySound(string audioName, bool loop = false) {
		// A name that is not in the dictionary makes the indexer throw KeyNotFoundException.
		AudioSource sound = soundContainer[audioName];

		// Here loop only chooses Play over PlayOneShot; the source's own loop flag is left as
		// configured.
		if (!loop) {
			sound.PlayOneShot(sound.clip);
		} else {
			sound.Play();
		}
	}

	public void PlaySoundDelayed(string audioName, float delay) {
		AudioSource sound = soundContainer[audioName];
		sound.PlayDelayed(delay);
	}

	public void PlayMusic(string audioName, bool loop) {
		AudioSource music = musicContainer[audioName];

		music.loop   = loop;
		// Resets full volume in case an earlier fade left it lower, and drops a fade-out still
		// running on it.
		music.volume = 1f;
		fadeOutList.RemoveAll(fade => fade.audioSourceRef == music);

		currentMusic = audioName;
		music.Play();
	}

	public void StopMusic(string audioName) {
		AudioSource music = musicContainer[audioName];

		music.Stop();
	}

	public bool ChangeAudioVolume() {
		audioCurrValue = !audioCurrValue;

		ChangeSoundVolume();
		ChangeMusicVolume();

		return audioCurrValue;
	}

	private void ChangeSoundVolume() {
		foreach (KeyValuePair <string, AudioSource> sound in soundContainer) {
			sound.Value.mute = audioCurrValue;
		}
	}

	private void ChangeMusicVolume() {
		foreach (KeyValuePair <string, AudioSource> music in musicContainer) {
			music.Value.mute = audioCurrValue;
		}
	}

	public void FadeMusic(string audioName, float speed, bool fadeIn) {
		AudioSource music = musicContainer[audioName];

		AudioFade fadeStruct = new AudioFade();
		fadeStruct.audioSourceRef = music;
		fadeStruct.fadeSpeed      = speed;

		// A fade-in forces the volume to 0 and calls Play, so a track that is already playing
		// restarts from silence.
		if (fadeIn) {
			fadeStruct.audioSourceRef.volume = 0;
			// An opposite fade still running on the same track would cancel this one out.
			fadeOutList.RemoveAll(fade => fade.audioSourceRef == music);

			currentMusic = audioName;
			fadeStruct.audioSourceRef.Play();
			fadeInList.Add(fadeStruct);
		} else {
			// A fade-out keeps the current volume and drops any pending fade-in that would raise
			// it in the same frames.
			fadeInList.RemoveAll(fade => fade.audioSourceRef == music);
			fadeOutList.Add(fadeStruct);
		}
	}
}
