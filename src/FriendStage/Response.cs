/*
 * Reply listing friends, each a nested Friend with an id and a stage number, alongside the common
 * status and server time. Parse reads the top-level keys and hands every element of the "friend"
 * array to Friend.Parse through its object value. ToJsonObject reverses this by calling each
 * Friend's ToJsonObject. Every field, nested ones included, carries a presence flag that Parse or
 * its setter sets, and that flag alone decides whether the key is written.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
namespace FriendStage
{
	public class Response
	{
		private APICommon.Status status_;
		private bool statusOutput_;
		private List<Response.Friend> friend_ = new List<Response.Friend>();
		private bool friendOutput_;
		private long serverTime_;
		private bool serverTimeOutput_;

		public Response()
		{
		}

		public static  Response Parse(string jsonText)
		{
			return Parse(JSONObject.Parse(jsonText));
		}

		public static Response Parse(JSONObject jsonObject)
		{
			Response message = new Response();
			if (jsonObject.ContainsKey("status"))
			{
				message.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
				message.statusOutput_ = true;
			}
			if (jsonObject.ContainsKey("friend"))
			{
				JSONArray jsonArray = jsonObject.GetArray("friend");
				// A null array leaves friendOutput_ false, while an empty array sets it, so []
				// survives a round trip but a missing key does not gain one.
				if (jsonArray != null)
				{
					for (int i = 0; i < jsonArray.Length; i++)
					{
						JSONValue item = jsonArray[i];
						// Each element is read through item.Obj, so elements are expected to be
						// JSON objects.
						message.friend_.Add(Response.Friend.Parse(item.Obj));
					}
					message.friendOutput_ = true;
				}
			}
			if (jsonObject.ContainsKey("serverTime"))
			{
				message.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
				message.serverTimeOutput_ = true;
			}
			return message;
		}

		public JSONObject ToJsonObject()
		{
			JSONObject jsonObject = new JSONObject();
			if (statusOutput_)
			{
				jsonObject.Add("status", status_.ToJsonObject());
			}
			if (friendOutput_)
			{
				JSONArray jsonArray = new JSONArray();
				foreach (Response.Friend item in friend_)
				{
					jsonArray.Add(item.ToJsonObject());
				}
				jsonObject.Add("friend", jsonArray);
			}
			if (serverTimeOutput_)
			{
				jsonObject.Add("serverTime", serverTime_);
			}
			return jsonObject;
		}

		public void SetStatus_(APICommon.Status value)
		{
			statusOutput_ = true;
			status_ = value;
		}

		public APICommon.Status GetStatus_()
		{
			return status_;
		}

		public void AddFriend_(Response.Friend value)
		{
			friendOutput_ = true;
			friend_.Add(value);
		}
		/// <summary>
		/// Returns the live list; adding to it directly does not set friendOutput_, so such items
		/// are written only if the flag is already true.
		/// </summary>
		public List<Response.Friend> GetFriend_()
		{
			return friend_;
		}

		public void SetServerTime_(long value)
		{
			serverTimeOutput_ = true;
			serverTime_ = value;
		}

		public long GetServerTime_()
		{
			return serverTime_;
		}

		/// <summary>
		/// One friend entry; its fields follow the same value-plus-flag pattern as the outer
		/// message.
		/// </summary>
		public class Friend
		{
			private long facebookId_;
			private bool facebookIdOutput_;
			private int stageId_;
			private bool stageIdOutput_;

			public Friend()
			{
			}

			public static Friend Parse(string jsonText)
			{
				return Parse(JSONObject.Parse(jsonText));
			}

			public static Friend Parse(JSONObject jsonObject)
			{
				Friend message = new Friend();
				if (jsonObject.ContainsKey("facebookId"))
				{
					message.facebookId_ = (long)jsonObject.GetValue("facebookId").Number;
					message.facebookIdOutput_ = true;
				}
				if (jsonObject.ContainsKey("stageId"))
				{
					// The cast to int drops any fraction, e.g. 3.9 becomes 3.
					message.stageId_ = (int)jsonObject.GetValue("stageId").Number;
					message.stageIdOutput_ = true;
				}
				return message;
			}

			public JSONObject ToJsonObject()
			{
				JSONObject jsonObject = new JSONObject();
				if (facebookIdOutput_)
				{
					jsonObject.Add("facebookId", facebookId_);
				}
				if (stageIdOutput_)
				{
					jsonObject.Add("stageId", stageId_);
				}
				return jsonObject;
			}

			public void SetFacebookId_(long value)
			{
				facebookIdOutput_ = true;
				facebookId_ = value;
			}

			public long GetFacebookId_()
			{
				return facebookId_;
			}

			public void SetStageId_(int value)
			{
				stageIdOutput_ = true;
				stageId_ = value;
			}

			public int GetStageId_()
			{
				return stageId_;
			}

		}

	}

}
