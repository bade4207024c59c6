using System;
using System.Xml.Serialization;

namespace KSCommon.Services
{
	/// <summary>
	/// Результат подписания документов.
	/// </summary>
	[Serializable]
	[XmlType( Namespace = "http://www.services.example/" )]
	public class SignDocumentsResult
	{
		private bool m_success;
		private string m_errorMessage;
		private string m_html;

		public bool Success
		{
			get { return m_success; }
			set { m_success = value; }
		}

		public string ErrorMessage
		{
			get { return m_errorMessage; }
			set { m_errorMessage = value; }
		}

		public string Html
		{
			get { return m_html; }
			set { m_html = value; }
		}
	}
}
