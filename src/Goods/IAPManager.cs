namespace Goods
{
	/// <summary>
	/// In-app purchase errors. Their values key the same message table as the server's status
	/// codes (ErrorDialogMessage), so they are the codes the server answers for them.
	/// </summary>
	public class IAPManager
	{
		public enum IAP_ERROR
		{
			LACK_BALANCE = 111,
			ILLEGAL_PURCHASE = 115,
		}
	}
}
