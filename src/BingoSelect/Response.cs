/*
 * Maps a select reply holding a status, a list of APICommon.BingoData entries, a selectId int and
 * a server time. Parse sets a field and its Output flag only when the key is present, and
 * ToJsonObject writes back only flagged fields. Status and each list entry are handed to the
 * APICommon types' own Parse and ToJsonObject.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace BingoSelect
{
    public class Response
    {
        /// <summary>
        /// Must be non-null while statusOutput_ is true, because ToJsonObject calls its
        /// ToJsonObject.
        /// </summary>
        private APICommon.Status status_;
        private bool statusOutput_;

        /// <summary>
        /// Starts empty and is only appended to, and GetBingo_ returns this live list.
        /// </summary>
        private List<APICommon.BingoData> bingo_ = new List<APICommon.BingoData>();
        private bool bingoOutput_;

        private int selectId_;
        private bool selectIdOutput_;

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

            if (jsonObject.ContainsKey("bingo"))
            {
                var jsonArray = jsonObject.GetArray("bingo");
                // A null array leaves the list empty and the flag false, so output omits "bingo".
                // A zero-length array sets the flag and is written back as [].
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length; i++)
                    {
                        var value = jsonArray[i];
                        result.bingo_.Add(APICommon.BingoData.Parse(value.Obj));
                    }

                    result.bingoOutput_ = true;
                }
            }

            if (jsonObject.ContainsKey("selectId"))
            {
                // The int cast drops any fraction of the number.
                result.selectId_ = (int)jsonObject.GetValue("selectId").Number;
                result.selectIdOutput_ = true;
            }

            if (jsonObject.ContainsKey("serverTime"))
            {
                // The long cast likewise drops any fraction.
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

            if (this.bingoOutput_)
            {
                var jsonArray = new JSONArray();
                foreach (var item in this.bingo_)
                {
                    jsonArray.Add(item.ToJsonObject());
                }
                jsonObject.Add("bingo", jsonArray);
            }

            if (this.selectIdOutput_)
            {
                jsonObject.Add("selectId", this.selectId_);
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

        /// <summary>
        /// Appends and sets the flag. Adding through the list from GetBingo_ does not set it.
        /// </summary>
        public void AddBingo_(APICommon.BingoData value)
        {
            this.bingoOutput_ = true;
            this.bingo_.Add(value);
        }

        public List<APICommon.BingoData> GetBingo_()
        {
            return this.bingo_;
        }

        public void SetSelectId_(int value)
        {
            this.selectIdOutput_ = true;
            this.selectId_ = value;
        }

        public int GetSelectId_()
        {
            return this.selectId_;
        }

        public void SetServerTime_(long value)
        {
            this.serverTimeOutput_ = true;
            this.serverTime_ = value;
        }

        public long GetServerTime_()
        {
            return this.serverTime_;
        }
    }
}
