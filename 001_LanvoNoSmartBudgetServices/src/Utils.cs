/*
 * Gathers static helpers: reading a release value from the database, packing objects for transfer,
 * and reading the timeout and user name from a connection string. GetBksVersion turns errors into
 * a failed ServerQueryResult. SerializeAndCompress logs and rethrows, so
 * SqlCommon.ExecutePackedDataSet reports those errors as its own failed result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace LanvoNo.SmartBudget.Services
{
    public static class Utils
    {
        #region Методы - члены

        /// <summary>
        /// Получить номер версии БКС
        /// </summary>
        public static LanvoNo.SmartBudget.WelraLor.ServerQueryResult GetBksVersion(string connectionString)
        {
            try
            {
                // Expects get_val_1 to return its result in column VALUE of the first table's
                // first row.
                var ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, "exec get_val_1 'PROJECT', 'RELEASE_NUMBER',NULL");

                // Zero tables or zero rows give a failed result with a message, instead of an
                // index exception.
                if (ds.Tables.Count == 0)
                {
                    return new WelraLor.ServerQueryResult(null, false, "", "Возвращено 0 таблиц. Получение версии БКС невозможно");
                }
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return new WelraLor.ServerQueryResult(null, false, "", "Возвращено 0 рядов. Получение версии БКС невозможно");
                }
                // The payload is the raw cell object, which can be DBNull, and it is not converted
                // to text.
                return new WelraLor.ServerQueryResult(ds.Tables[0].Rows[0]["VALUE"], true);
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка получения версии БКС", ex);
                return new WelraLor.ServerQueryResult(null, false, "", ex.Message);  
            }
        }

        ///<summary>
        /// Упаковывает в объект в байтовый массив, затем сжимает
        ///</summary>
        ///<param name="serializableObject"></param> объект, который необходимо упаковать и сжать
        public static Byte[] SerializeAndCompress(Object serializableObject)
        {
            // A null object yields null rather than an empty compressed buffer.
            if (serializableObject == null)
            {
                return null;
            }

            try
            {
                // The object is serialized into a stream first, and only its byte array is
                // compressed; any exception is logged and rethrown unchanged.
                var stream = WelraLor.ObjectSerializer.Serialize(serializableObject);
                var bytes = stream.ToArray();
                return WelraLor.Zipper.Compress(bytes);
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка сериализации или сжатия объекта", ex);
                throw;
            }
        }

        ///<summary>
        /// Получить значение таймаута, указанного в строке подключения к ДБ
        ///</summary>
        ///<exception cref="ArgumentNullException"></exception>
        public static Int32 ExtractSqlCommandTimeout(String connectionString)
        {
            // Input that WelraLor.Misc.IsStringEmpty rejects throws ArgumentNullException, while a
            // string that only fails to parse is logged and falls back to 60.
            if (WelraLor.Misc.IsStringEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString",
                                                "Невозможно получить значение таймаута из неиинициализированной строки");
            }

            try
            {
                var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
                // Returns the Connect Timeout keyword, or 15 when the string sets none; for
                // example ";Connect Timeout=30" gives 30.
                return sqlConnectionStringBuilder.ConnectTimeout;
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка разбора строки подключения. Возвращаем значение по умолчанию == 60.", ex);
                return 60;
            }
        }

        /// <summary>
        /// Имя пользователя для подключения к базе
        /// </summary>
        public static string GetUserName(string connectionString)
        {
            try
            {   
                var builder = new SqlConnectionStringBuilder(connectionString);
                // Returns the User ID keyword, which is empty when the string has none, for
                // example with integrated security.
                return builder.UserID;
            }
            catch(FormatException ex)
            {
                // Only a FormatException is caught here; it is logged and gives an empty name.
                Logger.Error("Неверный формат строки подключения", ex);
                return "";
            }
        }

        #endregion
    }
}
