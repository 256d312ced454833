/*
 * Request carrying three optional strings for committing a purchase on this path: a bridge
 * transaction id, the receipt data and the receipt's transaction id. Parse reads each through Str
 * when its key exists and sets its flag; the setters set the flag on any call. ToJsonObject writes
 * only flagged strings, in the order bridgeTransId, receiptData, receiptTransactionId, so fields
 * never supplied are left out rather than sent empty.
 */
using Boomlagoon.JSON;
namespace GoldBuyCommitIOS
{
	public class Request
	{
		private string bridgeTransId_;
		private bool bridgeTransIdOutput_;
		private string receiptData_;
		private bool receiptDataOutput_;
		private string receiptTransactionId_;
		private bool receiptTransactionIdOutput_;

		public Request()
		{
		}

		public static Request Parse(string jsonText)
		{
			return Parse(JSONObject.Parse(jsonText));
		}

		public static Request Parse(JSONObject jsonObject)
		{
			Request message = new Request();
			if (jsonObject.ContainsKey("bridgeTransId"))
			{
				message.bridgeTransId_ = jsonObject.GetValue("bridgeTransId").Str;
				message.bridgeTransIdOutput_ = true;
			}
			if (jsonObject.ContainsKey("receiptData"))
			{
				message.receiptData_ = jsonObject.GetValue("receiptData").Str;
				message.receiptDataOutput_ = true;
			}
			// receiptTransactionId is kept as a string, not a number, so its digits pass through
			// unchanged.
			if (jsonObject.ContainsKey("receiptTransactionId"))
			{
				message.receiptTransactionId_ = jsonObject.GetValue("receiptTransactionId").Str;
				message.receiptTransactionIdOutput_ = true;
			}
			return message;
		}

		public JSONObject ToJsonObject()
		{
			JSONObject jsonObject = new JSONObject();
			if (bridgeTransIdOutput_)
			{
				jsonObject.Add("bridgeTransId", bridgeTransId_);
			}
			if (receiptDataOutput_)
			{
				jsonObject.Add("receiptData", receiptData_);
			}
			if (receiptTransactionIdOutput_)
			{
				jsonObject.Add("receiptTransactionId", receiptTransactionId_);
			}
			return jsonObject;
		}

		/// <summary>
		/// Setting marks the field present even for a null or empty value.
		/// </summary>
		public void SetBridgeTransId_(string value)
		{
			bridgeTransIdOutput_ = true;
			bridgeTransId_ = value;
		}

		public string GetBridgeTransId_()
		{
			return bridgeTransId_;
		}

		public void SetReceiptData_(string value)
		{
			receiptDataOutput_ = true;
			receiptData_ = value;
		}

		public string GetReceiptData_()
		{
			return receiptData_;
		}

		public void SetReceiptTransactionId_(string value)
		{
			receiptTransactionIdOutput_ = true;
			receiptTransactionId_ = value;
		}

		public string GetReceiptTransactionId_()
		{
			return receiptTransactionId_;
		}

	}

}
