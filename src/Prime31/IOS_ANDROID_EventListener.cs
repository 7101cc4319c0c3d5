/*
 * Handles Google Play in-app billing events while this component is enabled, subscribing in
 * OnEnable and unsubscribing in OnDisable. Most handlers only log. A successful purchase is
 * matched on its product id, consumed, recorded in prefs, saved and announced through
 * DHNotificationCenter under OnCheckInApp, with an ESTATE value naming the result. A failure
 * announces NO_ADS_FAIL, and m_bSuccess records whether a purchase reached the
 * awaiting-verification stage, for OnWaitResult.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Prime31;

namespace Prime31
{
    public class IOS_ANDROID_EventListener : MonoBehaviour
    {

       /// <summary>
       /// Set when Google reports a purchase awaiting verification and cleared on a purchase
       /// failure; only OnWaitResult reads it.
       /// </summary>
       private bool m_bSuccess = false;
        void OnEnable()
        {
            // Listen to all events
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        }


        /// <summary>
        /// Removes each handler added in OnEnable, so a disabled or destroyed listener stops
        /// receiving billing events; keep both lists in step.
        /// </summary>
        void OnDisable()
        {
            // Remove all event handlers
            GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        }

        void billingSupportedEvent()
        {
            Debug.Log("billingSupportedEvent");
        }

        void billingNotSupportedEvent(string error)
        {
            Debug.Log("billingNotSupportedEvent: " + error);
        }

        void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            Utils.logObject(purchases);
            Utils.logObject(skus);
        }

        void queryInventoryFailedEvent(string error)
        {
            Debug.Log("queryInventoryFailedEvent: " + error);
        }


        void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
            // No reward is given here; rewards are granted only in purchaseSucceededEvent.
            m_bSuccess = true;
        }
        /// <summary>
        /// A product id not in this chain falls through with no consume, no pref change and no
        /// notification.
        /// </summary>
        public void purchaseSucceededEvent(GooglePurchase purchase)
        {
            Debug.Log("purchaseSucceededEvent: " + purchase);
			if( purchase == null )
			{
				return;
			}
            if (purchase.productId == "noads")
            {
                // Every branch runs the same steps in this order: consume the product, write the
                // reward, save TPlayerPrefs, call AutoSaveData, then post OnCheckInApp.
                GoogleIAB.consumeProduct("noads");
                // The no-ads flag goes to TPlayerPrefs, while the coin and character rewards below
                // go to ObscuredPrefs.
                TPlayerPrefs.SetInt("noads", 1);
                TPlayerPrefs.Save();
                SingltonBase<DHGlobal>.Instance.AutoSaveData();
                DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.NO_ADS_SUCEESS);
            }
            else
                if (purchase.productId == "coin_10000")
                {
                    GoogleIAB.consumeProduct("coin_10000");
                    // Adds 10000 to the stored balance, so a balance of 2500 becomes 12500.
                    int MyCoin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("MyCoin");
                    MyCoin += 10000;
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("MyCoin", MyCoin);
                    TPlayerPrefs.Save();
                    SingltonBase<DHGlobal>.Instance.AutoSaveData();
                    DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.BUY_10000_COIN_SUCCESS);
                }
            else
                    if (purchase.productId == "chr_bought_1")
                {
                    GoogleIAB.consumeProduct("chr_bought_1");
                    // A stored 1 marks the character as bought; the other two character branches
                    // do the same with their own key and ESTATE value.
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_1", 1);
                    TPlayerPrefs.Save();
                    SingltonBase<DHGlobal>.Instance.AutoSaveData();
                    DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.BUY_CHARACTER_1);
                }
            else
                        if (purchase.productId == "chr_bought_2")
                        {
                            GoogleIAB.consumeProduct("chr_bought_2");
                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_2", 1);
                            TPlayerPrefs.Save();
                            SingltonBase<DHGlobal>.Instance.AutoSaveData();
                            DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.BUY_CHARACTER_2);
                        }
            else
                            if (purchase.productId == "chr_bought_3")
                            {
                                GoogleIAB.consumeProduct("chr_bought_3");
                                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("chr_bought_3", 1);
                                TPlayerPrefs.Save();
                                SingltonBase<DHGlobal>.Instance.AutoSaveData();
                                DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.BUY_CHARACTER_3);
                            }
        }

        void purchaseFailedEvent(string error, int response)
        {
            Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
            // Posts NO_ADS_FAIL for a failed purchase of any product, not only noads, so observers
            // cannot tell which product failed.
            DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.NO_ADS_FAIL);
            m_bSuccess = false;
        }

        void consumePurchaseSucceededEvent(GooglePurchase purchase)
        {
            Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        }

        void consumePurchaseFailedEvent(string error)
        {
            Debug.Log("consumePurchaseFailedEvent: " + error);
        }

        /// <summary>
        /// Posts NO_ADS_SUCEESS whichever product set m_bSuccess, and posts nothing when it is
        /// false.
        /// </summary>
        void OnWaitResult()
        {
            if( m_bSuccess )
            DHNotificationCenter.instance.PostNotification("OnCheckInApp", ESTATE.NO_ADS_SUCEESS);
        }
    }
}
