#pragma warning disable 0108

namespace Home
{
	using UnityEngine;
	using UnityEngine.UI;

	public class MessageUI : MonoBehaviour
	{
		[SerializeField]
		private GameObject badge_;
		[SerializeField]
		private Text messageCount_;

		private int beforeMessageCount_;

		protected void Start()
		{
			CheckMessage();
		}

		/// <summary>
		/// Compares against the last shown count so the badge is rebuilt only when the unread count
		/// changes.
		/// </summary>
		protected void Update()
		{
			if (beforeMessageCount_ != ConnectionData.Instance.GetNotificationCount)
			{
				CheckMessage();
			}
		}

		public void CheckMessage()
		{
			beforeMessageCount_ = ConnectionData.Instance.GetNotificationCount;
			// With zero or fewer messages the badge, the count inside it, hides; the text keeps the old count.
			if (beforeMessageCount_ > 0)
			{
				badge_.SetActive(true);
				messageCount_.text = beforeMessageCount_.ToString();
			}
			else
			{
				badge_.SetActive(false);
			}
		}
	}
}
