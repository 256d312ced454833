/*
 * Holds a list of integer ids under the key idList and converts it to and from JSON, writing the
 * key back only when it was parsed or added to.
 */
using UnityEngine;
using System.Collections.Generic;

namespace InfoSave {
public class Read {
	private List<int> idList_ = new List<int>();
	private bool idListOutput_;
	//----------
	private static void parse_(Read instance, Boomlagoon.JSON.JSONObject jsonObject) {
		// Each element is read as a number and truncated to int. A null array leaves the flag
		// false, while an empty array still sets it and is written back as [].
		if (jsonObject.ContainsKey("idList")) {
			var idListArray = jsonObject.GetArray("idList");
			if (idListArray != null) {
				for (int i = 0; i < idListArray.Length; ++i) {
					var element = idListArray[i];
					instance.idList_.Add((int)element.Number);
				}
				instance.idListOutput_ = true;
			}
		}
	}
	public static Read Parse(string jsonText) {
		var instance = new Read();
		parse_(instance, Boomlagoon.JSON.JSONObject.Parse(jsonText));
		return instance;
	}
	public static Read Parse(Boomlagoon.JSON.JSONObject jsonObject) {
		var instance = new Read();
		parse_(instance, jsonObject);
		return instance;
	}
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		if (idListOutput_) {
			var idListArray = new Boomlagoon.JSON.JSONArray();
			foreach (var element in idList_)
				idListArray.Add(element);
			jsonObject.Add("idList", idListArray);
		}
		return jsonObject;
	}
	public void AddIdList_(int value) {
		idListOutput_ = true;
		idList_.Add(value);
	}
	/// <summary>
	/// Returns the live list; adding to it directly does not raise idListOutput_.
	/// </summary>
	public List<int> GetIdList_() {
		return idList_;
	}
}
}
