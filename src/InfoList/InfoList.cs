/*
 * Holds a list response as plain objects that mirror a JSON body. Response carries a status, a
 * list of Information entries and a server time, and each Information carries an id, a category, a
 * title and start/end numbers. Parse builds an object by copying each key that is present, and
 * ToJsonObject writes back only those fields, so a parse-then-serialize round trip keeps absent
 * keys absent. Every field pairs with an Output flag that is set by parsing or by its setter and
 * is never cleared, and that flag decides inclusion on output. Response.parse_ hands each array
 * element to Information.Parse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace InfoList {
public class Response {
/// <summary>
/// One entry of the information array; its fields stay 0 or null until parsed or set.
/// </summary>
public class Information {
	private int id_;
	private bool idOutput_;
	private int categoryId_;
	private bool categoryIdOutput_;
	private string categoryName_;
	private bool categoryNameOutput_;
	private string title_;
	private bool titleOutput_;
	private long start_;
	private bool startOutput_;
	private long end_;
	private bool endOutput_;
	//----------
	private static void parse_(Information instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("id")) {
			instance.id_ = (int)jsonObject.GetValue("id").Number;
			instance.idOutput_ = true;
		}
		if (jsonObject.ContainsKey("categoryId")) {
			instance.categoryId_ = (int)jsonObject.GetValue("categoryId").Number;
			instance.categoryIdOutput_ = true;
		}
		if (jsonObject.ContainsKey("categoryName")) {
			instance.categoryName_ = jsonObject.GetValue("categoryName").Str;
			instance.categoryNameOutput_ = true;
		}
		if (jsonObject.ContainsKey("title")) {
			instance.title_ = jsonObject.GetValue("title").Str;
			instance.titleOutput_ = true;
		}
		if (jsonObject.ContainsKey("start")) {
			instance.start_ = (long)jsonObject.GetValue("start").Number;
			instance.startOutput_ = true;
		}
		if (jsonObject.ContainsKey("end")) {
			instance.end_ = (long)jsonObject.GetValue("end").Number;
			instance.endOutput_ = true;
		}
	}
	/// <summary>
	/// Both overloads create a fresh instance and pass it to parse_; this one first parses the text
	/// with the JSON library.
	/// </summary>
	public static Information Parse(string jsonText) {
		var instance = new Information();
		parse_(instance, Boomlagoon.JSON.JSONObject.Parse(jsonText));
		return instance;
	}
	public static Information Parse(Boomlagoon.JSON.JSONObject jsonObject) {
		var instance = new Information();
		parse_(instance, jsonObject);
		return instance;
	}
	/// <summary>
	/// Writes keys in a fixed order and skips any field whose flag is false; a field set to 0
	/// through its setter is still written.
	/// </summary>
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		if (idOutput_)
			jsonObject.Add("id", id_);
		if (categoryIdOutput_)
			jsonObject.Add("categoryId", categoryId_);
		if (categoryNameOutput_)
			jsonObject.Add("categoryName", categoryName_);
		if (titleOutput_)
			jsonObject.Add("title", title_);
		if (startOutput_)
			jsonObject.Add("start", start_);
		if (endOutput_)
			jsonObject.Add("end", end_);
		return jsonObject;
	}
	/// <summary>
	/// Each setter raises the flag before storing, so the value appears in ToJsonObject even when
	/// it equals the default.
	/// </summary>
	public void SetId_(int value) {
		idOutput_ = true;
		id_ = value;
	}
	public int GetId_() {
		return id_;
	}
	public void SetCategoryId_(int value) {
		categoryIdOutput_ = true;
		categoryId_ = value;
	}
	public int GetCategoryId_() {
		return categoryId_;
	}
	public void SetCategoryName_(string value) {
		categoryNameOutput_ = true;
		categoryName_ = value;
	}
	public string GetCategoryName_() {
		return categoryName_;
	}
	public void SetTitle_(string value) {
		titleOutput_ = true;
		title_ = value;
	}
	public string GetTitle_() {
		return title_;
	}
	public void SetStart_(long value) {
		startOutput_ = true;
		start_ = value;
	}
	public long GetStart_() {
		return start_;
	}
	public void SetEnd_(long value) {
		endOutput_ = true;
		end_ = value;
	}
	public long GetEnd_() {
		return end_;
	}
	/// <summary>
	/// Same int type as categoryId_, so it can be compared directly with GetCategoryId_().
	/// </summary>
	public const int CATETORY_EVENT = 8;
}
//----------
	private APICommon.Status status_;
	private bool statusOutput_;
	/// <summary>
	/// True once the information key was read as an array or AddInformation_ was called; an empty
	/// array still sets it.
	/// </summary>
	private bool informationOutput_;
	private List<Information> information_ = new List<Information>();
	private long serverTime_;
	private bool serverTimeOutput_;
	//----------
	private static void parse_(Response instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("status")) {
			instance.status_ =
				APICommon.Status.Parse(jsonObject.GetObject("status"));
			instance.statusOutput_ = true;
		}
		// If the key is present but its array comes back null, the flag stays false and the key is
		// dropped on output. Elements are appended to the existing list, not swapped in.
		if (jsonObject.ContainsKey("information")) {
			var informationArray = jsonObject.GetArray("information");
			if (informationArray != null) {
				for (int i = 0; i < informationArray.Length; ++i) {
					var element = informationArray[i];
					instance.information_.Add(Information.Parse(element.Obj));
				}
				instance.informationOutput_ = true;
			}
		}
		if (jsonObject.ContainsKey("serverTime")) {
			instance.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
			instance.serverTimeOutput_ = true;
		}
	}
	public static Response Parse(string jsonText) {
		var instance = new Response();
		parse_(instance, Boomlagoon.JSON.JSONObject.Parse(jsonText));
		return instance;
	}
	public static Response Parse(Boomlagoon.JSON.JSONObject jsonObject) {
		var instance = new Response();
		parse_(instance, jsonObject);
		return instance;
	}
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		// Calls status_.ToJsonObject(), so a true flag presumes status_ holds an object.
		if (statusOutput_)
			jsonObject.Add("status", status_.ToJsonObject());
		// Rebuilds the array from the current list each call, so entries added later through
		// GetInformation_() are included once the flag is on.
		if (informationOutput_) {
			var informationArray = new Boomlagoon.JSON.JSONArray();
			foreach (var element in information_)
				informationArray.Add(element.ToJsonObject());
			jsonObject.Add("information", informationArray);
		}
		if (serverTimeOutput_)
			jsonObject.Add("serverTime", serverTime_);
		return jsonObject;
	}
	public void SetStatus_(APICommon.Status value) {
		statusOutput_ = true;
		status_ = value;
	}
	public APICommon.Status GetStatus_() {
		return status_;
	}
	public void AddInformation_(Information value) {
		informationOutput_ = true;
		information_.Add(value);
	}
	/// <summary>
	/// Returns the live list, not a copy. Adding to it does not raise informationOutput_, so with
	/// no parsed array and no AddInformation_ call those entries are not serialized.
	/// </summary>
	public List<Information> GetInformation_() {
		return information_;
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
