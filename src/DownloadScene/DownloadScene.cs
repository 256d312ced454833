/*
 * Drives the download screen through a fixed chain of steps. It creates a session, then loads the
 * stage, item, bingo and product masters one after another. When the slider is full, it loads the
 * local master and opens Title. Update runs the current step only while nextTask_ is set: it
 * clears the flag, and the step's asynchronous callbacks set it again. NextStatus moves status_
 * along StatusSequence and raises sliderMaxPercent_. Update copies the TweenValue into the slider
 * and percent text until the slider passes that ceiling.
 */
using beans;
using System.Collections.Generic;
using UITween;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace DownloadScene
{
    /// <summary>ダウンロードシーン</summary>
    public class DownloadScene : MonoBehaviour
    {
        /// <summary>ステータス</summary>
        private enum Status
        {
            /// <summary>
            /// The order of members matters. NextStatus divides each member's integer value by 5 to
            /// get the slider ceiling, so StageMasterDownload (1) gives 0.2 and Exit (5) gives 1.0.
            /// </summary>
            CreateSession,                // セッション作成
            StageMasterDownload,          // ステージマスタ
            ItemMasterDownload,           // アイテムマスタ
            BingoMasterDownload,          // ビンゴマスタ
            ProductMasterDownload,        // 商品マスタ
            Exit,                         // 終了
            /// <summary>
            /// Max has no entry in StatusSequence and no case in Update.
            /// </summary>
            Max,
        }

        /// <summary>スライダー</summary>
        [SerializeField]
        private Slider slider_;

        /// <summary>パーセント</summary>
        [SerializeField]
        private Text percent_;

        /// <summary>スライダーTween値</summary>
        private TweenValue tweenValue_;

        /// <summary>スライダー進捗までのパーセント</summary>
        private float sliderMaxPercent_;

        /// <summary>ステータス遷移マップ</summary>
        private readonly Dictionary<Status, Status> StatusSequence = new Dictionary<Status, Status>()
        {
            { Status.CreateSession,         Status.StageMasterDownload},
            { Status.StageMasterDownload,   Status.ItemMasterDownload},
            { Status.ItemMasterDownload,    Status.BingoMasterDownload},
            { Status.BingoMasterDownload,   Status.ProductMasterDownload},
            { Status.ProductMasterDownload, Status.Exit},
        };

        /// <summary>ステータス</summary>
        private Status status_;

        /// <summary>次の処理を行うか</summary>
        private bool nextTask_;

        /// <summary>初期化</summary>
        protected void Start()
        {
            status_ = Status.CreateSession;
            nextTask_ = true;

            // スライダーリセット
            slider_.value = 0;
            // A ceiling of 0 stops the tween as soon as the slider rises above zero. NextStatus
            // lifts the ceiling once the session exists.
            sliderMaxPercent_ = 0;

            tweenValue_ = GetComponent<TweenValue>();
        }

        /// <summary>更新</summary>
        protected void Update()
        {
            // 次タスク実行
            if (nextTask_)
            {
                // The flag is cleared before dispatch so each step starts once. Only the callbacks
                // given to the step, or the Exit polling branch, set it again.
                nextTask_ = false;

                switch (status_)
                {
                    case Status.CreateSession:
                        // The mask shown here stays up for the whole chain and is hidden only on
                        // the Exit branch.
                        SingletonMonobehaviour<NetAPI>.Instance.ShowMask(true);
                        this.CreateSession();
                        break;
                    case Status.StageMasterDownload:
                        this.LoadStageMaster();
                        break;
                    case Status.ItemMasterDownload:
                        this.LoadItemMaster();
                        break;
                    case Status.BingoMasterDownload:
                        this.LoadBingoMaster();
                        break;
                    case Status.ProductMasterDownload:
                        this.LoadProductMaster();
                        break;
                    // Exit polls: it sets nextTask_ again every frame until the slider reaches 1.
                    // It then hides the mask, loads the local master and loads Title.
                    case Status.Exit:
                        // スライダーが満了したらタイトルへ
                        if (slider_.value >= 1f)
                        {
                            SingletonMonobehaviour<NetAPI>.Instance.ShowMask(false);
                            MasterDataManager.Instance.LoadLocalMaster();
                            Application.LoadLevel("Title");
                        }
                        else
                        {
                            nextTask_ = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            // 更新
            // 現在までのパーセントより、表示中のパーセンテージが大きくなったら終了
            // ※ これをしないと、ローカル読み込みが早すぎて表示がバグる
            if (slider_.value > sliderMaxPercent_)
            {
                // Once the slider passes the current ceiling, the tween stops and the slider keeps
                // its value. The next NextStatus raises the ceiling and restarts the tween.
                tweenValue_.Stop();
            }
            else
            {
                // Slider進捗更新
                slider_.value = tweenValue_.Current;

                // Percent更新
                int per = (int)(tweenValue_.Current * 100);
                // The value is truncated, not rounded: a Current of 0.456 shows as 45.
                percent_.text = (per).ToString();
            }
        }

        /// <summary>セッション作成</summary>
        private void CreateSession()
        {
            SingletonMonobehaviour<NetAPI>.Instance.CreateSession(
                () =>
                {
                    // The tween is started here, and NextStatus then moves to StageMasterDownload
                    // with a ceiling of 0.2. nextTask_ is set last, so the next Update dispatches
                    // the stage master load.
                    tweenValue_.Play();
                    this.NextStatus();

                    this.nextTask_ = true;
                }, false
            );
        }

        /// <summary>ステージマスタを読み込み</summary>
        private void LoadStageMaster()
        {
            // NextStatus advances the step and NextTask re-arms Update. If only NextTask runs,
            // status_ is unchanged and the next Update starts the same load again. The item, bingo
            // and product loaders below follow the same pattern.
            MasterDataManager.Instance.LoadStageMaster(
                this.NextStatus,
                this.NextTask,
                dialog:false,
                mask:true
            );
        }

        /// <summary>アイテムマスタを読み込み</summary>
        private void LoadItemMaster()
        {
            MasterDataManager.Instance.LoadItemMaster(
                this.NextStatus,
                this.NextTask,
                dialog:false,
                mask:true
            );
        }

        /// <summary>ビンゴマスタを読み込み</summary>
        private void LoadBingoMaster()
        {
            MasterDataManager.Instance.LoadBingoMaster(this.NextStatus, this.NextTask, dialog: false, mask: true);
        }

        /// <summary>商品マスタ</summary>
        private void LoadProductMaster()
        {
            MasterDataManager.Instance.LoadProductMaster(
                this.NextStatus,
                this.NextTask,
				dialog: false,
				mask:true
            );
        }

        /// <summary>次ステータスを指定</summary>
        private void NextStatus()
        {
            // This throws KeyNotFoundException once status_ is Exit, so it must only be called
            // from the session and master steps. For example, moving to ItemMasterDownload (2)
            // sets the ceiling to 2 / 5 = 0.4.
            status_ = StatusSequence[status_];

            // スライダータイマー更新
            sliderMaxPercent_ = (int)status_ / 5f;
            tweenValue_.Restart();
        }

        /// <summary>次のタスクへ</summary>
        /// <param name="status">成功状態</param>
        private void NextTask(NetAPI.Status status)
        {
            // The status argument is ignored, so nextTask_ is set for both success and failure.
            // The step that runs next depends only on whether NextStatus ran.
            nextTask_ = true;
        }
    }
}
