/*
 * Hosts two tabs in a WindowBase window, a message list and an information list. Showing the
 * window runs Setup on both lists and closing it runs Close on both, while MessageActive and
 * InfoActive switch which list and tab toggle are on.
 */
using UnityEngine;
using UnityEngine.UI;
using Sound;

namespace Home
{

    public class MessageListWindow : WindowBase
    {
        [SerializeField]
        private Toggle messageToggle_ = null;
        [SerializeField]
        private Toggle informationToggle_ = null;

        [SerializeField]
        private MessageListController messageList_ = null;
        [SerializeField]
        private InformationListController informationList_ = null;

        /// <summary>
        /// The back key is turned off while the information list is showing its view, and back on
        /// otherwise. This is reset every frame before base.Update().
        /// </summary>
        protected override void Update()
        {

            if (informationList_.IsShowView)
            {
                BackKey = false;
            }
            else
            {
                BackKey = true;
            }

            base.Update();
        }


        /// <summary>
        /// The list's active state and its tab toggle are set together; InfoActive applies the
        /// mirror image.
        /// </summary>
        public void MessageActive()
        {
            messageList_.gameObject.SetActive(true);
            messageToggle_.isOn = true;
            informationList_.gameObject.SetActive(false);
            informationToggle_.isOn = false;
        }

        public void InfoActive()
        {
            messageList_.gameObject.SetActive(false);
            messageToggle_.isOn = false;
            informationList_.gameObject.SetActive(true);
            informationToggle_.isOn = true;
        }

        protected override void ShowCalledTask()
        {
            messageList_.Setup();
            informationList_.Setup();
        }

        protected override void CloseCalledTask()
        {
            messageList_.Close();
            informationList_.Close();
        }

        public void OnPushInformationTab()
        {
            SoundManager.Instance.Play(SoundType.INFO_TAB);
        }

        public void OnPushMessageTab()
        {
            SoundManager.Instance.Play(SoundType.PRESENT_TAB);
        }

    }
}
