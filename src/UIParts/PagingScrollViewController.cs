using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIParts
{
	/// <summary>
	/// Pages a ScrollRect one child of its content at a time, and tells its listeners the page
	/// shown and whether it is the first, a middle or the last one.
	/// </summary>
	[RequireComponent(typeof(ScrollRect))]
	public class PagingScrollViewController : MonoBehaviour
	{
		public enum Status
		{
			Left,
			Medium,
			Right,
		}

		[SerializeField]
		private float pageWidth_ = 640f;

		private UnityAction<int, Status> onPageChanged_;

		public int PageIndex { get; private set; }

		public void AddListener(UnityAction<int, Status> onPageChanged)
		{
			onPageChanged_ += onPageChanged;
		}

		/// <summary>
		/// Shows the page, pageIndex kept within the pages there are.
		/// </summary>
		public void PageSet(int pageIndex)
		{
			RectTransform content = GetComponent<ScrollRect>().content;
			int lastIndex = Mathf.Max(content.childCount - 1, 0);
			PageIndex = Mathf.Clamp(pageIndex, 0, lastIndex);
			content.anchoredPosition = new Vector2(-PageIndex * pageWidth_, content.anchoredPosition.y);

			Status status = Status.Medium;
			if (PageIndex == 0)
			{
				status = Status.Left;
			}
			else if (PageIndex == lastIndex)
			{
				status = Status.Right;
			}

			if (onPageChanged_ != null)
			{
				onPageChanged_(PageIndex, status);
			}
		}
	}
}
