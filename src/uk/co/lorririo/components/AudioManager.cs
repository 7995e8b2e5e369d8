/*
 * Holds one volume level for each audio category and applies the matching level to an AudioSource
 * just before playing it. It is a plain class, not a component. Each constructor call replaces the
 * static instance that GetInstance returns, so the last one built is the one used. Volumes are 0
 * until Init runs, and the parameterless Init sets all three to 1.
 */
using UnityEngine;

namespace uk.co.lorririo.components {
	public class AudioManager {

		public enum AudioType {SoundFX, Music, Ambience}
		private static AudioManager instance;

		float sfxVolume;
		float musicVolume;
		float ambienceVolume;

		public AudioManager() {
			instance = this;
		}

		public static AudioManager GetInstance() {
			return instance;
		}

		public float SoundFXVolume {
			get {
				return sfxVolume;
			}
			set {
				sfxVolume = value;
			}
		}

		public float MusicVolume {
			get {
				return musicVolume;
			}
			set {
				musicVolume = value;
			}
		}

		public float AmbienceVolume {
			get {
				return ambienceVolume;
			}
			set {
				ambienceVolume = value;
			}
		}

		public void Init() {
			Init(1, 1, 1);
		}

		/// <summary>
		/// Parameter order is music, sound effects, ambience.
		/// </summary>
		public void Init(float musicVolume, float sfxVolume, float ambienceVolume) {
			MusicVolume = musicVolume;
			SoundFXVolume = sfxVolume;
			AmbienceVolume = ambienceVolume;
		}

		/// <summary>
		/// The volume is written onto the source and stays there after playback.
		/// </summary>
		public void PlayAudioSource(AudioSource audio, AudioType type) {
			switch (type) {
				case AudioType.SoundFX: audio.volume = SoundFXVolume; break;
				case AudioType.Music: audio.volume = MusicVolume; break;
				case AudioType.Ambience: audio.volume = AmbienceVolume; break;
			}
			audio.Play();
		}

		public void PlaySoundFX(AudioSource audio) {
			PlayAudioSource(audio, AudioType.SoundFX);
		}

		public void PlayMusic(AudioSource audio)
		{
			PlayAudioSource(audio, AudioType.Music);
		}

		public void PlayAmbience(AudioSource audio)
		{
			PlayAudioSource(audio, AudioType.Ambience);
		}
	}
}
