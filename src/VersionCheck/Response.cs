/*
 * Holds the version-check response: status and server time, each with a presence flag. Parse sets
 * a flag only for keys found in the JSON. ToJsonObject writes only flagged fields.
 */
using Boomlagoon.JSON;

namespace VersionCheck
{
	/// <summary>
	/// バージョンチェックResponseクラス
	/// </summary>
	public class Response
	{
		#region field
		private APICommon.Status status_;
		private bool statusOutput_;

		private long serverTime_;
		private bool serverTimeOutput_;
		#endregion field


		#region property
		/// <summary>
		/// JsonText文字列からオブジェクトをシリアライズします
		/// </summary>
		/// <param name="jsonText">APIから返却されたJsonテキスト文字列</param>
		/// <returns>インスタンス</returns>
		public static Response Parse(string jsonText)
		{
			return Response.Parse(JSONObject.Parse(jsonText));
		}
		
		/// <summary>
		/// JsonObjectからクラスを生成してシリアライズします
		/// </summary>
		/// <param name="jsonObject">Jsonオブジェクト</param>
		/// <returns>インスタンス</returns>
		public static Response Parse(JSONObject jsonObject)
		{
			Response instance = new Response();
			
			// The status object is parsed by APICommon.Status and replaces any earlier value.
			if (jsonObject.ContainsKey("status")) {
				instance.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
				instance.statusOutput_ = true;
			}
			


			// serverTime is read as a double and truncated to long, which is exact only up to
			// 2^53.
			if (jsonObject.ContainsKey("serverTime")) {
				instance.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
				instance.serverTimeOutput_ = true;
			}

			return instance;
		}
		
		/// <summary>
		/// オブジェクトをJsonObjectへと変換する
		/// </summary>
		/// <returns>オブジェクトをシリアライズしたJsonObject</returns>
		public JSONObject ToJsonObject()
		{
			JSONObject jsonObject = new JSONObject();
			if (this.statusOutput_) {
				// This call needs a non-null status_ whenever the flag is set.
				jsonObject.Add("status", this.status_.ToJsonObject());
			}
			if (this.serverTimeOutput_) {
				jsonObject.Add("serverTime", this.serverTime_);
			}
			return jsonObject;
		}
		
		public void SetStatus_(APICommon.Status value) {
			this.statusOutput_ = true;
			this.status_ = value;
		}
		
		public APICommon.Status GetStatus_() {
			return this.status_;
		}
		
		/// <summary>
		/// Setting a value marks it for output, including 0.
		/// </summary>
		public void SetServerTime_(long value) {
			this.serverTimeOutput_ = true;
			this.serverTime_ = value;
		}
		
		public long GetServerTime_() {
			return this.serverTime_;
		}
		#endregion property
	}
}
