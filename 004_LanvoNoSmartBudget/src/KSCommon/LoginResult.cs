/*
 * Holds the outcome of the login connection check. The setters are internal, so code in this
 * assembly, such as LoginManager, fills it in, and code outside can only read it.
 */
namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Результат проверки соединения при входе в программу.
	/// </summary>
	public class LoginResult
	{
		private bool m_webServiceAccessible;
		/// <summary>
		/// Messages start as empty strings, not null, so callers can show them without a null
		/// check.
		/// </summary>
		private string m_webServiceAccessErrorMessage = "";
		/// <summary>
		/// Starts as ConnectionError, so a result returned before the SQL test ran never reports
		/// SQL success.
		/// </summary>
		private SqlConnectResult m_sqlConnectResult = SqlConnectResult.ConnectionError;
		private string m_sqlConnectErrorMessage = "";
		private bool m_allowOffline;

		public bool WebServiceAccessible
		{
			get { return m_webServiceAccessible; }
			internal set { m_webServiceAccessible = value; }
		}

		public string WebServiceAccessErrorMessage
		{
			get { return m_webServiceAccessErrorMessage; }
			internal set { m_webServiceAccessErrorMessage = value; }
		}

		public SqlConnectResult SqlConnectResult
		{
			get { return m_sqlConnectResult; }
			internal set { m_sqlConnectResult = value; }
		}

		public string SqlConnectErrorMessage
		{
			get { return m_sqlConnectErrorMessage; }
			internal set { m_sqlConnectErrorMessage = value; }
		}

		/// <summary>
		/// Есть локальный кэш пользователя, возможна работа в автономном режиме.
		/// </summary>
		public bool AllowOffline
		{
			get { return m_allowOffline; }
			internal set { m_allowOffline = value; }
		}
	}
}
