// Stand-in for UnityEngine.AudioSource, AudioClip, AudioRolloffMode and AudioSourceCurveType (Unity engine):
// settings and play state held as data; nothing is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public enum AudioSourceCurveType
    {
        CustomRolloff = 0,
        SpatialBlend = 1,
        ReverbZoneMix = 2,
        Spread = 3
    }

    public class AudioClip : Object
    {
        // Blank placeholder.
        protected AudioClip() { }

        public float length { get; protected set; }
    }

    public class AudioSource : Behaviour
    {
        private readonly Dictionary<AudioSourceCurveType, AnimationCurve> curves = new Dictionary<AudioSourceCurveType, AnimationCurve>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool spatialize { get; set; }
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

        /// <summary>
        /// Stays true until Stop or Pause here, even with no clip or past the clip's length, unlike
        /// Unity, where it turns false when playback ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        // Stand-in helper, not engine API: paused since the last Play.
        public bool isPaused { get; private set; }

        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
        public void Stop() { isPlaying = false; isPaused = false; }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) { curves[type] = curve; }
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) { AnimationCurve c; return curves.TryGetValue(type, out c) ? c : null; }
    }
}
