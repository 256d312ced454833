using System;

namespace Utility
{
    /// <summary>
    /// Server times are seconds since the Unix epoch.
    /// </summary>
    public static class UnixTime
    {
        public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The device's local time of a server time.
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            return UNIX_EPOCH.AddSeconds(unixTime).ToLocalTime();
        }
    }
}
