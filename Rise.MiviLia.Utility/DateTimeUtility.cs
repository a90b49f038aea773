/*
 * Turns compact database date and time strings into display form using the invariant culture.
 * Input that does not match the exact pattern, including null, is returned unchanged.
 */
using System;
using System.Globalization;

namespace Rise.MiviLia.Utility
{
    /// <summary>
    /// データベースの日付・時刻文字列を表示用に変換するクラス
    /// </summary>
    public static class DateTimeUtility
    {
        /// <summary>日付の表示形式</summary>
        public enum DateFormatType
        {
            /// <summary>yyyy/MM/dd</summary>
            Slash,
        }

        /// <summary>"yyyyMMdd"の日付を表示形式に変換する（変換できない場合はそのまま）</summary>
        public static string GetDateString(string date, DateFormatType type)
        {
            DateTime value;
            if (!DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return date;
            }
            // The invariant culture keeps "/" as the date separator; under some other cultures "/"
            // would be replaced by that culture's separator.
            return value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        }

        /// <summary>"HHmm"の時刻を"HH:mm"に変換する（変換できない場合はそのまま）</summary>
        public static string GetTimeString(string time)
        {
            DateTime value;
            // Needs exactly four digits, so "0930" becomes "09:30". A null or badly formed value
            // fails here and is returned as it was.
            if (!DateTime.TryParseExact(time, "HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return time;
            }
            return value.ToString("HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
