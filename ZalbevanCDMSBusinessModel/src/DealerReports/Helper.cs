/*
 * Static date helpers for dealer reports, plus one configuration value. Each helper treats bad
 * input in its own way. FormatDate falls back to DateTime.MinValue and FormatDateNull returns
 * null. IsValidDate returns false, and FormatDateForSql reorders text without parsing it.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.DealerReports
{
    public class Helper
    {
        /// <summary>
        /// Read once, when the type is first used; null when the key is missing.
        /// </summary>
        public static string CDMS = System.Web.Configuration.WebConfigurationManager.AppSettings.Get("CDMS");

        /// <summary>
        /// Parses dd/MM/yyyy, for example "25/12/2023" to 25 Dec 2023 at midnight. Blank or
        /// unparsable input leaves _dt at MinValue, so it returns 1 Jan 0001 rather than null,
        /// despite the nullable return type.
        /// </summary>
        public static DateTime? FormatDate(string str)
        {
            string inputFormat = "dd/MM/yyyy";
            string monthFirstFormat = "MM/dd/yyyy";
            DateTime _dt = DateTime.MinValue;
            if (!String.IsNullOrWhiteSpace(str))
            {
                DateTime.TryParseExact(str, inputFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _dt);
            }
            // Round-trips through MM/dd/yyyy text, which drops any time of day before converting
            // back with the same invariant culture.
            string date = _dt.ToString(monthFirstFormat, System.Globalization.CultureInfo.InvariantCulture);
            return Convert.ToDateTime(date, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// For example, "2023-12-25" read with "yyyy-MM-dd" and written with "dd/MM/yyyy" gives
        /// "25/12/2023". Blank or unparsable input gives null, and so does input that parses to
        /// exactly MinValue.
        /// </summary>
        public static string FormatDateNull(string str, string frmFormat, string toFormat)
        {
            string date = null;
            DateTime _dt = DateTime.MinValue;
            if (!String.IsNullOrWhiteSpace(str))
            {
                DateTime.TryParseExact(str, frmFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _dt);
                if (_dt != DateTime.MinValue)
                {
                    date = _dt.ToString(toFormat, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return date;            
        }

        /// <summary>
        /// Blank input returns false without parsing; a format mismatch, or a null format, throws
        /// inside the try and is caught as false.
        /// </summary>
        public static bool IsValidDate(string strDate, string format)
        {
            bool isValid = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(strDate))
                {
                    DateTime dt = DateTime.ParseExact(strDate, format, System.Globalization.CultureInfo.InvariantCulture);
                    isValid = true;
                }
            }
            catch
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Swaps the first two slash-separated tokens, turning "25/12/2023" into "12/25/2023"; null
        /// input, or fewer than three tokens, throws.
        /// </summary>
        public static string FormatDateForSql(string str)
        {
            string[] dtToken = str.Split('/');
            return (dtToken[1] + "/" + dtToken[0] + "/" + dtToken[2]);
        }
    }
}
