/*
 * Carries the product-master request: an integer serialNo and an integer os, each paired with a
 * flag so that only assigned or parsed keys reach ToJsonObject. Neither SetOs_ nor Parse checks os
 * against the OS_TYPE constants, so any int passes through unchanged.
 */
namespace ProductMaster {
  public class Request {
    public const int OS_TYPE_IOS = 1;
    public const int OS_TYPE_ANDROID = 2;
    public Request() {
    }
    public static Request Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }
    public static Request Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      Request request = new Request();
      if (jsonObject.ContainsKey("serialNo")) {
        request.serialNo_ = (int)jsonObject.GetValue("serialNo").Number;
        request.serialNoOutput_ = true;
      }
      if (jsonObject.ContainsKey("os")) {
        // A fractional os value is truncated by the cast: 2.0 stays 2 and 1.9 becomes 1.
        request.os_ = (int)jsonObject.GetValue("os").Number;
        request.osOutput_ = true;
      }
      return request;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (serialNoOutput_) {
        jsonObject.Add("serialNo", serialNo_);
      }
      if (osOutput_) {
        jsonObject.Add("os", os_);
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
    public void SetOs_(int value) {
      osOutput_ = true;
      os_ = value;
    }
    public int GetOs_() {
      return os_;
    }

    private int serialNo_;
    private bool serialNoOutput_ = false;
    private int os_;
    private bool osOutput_ = false;

  }
}
