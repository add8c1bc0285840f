// Ad service stand-in for Unity Ads (UnityEngine.Advertisements): no ad is shown; an ad is ready once initialised and
// showing it answers "finished" unless a test set another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public static class Advertisement
    {
        internal static bool Ready = true;
        internal static ShowResult Result = ShowResult.Finished;

        private static bool isInitialized;

        public static void Initialize(string gameId) => isInitialized = true;

        public static bool IsReady(string placementId) => isInitialized && Ready;

        public static void Show(string placementId, Action<ShowResult> onFinish)
        {
            Debug.Log($"Unity Ads: {placementId} ad shown, {Result}");
            onFinish(Result);
        }
    }
}
