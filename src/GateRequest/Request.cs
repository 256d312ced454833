/*
 * Request that pairs a list of numeric target ids under "sendId" with an optional request token.
 * Parse fills the list from the JSON array and the token from its string value, flagging each only
 * when found. ToJsonObject writes back only flagged fields, with the id list first. AddSendId_
 * appends and flags, so building a request means adding ids one by one.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
namespace GateRequest
{
	public class Request
	{
		private List<long> sendId_ = new List<long>();
		private bool sendIdOutput_;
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
			if (jsonObject.ContainsKey("sendId"))
			{
				JSONArray jsonArray = jsonObject.GetArray("sendId");
				// Only a non-null array sets sendIdOutput_; an empty array still counts as present
				// and is re-emitted as [].
				if (jsonArray != null)
				{
					for (int i = 0; i < jsonArray.Length; i++)
					{
						JSONValue item = jsonArray[i];
						message.sendId_.Add((long)item.Number);
					}
					message.sendIdOutput_ = true;
				}
			}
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
			if (sendIdOutput_)
			{
				JSONArray jsonArray = new JSONArray();
				foreach (long item in sendId_)
				{
					jsonArray.Add(item);
				}
				jsonObject.Add("sendId", jsonArray);
			}
			if (requestTokenOutput_)
			{
				jsonObject.Add("requestToken", requestToken_);
			}
			return jsonObject;
		}

		public void AddSendId_(long value)
		{
			sendIdOutput_ = true;
			sendId_.Add(value);
		}
		public List<long> GetSendId_()
		{
			return sendId_;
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
