/*
 * Holds a played stage for the API. Parse and ToJsonObject work like the other JSON types and keep
 * only the keys that were present. The setters also turn on a key's output flag, so a Stage built
 * in code sends what was set: new Stage() with SetScore_(1200) serializes to {"score":1200}.
 */
using Boomlagoon.JSON;


namespace APICommon
{
    /// <summary>
    /// One stage the player has played: its id, best score and grade.
    /// </summary>
    public class Stage
    {
        private int id_;
        private bool idOutput_;
        private int score_;
        private bool scoreOutput_;
        private int grade_;
        private bool gradeOutput_;

        public Stage()
        {
        }

        public static Stage Parse(JSONObject jsonObject)
        {
            Stage stage = new Stage();
            if (jsonObject.ContainsKey("id"))
            {
                stage.id_ = (int)jsonObject.GetValue("id").Number;
                stage.idOutput_ = true;
            }
            if (jsonObject.ContainsKey("score"))
            {
                stage.score_ = (int)jsonObject.GetValue("score").Number;
                stage.scoreOutput_ = true;
            }
            if (jsonObject.ContainsKey("grade"))
            {
                stage.grade_ = (int)jsonObject.GetValue("grade").Number;
                stage.gradeOutput_ = true;
            }
            return stage;
        }

        public JSONObject ToJsonObject()
        {
            JSONObject jsonObject = new JSONObject();
            if (idOutput_)
            {
                jsonObject.Add("id", id_);
            }
            if (scoreOutput_)
            {
                jsonObject.Add("score", score_);
            }
            if (gradeOutput_)
            {
                jsonObject.Add("grade", grade_);
            }
            return jsonObject;
        }

        public void SetId_(int value)
        {
            // The flag is set even for 0, so a 0 that was set is still sent.
            this.idOutput_ = true;
            this.id_ = value;
        }

        public int GetId_()
        {
            return this.id_;
        }

        public void SetScore_(int value)
        {
            this.scoreOutput_ = true;
            this.score_ = value;
        }

        public int GetScore_()
        {
            return this.score_;
        }

        public void SetGrade_(int value)
        {
            // The grade is written whenever this has been called, whatever the value.
            this.gradeOutput_ = true;
            this.grade_ = value;
        }

        public int GetGrade_()
        {
            return this.grade_;
        }

    }

}
