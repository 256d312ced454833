/*
 * Converts the stage-continue reply, with status, an ad object and serverTime, to and from
 * Boomlagoon JSON. Status and ad are parsed and serialized by their APICommon types, and
 * serverTime is cast from a JSON double to long. Each field's flag decides whether ToJsonObject
 * includes it.
 */
namespace StageContinue {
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
      if (jsonObject.ContainsKey("ad")) {
        // An absent key leaves ad_ null and adOutput_ false, so serialization skips it.
        response.ad_ = APICommon.Ad.Parse(jsonObject.GetObject("ad"));
        response.adOutput_ = true;
      }
      if (jsonObject.ContainsKey("serverTime")) {
        response.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
        response.serverTimeOutput_ = true;
      }
      return response;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (statusOutput_) {
        jsonObject.Add("status", status_.ToJsonObject());
      }
      if (adOutput_) {
        // If SetAd_ received null, the flag is still true and this call throws a
        // NullReferenceException.
        jsonObject.Add("ad", ad_.ToJsonObject());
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
    public void SetAd_(APICommon.Ad value) {
      adOutput_ = true;
      ad_ = value;
    }
    public APICommon.Ad GetAd_() {
      return ad_;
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
    private APICommon.Ad ad_;
    private bool adOutput_ = false;
    private long serverTime_;
    private bool serverTimeOutput_ = false;

  }
}
