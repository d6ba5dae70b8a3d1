/*
 * Converts between nullable DateTime values and current-culture strings for dates, date-times and
 * times, and splits a DateTime into its date or time-of-day part. Each parser first passes the
 * text through FixDateTimeString, which strips trailing non-digit characters unless the text ends
 * in AM or PM. It then parses with the current culture. A failed parse in the nullable methods is
 * logged through Globals.LogError and yields null instead of throwing. Null or empty text maps to
 * null, and a null DateTime maps to an empty string.
 */
using System;
using System.Globalization;

namespace melremex.navrepo.tools
{

    internal class DateUtils
    {
        public DateUtils()
        {
        }

        internal static string DateToString(DateTime? dt)
        {
            if (!dt.HasValue)
                return string.Empty;
            // The d specifier gives the current culture's short date pattern.
            return string.Format( "{0:d}", dt );
        }

        internal static DateTime? StringToDate( string sDt )
        {
            if ( sDt == null || sDt.Length == 0)
                return null;
            try
            {
                sDt = FixDateTimeString( sDt );
                // The result keeps any time the text contains; nothing here truncates it to the
                // date.
                return DateTime.Parse( sDt, CultureInfo.CurrentCulture );
            }
            catch (Exception ex)
            {
                Globals.LogError( ex );
            }
            return null;
        }

        internal static string DateTimeToString(DateTime? dt)
        {
            // DateTime.MinValue is treated like null, so an unset value prints as empty.
            if (!dt.HasValue || dt.Value == DateTime.MinValue )
                return string.Empty;
            DateTime dtVal = dt.Value;
            // A value at exactly midnight prints as the short date alone, while a value at 14:30
            // gets the short time appended after a space.
            if (dtVal.Equals(dtVal.Date))
                return dtVal.ToShortDateString();
            return dtVal.ToShortDateString() + " " + dtVal.ToShortTimeString();
        }

        internal static DateTime? StringToDateTime(string sDt)
        {
            if ( sDt == null || sDt.Length == 0)
                return null;
            try
            {
                sDt = FixDateTimeString( sDt );
                return DateTime.Parse( sDt, CultureInfo.CurrentCulture );
            }
            catch (Exception ex)
            {
                Globals.LogError( ex );
            }
            return null;
        }

        internal static string TimeToString(DateTime? dt)
        {
            if (!dt.HasValue)
                return string.Empty;

            DateTime dtVal = dt.Value;
            if (dtVal.Equals(dtVal.Date))
                return dtVal.ToShortTimeString();
            return dtVal.ToShortTimeString();
        }

        internal static DateTime? StringToTime(string sDt)
        {
            if (sDt == null || sDt.Length == 0)
                return null;
            try
            {
                sDt = FixDateTimeString( sDt );
                return DateTime.Parse( sDt, CultureInfo.CurrentCulture );
            }
            catch (Exception ex)
            {
                Globals.LogError( ex );
            }
            return null;
        }

        internal static DateTime? GetDatePart(DateTime? dt)
        {
            if (!dt.HasValue)
                return null;
            return dt.Value.Date;
        }

        internal static DateTime GetDatePart(DateTime dt)
        {
            return dt.Date;
        }

        internal static DateTime? GetTimePart(DateTime? dt)
        {
            if (!dt.HasValue)
                return null;
            try
            {
                // Parsing a time-only string makes DateTime.Parse fill in today's date, so the
                // result is today's date at the input's time of day.
                string sDt = dt.Value.ToLongTimeString();
                sDt = FixDateTimeString( sDt );
                return DateTime.Parse( sDt, CultureInfo.CurrentCulture  );
            }
            catch (Exception ex)
            {
                Globals.LogError( ex );
            }
            return null;
        }

        internal static DateTime GetTimePart(DateTime dt)
        {
            // Unlike the nullable overload, this one does not catch a parse failure, so it reaches
            // the caller.
            string sDt = dt.ToLongTimeString().Trim();
            sDt = FixDateTimeString( sDt );
            return DateTime.Parse( sDt, CultureInfo.CurrentCulture  );
        }

        /// <summary>
        /// Removes trailing characters that are not ASCII digits, so "12:30:00 h" becomes
        /// "12:30:00"; text ending in AM or PM, in any case, is returned unchanged.
        /// </summary>
        private static string FixDateTimeString( string sDateTime )
        {
            if (!sDateTime.EndsWith( "AM", StringComparison.CurrentCultureIgnoreCase )
                && !sDateTime.EndsWith( "PM", StringComparison.CurrentCultureIgnoreCase ))
            {
                // Trimming stops at the first digit from the right, so a trailing space or period
                // is dropped too.
                while (sDateTime[sDateTime.Length - 1] < '0' || sDateTime[sDateTime.Length - 1] > '9')
                {
                    sDateTime = sDateTime.Substring( 0, sDateTime.Length - 1 );
                }
            }
            return sDateTime;
        }
    }

}
