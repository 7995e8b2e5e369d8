// Stand-in for UnityEngine.Time (Unity engine): advanced by Engine.Step, a fixed 1/60 s frame scaled by
// timeScale; during FixedUpdate and trigger events deltaTime is fixedDeltaTime.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;
        private static float scale = 1f;
        private static float frameDelta = FrameStep;
        internal static bool inFixedStep;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        /// <summary>
        /// Starts at 1/60 s here, while Unity's default is 0.02 s.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = FrameStep;
        public static float unscaledDeltaTime { get; private set; } = FrameStep;
        /// <summary>
        /// Stays the frame time inside FixedUpdate here, while Unity gives fixedTime there.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameDelta = FrameStep * scale;
            unscaledDeltaTime = FrameStep;
            time += frameDelta;
            unscaledTime += FrameStep;
            frameCount++;
        }

        internal static void Reset()
        {
            scale = 1f;
            frameDelta = FrameStep;
            fixedDeltaTime = FrameStep;
            unscaledDeltaTime = FrameStep;
            time = 0f;
            unscaledTime = 0f;
            frameCount = 0;
            inFixedStep = false;
        }
    }
}
