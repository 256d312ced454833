/*
 * Stores every setting in PlayerPrefs as a string and parses it back, falling back to a default
 * when the text is missing or unreadable. Initialize writes all the defaults once, gated on the
 * FirstBoot key being absent.
 */
using System.Globalization;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// The settings kept on the device. Each setter saves PlayerPrefs at once, so a value
    /// survives a restart of the app.
    /// </summary>
    public static class PlayerPrefsWrapper
    {
        private const string BGM_VOLUME = "BgmVolume";
        private const string SE_VOLUME = "SeVolume";
        private const string DEEPEST_STAGE_ID = "DeepestStageID";
        private const string FACEBOOK_CONNECT = "FacebookConnect";
        private const string FIRST_BOOT = "FirstBoot";
        private const string NOTIFICATION = "Notification";
        private const string SMART_BEAT = "SmartBeat";
        private const string UUID_KEY = "UUID";

        /// <summary>
        /// Stores the defaults of the settings not saved yet: full volumes, first boot,
        /// notifications on.
        /// </summary>
        public static void Initialize()
        {
            // FirstBoot is written last, and each setter saves at once, so if the app stops
            // partway through, the key is still absent and the defaults are written again on the
            // next start.
            if (!PlayerPrefs.HasKey(FIRST_BOOT))
            {
                BgmVolume = 1f;
                SeVolume = 1f;
                DeepestStageID = 0;
                FacebookConnect = false;
                Notification = true;
                SmartBeat = false;
                // Initialize only ever sets this to true.
                FirstBoot = true;
            }
        }

        public static float BgmVolume
        {
            get { return GetFloat(BGM_VOLUME, 1f); }
            // Invariant culture keeps the decimal point, so 0.5 is saved as "0.5" whatever the
            // device's locale, which is the form GetFloat parses.
            set { Set(BGM_VOLUME, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static float SeVolume
        {
            get { return GetFloat(SE_VOLUME, 1f); }
            set { Set(SE_VOLUME, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static int DeepestStageID
        {
            // The ID is stored as text and read through GetFloat, then truncated: "12" reads as
            // 12f and returns 12.
            get { return (int)GetFloat(DEEPEST_STAGE_ID, 0); }
            set { Set(DEEPEST_STAGE_ID, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static bool FacebookConnect
        {
            get { return GetBool(FACEBOOK_CONNECT, false); }
            // Writes "True" or "False", which bool.TryParse reads back.
            set { Set(FACEBOOK_CONNECT, value.ToString()); }
        }

        public static bool FirstBoot
        {
            get { return GetBool(FIRST_BOOT, true); }
            set { Set(FIRST_BOOT, value.ToString()); }
        }

        public static bool Notification
        {
            get { return GetBool(NOTIFICATION, true); }
            set { Set(NOTIFICATION, value.ToString()); }
        }

        public static bool SmartBeat
        {
            get { return GetBool(SMART_BEAT, false); }
            set { Set(SMART_BEAT, value.ToString()); }
        }

        public static string UUID
        {
            // This is read without a default, so an unset UUID comes back as an empty string.
            get { return PlayerPrefs.GetString(UUID_KEY); }
            set { Set(UUID_KEY, value); }
        }

        private static void Set(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            // Saving after every write is what lets each value survive a restart.
            PlayerPrefs.Save();
        }

        private static float GetFloat(string key, float defaultValue)
        {
            float value;
            // A missing key or text that is not a number, such as "abc", returns defaultValue.
            return float.TryParse(PlayerPrefs.GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static bool GetBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(PlayerPrefs.GetString(key), out value) ? value : defaultValue;
        }
    }
}
