/*
 * Holds the game's audio sources and clips, and an AudioManager that stores the music and
 * sound-effect volumes. Initialize creates the manager and starts a coroutine that fades
 * MusicTrack in over four seconds. During a fade the coroutine sets the track volume every frame
 * from the manager's MusicVolume. SetMusicVolume therefore writes to the track directly only after
 * the first fade has finished.
 */
namespace uk.co.brirodex.pocketuniverse.audio
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using uk.co.lorririo.components;
    using uk.co.lorririo.components.audiomanager;
    using uk.co.lorririo.components.blender;

    public class AudioController : MonoBehaviour
    {
        private AudioManager AudioManager;
        public AudioSource MusicTrack;
        public AudioSource SplashScreen;
        public ManagedAudio Restart;
        public ManagedAudio DeleteSavedGame;
        public ManagedAudio PlaySound;
        public ManagedAudio LaserSound;
        public ManagedAudio HeatRaySound;
        public ManagedAudio ColdRaySound;
        public AudioClip[] SmallExplosions;
        public AudioClip[] LargeExplosions;
        public AudioClip[] StarExplosions;
        public AudioClip WormholeSound;
        public AnimationCurve RolloffCurve;

        private AudioSource activeTrack;
        /// <summary>
        /// True while a fade coroutine is running. Clearing it makes the running loop stop at its
        /// next check.
        /// </summary>
        private bool running;
        /// <summary>
        /// Becomes true when the first fade ends. From then on SetMusicVolume also sets
        /// MusicTrack.volume.
        /// </summary>
        private bool initialized;

        public void Initialize()
        {
            this.AudioManager = new AudioManager();
            base.StartCoroutine(this.TransitionToMusicSequence(this.MusicTrack, 4f));
        }

        public void SetMusicVolume(float volume)
        {
            this.AudioManager.MusicVolume = volume;
            if (this.initialized)
            {
                this.MusicTrack.volume = volume;
            }
        }

        public void SetSFXVolume(float volume)
        {
            this.AudioManager.SoundFXVolume = volume;
        }

        private IEnumerator TransitionToMusicSequence(AudioSource audio, float duration)
        {
            // If a fade is already in progress, clearing the flag and waiting two frames lets the
            // old loop see the flag and exit before this one takes over the shared fields.
            if (this.running)
            {
                this.running = false;
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
            this.running = true;
            AudioSource oldActiveTrack = this.activeTrack;
            this.activeTrack = audio;
            this.activeTrack.volume = 0f;
            this.activeTrack.Play();
            float normalizedTime = 0f;
            float timePassed = 0f;
            do
            {

                // The ratio is computed before the time is added, so the first frame uses 0.
                // Unscaled time keeps the fade moving while the game is paused.
                normalizedTime = Mathf.Clamp01(timePassed / duration);
                timePassed += Time.unscaledDeltaTime;
                // The new track fades in along a squared curve while the old one fades out
                // linearly. Halfway through, with music volume 1, the new track is at 0.25 and the
                // old one at 0.5.
                this.activeTrack.volume = Mathf.Lerp(0f, this.AudioManager.MusicVolume, normalizedTime * normalizedTime);
                if (oldActiveTrack != null)
                {
                    oldActiveTrack.volume = Mathf.Lerp(this.AudioManager.MusicVolume, 0f, normalizedTime);
                }
                yield return new WaitForEndOfFrame();
            }
            while (normalizedTime != 1f && this.running);
            if (oldActiveTrack != null)
            {
                // The outgoing track is paused rather than stopped.
                oldActiveTrack.Pause();
            }
            this.running = false;
            this.initialized = true;
        }


    }
}
