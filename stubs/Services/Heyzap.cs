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

    public delegate void AdDisplayListener(string state, string tag);

    // One kind of ad: its display listener and whether an ad has been fetched.
    class AdUnit
    {
        readonly string m_Kind;
        AdDisplayListener m_Listener;
        bool m_Available;

        public AdUnit(string kind) { m_Kind = kind; }
        public void SetDisplayListener(AdDisplayListener listener) { m_Listener = listener; }
        public void Fetch() { m_Available = true; }
        public bool IsAvailable() { return m_Available; }

        // Shows the fetched ad, reporting each display state to the listener; false when none was fetched.
        public bool Show(params string[] states)
        {
            if (!m_Available)
            {
                Debug.Log("[Heyzap] no " + m_Kind + " fetched");
                return false;
            }
            m_Available = false;
            Debug.Log("[Heyzap] " + m_Kind + " shown");
            foreach (string state in states)
                if (m_Listener != null) m_Listener(state, "default");
            return true;
        }
    }

    public static class HZInterstitialAd
    {
        static AdUnit s_Ad; // made on first use, so a fresh start has no ad fetched
        static AdUnit Ad { get { return s_Ad ?? (s_Ad = new AdUnit("interstitial ad")); } }

        public static void SetDisplayListener(AdDisplayListener listener) { Ad.SetDisplayListener(listener); }
        public static void Fetch() { Ad.Fetch(); }
        public static bool IsAvailable() { return Ad.IsAvailable(); }

        public static void Show()
        {
            // The network loads the next interstitial by itself once one has been shown.
            if (Ad.Show("show", "hide")) Fetch();
        }
    }

    public static class HZIncentivizedAd
    {
        static AdUnit s_Ad; // made on first use, so a fresh start has no ad fetched
        static AdUnit Ad { get { return s_Ad ?? (s_Ad = new AdUnit("rewarded video")); } }

        public static void SetDisplayListener(AdDisplayListener listener) { Ad.SetDisplayListener(listener); }
        public static void Fetch() { Ad.Fetch(); }
        public static bool IsAvailable() { return Ad.IsAvailable(); }

        // The rewarded video plays to its end: it is shown, its sound starts and stops, it closes and the
        // view counts as complete.
        public static void Show()
        {
            Ad.Show("show", "audio_starting", "audio_finished", "hide", "incentivized_result_complete");
        }
    }

    public static class HZVideoAd
    {
        static AdUnit s_Ad; // made on first use, so a fresh start has no ad fetched
        static AdUnit Ad { get { return s_Ad ?? (s_Ad = new AdUnit("video ad")); } }

        public static void SetDisplayListener(AdDisplayListener listener) { Ad.SetDisplayListener(listener); }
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
