// Stand-in for the game engine's Time: simulated, with a fixed frame step and timeScale, so runs
// and tests need no real waiting.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float frameDelta;
        static float levelLoadTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// realtimeSinceStartup here follows the simulated frames, not the real clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static float deltaTime { get { return EngineRuntime.InFixedUpdate ? fixedDeltaTime : frameDelta * scale; } }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        /// <summary>
        /// smoothDeltaTime here is plain deltaTime, while Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get { return EngineRuntime.FixedStep; } set { EngineRuntime.FixedStep = value; } }
        public static float fixedTime { get { return time; } }
        public static float fixedUnscaledDeltaTime { get { return EngineRuntime.FixedStep; } }
        public static int frameCount { get { return EngineRuntime.FrameCount; } }
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame(float dt)
        {
            frameDelta = dt;
            time += dt * scale;
            unscaledTime += dt;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }
    }
}
