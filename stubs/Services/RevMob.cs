// Stands in for the RevMob ads SDK (class RevMob): its banner is a printed line when shown or hidden.
using System.Collections.Generic;
using UnityEngine;

public class RevMob
{
    public enum Position
    {
        Bottom
    }

    bool mHasBanner;
    bool mBannerShown;

    // Starts the session with this platform's app id; without one there is no session.
    public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
    {
        string platform = Application.platform == RuntimePlatform.IPhonePlayer ? "IOS" : "Android";
        if (!appIds.ContainsKey(platform))
        {
            Debug.Log("[RevMob] no app id for " + platform);
            return null;
        }
        Debug.Log("[RevMob] started");
        return new RevMob();
    }

    // A banner shows as soon as it is created.
    public void CreateBanner(Position position)
    {
        mHasBanner = true;
        ShowBanner(position);
    }

    public void ShowBanner(Position position)
    {
        if (mHasBanner && !mBannerShown)
        {
            mBannerShown = true;
            Debug.Log("[RevMob] banner shown at " + position);
        }
    }

    public void HideBanner()
    {
        if (mBannerShown)
        {
            mBannerShown = false;
            Debug.Log("[RevMob] banner hidden");
        }
    }
}
