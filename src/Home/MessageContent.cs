/*
 * One row of the gift message list. Setup fills the text, the gift icon and the sender's picture,
 * and stores the selection callback. Update rewrites the receive deadline every frame, so Setup
 * must run before the row updates. The checkbox state is read through IsOn and changed by Select
 * or by the toggle handler, which also reports the new state to the stored callback.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Sound;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Home
{
    public class MessageContent : MonoBehaviour {
        
        /// <summary>
        /// Matches digits inside angle brackets; group 1 holds the Facebook id that Setup replaces
        /// with a friend name.
        /// </summary>
        readonly Regex regexObject_ = new Regex(@"<(\d+)>");
        #region ui
        [SerializeField]
        private RawImage friendIcon_ = null;

        [SerializeField]
        private Toggle checkbox_ = null;

        [SerializeField]
        private Text text_ = null;

        [SerializeField]
        private Image giftIcon_ = null;

        [SerializeField]
        private Text expire_ = null;
        #endregion

        private MessageData messageData_;

        private System.Action<bool> selectedCallback_;

        public MessageData MessageData {
            get {
                return messageData_;
            }
        }

        public bool IsOn {
            get {
                return checkbox_.isOn;
            }
        }

        public void Update() {
            if(!messageData_.IsShow()) {
                expire_.text = "配信終了";
                return;
            }
            // Uses whole TimeSpan units. 2 days, 3 hours and 10 minutes shows all three parts; 0
            // days, 0 hours and 10 minutes shows only the minutes.
            var time = messageData_.expire_ - System.DateTime.Now;
            int day = time.Days;
			int hor = time.Hours;
			int min = time.Minutes;

            if(day != 0) {
                expire_.text = string.Format("受取期限{0}日{1}時間{2}分", day, hor, min);
            } else if(hor != 0) {
                expire_.text = string.Format("受取期限{0}時間{1}分", hor, min);
            } else {
                expire_.text = string.Format("受取期限{0}分", min);
            }
        }

		public void Setup(MessageData messageData, Sprite giftIcon, Action<bool> selectedCallback, FacebookController.UserData messageFromFriendData) {
			// A sender id of 0 takes the text as is, only unescaped, with no name substitution, no
			// wrapping and no picture.
			if(messageData.from_ == 0) {
                text_.text = Regex.Unescape(messageData.text_);
			} else {
                var matches = regexObject_.Matches(messageData.text_);
                string message = messageData.text_;
                // For "<42> sent you a life", the whole match "<42>" is replaced by the name
                // FindFriendData returns for id 42. Each iteration has its own result variable, so
                // each lambda uses its own token.
                for(int i = 0, iz = matches.Count; i < iz; i++) {
                    var result = matches[i];
                    long facebookID = Convert.ToInt64(result.Groups[1].ToString());
                    SingletonMonobehaviour<FacebookController>.Instance.FindFriendData(facebookID, (friendData) => {
                        message = message.Replace(result.Groups[0].ToString(), friendData.name_);
                    });
                }

				text_.text = InsertEndLine(message);
				FacebookController.UserData.DownloadPictureCallback downloadPictureCallback = null;
				// The callback sets the icon and then removes itself from the user data, so it
				// runs once for this row.
				downloadPictureCallback = (userData, texture) => {
					friendIcon_.texture = texture;
					userData.RemoveDownloadPictureDelegate(downloadPictureCallback);
				};
				messageFromFriendData.DownloadPicture(downloadPictureCallback);
			}

            giftIcon_.sprite = giftIcon;
            messageData_ = messageData;
            selectedCallback_ = selectedCallback;
        }

        private string InsertEndLine(string message)
        {
            var wrapped = new StringBuilder();
            var elements = System.Globalization.StringInfo.GetTextElementEnumerator(message);
            elements.Reset();
            int lineWidth = 0;
            int lineBreaks = 0;
            while(elements.MoveNext())
            {
                // A text element longer than one UTF-8 byte counts as width 2, any other as width
                // 1, and a line holds a width of up to 24. So twelve multi-byte elements fill a
                // line, and the thirteenth starts a new one.
                int width = System.Text.Encoding.UTF8.GetByteCount(elements.GetTextElement()) > 1 ? 2 : 1;
                if(lineWidth + width > 24 || elements.GetTextElement() == "\n")
                {
                    lineBreaks++;
                    // Output stops at the fourth break, so at most four lines are kept and the
                    // rest of the message is dropped.
                    if(lineBreaks >= 4)
                        break;
                    wrapped.Append("\n");
                    lineWidth = 0;
                }
                wrapped.Append(elements.GetTextElement());
                lineWidth += width;
            }
            return wrapped.ToString();
        }

		public void Select(bool active = true) {
			checkbox_.isOn = active;
		}

		public void OnPushValueChange(bool on) {
			checkbox_.isOn = on;
			if(selectedCallback_ != null) {
				selectedCallback_(on);
			}
		}

		public void OnPushToggleSE() {
			SoundManager.Instance.Play(SoundType.CHECK_BOX);
		}
	}
}
