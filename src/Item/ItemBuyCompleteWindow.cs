/*
 * Fills the purchase-complete window with one item's master data and closes it when OK is pressed.
 */
using UnityEngine;
using System;
using Utility;
using UnityEngine.UI;

namespace Item
{
	public class ItemBuyCompleteWindow : Home.WindowBase
	{

		[SerializeField]
		Text headerText_;

		[SerializeField]
		Image itemIcon_;

		[SerializeField]
		Text itemName_;

		[SerializeField]
		Text itemCount_;

		private Action showGoldWindow_;

		private Action closeCallback_;


        public void Setup(int itemID)
        {
			// The window's header, name, count and icon all come from this single master item
			// record looked up by itemID.
			var itemInfo = MasterDataManager.Instance.ItemData [itemID];

			// テキスト
			headerText_.text = itemInfo.Name;
			itemName_.text = itemInfo.Name;
			// The count shows a full-width ｘ before the item's sale count. For example, a sale
			// count of 5 shows ｘ5.
			itemCount_.text = string.Format ("ｘ{0}", itemInfo.ItemSaleCount);

			// 画像
			itemIcon_.sprite = itemInfo.Image;
        }

        // OKボタン
		//　購入完了　OKボタン
		public void OnPushOK()
		{
			Close();
		}

		
		private void GoldUpdate()
		{
		}

	
	}

}
