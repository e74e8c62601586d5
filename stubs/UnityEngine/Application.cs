// Stand-in for Unity's Application, RuntimePlatform, NetworkReachability, Screen and Input.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string _dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        static string _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        // The game ships for Android and always runs its Android platform.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string dataPath { get { return _dataPath; } }
        public static string streamingAssetsPath { get { return _dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get { return _persistentDataPath; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get; private set; } = true;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>For the host and tests: where the assets are and where saves go (a restart of PlayerPrefs).</summary>
        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            _dataPath = dataPath.Replace('\\', '/');
            _persistentDataPath = persistentDataPath.Replace('\\', '/');
            PlayerPrefs._Drop();
        }

        /// <summary>Ends play: isPlaying turns false, and the host stops running frames.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            isPlaying = false;
        }
        internal static void _Restart() { isPlaying = true; }
    }

    public static class Screen
    {
        public static int width { get { return 750; } }
        public static int height { get { return 1334; } }
    }

    public enum KeyCode { None = 0, F2 = 283 }

    public static class Input
    {
        static KeyCode _key;
        static int _frame = -1;

        public static bool GetKeyDown(KeyCode key) { return key == _key && Time.frameCount == _frame; }
        /// <summary>No keyboard in the stand-in: the host or a test presses key for the next frame.</summary>
        public static void SetKeyDown(KeyCode key) { _key = key; _frame = Time.frameCount + 1; }
    }
}
