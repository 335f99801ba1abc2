using System;
using System.Globalization;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Date formatting for the server, which takes dates as MySQL literals such as
    /// "2024-03-05 14:30:00".
    /// </summary>
    public static class DateTimeExtensions
    {
        const string MySQLFormat = "yyyy-MM-dd HH:mm:ss";

        public static string ToMySQLString(this DateTime value)
        {
            return value.ToString(MySQLFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gives null while the date is unset.
        /// </summary>
        public static string ToMySQLString(this DateTime? value)
        {
            return value.HasValue ? value.Value.ToMySQLString() : null;
        }

        /// <summary>
        /// Formats a time that is already in UTC; the caller converts it first.
        /// </summary>
        public static string toUTCString(this DateTime value)
        {
            return value.ToString(MySQLFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns Unix time in seconds into the local time as a MySQL string, the form the caller
        /// stores and sends.
        /// </summary>
        public static string UnixTimeStampToDateTime(this long unixTimeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).LocalDateTime.ToMySQLString();
        }
    }
}
