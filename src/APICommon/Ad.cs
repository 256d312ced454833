/*
 * Holds two optional integers, "no" and "count", and converts them to and from JSON. Each value
 * has a flag that Parse or its setter turns on. ToJsonObject writes a key only when its flag is
 * set, so a field that was never supplied stays absent instead of being written as 0.
 */
using Boomlagoon.JSON;


namespace APICommon
{
    public class Ad
    {
        public const int NO_ADS = 0;
        public const int UNITY_ADS = 1;
        private int no_;
        /// <summary>
        /// Tracks whether no_ was supplied, so an explicit 0 is still written while a field that
        /// was never set is left out.
        /// </summary>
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
            Ad ad = new Ad();
            if (jsonObject.ContainsKey("no"))
            {
                // The JSON number is cast to int, which drops any fraction, so 3.7 becomes 3.
                ad.no_ = (int)jsonObject.GetValue("no").Number;
                ad.noOutput_ = true;
            }
            if (jsonObject.ContainsKey("count"))
            {
                ad.count_ = (int)jsonObject.GetValue("count").Number;
                ad.countOutput_ = true;
            }
            return ad;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (noOutput_)
            {
                jsonObject.Add("no", no_);
            }
            if (countOutput_)
            {
                jsonObject.Add("count", count_);
            }
            return jsonObject;
        }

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
