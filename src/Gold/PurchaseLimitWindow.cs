/*
 * On each show, fills in the stored birth year and month and this month's charged amount in yen,
 * both read from ConnectionData.
 */
using Home;
using UnityEngine;
using UnityEngine.UI;

namespace Gold
{
    public class PurchaseLimitWindow : WindowBase
    {
		[SerializeField]
		Text birth_;

		[SerializeField]
		Text purchaseThisMonth_;

		protected override void ShowCalledTask()
		{
			var birthInfo = ConnectionData.Instance.GetBirthInfo();
            // Uses the first two entries of GetBirthInfo as the year and the month.
            birth_.text = string.Format("{0}年{1}月", birthInfo[0], birthInfo[1]);
			purchaseThisMonth_.text = ConnectionData.Instance.ChargeMoneyThisMonth.ToString() + "円";
		}
    }
}
