/*
 * A confirmation window for buying a full life refill with gems. OnPushBuy refuses when any life
 * remains; otherwise it sends a LifeBuy request. A gem shortage closes the window and runs the
 * gem-window action. On success the result is stored, the gem balance is fetched again, and the
 * window then closes and runs the completion action. The opener sets both actions through the
 * setter-only properties before showing the window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
    public class LifeBuyWindow : WindowBase
    {
        /// <summary>
        /// ジェムウィンドウを表示予約関数
        /// </summary>
        public System.Action ShowGoldWindow {
            set {
                showGoldWindow_ = value;
            }
        }

        /// <summary>
        /// ライフ購入完了ウィンドウを表示予約関数
        /// </summary>
        public System.Action ShowLifeBuyCompleteWindow {
            set {
                showLifeBuyCompleteWindow_ = value;
            }
        }

        // 所持ジェム数
        [SerializeField]
        private Text goldNum_;

        private System.Action showGoldWindow_;
        private System.Action showLifeBuyCompleteWindow_;

        protected void Start()
        {
            // Shows the price of the full pack from a constant, not the player's gem balance.
            goldNum_.text = Gold.BuyGoldDefine.LIFE_FULL_PACK_PRICE.ToString();
        }

        /// <summary>
        /// 購入ボタンを押したときに呼ばれる
        /// </summary>
        public void OnPushBuy()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.BUY_BUTTON);

            LifeData lifeData = ConnectionData.Instance.GetLifeStatus();
            // Example: currentLife_ 0 goes on to buy, while 1 or more shows the error dialog and
            // stops.
            if (lifeData.currentLife_ != 0) {
                // The back key is disabled while the dialog is up and enabled again in its close
                // callback.
                BackKey = false;

                Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.ShowErrorDialog(
                "ライフが残っています",
                "ライフが1以上あるため\nライフのフルセット購入が行えません。", () => {
                    Close();
                    BackKey = true;
                });
                return;
            }
            
            LifeBuy.Request request = new LifeBuy.Request();
            // Each purchase request gets a fresh GUID token.
            request.SetRequestToken_( System.Guid.NewGuid().ToString() );
            // 購入を行う
            Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.RunLifeBuy(request, (LifeBuy.Response response) => {

                // ジェム不足がレスポンスで帰ってきた
                if (response.GetStatus_().GetCode_() == 111) {
                    // Status code 111 is handled as a gem shortage: this window closes first, then
                    // the gem window action runs.
                    Close();
                    showGoldWindow_();
                }else {
                    ConnectionData.Instance.SetLifeBuy(response);
                    UpdateUserGold();
                }
            });
        }

        /// <summary>
        /// ジェムの所持数の更新
        /// </summary>
        private void UpdateUserGold()
        {
            // ユーザージェムの取得
            Gold.Request request = new Gold.Request();
            Utility.SingletonMonobehaviour<beans.NetAPI>.Instance.RunUserGold(request, (Gold.Response response) => {
                ConnectionData.Instance.SetUserGoldResponse(response);
                // Closing waits until the gem balance has been fetched, so the completion window
                // opens after the new balance is stored.
                Close();
                showLifeBuyCompleteWindow_();
            }, true, true);
        }
    }
}
