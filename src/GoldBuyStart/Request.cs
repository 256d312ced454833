/*
 * Request naming one product by a string id. The id is written to JSON only after Parse finds the
 * key or SetProductId_ is called, and GetProductId_ returns null until then.
 */
using Boomlagoon.JSON;
namespace GoldBuyStart
{
	public class Request
	{
		private string productId_;
		private bool productIdOutput_;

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
			if (jsonObject.ContainsKey("productId"))
			{
				// The value is read with Str, so the product id is expected as a JSON string.
				message.productId_ = jsonObject.GetValue("productId").Str;
				message.productIdOutput_ = true;
			}
			return message;
		}

		public JSONObject ToJsonObject()
		{
			JSONObject jsonObject = new JSONObject();
			if (productIdOutput_)
			{
				jsonObject.Add("productId", productId_);
			}
			return jsonObject;
		}

		public void SetProductId_(string value)
		{
			productIdOutput_ = true;
			productId_ = value;
		}

		public string GetProductId_()
		{
			return productId_;
		}

	}

}
