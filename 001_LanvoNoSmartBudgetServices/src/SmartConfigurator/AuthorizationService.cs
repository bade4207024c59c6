using System;
using System.Data.SqlClient;
using LanvoNo.SmartBudget.Services;

namespace LanvoNo.SmartBudget.WelraLor.SmartConfigurator
{
    /// <summary>
    /// Проверка соединения пользователя с SQL-сервером
    /// </summary>
    public static class AuthorizationService
    {
        /// <summary>
        /// Номер ошибки SQL Server "Login failed for user"
        /// </summary>
        private const int SQL_LOGIN_FAILED = 18456;

        /// <summary>
        /// Пустая строка - соединение установлено, иначе текст ошибки
        /// </summary>
        public static string TestConnection(string connectionString, bool testDBConnection)
        {
            if (!testDBConnection)
                return "";

            SqlConnectResultTransferObject result = TestSqlConnection(connectionString);
            return result.Result == SqlConnectResult.Success ? "" : result.ErrorMessage;
        }

        /// <summary>
        /// Открывает соединение и отличает ошибку входа (имя пользователя, пароль) от прочих ошибок соединения
        /// </summary>
        public static SqlConnectResultTransferObject TestSqlConnection(string connectionString)
        {
            SqlConnectResultTransferObject result = new SqlConnectResultTransferObject();
            try
            {
                // Без пула: соединение из пула открывается и тогда, когда SQL-сервер уже остановлен
                using (SqlConnection connection = new SqlConnection(new SqlConnectionStringBuilder(connectionString) { Pooling = false }.ConnectionString))
                {
                    connection.Open();
                }
                result.Result = SqlConnectResult.Success;
                result.ErrorMessage = "";
            }
            catch (SqlException e)
            {
                Logger.Error("Ошибка соединения с SQL-сервером", e);
                result.Result = e.Number == SQL_LOGIN_FAILED ? SqlConnectResult.LoginError : SqlConnectResult.ConnectionError;
                result.ErrorMessage = e.Message;
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка соединения с SQL-сервером", e);
                result.Result = SqlConnectResult.ConnectionError;
                result.ErrorMessage = e.Message;
            }
            return result;
        }
    }
}
