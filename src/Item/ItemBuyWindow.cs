/*
 * Declares the item purchase window, with a buy or not-buy state.
 */
using UnityEngine;
using Item;
using Utility;


namespace Item
{
	/// <summary>
	/// アイテム購入ウインドウ
	/// </summary>
	public class ItemBuyWindow : Home.WindowBase
	{
		public enum BuyState
		{
			NotBuy,
			Buy
			
		}

	}
}
