/*
 * Holds the one optional "requestToken" string sent with a reward request. Parse stores it and
 * sets the flag only when the key exists, and SetRequestToken_ sets the flag whatever the value.
 * ToJsonObject writes the key only when the flag is set, so an untouched Request serializes as an
 * empty object.
 */
using Boomlagoon.JSON;

namespace BingoReward
{
    public class Request
    {
        private string requestToken_;
        private bool requestTokenOutput_;

        public static Request Parse(string jsonText)
        {
            return Request.Parse(JSONObject.Parse(jsonText));
        }

        public static Request Parse(JSONObject jsonObject)
        {
            Request result = new Request();

            if (jsonObject.ContainsKey("requestToken"))
            {
                result.requestToken_ = jsonObject.GetValue("requestToken").Str;
                result.requestTokenOutput_ = true;
            }

            return result;
        }

        public JSONObject ToJsonObject()
        {
            var jsonObject = new JSONObject();

            if (this.requestTokenOutput_)
            {
                jsonObject.Add("requestToken", this.requestToken_);
            }

            return jsonObject;
        }

        public void SetRequestToken_(string value)
        {
            this.requestTokenOutput_ = true;
            this.requestToken_ = value;
        }

        public string GetRequestToken_()
        {
            return this.requestToken_;
        }
    }
}
