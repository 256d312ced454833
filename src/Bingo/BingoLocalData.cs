/*
 * Converts saved bingo mission progress between JSON text and objects: one list of sheets, each
 * with an id and a list of integer cell states. Parse walks the "MissionData" array and hands each
 * element to MissionData.Parse; ToJsonObject reverses this. Every field has an Output flag, set
 * only by parsing or by a setter or adder, and ToJsonObject writes a key only when its flag is
 * set, so a freshly constructed object serializes to {}.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;

namespace Bingo {
	public class BingoLocalData {
		private bool MissionDataOutput_;
		private List<MissionData> MissionData_ = new List<MissionData>();
		public BingoLocalData() {
		}
		public static BingoLocalData Parse(string jsonText) {
			return BingoLocalData.Parse(JSONObject.Parse(jsonText));
		}
		/// <summary>
		/// A missing "MissionData" key, or a value GetArray does not return as an array, leaves the
		/// list empty and the flag false.
		/// </summary>
		public static BingoLocalData Parse(JSONObject jsonObject) {
			BingoLocalData bingoLocalData = new BingoLocalData();
			if (jsonObject.ContainsKey("MissionData")) {
				JSONArray jsonArray = jsonObject.GetArray("MissionData");
				if (jsonArray != null) {
					for (int i = 0; i < jsonArray.Length; i++) {
						bingoLocalData.MissionData_.Add(BingoLocalData.MissionData.Parse(jsonArray[i].Obj));
					}
					// The flag is set even for an empty array, so [] is written back as [] instead
					// of the key being dropped.
					bingoLocalData.MissionDataOutput_ = true;
				}
			}
			return bingoLocalData;
		}
		public JSONObject ToJsonObject() {
			JSONObject jsonObject = new JSONObject();
			if (this.MissionDataOutput_) {
				JSONArray jsonArray = new JSONArray();
				foreach (BingoLocalData.MissionData missionData in this.MissionData_) {
					jsonArray.Add(missionData.ToJsonObject());
				}
				jsonObject.Add("MissionData", jsonArray);
			}
			return jsonObject;
		}
		public void AddMissionData_(BingoLocalData.MissionData value) {
			this.MissionDataOutput_ = true;
			this.MissionData_.Add(value);
		}
		/// <summary>
		/// Returns the live list, not a copy. Items added through it do not set MissionDataOutput_,
		/// so they are written only if the flag was already set.
		/// </summary>
		public List<BingoLocalData.MissionData> GetMissionData_() {
			return this.MissionData_;
		}
		/// <summary>
		/// One sheet's saved state: its bingo id and one integer per cell, in cell order.
		/// </summary>
		public class MissionData {
			private int id_;
			private bool idOutput_;
			private bool missionOutput_;
			private List<int> mission_ = new List<int>();
			public MissionData() {
			}
			public static BingoLocalData.MissionData Parse(string jsonText) {
				return BingoLocalData.MissionData.Parse(JSONObject.Parse(jsonText));
			}
			public static BingoLocalData.MissionData Parse(JSONObject jsonObject) {
				BingoLocalData.MissionData missionData = new BingoLocalData.MissionData();
				if (jsonObject.ContainsKey("id")) {
					// The JSON number is a double and the cast truncates toward zero, so 3.9 is
					// stored as 3.
					missionData.id_ = (int)jsonObject.GetValue("id").Number;
					missionData.idOutput_ = true;
				}
				if (jsonObject.ContainsKey("mission")) {
					JSONArray jsonArray = jsonObject.GetArray("mission");
					if (jsonArray != null) {
						for (int i = 0; i < jsonArray.Length; i++) {
							missionData.mission_.Add((int)jsonArray[i].Number);
						}
						missionData.missionOutput_ = true;
					}
				}
				return missionData;
			}
			public JSONObject ToJsonObject() {
				JSONObject jsonObject = new JSONObject();
				// An id that was never set stays 0 and is left out of the output.
				if (this.idOutput_) {
					jsonObject.Add("id", this.id_);
				}
				if (this.missionOutput_) {
					JSONArray jsonArray = new JSONArray();
					foreach (int state in this.mission_) {
						jsonArray.Add(state);
					}
					jsonObject.Add("mission", jsonArray);
				}
				return jsonObject;
			}
			public void SetId_(int value) {
				this.idOutput_ = true;
				this.id_ = value;
			}
			public int GetId_() {
				return this.id_;
			}
			public void AddMission_(int value) {
				this.missionOutput_ = true;
				this.mission_.Add(value);
			}
			public List<int> GetMission_() {
				return this.mission_;
			}
		}
	}
}
