// Stand-in for the Prime31 Google In-App Billing plug-in (Prime31), a billing service: not
// rebuilt. It answers unpaid: init reports billing supported, and a purchase fails, unless a
// test's own call to ApproveNextPurchase lets the next one through. A purchase paid is owned until
// it is consumed: an inventory query finds it until then.
using System;
using System.Collections.Generic;
using System.Linq;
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
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        /// <summary>
        /// The sku details list is always empty here, whereas the real query returns details for
        /// the skus asked for.
        /// </summary>
        internal static void InventoryFound(List<GooglePurchase> owned) { queryInventorySucceededEvent?.Invoke(owned, new List<GoogleSkuInfo>()); }
        internal static void Consumed(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
        internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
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
        private static readonly Dictionary<string, GooglePurchase> owned_ = new Dictionary<string, GooglePurchase>();

        /// <summary>Stand-in only, for a test: the next purchase is paid.</summary>
        public static void ApproveNextPurchase()
        {
            approveNext_ = true;
        }

        public static void init(string publicKey)
        {
            // The public key is ignored and billing is always reported as supported, whereas the
            // real plug-in first asks Google Play.
            GoogleIABManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            GoogleIABManager.InventoryFound(owned_.Values.Where(p => skus.Contains(p.productId)).ToList());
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
            owned_[sku] = new GooglePurchase { orderId = orderId, productId = sku, originalJson = json, signature = Sign(json) };
            GoogleIABManager.Purchased(owned_[sku]);
        }

        public static void consumeProduct(string sku)
        {
            GooglePurchase purchase;
            if (owned_.Remove(sku, out purchase)) GoogleIABManager.Consumed(purchase);
            else GoogleIABManager.ConsumeFailed("Item not owned");
        }

        /// <summary>The signature the server stand-in checks a paid purchase against.</summary>
        public static string Sign(string purchaseJson)
        {
            // Returns a Base64 SHA-256 hash of the purchase JSON rather than the RSA signature
            // that Google Play produces.
            return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(purchaseJson)));
        }
    }
}
