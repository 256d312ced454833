using System;
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    /// <summary>
    /// An in-app page over the game: a URL or a piece of HTML under a title bar, closed by its
    /// close button or by the owner; its body shows, as text, what it is given. Its object stays
    /// active, so that it is found by its tag; the page under it is what shows and hides.
    /// </summary>
    public class WebView : MonoBehaviour
    {
        [SerializeField]
        private Text title_;

        [SerializeField]
        private Text body_;

        [SerializeField]
        private GameObject page_;

        private Canvas canvas_;
        private Action closeCallback_;

        public void Open(string url, string title, Action closeCallback)
        {
            Open(url, string.Empty, title, closeCallback);
        }

        public void Open(string url, string baseUri, string title, Action closeCallback)
        {
            Show(title, url, closeCallback);
        }

        public void LoadHtml(string html, string title, string baseUri, Action closeCallback)
        {
            Show(title, html, closeCallback);
        }

        /// <summary>
        /// Closes the page; the close callback given at opening runs only when callCallback.
        /// </summary>
        public void Close(bool callCallback)
        {
            page_.SetActive(false);
            Action callback = closeCallback_;
            closeCallback_ = null;
            if (callCallback && callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// The close button.
        /// </summary>
        public void OnPushClose()
        {
            Close(true);
        }

        public void SetCanvas(Canvas canvas)
        {
            canvas_ = canvas;
        }

        private void Show(string title, string body, Action closeCallback)
        {
            title_.text = title;
            body_.text = body;
            closeCallback_ = closeCallback;
            page_.SetActive(true);
        }
    }
}
