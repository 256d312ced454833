/*
 * Pairs a request that names one information entry by id with the response that returns it. The
 * Request carries only the id; the Response carries a status, a single Information object rather
 * than a list, and a server time. Each class follows the same scheme: parse_ copies every key that
 * is present into a field and raises a matching Output flag, the setters raise the same flag, and
 * ToJsonObject writes only flagged fields in a fixed order. Flags are never cleared, so a field
 * that was parsed or set once is always written back.
 */
using UnityEngine;

namespace InfoRead {
public class Request {
	/// <summary>
	/// Defaults to 0 until parsed or set; while its flag is false it is left out of the JSON, so an
	/// id of 0 and a missing id stay distinct.
	/// </summary>
	private int id_;
	private bool idOutput_;
	//----------
	private static void parse_(Request instance, Boomlagoon.JSON.JSONObject jsonObject) {
		// The id arrives as a double and the cast truncates it, so 5.9 becomes 5.
		if (jsonObject.ContainsKey("id")) {
			instance.id_ = (int)jsonObject.GetValue("id").Number;
			instance.idOutput_ = true;
		}
	}
	public static Request Parse(string jsonText) {
		var instance = new Request();
		parse_(instance, Boomlagoon.JSON.JSONObject.Parse(jsonText));
		return instance;
	}
	public static Request Parse(Boomlagoon.JSON.JSONObject jsonObject) {
		var instance = new Request();
		parse_(instance, jsonObject);
		return instance;
	}
	/// <summary>
	/// Returns an empty object when SetId_ was never called and no id was parsed.
	/// </summary>
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		if (idOutput_)
			jsonObject.Add("id", id_);
		return jsonObject;
	}
	public void SetId_(int value) {
		idOutput_ = true;
		id_ = value;
	}
	public int GetId_() {
		return id_;
	}
}
//==========
public class Response {
/// <summary>
/// Compared with the list entry type, this one also has a body string, and its categoryId is a
/// string.
/// </summary>
public class Information {
	private int id_;
	private bool idOutput_;
	private string categoryId_;
	private bool categoryIdOutput_;
	private string categoryName_;
	private bool categoryNameOutput_;
	private string title_;
	private bool titleOutput_;
	private string body_;
	private bool bodyOutput_;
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
		// Read through Str rather than Number, so the value is taken as JSON text; the setter and
		// getter take string to match.
		if (jsonObject.ContainsKey("categoryId")) {
			instance.categoryId_ = jsonObject.GetValue("categoryId").Str;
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
		// A missing body key leaves body_ null and bodyOutput_ false, so the key is not written
		// back.
		if (jsonObject.ContainsKey("body")) {
			instance.body_ = jsonObject.GetValue("body").Str;
			instance.bodyOutput_ = true;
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
	/// Adds keys in declaration order and skips any field whose flag is false.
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
		if (bodyOutput_)
			jsonObject.Add("body", body_);
		if (startOutput_)
			jsonObject.Add("start", start_);
		if (endOutput_)
			jsonObject.Add("end", end_);
		return jsonObject;
	}
	public void SetId_(int value) {
		idOutput_ = true;
		id_ = value;
	}
	public int GetId_() {
		return id_;
	}
	public void SetCategoryId_(string value) {
		categoryIdOutput_ = true;
		categoryId_ = value;
	}
	public string GetCategoryId_() {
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
	public void SetBody_(string value) {
		bodyOutput_ = true;
		body_ = value;
	}
	public string GetBody_() {
		return body_;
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
}
//----------
	private APICommon.Status status_;
	private bool statusOutput_;
	/// <summary>
	/// Holds one nested object; null until the information key is parsed or SetInformation_ is
	/// called.
	/// </summary>
	private Information information_;
	private bool informationOutput_;
	private long serverTime_;
	private bool serverTimeOutput_;
	//----------
	private static void parse_(Response instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("status")) {
			instance.status_ =
				APICommon.Status.Parse(jsonObject.GetObject("status"));
			instance.statusOutput_ = true;
		}
		// The nested object goes through Information.Parse, so its fields get their own flags,
		// separate from informationOutput_.
		if (jsonObject.ContainsKey("information")) {
			instance.information_ =
				Information.Parse(jsonObject.GetObject("information"));
			instance.informationOutput_ = true;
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
		// Both nested writes call ToJsonObject on the stored object, so each flag presumes its
		// object is set.
		if (statusOutput_)
			jsonObject.Add("status", status_.ToJsonObject());
		if (informationOutput_)
			jsonObject.Add("information", information_.ToJsonObject());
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
	/// <summary>
	/// Replaces any earlier entry rather than appending, as opposed to the list response's
	/// AddInformation_.
	/// </summary>
	public void SetInformation_(Information value) {
		informationOutput_ = true;
		information_ = value;
	}
	public Information GetInformation_() {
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
