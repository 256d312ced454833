/*
 * Maps a bingo reply between JSON and typed objects: Parse reads a status, serial number, server
 * time and a list of Bingo entries, each with its own list of Mission entries, and ToJsonObject
 * rebuilds JSON from that tree. Every field has a companion Output flag. Parse sets the flag only
 * when the key is present, and every setter sets it whatever the value. ToJsonObject writes a key
 * only when its flag is true, so a parse followed by ToJsonObject writes back only keys that came
 * in, and an object built with setters writes only what was set.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace BingoMaster
{
    public class Response
    {
        public const int TYPE_MATRIX5x5 = 0;

        public const int TYPE_MATRIX3x3 = 1;

        /// <summary>
        /// One element of the "bingo" array: an id, a name, a type number and a list of missions,
        /// read and written under the same flag rules as the outer Response.
        /// </summary>
        public class Bingo
        {
            /// <summary>
            /// Each value field pairs with the bool after it. A getter returns the default 0 or
            /// null for a missing key, and only the flag, which has no getter, tells that apart
            /// from a real 0.
            /// </summary>
            private int id_;
            private bool idOutput_;
            private string name_;
            private bool nameOutput_;
            private int type_;
            private bool typeOutput_;

            /// <summary>
            /// Starts empty and is only appended to, so GetMission_ never returns null and Parse
            /// can add to it directly.
            /// </summary>
            private List<Mission> mission_ = new List<Mission>();
            /// <summary>
            /// An empty list with this flag false drops the key from output, while an empty list
            /// with it true writes "mission": [].
            /// </summary>
            private bool missionOutput_;

            /// <summary>
            /// Hands the text to JSONObject.Parse and then to the JSONObject overload, so both
            /// entry points build the same result.
            /// </summary>
            public static Bingo Parse(string jsonText)
            {
                return Bingo.Parse(JSONObject.Parse(jsonText));
            }

            public static Bingo Parse(JSONObject jsonObject)
            {
                Bingo result = new Bingo();

                if (jsonObject.ContainsKey("id"))
                {
                    // The cast to int drops any fractional part of the JSON number, so 4.9 reads
                    // as 4 and -4.9 as -4.
                    result.id_ = (int)jsonObject.GetValue("id").Number;
                    result.idOutput_ = true;
                }

                if (jsonObject.ContainsKey("name"))
                {
                    result.name_ = jsonObject.GetValue("name").Str;
                    result.nameOutput_ = true;
                }

                if (jsonObject.ContainsKey("type"))
                {
                    result.type_ = (int)jsonObject.GetValue("type").Number;
                    result.typeOutput_ = true;
                }

                if (jsonObject.ContainsKey("mission"))
                {
                    var jsonArray = jsonObject.GetArray("mission");
                    // If GetArray yields null, the list stays empty and the flag stays false, so
                    // ToJsonObject omits the key rather than writing an empty array.
                    if (jsonArray != null)
                    {
                        // Missions are appended in array order, so index i of GetMission_ matches
                        // element i of the JSON array. Each element is read as an object and
                        // passed to Mission.Parse.
                        for (int i = 0; i < jsonArray.Length; i++)
                        {
                            var value = jsonArray[i];
                            result.mission_.Add(Response.Bingo.Mission.Parse(value.Obj));
                        }

                        // Set after the loop even for a zero-length array, which lets "mission":
                        // [] survive a round trip.
                        result.missionOutput_ = true;
                    }
                }

                return result;
            }

            /// <summary>
            /// Builds a new JSONObject on every call from the current fields, so ints and the list
            /// are read at call time, and later changes do not reach an object already returned.
            /// </summary>
            public JSONObject ToJsonObject()
            {
                var jsonObject = new JSONObject();

                if (this.idOutput_)
                {
                    jsonObject.Add("id", this.id_);
                }

                if (this.nameOutput_)
                {
                    jsonObject.Add("name", this.name_);
                }

                if (this.typeOutput_)
                {
                    jsonObject.Add("type", this.type_);
                }

                if (this.missionOutput_)
                {
                    // The array is rebuilt from the current list, so missions added with
                    // AddMission_ after parsing are written too.
                    var jsonArray = new JSONArray();
                    foreach (var item in this.mission_)
                    {
                        jsonArray.Add(item.ToJsonObject());
                    }
                    jsonObject.Add("mission", jsonArray);
                }

                return jsonObject;
            }

            /// <summary>
            /// Setters mark the field for output before storing it, so SetId_(0) still writes "id":
            /// 0 even though 0 is also the unset default.
            /// </summary>
            public void SetId_(int value)
            {
                this.idOutput_ = true;
                this.id_ = value;
            }

            public int GetId_()
            {
                return this.id_;
            }

            public void SetName_(string value)
            {
                this.nameOutput_ = true;
                this.name_ = value;
            }

            public string GetName_()
            {
                return this.name_;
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

            /// <summary>
            /// Appends rather than replaces and sets the flag, so adding to a parsed Bingo keeps
            /// the parsed missions and adding to a new one makes the key appear.
            /// </summary>
            public void AddMission_(Mission value)
            {
                this.missionOutput_ = true;
                this.mission_.Add(value);
            }

            /// <summary>
            /// Returns the live list, not a copy. Edits through it change what ToJsonObject writes,
            /// but items added this way are written only if missionOutput_ is already true.
            /// </summary>
            public List<Mission> GetMission_()
            {
                return this.mission_;
            }

            /// <summary>
            /// One element of a Bingo's "mission" array with four int fields, no, type, id and val,
            /// each under its own flag. Its "type" and "id" are separate from the Bingo fields of
            /// the same names.
            /// </summary>
            public class Mission
            {
                private int no_;
                private bool noOutput_;
                private int type_;
                private bool typeOutput_;
                private int id_;
                private bool idOutput_;
                private int val_;
                private bool valOutput_;

                public static Mission Parse(string jsonText)
                {
                    return Mission.Parse(JSONObject.Parse(jsonText));
                }

                /// <summary>
                /// Keys are checked one by one. An object with only "no" and "val" yields a Mission
                /// whose type and id getters return 0 and whose output holds only those two keys.
                /// </summary>
                public static Mission Parse(JSONObject jsonObject)
                {
                    Mission result = new Mission();

                    if (jsonObject.ContainsKey("no"))
                    {
                        result.no_ = (int)jsonObject.GetValue("no").Number;
                        result.noOutput_ = true;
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
                        result.val_ = (int)jsonObject.GetValue("val").Number;
                        result.valOutput_ = true;
                    }

                    return result;
                }

                /// <summary>
                /// Writes only flagged keys, so a new Mission with no setter calls yields an empty
                /// object.
                /// </summary>
                public JSONObject ToJsonObject()
                {
                    var jsonObject = new JSONObject();

                    if (this.noOutput_)
                    {
                        jsonObject.Add("no", this.no_);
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

                /// <summary>
                /// As with every setter here, no method clears the flag, so a field once set is
                /// always written.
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
            } // End ofBingo.Mission

        } // End ofBingo

        /// <summary>
        /// ToJsonObject calls status_.ToJsonObject, so status_ must be non-null whenever
        /// statusOutput_ is true. SetStatus_(null) would make that call throw.
        /// </summary>
        private APICommon.Status status_;
        private bool statusOutput_;
        private int serialNo_;
        private bool serialNoOutput_;

        /// <summary>
        /// The outer list of Bingo entries. Like mission_, it starts empty and is only appended to.
        /// </summary>
        private List<Bingo> bingo_ = new List<Bingo>();
        private bool bingoOutput_;

        /// <summary>
        /// Stored as long, unlike the int fields, and read with a long cast that also drops any
        /// fraction.
        /// </summary>
        private long serverTime_;
        private bool serverTimeOutput_;

        public static Response Parse(string jsonText)
        {
            return Response.Parse(JSONObject.Parse(jsonText));
        }

        /// <summary>
        /// Reads status through APICommon.Status.Parse on the nested object, then serialNo, the
        /// bingo array and serverTime. Each key is optional, and a missing one leaves the default
        /// in place with its flag false.
        /// </summary>
        public static Response Parse(JSONObject jsonObject)
        {
            Response result = new Response();

            if (jsonObject.ContainsKey("status"))
            {
                result.status_ = APICommon.Status.Parse(jsonObject.GetObject("status"));
                result.statusOutput_ = true;
            }

            if (jsonObject.ContainsKey("serialNo"))
            {
                result.serialNo_ = (int)jsonObject.GetValue("serialNo").Number;
                result.serialNoOutput_ = true;
            }

            if (jsonObject.ContainsKey("bingo"))
            {
                var jsonArray = jsonObject.GetArray("bingo");
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length; i++)
                    {
                        var value = jsonArray[i];
                        // Each element goes through Bingo.Parse, which also parses that entry's
                        // missions, so one call here fills the whole tree.
                        result.bingo_.Add(Response.Bingo.Parse(value.Obj));
                    }

                    result.bingoOutput_ = true;
                }
            }

            if (jsonObject.ContainsKey("serverTime"))
            {
                result.serverTime_ = (long)jsonObject.GetValue("serverTime").Number;
                result.serverTimeOutput_ = true;
            }

            return result;
        }

        /// <summary>
        /// Mirrors Parse key for key, and nested status and bingo entries are rendered by their own
        /// ToJsonObject methods.
        /// </summary>
        public JSONObject ToJsonObject()
        {
            var jsonObject = new JSONObject();

            if (this.statusOutput_)
            {
                jsonObject.Add("status", this.status_.ToJsonObject());
            }

            if (this.serialNoOutput_)
            {
                jsonObject.Add("serialNo", this.serialNo_);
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

        public void SetSerialNo_(int value)
        {
            this.serialNoOutput_ = true;
            this.serialNo_ = value;
        }

        public int GetSerialNo_()
        {
            return this.serialNo_;
        }

        /// <summary>
        /// Same append-and-flag rule as Bingo.AddMission_.
        /// </summary>
        public void AddBingo_(Bingo value)
        {
            this.bingoOutput_ = true;
            this.bingo_.Add(value);
        }

        /// <summary>
        /// Returns the live list, and items added straight to it are written only once bingoOutput_
        /// is true.
        /// </summary>
        public List<Bingo> GetBingo_()
        {
            return this.bingo_;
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
