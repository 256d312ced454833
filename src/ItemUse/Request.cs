/*
 * Defines the request body for using an item: an item id and a request token, each copied from
 * JSON when present and written back only when it was parsed or set.
 */
using UnityEngine;

namespace ItemUse {
public class Request {
	private int itemId_;
	private bool itemIdOutput_;
	private string requestToken_;
	private bool requestTokenOutput_;
	//----------
	private static void parse_(Request instance, Boomlagoon.JSON.JSONObject jsonObject) {
		// itemId is cast from the JSON double, so 7.8 becomes 7.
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
	/// An instance with neither setter called and nothing parsed serializes to an empty object.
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
}
