using Boomlagoon.JSON;


namespace APICommon
{
    /// <summary>
    /// Each field has a matching Output flag, and ToJsonObject writes only the fields whose flag is
    /// set by Parse or a setter. An unset field is left out rather than sent as 0.
    /// </summary>
    public class Ad
    {
        public const int NO_ADS = 0;
        public const int UNITY_ADS = 1;
        private int no_;
        private bool noOutput_;
        private int count_;
        private bool countOutput_;

        public Ad()
        {
        }

        public static Ad Parse(string jsonText)
        {
            return Parse(JSONObject.Parse(jsonText));
        }

        public static Ad Parse(JSONObject jsonObject)
        {
            Ad obj_ = new Ad();
            if (jsonObject.ContainsKey("no"))
            {
                // JSON numbers are read as doubles, and the int cast truncates toward zero, so 2.9
                // becomes 2.
                obj_.no_ = (int)jsonObject.GetValue("no").Number;
                obj_.noOutput_ = true;
            }
            if (jsonObject.ContainsKey("count"))
            {
                obj_.count_ = (int)jsonObject.GetValue("count").Number;
                obj_.countOutput_ = true;
            }
            return obj_;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject_ = new JSONObject();
            if (noOutput_)
            {
                jsonObject_.Add("no", no_);
            }
            if (countOutput_)
            {
                jsonObject_.Add("count", count_);
            }
            return jsonObject_;
        }

        /// <summary>
        /// This marks "no" for output even when the value is 0.
        /// </summary>
        public void SetNo_(int value)
        {
            this.noOutput_ = true;
            this.no_ = value;
        }

        public int GetNo_()
        {
            return this.no_;
        }

        public void SetCount_(int value)
        {
            this.countOutput_ = true;
            this.count_ = value;
        }

        public int GetCount_()
        {
            return this.count_;
        }

    }

}
