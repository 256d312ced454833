/*
 * Reads the status code of an answer from JSON and writes it back only if it was present.
 */
using Boomlagoon.JSON;


namespace APICommon
{
    /// <summary>
    /// The status block of every answer. Code 0 is success; NetAPI.ApiStatusCodeTask reads the
    /// other codes.
    /// </summary>
    public class Status
    {
        /// <summary>
        /// When "code" is missing, GetCode_ returns 0, the success value; only codeOutput_ tells
        /// the two apart.
        /// </summary>
        private int code_;
        private bool codeOutput_;

        public Status()
        {
        }

        public static Status Parse(JSONObject jsonObject)
        {
            Status status = new Status();
            if (jsonObject.ContainsKey("code"))
            {
                status.code_ = (int)jsonObject.GetValue("code").Number;
                status.codeOutput_ = true;
            }
            return status;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (codeOutput_)
            {
                jsonObject.Add("code", code_);
            }
            return jsonObject;
        }

        public int GetCode_()
        {
            return this.code_;
        }

    }

}
