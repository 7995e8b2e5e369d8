/*
 * Plays its own AudioSource through the shared AudioManager, so the volume for its AudioType is
 * applied first. The source is fetched the first time Play or Stop is called.
 */
using UnityEngine;

namespace uk.co.lorririo.components.audiomanager {
	[RequireComponent(typeof(AudioSource))]
	public class ManagedAudio : MonoBehaviour {

		public AudioManager.AudioType AudioType = AudioManager.AudioType.SoundFX;
		AudioSource audioSource;

		public AudioSource AudioSource {
			get {
				return audioSource;
			}
		}

		void Init() {
			audioSource = GetComponent<AudioSource>();
		}

		public void Play() {
			if (audioSource == null) {
				Init();
			}

			AudioManager.GetInstance().PlayAudioSource(audioSource, AudioType);
		}

		public void Stop() {
			if (audioSource == null) {
				Init();
			}

			audioSource.Stop();
		}
	}
}
