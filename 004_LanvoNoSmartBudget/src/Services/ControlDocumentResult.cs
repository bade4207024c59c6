using System;
using System.Xml.Serialization;

namespace KSCommon.Services
{
	/// <summary>
	/// Результат контроля документа при сохранении на сервере.
	/// </summary>
	[Serializable]
	[XmlType( Namespace = "http://www.services.example/" )]
	public class ControlDocumentResult
	{
		private string m_errorMessage;
		private string m_html;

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
