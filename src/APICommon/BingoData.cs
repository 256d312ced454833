/*
 * Reads a bingo sheet from an API JSON object and writes it back. Parse copies only the keys that
 * are present and sets an output flag for each one. ToJsonObject writes back exactly the flagged
 * keys, so an object parsed from {} serializes to {}.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;


namespace APICommon
{
    /// <summary>
    /// A bingo sheet the player takes part in, with the state of each mission cell.
    /// </summary>
    public class BingoData
    {
        private int id_;
        private bool idOutput_;
        /// <summary>
        /// The list is never null: when "mission" is missing or reads as null, it stays empty and
        /// the key is left out of the output.
        /// </summary>
        private List<int> mission_ = new List<int>();
        private bool missionOutput_;

        public BingoData()
        {
        }

        public static BingoData Parse(JSONObject jsonObject)
        {
            BingoData bingoData = new BingoData();
            if (jsonObject.ContainsKey("id"))
            {
                bingoData.id_ = (int)jsonObject.GetValue("id").Number;
                bingoData.idOutput_ = true;
            }
            if (jsonObject.ContainsKey("mission"))
            {
                JSONArray jsonArray = jsonObject.GetArray("mission");
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length; i++)
                    {
                        // Number is a double and the cast truncates toward zero, so 2.9 becomes 2.
                        bingoData.mission_.Add((int)jsonArray[i].Number);
                    }
                    bingoData.missionOutput_ = true;
                }
            }
            return bingoData;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (idOutput_)
            {
                jsonObject.Add("id", id_);
            }
            if (missionOutput_)
            {
                JSONArray jsonArray = new JSONArray();
                foreach (int value in mission_)
                {
                    jsonArray.Add(value);
                }
                jsonObject.Add("mission", jsonArray);
            }
            return jsonObject;
        }

        public int GetId_()
        {
            return this.id_;
        }

        public List<int> GetMission_()
        {
            // The live list is returned, so a caller's changes show in later calls to
            // ToJsonObject.
            return this.mission_;
        }

    }

}
