/*
 * Starts SmartBeat in Awake, enabled or not by a stored player preference, then sets its logging
 * and screenshot options and forwards app pause changes.
 */
using UnityEngine;
using Utility;

namespace SmartBeat
{
    public class SmartBeatBehaviour : MonoBehaviour
    {
        private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";

        void Awake()
        {
            SmartBeat.init(APP_KEY,IsEnabled());

            init();
        }

        void init()
        {
            SmartBeat.disableScreenshot();
            SmartBeat.enableLog();
            SmartBeat.enableLogRedirect("Unity");
        }
        
        bool IsEnabled()
        {
            return PlayerPrefsWrapper.SmartBeat;
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Unity passes true when the app is paused and false when it resumes; the flag goes to
            // the SDK unchanged.
            SmartBeat.onPause(pauseStatus);
        }
    }
}
