/*
 * Fills one shop row from product data and, when its buy button is pressed, passes its product id
 * to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Gold
{
	public class GoldContents : MonoBehaviour
	{
		[SerializeField]
		Button button_;

		[SerializeField]
		Text coinNumsText_;

		[SerializeField]
		Text yenText_;

		[SerializeField]
		Text freeGoldText_;

		string productID_;
		Action<string> callback_;
		public Action<string> Callback
		{
			set { callback_ = value; }
		}

		public void Setup(string productID, int price, int gold, int goldFree)
		{
			productID_ = productID;
			// Each Text's current content serves as the format string, so "{0}円" with price 120
			// becomes "120円". A second Setup on the same row finds no placeholder left.
			yenText_.text = string.Format(yenText_.text, price);
			coinNumsText_.text = string.Format(coinNumsText_.text, gold);
			freeGoldText_.text = string.Format(freeGoldText_.text, goldFree);

			// The free-gem text is hidden when the amount is zero or negative.
			if (goldFree <= 0)
			{
				freeGoldText_.gameObject.SetActive(false);
			}
		}

		public void OnPushBuy()
		{
            Sound.SoundManager.Instance.Play(Sound.SoundType.MONEY_BUTTON);
            // Throws if Callback was never set.
            callback_(productID_);
		}
	}
}
