// Stand-ins for the crash-report service (SmartBeat), the ad-tracking service (Partytrack) and
// the native licence key decoder (Utility.AndroidNativeDll): plain, they keep what they are given;
// the decoder decodes nothing.
using System.Collections.Generic;

namespace SmartBeat
{
    public static class SmartBeat
    {
        public static string AppKey { get; private set; }
        public static bool Enabled { get; private set; }
        public static bool Paused { get; private set; }

        public static void init(string appKey, bool enabled)
        {
            AppKey = appKey;
            Enabled = enabled;
        }

        public static void disableScreenshot() { }
        public static void enableLog() { }
        public static void enableLogRedirect(string tag) { }
        public static void onPause(bool pause) { Paused = pause; }
    }
}

public static class Partytrack
{
    public static readonly List<string> Payments = new List<string>();

    public static void sendPayment(string itemName, int itemNum, string currency, double price)
    {
        Payments.Add(itemName + " x" + itemNum + " " + price + " " + currency);
    }
}

namespace Utility
{
    public static class AndroidNativeDll
    {
        /// <summary>Decodes nothing: the key stays hidden.</summary>
        public static string LicenseKeyDecode(string encoded)
        {
            return string.Empty;
        }
    }
}
