using System;
using System.Globalization;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// A point in time held in UTC, saved as yyyyMMddHHmmss or yyyyMMddHHmmssfff
    /// </summary>
    public class UTCDateTime
    {
        /// <summary>Save form without milliseconds</summary>
        private const string c_SaveFormat = "yyyyMMddHHmmss";
        /// <summary>Save form with milliseconds</summary>
        private const string c_SaveFormatWithMillisec = "yyyyMMddHHmmssfff";

        /// <summary>UTC time</summary>
        private DateTime m_DateTime;

        /// <summary>
        /// Creates the time from a DateTime; a local time is converted, any other is taken as UTC
        /// </summary>
        /// <param name="inDateTime">Time</param>
        public UTCDateTime(DateTime inDateTime)
        {
            if (inDateTime.Kind == DateTimeKind.Local)
            {
                m_DateTime = inDateTime.ToUniversalTime();
            }
            else
            {
                m_DateTime = DateTime.SpecifyKind(inDateTime, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Reads either save form; any other text throws FormatException
        /// </summary>
        /// <param name="inSaveDateTime">Saved time</param>
        public UTCDateTime(string inSaveDateTime)
        {
            m_DateTime = DateTime.ParseExact(inSaveDateTime, new string[] { c_SaveFormat, c_SaveFormatWithMillisec },
                                             CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// Reads either save form
        /// </summary>
        /// <param name="inSaveDateTime">Saved time</param>
        /// <returns>Time read</returns>
        public static UTCDateTime Parse(string inSaveDateTime)
        {
            return new UTCDateTime(inSaveDateTime);
        }

        /// <summary>
        /// Reads one save form
        /// </summary>
        /// <param name="inSaveDateTime">Saved time</param>
        /// <param name="inWithMillisec">true: yyyyMMddHHmmssfff / false: yyyyMMddHHmmss</param>
        /// <param name="outUTCDateTime">Time read, or null</param>
        /// <returns>Whether the text was read</returns>
        public static bool TryParse(string inSaveDateTime, bool inWithMillisec, out UTCDateTime outUTCDateTime)
        {
            outUTCDateTime = null;
            DateTime dateTime;
            if (!DateTime.TryParseExact(inSaveDateTime, inWithMillisec ? c_SaveFormatWithMillisec : c_SaveFormat,
                                        CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dateTime))
            {
                return false;
            }
            outUTCDateTime = new UTCDateTime(dateTime);
            return true;
        }

        /// <summary>UTC time</summary>
        public DateTime DateTime
        {
            get { return m_DateTime; }
        }

        /// <summary>yyyyMMddHHmmss</summary>
        public string SaveDateTime
        {
            get { return m_DateTime.ToString(c_SaveFormat, CultureInfo.InvariantCulture); }
        }

        /// <summary>yyyyMMddHHmmssfff</summary>
        public string SaveDateTimeWithMillisec
        {
            get { return m_DateTime.ToString(c_SaveFormatWithMillisec, CultureInfo.InvariantCulture); }
        }

        /// <summary>Current time</summary>
        public static UTCDateTime NowDateTime
        {
            get { return new UTCDateTime(DateTime.UtcNow); }
        }

        /// <summary>Initial value of a time not yet set</summary>
        public static UTCDateTime InitialDateTime
        {
            get { return new UTCDateTime(DateTime.MinValue); }
        }

        /// <summary>
        /// Local time as yyyy/MM/dd HH:mm:ss
        /// </summary>
        /// <returns>Display text</returns>
        public string ToDisplayLocalDateTime()
        {
            return m_DateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
