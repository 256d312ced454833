/*
 * Shows a checkable friend list for sending lives, asking for lives or calling friends to a gate,
 * and submits the choice. Setup builds one RequestContents row per friend. Each row reports check
 * changes through AddRequestTarget and RemoveRequestTarget, which keep requestTarget_ in step and
 * refresh the send button and the select-all toggle. OnPushSend posts the chosen ids to the
 * server, then passes the same list to FacebookController, and only after that calls Close. Close
 * clears all state, runs the exit callback and hides the selector.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Sound;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using beans;

namespace Home
{
	public class LifeSelector : MonoBehaviour
	{
		/// <summary>
		/// 表示するメッセージの種類をきめます.
		/// </summary>
		public enum MessageType
		{
			/// <summary>
			/// 何もしていない状態を示します.0
			/// </summary>
			None,

			/// <summary>
			/// ライフ送る.1
			/// </summary>
			Send,

			/// <summary>
			/// ライフを貰う.2
			/// </summary>
			Request,

			/// <summary>
			/// 門を開く.3
			/// </summary>
			Gate
		}

		/// <summary>
		/// Setup must not be given None, because the header lookup in Setup would then throw
		/// KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<MessageType, string> HeaderTextData = new Dictionary<MessageType, string> {
			{ MessageType.Send, "友達にライフを送ろう"},
			{ MessageType.Request, "友達にライフを貰おう"},
			{ MessageType.Gate, "友達を呼ぶ"}
		};

		/// <summary>
		/// フレンドリストを表示する際に表示するコンテンツ群.
		/// </summary>
		[SerializeField]
		private GameObject friendListContentsRoot_ = null;

		/// <summary>
		/// ライフ要求対象の友達ID群.
		/// </summary>
		private List<long> requestTarget_ = new List<long>();

		/// <summary>
		/// ライフ送る前の画面を閉じた際に呼ぶコールバック.
		/// </summary>
		private Action exitCallback_ = null;

		/// <summary>
		/// 表示するメッセージのタイプ.
		/// </summary>
		[SerializeField]
		private MessageType messageType_ = MessageType.None;

		/// <summary>
		/// 画面に表示されているリクエスト群.
		/// </summary>
		[SerializeField]
		private List<RequestContents> requestContents_ = new List<RequestContents>();

		/// <summary>
		/// 申請群用コンテンツのプレハブ.
		/// </summary>
		[SerializeField]
		private GameObject requestContentsPrefab_ = null;

		/// <summary>
		/// ヘッダーのテキスト.
		/// </summary>
		[SerializeField]
		private Text headerText_ = null;

		/// <summary>
		/// 送るボタン.
		/// </summary>
		[SerializeField]
		private Button sendButton_ = null;

		/// <summary>
		/// 全選択するかどうかのトグルボタン.
		/// </summary>
		[SerializeField]
		private Toggle allSelect_ = null;

		protected void Update()
		{
			// Android戻るキー.
			if (SingletonMonobehaviour<Platform>.Instance.IsBackKey()) {
				// Close invokes exitCallback_ unconditionally, so this back-key path requires
				// Setup to have supplied a callback first.
				Close();
				return;
			}
		}
		/// <summary>
		/// 引数で与えられたデータをもとにUIをセットアップします.
		/// </summary>
		/// <param name="exitCallback">ライフ一覧を閉じた際のコールバック.</param>
		/// <param name="type">表示するメッセージのタイプを設定.</param>
		public void Setup(Action exitCallback, MessageType type)
		{
			// Reset before the rows are built, so a reopened selector does not start with
			// select-all on.
			allSelect_.isOn = false;

			// The lambda runs once for each friend that FacebookController reports. Its two
			// callbacks route the row's check state into requestTarget_.
			SingletonMonobehaviour<FacebookController>.Instance.EachFriends((userData) => 
			{
				GameObject instObj = Instantiate(requestContentsPrefab_);
				RequestContents requestContentObj = instObj.GetComponent<RequestContents>();
				requestContentObj.Setup(userData, (id) => AddRequestTarget(id), (id) => RemoveRequestTarget(id));
				requestContents_.Add(requestContentObj);
				instObj.transform.SetParent(friendListContentsRoot_.transform, false);
			}, 10);
			messageType_ = type;
			headerText_.text = HeaderTextData[type];
			exitCallback_ = exitCallback;
			// requestTarget_ is empty at this point on the first Setup and after a Close, so the
			// send button starts disabled until a friend is checked.
			SendButtonStateUpdate();
			// Close hides the selector, so a reopening shows it again here.
			gameObject.SetActive(true);
		}

		/// <summary>
		/// 閉じるときに設定をリセットします.
		/// </summary>
		public void Close()
		{
			// Clearing both lists keeps the count comparison in CheckAllSelectButton consistent
			// for the next Setup.
			requestContents_.Clear();
			requestTarget_.Clear();
			// The child count is read once. Destroy is deferred to the end of the frame, so
			// GetChild(i) still finds every original child during this loop.
			for (int count = friendListContentsRoot_.transform.childCount, i = 0; i < count; i++) 
			{
				Transform child = friendListContentsRoot_.transform.GetChild(i);
				Destroy(child.gameObject);
			}
			exitCallback_();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 申請対象に引数の情報を追加します.
		/// </summary>
		/// <param name="id">送る送信者のFacebookID.</param>
		public void AddRequestTarget(long id)
		{
			// List.Find returns default(long), which is 0, when nothing matches, so an id that is
			// already in the list is not added a second time.
			if (requestTarget_.Find(facebookID => facebookID == id) == 0) {
				requestTarget_.Add(id);
			}

			SendButtonStateUpdate();
			CheckAllSelectButton();
		}

		/// <summary>
		/// 申請対象から引数の情報を削除します.
		/// </summary>
		/// <param name="id">送る送信者のFacebookID.</param>
		public void RemoveRequestTarget(long id)
		{
			requestTarget_.Remove(id);
			SendButtonStateUpdate();
			CheckAllSelectButton();
		}

		private void CheckAllSelectButton()
		{
			// Compares counts only. With 3 rows, checking all 3 turns the toggle on, and
			// unchecking one turns it off again.
			if (requestTarget_.Count == requestContents_.Count) {
				allSelect_.Set(true, false);
			} else {
				allSelect_.Set(false, false);
			}
		}

		/// <summary>
		/// 全選択を行うどうかを判別するメソッド.
		/// </summary>
		/// <param name="on">全選択するかどうか.</param>
		public void AllSelect(bool on)
		{
			SoundManager.Instance.Play(SoundType.CHECK_BOX_ALL_SELECT);
			foreach (var content in requestContents_) {
				content.Select = on;
			}
		}

		/// <summary>
		/// 選択対象があるかどうかで押せるかどうかをUIに反映させるメソッド.
		/// </summary>
		private void SendButtonStateUpdate()
		{
			if (requestTarget_.Count > 0) {
				sendButton_.interactable = true;
			} else {
				sendButton_.interactable = false;
			}
		}

		/// <summary>
		/// 送るを押した際に呼ばれるメソッド.
		/// </summary>
		public void OnPushSend()
		{
			// SE
			Sound.SoundManager.Instance.Play(Sound.SoundType.DETAIL_BUTTON);

			// A fresh token is generated on every press.
			var requestGUID = Guid.NewGuid();

			if (messageType_ == MessageType.Send) {
				LifeSend.Request requestLifeData = new LifeSend.Request();
				requestLifeData.SetRequestToken_(requestGUID.ToString());
				foreach (long id in requestTarget_) {
					requestLifeData.AddSendId_(id);
				}
				// The Facebook step runs only inside the server callback, and Close runs only
				// after that step. The order matters because Close clears requestTarget_, which
				// both calls read.
				SingletonMonobehaviour<NetAPI>.Instance.RunLifeSend(requestLifeData, (response) => {
					SingletonMonobehaviour<FacebookController>.Instance.LifeSend(requestTarget_, (result) => {
						Close();
					});
				});
			} else if (messageType_ == MessageType.Request) {
				LifeRequest.Request requestGiftData = new LifeRequest.Request();
				requestGiftData.SetRequestToken_(requestGUID.ToString());
				foreach (long id in requestTarget_) {
					requestGiftData.AddSendId_(id);
				}
				SingletonMonobehaviour<NetAPI>.Instance.RunLifeRequest(requestGiftData, (response) => {
					SingletonMonobehaviour<FacebookController>.Instance.LifeRequest(requestTarget_, (result) => {
						Close();
					});
				});
			} else if (messageType_ == MessageType.Gate) {
				GateRequest.Request requestGateData = new GateRequest.Request();
				requestGateData.SetRequestToken_(Guid.NewGuid().ToString());
				foreach (long id in requestTarget_) {
					requestGateData.AddSendId_(id);
				}
				SingletonMonobehaviour<NetAPI>.Instance.RunGateOpenRequest(requestGateData, (response) => {
					SingletonMonobehaviour<FacebookController>.Instance.GateRequest(requestTarget_, (result) => {
						Close();
					});
				});
			} else {
				// エラー
			}
		}
	}
}
