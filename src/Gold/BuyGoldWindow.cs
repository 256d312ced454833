/*
 * Runs the gem shop on Google Play billing. It lists every product from master data, starts each
 * purchase with a server call that returns a bridge transaction id, and commits owned purchases
 * back to the server. Bridge ids are kept in PlayerPrefs, first under the product id and then,
 * once the store reports the order, under product id plus order id. Both keys are deleted when the
 * store confirms consumption. Update starts a commit coroutine whenever the purchase list shared
 * with PurchaseObserver is not empty; that list is filled by the observer's inventory and purchase
 * events.
 */
using beans;
using Boomlagoon.JSON;
using Home;
using Prime31;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Sound;

namespace Gold
{
    public class BuyGoldWindow : WindowBase
    {
        const string BIRTH_LIMIT_HEADER = "年齢制限";
        /// <summary>
        /// The {0} in the message body is replaced with the amount charged this month.
        /// </summary>
        const string BIRTH_LIMIT_MESSAGE = "年齢による課金制限額を超えています。\n\n当月購入額　{0}円\n購入額の上限について\n16歳未満　1ヶ月　5000円まで\n16歳～19歳　1ヶ月　30000円まで\n20歳以上　制限なし\n\n今月はこれ以上ジェムを購入できません。\n来月までお待ちください。";

		[SerializeField]
		Transform scrollContentsRoot_;

		[SerializeField]
		GameObject contentPrefab_;

		[SerializeField]
		WindowBase failedWindow_;

		[SerializeField]
		WindowBase successWindow_;

		[SerializeField]
		PurchaseLimitWindow purchaseLimitWindow_;

		[SerializeField]
		PurchaseHistoryWindow purchaseHistoryWindow_;

		PurchaseObserver observer_;
        bool commitTask_;
        bool errorDialog_;

		protected void Awake()
		{
			failedWindow_.gameObject.SetActive(false);
			successWindow_.gameObject.SetActive(false);
			purchaseLimitWindow_.gameObject.SetActive(false);
			purchaseHistoryWindow_.gameObject.SetActive(false);
			// Requires an object tagged PurchaseObserver that carries that component; this window
			// reads its Purchases list every frame.
			observer_ = GameObject.FindGameObjectWithTag("PurchaseObserver").GetComponent<PurchaseObserver>();
		}

		protected override void ShowCalledTask()
		{
            commitTask_ = false;
            errorDialog_ = false;

			// 商品情報の取得
			var skuList = new List<string>();
			foreach (var product in MasterDataManager.Instance.ProductData.Values)
			{
				skuList.Add(product.GetId_());
			}
			// PurchaseObserver handles the inventory result and replaces its list with the
			// purchases still owned, so unconsumed purchases from earlier sessions are also
			// committed by Update.
			GoogleIAB.queryInventory(skuList.ToArray());

			// Rows are created on every show; CloseCalledTask destroys them, so they do not pile
			// up across showings.
			foreach (var product in MasterDataManager.Instance.ProductData)
			{
				var data = product.Value;
				CreateProductContent(
					data.GetId_(),
					data.GetPrice_(),
					data.GetGold_(),
					data.GetFree_()
				);
			}
		}

		/// <summary>
		/// At most one commit runs at a time. commitTask_ blocks re-entry until the commit's status
		/// callback clears it, or a purchase with no stored id is dropped. An open "already
		/// applied" dialog also pauses commits.
		/// </summary>
		protected override void Update()
		{
            if (observer_.Purchases.Count > 0 && commitTask_ == false && errorDialog_ == false)
            {
                beans.NetAPI.Instance.ShowMask(true);
                commitTask_ = true;
                StartCoroutine(GoldBuyComit(observer_.Purchases));
            }
            else
            {
				// On a frame that starts a commit, the base Update is skipped.
				base.Update();
            }
		}

        protected void OnEnable()
        {
            // Store events are subscribed only while the window is enabled, so results that arrive
            // while it is disabled are not handled here.
            GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
        }

        protected void OnDisable()
        {
            GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
        }

		protected override void CloseCalledTask()
		{
			foreach(Transform child in scrollContentsRoot_)
			{
				Destroy(child.gameObject);
			}
		}

		void ShowFailedWindow()
		{
            // The back key is disabled while a sub-window is open and re-enabled in its close
            // callback; the other sub-windows below use the same pattern.
            BackKey = false;
			beans.NetAPI.Instance.ShowMask(false);
			failedWindow_.Show(closeWindow => {
                BackKey = true;
			});
		}

		void ShowSuccessWindow()
		{
			failedWindow_.gameObject.SetActive(false);

            BackKey = false;
            beans.NetAPI.Instance.ShowMask(false);
			successWindow_.Show(closeWindow => {
                BackKey = true;
			});
		}

		public void OnPushHistory()
		{
            SoundManager.Instance.Play(SoundType.BUY_HISTORY);
			GoldDetail.Request request = new GoldDetail.Request();
			beans.NetAPI.Instance.RunUserGoldDetail(request, response => {
                BackKey = false;
				purchaseHistoryWindow_.Setup(response.GetPaid_(), response.GetFree_());
				purchaseHistoryWindow_.Show(
                    window => {
                        this.BackKey = true;
                    });
			});
		}

		public void OnPushPurchesLimit()
		{
            BackKey = false;
            SoundManager.Instance.Play(SoundType.BUY_LIMIT_BUTTON);
			purchaseLimitWindow_.Show(window => {
                BackKey = true;
			});
		}

		public void OnPushSettlementLaw()
		{
            SoundManager.Instance.Play(SoundType.SETTLEMENT_LAW);
            GameObject webViewObj = GameObject.FindWithTag("WebView");
            Utility.WebView webView = webViewObj.GetComponent<Utility.WebView>();
            webView.Open("http://static.gemshop.example/web/SettlementLaw.html", "資金決済法に基づく表示", null);
		}

		public void OnPushTradeLaw()
		{
            SoundManager.Instance.Play(SoundType.TRADE_LAW);
            GameObject webViewObj = GameObject.FindWithTag("WebView");
            Utility.WebView webView = webViewObj.GetComponent<Utility.WebView>();
            webView.Open("http://static.gemshop.example/web/TradeLaw.html", "特定商取引に関する表示", null);            
		}

		public void OnPushFailedWindowOK()
		{
            SoundManager.Instance.Play(SoundType.CONTINUE_BUTTON);
			failedWindow_.Close();
		}

		public void OnPushSuccessWindowOK()
		{
            SoundManager.Instance.Play(SoundType.CONTINUE_BUTTON);
			successWindow_.Close();
			// Refreshes the player's gem balance after the success dialog closes.
			UpdateUserGold();
		}

        void Buy(string productID)
        {
			beans.NetAPI.Instance.ShowMask(true);
            GoldBuyStart.Request request = new GoldBuyStart.Request();
            request.SetProductId_(productID);
            beans.NetAPI.Instance.RunGoldBuyStart(request, response => {
                // Code 0 means the server accepted the start and 115 means the age spending limit
                // was hit; any other code gets no handling in this callback.
                if(response.GetStatus_().GetCode_() == 0)
                {
                    // Stores the bridge id under the product id so the purchase events that follow
                    // can find it. A second purchase of the same product overwrites this key.
                    PlayerPrefs.SetString(productID, response.GetBridgeTransId_());
                    PlayerPrefs.Save();
                    PurchaseProduct(productID);
                }
                else if(response.GetStatus_().GetCode_() == 115)
                {
                    //エラー表示
                    string errorMessage = string.Format(BIRTH_LIMIT_MESSAGE, ConnectionData.Instance.ChargeMoneyThisMonth);
                    // The mask stays up until the error dialog is closed.
                    beans.NetAPI.Instance.ShowErrorDialog(BIRTH_LIMIT_HEADER, errorMessage, () => {
                        beans.NetAPI.Instance.ShowMask(false);
                    });
                }
            }, status => {
				// After the request the mask is hidden, unless the status is NO_WAIT.
				if(status != NetAPI.Status.NO_WAIT)
				{
					beans.NetAPI.Instance.ShowMask(false);
				}
			});
        }

        private void QueryInventoryFailedEvent(string error)
        {
        }

        private void PurchaseProduct(string sku)
        {
            // A new GUID is passed as the developer payload for each purchase.
            string developerPayload = Guid.NewGuid().ToString();

            // start the purchase flow with the given SKU for your item
            GoogleIAB.purchaseProduct(sku, developerPayload);
        }

        private void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
            JSONObject jsonObj = JSONObject.Parse(purchaseData);
            string productID = jsonObj["productId"].Str;
            string orderID = jsonObj["orderId"].Str;
            // Copies the id to a key that also holds the order id, so it stays tied to this order
            // even if a later purchase of the same product overwrites the product-id key.
            string bridgeTransactionID = PlayerPrefs.GetString(productID);
            PlayerPrefs.SetString(productID + orderID, bridgeTransactionID);
            PlayerPrefs.Save();

            ProductMaster.Response.Product product = MasterDataManager.Instance.ProductData[productID];
            string title = "ジェム" + product.GetPrice_();
            // Reports the payment, with the product price in JPY, to a tracking service.
            Partytrack.sendPayment(title, 1, "JPY", product.GetPrice_());
        }

        private void PurchaseFailedEvent(string error, int response)
        {
            // 購入失敗
            ShowFailedWindow();
        }

        private void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
        {
            // Deletes both keys, so neither is found for a later purchase.
            PlayerPrefs.DeleteKey(purchase.productId);
            PlayerPrefs.DeleteKey(purchase.productId + purchase.orderId);
            PlayerPrefs.Save();
        }

        private void ConsumePurchaseFailedEvent(string error)
        {
        }

        IEnumerator GoldBuyComit(List<GooglePurchase> purchases)
        {
            // Each run handles only the first purchase; the list shrinks by one per run, and
            // Update starts the next run.
            GooglePurchase purchase = purchases[0];
            string bridgeTransactionID = string.Empty;

            // The order-specific key is used when it exists; otherwise the product-id key is the
            // fallback.
            if (PlayerPrefs.HasKey(purchase.productId + purchase.orderId))
            {
                bridgeTransactionID = PlayerPrefs.GetString(purchase.productId + purchase.orderId);
            }
            else
            {
                // A purchase with no stored id at all is dropped from the list, uncommitted; the
                // next one is committed by the next Update.
                if (PlayerPrefs.HasKey(purchase.productId) == false)
                {
                    purchases.RemoveAt(0);
                    if (purchases.Count == 0)
                    {
                        beans.NetAPI.Instance.ShowMask(false);
                    }
                    commitTask_ = false;
                    yield break;
                }
                bridgeTransactionID = PlayerPrefs.GetString(purchase.productId);
            }
            
            // バックエンドに購入完了した旨を伝える
            GoldBuyCommitAndroid.Request request = new GoldBuyCommitAndroid.Request();
            request.SetDataSignature_(purchase.signature);
            request.SetBridgeTransId_(bridgeTransactionID);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(purchase.originalJson);
            // The store's original JSON is sent as Base64 of its UTF-8 bytes, together with the
            // store signature.
            request.SetPurchaseData_(System.Convert.ToBase64String(data));
            // The purchase is consumed once the server has credited it (0, or 116 for one credited
            // before), so the store can sell it again. Any other code leaves it owned, to be
            // committed again when the shop next opens.
            beans.NetAPI.Instance.RunGoldBuyCommit(request, response => {
                if (response.GetStatus_().GetCode_() == 0 || response.GetStatus_().GetCode_() == 116)
                {
                    GoogleIAB.consumeProduct(purchase.productId);
                }

                if (response.GetStatus_().GetCode_() == 0)
                {
                    ShowSuccessWindow();

                    ProductMaster.Response.Product product = MasterDataManager.Instance.ProductData[purchase.productId];
                }
                else if (response.GetStatus_().GetCode_() == 116)
                {
                    // Stops Update from starting the next commit until the dialog is closed.
                    errorDialog_ = true;
                    beans.NetAPI.Instance.ShowErrorDialog("購入反映済み", "購入したアイテムは反映済みです。", () => {
                        errorDialog_ = false;
                    });
                }
            }, status => {
                // Whatever the response code, this status callback removes the handled purchase,
                // hides the mask after the last one, and lets Update start the next commit.
                purchases.RemoveAt(0);
                if (purchases.Count == 0)
                {
                    beans.NetAPI.Instance.ShowMask(false);
                }
                commitTask_ = false;
            });
		}

		void UpdateUserGold()
		{
			Request request = new Request();
			beans.NetAPI.Instance.RunUserGold(request, response => {
				ConnectionData.Instance.SetUserGoldResponse(response);
			}, true, true, null);
		}

		void CreateProductContent(string productID, int price, int gold, int freeGold)
		{
			GameObject obj = Instantiate(contentPrefab_);
			obj.transform.SetParent(scrollContentsRoot_, false);
			GoldContents content = obj.GetComponent<GoldContents>();
			content.Setup(productID, price, gold, freeGold);
			// Each row's buy button calls Buy with that row's product id.
			content.Callback = Buy;
		}
    }
}
