// Stands in for Microsoft.ApplicationBlocks.Data (the Data Access Application Block's SqlHelper), which NuGet does
// not serve. Only the members the web service (001) calls, doing the real work over System.Data.SqlClient.
using System;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    /// <summary>
    /// Выполнение команд SQL Server: по строке соединения (своё соединение на вызов) или на соединении вызывающего
    /// (закрытое открывается; оно остается открытым, так что временные таблицы живут между вызовами).
    /// </summary>
    public sealed class SqlHelper
    {
        /// <summary>
        /// Таймаут команд, секунд
        /// </summary>
        public static int SqlCommandTimeout
        {
            // Every command in this stub gets 600 seconds. The application block's SqlHelper sets
            // no CommandTimeout, so its commands keep SqlCommand's default of 30 seconds.
            get { return 600; }
        }

        private SqlHelper()
        {
        }

        private static SqlCommand PrepareCommand(SqlConnection connection, CommandType commandType, string commandText, int commandTimeout, SqlParameter[] commandParameters)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            SqlCommand command = new SqlCommand(commandText, connection);
            command.CommandType = commandType;
            command.CommandTimeout = commandTimeout;
            if (commandParameters != null)
            {
                foreach (SqlParameter p in commandParameters)
                {
                    if (p == null)
                        continue;
                    if ((p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput) && p.Value == null)
                        p.Value = DBNull.Value;
                    command.Parameters.Add(p);
                }
            }
            return command;
        }

        /// <summary>
        /// Своё соединение на вызов: открывается командой и закрывается по выходе
        /// </summary>
        private static T WithConnection<T>(string connectionString, Func<SqlConnection, T> execute)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                return execute(connection);
            }
        }

        /// <summary>
        /// Выполнение на соединении; выходные параметры прочитаны к возврату, параметры отсоединяются от команды
        /// </summary>
        private static T Execute<T>(SqlConnection connection, CommandType commandType, string commandText, int commandTimeout, SqlParameter[] commandParameters, Func<SqlCommand, T> execute)
        {
            SqlCommand command = PrepareCommand(connection, commandType, commandText, commandTimeout, commandParameters);
            T result = execute(command);
            command.Parameters.Clear();
            return result;
        }

        #region ExecuteDataset

        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return WithConnection(connectionString, connection => ExecuteDataset(connection, commandType, commandText, SqlCommandTimeout, commandParameters));
        }

        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return ExecuteDataset(connection, commandType, commandText, SqlCommandTimeout, commandParameters);
        }

        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, int commandTimeout, params SqlParameter[] commandParameters)
        {
            return Execute(connection, commandType, commandText, commandTimeout, commandParameters, command =>
            {
                DataSet ds = new DataSet();
                new SqlDataAdapter(command).Fill(ds);
                return ds;
            });
        }

        #endregion

        #region ExecuteNonQuery

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return WithConnection(connectionString, connection => ExecuteNonQuery(connection, commandType, commandText, commandParameters));
        }

        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Execute(connection, commandType, commandText, SqlCommandTimeout, commandParameters, command => command.ExecuteNonQuery());
        }

        #endregion

        #region ExecuteScalar

        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return WithConnection(connectionString, connection => ExecuteScalar(connection, commandType, commandText, commandParameters));
        }

        public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Execute(connection, commandType, commandText, SqlCommandTimeout, commandParameters, command => command.ExecuteScalar());
        }

        #endregion

        #region ExecuteReader

        /// <summary>
        /// Соединение закрывается вместе с читателем
        /// </summary>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
        {
            SqlConnection connection = new SqlConnection(connectionString);
            try
            {
                SqlCommand command = PrepareCommand(connection, commandType, commandText, SqlCommandTimeout, null);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        #endregion
    }
}
