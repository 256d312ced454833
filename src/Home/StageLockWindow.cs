/*
 * Shows the gate lock screen with a countdown until the gate opens, up to three collaborator
 * icons, and two ways past the gate: asking friends or buying with gold. Awake builds a friend
 * selector and copies of the buy and purchase-complete windows under windowRoot_, then wires the
 * buy window to close this window and hand off to the complete window. Update refreshes the
 * countdown every frame and closes the window once when the time goes negative. Each show hides
 * the sub-windows and reloads the collaborator icons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Utility;

namespace Home
{
    public class StageLockWindow : WindowBase
    {
        [SerializeField]
        UnityEngine.UI.Text gateUnlockTimeText_;
        [SerializeField]
        List<RawImage> collaborators_ = null;
        [SerializeField]
        GameObject friendSelectorPrefab_ = null;
        [SerializeField]
        GameObject windowRoot_ = null;
        [SerializeField]
        GameObject lockStageBuyWindow_ = null;
        [SerializeField]
        GameObject lockStageBuyCompleteWindow_ = null;
        [SerializeField]
        Text goldCount_ = null;

        private Action showGoldWindow_;
        private LifeSelector friendSelector_;
        /// <summary>
        /// Stops Update from calling Close on every frame after the timer runs out; it is reset on
        /// each show.
        /// </summary>
        private bool closeCalled_ = false;

        public Action ShowGoldWindow { set { showGoldWindow_ = value; } }

        protected void OnDestroy()
        {
            gateUnlockTimeText_ = null;
            collaborators_.Clear();
            collaborators_ = null;
            friendSelectorPrefab_ = null;
            windowRoot_ = null;
            lockStageBuyWindow_ = null;
            lockStageBuyCompleteWindow_ = null;
        }

        protected void Awake()
        {
            /*友達選択画面*/
            var selector = Instantiate(friendSelectorPrefab_);
            selector.transform.SetParent(windowRoot_.transform , false);
            selector.SetActive(false);
            friendSelector_ = selector.GetComponent<LifeSelector>();

            /*再購入確認ウィンドウ*/
            lockStageBuyWindow_ = Instantiate(lockStageBuyWindow_);
            lockStageBuyWindow_.transform.SetParent(windowRoot_.transform , false);
            lockStageBuyWindow_.SetActive(false);

            lockStageBuyCompleteWindow_ = Instantiate(lockStageBuyCompleteWindow_);
            lockStageBuyCompleteWindow_.transform.SetParent(windowRoot_.transform , false);
            lockStageBuyCompleteWindow_.SetActive(false);

            // The buy window's gold callback is not set here; OnPushBuy sets it each time the buy
            // window opens.
            lockStageBuyWindow_.GetComponent<StageLockBuyWindow>().CloseStageLockWindow = () => Close();
            lockStageBuyWindow_.GetComponent<StageLockBuyWindow>().BuyCompleteWindow = lockStageBuyCompleteWindow_.GetComponent<StageLockBuyCompleteWindow>();
            goldCount_.text = Gold.BuyGoldDefine.GATE_KEY_PRICE.ToString(); /*ゴールド表示*/
        }

        protected override void Update()
        {
            // Seconds until the gate opens; a negative value means it has opened.
            int gateUnlockTime = ConnectionData.Instance.GateOpenTime();
            if (gateUnlockTime >= 0)
            {
                int sec;
                // Splits the seconds into days, hours, minutes and seconds; for example, 90061
                // gives 1 day, 1 hour, 1 minute and 1 second.
                int min = Math.DivRem(gateUnlockTime, 60, out sec);
                int hour = Math.DivRem(min, 60, out min);
                int day = Math.DivRem(hour, 24, out hour);
                // Shows the largest non-zero unit with the next two below it: days with hours and
                // minutes (no seconds), else hours with minutes and seconds, down to seconds
                // alone.
                if (day != 0)
                {
                    gateUnlockTimeText_.text = string.Format("{0}日{1}時間{2}分", day, hour, min);
                }
                else if (hour != 0)
                {
                    gateUnlockTimeText_.text = string.Format("{0}時間{1}分{2}秒", hour, min, sec);
                }
                else if (min != 0)
                {
                    gateUnlockTimeText_.text = string.Format("{0}分{1}秒", min, sec);
                }
                else
                {
                    gateUnlockTimeText_.text = string.Format("{0}秒", sec);
                }
            }
            else if (!closeCalled_)
            {
                Close();
                closeCalled_ = true;
            }

            base.Update();
        }

        protected override void ShowCalledTask()
        {
            lockStageBuyWindow_.SetActive(false);
            lockStageBuyCompleteWindow_.SetActive(false);
            int index = 0;
            // Only the first three textures are used. The counter is captured by the callback, so
            // the slots fill in arrival order and extra textures are dropped.
            ConnectionData.Instance.PassCollaboratorIcon((texture) =>
            {
                if (index < 3)
                {
                    collaborators_[index].texture = texture;
                    index++;
                }
            });
            closeCalled_ = false;
        }

        public void OnPushFriendRequest()
        {
            // The back key is off while the friend or login flow runs. The selector's callback and
            // the login cancel callback turn it back on, while a successful login reloads the Home
            // scene instead.
            BackKey = false;
            Sound.SoundManager.Instance.Play(Sound.SoundType.GATE_UNLOCK_REQUEST);

            if (FacebookController.Instance.IsLogin())
            {
                friendSelector_.Setup(
                    () => BackKey = true,
                    LifeSelector.MessageType.Gate);
                friendSelector_.gameObject.SetActive(true);
            }
            else
            {
                FacebookController.Instance.LoginWithWarning(
                    () => 
                    {
                        Title.LoginSequence.Start(() =>
                        {
                            GlobalValue.Instance.mapRetType = GlobalValue.enumMapRetType.type_fb_connect;
                            FacebookController.Instance.StopPictureDownload();
                            Application.LoadLevel("Home");
                        });
                    } , 
                    () => BackKey = true);
            }
        }

        public void OnPushBuy()
        {
            StageLockBuyWindow buyWindow = lockStageBuyWindow_.GetComponent<StageLockBuyWindow>();
            buyWindow.Show();
            // The lambda reads showGoldWindow_ when it is called, so it uses whatever callback
            // this window holds at that time.
            buyWindow.ShowGoldWindow = () => showGoldWindow_();
        }
    }
}
