// Stand-in for Unity Ads as built into the engine (UnityEngine.Advertisements): supported,
// initialised and ready. Show plays an ad for AdDuration seconds of real time, which runs while the
// game is paused (Time.timeScale 0) as a real ad plays over a paused game; EngineLoop checks the
// clock each frame, then the result callback gets Finished.
using System;
using System.Globalization;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Seconds an ad lasts unless the host or a test sets otherwise.</summary>
        public const float DefaultAdDuration = 30f;

        [Flags]
        public enum DebugLevel
        {
            None = 0,
            Error = 1,
            Warning = 2,
            Info = 4,
            Debug = 8
        }

        private static ShowOptions _showing;
        private static float _endsAt;

        /// <summary>Stand-in only: real seconds that each ad plays.</summary>
        public static float AdDuration = DefaultAdDuration;

        public static DebugLevel debugLevel { get; set; }

        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get { return true; } }

        public static bool isShowing { get { return _showing != null; } }

        /// <summary>An ad is ready whenever none is playing.</summary>
        public static bool IsReady()
        {
            return !isShowing;
        }

        /// <summary>Plays an ad; while another plays, the callback gets Failed at once.</summary>
        public static void Show(string zoneId, ShowOptions options)
        {
            options = options ?? new ShowOptions();
            if (isShowing)
            {
                Debug.Log("[Ads] an ad is already playing");
                if (options.resultCallback != null)
                {
                    options.resultCallback(ShowResult.Failed);
                }
                return;
            }
            _showing = options;
            _endsAt = Time.realtimeSinceStartup + AdDuration;
            Debug.Log("[Ads] an ad plays for " + AdDuration.ToString(CultureInfo.InvariantCulture) + " seconds");
        }

        /// <summary>Called by EngineLoop each frame: ends the ad whose time is up.</summary>
        internal static void Step()
        {
            if (_showing == null || Time.realtimeSinceStartup < _endsAt)
            {
                return;
            }
            var callback = _showing.resultCallback;
            _showing = null;
            Debug.Log("[Ads] the ad has finished");
            if (callback != null)
            {
                EngineLoop.Call(() => callback(ShowResult.Finished));
            }
        }

        internal static void ResetState()
        {
            _showing = null;
            AdDuration = DefaultAdDuration;
            debugLevel = DebugLevel.None;
        }
    }
}
