/*
 * Defines the request and response for fetching an item list: the request carries a serial number,
 * and the response returns a status, a serialNo, an array of Item entries and a server time.
 * Response.parse_ walks the item array and builds each entry through Item.Parse, and ToJsonObject
 * rebuilds the array from the current list. Every field has an Output flag raised by parsing or by
 * its setter, and only flagged fields are written, so keys missing from the input stay missing on
 * output.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ItemMaster {
public class Request {
	/// <summary>
	/// Defaults to 0; while serialNoOutput_ is false it is not sent, so an unset serial and a
	/// serial of 0 produce different JSON.
	/// </summary>
	private int serialNo_;
	private bool serialNoOutput_;
	//----------
	private static void parse_(Request instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("serialNo")) {
			instance.serialNo_ = (int)jsonObject.GetValue("serialNo").Number;
			instance.serialNoOutput_ = true;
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
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		if (serialNoOutput_)
			jsonObject.Add("serialNo", serialNo_);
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
//==========
public class Response {
/// <summary>
/// One entry of the item array; every numeric field is an int, and name and desc are strings.
/// </summary>
public class Item {
	private int id_;
	private bool idOutput_;
	private string name_;
	private bool nameOutput_;
	private string desc_;
	private bool descOutput_;
	private int gold_;
	private bool goldOutput_;
	private int count_;
	private bool countOutput_;
	private int disp_;
	private bool dispOutput_;
	//----------
	private static void parse_(Item instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("id")) {
			instance.id_ = (int)jsonObject.GetValue("id").Number;
			instance.idOutput_ = true;
		}
		if (jsonObject.ContainsKey("name")) {
			instance.name_ = jsonObject.GetValue("name").Str;
			instance.nameOutput_ = true;
		}
		if (jsonObject.ContainsKey("desc")) {
			instance.desc_ = jsonObject.GetValue("desc").Str;
			instance.descOutput_ = true;
		}
		if (jsonObject.ContainsKey("gold")) {
			instance.gold_ = (int)jsonObject.GetValue("gold").Number;
			instance.goldOutput_ = true;
		}
		if (jsonObject.ContainsKey("count")) {
			instance.count_ = (int)jsonObject.GetValue("count").Number;
			instance.countOutput_ = true;
		}
		if (jsonObject.ContainsKey("disp")) {
			instance.disp_ = (int)jsonObject.GetValue("disp").Number;
			instance.dispOutput_ = true;
		}
	}
	public static Item Parse(string jsonText) {
		var instance = new Item();
		parse_(instance, Boomlagoon.JSON.JSONObject.Parse(jsonText));
		return instance;
	}
	public static Item Parse(Boomlagoon.JSON.JSONObject jsonObject) {
		var instance = new Item();
		parse_(instance, jsonObject);
		return instance;
	}
	/// <summary>
	/// Writes keys in the order id, name, desc, gold, count, disp, skipping any whose flag is
	/// false.
	/// </summary>
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		if (idOutput_)
			jsonObject.Add("id", id_);
		if (nameOutput_)
			jsonObject.Add("name", name_);
		if (descOutput_)
			jsonObject.Add("desc", desc_);
		if (goldOutput_)
			jsonObject.Add("gold", gold_);
		if (countOutput_)
			jsonObject.Add("count", count_);
		if (dispOutput_)
			jsonObject.Add("disp", disp_);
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
	public void SetDesc_(string value) {
		descOutput_ = true;
		desc_ = value;
	}
	public string GetDesc_() {
		return desc_;
	}
	public void SetGold_(int value) {
		goldOutput_ = true;
		gold_ = value;
	}
	public int GetGold_() {
		return gold_;
	}
	public void SetCount_(int value) {
		countOutput_ = true;
		count_ = value;
	}
	public int GetCount_() {
		return count_;
	}
	public void SetDisp_(int value) {
		dispOutput_ = true;
		disp_ = value;
	}
	public int GetDisp_() {
		return disp_;
	}
}
//----------
	private APICommon.Status status_;
	private bool statusOutput_;
	private int serialNo_;
	private bool serialNoOutput_;
	/// <summary>
	/// Starts empty and parsing appends to it, so an instance from Parse holds exactly the array's
	/// elements, in their order.
	/// </summary>
	private List<Item> item_ = new List<Item>();
	private bool itemOutput_;
	/// <summary>
	/// Held as an int here, where the other responses use long, so the setter and getter take int
	/// too.
	/// </summary>
	private int serverTime_;
	private bool serverTimeOutput_;
	//----------
	private static void parse_(Response instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("status")) {
			instance.status_ =
				APICommon.Status.Parse(jsonObject.GetObject("status"));
			instance.statusOutput_ = true;
		}
		if (jsonObject.ContainsKey("serialNo")) {
			instance.serialNo_ = (int)jsonObject.GetValue("serialNo").Number;
			instance.serialNoOutput_ = true;
		}
		// A null array leaves itemOutput_ false and drops the key on output; an empty array sets
		// it and is written back as an empty array.
		if (jsonObject.ContainsKey("item")) {
			var itemArray = jsonObject.GetArray("item");
			if (itemArray != null) {
				for (int i = 0; i < itemArray.Length; ++i) {
					var element = itemArray[i];
					instance.item_.Add(Item.Parse(element.Obj));
				}
				instance.itemOutput_ = true;
			}
		}
		if (jsonObject.ContainsKey("serverTime")) {
			// The double is cast to int, so any fraction of the time is dropped.
			instance.serverTime_ = (int)jsonObject.GetValue("serverTime").Number;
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
		if (serialNoOutput_)
			jsonObject.Add("serialNo", serialNo_);
		// The array is rebuilt on each call from item_, so Item objects changed after parsing are
		// written with their current flagged fields.
		if (itemOutput_) {
			var itemArray = new Boomlagoon.JSON.JSONArray();
			foreach (var element in item_)
				itemArray.Add(element.ToJsonObject());
			jsonObject.Add("item", itemArray);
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
	public void SetSerialNo_(int value) {
		serialNoOutput_ = true;
		serialNo_ = value;
	}
	public int GetSerialNo_() {
		return serialNo_;
	}
	public void AddItem_(Item value) {
		itemOutput_ = true;
		item_.Add(value);
	}
	/// <summary>
	/// Returns the live list; adding to it does not set itemOutput_, which only parsing or AddItem_
	/// raise.
	/// </summary>
	public List<Item> GetItem_() {
		return item_;
	}
	public void SetServerTime_(int value) {
		serverTimeOutput_ = true;
		serverTime_ = value;
	}
	public int GetServerTime_() {
		return serverTime_;
	}
}
}
