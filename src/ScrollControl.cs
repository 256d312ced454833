/*
 * Keeps a ScrollRect's content height equal to its grid layout's height on every frame and moves
 * the content so a given position is in view. SetPosition stops inertia, syncs the size, then sets
 * one anchored axis from CalculatePosition, which keeps the result between the start and the far
 * end of the content. The visible size is read once in Awake from this object's sizeDelta.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.ScrollRect))]
public class ScrollControl : MonoBehaviour  {

    enum ScrollType
    {
        [SerializeField]Vertical,
        [SerializeField]Horizontal
    }

    enum FocusType
    {
        [SerializeField]PIVOT,  // ピボット
        [SerializeField]CENTER  // センター
    }

    [SerializeField] private UnityEngine.UI.GridLayoutGroup gridLayoutGroup_ = null;
    private Vector2 showSize_;
    private RectTransform contentsRootRectTransform_;
    [SerializeField] private ScrollType scrollType_ = ScrollType.Vertical;
    [SerializeField] private FocusType focusType_ = FocusType.PIVOT;

    private UnityEngine.UI.ScrollRect scrollRect_;

    protected void Awake()
    {
        showSize_ = GetComponent<RectTransform>().sizeDelta;
        scrollRect_ = GetComponent<UnityEngine.UI.ScrollRect>();
        contentsRootRectTransform_ = gridLayoutGroup_.gameObject.GetComponent<RectTransform>();
    }

    protected void LateUpdate()
    {
        UpdateContentsSize();
    }

    private void UpdateContentsSize()
    {
        // Only the height is copied, in either scroll type.
        if (contentsRootRectTransform_.sizeDelta.y != scrollRect_.content.sizeDelta.y)
        {
            scrollRect_.content.sizeDelta = new Vector2(
                scrollRect_.content.sizeDelta.x,
                contentsRootRectTransform_.sizeDelta.y);
        }
    }

    public void SetX(float x)
    {
        SetPosition(new Vector2(x, 0));
    }
    public void TestY(float y)
    {
        SetPosition(new Vector2(0, y));
    }

    public void SetPosition(Vector3 anchoredPosition)
    {
        // Stopping movement first keeps the ScrollRect's leftover velocity from carrying the
        // content away from the new position.
        scrollRect_.StopMovement();

        // Syncing first makes the limit below use the current content size.
        UpdateContentsSize();

        if (scrollType_ == ScrollType.Vertical)
        {
            scrollRect_.content.anchoredPosition = new Vector2(
                scrollRect_.content.anchoredPosition.x,
                CalculatePosition(anchoredPosition.y, gridLayoutGroup_.cellSize.y, scrollRect_.content.sizeDelta.y, gridLayoutGroup_.spacing.y, showSize_.y));
        }
        else
        {
            scrollRect_.content.anchoredPosition = new Vector2(
                CalculatePosition(anchoredPosition.x, gridLayoutGroup_.cellSize.x, scrollRect_.content.sizeDelta.x, gridLayoutGroup_.spacing.x, showSize_.x),
                scrollRect_.content.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Returns a zero or negative offset, because the content moves negative to bring later cells
    /// into view. For example, with cell 100, spacing 10, content 500 and view 200, the end is 300.
    /// An input of 250 is shifted by 55 to 195, so CENTER returns −195 and PIVOT returns −250. An
    /// input of 400 gives −300 in both modes.
    /// </summary>
    private float CalculatePosition(float anchoredPosition, float cellSize, float contentsSize, float spacing, float showSize)
    {
        // マイナス場合
        if(anchoredPosition < 0)
        {
            return 0;
        }

        float tmpAnchoredPosition = Mathf.Abs(anchoredPosition) - ((cellSize / 2) + (spacing / 2));
        // Inputs within half a cell plus half a spacing of the start snap to the start.
        if (tmpAnchoredPosition < 0)
        {
            return 0;
        }

        // Content smaller than the view cannot scroll, so its end offset is 0.
        float endAnchoredPosition = (contentsSize < showSize) ? 0 : contentsSize - showSize;
        if (tmpAnchoredPosition > endAnchoredPosition)
        {
            return -endAnchoredPosition;
        }

        if (focusType_ == FocusType.CENTER)
        {
            return -tmpAnchoredPosition;
        }

        // PIVOT mode ignores the half-cell shift and uses the raw input, up to the far end.
        return (anchoredPosition > endAnchoredPosition) ? -endAnchoredPosition : -anchoredPosition;
    }
}
