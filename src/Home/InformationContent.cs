/*
 * Renders one row of the notice list and opens the notice body in a web view. Setup fills the
 * title and remaining-time label and links the row to its list controller. Update then keeps that
 * label counting down each frame for notices that have an end time. On a tap, OnPushDetail fetches
 * the body from the server once, caches it until Close, records the notice as read in local data
 * and refreshes the unread count. Setup must run before Update or a tap, because both read
 * informationData_.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using beans;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Home {
	public class InformationContent : MonoBehaviour {
        #region UI
		[SerializeField]
		private RawImage friendIcon_;

        [SerializeField]
		private Text text_ = null;

        [SerializeField]
		private Text limit_ = null;

        [SerializeField]
		private InformationListController informationListController_= null;
        #endregion

        private InformationData informationData_;

        /// <summary>
        /// Cached server response for this notice. Null means the body has not been fetched since
        /// Setup or Close, so the next tap goes to the server.
        /// </summary>
        private InfoRead.Response informationDetailData_;

		public void Setup(InformationData informationData, InformationListController controller) {
            informationData_ = informationData;
            text_.text = informationData.title_;
            informationDetailData_ = null;

            // Notices without an end time hide the label once here, and Update also skips them, so
            // the label stays hidden.
            if(informationData.IsTimeUnlimited()) {
                limit_.enabled = false;
            } else {
                limit_.text = TimeLimit();
            }

            informationListController_ = controller;
        }

        protected void Update() {
            if(!informationData_.IsTimeUnlimited()) {
                limit_.text = TimeLimit();
            }
        }
        
		public void OnPushDetail() {

            Sound.SoundManager.Instance.Play(Sound.SoundType.DETAIL_BUTTON);

			// Expiry is checked before the cache, so even a body that was already fetched is
			// refused once the notice has ended.
			if(!informationData_.IsShow()) {
				SingletonMonobehaviour<NetAPI>.Instance.ShowErrorDialog("配信終了", "お知らせの配信が終了しました", null);
				return;
			}
            if(informationDetailData_ != null) {
                ShowWebview(Regex.Unescape(informationDetailData_.GetInformation_().GetBody_()), informationDetailData_.GetInformation_().GetTitle_());
                return;
            }
            InfoRead.Request request = new InfoRead.Request();
            request.SetId_(informationData_.id_);

            SingletonMonobehaviour<NetAPI>.Instance.RunInfoRead(request, (response) => {
                informationDetailData_ = response;
                ShowWebview(Regex.Unescape(response.GetInformation_().GetBody_()), response.GetInformation_().GetTitle_());

                // Marking the notice read and recounting happen only after a successful fetch, and
                // only on the first open, because later opens return early from the cached branch
                // above.
                var readData = LocalData.LocalData.Instance.InformationReadData;
                readData.Add(informationData_.id_);
                readData.Save();
							
				// 未読数を更新
				ConnectionData.Instance.UpdateInfoCount();
            });           
		}

        private void ShowWebview(string html, string title) {
            // Set to true while the web view is open; the close callback passed to LoadHtml sets
            // it back to false.
            informationListController_.IsShowView = true;
            GameObject webViewObj = GameObject.FindWithTag("WebView");
            WebView webView = webViewObj.GetComponent<WebView>();
            webView.LoadHtml(html, title, string.Empty, () => {
                informationListController_.IsShowView = false;
            });
        }

        public void Close() {
            informationDetailData_ = null;
        }
        public string TimeLimit() {
            if(!informationData_.IsShow()) {
                return "配信終了";
            }
            // TimeSpan components are whole units, so seconds are dropped. An end 1 day, 2 hours,
            // 5 minutes and 40 seconds away gives day 1, hor 2 and min 5, and all three parts are
            // shown. An end 0 days and 45 minutes away shows only the minutes part.
            var time = informationData_.end_ - System.DateTime.Now;
			int day = time.Days;
			int hor = time.Hours;
			int min = time.Minutes;

            var stb = new System.Text.StringBuilder();
            stb.Append("あと");
            if(day != 0) {
                stb.Append(string.Format("{0}日{1}時間{2}分", day, hor, min));
            } else if(hor != 0) {
                stb.Append(string.Format("{0}時間{1}分", hor, min));
            } else {
                stb.Append(string.Format("{0}分", min));
            }
            return stb.ToString();
        }
	}
}
