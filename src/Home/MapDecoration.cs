/*
 * Wraps one decoration block's root RectTransform together with its decoration objects.
 * MapBGManager fills it while building the map, and ClearEffectUpdate reveals hidden objects as a
 * growing mask height passes them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Home
{
	public class MapDecoration
	{
		private RectTransform rootRectTransform_ = null;

		private List<RectTransform> mapObjects_ = new List<RectTransform>();

		/// <summary>
		/// Initializes a new instance of the <see cref="Home.MapDecoration"/> class.
		/// </summary>
		/// <param name="decorationRootObject">装飾のルートGameObjectのRectTransform.</param>
		public MapDecoration(RectTransform decorationRootObject)
		{
			rootRectTransform_ = decorationRootObject;
		}

		public float GetHeight {
			get {
				return rootRectTransform_.sizeDelta.y;
			}
		}

		public void Add(RectTransform mapObject)
		{
			mapObjects_.Add(mapObject);
		}

		public void SetActiveRootObject(bool active)
		{
			rootRectTransform_.gameObject.SetActive(active);
		}

		public void ClearEffectUpdate(float maskHeight)
		{
			// The mask height is in map coordinates, so the block's own offset is subtracted. A
			// block at y 1136 with a mask of 1500 gives 364, so an inactive object whose
			// offsetMax.y is 300 is shown.
			float localMaskHeight = maskHeight - rootRectTransform_.anchoredPosition.y;
			foreach(var mapObject in mapObjects_) {
				// Only inactive objects are considered. Once shown, an object is active and
				// skipped, so each object pops in once.
				if(!mapObject.gameObject.activeSelf) {
					float max = mapObject.offsetMax.y;
					if(localMaskHeight > max) {
						var mapObjectScript = mapObject.GetComponent<MapObject>();
						if(mapObjectScript != null) {
							mapObjectScript.Show();
						} else {
							mapObject.gameObject.SetActive(true);
						}
						// Every decoration revealed here needs a TweenScale component. Its scale
						// is set to zero first so the tween grows it in.
						var node = mapObject.gameObject.GetComponent<UITween.TweenScale>();
						node.transform.localScale = Vector3.zero;
						node.Play(false, null);
					}
				}
			}
		}
	}
}
