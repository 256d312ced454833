/*
 * Holds the push request with two optional strings, an iOS device token and an Android
 * registration id. Each has its own flag, so a caller can set one, both or neither, and
 * ToJsonObject writes only those that are set. Parse likewise flags only keys present in the JSON.
 * Nothing here requires exactly one of the two.
 */
namespace Push {
  public class Request {
    public Request() {
    }
    public static Request Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }
    public static Request Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      Request request = new Request();
      if (jsonObject.ContainsKey("iosDeviceToken")) {
        request.iosDeviceToken_ = jsonObject.GetValue("iosDeviceToken").Str;
        request.iosDeviceTokenOutput_ = true;
      }
      if (jsonObject.ContainsKey("androidRegistrationId")) {
        request.androidRegistrationId_ = jsonObject.GetValue("androidRegistrationId").Str;
        request.androidRegistrationIdOutput_ = true;
      }
      return request;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (iosDeviceTokenOutput_) {
        jsonObject.Add("iosDeviceToken", iosDeviceToken_);
      }
      if (androidRegistrationIdOutput_) {
        jsonObject.Add("androidRegistrationId", androidRegistrationId_);
      }
      return jsonObject;
    }
    /// <summary>
    /// Setting null still raises the flag, so ToJsonObject does not omit the key.
    /// </summary>
    public void SetIosDeviceToken_(string value) {
      iosDeviceTokenOutput_ = true;
      iosDeviceToken_ = value;
    }
    public string GetIosDeviceToken_() {
      return iosDeviceToken_;
    }
    /// <summary>
    /// Independent of the iOS token, so setting this field neither clears nor replaces the other.
    /// </summary>
    public void SetAndroidRegistrationId_(string value) {
      androidRegistrationIdOutput_ = true;
      androidRegistrationId_ = value;
    }
    public string GetAndroidRegistrationId_() {
      return androidRegistrationId_;
    }

    private string iosDeviceToken_;
    private bool iosDeviceTokenOutput_ = false;
    private string androidRegistrationId_;
    private bool androidRegistrationIdOutput_ = false;

  }
}
