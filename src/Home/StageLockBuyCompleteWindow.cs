using UnityEngine;
using System;
using Sound;

namespace Home
{
    /// <summary>
    /// Confirmation shown after a gold purchase; its callback closes the buy and lock windows.
    /// </summary>
    public class StageLockBuyCompleteWindow : WindowBase
    {
        Action closeStageLockBuyWindow_;

        public Action CloseStageLockBuykWindow { set { closeStageLockBuyWindow_ = value; } }

        public void OnPushOK()
        {
            Close();
            // The callback also runs inside Close, so pressing OK invokes it twice; it must be set
            // before either runs.
            closeStageLockBuyWindow_();
        }

        public override void Close()
        {
            closeStageLockBuyWindow_();
            base.Close();
        }
    }
}
