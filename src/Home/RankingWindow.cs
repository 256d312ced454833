/*
 * Builds the friend ranking for a stage. CreateRanking(int) gathers a ScoreData for the player and
 * for each friend score in ConnectionData.Instance.FriendsScore, sorts them by score in descending
 * order, and instantiates one RankingContent row per frame under listContentRoot_. The player's
 * row uses its own prefab and wires mineButton_ to scroll to it. Close removes those listeners and
 * destroys the rows, so it must run before the next build. The friend-invite button runs a
 * Facebook login when logged out; otherwise it opens the invite dialog with Home.CheckMessage off
 * until the dialog returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using beans;
using Facebook.Unity;
using UnityEngine.UI;
using System;
using Sound;
using Title;

namespace Home
{
    public class RankingWindow : MonoBehaviour
    {
        /// <summary>
        /// Set to false while OnPushFriendInvite's login prompt is open and restored only if that
        /// prompt is cancelled; readers use IsBacKeyEnable.
        /// </summary>
        private bool backKey_ = true;
        /// <summary>
        /// 一覧のコンテンツの親
        /// </summary>
        [SerializeField]
        private GameObject listContentRoot_ = null;

        /// <summary>
        /// コンテンツのプレハブ
        /// </summary>
        [SerializeField]
        private GameObject rankingContentMinePrefab_ = null;

        /// <summary>
        /// コンテンツのプレハブ
        /// </summary>
        [SerializeField]
        private GameObject rankingContentPrefab_ = null;

        /// <summary>
        /// スクロール制御
        /// </summary>
        [SerializeField]
        private ScrollControl scrollControl_ = null;

        /// <summary>
        /// 自分のスコアが書いてある場所に移動するボタン
        /// </summary>
        [SerializeField]
        private Button mineButton_ = null;

        /// <summary>
        /// ランキングのスコアのデータ
        /// </summary>
        public struct ScoreData
        {
            /// <summary>
            /// ランキングの数値
            /// </summary>
            public int score_;

            /// <summary>
            /// タイプ。自分のスコアか、フレンドのスコアか
            /// </summary>
            public Type type_;

            /// <summary>
            /// UserDataのデータ
            /// </summary>
            public FacebookController.UserData friendData_;

            /// <summary>
            /// どっちかの値を持つ
            /// </summary>
            public enum Type
            {
                /// <summary>
                /// Player rows use rankingContentMinePrefab_ and Friends rows use
                /// rankingContentPrefab_.
                /// </summary>
                Player,
                Friends
            }
        }

        public void CreateRanking(int playerScore)
        {
            List<StageScore.Response.Friend> friendsScore = ConnectionData.Instance.FriendsScore;

            // Runs once CreateRankingDataInternal has finished waiting. It sorts the gathered
            // rows, then starts the coroutine that lays them out.
            Action<List<ScoreData>> completeCallback = (List<ScoreData> rankingData) =>
            {
                // データのソート
                rankingData.Sort((ScoreData a, ScoreData b) =>
                {
                    // b - a sorts in descending order. With a = 300 and b = 500 the result is 200,
                    // which is positive, so 500 comes first. List.Sort is unstable, so equal
                    // scores have no fixed order.
                    return b.score_ - a.score_;
                });

                // ランキングコンテンツのセット
                StartCoroutine(CreateRanking(rankingData));
            };


            // フレンドのUserDataを集める
            CreateRankingData(friendsScore, playerScore, completeCallback);
        }

        /// <summary>
        /// 引数によって分岐し、プレファブを生成
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private GameObject CreateRankingContent(ScoreData.Type type)
        {
            if (type == ScoreData.Type.Player)
            {
                return GameObject.Instantiate(rankingContentMinePrefab_);
            }

            return GameObject.Instantiate(rankingContentPrefab_);
        }

        /// <summary>
        /// ユーザーデータをダウンロード要請し、かつ、ダウンロードした結果をまとめてスコアしの降順でソートを行う
        /// </summary>
        /// <returns></returns>
        private void CreateRankingData(List<StageScore.Response.Friend> friendsScore, int playerScore, Action<List<ScoreData>> completeCallback)
        {
            // Run as a coroutine so the wait for user data can span frames.
            StartCoroutine(CreateRankingDataInternal(friendsScore, playerScore, completeCallback));
        }

        /// <summary>
        /// ユーザーデータをダウンロード要請し、かつ、ダウンロードした結果をまとめてスコアしの降順でソートを行う
        /// </summary>
        /// <returns></returns>
        private IEnumerator CreateRankingDataInternal(List<StageScore.Response.Friend> friendsScore, int playerScore, Action<List<ScoreData>> completeCallback)
        {
            List<ScoreData> rankingData = new List<ScoreData>();
            // The player's own row, with the player's user data.
            rankingData.Add(new ScoreData { score_ = playerScore, type_ = ScoreData.Type.Player, friendData_ = FacebookController.Instance.PlayerData });

            // フレンドのスコア情報を抽出
            foreach (StageScore.Response.Friend friend in friendsScore)
            {
                // FB固有IDからUserDataを取得し、UserData、スコア、パラメーターの種類情報をつめたデータをリストに加える
                FacebookController.Instance.FindFriendData(friend.GetFacebookId_(), (FacebookController.UserData friendData) =>
                {
                    // A friend row exists only if FindFriendData invokes this callback; rows come
                    // in the order the callbacks run.
                    ScoreData data = new ScoreData();
                    data.friendData_ = friendData;
                    data.score_ = friend.GetScore_();
                    data.type_ = ScoreData.Type.Friends;

                    rankingData.Add(data);
                });

            }

            // 適当なアカウントがない・指定したIDが怪しいかなんかによってユーザーデータがnullの場合のチェック
            bool isUserDataExist = false;

            // Waits until at least one entry has user data (the player's row has).
            while (!isUserDataExist)
            {

                // リストにnull以外が存在するかチェック
                foreach (ScoreData d in rankingData)
                {
                    if (d.friendData_ != null)
                    {
                        isUserDataExist = true;

                        break;
                    }
                }

                // The check breaks on the first entry with non-null friendData_, which is the
                // player's row whenever PlayerData is set. The yield still runs once before the
                // loop test, so completeCallback fires no earlier than the end of the current
                // frame.
                yield return new WaitForEndOfFrame();
            }

            completeCallback(rankingData);
        }

        /// <summary>
        /// 1つ1つのランキングをスクロールビューのcontent部分に生成
        /// </summary>
        /// <param name="rankingData"></param>
        /// <returns></returns>
        private IEnumerator CreateRanking(List<ScoreData> rankingData)
        {
            // Ranks are list positions plus one, so equal scores get distinct consecutive ranks;
            // scores 500, 500 and 300 become ranks 1, 2 and 3. One row is created per frame.
            for (int i = 0; i < rankingData.Count; ++i)
            {
                GameObject ranking = CreateRankingContent(rankingData[i].type_);
                //ScrollViewContentに配置する
                ranking.transform.SetParent(listContentRoot_.transform, false);
                //パラメーターの書き込み
                ranking.GetComponent<RankingContent>().Setup(rankingData[i], i + 1);
                // The mine button scrolls the list down to the player's row.
                if (rankingData[i].type_ == ScoreData.Type.Player)
                {
                    // The lambda captures this row and reads its localPosition when clicked, not
                    // when created. The position is negated to scroll the row into view.
                    mineButton_.onClick.AddListener(() => scrollControl_.SetPosition(-ranking.transform.localPosition));
                }
                yield return null;
            }

            yield break;
        }

        /// <summary>
        /// ランキング一覧画面を非表示にする時
        /// </summary>
        public void Close()
        {
            // Without this, rebuilding would add another scroll listener on top of the old one.
            mineButton_.onClick.RemoveAllListeners();

            //リストに突っ込んされているスコアをすべて削除
            foreach (Transform t in listContentRoot_.transform)
            {
                // Destroy takes effect at the end of the frame, so the children being enumerated
                // do not change during the loop.
                Destroy(t.gameObject);
            }
        }

        /// <summary>
        /// 挑戦ランキングのボタン押下
        /// </summary>
        public void OnPushTop()
        {
            SoundManager.Instance.Play(SoundType.RANKING_TOP);
        }

        /// <summary>
        /// あなたのランキングのボタン押下
        /// </summary>
        public void OnPushMine()
        {
            SoundManager.Instance.Play(SoundType.RANKING_MINE);
        }

        /// <summary>
        /// フレンド招待のボタン押下
        /// </summary>
        public void OnPushFriendInvite()
        {
            SoundManager.Instance.Play(SoundType.RANKING_MINE);

            // ログインしていない時にはログインシーケンスを実行
            if (FacebookController.Instance.IsLogin() == false)
            {
                // The back key stays off during the login prompt. Success reloads Home, and only
                // the cancel callback turns it back on.
                backKey_ = false;

                FacebookController.Instance.LoginWithWarning(() =>
                {

                    ConnectionData.Instance.Initialize();

                    LoginSequence.Start(() =>
                    {
                        GlobalValue.Instance.mapRetType = GlobalValue.enumMapRetType.type_fb_connect;

                        FacebookController.Instance.StopPictureDownload();

                        Application.LoadLevel("Home");

                    });
                }, () =>
                {
                    backKey_ = true;
                });


                return;
            }

            // The same action is passed as both callbacks, so CheckMessage is turned back on
            // whichever way the invite dialog ends.
            Action cancelCallback = () =>
            {
                Home.CheckMessage = true;
            };

            Home.CheckMessage = false;
            FacebookController.Instance.InviteFriends(cancelCallback, cancelCallback);

        }

        public bool IsBacKeyEnable()
        {
            return backKey_;
        }
    }
}
