/*
 * Shows the player's gold count. It polls ConnectionData every frame and rewrites the text only
 * when the value differs from the one cached in gold_.
 */
#pragma warning disable 0108

namespace Home
{
	using UnityEngine;
	using UnityEngine.UI;

	public class GoldIcon : MonoBehaviour
	{
		[SerializeField]
		private Text goldNum_;

		private int gold_;

		protected void Start()
		{
			gold_ = ConnectionData.Instance.GoldCount;
			goldNum_.text = ConnectionData.Instance.GoldCount.ToString();
		}

		protected void Update()
		{
			if (gold_ != ConnectionData.Instance.GoldCount)
			{
				gold_ = ConnectionData.Instance.GoldCount;
				goldNum_.text = ConnectionData.Instance.GoldCount.ToString();
			}

		}
	}
}
