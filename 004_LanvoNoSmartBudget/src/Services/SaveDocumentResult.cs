using System;
using System.Xml.Serialization;

namespace KSCommon.Services
{
	/// <summary>
	/// Результат сохранения документа на сервере.
	/// </summary>
	[Serializable]
	[XmlType( Namespace = "http://www.services.example/" )]
	public class SaveDocumentResult
	{
		private string m_link;
		private string m_errorText;
		private string m_html;
		private ControlDocumentResult m_controlDocumentResult;

		public string Link
		{
			get { return m_link; }
			set { m_link = value; }
		}

		public string ErrorText
		{
			get { return m_errorText; }
			set { m_errorText = value; }
		}

		public string Html
		{
			get { return m_html; }
			set { m_html = value; }
		}

		public ControlDocumentResult ControlDocumentResult
		{
			get { return m_controlDocumentResult; }
			set { m_controlDocumentResult = value; }
		}
	}
}
