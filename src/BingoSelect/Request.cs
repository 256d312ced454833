/*
 * Carries the one optional int "bingoId" of a select request. Parse reads it with an int cast that
 * drops any fraction, so 7.0 and 7.6 both give 7, and sets the flag. ToJsonObject writes the key
 * only when Parse or SetBingoId_ has set the flag, even if the value is 0.
 */
using Boomlagoon.JSON;

namespace BingoSelect
{
    public class Request
    {
        private int bingoId_;
        private bool bingoIdOutput_;

        public static Request Parse(string jsonText)
        {
            return Request.Parse(JSONObject.Parse(jsonText));
        }

        public static Request Parse(JSONObject jsonObject)
        {
            Request result = new Request();

            if (jsonObject.ContainsKey("bingoId"))
            {
                result.bingoId_ = (int)jsonObject.GetValue("bingoId").Number;
                result.bingoIdOutput_ = true;
            }

            return result;
        }

        public JSONObject ToJsonObject()
        {
            var jsonObject = new JSONObject();

            if (this.bingoIdOutput_)
            {
                jsonObject.Add("bingoId", this.bingoId_);
            }

            return jsonObject;
        }

        public void SetBingoId_(int value)
        {
            this.bingoIdOutput_ = true;
            this.bingoId_ = value;
        }

        public int GetBingoId_()
        {
            return this.bingoId_;
        }
    }
}
