/*
 * Represents the stage-continue request, with a string session, an integer ad and a string
 * requestToken. Parse copies only keys that exist in the JSON and raises the matching flags. The
 * setters raise the same flags, and ToJsonObject writes exactly the flagged fields.
 */
namespace StageContinue {
  public class Request {
    public Request() {
    }
    public static Request Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }
    public static Request Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      Request request = new Request();
      if (jsonObject.ContainsKey("session")) {
        request.session_ = jsonObject.GetValue("session").Str;
        request.sessionOutput_ = true;
      }
      if (jsonObject.ContainsKey("ad")) {
        // ad is an int here but an APICommon.Ad object in StageContinue.Response, so the two
        // values are not interchangeable.
        request.ad_ = (int)jsonObject.GetValue("ad").Number;
        request.adOutput_ = true;
      }
      if (jsonObject.ContainsKey("requestToken")) {
        request.requestToken_ = jsonObject.GetValue("requestToken").Str;
        request.requestTokenOutput_ = true;
      }
      return request;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (sessionOutput_) {
        jsonObject.Add("session", session_);
      }
      if (adOutput_) {
        jsonObject.Add("ad", ad_);
      }
      if (requestTokenOutput_) {
        jsonObject.Add("requestToken", requestToken_);
      }
      return jsonObject;
    }
    /// <summary>
    /// A raised flag is never cleared, so once a session is assigned the key is always written.
    /// </summary>
    public void SetSession_(string value) {
      sessionOutput_ = true;
      session_ = value;
    }
    public string GetSession_() {
      return session_;
    }
    public void SetAd_(int value) {
      adOutput_ = true;
      ad_ = value;
    }
    public int GetAd_() {
      return ad_;
    }
    public void SetRequestToken_(string value) {
      requestTokenOutput_ = true;
      requestToken_ = value;
    }
    public string GetRequestToken_() {
      return requestToken_;
    }

    private string session_;
    private bool sessionOutput_ = false;
    private int ad_;
    private bool adOutput_ = false;
    private string requestToken_;
    private bool requestTokenOutput_ = false;

  }
}
