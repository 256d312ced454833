/*
 * Fixed gold prices for a full life pack, a gate key and a continue.
 */
namespace Gold
{
	public static class BuyGoldDefine
	{
		public const int LIFE_FULL_PACK_PRICE = 90;
		public const int GATE_KEY_PRICE = 90;
		public const int CONTINUE_PRICE = 90;
	}
}
