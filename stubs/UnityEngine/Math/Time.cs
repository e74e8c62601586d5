// Stand-in for Unity's Time. The frame loop calls Advance once per frame and Reset at a fresh start.
namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;
        static double _time;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)_time; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }

        // Starts a new frame that lasts dt seconds (scaled by timeScale).
        internal static void Advance(float dt)
        {
            deltaTime = dt * _timeScale;
            _time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            _time = 0;
            frameCount = 0;
            _timeScale = 1f;
        }
    }
}
