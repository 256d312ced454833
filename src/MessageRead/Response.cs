/*
 * Maps a message-read reply, carrying status, life, stage, item and serverTime, to and from
 * Boomlagoon JSON. Status, life and item are delegated to the Parse and ToJsonObject of their
 * APICommon types. Stage and serverTime are read as numbers and cast. Each field keeps a presence
 * flag that Parse or its setter raises and ToJsonObject checks, so only fields seen or assigned
 * are written back.
 */
namespace MessageRead {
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
      if (jsonObject.ContainsKey("life")) {
        // Nested objects are parsed as they are met. An absent key leaves the reference null and
        // its flag false.
        response.life_ = APICommon.Life.Parse(jsonObject.GetObject("life"));
        response.lifeOutput_ = true;
      }
      if (jsonObject.ContainsKey("stage")) {
        // stage is cast to int, so a value such as 7.5 becomes 7.
        response.stage_ = (int)jsonObject.GetValue("stage").Number;
        response.stageOutput_ = true;
      }
      if (jsonObject.ContainsKey("item")) {
        response.item_ = APICommon.Item.Parse(jsonObject.GetObject("item"));
        response.itemOutput_ = true;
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
      if (lifeOutput_) {
        // Passing null to SetLife_ or SetItem_ still raises the flag, and this call, or the item
        // one below, then throws a NullReferenceException.
        jsonObject.Add("life", life_.ToJsonObject());
      }
      if (stageOutput_) {
        jsonObject.Add("stage", stage_);
      }
      if (itemOutput_) {
        jsonObject.Add("item", item_.ToJsonObject());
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
    public void SetLife_(APICommon.Life value) {
      lifeOutput_ = true;
      life_ = value;
    }
    public APICommon.Life GetLife_() {
      return life_;
    }
    public void SetStage_(int value) {
      stageOutput_ = true;
      stage_ = value;
    }
    public int GetStage_() {
      return stage_;
    }
    public void SetItem_(APICommon.Item value) {
      itemOutput_ = true;
      item_ = value;
    }
    public APICommon.Item GetItem_() {
      return item_;
    }
    public void SetServerTime_(long value) {
      serverTimeOutput_ = true;
      serverTime_ = value;
    }
    public long GetServerTime_() {
      return serverTime_;
    }

    /// <summary>
    /// When a key was never present, the getters return null for the object fields and 0 for stage
    /// and serverTime. The flags, which have no getters, are what tell these cases apart.
    /// </summary>
    private APICommon.Status status_;
    private bool statusOutput_ = false;
    private APICommon.Life life_;
    private bool lifeOutput_ = false;
    private int stage_;
    private bool stageOutput_ = false;
    private APICommon.Item item_;
    private bool itemOutput_ = false;
    private long serverTime_;
    private bool serverTimeOutput_ = false;

  }
}
