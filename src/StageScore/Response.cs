/*
 * Holds the score-registration response and converts it to and from JSON. Each field has an Output
 * flag, which Parse sets when the key is present and each setter also sets. ToJsonObject writes
 * only flagged fields, so a key missing on input stays missing on output. The nested Friend class
 * parses and writes each element of the "friend" array the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace StageScore
{
	/// <summary>
	/// スコア登録Responseクラス
	/// </summary>
	public class Response
	{
		#region field
		private APICommon.Status status_;
		private bool statusOutput_;

		/// <summary>
		/// The list starts empty, so GetFriend_ never returns null, even when "friend" is absent.
		/// </summary>
		private List<Friend> friend_ = new List<Friend>();
		private bool friendOutput_;

		public class Friend
		{
			private long facebookId_;
			private bool facebookIdOutput_;

			private int score_;
			private bool scoreOutput_;


			public static Friend Parse(string jsonText)
			{
				return Friend.Parse(JSONObject.Parse(jsonText));
			}
			
			public static Friend Parse(JSONObject jsonObject)
			{
				Friend instance = new Friend();
				

				if (jsonObject.ContainsKey("facebookId")) {
					// The value is read as a double, so only ids up to 2^53 come back exact. Any
					// fraction is truncated.
					instance.facebookId_ = (long)jsonObject.GetValue("facebookId").Number;
					instance.facebookIdOutput_ = true;
				}


				if (jsonObject.ContainsKey("score")) {
					// The cast truncates, so 12.9 becomes 12.
					instance.score_ = (int)jsonObject.GetValue("score").Number;
					instance.scoreOutput_ = true;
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
				// A Friend built without setters or keys serializes as an empty object.
				if (this.facebookIdOutput_) {
					jsonObject.Add("facebookId", this.facebookId_);
				}
				if (this.scoreOutput_) {
					jsonObject.Add("score", this.score_);
				}
				return jsonObject;
			}
			
			public void SetFacebookId_(long value) {
				this.facebookIdOutput_ = true;
				this.facebookId_ = value;
			}
			
			public long GetFacebookId_() {
				return this.facebookId_;
			}
			
			public void SetScore_(int value) {
				this.scoreOutput_ = true;
				this.score_ = value;
			}
			
			public int GetScore_() {
				return this.score_;
			}
			


		}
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
				instance.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
				instance.statusOutput_ = true;
			}
			
			if (jsonObject.ContainsKey("friend")) {
				JSONArray jsonList = jsonObject.GetArray("friend");
				// If the array is null, friendOutput_ stays false and the key is not written back.
				// Parsed entries are appended to the list.
				if (jsonList != null) {
					for (int i = 0; i < jsonList.Length; i++) {
						JSONValue jsonItem = jsonList[i];
						instance.friend_.Add(Friend.Parse(jsonItem.Obj));
					}
					// An empty array still sets the flag, so ToJsonObject writes "friend": []
					// back.
					instance.friendOutput_ = true;
				}
			}
			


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
				// status_ is non-null here unless SetStatus_ was given null, as only the flag guards it.
				jsonObject.Add("status", this.status_.ToJsonObject());
			}
			if (this.friendOutput_) {
				JSONArray jsonList = new JSONArray();
				foreach (Friend item in this.friend_) {
					jsonList.Add(item.ToJsonObject());
				}
				jsonObject.Add("friend", jsonList);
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
		
		public void AddFriend_(Friend value) {
			this.friendOutput_ = true;
			this.friend_.Add(value);
		}
		
		/// <summary>
		/// This returns the live list. Items added through it are serialized only if friendOutput_
		/// is already true, through Parse or AddFriend_.
		/// </summary>
		public List<Friend> GetFriend_() {
			return this.friend_;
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
