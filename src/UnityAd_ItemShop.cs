/*
 * Fetches a rewarded ad through Heyzap when an ad request arrives and hands the stored reward
 * state to DHGlobal to show it. m_eHeyzapState carries the request from the start call to the
 * reward callback, where a finished view grants either bomb items or coins through notifications.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAd_ItemShop : AdManagerBase {
	
#region Test
	
	protected override void OnUnityAdStart(object obj)    
	{
		Debug.Log("OnUnityAdStart:" + obj);	
		// The payload must be an eHeyzapState; it is kept so the reward callback knows which
		// reward to grant.
		m_eHeyzapState = (eHeyzapState)obj;
		ShowAd(string.Empty); 
	} 
#endregion
	
	public override void ShowAd(string zone = "")
	{
		StartCoroutine("OnLoadAds");
	}
	
	IEnumerator OnLoadAds()
	{
		float fTime = Time.time + 2f;
		bool m_bLoaded = false;
		
		Heyzap.HZIncentivizedAd.Fetch();
		// Polls each frame for at most 2 s; without an ad by then the popup below is shown.
		while(!m_bLoaded && (fTime - Time.time) > 0)
		{
			if(Heyzap.HZIncentivizedAd.IsAvailable())
			{
					m_bLoaded = true;
						SingltonBase<DHGlobal>.Instance.ShowInterstitialAdReward(m_eHeyzapState);
			}
			yield return new WaitForEndOfFrame();
		}
		
		// Checks availability once more after the timeout; OnShowPopUp is empty here, so otherwise
		// nothing happens.
		if(!m_bLoaded)
		{
			if(Heyzap.HZIncentivizedAd.IsAvailable())
			{
					SingltonBase<DHGlobal>.Instance.ShowInterstitialAdReward(m_eHeyzapState);
			}
			else
			{
					OnShowPopUp();
			}
				
		}
			
	}
	
	 
	/// <summary>
	/// Heyzap reward callbacks are handled as a finished view.
	/// </summary>
	protected override void OnHeyZapAdsReward(object obj)
	{
		m_eHeyzapState = (eHeyzapState)obj;
		AdCallbackhandler(ShowResult.Finished);
	}
	
	#region Test
	protected override void OnShowPopUp()
	{
		 	
	}
	
	protected override void AdCallbackhandler(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			switch (m_eHeyzapState)
			{					
			case eHeyzapState.ADS_ONE:
					// Sets the stored count to 3 instead of adding to it.
					TPlayerPrefs.SetInt ( "BombItem", 3 );
					Debug.Log ("보상 지급 11111111111111111");
					DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.GET_BONUS_BOMB );
				break;
			case eHeyzapState.ADS_TWO: 
					
					DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.GET_COIN_500 );
					Debug.Log ("보상 지급 222222222222222");	
				break;
			}
			
			break;
			
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			Msg = "Ad skipped. Son, I am dissapointed in you.Finished";
			break;
			
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			Msg = "I swear this has never happened to me before.Finished";
			break;
		}
	}
	#endregion
}
