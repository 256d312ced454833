using System;
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    /// <summary>
    /// A dialog with a header, a message and one button.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        [SerializeField]
        private Text header_;
        [SerializeField]
        private Text message_;
        [SerializeField]
        private Text buttonText_;
        [SerializeField]
        private Button button_;

        /// <summary>
        /// Sets the texts; the button calls okCallback, once for each Setup.
        /// </summary>
        public void Setup(string header, string message, string buttonText, Action okCallback)
        {
            header_.text = header;
            message_.text = message;
            buttonText_.text = buttonText;
            button_.onClick.RemoveAllListeners();
            button_.onClick.AddListener(() =>
            {
                button_.onClick.RemoveAllListeners();
                okCallback();
            });
        }
    }
}
