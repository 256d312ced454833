/*
 * Shows the paid and free gem counts passed to Setup, each with a "個" suffix; for example, 150
 * becomes "150個".
 */
using Home;
using UnityEngine;
using UnityEngine.UI;

namespace Gold
{
    public class PurchaseHistoryWindow : WindowBase
    {
		[SerializeField]
		Text goldNum_;

		[SerializeField]
		Text freeGoldNum_;

		public void Setup(int paidGold, int freeGold)
		{
            goldNum_.text = string.Format("{0}個", paidGold.ToString());
            freeGoldNum_.text = string.Format("{0}個", freeGold.ToString());
		}
    }
}
