/*
 * Shows a queue of header and message pairs one at a time in a popup. AddMessage appends a pair,
 * and SetNextMessage shows the head of the queue, removes it and activates the popup. OnPushOK
 * either animates the switch to the next pair or, once the queue is empty, calls the exit
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Home
{
    public class InformationMessage : MonoBehaviour
    {

        [SerializeField]
        private UITween.TweenScale  tweenScale_;

        [SerializeField]
        private Text messageText_;

        [SerializeField]
        private Text headerText_;

        private System.Action exitCallback_;

        /// <summary>
        /// 表示するメッセージのペア
        /// </summary>
        private struct MessageData {
            public string message_;
            public string header_;
            public MessageData(string message, string header) {
                message_ = message;
                header_ = header;
            }
        }

        /// <summary>
        /// Used first-in, first-out: index 0 is always the next pair to show.
        /// </summary>
        private List<MessageData> messages_ = new List<MessageData>();

        /// <summary>
        /// 最後のメッセージ終了後に呼び出される関数を指定する。
        /// </summary>
        public System.Action ExitCallback {
            set { exitCallback_   = value;  }
        }

        /// <summary>
        /// 表示したいメッセージを追加する。
        /// </summary>
        public void AddMessage(string message, string headerText) {
            messages_.Add(new MessageData(message , headerText));
        }
        
        /// <summary>
        /// 次のメッセージをセットする。
        /// </summary>
        public void SetNextMessage() {

            // At least one message must be queued before calling this, because indexing [0] on an
            // empty list throws.
            messageText_.text = messages_[0].message_;
            headerText_.text = messages_[0].header_;

            messages_.RemoveAt(0);

            base.gameObject.SetActive(true);
        }

        /// <summary>
        /// OKボタンを押したときに呼ばれる
        /// </summary>
        public void OnPushOK() {

            Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OK_BUTTON);
            
            if (messages_.Count > 0) {
                Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_CLOSE);

                // The text is swapped in the completion callback of the first tween, and the tween
                // is then played again with false.
                tweenScale_.Play(true, () => {

                    SetNextMessage();

                    tweenScale_.Play(false);

                    Sound.SoundManager.Instance.Play(Sound.SoundType.WINDOW_OPEN);

                });

            } else {
                // The exit callback must be set before the last OK press; InformationWindow sets
                // it to its own Close.
                exitCallback_();
            }
        }

    }
}
