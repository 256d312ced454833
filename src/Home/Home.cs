/*
 * Runs the home map scene. On start it sets up BGM, the map, stages and characters, then places or
 * animates the player according to GlobalValue.mapRetType, which records how the scene was
 * reached. Each frame in which no window is open, it checks for a gate unlock and plays the
 * next-area opening, and the back key offers to exit. touchGuard_ is turned on to block input
 * during animations and turned off in their completion callbacks. gateOpenEffect_ stops the gate
 * check from starting again while a request or animation is still pending.
 */
using UnityEngine;

namespace Home
{
    public class Home : MonoBehaviour
    {
        [SerializeField]
        private StageManager        stageManager_;

        [SerializeField]
        private CharacterManager    characterManager_;

        [SerializeField]
        private WindowController    windowController_;

        [SerializeField]
        private MapBGManager        mapManager_;

        [SerializeField]
        private MapScrollControl    mapScrollControl_;

        [SerializeField]
        private GameObject          touchGuard_;

        [SerializeField]
        private TutorialMap         tutorialMap_;

        /// <summary>
        /// Static, so its value survives reloads of this scene. It is set only through CheckMessage
        /// and read in OnApplicationPause to decide whether to refresh messages on resume.
        /// </summary>
        static private bool checkMessage_ = true;

        //ゲート開放演出中
        private bool gateOpenEffect_ = false;

        /// <summary>
        /// メッセージチェックセット用
        /// </summary>
        static public bool CheckMessage {
            // Write-only, since the value is only consulted inside this class.
            set {
                checkMessage_ = value;
            }
        }


        void Start()
        {   
            //チュートリアルマップ非表示
            tutorialMap_.gameObject.SetActive(false);

            Sound.SoundManager.Instance.Play(Sound.SoundType.MAP_BGM);

            mapManager_.Setup();

            touchGuard_.SetActive(false);

            // Stages must be set up before characters, because friend placement in
            // CharacterManager.Setup positions friends through the stage manager.
            stageManager_.Setup();
            characterManager_.Setup(stageManager_);

            GlobalValue global = GlobalValue.Instance;

            // Each case chooses where the player stands, whether the move is animated and which
            // window, if any, opens first.
            switch (global.mapRetType) {
                case GlobalValue.enumMapRetType.type_non:
                    characterManager_.SetPlayerPosition(stageManager_, ConnectionData.Instance.DeepestStageID ,mapScrollControl_);
                    break;

                case GlobalValue.enumMapRetType.type_boot:

                    characterManager_.SetPlayerPosition(stageManager_, ConnectionData.Instance.DeepestStageID, mapScrollControl_);

                    //課金処理の割り込み
                    Gold.PurchaseObserver observer = GameObject.FindWithTag("PurchaseObserver").GetComponent<Gold.PurchaseObserver>();
                    // A pending purchase takes priority over the information window, and closing
                    // its error dialog goes straight into the gem purchase flow.
                    if (observer.IsExistenceTransaction) {

                        Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.ShowErrorDialog(
                            "ジェム購入エラー", 
                            "未完了の課金処理が存在するため処理を行います。", 
                            () => {
                                windowController_.ShowGoldWindowBirthCheck();
                            }
                        );

                    } else {
                        // 情報を表示させる
                        windowController_.ShowInformationWindow();
                    }
                    break;
                case GlobalValue.enumMapRetType.type_fb_connect:
                    characterManager_.SetPlayerPosition(stageManager_, ConnectionData.Instance.DeepestStageID ,mapScrollControl_);
                    windowController_.ShowFBConnectMessage();
                    break;

                case GlobalValue.enumMapRetType.type_close:
                    
                    // キャラの移動分が行われるなら演出を行う
                    if (global.CharacterAnimation) {
                        // The player is first placed at the stage just played and then animated
                        // from there; the guard blocks touches until the move callback runs.
                        touchGuard_.SetActive(true);
                        characterManager_.SetPlayerPosition(stageManager_, global.selectedStageID, mapScrollControl_);
                        characterManager_.MovePlayer(stageManager_, global.selectedStageID, mapScrollControl_,
                            () => {
                                touchGuard_.SetActive(false);
                            }
                        );
                        // Cleared as soon as the coroutine starts, not when it ends, so the next
                        // return to the map takes the non-animated branch.
                        global.CharacterAnimation = false;
                    } else {
                        // The player is placed at the deepest stage without a scroll control, and
                        // the view is then centred on the stage just played.
                        characterManager_.SetPlayerPosition(stageManager_, ConnectionData.Instance.DeepestStageID, null);
                        mapScrollControl_.SetPosition(stageManager_.GetStage(GlobalValue.Instance.selectedStageID).transform.position);
                    }
                    break;

                case GlobalValue.enumMapRetType.type_clear:
                    // キャラの移動分が行われるなら演出を行う
                    if (global.CharacterAnimation) {
                        touchGuard_.SetActive(true);
                        characterManager_.SetPlayerPosition(stageManager_, global.selectedStageID, mapScrollControl_);

                        characterManager_.MovePlayer(stageManager_, global.selectedStageID, mapScrollControl_,
                            () => {
                                // After the move, the window for the following stage opens. For
                                // example, clearing stage 5 opens stage 6.
                                stageManager_.OpenStageWindow( global.selectedStageID+1 );
                                touchGuard_.SetActive(false);
                            }
                        );
                        
                        global.CharacterAnimation = false;
                    } else {
                        characterManager_.SetPlayerPosition(stageManager_, ConnectionData.Instance.DeepestStageID, null);
                        // Opens the next stage only if it is already unlocked. With stage 5
                        // selected and deepest stage 6, stage 6 opens; with stage 6 selected and
                        // deepest stage 6, nothing opens.
                        if ( global.selectedStageID+1 <= ConnectionData.Instance.DeepestStageID )
                            stageManager_.OpenStageWindow(global.selectedStageID+1);
                        mapScrollControl_.SetPosition(stageManager_.GetStage(GlobalValue.Instance.selectedStageID).transform.position);
                    }
                    break;

                case GlobalValue.enumMapRetType.type_failed:
                    
                    characterManager_.SetPlayerPosition(stageManager_, ConnectionData.Instance.DeepestStageID, null);
                    mapScrollControl_.SetPosition(stageManager_.GetStage(GlobalValue.Instance.selectedStageID).transform.position);
                    break;

                case GlobalValue.enumMapRetType.type_retry:
                    // Retry reopens the window of the same stage, not the next one.
                    stageManager_.OpenStageWindow(global.selectedStageID);

                    characterManager_.SetPlayerPosition(stageManager_, ConnectionData.Instance.DeepestStageID, null);
                    mapScrollControl_.SetPosition(stageManager_.GetStage(GlobalValue.Instance.selectedStageID).transform.position);
                    break;

                case GlobalValue.enumMapRetType.type_tutorial:
                    // The tutorial uses fixed stage IDs: the player starts at stage 1, and after
                    // the tutorial map finishes and the move ends, stage 2's window opens.
                    touchGuard_.SetActive(true);

                    characterManager_.SetPlayerPosition(stageManager_, 1, mapScrollControl_);
                    tutorialMap_.Show(
                        () => {
                            characterManager_.MovePlayer(stageManager_, 1, mapScrollControl_,
                                () => {
                                    touchGuard_.SetActive(false);
                                    stageManager_.OpenStageWindow(2);
                                }
                            );
                        }
                    );
                    break;
                default:
                    break;
            }

        }

        protected void Update()
        {   
            //通常ウィンドウ中でないかつゲート開放演出中でないかつ（ゲート開放のチェック）
            if ( !windowController_.IsWindowActive() && !gateOpenEffect_) {   

                // This is entered either when a gate is open or when a gate opening left over from
                // login still needs to be shown.
                if ( ConnectionData.Instance.IsGateOpen() || ConnectionData.Instance.LoginGateOpenEffect )
                {   
                    // Set before anything else so that the following frames skip this block until
                    // the request or animation clears it.
                    gateOpenEffect_ = true;
                    //ゲートが解除時刻を過ぎている場合
                    if (ConnectionData.Instance.GateUnlockTime != 0)
                    {   
                        // A non-zero unlock time triggers a refresh of gate info from the server.
                        // Clearing the flag in the callback lets the next frame check again with
                        // the updated data.
                        GateInfo.Request request = new GateInfo.Request();
                        // Each gate request gets a fresh GUID as its token.
                        request.SetRequestToken_( System.Guid.NewGuid().ToString() );
                        Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.RunGateInfo(request, (GateInfo.Response response) => {
                            ConnectionData.Instance.SetGateInfo(response);
                            gateOpenEffect_ = false;
                        } ,true,true);
                    }else
                    {
                        // The login effect is consumed here so it plays only once.
                        ConnectionData.Instance.LoginGateOpenEffect = false;
                        touchGuard_.SetActive(true);
                        NextAreaOpen();
                    }
                    // Returning skips the back-key check for the frame in which a gate sequence
                    // starts.
                    return;
                }

            }

            // Back Keyが押された（AndroidだけでUnityEditorではPCキーボードのESCキーに割り当てられている）
            if (!windowController_.IsWindowActive() && Utility.SingletonMonobehaviour<Utility.Platform>.Instance.IsBackKey()) {      
                // The exit dialog is offered only when no window is open, so while a window is
                // open the back key does not offer to exit.
                Utility.Platform.ExitWithDialog();
            }
        }

        /// <summary>
        /// 次のエリアのステージをアンロックする
        /// </summary>
        private void NextAreaOpen() {

            // Captured before AddNextStageData runs, because that call can change DeepestStageID;
            // the comparison below depends on the old value.
            int lockStageID = ConnectionData.Instance.DeepestStageID;
            stageManager_.StageOpen( lockStageID );       
            Sound.SoundManager.Instance.Play(Sound.SoundType.GATE_CLEAR);
            
            // Everything in this callback waits until the map's clear animation for the locked
            // stage has finished.
            mapManager_.ClearStage( lockStageID, () => {

                ConnectionData.Instance.AddNextStageData();

                //次のステージが最深ステージと違っているとき再度ステージOpen
                if (lockStageID != ConnectionData.Instance.DeepestStageID) {
                    stageManager_.StageOpen(ConnectionData.Instance.DeepestStageID);

                    // The flag and touch guard are released only when the move finishes, so Update
                    // cannot start another gate sequence during the animation.
                    characterManager_.MovePlayer(stageManager_, lockStageID, mapScrollControl_ ,() => {
                        gateOpenEffect_ = false;
                        touchGuard_.SetActive(false);     
                    });
                }else {
                    gateOpenEffect_ = false;
                    touchGuard_.SetActive(false);
                }        
                
                // Gate info is cleared only after the new stage is added, and then the message
                // lists are refreshed.
                ConnectionData.Instance.GateInfoClear();
                UpdateMessageList();

            });
        }

        public void OnButtonGamePlay()
        {
        }

        /// <summary>
        /// アプリケーションがポーズ（バックグラウンドへ移行／復帰時）が呼べれた時の処理
        /// </summary>
        /// <param name="pause"></param>
        protected void OnApplicationPause(bool pause)
        {
            // Messages are refreshed only on resume, when the static flag allows it and the NetAPI
            // mask is not showing.
            if (!pause && checkMessage_ && !Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.IsShowMask()) {
                UpdateMessageList();
            }
        }

        /// <summary>
        /// メッセージの取得
        /// </summary>
        private void UpdateMessageList()
        {
            // ステータスの更新
            MessageList.Request request = new MessageList.Request();
            // The information list is fetched only after the message list response has been
            // stored, so the two refreshes run one after the other.
            Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.RunMessageList(request, (MessageList.Response response) => {
                ConnectionData.Instance.SetMessageList(response);
                UpdateInfoList();
            });
        }

        /// <summary>
        /// インフォメーションメッセージの取得
        /// </summary>
        private void UpdateInfoList()
        {
            // 情報メッセージの取得
            Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.RunInfoList((InfoList.Response response) => {
                ConnectionData.Instance.SetInfoList(response);
            });
        }

        /// <summary>
        /// 電池アイコンが選ばれた時の音再生
        /// </summary>
        public void OnPushLifeIcon()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.LIFE_ICON);
        }

        /// <summary>
        /// ジェムアイコンが選ばれた時の音再生
        /// </summary>
        public void OnPushGoldIcon()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.GOLD_ICON);
        }

        /// <summary>
        /// 封筒アイコンが選ばれた時の音再生
        /// </summary>
        public void OnPushMessageIdon()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.MAIL_ICON);
        }

        /// <summary>
        /// ビンゴアイコンが選ばれた時の音再生
        /// </summary>
        public void OnPushBingoIcon()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.BINGO_ICON);
        }

        /// <summary>
        /// オプションが選ばれた時の音再生
        /// </summary>
        public void OnPushOption()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.OPTION_BUTTON);
        }    

    }
}
