/*
 * Confirms buying a gate key for gold and sends the purchase request. A response with status code
 * 111 closes this window and the lock window and asks for the gold window. Otherwise the result is
 * stored, the user's gold is refetched, and the completion window is shown with a callback that
 * closes this window and the lock window. The owner must set the callbacks and the completion
 * window before a purchase.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Home
{
    public class StageLockBuyWindow : WindowBase
    {
        [SerializeField]
        Text goldNum_;

        private Action showGoldWindow_;
        private Action closeStageLockWindow_;
        private StageLockBuyCompleteWindow buyCompleteWindow_;

        public Action ShowGoldWindow { set { showGoldWindow_ = value; } }
        public Action CloseStageLockWindow { set { closeStageLockWindow_ = value; } }
        public StageLockBuyCompleteWindow BuyCompleteWindow { set { buyCompleteWindow_ = value; } }

        protected void Start()
        {
            goldNum_.text = Gold.BuyGoldDefine.GATE_KEY_PRICE.ToString();
        }

        public void OnPushBuy()
        {
            Sound.SoundManager.Instance.Play(Sound.SoundType.BUY_BUTTON);

            GateOpen.Request request = new GateOpen.Request();
            // A new GUID for each tap gives each purchase request its own token.
            request.SetRequestToken_(Guid.NewGuid().ToString());
            beans.NetAPI.Instance.RunGateOpenBuy(request, (response) =>
            {
                if (response.GetStatus_().GetCode_() == 111)
                {
                    Close();
                    closeStageLockWindow_();
                    showGoldWindow_();
                    return;
                }

                ConnectionData.Instance.SetGateOpenBuy(response);
                UpdateUserGold();
            });
        }

        private void UpdateUserGold()
        {
            Gold.Request request = new Gold.Request();
            beans.NetAPI.Instance.RunUserGold(request, (response) =>
            {
                ConnectionData.Instance.SetUserGoldResponse(response);
                // The close callback is assigned only after the gold refetch returns, just before
                // the completion window is shown.
                buyCompleteWindow_.CloseStageLockBuykWindow = () =>
                    {
                        Close();
                        closeStageLockWindow_();
                    };
                buyCompleteWindow_.Show();
            }, true, true, null);
        }
    }
}
