// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no network is asked, every placement
// is ready, a show is logged, and a show with options reports a finished view.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId)
        {
            Debug.Log("Ad shown: " + placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Show(placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
