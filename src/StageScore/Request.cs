/*
 * Builds and reads the stage score request: a list of long ids and a stage id. Each has a presence
 * flag, so ToJsonObject writes only the keys that Parse found or a setter supplied.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Ionic.Zlib;
using APICommon;

/// <summary>
/// ステージスコア取得APIの処理を行います
/// </summary>
namespace StageScore {
	public class Request {
		private bool facebookIdsOutput_;
		private List<long> facebookIds_ = new List<long>();
		
		private bool stageIdOutput_;
		private int stageId_;
			
		public Request() {
		}
		
		public static Request Parse (string jsonText)
		{
			return Parse(JSONObject.Parse(jsonText));
		}
		
		public static Request Parse (JSONObject jsonObject)
		{
			Request self = new Request();
			
			if (jsonObject.ContainsKey("facebookIds") ) {
				JSONArray jsonArray = jsonObject.GetArray("facebookIds");
				if (jsonArray != null) {
					for (int i = 0; i < jsonArray.Length; i++) {
						JSONValue val = jsonArray[i];
						// Each element is read as a number and cast to long, dropping any
						// fraction. Doubles hold whole numbers exactly only up to 2^53, so larger
						// ids may not round-trip exactly.
						self.facebookIds_.Add((long)val.Number);
					}				
					self.facebookIdsOutput_ = true;
				}
			}
		
			if (jsonObject.ContainsKey("stageId")) {
				self.stageId_ =	(int)jsonObject.GetValue("stageId").Number;
				self.stageIdOutput_ = true;
			}

			return self;
		}
		
		public JSONObject ToJsonObject ()
		{
			// JSONオブジェクトの生成
			JSONObject jsonObject = new JSONObject();
			
		
			if (facebookIdsOutput_) {
				JSONArray jsonArray = new JSONArray();
				foreach (long val in facebookIds_) {
					jsonArray.Add(val);
				}
				jsonObject.Add("facebookIds", jsonArray);
			}
		
			if (stageIdOutput_) {
				jsonObject.Add("stageId", stageId_);	
			}
			
			return jsonObject;
		}

		
		/// <summary>
		/// Appends one id per call. Duplicates are kept and written twice.
		/// </summary>
		public void AddFacebookIds_(long value) {
			facebookIdsOutput_ = true;
			facebookIds_.Add(value);
		}
		
		/// <summary>
		/// Returns the live list. Ids added through it are written only if the flag was already
		/// set.
		/// </summary>
		public List<long> GetFacebookIds_() {
			return facebookIds_;
		}

		public void SetStageId_(int value) {
			stageIdOutput_ = true;
			stageId_ = value;
		}
		
		public int GetStageId_() {
			return stageId_;
		}


	}
}
