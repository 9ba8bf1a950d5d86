// Stand-in for UnityEngine.Application, Screen and RuntimePlatform: a desktop player, unless an
// environment variable names the platform (a test may also make it a phone).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        tvOS = 31
    }

    public static class Application
    {
        /// <summary>Where persistentDataPath points when this environment variable is set.</summary>
        public const string DataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        /// <summary>The platform the game runs as (a RuntimePlatform name) when this environment variable is set.</summary>
        public const string PlatformVariable = "UNITY_PLATFORM";

        public static int targetFrameRate = -1;

        private static RuntimePlatform _platform = RuntimePlatform.LinuxPlayer;

        public static RuntimePlatform platform { get { return _platform; } }
        public static bool isMobilePlatform { get { return _platform == RuntimePlatform.IPhonePlayer || _platform == RuntimePlatform.Android; } }
        public static bool isShowingSplashScreen { get { return false; } }
        public static string version { get { return "1.0"; } }

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Isotope");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Stand-in only, for tests: the game runs as on that platform, restarts included.</summary>
        public static void SetPlatform(RuntimePlatform platform)
        {
            _platform = platform;
        }

        internal static void ResetState()
        {
            _platform = RuntimePlatform.LinuxPlayer;
        }

        /// <summary>At each start of the program: the platform that PlatformVariable names, if it names one.</summary>
        internal static void ReadPlatform()
        {
            RuntimePlatform platform;
            if (Enum.TryParse(Environment.GetEnvironmentVariable(PlatformVariable), out platform))
            {
                _platform = platform;
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] open " + url);
        }

        /// <summary>Nothing is drawn here, so no file is written; it prints what was asked.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("[Application] screenshot " + filename + " (" + Screen.width + "x" + Screen.height + ")");
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 96f;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
