// Stands in for Google's AdMob SDK (GoogleMobileAds.Api): a banner is a printed line when shown or hidden.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        readonly int mWidth;
        readonly int mHeight;

        public AdSize(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        public override string ToString()
        {
            return mWidth + "x" + mHeight;
        }
    }

    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        readonly AdSize mSize;
        readonly AdPosition mPosition;
        bool mLoaded;
        bool mShown;

        /// <summary>
        /// The ad unit id is ignored and LoadAd marks the banner loaded at once, whereas the SDK
        /// requests an ad for that unit over the network, asynchronously.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            mSize = adSize;
            mPosition = position;
        }

        // A loaded banner shows at once, until it is hidden.
        public void LoadAd(AdRequest request)
        {
            mLoaded = true;
            Show();
        }

        public void Show()
        {
            if (mLoaded && !mShown)
            {
                mShown = true;
                Debug.Log("[AdMob] banner " + mSize + " shown at " + mPosition);
            }
        }

        public void Hide()
        {
            if (mShown)
            {
                mShown = false;
                Debug.Log("[AdMob] banner hidden");
            }
        }
    }
}
