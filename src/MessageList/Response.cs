/*
 * Converts a message-list reply between Boomlagoon JSON and typed fields, in both directions. Each
 * value field sits beside a boolean Output flag. Parse raises a flag only for keys present in the
 * input, and the setters and AddMessage_ raise it on assignment. ToJsonObject writes only flagged
 * fields, so a parsed reply serializes back with the same set of keys. Messages nest as a list of
 * the inner Message class, which follows the same flag scheme and Parse/ToJsonObject pair. Getters
 * return C# defaults for fields never set, and nothing here clears a flag once it is raised.
 */
using System.Collections.Generic;

namespace MessageList {
  public class Response {
    public Response() {
    }
    /// <summary>
    /// Text entry point: it parses the string to a JSONObject and hands it to the object overload,
    /// so both routes build identical results.
    /// </summary>
    public static Response Parse(string jsonText) {
      return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
    }
    public static Response Parse(Boomlagoon.JSON.JSONObject jsonObject) {
      Response response = new Response();
      // A missing key leaves status_ null and its flag false, so ToJsonObject later skips it
      // instead of calling ToJsonObject on null.
      if (jsonObject.ContainsKey("status")) {
        response.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
        response.statusOutput_ = true;
      }
      if (jsonObject.ContainsKey("message")) {
        Boomlagoon.JSON.JSONArray jsonArray = jsonObject.GetArray("message");
        // If GetArray yields null, the flag stays false and the key is dropped on output. An empty
        // array still raises the flag, so it round-trips as an empty message array.
        if (jsonArray != null) {
          for (int i=0; i<jsonArray.Length; ++i) {
            Boomlagoon.JSON.JSONValue value = jsonArray[i];
            // Elements are appended in input order, and GetMessage_ returns them in that order.
            response.message_.Add(Message.Parse(value.Obj));
          }
          response.messageOutput_ = true;
        }
      }
      if (jsonObject.ContainsKey("serverTime")) {
        // JSON numbers arrive as double and are truncated to long here. Integers above 2^53 can
        // lose precision on the way in and on the way back out in ToJsonObject.
        response.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
        response.serverTimeOutput_ = true;
      }
      return response;
    }
    public Boomlagoon.JSON.JSONObject ToJsonObject() {
      Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
      if (statusOutput_) {
        // SetStatus_(null) still raises the flag, so with a null status this call throws a
        // NullReferenceException.
        jsonObject.Add("status", status_.ToJsonObject());
      }
      if (messageOutput_) {
        // The array is rebuilt from the current list on every call, so messages added after an
        // earlier serialization appear in the next one.
        Boomlagoon.JSON.JSONArray jsonArray = new Boomlagoon.JSON.JSONArray();
        foreach (Message message in message_) {
          jsonArray.Add(message.ToJsonObject());
        }
        jsonObject.Add("message", jsonArray);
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
    /// <summary>
    /// This is the only public way to raise messageOutput_. A Message added directly to the list
    /// returned by GetMessage_ does not raise it.
    /// </summary>
    public void AddMessage_(Message value) {
      messageOutput_ = true;
      message_.Add(value);
    }
    /// <summary>
    /// Returns the live list, not a copy, so callers can change it. Those changes are serialized
    /// only if messageOutput_ is already true.
    /// </summary>
    public List<Message> GetMessage_() {
      return message_;
    }
    public void SetServerTime_(long value) {
      serverTimeOutput_ = true;
      serverTime_ = value;
    }
    public long GetServerTime_() {
      return serverTime_;
    }

    /// <summary>
    /// Each value field pairs with an Output flag recording whether it was set or parsed. Without
    /// the flag, a value of 0 or null cannot be told apart from an absent key.
    /// </summary>
    private APICommon.Status status_;
    private bool statusOutput_ = false;
    private List<Message> message_ = new List<Message>();
    private bool messageOutput_ = false;
    private long serverTime_;
    private bool serverTimeOutput_ = false;

    /// <summary>
    /// One element of the message array, holding id, from, text, type, item, time and expire, each
    /// with its own presence flag.
    /// </summary>
    public class Message {
      public const int ITEM = 1;
      public const int LIFE_PRESENT = 2;
      public const int LIFE_REQUEST = 3;
      public const int GATE_REQUEST = 4;
      public const int GATE_OPEN = 5;
      public Message() {
      }
      public static Message Parse(string jsonText) {
        return Parse(Boomlagoon.JSON.JSONObject.Parse(jsonText));
      }
      public static Message Parse(Boomlagoon.JSON.JSONObject jsonObject) {
        Message message = new Message();
        if (jsonObject.ContainsKey("id")) {
          // Numbers arrive as double, and the int casts drop any fraction toward zero: for
          // example, 4.9 becomes 4 and -4.9 becomes -4.
          message.id_ = (int)jsonObject.GetValue("id").Number;
          message.idOutput_ = true;
        }
        if (jsonObject.ContainsKey("from")) {
          // from, time and expire are cast to long rather than int, so values beyond the int range
          // keep their integer part.
          message.from_ = (long)jsonObject.GetValue("from").Number;
          message.fromOutput_ = true;
        }
        if (jsonObject.ContainsKey("text")) {
          message.text_ = jsonObject.GetValue("text").Str;
          message.textOutput_ = true;
        }
        if (jsonObject.ContainsKey("type")) {
          message.type_ = (int)jsonObject.GetValue("type").Number;
          message.typeOutput_ = true;
        }
        if (jsonObject.ContainsKey("item")) {
          message.item_ = (int)jsonObject.GetValue("item").Number;
          message.itemOutput_ = true;
        }
        if (jsonObject.ContainsKey("time")) {
          message.time_ = (long)jsonObject.GetValue("time").Number;
          message.timeOutput_ = true;
        }
        if (jsonObject.ContainsKey("expire")) {
          message.expire_ = (long)jsonObject.GetValue("expire").Number;
          message.expireOutput_ = true;
        }
        return message;
      }
      /// <summary>
      /// Writes only the flagged fields, so a Message built with the constructor and never set
      /// yields an empty object.
      /// </summary>
      public Boomlagoon.JSON.JSONObject ToJsonObject() {
        Boomlagoon.JSON.JSONObject jsonObject = new Boomlagoon.JSON.JSONObject();
        if (idOutput_) {
          jsonObject.Add("id", id_);
        }
        if (fromOutput_) {
          jsonObject.Add("from", from_);
        }
        if (textOutput_) {
          jsonObject.Add("text", text_);
        }
        if (typeOutput_) {
          jsonObject.Add("type", type_);
        }
        if (itemOutput_) {
          jsonObject.Add("item", item_);
        }
        if (timeOutput_) {
          jsonObject.Add("time", time_);
        }
        if (expireOutput_) {
          jsonObject.Add("expire", expire_);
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
      public void SetFrom_(long value) {
        fromOutput_ = true;
        from_ = value;
      }
      public long GetFrom_() {
        return from_;
      }
      public void SetText_(string value) {
        textOutput_ = true;
        text_ = value;
      }
      public string GetText_() {
        return text_;
      }
      public void SetType_(int value) {
        typeOutput_ = true;
        type_ = value;
      }
      public int GetType_() {
        return type_;
      }
      public void SetItem_(int value) {
        itemOutput_ = true;
        item_ = value;
      }
      public int GetItem_() {
        return item_;
      }
      public void SetTime_(long value) {
        timeOutput_ = true;
        time_ = value;
      }
      public long GetTime_() {
        return time_;
      }
      public void SetExpire_(long value) {
        expireOutput_ = true;
        expire_ = value;
      }
      public long GetExpire_() {
        return expire_;
      }

      private int id_;
      private bool idOutput_ = false;
      private long from_;
      private bool fromOutput_ = false;
      private string text_;
      private bool textOutput_ = false;
      private int type_;
      private bool typeOutput_ = false;
      private int item_;
      private bool itemOutput_ = false;
      private long time_;
      private bool timeOutput_ = false;
      private long expire_;
      private bool expireOutput_ = false;

    }
  }
}
