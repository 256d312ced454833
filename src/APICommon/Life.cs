using Boomlagoon.JSON;


namespace APICommon
{
    /// <summary>
    /// The player's lives: the maximum, the server time at which they are all back, and the
    /// seconds one life takes.
    /// </summary>
    public class Life
    {
        private int max_;
        private bool maxOutput_;
        private long recoveryTime_;
        private bool recoveryTimeOutput_;
        private long interval_;
        private bool intervalOutput_;

        public Life()
        {
        }

        public static Life Parse(JSONObject jsonObject)
        {
            Life obj_ = new Life();
            if (jsonObject.ContainsKey("max"))
            {
                obj_.max_ = (int)jsonObject.GetValue("max").Number;
                obj_.maxOutput_ = true;
            }
            if (jsonObject.ContainsKey("recoveryTime"))
            {
                obj_.recoveryTime_ = (long)jsonObject.GetValue("recoveryTime").Number;
                obj_.recoveryTimeOutput_ = true;
            }
            if (jsonObject.ContainsKey("interval"))
            {
                obj_.interval_ = (long)jsonObject.GetValue("interval").Number;
                obj_.intervalOutput_ = true;
            }
            return obj_;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject_ = new JSONObject();
            if (maxOutput_)
            {
                jsonObject_.Add("max", max_);
            }
            if (recoveryTimeOutput_)
            {
                jsonObject_.Add("recoveryTime", recoveryTime_);
            }
            if (intervalOutput_)
            {
                jsonObject_.Add("interval", interval_);
            }
            return jsonObject_;
        }

        public int GetMax_()
        {
            return this.max_;
        }

        public long GetRecoveryTime_()
        {
            return this.recoveryTime_;
        }

        public long GetInterval_()
        {
            return this.interval_;
        }

    }

}
