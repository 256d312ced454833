using Boomlagoon.JSON;
using System.Collections.Generic;


namespace BingoList
{
    /// <summary>
    /// The request body for the bingo card list. "facebookFriend" is written only after Parse found
    /// it or SetFacebookFriend_ was called.
    /// </summary>
    public class Request
    {
        private int facebookFriend_;
        private bool facebookFriendOutput_;

        public Request()
        {
        }

        public static Request Parse(string jsonText)
        {
            return Parse(JSONObject.Parse(jsonText));
        }

        public static Request Parse(JSONObject jsonObject)
        {
            Request obj_ = new Request();
            if (jsonObject.ContainsKey("facebookFriend"))
            {
                obj_.facebookFriend_ = (int)jsonObject.GetValue("facebookFriend").Number;
                obj_.facebookFriendOutput_ = true;
            }
            return obj_;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject_ = new JSONObject();
            if (facebookFriendOutput_)
            {
                jsonObject_.Add("facebookFriend", facebookFriend_);
            }
            return jsonObject_;
        }

        public void SetFacebookFriend_(int value)
        {
            this.facebookFriendOutput_ = true;
            this.facebookFriend_ = value;
        }

        public int GetFacebookFriend_()
        {
            return this.facebookFriend_;
        }

    }

    /// <summary>
    /// The reply for the bingo card list. Every field is written back only if it was parsed or set,
    /// so a round trip keeps the same keys.
    /// </summary>
    public class Response
    {
        /// <summary>
        /// The list starts empty and is never null. Its Output flag is separate, so an empty list
        /// can still be written.
        /// </summary>
        private List<APICommon.BingoData> bingo_  = new List<APICommon.BingoData>();
        private APICommon.Status status_;
        private bool statusOutput_;
        private bool bingoOutput_;
        private int selectId_;
        private bool selectIdOutput_;
        private long serverTime_;
        private bool serverTimeOutput_;

        public Response()
        {
        }

        public static Response Parse(string jsonText)
        {
            return Parse(JSONObject.Parse(jsonText));
        }

        public static Response Parse(JSONObject jsonObject)
        {
            Response obj_ = new Response();
            if (jsonObject.ContainsKey("status"))
            {
                obj_.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
                obj_.statusOutput_ = true;
            }
            if (jsonObject.ContainsKey("bingo"))
            {
                JSONArray array_ = jsonObject.GetArray("bingo");
                // If GetArray gives null, the list stays empty and "bingo" is not marked for
                // output.
                if (array_ != null)
                {
                    for (int index_ = 0; index_ < array_.Length; index_++)
                    {
                        JSONValue item_ = array_[index_];
                        obj_.bingo_.Add(APICommon.BingoData.Parse(item_.Obj));
                    }
                    // This is set even for an empty array, so "bingo": [] round-trips as an empty
                    // array instead of being dropped.
                    obj_.bingoOutput_ = true;
                }
            }
            if (jsonObject.ContainsKey("selectId"))
            {
                obj_.selectId_ = (int)jsonObject.GetValue("selectId").Number;
                obj_.selectIdOutput_ = true;
            }
            if (jsonObject.ContainsKey("serverTime"))
            {
                // The double-to-long cast keeps integers exactly only up to 2^53. Beyond that, low
                // digits are lost.
                obj_.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
                obj_.serverTimeOutput_ = true;
            }
            return obj_;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject_ = new JSONObject();
            if (statusOutput_)
            {
                // A status set to null still has its flag set, so status_ must be non-null for
                // this call.
                jsonObject_.Add("status", status_.ToJsonObject());
            }
            if (bingoOutput_)
            {
                JSONArray array_ = new JSONArray();
                foreach (APICommon.BingoData item_ in bingo_)
                {
                    array_.Add(item_.ToJsonObject());
                }
                jsonObject_.Add("bingo", array_);
            }
            if (selectIdOutput_)
            {
                jsonObject_.Add("selectId", selectId_);
            }
            if (serverTimeOutput_)
            {
                jsonObject_.Add("serverTime", serverTime_);
            }
            return jsonObject_;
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
        /// Appends in call order and keeps duplicates. Items added through the list from GetBingo_
        /// do not set the flag.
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
