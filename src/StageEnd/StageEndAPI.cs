/*
 * Maps the stage-end request and its reply to and from Boomlagoon JSON objects. Request and
 * Response hold one value and one bool flag per key. Parse sets a flag only when its key is
 * present, and the setters and Add methods set it when they are called. ToJsonObject writes only
 * flagged keys, so an absent key stays absent on a round trip while an explicit zero is kept.
 * Request also owns four nested item types whose lists become JSON arrays, each element handled by
 * the item's own Parse and ToJsonObject. Once a flag is set, nothing in these classes clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Ionic.Zlib;
using APICommon;

/// <summary>
/// ステージ終了APIの処理を行います
/// </summary>
namespace StageEnd {
	/// <summary>
	/// Request body for ending a stage. ToJsonObject writes keys in the fixed order of its blocks,
	/// not in the order the setters were called.
	/// </summary>
	public class Request {
		/// <summary>
		/// Each xxxOutput_ flag records whether its value was supplied. The paired field alone
		/// cannot tell an unset key from one set to 0 or null, and only the flag decides whether
		/// ToJsonObject emits the key.
		/// </summary>
		private bool sessionOutput_;
		private string session_;
		
		private bool scoreOutput_;
		private int score_;
		
		private bool gradeOutput_;
		private int grade_;
		
		private bool comboOutput_;
		private int combo_;
		
		private bool maxComboOutput_;
		private int maxCombo_;
		
		private bool skillOutput_;
		/// <summary>
		/// List fields start empty rather than null, so the getters and ToJsonObject can iterate
		/// them without a null check.
		/// </summary>
		private List<Skill> skill_ = new List<Skill>();
		
		private bool continueOutput_;
		private int continue_;
		
		private bool enemyOutput_;
		private List<Enemy> enemy_ = new List<Enemy>();
		
		private bool makeOutput_;
		private List<Make> make_ = new List<Make>();
		
		private bool burstOutput_;
		private List<Burst> burst_ = new List<Burst>();
		
		private bool breakOutput_;
		private int break_;
		
		private bool attackOutput_;
		private int attack_;
		
		private bool annihilateOutput_;
		private int annihilate_;
		
		private bool timeOutput_;
		private int time_;
		
		private bool turnOutput_;
		private int turn_;
			
		public Request() {
		}
		
		public static Request Parse (string jsonText)
		{
			// Parses the text first, then fills the fields through the JSONObject overload below.
			return Parse(JSONObject.Parse(jsonText));
		}
		
		public static Request Parse (JSONObject jsonObject)
		{
			// A fresh Request is built on each call. Keys missing from jsonObject leave their
			// field at its default and their flag false.
			Request self = new Request();
			
			if (jsonObject.ContainsKey("session")) {
				self.session_ =	jsonObject.GetValue("session").Str;
				self.sessionOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("score")) {
				// JSON numbers arrive as double, and the int cast drops any fraction. For example,
				// 12.9 becomes 12 and -2.5 becomes -2. The same applies to every int key below.
				self.score_ =	(int)jsonObject.GetValue("score").Number;
				self.scoreOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("grade")) {
				self.grade_ =	(int)jsonObject.GetValue("grade").Number;
				self.gradeOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("combo")) {
				self.combo_ =	(int)jsonObject.GetValue("combo").Number;
				self.comboOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("maxCombo")) {
				self.maxCombo_ =	(int)jsonObject.GetValue("maxCombo").Number;
				self.maxComboOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("skill") ) {
				JSONArray jsonArray = jsonObject.GetArray("skill");
				// The flag is set only when GetArray yields an array. An empty array still sets it
				// and is written back as [] by ToJsonObject, while a null result leaves the key
				// out of the output.
				if (jsonArray != null) {
					for (int i = 0; i < jsonArray.Length; i++)
{
						JSONValue val = jsonArray[i];
						// Each element is passed to Skill.Parse through its Obj form, so the array
						// is read as a list of JSON objects.
						self.skill_.Add(Skill.Parse(val.Obj));
					}				
					self.skillOutput_ = true;
				}
			}
		
			if (jsonObject.ContainsKey("continue")) {
				self.continue_ =	(int)jsonObject.GetValue("continue").Number;
				self.continueOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("enemy") ) {
				JSONArray jsonArray = jsonObject.GetArray("enemy");
				if (jsonArray != null) {
					for (int i = 0; i < jsonArray.Length; i++) {
						JSONValue val = jsonArray[i];
						self.enemy_.Add(Enemy.Parse(val.Obj));
					}				
					self.enemyOutput_ = true;
				}
			}
		
			if (jsonObject.ContainsKey("make") ) {
				JSONArray jsonArray = jsonObject.GetArray("make");
				if (jsonArray != null) {
					for (int i = 0; i < jsonArray.Length; i++) {
						JSONValue val = jsonArray[i];
						self.make_.Add(Make.Parse(val.Obj));
					}				
					self.makeOutput_ = true;
				}
			}
		
			if (jsonObject.ContainsKey("burst") ) {
				JSONArray jsonArray = jsonObject.GetArray("burst");
				if (jsonArray != null) {
					for (int i = 0; i < jsonArray.Length; i++) {
						JSONValue val = jsonArray[i];
						self.burst_.Add(Burst.Parse(val.Obj));
					}				
					self.burstOutput_ = true;
				}
			}
		
			if (jsonObject.ContainsKey("break")) {
				self.break_ =	(int)jsonObject.GetValue("break").Number;
				self.breakOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("attack")) {
				self.attack_ =	(int)jsonObject.GetValue("attack").Number;
				self.attackOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("annihilate")) {
				self.annihilate_ =	(int)jsonObject.GetValue("annihilate").Number;
				self.annihilateOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("time")) {
				self.time_ =	(int)jsonObject.GetValue("time").Number;
				self.timeOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("turn")) {
				self.turn_ =	(int)jsonObject.GetValue("turn").Number;
				self.turnOutput_ = true;
			}

			return self;
		}
		
		/// <summary>
		/// Builds a new JSONObject on every call. Changes made to this Request afterwards appear
		/// only in the result of a later call.
		/// </summary>
		public JSONObject ToJsonObject ()
		{
			// JSONオブジェクトの生成
			JSONObject jsonObject = new JSONObject();
			
		
			if (sessionOutput_) {
				jsonObject.Add("session", session_);	
			}
		
			if (scoreOutput_) {
				jsonObject.Add("score", score_);	
			}
		
			if (gradeOutput_) {
				jsonObject.Add("grade", grade_);	
			}
		
			if (comboOutput_) {
				jsonObject.Add("combo", combo_);	
			}
		
			if (maxComboOutput_) {
				jsonObject.Add("maxCombo", maxCombo_);	
			}
		
			// The array is rebuilt from skill_ at write time. Items added through the list
			// returned by GetSkill_ are therefore included, but only if skillOutput_ was already
			// set by Parse or AddSkill_.
			if (skillOutput_) {
				JSONArray jsonArray = new JSONArray();
				foreach (Skill val in skill_) {
					jsonArray.Add(val.ToJsonObject());
				}
				jsonObject.Add("skill", jsonArray);
			}
		
			if (continueOutput_) {
				jsonObject.Add("continue", continue_);	
			}
		
			if (enemyOutput_) {
				JSONArray jsonArray = new JSONArray();
				foreach (Enemy val in enemy_) {
					jsonArray.Add(val.ToJsonObject());
				}
				jsonObject.Add("enemy", jsonArray);
			}
		
			if (makeOutput_) {
				JSONArray jsonArray = new JSONArray();
				foreach (Make val in make_) {
					jsonArray.Add(val.ToJsonObject());
				}
				jsonObject.Add("make", jsonArray);
			}
		
			if (burstOutput_) {
				JSONArray jsonArray = new JSONArray();
				foreach (Burst val in burst_) {
					jsonArray.Add(val.ToJsonObject());
				}
				jsonObject.Add("burst", jsonArray);
			}
		
			if (breakOutput_) {
				jsonObject.Add("break", break_);	
			}
		
			if (attackOutput_) {
				jsonObject.Add("attack", attack_);	
			}
		
			if (annihilateOutput_) {
				jsonObject.Add("annihilate", annihilate_);	
			}
		
			if (timeOutput_) {
				jsonObject.Add("time", time_);	
			}
		
			if (turnOutput_) {
				jsonObject.Add("turn", turn_);	
			}
			
			return jsonObject;
		}

		
		/// <summary>
		/// Each setter marks its key for output even when the value is 0 or null. No method clears
		/// a flag, so a key can only be dropped by building a new Request.
		/// </summary>
		public void SetSession_(string value) {
			sessionOutput_ = true;
			session_ = value;
		}
		
		public string GetSession_() {
			return session_;
		}

		public void SetScore_(int value) {
			scoreOutput_ = true;
			score_ = value;
		}
		
		public int GetScore_() {
			return score_;
		}

		public void SetGrade_(int value) {
			gradeOutput_ = true;
			grade_ = value;
		}
		
		public int GetGrade_() {
			return grade_;
		}

		public void SetCombo_(int value) {
			comboOutput_ = true;
			combo_ = value;
		}
		
		public int GetCombo_() {
			return combo_;
		}

		public void SetMaxCombo_(int value) {
			maxComboOutput_ = true;
			maxCombo_ = value;
		}
		
		public int GetMaxCombo_() {
			return maxCombo_;
		}

		/// <summary>
		/// Appends rather than replaces. Calling it twice with the same Skill writes that element
		/// twice in the skill array.
		/// </summary>
		public void AddSkill_(Skill value) {
			skillOutput_ = true;
			skill_.Add(value);
		}
		
		/// <summary>
		/// Returns the live list, not a copy. Edits to it change later ToJsonObject output, but
		/// they do not set skillOutput_.
		/// </summary>
		public List<Skill> GetSkill_() {
			return skill_;
		}

		public void SetContinue_(int value) {
			continueOutput_ = true;
			continue_ = value;
		}
		
		public int GetContinue_() {
			return continue_;
		}

		public void AddEnemy_(Enemy value) {
			enemyOutput_ = true;
			enemy_.Add(value);
		}
		
		public List<Enemy> GetEnemy_() {
			return enemy_;
		}

		public void AddMake_(Make value) {
			makeOutput_ = true;
			make_.Add(value);
		}
		
		public List<Make> GetMake_() {
			return make_;
		}

		public void AddBurst_(Burst value) {
			burstOutput_ = true;
			burst_.Add(value);
		}
		
		public List<Burst> GetBurst_() {
			return burst_;
		}

		public void SetBreak_(int value) {
			breakOutput_ = true;
			break_ = value;
		}
		
		public int GetBreak_() {
			return break_;
		}

		public void SetAttack_(int value) {
			attackOutput_ = true;
			attack_ = value;
		}
		
		public int GetAttack_() {
			return attack_;
		}

		public void SetAnnihilate_(int value) {
			annihilateOutput_ = true;
			annihilate_ = value;
		}
		
		public int GetAnnihilate_() {
			return annihilate_;
		}

		public void SetTime_(int value) {
			timeOutput_ = true;
			time_ = value;
		}
		
		public int GetTime_() {
			return time_;
		}

		public void SetTurn_(int value) {
			turnOutput_ = true;
			turn_ = value;
		}
		
		public int GetTurn_() {
			return turn_;
		}


		/// <summary>
		/// Element of the skill array with optional id and count keys, using the same flag rule as
		/// Request. Enemy, Make and Burst below follow the same pattern with their own key names.
		/// </summary>
		public class Skill {
			private bool idOutput_;
			private int id_;
			
			private bool countOutput_;
			private int count_;
			
			public Skill() {
			}
			
			public static Skill Parse (string jsonText)
			{
				return Parse(JSONObject.Parse(jsonText));
			}
			
			/// <summary>
			/// An element that has neither key parses to a Skill whose ToJsonObject yields an empty
			/// object {}.
			/// </summary>
			public static Skill Parse (JSONObject jsonObject)
			{
				Skill self = new Skill();
				
				if (jsonObject.ContainsKey("id")) {
					self.id_ =	(int)jsonObject.GetValue("id").Number;
					self.idOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("count")) {
					self.count_ =	(int)jsonObject.GetValue("count").Number;
					self.countOutput_ = true;
				}

				return self;
			}
			
			public JSONObject ToJsonObject ()
			{
				// JSONオブジェクトの生成
				JSONObject jsonObject = new JSONObject();
				
			
				if (idOutput_) {
					jsonObject.Add("id", id_);	
				}
			
				if (countOutput_) {
					jsonObject.Add("count", count_);	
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

			public void SetCount_(int value) {
				countOutput_ = true;
				count_ = value;
			}
			
			public int GetCount_() {
				return count_;
			}

		}
		

		/// <summary>
		/// Element of the enemy array with optional type and count. Each key is written only if
		/// Parse found it or its setter was called.
		/// </summary>
		public class Enemy {
			private bool typeOutput_;
			private int type_;
			
			private bool countOutput_;
			private int count_;
			
			public Enemy() {
			}
			
			public static Enemy Parse (string jsonText)
			{
				return Parse(JSONObject.Parse(jsonText));
			}
			
			public static Enemy Parse (JSONObject jsonObject)
			{
				Enemy self = new Enemy();
				
				if (jsonObject.ContainsKey("type")) {
					self.type_ =	(int)jsonObject.GetValue("type").Number;
					self.typeOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("count")) {
					self.count_ =	(int)jsonObject.GetValue("count").Number;
					self.countOutput_ = true;
				}

				return self;
			}
			
			public JSONObject ToJsonObject ()
			{
				// JSONオブジェクトの生成
				JSONObject jsonObject = new JSONObject();
				
			
				if (typeOutput_) {
					jsonObject.Add("type", type_);	
				}
			
				if (countOutput_) {
					jsonObject.Add("count", count_);	
				}
				
				return jsonObject;
			}

			
			public void SetType_(int value) {
				typeOutput_ = true;
				type_ = value;
			}
			
			public int GetType_() {
				return type_;
			}

			public void SetCount_(int value) {
				countOutput_ = true;
				count_ = value;
			}
			
			public int GetCount_() {
				return count_;
			}

		}
		

		/// <summary>
		/// Make and Burst carry the same keys, size and count. Only the Request list each sits in,
		/// make or burst, tells them apart in the output.
		/// </summary>
		public class Make {
			private bool sizeOutput_;
			private int size_;
			
			private bool countOutput_;
			private int count_;
			
			public Make() {
			}
			
			public static Make Parse (string jsonText)
			{
				return Parse(JSONObject.Parse(jsonText));
			}
			
			public static Make Parse (JSONObject jsonObject)
			{
				Make self = new Make();
				
				if (jsonObject.ContainsKey("size")) {
					self.size_ =	(int)jsonObject.GetValue("size").Number;
					self.sizeOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("count")) {
					self.count_ =	(int)jsonObject.GetValue("count").Number;
					self.countOutput_ = true;
				}

				return self;
			}
			
			public JSONObject ToJsonObject ()
			{
				// JSONオブジェクトの生成
				JSONObject jsonObject = new JSONObject();
				
			
				if (sizeOutput_) {
					jsonObject.Add("size", size_);	
				}
			
				if (countOutput_) {
					jsonObject.Add("count", count_);	
				}
				
				return jsonObject;
			}

			
			public void SetSize_(int value) {
				sizeOutput_ = true;
				size_ = value;
			}
			
			public int GetSize_() {
				return size_;
			}

			public void SetCount_(int value) {
				countOutput_ = true;
				count_ = value;
			}
			
			public int GetCount_() {
				return count_;
			}

		}
		

		public class Burst {
			private bool sizeOutput_;
			private int size_;
			
			private bool countOutput_;
			private int count_;
			
			public Burst() {
			}
			
			public static Burst Parse (string jsonText)
			{
				return Parse(JSONObject.Parse(jsonText));
			}
			
			public static Burst Parse (JSONObject jsonObject)
			{
				Burst self = new Burst();
				
				if (jsonObject.ContainsKey("size")) {
					self.size_ =	(int)jsonObject.GetValue("size").Number;
					self.sizeOutput_ = true;
				}
			
				if (jsonObject.ContainsKey("count")) {
					self.count_ =	(int)jsonObject.GetValue("count").Number;
					self.countOutput_ = true;
				}

				return self;
			}
			
			public JSONObject ToJsonObject ()
			{
				// JSONオブジェクトの生成
				JSONObject jsonObject = new JSONObject();
				
			
				if (sizeOutput_) {
					jsonObject.Add("size", size_);	
				}
			
				if (countOutput_) {
					jsonObject.Add("count", count_);	
				}
				
				return jsonObject;
			}

			
			public void SetSize_(int value) {
				sizeOutput_ = true;
				size_ = value;
			}
			
			public int GetSize_() {
				return size_;
			}

			public void SetCount_(int value) {
				countOutput_ = true;
				count_ = value;
			}
			
			public int GetCount_() {
				return count_;
			}

		}


	}
	

	/// <summary>
	/// Reply to the stage-end call, holding a status object, a life object and a server time, each
	/// with its own presence flag.
	/// </summary>
	public class Response {
		private bool statusOutput_;
		private Status status_;
		
		private bool lifeOutput_;
		private Life life_;
		
		private bool serverTimeOutput_;
		private long serverTime_;
			
		public Response() {
		}
		
		public static Response Parse (string jsonText)
		{
			return Parse(JSONObject.Parse(jsonText));
		}
		
		public static Response Parse (JSONObject jsonObject)
		{
			Response self = new Response();
			
			if (jsonObject.ContainsKey("status")) {
				// Status and Life decode their own nested objects. This class only records that
				// the key was present and keeps whatever the nested Parse returns.
				self.status_ =	Status.Parse(jsonObject.GetObject("status"));
				self.statusOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("life")) {
				self.life_ =	Life.Parse(jsonObject.GetObject("life"));
				self.lifeOutput_ = true;
			}
		
			if (jsonObject.ContainsKey("serverTime")) {
				// serverTime is read through a long cast, so values beyond int range are kept. A
				// double holds whole numbers exactly only up to 2^53, which bounds how large a
				// time survives unchanged.
				self.serverTime_ =	(long)jsonObject.GetValue("serverTime").Number;
				self.serverTimeOutput_ = true;
			}

			return self;
		}
		
		public JSONObject ToJsonObject ()
		{
			// JSONオブジェクトの生成
			JSONObject jsonObject = new JSONObject();
			
		
			// The flag is set even when SetStatus_ or SetLife_ received null, and these lines then
			// call ToJsonObject on the stored value. Those setters therefore need a non-null
			// argument before serialization.
			if (statusOutput_) {
				jsonObject.Add("status", status_.ToJsonObject());
			}
		
			if (lifeOutput_) {
				jsonObject.Add("life", life_.ToJsonObject());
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

		public void SetLife_(Life value) {
			lifeOutput_ = true;
			life_ = value;
		}
		
		public Life GetLife_() {
			return life_;
		}

		public void SetServerTime_(long value) {
			serverTimeOutput_ = true;
			serverTime_ = value;
		}
		
		public long GetServerTime_() {
			return serverTime_;
		}


	}
}
