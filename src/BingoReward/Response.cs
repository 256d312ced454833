/*
 * Maps a reward reply between JSON and typed objects: a status, a server time and a list of Reward
 * entries, each with line, type, id and val ints. Parse fills only keys that are present and sets
 * a matching Output flag for each, and setters and AddReward_ set the flag too. ToJsonObject
 * writes exactly the flagged keys. Reward.Type names reward type numbers using the REWARD_
 * constants, so the two share values.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace BingoReward
{
    public class Response
    {
        public const int REWARD_GOLD = 0;

        public const int REWARD_ITEM = 1;

        /// <summary>
        /// One element of the "reward" array. Its type is kept as a raw int, so comparing it needs
        /// a cast, as in GetType_() == (int)Type.ITEM, and GetType_ can return numbers that match
        /// no Type member.
        /// </summary>
        public class Reward
        {
            /// <summary>The values of the "type" field.</summary>
            public enum Type
            {
                COIN = REWARD_GOLD,
                ITEM = REWARD_ITEM,
                /// <summary>
                /// Has no explicit value, so it takes the number after ITEM. REWARD_ITEM is 1,
                /// which makes LIFE 2.
                /// </summary>
                LIFE,
            }

            /// <summary>
            /// Each field pairs with the flag after it. A getter returns 0 for a missing key, and
            /// only the flag separates that from a real 0.
            /// </summary>
            private int line_;
            private bool lineOutput_;
            private int type_;
            private bool typeOutput_;
            private int id_;
            private bool idOutput_;
            private int val_;
            private bool valOutput_;

            public static Reward Parse(string jsonText)
            {
                return Reward.Parse(JSONObject.Parse(jsonText));
            }

            /// <summary>
            /// Missing keys stay at 0 with their flags false. For example, {"type": 2, "val": 5}
            /// yields type 2 and val 5, leaves line and id at 0, and writes back only type and val.
            /// </summary>
            public static Reward Parse(JSONObject jsonObject)
            {
                Reward result = new Reward();

                if (jsonObject.ContainsKey("line"))
                {
                    result.line_ = (int)jsonObject.GetValue("line").Number;
                    result.lineOutput_ = true;
                }

                if (jsonObject.ContainsKey("type"))
                {
                    result.type_ = (int)jsonObject.GetValue("type").Number;
                    result.typeOutput_ = true;
                }

                if (jsonObject.ContainsKey("id"))
                {
                    result.id_ = (int)jsonObject.GetValue("id").Number;
                    result.idOutput_ = true;
                }

                if (jsonObject.ContainsKey("val"))
                {
                    // Casting the JSON number to int drops any fraction, so 5.8 reads as 5.
                    result.val_ = (int)jsonObject.GetValue("val").Number;
                    result.valOutput_ = true;
                }

                return result;
            }

            public JSONObject ToJsonObject()
            {
                var jsonObject = new JSONObject();

                if (this.lineOutput_)
                {
                    jsonObject.Add("line", this.line_);
                }

                if (this.typeOutput_)
                {
                    jsonObject.Add("type", this.type_);
                }

                if (this.idOutput_)
                {
                    jsonObject.Add("id", this.id_);
                }

                if (this.valOutput_)
                {
                    jsonObject.Add("val", this.val_);
                }

                return jsonObject;
            }

            public void SetLine_(int value)
            {
                this.lineOutput_ = true;
                this.line_ = value;
            }

            public int GetLine_()
            {
                return this.line_;
            }

            public void SetType_(int value)
            {
                this.typeOutput_ = true;
                this.type_ = value;
            }

            public int GetType_()
            {
                return this.type_;
            }

            public void SetId_(int value)
            {
                this.idOutput_ = true;
                this.id_ = value;
            }

            public int GetId_()
            {
                return this.id_;
            }

            public void SetVal_(int value)
            {
                this.valOutput_ = true;
                this.val_ = value;
            }

            public int GetVal_()
            {
                return this.val_;
            }
        } // End ofReward

        /// <summary>
        /// Must be non-null whenever statusOutput_ is true, since ToJsonObject calls its
        /// ToJsonObject.
        /// </summary>
        private APICommon.Status status_;
        private bool statusOutput_;

        /// <summary>
        /// Starts empty and is only appended to, so GetReward_ never returns null.
        /// </summary>
        private List<Reward> reward_ = new List<Reward>();
        private bool rewardOutput_;

        private long serverTime_;
        private bool serverTimeOutput_;

        public static Response Parse(string jsonText)
        {
            return Response.Parse(JSONObject.Parse(jsonText));
        }

        /// <summary>
        /// Each key is optional. For "reward", an array read as null leaves the list empty and the
        /// flag false, so the key is omitted on output.
        /// </summary>
        public static Response Parse(JSONObject jsonObject)
        {
            Response result = new Response();

            if (jsonObject.ContainsKey("status"))
            {
                result.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
                result.statusOutput_ = true;
            }

            if (jsonObject.ContainsKey("reward"))
            {
                var jsonArray = jsonObject.GetArray("reward");
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length; i++)
                    {
                        var value = jsonArray[i];
                        // Rewards keep array order, and each element is read as an object by
                        // Reward.Parse.
                        result.reward_.Add(Response.Reward.Parse(value.Obj));
                    }

                    // Set even for a zero-length array, so "reward": [] is written back rather
                    // than dropped.
                    result.rewardOutput_ = true;
                }
            }

            if (jsonObject.ContainsKey("serverTime"))
            {
                // The long cast drops any fraction of the number.
                result.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
                result.serverTimeOutput_ = true;
            }

            return result;
        }

        /// <summary>
        /// Builds a new JSONObject on every call from the current fields, so rewards added after
        /// parsing are included.
        /// </summary>
        public JSONObject ToJsonObject()
        {
            var jsonObject = new JSONObject();

            if (this.statusOutput_)
            {
                jsonObject.Add("status", this.status_.ToJsonObject());
            }

            if (this.rewardOutput_)
            {
                var jsonArray = new JSONArray();
                foreach (var item in this.reward_)
                {
                    jsonArray.Add(item.ToJsonObject());
                }
                jsonObject.Add("reward", jsonArray);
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
        /// Appends and sets the flag. Items added straight to the list from GetReward_ are written
        /// only if the flag is already true.
        /// </summary>
        public void AddReward_(Reward value)
        {
            this.rewardOutput_ = true;
            this.reward_.Add(value);
        }

        public List<Reward> GetReward_()
        {
            return this.reward_;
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
