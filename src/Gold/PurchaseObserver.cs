/*
 * Keeps the list of owned Google Play purchases that BuyGoldWindow commits. Initialize starts
 * billing with a decoded license key. When billing is reported as supported, inventory is queried
 * for every product in master data. An inventory result replaces the list with the purchases still
 * owned, and each successful purchase is appended. Purchases returns the list itself, so removals
 * made by BuyGoldWindow change it here as well.
 */
using Boomlagoon.JSON;
using Prime31;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Gold
{
    public class PurchaseObserver : SingletonMonobehaviour<PurchaseObserver>
    {
        bool billingSupported_;
        /// <summary>
        /// True while any purchase is waiting to be committed.
        /// </summary>
        public bool IsExistenceTransaction
        {
            get { return googlePurcases_.Count > 0; }
        }
        List<GooglePurchase> googlePurcases_ = new List<GooglePurchase>();
        public bool BillingSupported
        {
            get { return billingSupported_; }
        }

        public List<GooglePurchase> Purchases
        {
            get { return googlePurcases_; }
        }

        public void Initialize()
        {
            string key = AndroidNativeDll.LicenseKeyDecode("YOUR_ENCODED_LICENSE_KEY");
            GoogleIAB.init(key);
        }

        protected void OnEnable()
        {
            // Subscribed only while enabled, so purchases reported while this object is disabled
            // are not added.
            GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
            GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
            GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
        }

        protected void OnDisable()
        {
            GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
            GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
            GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
        }

        void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            // Clearing before refilling makes the list match the store's owned set and drops
            // entries the store no longer reports.
            googlePurcases_.Clear();
            foreach (GooglePurchase purchase in purchases)
            {
                googlePurcases_.Add(purchase);
            }
        }

        private void QueryInventoryFailedEvent(string error)
        {
        }

        private void PurchaseSucceededEvent(GooglePurchase purchase)
        {
            googlePurcases_.Add(purchase);
        }

        private void BillingSupportedEvent()
        {
            billingSupported_ = true;

			if (billingSupported_) {
				var skuList = new List<string>();
				foreach (var product in MasterDataManager.Instance.ProductData.Values)
				{
					skuList.Add(product.GetId_());
				}
				GoogleIAB.queryInventory(skuList.ToArray());
			}
        }

        private void BillingNotSupportedEvent(string error)
        {
        }

        public void QueryInventory()
        {
        }
    }
}
