/*
 * Builds and drives one stage marker on the home map. StageManager calls Initialize with master
 * data to place the marker, record its course points and pick its first Status, then calls Link
 * with the following stage, which appends that stage's position and lays line segments along a
 * curve through the points. Later, Open moves the Status one step based on user progress. Each
 * change goes to the StageIcon and to the active MapLines under lineRoot_. Taps go through
 * OnPushOpenStage back to the manager with the stored score and grade, while StageDataParser
 * separately reads one comma-separated stage record.
 */
using UnityEngine;
using ScriptableObjectData;
using System.Collections.Generic;
using System.Linq;

namespace Home
{
    public class Stage : MonoBehaviour
    {
        /// <summary>
        /// Stays -1 until Initialize copies the master id. The id is the key into the in-game stage
        /// parameter table and is passed back to the manager on taps.
        /// </summary>
        [SerializeField] private int id_ = -1;
        [SerializeField] private GameObject nextStage_ = null;
        [SerializeField] private GameObject lineRoot_ = null;
        [SerializeField] private StageManager stageManager_ = null;
        [SerializeField] private UnityEngine.UI.Text stageText_ = null;
        [SerializeField] private int score_ = 0;
        [SerializeField] private int grade_ = 0;
        /// <summary>
        /// World points the route passes through, in order: this stage's own position, then each
        /// master route point, then (after Link) the next stage's position.
        /// </summary>
        [SerializeField] private List<Vector3> coursePositions_ = null;
        [SerializeField] private StageIcon icon_ = null;
        [SerializeField] private GameObject mapLinePrefab_ = null;
        [SerializeField] private Status status_ = new Status();
        [SerializeField] private StageIconData stageIconData_ = null;

        /// <summary>
        /// Route marks a stage before the user's deepest stage, and Last marks the deepest one;
        /// Open uses this to pick Open over Clear, or Lock over Unlock.
        /// </summary>
        public enum RouteState
        {
            Route ,
            Last
        }

        private enum ClearState
        {
            Over ,
            Equal ,
            Under
        }

        public enum Status
        {
            Close ,
            Open ,
            Clear ,
            HideLock , // ゲートロック時の選択不可ステージ
            Lock , // ゲートロック時の選択可能ステージ
            Unlock , // ゲートロック時で一つ前のステージまでクリアしたが現在出現してないステージ
            StopClose,
            Stop
        }

        // external
        public List<Vector3> CousePositions { get { return coursePositions_; } }

        public bool HasNext()
        {
            return nextStage_ != null;
        }

        /// <summary>
        /// Route points become child objects so they move with the marker, and their world
        /// positions are copied into the course list in master order.
        /// </summary>
        public void Initialize(StageMaster.Response.Stage stageData , StageManager stageManager , Transform stageClearMass)
        {
            id_ = stageData.GetId_();
            stageManager_ = stageManager;
            name = stageData.GetName_();
            transform.position = new Vector3(stageData.GetPosition_().GetX_() , stageData.GetPosition_().GetY_());
            coursePositions_ = new List<Vector3>();
            coursePositions_.Add(transform.position);
            foreach (var item in stageData.GetRoute_())
            {
                var routePostion = new GameObject("Route");
                routePostion.transform.SetParent(transform , false);
                routePostion.transform.position = new Vector3(item.GetX_() , item.GetY_());
                coursePositions_.Add(routePostion.transform.position);
            }

            // Gate and stop stages start in their own hidden states. Every other type starts as
            // Close and gets a map icon chosen by its clear rule.
            status_ = Status.Close;
            if (stageData.GetType_() == StageMaster.Response.Stage.STAGE_TYPE_GATE)  // ロック状態
            {
                status_ = Status.HideLock;
            }
            else if( stageData.GetType_() == StageMaster.Response.Stage.STAGE_TYPE_STOP ) // 出現させない状態
            {
                status_ = Status.StopClose;
            }
            else
            {
                // The in-game parameter table is indexed by the stage id, so each normal stage
                // needs an entry there.
                var stageParameter = MasterDataManager.Instance.InGameStageData[id_];
                icon_.SetStageIcon(stageIconData_.GetMapIcon(stageParameter.GetSetting_().GetClearRule_()));
            }

            stageText_.text = name;
            icon_.IconSet(status_);
            // worldPositionStays is true, so the cleared marker keeps its on-screen place but
            // leaves this stage's hierarchy for the shared parent.
            icon_.Cleard.transform.SetParent(stageClearMass , true);
        }

        /// <summary>
        /// Must run after Initialize, because it appends to the course list built there and lays
        /// the lines from it.
        /// </summary>
        public void Link(GameObject nextStage)
        {
            nextStage_ = nextStage;
            coursePositions_.Add(nextStage.transform.position);
            CreateNextStageLine();
        }

        private void CreateNextStageLine()
        {
            CreateNextStageLine(lineRoot_ , mapLinePrefab_ , coursePositions_);
            RouteStateUpdate(status_);
        }

        /// <summary>
        /// Samples the curve in steps of 0.1 for t from 0 up to Count, so a three-point course
        /// gives 30 samples. A new segment starts whenever the whole-degree direction from the
        /// current segment's start to a sample changes, and the previous segment is stretched to
        /// reach that sample.
        /// </summary>
        public static void CreateNextStageLine( GameObject lineRoot , GameObject linePrefab , List<Vector3> coursePosition )
        {
            var firstPos = lineRoot.transform.TransformPoint(Vector3.zero);
            var tmpPos = Vector3.zero;
            int oldAngle = 0;
            MapLine line = null;
            for (float i = 0; i < coursePosition.Count; i += 0.1f)
            {
                tmpPos = MathfUtils.Curve.B_Ppline3(ref coursePosition , i);

                // 角度計算
                float x0 = tmpPos.x - firstPos.x;
                float y0 = tmpPos.y - firstPos.y;
                // Atan2 gives the direction from the segment start, and 90 is subtracted so the
                // prefab's up axis lies along it; a sample directly to the right gives 0 − 90 =
                // −90 degrees.
                float TARGET_ANGLE = (Mathf.Atan2(y0 , x0) * Mathf.Rad2Deg) - 90.0f;

                // The first sample starts the first segment.
                if ( line == null )
                {
                    var go = Instantiate(linePrefab);
                    go.transform.SetParent(lineRoot.transform , false);
                    go.transform.position = firstPos;  // 最初の位置
                    go.transform.rotation = Quaternion.Euler(0 , 0 , TARGET_ANGLE); // 最初の角度

                    // 前回の角度を保存しておく
                    line = go.GetComponent<MapLine>();
                    oldAngle = (int)TARGET_ANGLE;
                }

                // 現在の角度と前回の角度が違ったら新しいルートを作る
                if (oldAngle != (int)TARGET_ANGLE)
                {
                    // The length is measured in lineRoot local space, so Height works in the same
                    // units as the segment's parent.
                    var postion = lineRoot.transform.InverseTransformPoint(tmpPos) - lineRoot.transform.InverseTransformPoint(firstPos);
                    line.Height(postion.magnitude);
                    var go = Instantiate(linePrefab);
                    go.transform.SetParent(lineRoot.transform , false);
                    go.transform.position = tmpPos;  // 現在の終端位置を最初の位置にする
                    go.transform.rotation = Quaternion.Euler(0 , 0 , TARGET_ANGLE); // 現在の角度

                    // 現在の角度を保存しておく
                    line = go.GetComponent<MapLine>();
                    oldAngle = (int)TARGET_ANGLE;
                    firstPos = tmpPos; // 現在の終端位置を最初の位置にする
                }
            }

            // The last segment is stretched to the final course point, not the last sample; with
            // fewer than one sample line stays null.
            var lastPostion = lineRoot.transform.InverseTransformPoint(coursePosition.Last()) - lineRoot.transform.InverseTransformPoint(firstPos);
            line.Height(lastPostion.magnitude);
        }

        /// <summary>
        /// Applies the stage's stored status to each active MapLine under lineRoot_, so the lines
        /// leaving this stage match its state.
        /// </summary>
        private void RouteStateUpdate(Status status)
        {
            var lines = lineRoot_.GetComponentsInChildren<MapLine>();
            foreach (var line in lines)
            {
                line.SetState(status_);
            }
        }

        /// <summary>
        /// Unlock and StopClose stages ignore taps. Every other state goes to the manager, which
        /// picks the window to show, if any.
        /// </summary>
        public void OnPushOpenStage()
        {
            if(status_ == Status.StopClose || status_ == Status.Unlock )
            {
                return;
            }
            stageManager_.OpenStageWindow( id_ , status_ , score_ , grade_);
        }

        /// <summary>
        /// Advances the state one step. HideLock becomes Lock for the deepest stage, else Unlock;
        /// Lock becomes Unlock; Close becomes Open for the deepest stage, else Clear, and shows the
        /// grade; StopClose becomes Stop. Other states return early without refreshing the icon or
        /// lines, but score and grade are still stored.
        /// </summary>
        public void Open(RouteState  routeState , int score = 0 , int grade = 0 )
        {
            score_ = score;
            grade_ = grade;
            switch ( status_ )
            {
                case Status.HideLock :
                    status_ = routeState == RouteState.Last ? Status.Lock : Status.Unlock;
                    break;
                case Status.Lock : 
                    status_ = Status.Unlock;
                    RouteStateUpdate(status_);
                    break;
                case Status.Close: 
                    status_ = routeState == RouteState.Last ? Status.Open : Status.Clear;
                    icon_.SetGrade(grade_);
                    break;
                case Status.StopClose:
                    status_ = Status.Stop;
                    break;
                default:
                    return;
            }
            icon_.IconSet(status_);
            RouteStateUpdate(status_);
        }
    }

    /// <summary>
    /// Reads one record: name, x/y position, route count, that many x/y route points, a lock flag
    /// (1 means locked), then text. For example, "A,1/2,1,3/4,1,Hi" gives position (1,2,0), one
    /// route point (3,4,0), Lock true and Text "Hi". Too few fields throw from the array index or
    /// from Parse.
    /// </summary>
    public struct StageDataParser
    {
        private string objectName_;
        private Vector3 stagePosition_;
        private int routeNums_;
        private List<Vector3> routePositions_;
        private bool lock_;
        private string text_;

        /// <summary>
        /// Every field is assigned first because a struct constructor has to assign all fields
        /// before it can use the property setters below.
        /// </summary>
        public StageDataParser(string stageData )
        {
            objectName_ = null;
            stagePosition_ = Vector3.zero;
            routeNums_ = 0;
            lock_ = false;
            text_ = null;
            routePositions_ = new List<Vector3>();

            string[] stageDataSplit = stageData.Split(',');
            int field = 0;
            ObjectName = stageDataSplit[field++];
            string[] pos = stageDataSplit[field++].Split('/');
            StagePosition = new Vector3(float.Parse(pos[0]) , float.Parse(pos[1]) , 0);
            RouteNums = int.Parse(stageDataSplit[field++]);
            for( int i = 0 ; i < RouteNums ; i ++ )
            {
                string[] routePos = stageDataSplit[field++].Split('/');
                AddRoutePosition(new Vector3(float.Parse(routePos[0]) , float.Parse(routePos[1]) , 0));
            }
            Lock = int.Parse(stageDataSplit[field++]) == 1;
            Text = stageDataSplit[field++];
        }

        public string ObjectName { get { return objectName_; } private set { objectName_ = value; } }
        public Vector3 StagePosition { get { return stagePosition_; } private set { stagePosition_ = value; } }
        public int RouteNums { get { return routeNums_; } private set { routeNums_ = value; } }
        public List<Vector3> RoutePositions { get { return routePositions_; } }
        private void AddRoutePosition(Vector3 routePosition )
        {
            routePositions_.Add(routePosition);
        }
        public bool Lock { get { return lock_; } private set { lock_ = value; } }
        public string Text { get { return text_; } private set { text_ = value; } }
    }
}
