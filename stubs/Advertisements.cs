// Stand-in for Unity's ads module (no ad network here): once initialized, an ad is always ready,
// and showing one logs it and reports that the viewer watched it to the end.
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
        /// <summary>What the viewer does with the next ads: Finished unless a test sets another result.</summary>
        public static ShowResult viewerResult = ShowResult.Finished;

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady(string placementId = null) => isInitialized;

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            Debug.Log("Ad shown: " + (placementId ?? "video") + ", " + viewerResult);
            showOptions?.resultCallback?.Invoke(viewerResult);
        }
    }
}
