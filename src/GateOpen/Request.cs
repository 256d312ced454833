/*
 * Request with one optional string field, requestToken, tracked by a presence flag. Parse sets the
 * flag only when the key appears in the JSON, and SetRequestToken_ sets it on any call, null
 * included. ToJsonObject writes the key only when the flag is set.
 */
using Boomlagoon.JSON;
namespace GateOpen
{
	public class Request
	{
		private string requestToken_;
		private bool requestTokenOutput_;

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
			if (jsonObject.ContainsKey("requestToken"))
			{
				message.requestToken_ = jsonObject.GetValue("requestToken").Str;
				message.requestTokenOutput_ = true;
			}
			return message;
		}

		public JSONObject ToJsonObject()
		{
			JSONObject jsonObject = new JSONObject();
			if (requestTokenOutput_)
			{
				jsonObject.Add("requestToken", requestToken_);
			}
			return jsonObject;
		}

		public void SetRequestToken_(string value)
		{
			requestTokenOutput_ = true;
			requestToken_ = value;
		}

		public string GetRequestToken_()
		{
			return requestToken_;
		}

	}

}
