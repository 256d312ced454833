/*
 * Defines a JSON-convertible request and response pair. Request has no fields: its Parse reads
 * nothing and its ToJsonObject returns an empty object. Response holds a status, integer paid and
 * free amounts and a server time. Each field has an output flag that Parse or a setter turns on,
 * and only flagged fields are serialized.
 */
using Boomlagoon.JSON;

namespace GoldDetail
{
  public class Request
  {
    public Request()
    {
    }

    public static Request Parse(string jsonText)
    {
      return Parse(JSONObject.Parse(jsonText));
    }

    /// <summary>
    /// Every key in jsonObject is ignored, so any input yields the same empty request.
    /// </summary>
    public static Request Parse(JSONObject jsonObject)
    {
      Request request = new Request ();
      return request;
    }

    public JSONObject ToJsonObject()
    {
      JSONObject jsonObject = new JSONObject ();
      return jsonObject;
    }
  }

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
      if (jsonObject.ContainsKey ("paid")) {
        // The JSON number is cast to int, dropping any fraction (e.g. 12.7 becomes 12). Only whole
        // values within int range survive a round trip unchanged.
        response.paid_ = (int)jsonObject.GetValue ("paid").Number;
        response.paidOutput_ = true;
      }
      if (jsonObject.ContainsKey ("free")) {
        response.free_ = (int)jsonObject.GetValue ("free").Number;
        response.freeOutput_ = true;
      }
      if (jsonObject.ContainsKey ("serverTime")) {
        response.serverTime_ = (long)jsonObject.GetValue ("serverTime").Number;
        response.serverTimeOutput_ = true;
      }
      return response;
    }

    /// <summary>
    /// Keys are written in the order status, paid, free, serverTime, and only those whose flag is
    /// set. A reply parsed without paid therefore omits paid here instead of writing 0.
    /// </summary>
    public JSONObject ToJsonObject()
    {
      JSONObject jsonObject = new JSONObject ();
      if (statusOutput_) {
        jsonObject.Add ("status", status_.ToJsonObject ());
      }
      if (paidOutput_) {
        jsonObject.Add ("paid", paid_);
      }
      if (freeOutput_) {
        jsonObject.Add ("free", free_);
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
      return status_;
    }

    private int paid_;
    /// <summary>
    /// Distinguishes an absent paid from a real 0. GetPaid_ returns 0 in both cases, but only a
    /// flagged value is serialized.
    /// </summary>
    private bool paidOutput_ = false;

    public void SetPaid_(int value)
    {
      paidOutput_ = true;
      paid_ = value;
    }

    public int GetPaid_()
    {
      return paid_;
    }

    private int free_;
    private bool freeOutput_ = false;

    public void SetFree_(int value)
    {
      freeOutput_ = true;
      free_ = value;
    }

    public int GetFree_()
    {
      return free_;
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
