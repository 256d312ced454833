/*
 * Carries two optional strings, "birth" and "requestToken", each stored as it appears in the JSON
 * with no parsing or checking of its content. Parse sets a field's flag only when its key exists,
 * and the setters set it for any value. ToJsonObject writes just the flagged keys, so a request
 * built with only SetBirth_ serializes without a requestToken key.
 */
using Boomlagoon.JSON;

namespace Birth
{
    public class Request
    {
        private string birth_;
        private bool birthOutput_;

        private string requestToken_;
        private bool requestTokenOutput_;

        public static Request Parse(string jsonText)
        {
            return Request.Parse(JSONObject.Parse(jsonText));
        }

        public static Request Parse(JSONObject jsonObject)
        {
            Request result = new Request();

            if (jsonObject.ContainsKey("birth"))
            {
                result.birth_ = jsonObject.GetValue("birth").Str;
                result.birthOutput_ = true;
            }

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

            if (this.birthOutput_)
            {
                jsonObject.Add("birth", this.birth_);
            }

            if (this.requestTokenOutput_)
            {
                jsonObject.Add("requestToken", this.requestToken_);
            }

            return jsonObject;
        }

        /// <summary>
        /// The string is not checked, and whatever is set is written back unchanged.
        /// </summary>
        public void SetBirth_(string value)
        {
            this.birthOutput_ = true;
            this.birth_ = value;
        }

        public string GetBirth_()
        {
            return this.birth_;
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
