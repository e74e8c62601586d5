// Stand-in for Unity's Time. The frame loop calls Advance once per frame and Reset at a fresh start.
namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }

        // Starts a new frame that lasts dt seconds (scaled by timeScale).
        internal static void Advance(float dt)
        {
            deltaTime = dt * _timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = time = 0f;
            frameCount = 0;
            _timeScale = 1f;
        }
    }
}
