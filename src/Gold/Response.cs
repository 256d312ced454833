/*
 * Reply reporting a gold amount, two charge totals and the server time alongside the common
 * status. Each field has a presence flag. Parse sets a field and its flag only when the key
 * exists, and ToJsonObject writes back just the flagged fields in declaration order. Gold and both
 * charge totals are read as int, and the server time as long.
 */
using Boomlagoon.JSON;
namespace Gold
{
	public class Response
	{
		private APICommon.Status status_;
		private bool statusOutput_;
		private int gold_;
		private bool goldOutput_;
		private int chargeMoneyTotal_;
		private bool chargeMoneyTotalOutput_;
		private int chargeMoneyThisMonth_;
		private bool chargeMoneyThisMonthOutput_;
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
			if (jsonObject.ContainsKey("gold"))
			{
				// The (int) cast drops any fractional part; e.g. 120.7 becomes 120.
				message.gold_ = (int)jsonObject.GetValue("gold").Number;
				message.goldOutput_ = true;
			}
			if (jsonObject.ContainsKey("chargeMoneyTotal"))
			{
				message.chargeMoneyTotal_ = (int)jsonObject.GetValue("chargeMoneyTotal").Number;
				message.chargeMoneyTotalOutput_ = true;
			}
			if (jsonObject.ContainsKey("chargeMoneyThisMonth"))
			{
				// This value is read independently of chargeMoneyTotal; the two counters are never
				// checked against each other here.
				message.chargeMoneyThisMonth_ = (int)jsonObject.GetValue("chargeMoneyThisMonth").Number;
				message.chargeMoneyThisMonthOutput_ = true;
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
			if (goldOutput_)
			{
				jsonObject.Add("gold", gold_);
			}
			if (chargeMoneyTotalOutput_)
			{
				jsonObject.Add("chargeMoneyTotal", chargeMoneyTotal_);
			}
			if (chargeMoneyThisMonthOutput_)
			{
				jsonObject.Add("chargeMoneyThisMonth", chargeMoneyThisMonth_);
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

		public void SetGold_(int value)
		{
			goldOutput_ = true;
			gold_ = value;
		}

		/// <summary>
		/// Returns 0 when gold was never parsed or set; only the private flag distinguishes that
		/// from a real zero.
		/// </summary>
		public int GetGold_()
		{
			return gold_;
		}

		/// <summary>
		/// Setting flags the field, so even a zero total is written by ToJsonObject.
		/// </summary>
		public void SetChargeMoneyTotal_(int value)
		{
			chargeMoneyTotalOutput_ = true;
			chargeMoneyTotal_ = value;
		}

		public int GetChargeMoneyTotal_()
		{
			return chargeMoneyTotal_;
		}

		public void SetChargeMoneyThisMonth_(int value)
		{
			chargeMoneyThisMonthOutput_ = true;
			chargeMoneyThisMonth_ = value;
		}

		public int GetChargeMoneyThisMonth_()
		{
			return chargeMoneyThisMonth_;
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
