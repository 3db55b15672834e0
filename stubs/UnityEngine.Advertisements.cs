// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): shows nothing, prints what it would
// show, and reports each advert as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string gameId) { Advertisement.gameId = gameId; }

        // Ready once initialised with a game id.
        public static bool IsReady() { return !string.IsNullOrEmpty(gameId); }
        public static bool IsReady(string placementId) { return IsReady(); }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[UnityAds] advert shown: " + (placementId ?? "video"));
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }

        internal static void Reset() { gameId = null; }
    }
}
