/*
 * Holds the stage-start request with stageId and requestToken. Each field has a presence flag, and
 * ToJsonObject writes a field only when a setter or Parse has set its flag.
 */
using Boomlagoon.JSON;

namespace StageStart
{
	/// <summary>
	/// ステージ開始Requestクラス
	/// </summary>
	public class Request
	{
		#region field
		private int stageId_;
		private bool stageIdOutput_;

		private string requestToken_;
		private bool requestTokenOutput_;

		#endregion field


		#region property
		/// <summary>
		/// JsonText文字列からオブジェクトをシリアライズします
		/// </summary>
		/// <param name="jsonText">APIから返却されたJsonテキスト文字列</param>
		/// <returns>インスタンス</returns>
		public static Request Parse(string jsonText)
		{
			return Request.Parse(JSONObject.Parse(jsonText));
		}
		
		/// <summary>
		/// JsonObjectからクラスを生成してシリアライズします
		/// </summary>
		/// <param name="jsonObject">Jsonオブジェクト</param>
		/// <returns>インスタンス</returns>
		public static Request Parse(JSONObject jsonObject)
		{
			Request instance = new Request();
			

			if (jsonObject.ContainsKey("stageId")) {
				// The number is truncated to int, so 3.7 becomes 3.
				instance.stageId_ = (int)jsonObject.GetValue("stageId").Number;
				instance.stageIdOutput_ = true;
			}
			


			if (jsonObject.ContainsKey("requestToken")) {
				// The string is taken as Str and stored as is.
				instance.requestToken_ = jsonObject.GetValue("requestToken").Str;
				instance.requestTokenOutput_ = true;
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
			// Unset fields are left out instead of being sent as 0 or null, so the body can be an
			// empty object.
			if (this.stageIdOutput_) {
				jsonObject.Add("stageId", this.stageId_);
			}
			if (this.requestTokenOutput_) {
				jsonObject.Add("requestToken", this.requestToken_);
			}
			return jsonObject;
		}
		
		public void SetStageId_(int value) {
			this.stageIdOutput_ = true;
			this.stageId_ = value;
		}
		
		public int GetStageId_() {
			return this.stageId_;
		}
		
		/// <summary>
		/// Any value, including null, sets the flag, so it is written to the output.
		/// </summary>
		public void SetRequestToken_(string value) {
			this.requestTokenOutput_ = true;
			this.requestToken_ = value;
		}
		
		public string GetRequestToken_() {
			return this.requestToken_;
		}
		#endregion property
	}
}
