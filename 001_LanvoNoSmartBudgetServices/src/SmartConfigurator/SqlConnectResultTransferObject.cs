namespace LanvoNo.SmartBudget.WelraLor.SmartConfigurator
{
    /// <summary>
    /// Итог попытки соединения с SQL-сервером
    /// </summary>
    public enum SqlConnectResult
    {
        Success,
        LoginError,
        ConnectionError
    }

    /// <summary>
    /// Результат проверки соединения с SQL-сервером для клиента
    /// </summary>
    public class SqlConnectResultTransferObject
    {
        private SqlConnectResult m_result;
        private string m_errorMessage;

        public SqlConnectResult Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value; }
        }
    }
}
