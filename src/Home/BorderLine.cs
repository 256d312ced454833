/*
 * UI marker whose visible child starts hidden on Awake and is toggled by VisibleLineActive.
 * SetPosition moves it vertically and keeps its current x.
 */
using UnityEngine;

namespace Home {
	public class BorderLine : MonoBehaviour {
		[SerializeField]
		private GameObject visibleLine_;
		private RectTransform rectTransform_;
		/// <summary>
		/// Looks up the RectTransform on first use and caches it.
		/// </summary>
		private RectTransform MyRectTransform {
			get {
				if (this.rectTransform_ == null) {
					this.rectTransform_ = base.GetComponent<RectTransform>();
				}
				return this.rectTransform_;
			}
		}
		public BorderLine() {
		}
		protected void Awake() {
			this.visibleLine_.SetActive(false);
		}
		public void VisibleLineActive(bool active) {
			this.visibleLine_.SetActive(active);
		}
		public void SetPosition(float positionY) {
			// The left side's getter runs before the right side is evaluated, so rectTransform_ is
			// already cached when its x is read.
			this.MyRectTransform.anchoredPosition = new Vector2(this.rectTransform_.anchoredPosition.x, positionY);
		}
	}
}
