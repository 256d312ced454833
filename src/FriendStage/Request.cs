/*
 * Request carrying a list of numeric ids under the key "facebookIds", with a flag that marks
 * whether the list should be serialized. Parse and AddFacebookIds_ set the flag. ToJsonObject
 * emits the array only when the flag is set, even if the list is empty.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
namespace FriendStage
{
	public class Request
	{
		private List<long> facebookIds_ = new List<long>();
		private bool facebookIdsOutput_;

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
			if (jsonObject.ContainsKey("facebookIds"))
			{
				JSONArray jsonArray = jsonObject.GetArray("facebookIds");
				// When GetArray yields null, the flag stays false and the key is left out on
				// output.
				if (jsonArray != null)
				{
					for (int i = 0; i < jsonArray.Length; i++)
					{
						JSONValue item = jsonArray[i];
						message.facebookIds_.Add((long)item.Number);
					}
					message.facebookIdsOutput_ = true;
				}
			}
			return message;
		}

		public JSONObject ToJsonObject()
		{
			JSONObject jsonObject = new JSONObject();
			if (facebookIdsOutput_)
			{
				JSONArray jsonArray = new JSONArray();
				foreach (long item in facebookIds_)
				{
					jsonArray.Add(item);
				}
				jsonObject.Add("facebookIds", jsonArray);
			}
			return jsonObject;
		}

		public void AddFacebookIds_(long value)
		{
			facebookIdsOutput_ = true;
			facebookIds_.Add(value);
		}
		/// <summary>
		/// Returns the live list; items added through it are written only if Parse or
		/// AddFacebookIds_ has already set the flag.
		/// </summary>
		public List<long> GetFacebookIds_()
		{
			return facebookIds_;
		}

	}

}
