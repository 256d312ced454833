using UnityEngine;

namespace Utility
{
    /// <summary>
    /// The device's back key and leaving the app.
    /// </summary>
    public class Platform : SingletonMonobehaviour<Platform>
    {
        /// <summary>
        /// The Android back key, which Unity reports as the Escape key.
        /// </summary>
        public bool IsBackKey()
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }

        public static void Exit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Asks the player first, through the error dialog layer, and leaves the app on OK.
        /// </summary>
        public static void ExitWithDialog()
        {
            beans.NetAPI.Instance.ShowErrorDialog("終了確認", "ゲームを終了します。", Exit);
        }
    }
}
