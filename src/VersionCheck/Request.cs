/*
 * Holds the version-check request, a single version string with a presence flag. BootScene fills
 * it with the platform bundle version before sending it.
 */
using Boomlagoon.JSON;

namespace VersionCheck
{
	/// <summary>
	/// バージョンチェックRequestクラス
	/// </summary>
	public class Request
	{
		#region field
		private string version_;
		private bool versionOutput_;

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
			


			// A missing "version" key leaves version_ null and the flag false.
			if (jsonObject.ContainsKey("version")) {
				instance.version_ = jsonObject.GetValue("version").Str;
				instance.versionOutput_ = true;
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
			// The body is an empty object until SetVersion_ or Parse sets the flag.
			if (this.versionOutput_) {
				jsonObject.Add("version", this.version_);
			}
			return jsonObject;
		}
		
		/// <summary>
		/// Any value, including null, marks the field for output.
		/// </summary>
		public void SetVersion_(string value) {
			this.versionOutput_ = true;
			this.version_ = value;
		}
		
		public string GetVersion_() {
			return this.version_;
		}
		#endregion property
	}
}
