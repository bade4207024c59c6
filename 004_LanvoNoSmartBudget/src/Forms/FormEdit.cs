using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Окно редактирования документа.
	/// </summary>
	public partial class FormEdit : BoundsStorableForm
	{
		private Document m_document;

		public FormEdit(Document document)
			: this(document, false)
		{
		}

		public FormEdit(Document document, bool readOnly)
		{
			m_document = document;
		}

		public FormEdit(DocumentSchema schema, DocumentList list)
			: this(new Document(schema, null, list))
		{
		}

		public FormEdit(DocumentSchema schema, string link, DocumentList list)
			: this(new Document(schema, link, list))
		{
		}

		public FormEdit(DocumentSchema schema, DocumentList list, string parentLink)
			: this(new Document(schema, null, list))
		{
		}

		public IDocument Document
		{
			get { return m_document; }
		}

		public bool SaveToLocal()
		{
			return false;
		}
	}
}
