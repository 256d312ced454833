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
            Item obj_ = new Item();
            if (jsonObject.ContainsKey("id"))
            {
                obj_.id_ = (int)jsonObject.GetValue("id").Number;
                obj_.idOutput_ = true;
            }
            if (jsonObject.ContainsKey("count"))
            {
                obj_.count_ = (int)jsonObject.GetValue("count").Number;
                obj_.countOutput_ = true;
            }
            return obj_;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject_ = new JSONObject();
            if (idOutput_)
            {
                jsonObject_.Add("id", id_);
            }
            if (countOutput_)
            {
                jsonObject_.Add("count", count_);
            }
            return jsonObject_;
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
