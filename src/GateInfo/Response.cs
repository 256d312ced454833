/*
 * Reply carrying a status, a list of ids under "facebookId", a stage number, an unlock value and
 * the server time. Parse copies each key that is present into its field and sets that field's
 * flag. ToJsonObject writes the flagged fields back in the same order. Getters return defaults
 * (null, 0 or an empty list) for fields that were never present, and the private flags are the
 * only record of absence.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
namespace GateInfo
{
	public class Response
	{
		private APICommon.Status status_;
		private bool statusOutput_;
		private List<long> facebookId_ = new List<long>();
		private bool facebookIdOutput_;
		private int stage_;
		private bool stageOutput_;
		private long unlock_;
		private bool unlockOutput_;
		private long serverTime_;
		private bool serverTimeOutput_;

		public Response()
		{
		}

		public static Response Parse(string jsonText)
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
			if (jsonObject.ContainsKey("facebookId"))
			{
				JSONArray jsonArray = jsonObject.GetArray("facebookId");
				// The flag is set only for a non-null array, so an empty array is kept as present
				// while a null one leaves the key out on output.
				if (jsonArray != null)
				{
					for (int i = 0; i < jsonArray.Length; i++)
					{
						JSONValue item = jsonArray[i];
						message.facebookId_.Add((long)item.Number);
					}
					message.facebookIdOutput_ = true;
				}
			}
			if (jsonObject.ContainsKey("stage"))
			{
				// Stage is narrowed to int, and unlock and serverTime to long; each cast drops any
				// fractional part.
				message.stage_ = (int)jsonObject.GetValue("stage").Number;
				message.stageOutput_ = true;
			}
			if (jsonObject.ContainsKey("unlock"))
			{
				message.unlock_ = (long)jsonObject.GetValue("unlock").Number;
				message.unlockOutput_ = true;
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
			if (facebookIdOutput_)
			{
				JSONArray jsonArray = new JSONArray();
				foreach (long item in facebookId_)
				{
					jsonArray.Add(item);
				}
				jsonObject.Add("facebookId", jsonArray);
			}
			if (stageOutput_)
			{
				jsonObject.Add("stage", stage_);
			}
			if (unlockOutput_)
			{
				jsonObject.Add("unlock", unlock_);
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

		public void AddFacebookId_(long value)
		{
			facebookIdOutput_ = true;
			facebookId_.Add(value);
		}
		/// <summary>
		/// Returns the live list; items added through it alone do not set facebookIdOutput_.
		/// </summary>
		public List<long> GetFacebookId_()
		{
			return facebookId_;
		}

		public void SetStage_(int value)
		{
			stageOutput_ = true;
			stage_ = value;
		}

		public int GetStage_()
		{
			return stage_;
		}

		/// <summary>
		/// Sets the flag even for 0, so an explicit zero is still written.
		/// </summary>
		public void SetUnlock_(long value)
		{
			unlockOutput_ = true;
			unlock_ = value;
		}

		public long GetUnlock_()
		{
			return unlock_;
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

	}

}
