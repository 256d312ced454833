/*
 * Carries one optional string, "accessToken", for a validation request. Parse stores the key's
 * string and sets the flag only when the key exists, and SetAccessToken_ sets the flag whatever
 * the value. ToJsonObject writes the key only when the flag is set, so a new Request with no
 * setter call serializes as an empty object.
 */
using Boomlagoon.JSON;

namespace FacebookValidation
{
    public class Request
    {
        private string accessToken_;
        private bool accessTokenOutput_;

        public static Request Parse(string jsonText)
        {
            return Request.Parse(JSONObject.Parse(jsonText));
        }

        public static Request Parse(JSONObject jsonObject)
        {
            Request result = new Request();

            if (jsonObject.ContainsKey("accessToken"))
            {
                result.accessToken_ = jsonObject.GetValue("accessToken").Str;
                result.accessTokenOutput_ = true;
            }

            return result;
        }

        public JSONObject ToJsonObject()
        {
            var jsonObject = new JSONObject();

            if (this.accessTokenOutput_)
            {
                jsonObject.Add("accessToken", this.accessToken_);
            }

            return jsonObject;
        }

        public void SetAccessToken_(string value)
        {
            this.accessTokenOutput_ = true;
            this.accessToken_ = value;
        }

        public string GetAccessToken_()
        {
            return this.accessToken_;
        }
    }
}
