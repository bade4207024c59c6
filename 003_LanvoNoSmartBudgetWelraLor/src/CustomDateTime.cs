/*
 * Converts date strings in several fixed layouts to the compact year-month-day form, and turns a
 * DateTime into that same form through ConvertToDBDate. The DF value picks the layout. Any input
 * that fails a length or separator check comes back as an empty string.
 */
using System;

namespace LanvoNo.SmartBudget.WelraLor
{
    public class CustomDateTime
    {
        public static string ConvertToDBDate(DateTime dt)
        {
            return dt.ToString("yyyyMMdd");
        }

        public enum DF
        { 
            YMD = 0, // yyyyMMdd
            DMY = 1, //ddMMyyyy
            DMYP = 2, // dd.MM.yyyy
            YMDP = 3 // yyyy.MM.dd
        }

        /// <summary>
        /// YMD input is returned untouched and is not checked. YMDP has no branch of its own, so it
        /// falls through to the final empty string.
        /// </summary>
        public static string ConvertToYMD(string date, DF df)
        { 
            if(df == DF.YMD)
            {
                return date;
            }
            else if(df == DF.DMY)
            {
                if (date.Length != 8)
                {
                    return "";
                }
                // Characters 0-1 are the day, 2-3 the month and 4-7 the year, and they are put
                // back together as year, month, day.
                string day = date.Substring(0, 2);
                string month = date.Substring(2, 2);
                string year = date.Substring(4, 4);

                return string.Format("{0}{1}{2}", year, month, day);
            }
            else if(df == DF.DMYP)
            {
                if((date.Length != 10)||date.IndexOf('.') != 2||date.LastIndexOf('.') != 5)
                {
                    return "";
                }
                string day = date.Substring(0, 2);
                string month = date.Substring(3, 2);
                string year = date.Substring(6, 4);

                return string.Format("{0}{1}{2}", year, month, day);
            }

            return "";
        }
    }
}
