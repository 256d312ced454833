/*
 * Parses a held item's id and count from JSON and writes back only the keys that were present.
 * Missing keys read as 0 through the getters.
 */
using Boomlagoon.JSON;


namespace APICommon
{
    /// <summary>
    /// An item the player holds, and how many.
    /// </summary>
    public class Item
    {
        private int id_;
        private bool idOutput_;
        private int count_;
        private bool countOutput_;

        public Item()
        {
        }

        public static Item Parse(JSONObject jsonObject)
        {
            Item item = new Item();
            if (jsonObject.ContainsKey("id"))
            {
                item.id_ = (int)jsonObject.GetValue("id").Number;
                item.idOutput_ = true;
            }
            if (jsonObject.ContainsKey("count"))
            {
                // The double is truncated toward zero.
                item.count_ = (int)jsonObject.GetValue("count").Number;
                item.countOutput_ = true;
            }
            return item;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (idOutput_)
            {
                jsonObject.Add("id", id_);
            }
            if (countOutput_)
            {
                // A count of 0 is still written when the key was present.
                jsonObject.Add("count", count_);
            }
            return jsonObject;
        }

        public int GetId_()
        {
            return this.id_;
        }

        public int GetCount_()
        {
            return this.count_;
        }

    }

}
