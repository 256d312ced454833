/*
 * Places the player character on the stage map and, when Facebook is logged in, adds a character
 * for each friend's stage progress. Setup initializes the player and starts the friend fetch. Each
 * friend result runs asynchronously: the friend's data is looked up, a prefab is created under
 * this object, and its picture is downloaded into the character icon. friendsPlaceCounter_ counts
 * the friends at each stage and picks that friend's offset. The two player methods pass straight
 * through to the player, and MovePlayer runs the move as a coroutine on this component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Home
{
    public class CharacterManager : MonoBehaviour
    {
        [SerializeField]
        private Character player_;

        [SerializeField]
        private MapScrollControl mapScrollControl_;

        [SerializeField]
        private GameObject characterPrefab_;

        /// <summary>
        /// Offsets from a stage's position for friend characters; its length caps how many friends
        /// can stand on one stage.
        /// </summary>
        [SerializeField]
        private Vector2[]   friendsPlacePositionDiff_;

        /// <summary>
        /// Maps stage ID to the number of friends already placed there, which is also the index of
        /// the next offset to use.
        /// </summary>
        private Dictionary<int, int> friendsPlaceCounter_ = new Dictionary<int, int>();

        public void Setup(StageManager stageManager)
        {
            player_.Initialize();

            // ログイン済みならフレンド情報も設定
            if (Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin())
            {
                InitializeFriendData(stageManager);
            }
        }

        private void InitializeFriendData(StageManager stageManager)
        {
            ConnectionData.Instance.FrinedStageProgress((long facebookID, int stageID) =>
            {
                // The first friend reported for a stage seeds its counter at zero, so the indexing
                // below never misses a key.
                if (!friendsPlaceCounter_.ContainsKey(stageID)) {
                    friendsPlaceCounter_.Add(stageID, 0);
                }

                // 設置数がスポットを超えていた場合は処理を行わない
                if (friendsPlaceCounter_[stageID] >= friendsPlacePositionDiff_.Length) {
                    return;
                }

                // フレンドの情報を取得
                Utility.SingletonMonobehaviour<FacebookController>.Instance.FindFriendData(
                    facebookID,
                    (FacebookController.UserData friendData) => {
                        // 取得に成功したらオブジェクトの生成を行う
                        GameObject friendObject = Instantiate(characterPrefab_);
                        friendObject.name = friendData.name_;
                        friendObject.transform.SetParent(transform, false);

                        Character friend = friendObject.GetComponent<Character>();

                        // 画像が読み込まれ後登録する
                        FacebookController.UserData.DownloadPictureCallback downloadCallback = null;
                        downloadCallback =
                            (FacebookController.UserData userData, Texture2D texture) => {
                                friend.Icon = texture;

                                // 通知しないよう解除
                                userData.RemoveDownloadPictureDelegate(downloadCallback);
                            };
                        friendData.DownloadPicture(downloadCallback);

                        // The index is read when the friend data arrives, not when the progress
                        // entry came in, so placement follows the order in which friend data
                        // returns.
                        int placeIndex = friendsPlaceCounter_[stageID];

                        friend.Initialize();
                        // Friends get null where the player calls pass a MapScrollControl.
                        friend.SetPostition(stageManager, stageID, friendsPlacePositionDiff_[placeIndex], null);
                        friendsPlaceCounter_[stageID]++;
                    });
            });
        }

        public void SetPlayerPosition(StageManager stageManager, int stageID, MapScrollControl mapScrollControl)
        {
            player_.SetPostition(stageManager, stageID, Vector2.zero, mapScrollControl);
        }

        public void MovePlayer(StageManager stageManager, int stageID, MapScrollControl mapScrollControl, System.Action callback)
        {
            // Move is an enumerator run as a coroutine owned by this component, so it lives only
            // as long as this component's GameObject stays active.
            StartCoroutine(player_.Move(stageManager, stageID, mapScrollControl, callback));
        }
    }
}
