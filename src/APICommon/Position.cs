using Boomlagoon.JSON;


namespace APICommon
{
    /// <summary>
    /// A point on the map.
    /// </summary>
    public class Position
    {
        private float x_;
        private bool xOutput_;
        private float y_;
        private bool yOutput_;
        private float z_;
        private bool zOutput_;

        public Position()
        {
        }

        public static Position Parse(JSONObject jsonObject)
        {
            Position obj_ = new Position();
            if (jsonObject.ContainsKey("x"))
            {
                obj_.x_ = (float)jsonObject.GetValue("x").Number;
                obj_.xOutput_ = true;
            }
            if (jsonObject.ContainsKey("y"))
            {
                obj_.y_ = (float)jsonObject.GetValue("y").Number;
                obj_.yOutput_ = true;
            }
            if (jsonObject.ContainsKey("z"))
            {
                obj_.z_ = (float)jsonObject.GetValue("z").Number;
                obj_.zOutput_ = true;
            }
            return obj_;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject_ = new JSONObject();
            if (xOutput_)
            {
                jsonObject_.Add("x", x_);
            }
            if (yOutput_)
            {
                jsonObject_.Add("y", y_);
            }
            if (zOutput_)
            {
                jsonObject_.Add("z", z_);
            }
            return jsonObject_;
        }

        public float GetX_()
        {
            return this.x_;
        }

        public float GetY_()
        {
            return this.y_;
        }

        public float GetZ_()
        {
            return this.z_;
        }

    }

}
