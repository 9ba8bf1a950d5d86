// Stand-in for UnityEngine.Time: EngineLoop advances frames of a fixed real step; game time moves by
// that step times timeScale.
namespace UnityEngine
{
    public static class Time
    {
        private static float _time;
        private static float _deltaTime;
        private static float _fixedTime;
        private static bool _inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time { get { return _inFixedStep ? _fixedTime : _time; } }
        public static float deltaTime { get { return _inFixedStep ? fixedDeltaTime : _deltaTime; } }
        public static float fixedTime { get { return _fixedTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances only by the step given to BeginFrame, unlike Unity, where it follows the real
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void ResetClock()
        {
            _time = _deltaTime = _fixedTime = 0f;
            _inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            realtimeSinceStartup += step;
            _deltaTime = step * timeScale;
            _time += _deltaTime;
        }

        internal static void BeginFixedStep()
        {
            _fixedTime += fixedDeltaTime;
            _inFixedStep = true;
        }

        internal static void EndFixedStep()
        {
            _inFixedStep = false;
        }
    }
}
