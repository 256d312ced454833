/*
 * Defines the request and response bodies for buying an item: the request names an item id and a
 * request token, and the response returns a status, the resulting item as an APICommon.Item and a
 * server time. parse_ copies each key that is present and raises its Output flag, the setters
 * raise the same flags, and ToJsonObject writes only flagged keys in a fixed order. Nested objects
 * are read and written by their own types' Parse and ToJsonObject.
 */
using UnityEngine;

namespace ItemBuy {
public class Request {
	private int itemId_;
	private bool itemIdOutput_;
	private string requestToken_;
	private bool requestTokenOutput_;
	//----------
	private static void parse_(Request instance, Boomlagoon.JSON.JSONObject jsonObject) {
		// itemId is truncated from the JSON double to int.
		if (jsonObject.ContainsKey("itemId")) {
			instance.itemId_ = (int)jsonObject.GetValue("itemId").Number;
			instance.itemIdOutput_ = true;
		}
		if (jsonObject.ContainsKey("requestToken")) {
			instance.requestToken_ = jsonObject.GetValue("requestToken").Str;
			instance.requestTokenOutput_ = true;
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
	/// Keys are written only when set, so a request built with SetItemId_ alone sends no
	/// requestToken key at all.
	/// </summary>
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		if (itemIdOutput_)
			jsonObject.Add("itemId", itemId_);
		if (requestTokenOutput_)
			jsonObject.Add("requestToken", requestToken_);
		return jsonObject;
	}
	public void SetItemId_(int value) {
		itemIdOutput_ = true;
		itemId_ = value;
	}
	public int GetItemId_() {
		return itemId_;
	}
	public void SetRequestToken_(string value) {
		requestTokenOutput_ = true;
		requestToken_ = value;
	}
	public string GetRequestToken_() {
		return requestToken_;
	}
}
//==========
public class Response {
	private APICommon.Status status_;
	private bool statusOutput_;
	private APICommon.Item item_;
	private bool itemOutput_;
	private long serverTime_;
	private bool serverTimeOutput_;
	//----------
	private static void parse_(Response instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("status")) {
			instance.status_ =
				APICommon.Status.Parse(jsonObject.GetObject("status"));
			instance.statusOutput_ = true;
		}
		// The nested object is handed to APICommon.Item.Parse, and itemOutput_ is set whenever the
		// key is present.
		if (jsonObject.ContainsKey("item")) {
			instance.item_ =
				APICommon.Item.Parse(jsonObject.GetObject("item"));
			instance.itemOutput_ = true;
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
		if (statusOutput_)
			jsonObject.Add("status", status_.ToJsonObject());
		// Calls item_.ToJsonObject(), so a true itemOutput_ presumes item_ holds an object.
		if (itemOutput_)
			jsonObject.Add("item", item_.ToJsonObject());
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
	public void SetItem_(APICommon.Item value) {
		itemOutput_ = true;
		item_ = value;
	}
	public APICommon.Item GetItem_() {
		return item_;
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
