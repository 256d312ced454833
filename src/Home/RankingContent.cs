/*
 * One row of the ranking list. Setup writes the score, name and rank from a
 * RankingWindow.ScoreData, keeps the friend's Facebook ID and user data, and, when logged in,
 * registers OnPictureDonload to receive the friend's picture. OnDestroy unregisters that delegate.
 * The life-send button either sends a life to this row's friend or first runs the Facebook login
 * flow.
 */
using UnityEngine;
using UnityEngine.UI;
using beans;
using Facebook.Unity;
using Title;
using Sound;
using System;
using System.Collections.Generic;


namespace Home
{
    public class RankingContent : MonoBehaviour
    {
        [SerializeField]
        private Text score_ = null;

        [SerializeField]
        private Text name_ = null;

        /// <summary>
        /// ランキング
        /// </summary>
        [SerializeField]
        private Text rank_ = null;

        /// <summary>
        /// 該当するFBのID
        /// </summary>
        private long facebookID_ = 0l;

        /// <summary>
        /// フレンドのピクチャ画像
        /// </summary>
        [SerializeField]
        private RawImage picture_ = null;

        /// <summary>
        /// 該当するユーザーの情報
        /// </summary>
        private FacebookController.UserData userData_ = null;

        /// <summary>
        /// プレファブ生成時にスコアボードのデータとランキング番号をセットする
        /// </summary>
        public void Setup(RankingWindow.ScoreData scoreData, int rank)
        {
            //スコアボードのデータをセットしていく
            score_.text = scoreData.score_.ToString();
            name_.text = scoreData.friendData_.name_;
            // rank is the 1-based position that RankingWindow passes for this row.
            rank_.text = rank.ToString();

            //レンダリング用IDのセット
            facebookID_ = scoreData.friendData_.id_;

            // The picture is requested only while logged in; otherwise the RawImage keeps the
            // texture it already had.
            if (FacebookController.Instance.IsLogin())
            {
                //ダウンロード画像のコールバックメソッドの登録
                scoreData.friendData_.DownloadPicture(OnPictureDonload);
            }

            // userData_ is stored whether or not the user is logged in, because OnDestroy always
            // unregisters through it. Setup therefore has to run before the row is destroyed.
            userData_ = scoreData.friendData_;
        }

        public void OnDestroy()
        {
            score_ = null;
            name_ = null;
            rank_ = null;
            picture_ = null;

            // コールバック削除
            userData_.RemoveDownloadPictureDelegate(OnPictureDonload);
            userData_ = null;
        }

        /// <summary>
        /// ライフ送信ボタンが押された時に呼び出されるメソッド
        /// </summary>
        public void OnPushLifeSend()
        {
            SoundManager.Instance.Play(SoundType.RANKING_LIFE_SEND);

            // When logged in, a server LifeSend with a fresh GUID token is sent for this single
            // ID. Only after its response is stored does the Facebook LifeSend notify the same
            // friend.
            if (FacebookController.Instance.IsLogin())
            {
                //通信用のリクエストを設定
                LifeSend.Request request = new LifeSend.Request();

                // 重複チェック用のトークン
                request.SetRequestToken_(Guid.NewGuid().ToString());

                List<long> requestTarget = new List<long>();

                request.AddSendId_(facebookID_);
                requestTarget.Add(facebookID_);

                NetAPI.Instance.RunLifeSend(request, (LifeSend.Response response) =>
                {
                    ConnectionData.Instance.SetLifeSend(response);

                    FacebookController.Instance.LifeSend(requestTarget, (IAppRequestResult result) =>
                    {

                    });

                });
            }
            else
            {
                // When not logged in, accepting the login warning reinitializes ConnectionData,
                // reruns LoginSequence and reloads Home with type_fb_connect. Cancelling does
                // nothing.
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
                });
            }

        }

        /// <summary>
        /// フレンドのピクチャのコールバック
        /// </summary>
        /// <param name="texture"></param>
        public void OnPictureDonload(FacebookController.UserData userData, Texture2D texture)
        {
            //テクスチャのセット
            picture_.texture = texture;
        }
    }
}
