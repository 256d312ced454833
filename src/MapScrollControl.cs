/*
 * Each frame, keeps a ScrollRect's content height equal to that of a separate contents root. It
 * can also scroll to a given world position, clamped to the content's extent.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class MapScrollControl : MonoBehaviour
{
	private enum FocusType
	{
		PIVOT,
		CENTER,
	}

	[SerializeField]
	private RectTransform contentsRootRectTransform_ = null;

	[SerializeField]
	private FocusType focusType_ = FocusType.PIVOT;

	private ScrollRect scrollRect_ = null;

	protected void Awake()
	{
		scrollRect_ = GetComponent<ScrollRect>();
	}

	protected void LateUpdate()
	{
		UpdateContentsSize();
	}

	private void UpdateContentsSize()
	{
		if(contentsRootRectTransform_.sizeDelta.y != scrollRect_.content.sizeDelta.y) {
			scrollRect_.content.sizeDelta = new Vector2(scrollRect_.content.sizeDelta.x, contentsRootRectTransform_.sizeDelta.y);
		}
	}

	/// <summary>
	/// 引数で与えられた位置にスクロールします.
	/// </summary>
	/// <param name="targetPosition">スクロール先のワールド座標.</param>
	public void SetPosition(Vector3 targetPosition)
	{
		scrollRect_.StopMovement();
		Vector2 beforePosition = scrollRect_.content.anchoredPosition;
		// The target is converted into this object's local space, and its y becomes the scroll
		// offset.
		var position = transform.InverseTransformPoint(targetPosition);
		float contentsPosY = position.y;

		// 下限に決まったら.
		if(contentsPosY < 0) {
			scrollRect_.content.anchoredPosition = new Vector2(beforePosition.x, 0);
			return;
		}

		// 上限に決まったら.
		if(contentsPosY + 1136f > scrollRect_.content.sizeDelta.y) {
			scrollRect_.content.anchoredPosition = new Vector2(beforePosition.x, -(scrollRect_.content.sizeDelta.y - 1136f));
			return;
		}

		// スクロールしている上限.下限に決まったらのどちらでもない場合.
		scrollRect_.content.anchoredPosition = new Vector2(beforePosition.x, -position.y);
	}
}
