/*
 * Builds the scrollable message list from ConnectionData.Instance.MessageList. It creates one
 * MessageContent row for each message that has content and, when the message has a sender, whose
 * sender FacebookController can resolve as a friend. Rows report toggle changes through
 * SelectedCallback, which keeps the all-select toggle in step, while AllSelect pushes one state to
 * every row. Send marks the selected rows read on the server one request at a time, then removes
 * them from messages_, from ConnectionData and from the scene, and sends Facebook life or gate
 * notifications back to their senders. Setup only appends rows and Close clears them, so each
 * showing must pair the two calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using beans;
using Facebook.Unity;
using Title;
using Sound;

namespace Home
{
    public class MessageListController : MonoBehaviour
    {
        /// <summary>
        /// Message type codes compared against MessageData.type_: all five choose an icon in
        /// GetGiftIconImage, and LIFE_REQUEST and GATE_REQUEST also decide which return
        /// notification Send makes.
        /// </summary>
        private const int ITEM = 1;
        private const int LIFE_PRESENT = 2;
        private const int LIFE_REQUEST = 3;
        private const int GATE_REQUEST = 4;
        private const int GATE_OEPN = 5;

        /// <summary>
        /// 一覧のコンテンツの親
        /// </summary>
        [SerializeField]
        private Transform contents_ = null;

        /// <summary>
        /// コンテンツのプレハブ
        /// </summary>
        [SerializeField]
        private GameObject messageContentPrefab_ = null;

        /// <summary>
        /// メッセージ数を表示するテキスト
        /// </summary>
        [SerializeField]
        private Text badgeText_ = null;

        /// <summary>
        /// メッセージが無い場合の表示テキストゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject noMessageText_ = null;

        /// <summary>
        /// プレゼントの種類に合わせたアイコンのDictionary
        /// </summary>
        [SerializeField]
        [SerializableDictionary]
        private Utility.SerializableDictionary.StringSpriteDictionary giftIcons_ = null;

        /// <summary>
        /// Shows whether every row is selected; SelectedCallback recomputes it after each row
        /// change and Setup resets it to off.
        /// </summary>
        [SerializeField]
        private Toggle allSelectToggle_ = null;

        /// <summary>
        /// Rows in the order of ConnectionData.Instance.MessageList, minus skipped messages. Setup
        /// appends to this list, Send removes read rows from it, and Close empties it.
        /// </summary>
        [SerializeField]
        private List<MessageContent> messages_ = new List<MessageContent>();

        public void Setup()
        {
            foreach (MessageData messageData in ConnectionData.Instance.MessageList)
            {

                FacebookController.UserData friendData = null;

                // 具体的に内容がないメッセージなら表示しない
                if (!messageData.IsShow())
                {
                    continue;
                }

                // サーバー上にフレンドリストがあるにも関わらず、現在フレンドでない場合はスキップさせる
                if (messageData.from_ != 0)
                {
                    // friendData is read right after this call, so the message is kept only if
                    // FindFriendData has run the callback with a non-null friend before returning.
                    // Otherwise the row is skipped.
                    Utility.SingletonMonobehaviour<FacebookController>.Instance.FindFriendData(messageData.from_, (FacebookController.UserData matchFriendData) =>
                    {
                        friendData = matchFriendData;
                    });

                    if (friendData == null)
                    {
                        continue;
                    }
                }

                GameObject content = Instantiate(messageContentPrefab_);
                // Passing false keeps the prefab's local layout under contents_ instead of its
                // world position.
                content.transform.SetParent(contents_, false);

                MessageContent messageContent = content.GetComponent<MessageContent>();

                // メッセージパックの中身によってプレゼントのアイコンを取得
                Sprite sprite = GetGiftIconImage(messageData.type_, messageData.item_);

                // SelectedCallback lets each row's selection change re-evaluate the all-select
                // toggle across messages_.
                messageContent.Setup(messageData, sprite, SelectedCallback, friendData);
                messages_.Add(messageContent);
            }

            // After rebuilding, the all-select toggle starts off and the badge and empty-list text
            // are refreshed.
            allSelectToggle_.Set(false, false);
            UpdateMessageCountStatus();

        }

        /// <summary>
        /// プレゼントタイプ毎のアイコンを取得
        /// </summary>
        /// <param name="type"></param>
        /// <param name="itemID"></param>
        /// <returns></returns>
        private Sprite GetGiftIconImage(int type, int itemID)
        {
            // ITEM takes the item's image from master data indexed by itemID. The other four types
            // each read a fixed key from giftIcons_, and an unknown type returns null.
            switch (type)
            {
                case ITEM:

                    return MasterDataManager.Instance.ItemData[itemID].Image;
                case LIFE_PRESENT:

                    return giftIcons_["Request"];
                case LIFE_REQUEST:

                    return giftIcons_["Present"];
                case GATE_REQUEST:

                    return giftIcons_["GateRequest"];
                case GATE_OEPN:

                    return giftIcons_["Gate"];
                default:
                    break;
            }
            return null;



        }

        /// <summary>
        /// 一覧全て選択、全て選択解除を行う
        /// </summary>
        /// <param name="on"></param>
        public void AllSelect(bool on)
        {
            // Every row gets the same state, whatever each row held before.
            SoundManager.Instance.Play(SoundType.CHECK_BOX_ALL_SELECT);
            foreach (MessageContent mc in messages_)
            {
                mc.Select(on);
            }
        }

        /// <summary>
        /// 個別のプレゼント選択で呼ばれるコールバック。全選択の切り替え判定を行う
        /// </summary>
        /// <param name="on"></param>
        public void SelectedCallback(bool on)
        {
            // Starts true, so an empty list counts as all selected. Any row with IsOn false turns
            // the toggle off.
            bool allSelect = true;
            foreach (MessageContent mc in messages_)
            {
                if (mc.IsOn == false)
                {
                    allSelect = false;
                }
            }

            allSelectToggle_.Set(allSelect, false);
        }

        /// <summary>
        /// 選択したプレゼントの受け取り処理
        /// </summary>
        public void Send()
        {
            SoundManager.Instance.Play(SoundType.PRESENT_ACCEPT);
            // Collects the rows that end up read. The same list object later reaches the
            // completion callback as removeUser.
            List<MessageContent> removeTarget = new List<MessageContent>();

            // The mask stays up across the whole chain of read requests and is cleared in the
            // completion callback.
            NetAPI.Instance.ShowMask(true);

            // メッセージ既読処理。インデックスは初期値であり未読でない場合は呼び出し前と同じ配列番号を設定しているから0になる
            ExecuteMessageRead(removeTarget, (List<MessageContent> removeUser) =>
            {
                // ライフ返しをするフレンドのIDリスト
                List<long> lifeRequestIDs = new List<long>();

                // ゲートオープン返しをするフレンドのIDリスト
                List<long> gateRequestIDs = new List<long>();

                // For each read row, the sender's ID is kept for a return notification when the
                // type is LIFE_REQUEST or GATE_REQUEST and from_ is non-zero. The row is then
                // dropped from messages_ and ConnectionData, and its GameObject is destroyed.
                foreach (MessageContent messageContent in removeUser)
                {
                    MessageData messageData = messageContent.MessageData;

                    // ライフプレゼントならIDを保持
                    if (messageData.type_ == LIFE_REQUEST && messageData.from_ != 0)
                    {
                        lifeRequestIDs.Add(messageData.from_);
                    }
                    else if (messageData.type_ == GATE_REQUEST && messageData.from_ != 0)
                    {
                        gateRequestIDs.Add(messageData.from_);
                    }

                    // メッセージリストから該当メッセージを削除
                    messages_.Remove(messageContent);

                    // 接続データリストから該当メッセージを削除
                    ConnectionData.Instance.RemoveMessage(messageData);

                    Destroy(messageContent.gameObject);
                }

                // Recounts after the removals, so the badge update at the end of the callback
                // reflects the read messages.
                ConnectionData.Instance.UpdateMessageCount();

                NetAPI.Instance.ShowMask(false);

                // ライフ返し・ゲートオープン返しを行う
                if (removeTarget.Count > 0)
                {
                    // Facebook notifications go out only when at least one row was read. Each list
                    // may still be empty, and FacebookNotification checks that.
                    FacebookNotification(lifeRequestIDs, gateRequestIDs);
                }

                UpdateMessageCountStatus();

            });
        }

        /// <summary>
        /// 選択されているプレゼントを既読にする処理の再起呼び出し
        /// </summary>
        /// <param name="removeTarget"></param>
        /// <param name="index"></param>
        private void ExecuteMessageRead(List<MessageContent> removeTarget, System.Action<List<MessageContent>> completeCallback, int index = 0)
        {

            // Walks messages_ from index and skips unselected rows. At the first selected row it
            // either queues the row locally or sends one MessageRead request and returns, and the
            // response callback resumes the walk at index + 1. Example: with rows A, B and C
            // selected, A succeeds, then B fails; B is taken back out, completeCallback receives
            // [A], and C is never requested and stays selected.
            while (index < messages_.Count)
            {
                MessageContent mc = messages_[index];

                if (mc.IsOn)
                {
                    //  削除対象とするプレゼントであるか判定
                    if (mc.MessageData.IsShow() == false)
                    {
                        // A selected row with nothing to show is removed without a server request;
                        // the walk continues at once.
                        removeTarget.Add(mc);
                        ExecuteMessageRead(removeTarget, completeCallback, index + 1);
                        return;
                    }

                    MessageRead.Request request = new MessageRead.Request();
                    request.SetId_(mc.MessageData.id_);
                    // Each request gets a fresh GUID as its request token.
                    request.SetRequestToken_(System.Guid.NewGuid().ToString());

                    // The row is added before the request, so the failure callback can take it
                    // back out.
                    removeTarget.Add(mc);
                    NetAPI.Instance.RunMessageRead(request, (MessageRead.Response response) =>
                    {
                        // 成功かエラーチェック
                        ConnectionData.Instance.SetMessageRead(response);

                        ExecuteMessageRead(removeTarget, completeCallback, index + 1);
                    }, false, true, (NetAPI.Status status) =>
                    {
                        // On failure the walk stops and the rows read so far are handed to
                        // completeCallback; the failed one stays, as it was not read.
                        if (status != NetAPI.Status.Success)
                        {
                            removeTarget.Remove(mc);
                            completeCallback(removeTarget);
                        }
                    });
                    // Returning here hands control to the network callbacks. Without it the loop
                    // would continue and issue requests for later rows before this one completes.
                    return;
                }
                index = index + 1;
            }


            // The loop only ends with index at or past Count, so this branch hands over every row
            // collected. With nothing selected, the callback gets an empty list, clears the mask
            // and sends no notifications.
            if (index >= messages_.Count)
            {
                completeCallback(removeTarget);
            }
            else
            {
                NetAPI.Instance.ShowMask(false);
            }
        }


        /// <summary>
        /// 既読のプレゼントに対して、ライフ送信をFacebook上で行う
        /// </summary>
        /// <param name="lifeRequestIDs"></param>
        /// <param name="gateRequestIDs"></param>
        private void FacebookNotification(List<long> lifeRequestIDs, List<long> gateRequestIDs)
        {

            // One Facebook request per non-empty list, covering all collected IDs at once. The
            // result passed to each callback is not inspected.
            if (lifeRequestIDs.Count > 0)
            {
                // フレンドにライフを送る通知
                FacebookController.Instance.LifeSend(lifeRequestIDs, (IAppRequestResult result) =>
                {
                });
            }

            if (gateRequestIDs.Count > 0)
            {
                // フレンドにゲートオープンを送る通知
                FacebookController.Instance.GateRequest(gateRequestIDs, (IAppRequestResult result) =>
                {
                });
            }
        }

        /// <summary>
        /// 一覧を非表示にする
        /// </summary>
        public void Close()
        {
            // Destroy takes effect at the end of the frame, so childCount stays constant while the
            // loop runs and every child is reached.
            messages_.Clear();
            //一覧を全て削除する
            for (int i = 0; i < contents_.childCount; ++i)
            {
                GameObject.Destroy(contents_.GetChild(i).gameObject);
            }

        }


        // バッヂ、通知テキストの更新処理
        private void UpdateMessageCountStatus()
        {
            // The badge uses ConnectionData's message count, which Send refreshes through
            // UpdateMessageCount.
            badgeText_.text = ConnectionData.Instance.GetMessageCount.ToString();

            // The no-message text follows the full MessageList count. That count includes messages
            // Setup skipped for having no content or no matching friend.
            if (ConnectionData.Instance.MessageList.Count > 0)
            {
                noMessageText_.SetActive(false);
            }
            else
            {
                noMessageText_.SetActive(true);
            }
        }

    }
}
