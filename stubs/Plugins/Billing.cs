// Stand-in for the Prime31 Google In-App Billing plug-in (Prime31), a billing service: not
// rebuilt. It answers unpaid: init reports billing supported, an inventory query finds no
// purchase, and a purchase fails, unless a test's own call to ApproveNextPurchase lets the next
// one through.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Boomlagoon.JSON;

#pragma warning disable 0067 // events the stand-in never reports

namespace Prime31
{
    public class GooglePurchase
    {
        public string orderId { get; set; }
        public string productId { get; set; }
        public string originalJson { get; set; }
        public string signature { get; set; }
    }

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

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventoryFound() { queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), new List<GoogleSkuInfo>()); }
        internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }

        internal static void Purchased(GooglePurchase purchase)
        {
            purchaseCompleteAwaitingVerificationEvent?.Invoke(purchase.originalJson, purchase.signature);
            purchaseSucceededEvent?.Invoke(purchase);
        }
    }

    public static class GoogleIAB
    {
        private static bool approveNext_;

        /// <summary>Stand-in only, for a test: the next purchase is paid.</summary>
        public static void ApproveNextPurchase()
        {
            approveNext_ = true;
        }

        public static void init(string publicKey)
        {
            GoogleIABManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            GoogleIABManager.InventoryFound();
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!approveNext_)
            {
                GoogleIABManager.PurchaseFailed("Purchase not paid", 1);
                return;
            }
            approveNext_ = false;
            string orderId = "GPA." + Guid.NewGuid().ToString("N");
            string json = new JSONObject { { "orderId", orderId }, { "productId", sku }, { "purchaseState", 0 }, { "developerPayload", developerPayload } }.ToString();
            GoogleIABManager.Purchased(new GooglePurchase { orderId = orderId, productId = sku, originalJson = json, signature = Sign(json) });
        }

        public static void consumeProduct(string sku)
        {
        }

        /// <summary>The signature the server stand-in checks a paid purchase against.</summary>
        public static string Sign(string purchaseJson)
        {
            return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(purchaseJson)));
        }
    }
}
