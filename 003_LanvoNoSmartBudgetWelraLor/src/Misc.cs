/*
 * Small static helpers for text: a null-tolerant, case-insensitive comparison, a blank check, and
 * UTF-8 decoding of byte buffers padded with NUL characters.
 */
using System;
using System.Text;

namespace LanvoNo.SmartBudget.WelraLor
{
    public class Misc
    {
        #region Методы

        #region ConvertByteArrayToString()

        /// <summary>
        /// Decodes UTF-8 and strips trailing NUL characters; null or empty input gives null.
        /// </summary>
        private static string ConvertByteArrayToString(byte[] byteArray)
        {
            if ((byteArray == null) || (byteArray.Length == 0))
            {
                return null;
            }

            string stringResult = Encoding.UTF8.GetString(byteArray);

            if (stringResult == null)
            {
                return null;
            }

            return stringResult.TrimEnd(new char[] {'\0'});
        }

        #endregion

        #region IsStringsEqual()

        /// <summary>
        /// Compares the trimmed, lower-cased ToString forms, so " Abc" equals "abc". Returns false
        /// whenever either side is null, even when both are.
        /// </summary>
        public static bool IsStringsEqual(object stringA, object stringB)
        {
            if (stringA == null)
            {
                return false;
            }

            if (stringB == null)
            {
                return false;
            }

            return stringA.ToString().Trim().ToLower() == stringB.ToString().Trim().ToLower();
        }

        #endregion

        #region IsStringEmpty()

        /// <summary>
        /// True for null, or for anything whose ToString is empty or only whitespace.
        /// </summary>
        public static bool IsStringEmpty(object stringA)
        {
            if ((stringA == null) || (stringA.ToString().Trim() == String.Empty))
            {
                return true;
            }

            return false;
        }

        #endregion

        #endregion
    }
}
