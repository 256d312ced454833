/*
 * Holds the request for a bingo master call, which has a single optional integer "serialNo". Parse
 * and SetSerialNo_ set a presence flag, and ToJsonObject writes the key only when that flag is on.
 */
using Boomlagoon.JSON;


namespace BingoMaster
{
    public class Request
    {
        private int serialNo_;
        private bool serialNoOutput_;

        public Request()
        {
        }

        public static Request Parse(string jsonText)
        {
            return Parse(JSONObject.Parse(jsonText));
        }

        public static Request Parse(JSONObject jsonObject)
        {
            Request request = new Request();
            if (jsonObject.ContainsKey("serialNo"))
            {
                // The JSON number is truncated to int, so a value of 12.9 is stored as 12.
                request.serialNo_ = (int)jsonObject.GetValue("serialNo").Number;
                request.serialNoOutput_ = true;
            }
            return request;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (serialNoOutput_)
            {
                jsonObject.Add("serialNo", serialNo_);
            }
            return jsonObject;
        }

        public void SetSerialNo_(int value)
        {
            this.serialNoOutput_ = true;
            this.serialNo_ = value;
        }

        public int GetSerialNo_()
        {
            return this.serialNo_;
        }

    }
}
