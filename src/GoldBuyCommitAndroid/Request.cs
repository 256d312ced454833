/*
 * Request carrying three optional strings for committing a purchase: a bridge transaction id, the
 * purchase data and its signature. Each string has a presence flag that Parse sets when the key
 * exists and the matching setter sets on any call. ToJsonObject writes only flagged strings, in
 * the order bridgeTransId, purchaseData, dataSignature. The strings are stored as given, with no
 * decoding or checking of the data against the signature in this class.
 */
using Boomlagoon.JSON;
namespace GoldBuyCommitAndroid
{
	public class Request
	{
		private string bridgeTransId_;
		private bool bridgeTransIdOutput_;
		private string purchaseData_;
		private bool purchaseDataOutput_;
		private string dataSignature_;
		private bool dataSignatureOutput_;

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
			if (jsonObject.ContainsKey("purchaseData"))
			{
				// The value is read through Str, so purchaseData is expected as a JSON string
				// rather than a nested object.
				message.purchaseData_ = jsonObject.GetValue("purchaseData").Str;
				message.purchaseDataOutput_ = true;
			}
			if (jsonObject.ContainsKey("dataSignature"))
			{
				message.dataSignature_ = jsonObject.GetValue("dataSignature").Str;
				message.dataSignatureOutput_ = true;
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
			if (purchaseDataOutput_)
			{
				jsonObject.Add("purchaseData", purchaseData_);
			}
			if (dataSignatureOutput_)
			{
				jsonObject.Add("dataSignature", dataSignature_);
			}
			return jsonObject;
		}

		public void SetBridgeTransId_(string value)
		{
			bridgeTransIdOutput_ = true;
			bridgeTransId_ = value;
		}

		public string GetBridgeTransId_()
		{
			return bridgeTransId_;
		}

		public void SetPurchaseData_(string value)
		{
			purchaseDataOutput_ = true;
			purchaseData_ = value;
		}

		public string GetPurchaseData_()
		{
			return purchaseData_;
		}

		public void SetDataSignature_(string value)
		{
			dataSignatureOutput_ = true;
			dataSignature_ = value;
		}

		public string GetDataSignature_()
		{
			return dataSignature_;
		}

	}

}
