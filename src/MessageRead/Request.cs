/*
 * Builds or reads the request body for a message-read call, holding an integer id and a string
 * requestToken, each with a flag recording whether it is set. Parse flags only keys present in the
 * JSON, and ToJsonObject writes only flagged ones, so an untouched Request serializes to an empty
 * object.
 */
namespace MessageRead {
  public class Request {
    public Request() {
    }
    public static Request Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }
    public static Request Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      Request request = new Request();
      if (jsonObject.ContainsKey("id")) {
        // The JSON double is cast to int, dropping any fraction: 12.0 stays 12 and 12.6 becomes
        // 12.
        request.id_ = (int)jsonObject.GetValue("id").Number;
        request.idOutput_ = true;
      }
      if (jsonObject.ContainsKey("requestToken")) {
        request.requestToken_ = jsonObject.GetValue("requestToken").Str;
        request.requestTokenOutput_ = true;
      }
      return request;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (idOutput_) {
        jsonObject.Add("id", id_);
      }
      if (requestTokenOutput_) {
        jsonObject.Add("requestToken", requestToken_);
      }
      return jsonObject;
    }
    public void SetId_(int value) {
      idOutput_ = true;
      id_ = value;
    }
    public int GetId_() {
      return id_;
    }
    public void SetRequestToken_(string value) {
      requestTokenOutput_ = true;
      requestToken_ = value;
    }
    public string GetRequestToken_() {
      return requestToken_;
    }

    private int id_;
    private bool idOutput_ = false;
    private string requestToken_;
    private bool requestTokenOutput_ = false;

  }
}
