/*
 * Creates a stage marker for each master stage and chains the markers into a route, then applies
 * user progress. Start instantiates stages in master data order, links each to the one after it,
 * and stores them by id. Setup walks the user's stage records in order and opens each; only the
 * final record can be marked as the deepest stage. Stage taps come back through OpenStageWindow,
 * which plays a sound and asks the window controller for the matching window.
 */
using UnityEngine;
using Utility.SerializableDictionary;
using System.Linq;

namespace Home
{
    public class StageManager : MonoBehaviour
    {
        [SerializeField] private WindowController windowController_ = null;
        [SerializeField] private TextAsset stageDataCSV_ = null;
        [SerializeField] private GameObject stagePrefab_ = null;
        [SerializableDictionaryAttribute][SerializeField] private IntStageDictionary stages_ = null;
        [SerializeField] private GameObject routeParent_ = null;
        [SerializeField] private GameObject stageClearMass_ = null;

        protected void Awake()
        {
        }

        protected void Start()
        {
            routeParent_ = new GameObject("RouteParent");
            routeParent_.transform.SetParent(transform , false);
            // back holds the previous stage so each one links to the next; the last stage created
            // is never linked, so its HasNext stays false.
            Stage back = null;
            foreach (var stageData in MasterDataManager.Instance.StageData.Values)
            {
                var stage = CreateStage(stageData);

                if (back != null)
                {
                    back.Link(stage.gameObject);
                }
                stages_.Add(stageData.GetId_() , stage);
                back = stage;
            }
        }

        /// <summary>
        /// Assumes at least one user stage record, since Current is read after the first MoveNext
        /// without checking its result.
        /// </summary>
        public void Setup()
        {
            var enumerator = ConnectionData.Instance.Stages.Values.GetEnumerator();
            Stage.RouteState routeState = Stage.RouteState.Route;
            int deepestStageID = MasterDataManager.Instance.StageData.Last().Key;
            bool complete = false;
            enumerator.MoveNext();
            while (!complete)
            {
                var userStage = enumerator.Current;
                var currentID = userStage.GetId_();
                // The enumerator is advanced before the stage is opened, so the loop knows whether
                // this is the final record. Only that record can get RouteState.Last, and only
                // when its id matches the stored deepest stage id.
                bool isLast = !enumerator.MoveNext();
                if( isLast )
                {
                    if( Utility.PlayerPrefsWrapper.DeepestStageID == currentID )
                    {
                        routeState = Stage.RouteState.Last;
                    }
                    complete = true;
                }
                stages_[currentID].Open(routeState , userStage.GetScore_() , userStage.GetGrade_() );
            } 
        }

        public Stage CreateStage( StageMaster.Response.Stage stageData )
        {
            GameObject instance = Instantiate(stagePrefab_);
            Stage stage = instance.GetComponent<Stage>();
            instance.transform.SetParent(transform , false);
            stage.Initialize(stageData , this , stageClearMass_.transform );
            return stage;
        }

        /// <summary>
        /// Opens one stage as the deepest stage, using its stored user score and grade.
        /// </summary>
        public void StageOpen(int stageID)
        {
            var userStage = ConnectionData.Instance.Stages[stageID];
            stages_[stageID].Open( Stage.RouteState.Last , userStage.GetScore_() , userStage.GetGrade_() );
        }

        public void OpenStageWindow( int stageID )
        {
            stages_[stageID].OnPushOpenStage();
        }

        public Stage GetStage(int stageID)
        {
            return stages_[stageID];
        }

        /// <summary>
        /// Stores the selected id globally before picking a window. Open and Clear show the stage
        /// window with score and grade, Lock shows the gate window, and Stop shows the end window;
        /// any other status only stores the id.
        /// </summary>
        public void OpenStageWindow( int stageID , Stage.Status status , int score , int grade )
        {
            var controller = GlobalValue.Instance;
            controller.selectedStageID = stageID;
            switch ( status )
            {
                case Stage.Status.Open:
                case Stage.Status.Clear:
                    Sound.SoundManager.Instance.Play(Sound.SoundType.STAGE);
                    windowController_.ShowStageWindow(stageID , score , grade );
                    break;
                case Stage.Status.Lock:
                    Sound.SoundManager.Instance.Play(Sound.SoundType.GATE_STAGE);
                    windowController_.ShowLockStageWindow();
                    break;
                case Stage.Status.Stop:
                    Sound.SoundManager.Instance.Play(Sound.SoundType.STAGE);
                    windowController_.ShowStageEndWindow();
                    break;
            }
        }
    }
}
