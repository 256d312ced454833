/*
 * Maps a reply that holds only a status object and a server time. Parse fills each field and its
 * flag when the key is present, reading status through APICommon.Status.Parse and serverTime with
 * a long cast that drops any fraction. ToJsonObject writes back only the flagged fields.
 */
using Boomlagoon.JSON;

namespace Birth
{
    public class Response
    {
        /// <summary>
        /// Must be non-null whenever statusOutput_ is true, since ToJsonObject calls its
        /// ToJsonObject. SetStatus_(null) breaks that.
        /// </summary>
        private APICommon.Status status_;
        private bool statusOutput_;

        private long serverTime_;
        private bool serverTimeOutput_;

        public static Response Parse(string jsonText)
        {
            return Response.Parse(JSONObject.Parse(jsonText));
        }

        public static Response Parse(JSONObject jsonObject)
        {
            Response result = new Response();

            if (jsonObject.ContainsKey("status"))
            {
                result.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
                result.statusOutput_ = true;
            }

            if (jsonObject.ContainsKey("serverTime"))
            {
                result.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
                result.serverTimeOutput_ = true;
            }

            return result;
        }

        public JSONObject ToJsonObject()
        {
            var jsonObject = new JSONObject();

            if (this.statusOutput_)
            {
                jsonObject.Add("status", this.status_.ToJsonObject());
            }

            if (this.serverTimeOutput_)
            {
                jsonObject.Add("serverTime", this.serverTime_);
            }

            return jsonObject;
        }

        public void SetStatus_(APICommon.Status value)
        {
            this.statusOutput_ = true;
            this.status_ = value;
        }

        public APICommon.Status GetStatus_()
        {
            return this.status_;
        }

        public void SetServerTime_(long value)
        {
            this.serverTimeOutput_ = true;
            this.serverTime_ = value;
        }

        /// <summary>
        /// Returns 0 when the key was absent and no setter ran, the same as a real 0.
        /// </summary>
        public long GetServerTime_()
        {
            return this.serverTime_;
        }
    }
}
