/*
 * A window whose content depends on Facebook state. Logged-in users with fewer than 10 friends get
 * a friend invite, and other logged-in users get a life-send selector. IsOpen decides this and
 * stores windowType_, and ShowCalledTask applies it when the window is shown, so IsOpen has to run
 * before the window is shown. The invite path shows nothing inside the window; the window closes
 * when the app resumes after the invite. The back key closes the life-send view and is ignored
 * during an invite.
 */
using UnityEngine;

namespace Home
{
    public class InformationWindow : WindowBase
    {
        private enum WindowType
        {
            NONE,
            FRIEND_INVITE,
            LIFE_SEND
        }

        [SerializeField]
        private GameObject          lifeSend_;

        [SerializeField]
        private InformationMessage  informationMessage_;

        private LifeSelector        lifeSelector_;

        /// <summary>
        /// True only while the invite flow started in InviteFacebook is running; OnApplicationPause
        /// checks it to close the window on resume.
        /// </summary>
        private bool                inviteWindow_ = false;

        private WindowType          windowType_   = WindowType.NONE;

        protected void Awake() {
            lifeSelector_ = lifeSend_.GetComponent<LifeSelector>();
            // When the message child runs out of messages, this window closes.
            informationMessage_.ExitCallback = Close;
        }

        /// <summary>
        /// Replaces the base Update without calling it, so this switch is the only back-key
        /// handling for this window.
        /// </summary>
        protected override void Update()
        {
            if (IsBackKey()) {
                switch (windowType_) {
                    case WindowType.FRIEND_INVITE:
                        //できない
                        break;

                    case WindowType.LIFE_SEND:
                        Close();
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// ウィンドウを開くか判定する
        /// </summary>
        public bool IsOpen()
        {
            // Resets the type to NONE when not logged in, so a type left over from an earlier call
            // is not reused.
            if (IsFacebookWindow())
                return true;
            windowType_ = WindowType.NONE;
            return false;
        }

        protected override void ShowCalledTask()
        {
            // Reset on every show so that only the invite path turns it back on.
            inviteWindow_ = false;

            switch (windowType_) {
                case WindowType.FRIEND_INVITE:
                    lifeSend_.SetActive(false);
                    informationMessage_.gameObject.SetActive(false);

                    InviteFacebook();
                    break;

                case WindowType.LIFE_SEND:
                    lifeSend_.SetActive(true);
                    informationMessage_.gameObject.SetActive(false);

                    // The selector closes this window when it finishes.
                    lifeSelector_.Setup( Close, LifeSelector.MessageType.Send );
                    Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OPEN);
                    break;

                default:
                    lifeSend_.SetActive(false);
                    informationMessage_.gameObject.SetActive(false);
                    break;
            }
        }

        protected override void ShowTransformTweenStart()
        {
        }

        /// <summary>
        /// Facebook友達喚起
        /// </summary>
        private void InviteFacebook()
        {
            inviteWindow_ = true;

            // Both invite outcomes do nothing here; the window is closed by OnApplicationPause
            // when the app returns.
            System.Action InviteFriendCancel = () => {
            };

            Utility.SingletonMonobehaviour<FacebookController>.Instance.InviteFriends(InviteFriendCancel, InviteFriendCancel);
        }

        /// <summary>
        /// フェイスブックウィンドウか判定する。
        /// </summary>
        /// <returns></returns>
        private bool IsFacebookWindow()
        {
            // Facebookにログイン済みの場合
            if (Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin()) {
                // 友達の数が10未満の場合
                if (Utility.SingletonMonobehaviour<FacebookController>.Instance.FriendCount < 10) {
                    // Example: 9 friends selects the invite, and 10 or more selects life send.
                    windowType_ = WindowType.FRIEND_INVITE;
                    return true;
                } else {
                    windowType_ = WindowType.LIFE_SEND;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OKボタンを押したときに呼ばれる
        /// </summary>
        public void OnPushOK()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OK_BUTTON);
            Close();
        }

        /// <summary>
        /// ウィンドウが閉じる前に呼ばれる
        /// </summary>
        protected override void CloseTransformTweenStart()
        {
            // The invite path closes without the window close sound.
            if (windowType_ != WindowType.FRIEND_INVITE) {
                Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_CLOSE);
            }
        }

        /// <summary>
        /// アプリケーションがポーズ（バックグラウンドへ移行／復帰時）が呼べれた時の処理
        /// </summary>
        /// <param name="pause"></param>
        protected void OnApplicationPause(bool pause)
        {
            // Only a resume (pause false) closes the window, and only while an invite is running.
            if (!pause && inviteWindow_) {
                Close();
            }
        }
    }
}
