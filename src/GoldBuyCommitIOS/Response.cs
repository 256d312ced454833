/*
 * Reply with the common status and server time, each stored with a flag that records whether it
 * was present. Parse delegates the nested status object to APICommon.Status.Parse and sets flags
 * only for keys found. ToJsonObject mirrors this, writing just the flagged fields.
 */
using Boomlagoon.JSON;
namespace GoldBuyCommitIOS
{
	public class Response
	{
		private APICommon.Status status_;
		private bool statusOutput_;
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

		public void SetServerTime_(long value)
		{
			serverTimeOutput_ = true;
			serverTime_ = value;
		}

		/// <summary>
		/// Returns 0 if serverTime was never parsed or set; the flag, not the value, tells absence
		/// apart.
		/// </summary>
		public long GetServerTime_()
		{
			return serverTime_;
		}

	}

}
