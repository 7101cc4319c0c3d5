// Stands in for Unity Ads (UnityEngine.Advertisements): the service is ready whenever no ad is on screen;
// a shown ad is a printed line and plays to its end.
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
        static bool s_Showing;

        public static bool isShowing
        {
            get { return s_Showing; }
        }

        // A null placement means the default one.
        public static bool IsReady(string placementId)
        {
            return !s_Showing;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            s_Showing = true;
            Debug.Log("[UnityAds] ad shown (" + (placementId ?? "default placement") + ")");
            s_Showing = false;
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }
}
