/*
 * Shows Unity Ads video ads and passes each outcome to virtual hooks that subclasses can override.
 * Start registers two notification handlers and OnDestroy removes them. A HeyZap reward
 * notification goes through the same result handler that Advertisement.Show calls back, as a
 * finished ad. If no ad is ready, ShowAd calls OnShowPopUp instead. WaitForAd can run as a
 * coroutine to pause game time while an ad is on screen.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Advertisements;
public class AdManagerBase : MonoBehaviour
{

    protected string Msg;
    protected eHeyzapState m_eHeyzapState;
    void Awake()
    {

    }

    // Use this for initialization
    void Start () {

        DHNotificationCenter.instance.AddObserver(this, OnUnityAdStart, "OnUnityAdStart");
        DHNotificationCenter.instance.AddObserver(this, OnHeyZapAdsReward, "OnHeyZapAdsReward");
    }

    void OnDestroy()
    {
        // These are the two names registered in Start, so a destroyed object gets no further
        // callbacks.
        DHNotificationCenter.instance.RemoveObserver(this, "OnUnityAdStart");
        DHNotificationCenter.instance.RemoveObserver(this, "OnHeyZapAdsReward");
    }

    protected virtual void OnUnityAdStart(object obj)
    {
        
    }

    // Update is called once per frame
    void Update () {
	
	}
    
    protected virtual void OnHeyZapAdsReward(object obj)
    {
        // The Finished branch is reused so that overrides handle both ad sources in one place.
        AdCallbackhandler(ShowResult.Finished);
    }

    public virtual void ShowAd(string zone = "")
    {
        // Callers that pass no zone send null to IsReady and Show instead of an empty string.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
        else
        {
            OnShowPopUp();
        }
    }

    protected virtual void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                // Msg keeps the text of the latest outcome and is never cleared between ads.
                Msg = "Ad Finished. Rewarding player...ShowResult.Finished";
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                Msg = "Ad skipped. Son, I am dissapointed in you.Finished";
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                Msg = "I swear this has never happened to me before.Finished";              
                break;
            default: break;
        }
    }

    protected virtual void OnShowPopUp()
    {
      
    }
    protected IEnumerator WaitForAd()
    {
        // The old scale is saved so it can be restored: a game running at 0.5 goes back to 0.5,
        // not 1.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;

        Debug.Log("Advertisement.isShowing:" + Advertisement.isShowing);
        // Polls once per frame until the ad closes.
        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }
}
