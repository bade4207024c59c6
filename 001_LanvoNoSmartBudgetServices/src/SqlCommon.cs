/*
 * Runs text SQL through the Data Application Blocks SqlHelper and turns the outcome into strings,
 * booleans or ServerQueryResult objects for the web services. Most helpers catch errors, log them,
 * pass the connection string through HidePassword when they include it, and return null, false or
 * a failed result. ExecuteScripts instead logs and rethrows SQL errors, and
 * DetailedSqlExceptionMessage throws on null input.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ServerQueryResult = LanvoNo.SmartBudget.WelraLor.ServerQueryResult;

namespace LanvoNo.SmartBudget.Services
{
    ///<summary>
    /// Вспомогательный класс для работы с SQL
    ///</summary>
    public sealed class SqlCommon
    {
        /// <summary>
        /// The private constructor prevents instances, since the class holds only static helpers.
        /// </summary>
        private SqlCommon()
        {
        }

        #region Методы - члены

        /// <summary>
        /// Строка подключения без пароля, для записи в журнал
        /// </summary>
        private static String HidePassword(String connectionString)
        {
            // Example: "Server=s;User ID=u;Password=p" comes back as "Data Source=s;User
            // ID=u;Password=*****" with the builder's own key names; a string the builder cannot
            // parse yields an empty string, so the log call does not throw.
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                if (!String.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "*****";
                }
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when nothing comes back or
        /// the call fails.
        /// </summary>
        public static String GetScalar(string connectionString, string strComm)
        {
            object resultObject = null;
            try
            {
                resultObject = SqlHelper.ExecuteScalar(connectionString, CommandType.Text, strComm);
            }
            catch (SqlException ex)
            {
                // A SQL error falls through with resultObject still null, so the debug lines below
                // also record the command before null is returned.
                Logger.Error(ex);
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("{0} {1}", strComm, HidePassword(connectionString)), ex);
                return null;
            }

            // ExecuteScalar gives null when no row is returned; a NULL column arrives as DBNull
            // and becomes an empty string below, not null.
            if (resultObject == null)
            {
                Logger.Debug("При попытке получит значение с SQL сервера получена пустая строка");
                Logger.Debug(String.Format("{0} {1}", strComm, HidePassword(connectionString)));
            }
            return resultObject == null ? null : resultObject.ToString();
        }

        /// <summary>
        /// Выполнить запрос, не выдающий результата
        /// </summary>
        public static ServerQueryResult ExecNonQuery(string connectionString, string strComm)
        {
            // An empty batch (the 28n export with no level chosen) has nothing to run.
            if (String.IsNullOrEmpty(strComm))
                return new ServerQueryResult(null, true);
            // Success carries a null payload; a failure puts the exception message in the last
            // argument and leaves the third empty.
            try
            {
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, strComm);
                return new ServerQueryResult(null, true);
            }
            catch (SqlException exSql)
            {
                Logger.Error(exSql);
                return new ServerQueryResult(null, false, "", exSql.Message);
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("{0} {1}", strComm, HidePassword(connectionString)), ex);
                return new ServerQueryResult(null, false, "", ex.Message);
            }
        }

        /// <summary>
        /// Обработать наборе данных и сериализовать его ввиде бинарного объекта
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="commandText">Текст команды</param>
        public static ServerQueryResult ExecutePackedDataSet(String connectionString, String commandText)
        {
            try
            {
                Logger.Debug(String.Format("Получение выборки [{0}], [{1}]", HidePassword(connectionString), commandText));
                // The DataSet travels serialized and then compressed by
                // Utils.SerializeAndCompress, so a reader must decompress and then deserialize it.
                var ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, commandText);

                if (ds == null)
                {
                    // Throwing here routes a missing DataSet into the general catch below, so it
                    // reaches the caller as a failed result with this message.
                    throw new NullReferenceException("Не инициализирован dataSet, полученный от сервера");
                }
                Logger.Debug("Упаковываем выборку.");
                return new ServerQueryResult(Utils.SerializeAndCompress(ds), true);
            }
            catch (SqlException exSql)
            {
                Logger.Error(String.Format("SqlException [{0}], [{1}]", HidePassword(connectionString), commandText), exSql);
                return new ServerQueryResult(null, false, "", exSql.Message);
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("Ошибка при упаковке выборки [{0}], [{1}]", HidePassword(connectionString), commandText), ex);
                return new ServerQueryResult(null, false, "", ex.Message);
            }         
        }

        public static String GetUserObjectPropertyValue(String connectionString, String aObject, String objectField)
        {
            // The values go as SqlParameters instead of being pasted into the text; null arguments
            // become empty strings, because a parameter whose Value is null is not sent at all.
            String strcomm = "select dbo.get_val(@object, @field, 0)";
            try
            {

                object result = SqlHelper.ExecuteScalar(connectionString, CommandType.Text, strcomm,
                                                        new SqlParameter("@object", (object)aObject ?? ""),
                                                        new SqlParameter("@field", (object)objectField ?? ""));
                // A NULL from get_val arrives as DBNull and is returned as an empty string; only a
                // missing result gives null.
                return result != null ? result.ToString() : null;
                    
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("{0} {1} [{2}, {3}]", HidePassword(connectionString), strcomm, aObject, objectField), ex);
                return null;
            }
        }

        /// <summary>
        /// Задать значение свойства объекта
        /// </summary>
        public static bool SetObjectPropertyValue(String connectionString, String aObject, 
                                                  String objectField, String fieldValue)
        {
            String strcomm = "exec set_val @object, @field, 0, @value";
            try
            {
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, strcomm,
                                          new SqlParameter("@object", (object)aObject ?? ""),
                                          new SqlParameter("@field", (object)objectField ?? ""),
                                          new SqlParameter("@value", (object)fieldValue ?? ""));
                // Returns true once set_val runs without an exception; both catch branches log the
                // same details and fall through to false.
                return true;
            }
            catch (SqlException ex)
            {
                Logger.Error(String.Format("{0} {1} [{2}, {3}, {4}]", HidePassword(connectionString), strcomm, aObject, objectField, fieldValue), ex);
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("{0} {1} [{2}, {3}, {4}]", HidePassword(connectionString), strcomm, aObject, objectField, fieldValue), ex);
            }
            return false;

        }

        /// <summary>
        /// Выполнение группы SQL команд
        /// </summary>
        public static bool ExecuteScripts(SqlConnection sqlConnection, String[] scripts)
        {
            try
            {
                // Scripts run in array order on the caller's connection; an empty array returns
                // true, and the first SqlException stops the loop and is logged and rethrown,
                // while scripts that already ran are not undone here.
                foreach (var script in scripts)
                {
                    SqlHelper.ExecuteNonQuery(sqlConnection, CommandType.Text, script);
                }
                return true;
            }
            catch(SqlException sqlEx)
            {
                Logger.Error(@"Ошибка при выполнении группы SQL команд.", sqlEx);
                throw;
            }
        }

        ///<summary>
        /// Получить расширенное сообщение из коллекции SqlException.Error
        ///</summary>
        ///<exception cref="ArgumentNullException"></exception>
        public static String DetailedSqlExceptionMessage(SqlException ex)
        {
            if(ex == null)
            {
                throw new ArgumentNullException("ex", "Передано не инициализированное значение SqlException");
            }

            var builder = new System.Text.StringBuilder();
            // Example: two errors yield "[Message: a, Procedure: p, LineNumber: 3][Message: b,
            // Procedure: , LineNumber: 1]", with no separator between entries.
            foreach (SqlError error in ex.Errors)
            {
                builder.AppendFormat("[Message: {0}, Procedure: {1}, LineNumber: {2}]", error.Message, error.Procedure, error.LineNumber);
            }
            return builder.ToString();
        }

        #endregion
    }
}
