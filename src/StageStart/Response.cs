/*
 * Holds the stage-start response: status, life, session string, ad and server time. Each has a
 * presence flag set by Parse or a setter. Nested objects are parsed and serialized by their own
 * APICommon classes. ToJsonObject writes only flagged fields, in the same order Parse reads them.
 */
using Boomlagoon.JSON;

namespace StageStart
{
	/// <summary>
	/// ステージ開始Responseクラス
	/// </summary>
	public class Response
	{
		#region field
		private APICommon.Status status_;
		private bool statusOutput_;

		/// <summary>
		/// life_ and ad_ stay null unless Parse finds their keys or their setters are called.
		/// </summary>
		private APICommon.Life life_;
		private bool lifeOutput_;

		private string session_;
		private bool sessionOutput_;

		private APICommon.Ad ad_;
		private bool adOutput_;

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
			
			if (jsonObject.ContainsKey("status")) {
				// Nested objects are parsed by their own classes from GetObject. Each flag is set
				// only after that parse returns.
				instance.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
				instance.statusOutput_ = true;
			}
			
			if (jsonObject.ContainsKey("life")) {
				instance.life_ = APICommon.Life.Parse(jsonObject.GetObject("life"));
				instance.lifeOutput_ = true;
			}
			


			// The session string is stored as read, and is written back as is by ToJsonObject.
			if (jsonObject.ContainsKey("session")) {
				instance.session_ = jsonObject.GetValue("session").Str;
				instance.sessionOutput_ = true;
			}
			
			if (jsonObject.ContainsKey("ad")) {
				instance.ad_ = APICommon.Ad.Parse(jsonObject.GetObject("ad"));
				instance.adOutput_ = true;
			}
			


			if (jsonObject.ContainsKey("serverTime")) {
				// The server time is truncated to long through a double, which is exact only up to
				// 2^53.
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
				jsonObject.Add("status", this.status_.ToJsonObject());
			}
			if (this.lifeOutput_) {
				// Only the flag guards this call, so SetLife_ and SetAd_ must get non-null values
				// before serialization.
				jsonObject.Add("life", this.life_.ToJsonObject());
			}
			if (this.sessionOutput_) {
				jsonObject.Add("session", this.session_);
			}
			if (this.adOutput_) {
				jsonObject.Add("ad", this.ad_.ToJsonObject());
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
		/// These setters replace the whole object and set the flag. Nothing is merged with an
		/// earlier value.
		/// </summary>
		public void SetLife_(APICommon.Life value) {
			this.lifeOutput_ = true;
			this.life_ = value;
		}
		
		public APICommon.Life GetLife_() {
			return this.life_;
		}
		
		public void SetSession_(string value) {
			this.sessionOutput_ = true;
			this.session_ = value;
		}
		
		public string GetSession_() {
			return this.session_;
		}
		
		public void SetAd_(APICommon.Ad value) {
			this.adOutput_ = true;
			this.ad_ = value;
		}
		
		public APICommon.Ad GetAd_() {
			return this.ad_;
		}
		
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
