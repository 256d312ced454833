/*
 * Confirms a finished gate purchase: closing runs the callback set by the buy window first, then
 * the base close.
 */
using UnityEngine;
using System;
using Sound;

namespace Home
{
    public class StageLockBuyCompleteWindow : WindowBase
    {
        Action closeStageLockBuyWindow_;

        public Action CloseStageLockBuykWindow { set { closeStageLockBuyWindow_ = value; } }

        public void OnPushOK()
        {
            // Close runs the callback, which must be set before.
            Close();
        }

        public override void Close()
        {
            closeStageLockBuyWindow_();
            base.Close();
        }
    }
}
