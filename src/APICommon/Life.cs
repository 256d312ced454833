/*
 * Parses the player's life settings from JSON. Each key found sets its field and an output flag,
 * and ToJsonObject writes back only the flagged keys. A missing key reads as 0 through its getter.
 */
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
        /// <summary>
        /// Kept as a long because it holds a server time; the double from JSON is cast down to it.
        /// </summary>
        private long recoveryTime_;
        private bool recoveryTimeOutput_;
        private long interval_;
        private bool intervalOutput_;

        public Life()
        {
        }

        public static Life Parse(JSONObject jsonObject)
        {
            Life life = new Life();
            if (jsonObject.ContainsKey("max"))
            {
                life.max_ = (int)jsonObject.GetValue("max").Number;
                life.maxOutput_ = true;
            }
            if (jsonObject.ContainsKey("recoveryTime"))
            {
                // The cast drops any fraction, so 1.5 becomes 1.
                life.recoveryTime_ = (long)jsonObject.GetValue("recoveryTime").Number;
                life.recoveryTimeOutput_ = true;
            }
            if (jsonObject.ContainsKey("interval"))
            {
                life.interval_ = (long)jsonObject.GetValue("interval").Number;
                life.intervalOutput_ = true;
            }
            return life;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (maxOutput_)
            {
                jsonObject.Add("max", max_);
            }
            if (recoveryTimeOutput_)
            {
                jsonObject.Add("recoveryTime", recoveryTime_);
            }
            if (intervalOutput_)
            {
                // The interval is written only if it was parsed, even when its value is 0.
                jsonObject.Add("interval", interval_);
            }
            return jsonObject;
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
