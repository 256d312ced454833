/*
 * Maps the stage master request and reply to and from Boomlagoon JSON, using the same per-key
 * presence flags as the other API classes. Parse flags the keys it finds, setters flag what they
 * set, and ToJsonObject writes only flagged keys. The Request carries a single serialNo. The
 * Response carries status, serialNo, a list of Stage entries and a server time. Each Stage holds
 * scalar fields, one Position and a list of route Positions, which Position's own Parse and
 * ToJsonObject decode and encode.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Ionic.Zlib;
using APICommon;

/// <summary>
/// ステージマスタ取得APIの処理を行います
/// </summary>
namespace StageMaster {
	/// <summary>
	/// Only serialNo is sent. A Request built without calling SetSerialNo_ serializes to an empty
	/// object {}.
	/// </summary>
	public class Request {
		private bool serialNoOutput_;
		private int serialNo_;
			
		public Request() {
		}
		
		public static Request Parse (string jsonText)
		{
			return Parse(JSONObject.Parse(jsonText));
		}
		
		public static Request Parse (JSONObject jsonObject)
		{
			Request self = new Request();
			
			// A missing serialNo leaves serialNo_ at 0 with its flag false, so the value is not
			// written back out.
			if (jsonObject.ContainsKey("serialNo")) {
				self.serialNo_ =	(int)jsonObject.GetValue("serialNo").Number;
				self.serialNoOutput_ = true;
			}

			return self;
		}
		
		public JSONObject ToJsonObject ()
		{
			// JSONオブジェクトの生成
			JSONObject jsonObject = new JSONObject();
			
		
			if (serialNoOutput_) {
				jsonObject.Add("serialNo", serialNo_);	
			}
			
			return jsonObject;
		}

		
		public void SetSerialNo_(int value) {
			serialNoOutput_ = true;
			serialNo_ = value;
		}
		
		public int GetSerialNo_() {
			return serialNo_;
		}


	}
	

	public class Response {
		public const int SCORE = 0;
		public const int TIME = 1;
		public const int RATE = 2;

		
		private bool statusOutput_;
		private Status status_;
		
		private bool serialNoOutput_;
		private int serialNo_;
		
		private bool stageOutput_;
		private List<Stage> stage_ = new List<Stage>();
		
		private bool serverTimeOutput_;
		private int serverTime_;
			
		public Response() {
		}
		
		public static Response Parse (string jsonText)
		{
			return Parse(JSONObject.Parse(jsonText));
		}
		
		/// <summary>
		/// Builds a fresh Response from jsonObject. Nested status is handed to Status.Parse, and
		/// each stage element is handed to Stage.Parse.
		/// </summary>
		public static Response Parse (JSONObject jsonObject)
		{
			Response self = new Response();
			
			if (jsonObject.ContainsKey("status")) {
				self.status_ =	Status.Parse(jsonObject.GetObject("status"));
				self.statusOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("serialNo")) {
				self.serialNo_ =	(int)jsonObject.GetValue("serialNo").Number;
				self.serialNoOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("stage") ) {
				JSONArray jsonArray = jsonObject.GetArray("stage");
				// The flag is set only when GetArray returns an array. Stages are appended in
				// array order, so stage_ keeps the incoming order and ToJsonObject writes them
				// back in that same order.
				if (jsonArray != null) {
					for (int i = 0; i < jsonArray.Length; i++) {
						JSONValue val = jsonArray[i];
						self.stage_.Add(Stage.Parse(val.Obj));
					}				
					self.stageOutput_ = true;
				}
			}
		
			if (jsonObject.ContainsKey("serverTime")) {
				self.serverTime_ =	(int)jsonObject.GetValue("serverTime").Number;
				self.serverTimeOutput_ = true;
			}

			return self;
		}
		
		public JSONObject ToJsonObject ()
		{
			// JSONオブジェクトの生成
			JSONObject jsonObject = new JSONObject();
			
		
			// The flag can be set by SetStatus_(null), so the stored status must be non-null for
			// this call to succeed.
			if (statusOutput_) {
				jsonObject.Add("status", status_.ToJsonObject());
			}
		
			if (serialNoOutput_) {
				jsonObject.Add("serialNo", serialNo_);	
			}
		
			if (stageOutput_) {
				JSONArray jsonArray = new JSONArray();
				foreach (Stage val in stage_) {
					jsonArray.Add(val.ToJsonObject());
				}
				jsonObject.Add("stage", jsonArray);
			}
		
			if (serverTimeOutput_) {
				jsonObject.Add("serverTime", serverTime_);	
			}
			
			return jsonObject;
		}

		
		public void SetStatus_(Status value) {
			statusOutput_ = true;
			status_ = value;
		}
		
		public Status GetStatus_() {
			return status_;
		}

		public void SetSerialNo_(int value) {
			serialNoOutput_ = true;
			serialNo_ = value;
		}
		
		public int GetSerialNo_() {
			return serialNo_;
		}

		/// <summary>
		/// Appends one Stage per call, and duplicates are kept. GetStage_ returns the live list, so
		/// entries added through it are written only once stageOutput_ is already set.
		/// </summary>
		public void AddStage_(Stage value) {
			stageOutput_ = true;
			stage_.Add(value);
		}
		
		public List<Stage> GetStage_() {
			return stage_;
		}

		public void SetServerTime_(int value) {
			serverTimeOutput_ = true;
			serverTime_ = value;
		}
		
		public int GetServerTime_() {
			return serverTime_;
		}


		/// <summary>
		/// One master entry. The STAGE_TYPE_ constants name integer codes, but Parse stores the
		/// incoming type as is, with no check against them.
		/// </summary>
		public class Stage {
			public const int STAGE_TYPE_NORMAL = 0; // 通常
			public const int STAGE_TYPE_GATE = 1; // ゲート
			public const int STAGE_TYPE_STOP = 2; // 未確定
			
			
			private bool idOutput_;
			private int id_;
			
			private bool nameOutput_;
			private string name_;
			
			private bool typeOutput_;
			private int type_;
			
			private bool lockOutput_;
			/// <summary>
			/// lock is kept as a long and read through a long cast, so it can hold values beyond
			/// int range.
			/// </summary>
			private long lock_;
			
			private bool positionOutput_;
			private Position position_;
			
			private bool routeOutput_;
			private List<Position> route_ = new List<Position>();
			
			private bool evaluateTypeOutput_;
			private int evaluateType_;
			
			private bool grade2Output_;
			private float grade2_;
			
			private bool grade3Output_;
			private float grade3_;
			
			private bool clearConditionsOutput_;
			private string clearConditions_;
			
			public Stage() {
			}
			
			public static Stage Parse (string jsonText)
			{
				return Parse(JSONObject.Parse(jsonText));
			}
			
			public static Stage Parse (JSONObject jsonObject)
			{
				Stage self = new Stage();
				
				if (jsonObject.ContainsKey("id")) {
					self.id_ =	(int)jsonObject.GetValue("id").Number;
					self.idOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("name")) {
					self.name_ =	jsonObject.GetValue("name").Str;
					self.nameOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("type")) {
					self.type_ =	(int)jsonObject.GetValue("type").Number;
					self.typeOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("lock")) {
					self.lock_ =	(long)jsonObject.GetValue("lock").Number;
					self.lockOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("position")) {
					// The nested position object is decoded by Position.Parse. positionOutput_
					// only records that the key existed.
					self.position_ =	Position.Parse(jsonObject.GetObject("position"));
					self.positionOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("route") ) {
					JSONArray jsonArray = jsonObject.GetArray("route");
					// Route points are appended in array order. An empty array still sets
					// routeOutput_ and is written back as [].
					if (jsonArray != null) {
						for (int i = 0; i < jsonArray.Length; i++) {
						JSONValue val = jsonArray[i];
							self.route_.Add(Position.Parse(val.Obj));
						}				
						self.routeOutput_ = true;
					}
				}
			
				if (jsonObject.ContainsKey("evaluateType")) {
					self.evaluateType_ =	(int)jsonObject.GetValue("evaluateType").Number;
					self.evaluateTypeOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("grade2")) {
					// grade2 and grade3 are narrowed from double to float, which keeps about seven
					// significant digits. For example, 0.123456789 comes back as roughly
					// 0.1234568.
					self.grade2_ =	(float)jsonObject.GetValue("grade2").Number;
					self.grade2Output_ = true;
				}
			
				if (jsonObject.ContainsKey("grade3")) {
					self.grade3_ =	(float)jsonObject.GetValue("grade3").Number;
					self.grade3Output_ = true;
				}
			
				if (jsonObject.ContainsKey("clearConditions")) {
					self.clearConditions_ =	jsonObject.GetValue("clearConditions").Str;
					self.clearConditionsOutput_ = true;
				}

				return self;
			}
			
			/// <summary>
			/// Writes keys in the fixed order of the blocks below, skipping any whose flag is
			/// false.
			/// </summary>
			public JSONObject ToJsonObject ()
			{
				// JSONオブジェクトの生成
				JSONObject jsonObject = new JSONObject();
				
			
				if (idOutput_) {
					jsonObject.Add("id", id_);	
				}
			
				if (nameOutput_) {
					jsonObject.Add("name", name_);	
				}
			
				if (typeOutput_) {
					jsonObject.Add("type", type_);	
				}
			
				if (lockOutput_) {
					jsonObject.Add("lock", lock_);	
				}
			
				if (positionOutput_) {
					// The flag can be set by SetPosition_(null), and this line then calls
					// ToJsonObject on the stored value, so a non-null Position is required here.
					jsonObject.Add("position", position_.ToJsonObject());
				}
			
				if (routeOutput_) {
					JSONArray jsonArray = new JSONArray();
					foreach (Position val in route_) {
						jsonArray.Add(val.ToJsonObject());
					}
					jsonObject.Add("route", jsonArray);
				}
			
				if (evaluateTypeOutput_) {
					jsonObject.Add("evaluateType", evaluateType_);	
				}
			
				if (grade2Output_) {
					jsonObject.Add("grade2", grade2_);	
				}
			
				if (grade3Output_) {
					jsonObject.Add("grade3", grade3_);	
				}
			
				if (clearConditionsOutput_) {
					jsonObject.Add("clearConditions", clearConditions_);	
				}
				
				return jsonObject;
			}

			
			public void SetId_(int value) {
				idOutput_ = true;
				id_ = value;
			}
			
			public int GetId_() {
				return id_;
			}

			public void SetName_(string value) {
				nameOutput_ = true;
				name_ = value;
			}
			
			public string GetName_() {
				return name_;
			}

			public void SetType_(int value) {
				typeOutput_ = true;
				type_ = value;
			}
			
			public int GetType_() {
				return type_;
			}

			public void SetLock_(long value) {
				lockOutput_ = true;
				lock_ = value;
			}
			
			public long GetLock_() {
				return lock_;
			}

			public void SetPosition_(Position value) {
				positionOutput_ = true;
				position_ = value;
			}
			
			public Position GetPosition_() {
				return position_;
			}

			/// <summary>
			/// Appends to route_ and never replaces it. GetRoute_ hands back the live list, whose
			/// later edits change the output.
			/// </summary>
			public void AddRoute_(Position value) {
				routeOutput_ = true;
				route_.Add(value);
			}
			
			public List<Position> GetRoute_() {
				return route_;
			}

			public void SetEvaluateType_(int value) {
				evaluateTypeOutput_ = true;
				evaluateType_ = value;
			}
			
			public int GetEvaluateType_() {
				return evaluateType_;
			}

			public void SetGrade2_(float value) {
				grade2Output_ = true;
				grade2_ = value;
			}
			
			public float GetGrade2_() {
				return grade2_;
			}

			public void SetGrade3_(float value) {
				grade3Output_ = true;
				grade3_ = value;
			}
			
			public float GetGrade3_() {
				return grade3_;
			}

			public void SetClearConditions_(string value) {
				clearConditionsOutput_ = true;
				clearConditions_ = value;
			}
			
			public string GetClearConditions_() {
				return clearConditions_;
			}

		}
		
	}
}
