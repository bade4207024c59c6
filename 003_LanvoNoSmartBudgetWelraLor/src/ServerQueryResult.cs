/*
 * Adds an untyped Data payload to ServerResult's success flag and messages; callers cast Data back
 * to whatever they stored.
 */
namespace LanvoNo.SmartBudget.WelraLor
{
    /// <summary>
    /// Класс результат выполнения на сервере системы, содержащей различные Data
    /// </summary>
    public class ServerQueryResult : ServerResult
    {
        #region Поля

        object m_data;
        
        #endregion

        #region Свойства

        /// <summary>
        /// Данные
        /// </summary>
        public object Data 
        {
            get { return m_data; }
            set { m_data = value; }
        }

        #endregion

        /// <summary>
        /// Leaves Data null, Success false and both messages at ServerResult's defaults.
        /// </summary>
        public ServerQueryResult()
        {
        }

        /// <summary>
        /// Sets both messages to empty strings, the same as ServerResult's defaults.
        /// </summary>
        public ServerQueryResult(object data, bool success)
        {
            Success = success;
            LogMessage = "";
            UserMessage = "";
            m_data = data;
        }

        public ServerQueryResult(object data, bool success, string usermessage, string logmessage)
        {
            Success = success;
            LogMessage = logmessage;
            UserMessage = usermessage;
            m_data = data;
        }
    }
}
