/*
 * A life status window that offers to request lives from friends or, when life is zero, to buy a
 * full refill. Awake hides the nested buy and completion windows and creates the selector under
 * windowRoot_. Requesting lives needs a Facebook login. If logged in, the selector is shown;
 * otherwise a login with a warning runs the login sequence again and reloads Home. Throughout,
 * BackKey is turned off while a nested dialog or flow is open and turned back on in its close
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
    public class LifeNoticeWindow : WindowBase
    {
        /// <summary>
        /// ジェムウィンドウを表示予約関数
        /// </summary>
        public System.Action ShowGoldWindow {
            set {
                showGoldWindow_ = value;
            }
        }


        [SerializeField]
        private GameObject  lifeBuyVisibleButton_;

        [SerializeField]
        private LifeBuyWindow lifeBuyWindow_;

        [SerializeField]
        private WindowBase  lifeBuyCompleteWindow_;

        [SerializeField]
        private Transform   windowRoot_;

        [SerializeField]
        private GameObject  selector_;

        // 所持ジェム数
        [SerializeField]
        private Text        goldNum_;

        private System.Action showGoldWindow_;

        protected void Awake()
        {
            lifeBuyWindow_.gameObject.SetActive(false);
            lifeBuyCompleteWindow_.gameObject.SetActive(false);
            
            // セレクタの生成
            selector_ = Instantiate( selector_ );
            selector_.transform.SetParent( windowRoot_, false );
            selector_.SetActive(false);
            
            goldNum_.text = Gold.BuyGoldDefine.LIFE_FULL_PACK_PRICE.ToString();
        }

        /// <summary>
        /// Each show hides both nested windows and works out again whether the buy button should
        /// appear.
        /// </summary>
        protected override void ShowCalledTask() {
            lifeBuyWindow_.gameObject.SetActive(false);
            lifeBuyCompleteWindow_.gameObject.SetActive(false);
            UpdateLifeBuyButtonStatus();
        }

        /// <summary>
        /// ライフ購入ボタンのステータス反映
        /// </summary>
        private void UpdateLifeBuyButtonStatus() {

            // ライフが0のとき
            if ( ConnectionData.Instance.GetLifeStatus().currentLife_ == 0 ) {
                // The buy button appears only when life is exactly 0, which matches the check in
                // OnPushBuyWindowVisible.
                lifeBuyVisibleButton_.SetActive(true);
            }else {
                lifeBuyVisibleButton_.SetActive(false);
            }
        }


        /// <summary>
        /// ライフを要求を行う
        /// </summary>
        public void OnPushLifeRequest()
        {
            // The back key stays disabled until the selector closes or the login flow is
            // cancelled.
            BackKey = false;

            Sound.SoundManager.Instance.Play(Sound.SoundType.LIFE_REQUEST);

            // Facebookにログインしていたらライフ要求の選択を表示
            if (Utility.SingletonMonobehaviour<FacebookController>.Instance.IsLogin()) {
                selector_.GetComponent<LifeSelector>().Setup( () => { 
                    BackKey = true;
                }, LifeSelector.MessageType.Request
                );
                selector_.SetActive(true);

            } else {
                // ログインしていなかったら警告付きログインダイアログを表示
                Utility.SingletonMonobehaviour<FacebookController>.Instance.LoginWithWarning(() => {
                    // Connection data is reset before the login sequence runs again for the new
                    // Facebook session.
                    ConnectionData.Instance.Initialize();
                    Title.LoginSequence.Start(() => {
                        // Set so that Home.Start, after the reload, places the player and shows
                        // the Facebook connect message.
                        GlobalValue.Instance.mapRetType = GlobalValue.enumMapRetType.type_fb_connect;
                        // Picture downloads are stopped before the scene reload.
                        Utility.SingletonMonobehaviour<FacebookController>.Instance.StopPictureDownload();
                        // 同一シーンにリロード
                        Application.LoadLevel("Home");
                    });
                },() => {
                    // Cancelling the login only turns the back key back on; the window stays open.
                    BackKey = true;
                });
            }
        }

        /// <summary>
        /// ライフ購入ウィンドウを開く
        /// </summary>
        public void OnPushBuyWindowVisible()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.BUY_BUTTON);
            
            BackKey = false;

            LifeData lifeData = ConnectionData.Instance.GetLifeStatus();
            // Same life check as LifeBuyWindow.OnPushBuy, done here before the buy window is
            // opened.
            if (lifeData.currentLife_ != 0) {
                Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.ShowErrorDialog(
                    "ライフが残っています",
                    "ライフが1以上あるため\nライフのフルセット購入が行えません。", () => {
                        BackKey = true;
                    }
                );
                return;
            }

            // 管理外でウィンドウを表示させる前後でゴールドの状態を見て表示する
            lifeBuyWindow_.ShowGoldWindow = () => {
                // This window closes before the gem window is shown.
                Close();
                        
                // ジェムウィンドウを表示
                showGoldWindow_();
            };

            // On a successful purchase the buy button is hidden, and the completion window turns
            // the back key back on when it closes.
            lifeBuyWindow_.ShowLifeBuyCompleteWindow = () => {
                BackKey = false;
                lifeBuyVisibleButton_.SetActive(false);
                lifeBuyCompleteWindow_.Show(
                            (WindowBase closeWindow) => {
                                BackKey = true;
                            }
                );
            };

            // When the buy window closes, the buy button's visibility is checked again and the
            // back key is turned back on.
            lifeBuyWindow_.Show(
                //ウィンドウが閉じられた場合はライフ表示を更新
                (WindowBase closeWindow) => {
                    UpdateLifeBuyButtonStatus();
                    BackKey = true;
                }
            );
        }


    }
}
