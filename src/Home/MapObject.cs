/*
 * A map decoration that, when shown, activates itself and plays its sound by casting its enum
 * value to Sound.SoundType.
 */
using UnityEngine;

namespace Home
{
	public class MapObject : MonoBehaviour
	{
		/// <summary>
		/// 再生するサウンドタイプ.
		/// </summary>
		[SerializeField]
		private MapObjectSoundType soundType_;

		public void Show()
		{
			gameObject.SetActive(true);
			Sound.SoundManager.Instance.Play((Sound.SoundType)soundType_);
		}

		private enum MapObjectSoundType
		{
			TREE_GROW = 102,
		}
	}
}
