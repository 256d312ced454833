/*
 * Request holding a single optional string, requestToken, with a flag that Parse sets when the key
 * exists and SetRequestToken_ sets on any call. ToJsonObject writes the token only when the flag
 * is set, so an unset request serializes to an empty object.
 */
using Boomlagoon.JSON;
namespace GateInfo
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
