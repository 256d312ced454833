/*
 * Converts a reply between JSON and a typed object holding a status, a transaction id string and a
 * server time. Each field has a paired output flag: Parse sets it only for keys present in the
 * JSON and a setter sets it on assignment. ToJsonObject writes only flagged fields, so a key
 * missing from the parsed input is also missing from the output.
 */
using Boomlagoon.JSON;

namespace GoldBuyStart
{
  public class Response
  {
    public Response()
    {
    }

    public static Response Parse(string jsonText)
    {
      return Parse(JSONObject.Parse(jsonText));
    }

    public static Response Parse(JSONObject jsonObject)
    {
      Response response = new Response ();
      if (jsonObject.ContainsKey ("status")) {
        response.status_ = APICommon.Status.Parse (jsonObject.GetObject ("status"));
        response.statusOutput_ = true;
      }
      if (jsonObject.ContainsKey ("bridgeTransId")) {
        response.bridgeTransId_ = jsonObject.GetValue ("bridgeTransId").Str;
        response.bridgeTransIdOutput_ = true;
      }
      if (jsonObject.ContainsKey ("serverTime")) {
        // The JSON number is cast to long, so any fractional part is dropped, e.g. 1500.9 becomes
        // 1500.
        response.serverTime_ = (long)jsonObject.GetValue ("serverTime").Number;
        response.serverTimeOutput_ = true;
      }
      return response;
    }

    /// <summary>
    /// Builds a new object on each call; e.g. after only SetServerTime_(5) the result holds just
    /// serverTime: 5.
    /// </summary>
    public JSONObject ToJsonObject()
    {
      JSONObject jsonObject = new JSONObject ();
      if (statusOutput_) {
        jsonObject.Add ("status", status_.ToJsonObject ());
      }
      if (bridgeTransIdOutput_) {
        jsonObject.Add ("bridgeTransId", bridgeTransId_);
      }
      if (serverTimeOutput_) {
        jsonObject.Add ("serverTime", serverTime_);
      }
      return jsonObject;
    }

    private APICommon.Status status_;
    private bool statusOutput_ = false;

    public void SetStatus_(APICommon.Status value)
    {
      statusOutput_ = true;
      status_ = value;
    }

    public APICommon.Status GetStatus_()
    {
      // Returns null if status was neither parsed nor set, and in that case ToJsonObject leaves it
      // out.
      return status_;
    }

    private string bridgeTransId_;
    private bool bridgeTransIdOutput_ = false;

    public void SetBridgeTransId_(string value)
    {
      bridgeTransIdOutput_ = true;
      bridgeTransId_ = value;
    }

    public string GetBridgeTransId_()
    {
      return bridgeTransId_;
    }

    private long serverTime_;
    private bool serverTimeOutput_ = false;

    public void SetServerTime_(long value)
    {
      serverTimeOutput_ = true;
      serverTime_ = value;
    }

    public long GetServerTime_()
    {
      return serverTime_;
    }
  }
}
