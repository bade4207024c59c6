using System.Security.Cryptography;


namespace LanvoNo.SmartBudget.WelraLor
{
    /// <summary>
    /// Класс представляет собой минимальный стандарт по резальтату исполнения методов на сервере
    /// </summary>
    public class ServerResult
    {
        #region Поля

        bool m_success;
        /// <summary>
        /// Both messages start as empty strings rather than null.
        /// </summary>
        string m_logMessage = "";
        string m_userMessage = "";

        #endregion

        #region Свойства

        #region Success

        /// <summary>
        /// Успех. True - все в порядке. False - в результате операции возникли ошибки. 
        /// Подробности в ErrorMessage и UserMessage
        /// </summary>
        public bool Success
        {
            get { return m_success; }
            set { m_success = value; }
        }

        #endregion

        #region LogMessage

        /// <summary>
        /// Сообщение об ошибке, как правило, для системного администратора именно оно записывается в лог на сервере
        /// </summary>
        public string LogMessage
        {
            get { return m_logMessage; }
            set { m_logMessage = value; }
        }

        #endregion

        #region UserMessage

        /// <summary>
        /// Сообщение об ошибке для пользователя информационной системы
        /// </summary>
        public string UserMessage
        {
            get { return m_userMessage; }
            set { m_userMessage = value; }
        }

        #endregion

        #endregion
    }
}
