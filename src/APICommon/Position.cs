/*
 * Parses a map point from JSON as three floats and writes back only the axes that were present. A
 * JSON object with only "x" and "y" yields z 0 and serializes without "z".
 */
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
            Position position = new Position();
            if (jsonObject.ContainsKey("x"))
            {
                // The double from JSON is narrowed to float, so digits beyond float precision are
                // lost.
                position.x_ = (float)jsonObject.GetValue("x").Number;
                position.xOutput_ = true;
            }
            if (jsonObject.ContainsKey("y"))
            {
                position.y_ = (float)jsonObject.GetValue("y").Number;
                position.yOutput_ = true;
            }
            if (jsonObject.ContainsKey("z"))
            {
                position.z_ = (float)jsonObject.GetValue("z").Number;
                position.zOutput_ = true;
            }
            return position;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (xOutput_)
            {
                // Each axis is written only if it was parsed, so an axis that reads 0 may simply
                // be missing.
                jsonObject.Add("x", x_);
            }
            if (yOutput_)
            {
                jsonObject.Add("y", y_);
            }
            if (zOutput_)
            {
                jsonObject.Add("z", z_);
            }
            return jsonObject;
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
