/*
 * Defines the JSON request and response for a bingo list call. The request carries an optional
 * integer "facebookFriend". The response carries a status, a list of bingo entries, a selectId and
 * a serverTime. Every field is paired with a flag that records whether it was present. Parse sets
 * a field and its flag only for keys found in the input, and setters set the flag as well.
 * ToJsonObject writes only flagged fields. Nested status and bingo entries are converted by the
 * Parse and ToJsonObject methods of APICommon.Status and APICommon.BingoData.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;


namespace BingoList
{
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
            Request request = new Request();
            if (jsonObject.ContainsKey("facebookFriend"))
            {
                // Casting to int truncates any fractional part of the JSON number.
                request.facebookFriend_ = (int)jsonObject.GetValue("facebookFriend").Number;
                request.facebookFriendOutput_ = true;
            }
            return request;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (facebookFriendOutput_)
            {
                jsonObject.Add("facebookFriend", facebookFriend_);
            }
            return jsonObject;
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

    public class Response
    {
        /// <summary>
        /// Starts as an empty list, so Parse and AddBingo_ can append without a null check.
        /// GetBingo_ returns this same list, but adding through it does not set bingoOutput_.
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
            Response response = new Response();
            if (jsonObject.ContainsKey("status"))
            {
                response.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
                response.statusOutput_ = true;
            }
            if (jsonObject.ContainsKey("bingo"))
            {
                JSONArray jsonArray = jsonObject.GetArray("bingo");
                // If GetArray gives null, the list stays empty and bingoOutput_ stays false, so
                // ToJsonObject leaves "bingo" out.
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length; i++)
                    {
                        JSONValue value = jsonArray[i];
                        // Each array element is read as a JSON object and handed to
                        // BingoData.Parse, keeping array order.
                        response.bingo_.Add(APICommon.BingoData.Parse(value.Obj));
                    }
                    // An empty array still sets the flag, so it is written back as an empty
                    // "bingo" array instead of disappearing.
                    response.bingoOutput_ = true;
                }
            }
            if (jsonObject.ContainsKey("selectId"))
            {
                response.selectId_ = (int)jsonObject.GetValue("selectId").Number;
                response.selectIdOutput_ = true;
            }
            if (jsonObject.ContainsKey("serverTime"))
            {
                // The value is read as a long rather than an int so that large time values fit.
                // The double behind Number holds whole numbers exactly only up to 2^53.
                response.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
                response.serverTimeOutput_ = true;
            }
            return response;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (statusOutput_)
            {
                // status_ must be non-null whenever statusOutput_ is set, because its ToJsonObject
                // is called here.
                jsonObject.Add("status", status_.ToJsonObject());
            }
            if (bingoOutput_)
            {
                // Entries are written in list order, matching the order Parse read them.
                JSONArray jsonArray = new JSONArray();
                foreach (APICommon.BingoData bingo in bingo_)
                {
                    jsonArray.Add(bingo.ToJsonObject());
                }
                jsonObject.Add("bingo", jsonArray);
            }
            if (selectIdOutput_)
            {
                jsonObject.Add("selectId", selectId_);
            }
            if (serverTimeOutput_)
            {
                jsonObject.Add("serverTime", serverTime_);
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

        public void AddBingo_(APICommon.BingoData value)
        {
            // Each added entry sets the flag, so one call is enough to make "bingo" appear in the
            // output.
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
