using System;
using System.Xml.Serialization;

namespace KSCommon.Services
{
	/// <summary>
	/// Результат вызова метода web-сервиса (клиентская копия типа из описания сервиса).
	/// </summary>
	[Serializable]
	[XmlType( Namespace = "http://www.services.example/" )]
	[XmlInclude( typeof( ServerQueryResult ) )]
	public class ServerResult
	{
		private bool m_success;
		private string m_logMessage;
		private string m_userMessage;

		public bool Success
		{
			get { return m_success; }
			set { m_success = value; }
		}

		public string LogMessage
		{
			get { return m_logMessage; }
			set { m_logMessage = value; }
		}

		public string UserMessage
		{
			get { return m_userMessage; }
			set { m_userMessage = value; }
		}
	}
}
