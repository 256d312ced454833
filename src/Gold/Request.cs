/*
 * Request with no fields: Parse ignores the JSON contents and returns a fresh instance, and
 * ToJsonObject always yields an empty object.
 */
using Boomlagoon.JSON;
namespace Gold
{
	public class Request
	{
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
			return message;
		}

		public JSONObject ToJsonObject()
		{
			JSONObject jsonObject = new JSONObject();
			return jsonObject;
		}

	}

}
