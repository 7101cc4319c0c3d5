// Stands in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo, Utils).
// No store is reachable here, so nothing can be paid for: every purchase fails.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId { get; set; }

        public override string ToString()
        {
            return "GooglePurchase " + productId;
        }
    }

    /// <summary>
    /// Empty here, while Prime31's SKU info carries the product's details, such as its title, price
    /// and description.
    /// </summary>
    public class GoogleSkuInfo
    {
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        // Products bought and not yet consumed.
        internal static readonly List<string> s_Owned = new List<string>();

        // For tests only (nothing in the game or the host calls it): the store reports the purchase as paid.
        public static void purchaseSucceeded(GooglePurchase purchase)
        {
            s_Owned.Add(purchase.productId);
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
        }

        internal static void billingSupported()
        {
            if (billingSupportedEvent != null) billingSupportedEvent();
        }

        internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
        }

        internal static void purchaseFailed(string error, int response)
        {
            if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
        }

        internal static void consumePurchaseSucceeded(GooglePurchase purchase)
        {
            if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
        }

        internal static void consumePurchaseFailed(string error)
        {
            if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
        }
    }

    public static class GoogleIAB
    {
        // Google Play's "billing unavailable" response code.
        const int BILLING_UNAVAILABLE = 3;

        /// <summary>
        /// The key is ignored and billingSupportedEvent fires inside this call. Prime31 first
        /// connects to Google Play, answers later, and may report that billing is not supported.
        /// </summary>
        public static void init(string publicKey)
        {
            GoogleIABManager.billingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            foreach (string sku in skus)
            {
                if (GoogleIABManager.s_Owned.Contains(sku))
                {
                    GooglePurchase purchase = new GooglePurchase();
                    purchase.productId = sku;
                    purchases.Add(purchase);
                }
            }
            // The SKU details list is always empty, whereas the real plugin returns details for
            // the queried products.
            GoogleIABManager.queryInventorySucceeded(purchases, new List<GoogleSkuInfo>());
        }

        public static void purchaseProduct(string sku)
        {
            Debug.Log("[GoogleIAB] purchase of " + sku + ": no store here, nothing is paid");
            // Every purchase fails at once with response 3, and nothing is added to s_Owned. The
            // real plugin opens Google Play's purchase flow instead.
            GoogleIABManager.purchaseFailed("Billing unavailable: " + sku + " was not bought", BILLING_UNAVAILABLE);
        }

        public static void consumeProduct(string sku)
        {
            if (GoogleIABManager.s_Owned.Remove(sku))
            {
                GooglePurchase purchase = new GooglePurchase();
                purchase.productId = sku;
                GoogleIABManager.consumePurchaseSucceeded(purchase);
            }
            else
            {
                GoogleIABManager.consumePurchaseFailed(sku + " is not owned");
            }
        }
    }

    public static class Utils
    {
        // Prints the object, or each element of a collection, on one line.
        public static void logObject(object obj)
        {
            IEnumerable items = obj as IEnumerable;
            if (items == null || obj is string)
            {
                Debug.Log(obj);
                return;
            }
            List<string> parts = new List<string>();
            foreach (object item in items)
            {
                parts.Add(item == null ? "null" : item.ToString());
            }
            Debug.Log("[" + string.Join(", ", parts) + "]");
        }
    }
}
