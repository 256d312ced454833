/*
 * One map background panel. UpdateState reveals its MapDecoration root only for the
 * ChallengeToCmplete state; every other state changes nothing.
 */
using UnityEngine;
namespace Home
{
	public class MapBG : MonoBehaviour
	{
		public enum State
		{
			Base,
			Challenge,
			ChallengeToCmplete,
			Complete,
		}

		/// <summary>
		/// この背景に飾られている装飾.
		/// </summary>
		[SerializeField]
		private MapDecoration mapDecoration_ = null;

		public void Setup(State state, MapDecoration mapDecoration, int heigth)
		{
			var rect = GetComponent<RectTransform>();
			Vector2 size = rect.sizeDelta;
			rect.sizeDelta = size;
			mapDecoration_ = mapDecoration;
			UpdateState(state);
		}

		public void UpdateState(State state)
		{
			switch (state) {
				case State.Base:
					break;
				case State.Challenge:
					break;
				case State.ChallengeToCmplete:
					if (mapDecoration_ != null) {
						mapDecoration_.SetActiveRootObject(true);
					}
					break;
				case State.Complete:
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Forwards the clear-effect mask height to the decoration. It needs a non-null decoration,
		/// which AddMap in MapBGManager does not supply.
		/// </summary>
		public void ClearEffectUpdate(float maskHeight)
		{
			mapDecoration_.ClearEffectUpdate(maskHeight);
		}
	}
}
