/*
 * Lays out the home map from master data and plays the area-clear reveal. Setup stacks one
 * decoration block per map entry upward, summing their heights into positionY. It uses the
 * player's deepest stage id to decide where the completed area ends, and sizes the complete-map
 * mask and the border line to that height. ClearStage later grows the mask over one gate's block
 * with a tween, revealing that block's decorations as the mask passes them. Decorations are keyed
 * by gate stage in mapsDecorations_, which ClearStage and GetNextGateID both read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

namespace Home
{
	public class MapBGManager : MonoBehaviour
	{
		[SerializeField]
		private GameObject mapPrefab_ = null;

		[SerializeField]
		private GameObject complateMapPrefabs_ = null;

		[SerializeField]
		private GameObject mapDecorationPrefab_ = null;

		[SerializeField]
		private GameObject mapRoot_ = null;

		[SerializeField]
		private GameObject completeMapRoot_ = null;

		[SerializeField]
		private GameObject decorationRoot_ = null;

		[SerializeField]
		private RectTransform completeMapImage_ = null;

		[SerializeField]
		private BorderLine borderLine_ = null;

		/// <summary>
		/// Keyed by gate stage id. Setup must see each gate stage only once, because Dictionary.Add
		/// throws on a duplicate key.
		/// </summary>
		private Dictionary<int, MapDecoration> mapsDecorations_ = new Dictionary<int, MapDecoration>();

		public void Setup()
		{
			int deepestGateID = Utility.PlayerPrefsWrapper.DeepestStageID;
			var state = MapBG.State.Complete;
			int positionY = 0;
			foreach (var mapData in MasterDataManager.Instance.MapData.Values) {
				// State moves from Complete to Challenge at the first entry whose gate stage is at
				// least the deepest stage id or is -1, then from Challenge to Base at the next
				// such entry. Example with heights of 1136 and gates 10, 20 and 30, deepest 20:
				// the first block stays Complete, the mask is set to 1136 at the second block,
				// which becomes Challenge, and the third block is Base.
				if(mapData.GetGateStage_() >= deepestGateID || mapData.GetGateStage_() == -1) {
					state = MapStateUpdate(state, positionY);
				}

				MapDecoration mapDecoration = CreateDecorator(mapData.GetId_(), state, positionY, mapData.GetHeight_());
				mapsDecorations_.Add(mapData.GetGateStage_(), mapDecoration);
				positionY += mapData.GetHeight_();
			}

			// A single background spans the whole summed height and takes the final state; there
			// is not one background per block.
			AddMap(state, 0, positionY);
			completeMapImage_.sizeDelta = new Vector2(completeMapImage_.sizeDelta.x, positionY);

			// If every entry stayed Complete, this sizes the complete mask and the border line to
			// the full map height.
			state = MapStateUpdate(state, positionY);
			RectTransform mapRootRect = mapRoot_.GetComponent<RectTransform>();
			mapRootRect.sizeDelta = new Vector2(mapRootRect.sizeDelta.x, positionY);
			mapRoot_.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(mapRootRect.sizeDelta.x, positionY);
		}

		private MapBG AddMap(MapBG.State state, int positionY, int height = 1136)
		{
			var instObj = Instantiate(mapPrefab_);
			instObj.transform.SetParent(mapRoot_.transform, false);
			var rect = instObj.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(instObj.GetComponent<RectTransform>().sizeDelta.x, height);
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, positionY);
			var mapBG = instObj.GetComponent<MapBG>();
			mapBG.Setup(state, null, height);
			return mapBG;
		}

		private MapDecoration CreateDecorator(int mapID, MapBG.State state, int positionY, int height = 1136)
		{
			var instObj = Instantiate(mapDecorationPrefab_);
			instObj.transform.SetParent(decorationRoot_.transform, false);
			instObj.name = "MapDecoration" + mapID;
			var rect = instObj.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, positionY);
			var mapDecoration = new MapDecoration(rect);
			if(MasterDataManager.Instance.MapDecorationData.ContainsKey(mapID)) {
				foreach(var decoration in MasterDataManager.Instance.MapDecorationData[mapID]) {
					GameObject prefab = Resources.Load<GameObject>(ResourcesFilePath.MapObjectPath(decoration.GetType_()));
					GameObject instDecoration = Instantiate(prefab);
					instDecoration.transform.SetParent(instObj.transform, false);
					var position = decoration.GetPosition_();
					instDecoration.transform.position = new Vector3(position.GetX_(), position.GetY_(), position.GetZ_());
					// Decorations in blocks that are not yet complete start hidden.
					// MapDecoration.ClearEffectUpdate activates them later as the mask reaches
					// them.
					if(state != MapBG.State.Complete) {
						instDecoration.SetActive(false);
					}
					mapDecoration.Add(instDecoration.GetComponent<RectTransform>());
				}
				// The block root is hidden only when the map has decoration data; ClearStage shows
				// it again.
				if(state != MapBG.State.Complete) {
					instObj.SetActive(false);
				}
			}
			return mapDecoration;
		}

		/// <summary>
		/// Complete is the only state that touches the mask and the border line. Challenge and
		/// every other input return Base.
		/// </summary>
		private MapBG.State MapStateUpdate(MapBG.State state, float positionY)
		{
			switch (state) {
				case MapBG.State.Complete:
					var mapMaskRect = completeMapRoot_.GetComponent<RectTransform>();
					Vector2 size = mapMaskRect.sizeDelta;
					mapMaskRect.sizeDelta = new Vector2(size.x, positionY);
					borderLine_.SetPosition(positionY);
					return MapBG.State.Challenge; 
				case MapBG.State.Challenge:
					return MapBG.State.Base;
				default:
					break;
			}
			return MapBG.State.Base;
		}

		public void ClearStage(int openGateID, Action exitCallback)
		{
			MapDecoration clearArea = mapsDecorations_[openGateID];
			clearArea.SetActiveRootObject(true);
			StartCoroutine(ClearEffectPlay(clearArea, exitCallback));
		}

		private IEnumerator ClearEffectPlay(MapDecoration clearArea, Action exitCallback)
		{
			UITween.TweenValue tweenValue = completeMapRoot_.GetComponent<UITween.TweenValue>();
			bool effectExit = false;
			// The finish callback sets effectExit, which ends the per-frame loop below.
			tweenValue.Play(false, () => effectExit = true);

			float clearAreaHeight = clearArea.GetHeight;
			RectTransform mapMaskRectTransform = completeMapRoot_.GetComponent<RectTransform>();
			Vector2 maskSize = mapMaskRectTransform.sizeDelta;
			borderLine_.VisibleLineActive(true);
			while (!effectExit) {
				// Mask height is the starting height plus the block height scaled by the tween
				// value. Starting at 1136 with a 1136 block and Current at 0.5, the mask is 1704.
				mapMaskRectTransform.sizeDelta = new Vector2(maskSize.x, maskSize.y + clearAreaHeight * tweenValue.Current);
				borderLine_.SetPosition(maskSize.y + clearAreaHeight * tweenValue.Current);
				clearArea.ClearEffectUpdate(mapMaskRectTransform.sizeDelta.y);
				yield return null;
			}
			borderLine_.VisibleLineActive(false);
			// Sets the exact final height after the loop instead of relying on the last frame's
			// tween value.
			mapMaskRectTransform.sizeDelta = new Vector2(maskSize.x, maskSize.y + clearAreaHeight);
			borderLine_.SetPosition(maskSize.y + clearAreaHeight);
			exitCallback();
		}

		/// <summary>
		/// 現在開いている門IDから次の門IDを取得する.
		/// </summary>
		/// <returns>次の門ID.</returns>
		/// <param name="openGateID">Open gate I.</param>
		private int GetNextGateID(int openGateID)
		{
			// Returns the smallest key greater than openGateID, or -1 when there is none. With
			// keys 10, 20 and 30, an input of 15 gives 20 and an input of 30 gives -1.
			int result = -1;
			var found = false;
			foreach(int gateID in mapsDecorations_.Keys) {
				if(openGateID < gateID) {
					// どこか新しい方があったら
					if(!found) {
						result = gateID;
						found = true;
					} else if(result > gateID) { 
						result = gateID;
					}
				}
			}
			return result;
		}
	}
}
