using System;

namespace DrasaRa.Common
{
    public static class TimeUtils
    {
        /// <summary>
        /// A duration as a count of its largest whole unit and the localization term of that unit,
        /// e.g. 5400 s gives 1 and "TIME_HOURS".
        /// </summary>
        public struct TimedMessage
        {
            public long valueCount;
            public string key;
        }

        private static readonly long[] unitSeconds = { 86400, 3600, 60, 1 };
        private static readonly string[] unitKeys = { "TIME_DAYS", "TIME_HOURS", "TIME_MINUTES", "TIME_SECONDS" };

        /// <summary>
        /// Hours are not wrapped into days, e.g. 90061 s gives "25:01:01"; below zero counts as 0.
        /// </summary>
        public static string SecondsToHHMMSS(double seconds)
        {
            long total = (long)Math.Max(0, Math.Floor(seconds));
            return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total % 3600 / 60, total % 60);
        }

        public static TimedMessage SecondsToTimedMessage(double seconds)
        {
            long total = (long)Math.Max(0, Math.Floor(seconds));
            int unit = 0;
            while (unit < unitSeconds.Length - 1 && total < unitSeconds[unit])
            {
                unit++;
            }

            return new TimedMessage { valueCount = total / unitSeconds[unit], key = unitKeys[unit] };
        }
    }
}
