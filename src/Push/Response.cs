/*
 * Maps the push reply, which holds only status and serverTime, between Boomlagoon JSON and typed
 * fields. Status is parsed and written through APICommon.Status, and serverTime is read as a
 * double and cast to long. Flags ensure that only keys present on input or set afterwards are
 * emitted.
 */
namespace Push {
  public class Response {
    public Response() {
    }
    public static Response Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }
    public static Response Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      Response response = new Response();
      if (jsonObject.ContainsKey("status")) {
        response.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
        response.statusOutput_ = true;
      }
      if (jsonObject.ContainsKey("serverTime")) {
        // The cast to long drops any fraction, and large values are limited by the precision of
        // the double they arrive in.
        response.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
        response.serverTimeOutput_ = true;
      }
      return response;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (statusOutput_) {
        // A status set to null through SetStatus_ keeps its flag, so this call would throw a
        // NullReferenceException.
        jsonObject.Add("status", status_.ToJsonObject());
      }
      if (serverTimeOutput_) {
        jsonObject.Add("serverTime", serverTime_);
      }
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

    private APICommon.Status status_;
    private bool statusOutput_ = false;
    private long serverTime_;
    private bool serverTimeOutput_ = false;

  }
}
