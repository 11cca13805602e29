// Stand-in for Unity's Time: the frame clock that the engine stand-in advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static float _deltaTime, _smoothDeltaTime;
        internal static double _time, _timeSinceLevelLoad, _realtime;
        static float _timeScale = 1f;

        public static float deltaTime { get { return _deltaTime; } }
        public static float smoothDeltaTime { get { return _smoothDeltaTime; } }
        public static float time { get { return (float)_time; } }
        public static float timeSinceLevelLoad { get { return (float)_timeSinceLevelLoad; } }
        /// <summary>
        /// This advances only by the deltas passed to BeginFrame, so it stays fixed within a frame.
        /// Unity reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)_realtime; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0 ? 0 : value; }
        }

        internal static void BeginFrame(float unscaledDelta)
        {
            frameCount++;
            _realtime += unscaledDelta;
            _deltaTime = unscaledDelta * _timeScale;
            _smoothDeltaTime = frameCount == 1 ? _deltaTime : _smoothDeltaTime + (_deltaTime - _smoothDeltaTime) * 0.2f;
            _time += _deltaTime;
            _timeSinceLevelLoad += _deltaTime;
        }

        internal static void Reset()
        {
            _deltaTime = _smoothDeltaTime = 0;
            _time = _timeSinceLevelLoad = _realtime = 0;
            _timeScale = 1f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
