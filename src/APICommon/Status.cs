using Boomlagoon.JSON;


namespace APICommon
{
    /// <summary>
    /// The status block of every answer. Code 0 is success; NetAPI.ApiStatusCodeTask reads the
    /// other codes.
    /// </summary>
    public class Status
    {
        private int code_;
        private bool codeOutput_;

        public Status()
        {
        }

        public static Status Parse(JSONObject jsonObject)
        {
            Status obj_ = new Status();
            if (jsonObject.ContainsKey("code"))
            {
                obj_.code_ = (int)jsonObject.GetValue("code").Number;
                obj_.codeOutput_ = true;
            }
            return obj_;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject_ = new JSONObject();
            if (codeOutput_)
            {
                jsonObject_.Add("code", code_);
            }
            return jsonObject_;
        }

        public int GetCode_()
        {
            return this.code_;
        }

    }

}
