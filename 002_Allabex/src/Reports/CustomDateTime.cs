/*
 * Converts date text between four layouts, which the code treats as yyyymmdd (YMD), ddmmyyyy
 * (DMY), dd.mm.yyyy (DMYP) and yyyy.mm.dd (YMDP), and formats DateTime values into some of them.
 * The string converters check only length and dot positions, then slice fixed substrings. They
 * return an empty string when the input fails those checks or when the converter does not handle
 * the source layout.
 */
using System;

namespace Allabex.Reports {
    /// <summary>
    /// Summary description for CustomDateTime.
    /// </summary>
    public class CustomDateTime {
        /// <summary>
        /// YMD and DMY are eight-character forms; the P variants add dots as separators, giving ten
        /// characters.
        /// </summary>
        public enum DF { YMD, DMY, DMYP, YMDP };

        /// <summary>
        /// DMY input is returned unchanged without any check. Every other layout must pass its
        /// length test, and a null date throws on the Length call.
        /// </summary>
        public static string ConvertToDMY(string date, DF df) {
            string retValue = "";
            switch (df) {
                case DF.DMY:
                    retValue = date;
                    break;
                case DF.DMYP:
                    // Expects dd.mm.yyyy, with dots at positions 2 and 5.
                    if (date.Length == 10 && date.IndexOf('.') == 2 && date.LastIndexOf('.') == 5) {
                        retValue = String.Format("{0}{1}{2}", date.Substring(0, 2), date.Substring(3, 2), date.Substring(6, 4));
                    }
                    break;
                case DF.YMD:
                    if (date.Length == 8) {
                        string year = date.Substring(0, 4);
                        string month = date.Substring(4, 2);
                        string day = date.Substring(6, 2);
                        retValue = String.Format("{0}{1}{2}", day, month, year);
                    }
                    break;
                case DF.YMDP:
                    // Splitting on '.' gives year, month and day, which are rejoined in reverse
                    // order without separators.
                    if (date.Length == 10 && date.IndexOf('.') == 4 && date.LastIndexOf('.') == 7) {
                        string[] strArr = date.Split('.');
                        retValue = String.Format("{0}{1}{2}", strArr[2], strArr[1], strArr[0]);
                    }
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// DMY input is not handled here and yields an empty string, as does any input that fails
        /// the format checks.
        /// </summary>
        public static string ConvertToDMYP(string date, DF df) {
            string retValue = "";
            switch (df) {
                case DF.DMYP:
                    retValue = date;
                    break;
                case DF.YMD:
                    if (date.Length == 8) {
                        string year = date.Substring(0, 4);
                        string month = date.Substring(4, 2);
                        string day = date.Substring(6, 2);
                        retValue = String.Format("{0}.{1}.{2}", day, month, year);
                    }
                    break;
                case DF.YMDP:
                    if (date.Length == 10 && date.IndexOf('.') == 4 && date.LastIndexOf('.') == 7) {
                        string[] strArr = date.Split('.');
                        retValue = String.Format("{0}.{1}.{2}", strArr[2], strArr[1], strArr[0]);
                    }
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Zero-pads to two, two and four digits, so the result is always eight characters.
        /// </summary>
        public static string ConvertToDMY(DateTime dt) {
            return String.Format("{0:00}{1:00}{2:0000}", dt.Day, dt.Month, dt.Year);
        }

        /// <summary>
        /// Day and month are written without padding, so the length varies between eight and ten
        /// characters.
        /// </summary>
        public static string ConvertToDMYP(DateTime dt) {
            return String.Format("{0}.{1}.{2}", dt.Day, dt.Month, dt.Year);
        }

        /// <summary>
        /// Pads month and day with a leading zero when they are below 10; the year is written as
        /// is.
        /// </summary>
        public static string ConvertToYMD(DateTime dt) {
            return String.Format("{0}{1}{2}", dt.Year, dt.Month > 9 ? dt.Month.ToString() : "0" + dt.Month, dt.Day > 9 ? dt.Day.ToString() : "0" + dt.Day);
        }

        /// <summary>
        /// DMY and DMYP are converted by slicing and YMD passes through unchanged. YMDP, or input
        /// that fails the checks, gives an empty string.
        /// </summary>
        public static string ConvertToYMD(string date, DF df) {
            if (df == DF.YMD) { return date; }
            string day;
            string month;
            string year;
            switch (df) {
                case DF.DMY:
                    if (date.Length != 8) { return ""; }
                    day = date.Substring(0, 2);
                    month = date.Substring(2, 2);
                    year = date.Substring(4, 4);
                    return String.Format("{0}{1}{2}", year, month, day);
                case DF.DMYP:
                    if (date.Length != 10 || date.IndexOf('.') != 2 || date.LastIndexOf('.') != 5) { return ""; }
                    day = date.Substring(0, 2);
                    month = date.Substring(3, 2);
                    year = date.Substring(6, 4);
                    return String.Format("{0}{1}{2}", year, month, day);
            }
            return "";
        }
    }
}
