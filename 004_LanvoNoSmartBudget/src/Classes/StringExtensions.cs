using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
    /// <summary>
    /// Расширения строк.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Строка пуста (null или только пробелы), как Misc.IsStringEmpty.
        /// </summary>
        public static bool IsStringEmpty(this string value)
        {
            return Misc.IsStringEmpty(value);
        }
    }
}
