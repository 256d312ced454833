/*
 * A connecting line between stages that shows either a closed or an open line graphic. Its height
 * can be set or extended, and both graphics are kept the same size as the root.
 */
using UnityEngine;

namespace Home
{
	public class MapLine : MonoBehaviour
	{
		[SerializeField]
		private GameObject closeLine_ = null;
		[SerializeField]
		private GameObject openLine_ = null;
		private RectTransform rectTransform_= null;

		protected void Awake()
		{
			rectTransform_ = GetComponent<RectTransform>();
		}

		public void SetState(Stage.Status status)
		{
			// Close, Open, HideLock and Lock draw the closed line, while Clear, Unlock and Stop
			// draw the open one. Any other status leaves both graphics as they are.
			switch (status) {
				case Stage.Status.Close:
				case Stage.Status.Open:
				case Stage.Status.HideLock:
				case Stage.Status.Lock:
					closeLine_.SetActive(true);
					openLine_.SetActive(false);
					break;
				case Stage.Status.Clear:
				case Stage.Status.Unlock:
				case Stage.Status.Stop:
					closeLine_.SetActive(false);
					openLine_.SetActive(true);
					break;
			}
		}

		/// <summary>
		/// Relies on Awake having cached the RectTransform, unlike Height.
		/// </summary>
		public void AddHeigth(float height)
		{
			Vector2 sizeDelta = rectTransform_.sizeDelta;
			sizeDelta.y += height;
			rectTransform_.sizeDelta = sizeDelta;
			closeLine_.GetComponent<RectTransform>().sizeDelta = sizeDelta;
			openLine_.GetComponent<RectTransform>().sizeDelta = sizeDelta;
		}

		public void Height(float height)
		{
			// Fetches the RectTransform on demand, so Height works even when called before Awake.
			if(rectTransform_ == null) {
				rectTransform_ = GetComponent<RectTransform>();
			}
			Vector2 sizeDelta = rectTransform_.sizeDelta;
			sizeDelta.y = height;
			rectTransform_.sizeDelta = sizeDelta;
			closeLine_.GetComponent<RectTransform>().sizeDelta = sizeDelta;
			openLine_.GetComponent<RectTransform>().sizeDelta = sizeDelta;
		}
	}
}
