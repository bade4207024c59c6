/*
 * Reads and writes a small set of date-related settings through the database. GetDateTime runs the
 * stored procedure WEB_GET_CUSTOMDATES, takes its single scalar text result, and returns it UTF-16
 * encoded and compressed. SetDateTime parses a client string of key_value pairs and stores each
 * recognised value as an object property through SqlCommon. Both methods log exceptions and report
 * failure through ServerQueryResult instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Services
{
    public sealed class DateTimeService
    {
        /// <summary>
        /// The private constructor stops instances from being created, because the class has only
        /// static members.
        /// </summary>
        private DateTimeService()
        {
        }

        public static WelraLor.ServerQueryResult GetDateTime(string connectionString)
        {
            try
            {
                // ExecuteScalar yields the first column of the first row, so any further rows or
                // columns from the procedure are ignored.
                object objectData = SqlHelper.ExecuteScalar(connectionString, CommandType.StoredProcedure, "[dbo].[WEB_GET_CUSTOMDATES]");
                // A null result, or one that is only whitespace, counts as empty and falls through
                // to the failure result below.
                if (objectData != null && objectData.ToString().Trim() != string.Empty)
                {
                    string customJSON = objectData.ToString();
                    // Encoding.Unicode is UTF-16 little-endian, so a 10-character string becomes
                    // 20 bytes before compression, and the receiver must decode the decompressed
                    // bytes with the same encoding.
                    return new WelraLor.ServerQueryResult(WelraLor.Zipper.Compress(System.Text.Encoding.Unicode.GetBytes(customJSON)), true);
                }

                return new WelraLor.ServerQueryResult(null, false, "", "Получен пустой объект с данными");
            }
            catch (SqlException e)
            {
                // SqlException and other exceptions are handled the same way: the procedure name
                // is logged and the exception message goes back in a failed result.
                Logger.Error(string.Format("Ошибка получения рассчетного периода [{0}]", "[dbo].[WEB_GET_CUSTOMDATES]"), e);
                return new WelraLor.ServerQueryResult(null, false, "", e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Ошибка получения рассчетного периода [{0}]", "[dbo].[WEB_GET_CUSTOMDATES]"), e);
                return new WelraLor.ServerQueryResult(null, false, "", e.Message);
            }
        }

        public static WelraLor.ServerQueryResult SetDateTime(string connectionString, string clientDateTimes)
        {
            // Null or empty input is rejected before any database access, but a whitespace-only
            // string passes on to the parsing loop.
            if (clientDateTimes == null || clientDateTimes == string.Empty)
            {
                return new WelraLor.ServerQueryResult(null, false, "", "Не задан даты для сохранения");
            }

            try
            {
                // Pairs are separated by '$' and key from value by '_'; for example
                // "current_A$cded_1" produces two writes, one for each key.
                string[] allDateTimes = clientDateTimes.Split('$');
                foreach (string dateTime in allDateTimes)
                {
                    string[] cacheParam = dateTime.Split('_');
                    // An entry with no '_' or with more than one '_' is skipped silently. Unknown
                    // keys are also skipped, so the method can return success even when nothing
                    // was written.
                    if (cacheParam != null && cacheParam.Length == 2)
                    {
                        // The three date keys write DATE_VALUE, "cded" writes BIT_VALUE and "list"
                        // writes CASE_VALUE. In every case the value text is passed on
                        // unconverted.
                        switch (cacheParam[0])
                        {
                            case "current":
                                SqlCommon.SetObjectPropertyValue(connectionString, "NASTR_RASH_DATE", "DATE_VALUE", cacheParam[1]);
                                break;
                            case "begin":
                                SqlCommon.SetObjectPropertyValue(connectionString, "NASTR_BEGIN_DATE", "DATE_VALUE", cacheParam[1]);
                                break;
                            case "end":
                                SqlCommon.SetObjectPropertyValue(connectionString, "NASTR_END_DATE", "DATE_VALUE", cacheParam[1]);
                                break;
                            case "cded":
                                SqlCommon.SetObjectPropertyValue(connectionString, "NASTR_RASH_CHANGE_DATE", "BIT_VALUE", cacheParam[1]);
                                break;
                            case "list":
                                SqlCommon.SetObjectPropertyValue(connectionString, "NASTR_SHOW_DOC_SPISOK", "CASE_VALUE", cacheParam[1]);
                                break;
                        }
                    }
                }
                // An exception in any write ends the loop, so the pairs after it are not
                // processed.
                return new WelraLor.ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка установки даты", e);
                return new WelraLor.ServerQueryResult(null, false, "", e.Message);
            }
        }
    }
}
