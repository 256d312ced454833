/*
 * Fills three grade labels with the requirement for each grade of a stage. The wording is about
 * score, clear time or stage occupancy rate, chosen by the stage's evaluate type. Grade one shows
 * a threshold of zero, and grades two and three show the master thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
    public class StageEvaluateWindow : MonoBehaviour
    {
        [SerializeField] private Text grade1_ = null;
        [SerializeField] private Text grade2_ = null;
        [SerializeField] private Text grade3_ = null;

        private const string StageEvaluateScore = "スコア{0}以上";
        private const string StageEvaluateTime = "クリアタイム{0}秒以上";
        private const string StageEvaluateRate = "ステージ占有率{0}%以上";

        public void Setup(StageMaster.Response.Stage stageData)
        {
            // An evaluate type that matches none of the three cases leaves all labels with their
            // previous text.
            switch(stageData.GetEvaluateType_())
            {
                case StageMaster.Response.SCORE: // Score
                    grade1_.text = string.Format(StageEvaluateScore , "0");
                    grade2_.text = string.Format(StageEvaluateScore, stageData.GetGrade2_());
                    grade3_.text = string.Format(StageEvaluateScore, stageData.GetGrade3_());
                    break;
                case StageMaster.Response.TIME: // Time
                    grade1_.text = string.Format(StageEvaluateTime , "0");
                    grade2_.text = string.Format(StageEvaluateTime, stageData.GetGrade2_());
                    grade3_.text = string.Format(StageEvaluateTime, stageData.GetGrade3_());
                    break;
                case StageMaster.Response.RATE: // Rate
                    grade1_.text = string.Format(StageEvaluateRate , "0");
                    grade2_.text = string.Format(StageEvaluateRate, stageData.GetGrade2_());
                    grade3_.text = string.Format(StageEvaluateRate, stageData.GetGrade3_());
                    break;
            }
        }
    }
}
