using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Документ: данные с сервера или из локального кэша, нарисованные по схеме.
	/// </summary>
	public class Document : IDocument
	{
		private DocumentSchema m_schema;
		private DocumentList m_documentList;
		private string m_link;

		public event AsyncCompletedHandler Copied;

		public Document(DocumentSchema schema, string link, DocumentList documentList)
		{
			m_schema = schema;
			m_link = link;
			m_documentList = documentList;
		}

		public DocumentSchema Schema { get { return m_schema; } }
		public string Link { get { return m_link; } }
		public ControlsCollection Controls { get; private set; }
		public DocumentData Data { get; private set; }
		public bool IsCached { get; private set; }
		public bool IsNewDocument { get; private set; }
		public string Number { get; private set; }

		public void Draw(Control host, UltraToolTipManager toolTipManager, bool readOnly)
		{
		}

		public void AddDocAlias(string[] args)
		{
		}

		public void EditDocAlias(string[] args)
		{
		}

		public void SetAddAttr(string corrField, string corrLinkField)
		{
		}

		public void SetValueToHdrTable(string field, string value)
		{
		}

		public void SetValueToHdrTable(string field, DateTime value)
		{
		}

		public void SaveToLocal(bool silent)
		{
		}

		public void AddDocumentToList()
		{
		}

		public void LoadFromCache()
		{
		}

		public void DeleteFromCache()
		{
		}

		public SaveDocumentResult SaveToServer()
		{
			return null;
		}

		public bool CopyAsync()
		{
			return false;
		}

		public void CopyToDraftAsync()
		{
		}
	}
}
