// Stands in for the Heyzap ads SDK (namespace Heyzap): fetched ads are "shown" as a printed line and their
// display events are reported to the listeners at once.
namespace Heyzap
{
    using UnityEngine;

    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public delegate void NetworkCallbackListener(string network, string callback);

        static NetworkCallbackListener s_NetworkListener;

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
        {
            s_NetworkListener = listener;
        }

        public static void Start(string publisherId, int flags)
        {
            Debug.Log("[Heyzap] started");
            if (s_NetworkListener != null) s_NetworkListener("heyzap", "initialized");
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener s_Listener;
        static bool s_Available;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }

        public static void Fetch()
        {
            s_Available = true;
        }

        public static bool IsAvailable()
        {
            return s_Available;
        }

        public static void Show()
        {
            if (!s_Available)
            {
                Debug.Log("[Heyzap] no interstitial ad fetched");
                return;
            }
            s_Available = false;
            Debug.Log("[Heyzap] interstitial ad shown");
            Report("show");
            Report("hide");
            // The network loads the next interstitial by itself once one has been shown.
            Fetch();
        }

        static void Report(string state)
        {
            if (s_Listener != null) s_Listener(state, "default");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener s_Listener;
        static bool s_Available;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }

        public static void Fetch()
        {
            s_Available = true;
        }

        public static bool IsAvailable()
        {
            return s_Available;
        }

        // The rewarded video plays to its end: it is shown, its sound starts and stops, it closes and the
        // view counts as complete.
        public static void Show()
        {
            if (!s_Available)
            {
                Debug.Log("[Heyzap] no rewarded video fetched");
                return;
            }
            s_Available = false;
            Debug.Log("[Heyzap] rewarded video shown");
            Report("show");
            Report("audio_starting");
            Report("audio_finished");
            Report("hide");
            Report("incentivized_result_complete");
        }

        static void Report(string state)
        {
            if (s_Listener != null) s_Listener(state, "default");
        }
    }

    public static class HZVideoAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener s_Listener;

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";

        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        static string s_ShownAt;

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            if (s_ShownAt == null)
            {
                s_ShownAt = options.Position;
                Debug.Log("[Heyzap] banner shown at " + s_ShownAt);
            }
        }

        public static void Hide()
        {
            if (s_ShownAt != null)
            {
                s_ShownAt = null;
                Debug.Log("[Heyzap] banner hidden");
            }
        }

        public static void Destroy()
        {
            Hide();
        }
    }
}
