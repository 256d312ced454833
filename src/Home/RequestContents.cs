/*
 * One selectable friend row in a request list. Setup shows the friend's name, stores the friend's
 * ID and the register and remove callbacks, and subscribes OnPictureDonload for the friend's
 * picture. OnChangedValue adds or removes the friend's ID through those callbacks according to the
 * toggle state. OnDestroy unsubscribes from the friend's user data.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using beans;
using System;
using Sound;

namespace Home
{
    public class RequestContents : MonoBehaviour
    {
        [SerializeField]
        private Text userName_ = null;
        [SerializeField]
        private RawImage image_ = null;
        [SerializeField]
        private Toggle toggle_ = null;

        /// <summary>
        /// 適用するフレンドを判別するID
        /// </summary>
        private long friendID_ = 0l;

        /// <summary>
        /// 送信可否対象のフレンドのIDを管理するリストに登録
        /// </summary>
        private Action<long> registSendTarget_;

        /// <summary>
        /// 送信可否対象のフレンドのIDを管理するリストから削除
        /// </summary>
        private Action<long> removeSendTarget_;

        /// <summary>
        /// フレンドのUserData
        /// </summary>
        private FacebookController.UserData userData_ = null;

        /// <summary>
        /// 一括選択の際に利用するオートセットプロパティ
        /// </summary>
        public bool Select
        {
            // Setting Toggle.isOn raises the toggle's onValueChanged when the value actually
            // changes, so a bulk select reaches whatever listeners are attached to the toggle.
            set { toggle_.isOn = value; }
        }

        /// <summary>
        /// userData_ is dereferenced here, so Setup must run before the row is destroyed.
        /// </summary>
        protected void OnDestroy()
        {

            // コールバック削除
            userData_.RemoveDownloadPictureDelegate(OnPictureDonload);
            userData_ = null;
        }

        public void Setup(FacebookController.UserData userData, Action<long> registTargetCallback, Action<long> removeTargetCallback)
        {
            friendID_ = userData.id_;

            //ユーザー名の表示
            userName_.text = userData.name_;

            registSendTarget_ = registTargetCallback;
            removeSendTarget_ = removeTargetCallback;

            // Stored before the download starts, so OnDestroy can remove this same delegate later.
            userData_ = userData;
            userData.DownloadPicture(OnPictureDonload);
        }

        public void OnPictureDonload(FacebookController.UserData userData, Texture2D texture)
        {
            //フレンド画像の書き込み
            image_.texture = texture;
        }

        /// <summary>
        /// 新規データ生成のためのセットアップを行いたいときはこのメソッドを呼ぶ
        /// </summary>
        /// <param name="texture"></param>
        public void SetPicture(Texture2D texture)
        {
            //フレンド画像の書き込み
            image_.texture = texture;
        }

        /// <summary>
        /// トグルの値に応じて送るようにするかどうかをチェック
        /// </summary>
        /// <param name="on"></param>
        public void OnChangedValue(bool on)
        {
            // Both callbacks come from Setup and receive this row's friend ID. A toggle change
            // before Setup would call a null delegate.
            if (on)
            {
                registSendTarget_(friendID_);
            }
            else
            {
                removeSendTarget_(friendID_);
            }
        }

        public void OnPushToggleSE()
        {
            SoundManager.Instance.Play(SoundType.CHECK_BOX);
        }
    }
}
