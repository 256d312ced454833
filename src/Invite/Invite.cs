/*
 * Defines the request and response bodies of an invite call: the request carries an invite number
 * and a request token, the response a status and a server time. Each class copies present keys
 * into fields with a matching Output flag, and ToJsonObject writes back only flagged fields, so
 * unset values are omitted rather than sent as defaults.
 */
using UnityEngine;

namespace Invite {
public class Request {
	private int invite_;
	private bool inviteOutput_;
	private string requestToken_;
	private bool requestTokenOutput_;
	//----------
	private static void parse_(Request instance, Boomlagoon.JSON.JSONObject jsonObject) {
		// invite is read as a double and cast to int, which drops any fraction.
		if (jsonObject.ContainsKey("invite")) {
			instance.invite_ = (int)jsonObject.GetValue("invite").Number;
			instance.inviteOutput_ = true;
		}
		// A missing requestToken leaves the field null and its flag false, so it is not sent.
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
	public Boomlagoon.JSON.JSONObject ToJsonObject() {
		var jsonObject = new Boomlagoon.JSON.JSONObject();
		if (inviteOutput_)
			jsonObject.Add("invite", invite_);
		if (requestTokenOutput_)
			jsonObject.Add("requestToken", requestToken_);
		return jsonObject;
	}
	public void SetInvite_(int value) {
		inviteOutput_ = true;
		invite_ = value;
	}
	public int GetInvite_() {
		return invite_;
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
	private long serverTime_;
	private bool serverTimeOutput_;
	//----------
	private static void parse_(Response instance, Boomlagoon.JSON.JSONObject jsonObject) {
		if (jsonObject.ContainsKey("status")) {
			instance.status_ =
				APICommon.Status.Parse(jsonObject.GetObject("status"));
			instance.statusOutput_ = true;
		}
		// Server time is kept as a long, so whole values beyond the int range are kept by the cast
		// from double.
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
	public void SetServerTime_(long value) {
		serverTimeOutput_ = true;
		serverTime_ = value;
	}
	public long GetServerTime_() {
		return serverTime_;
	}
}
}
