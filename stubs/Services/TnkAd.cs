// Stands in for the Tnk ads plugin (TnkAd.Plugin): a prepared interstitial is "shown" as a printed line.
using UnityEngine;

namespace TnkAd
{
    public class Plugin
    {
        static Plugin sInstance;

        bool mPrepared;

        public static Plugin Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new Plugin();
                }
                return sInstance;
            }
        }

        public void prepareInterstitialAdForCPC()
        {
            mPrepared = true;
        }

        public void showInterstitialAd()
        {
            if (!mPrepared)
            {
                Debug.Log("[Tnk] no interstitial ad prepared");
                return;
            }
            mPrepared = false;
            Debug.Log("[Tnk] interstitial ad shown");
        }
    }
}
