/*
 * Converts between DateTime and the eight-digit year-month-day string: ConvertDT parses it by
 * fixed character positions, and ToSqlForm builds it.
 */
using System;

namespace LanvoNo.SmartBudget.WelraLor
{
    public class DateTimeConverter
    {
        public static DateTime ConvertDT(string s)
        {
            int year = Convert.ToInt32(s.Substring(0, 4));
            int month = Convert.ToInt32(s.Substring(4, 2));
            int day = Convert.ToInt32(s.Substring(6, 2));
            return new DateTime(year, month, day);
        }

        public static string ToSqlForm(DateTime dt)
        {
            string year, month, day;

            year = dt.Year.ToString();
            month = dt.Month.ToString();
            day = dt.Day.ToString();

            // Month and day are padded to two digits, so month 3 becomes 03. The year is not
            // padded, so years below 1000 give fewer than eight characters.
            if (month.Length == 1)
            {
                month = "0" + month;
            }

            if (day.Length == 1)
            {
                day = "0" + day;
            }

            return String.Format("{0}{1}{2}", year, month, day);
        }
    }
}
