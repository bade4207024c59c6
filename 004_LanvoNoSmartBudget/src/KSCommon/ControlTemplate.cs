using System.Data;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Основа элементов управления документа, описанных строкой схемы.
	/// </summary>
	public class ControlTemplate : IControl
	{
		public string ObjCode { get; protected set; }
		public string Alias { get; protected set; }
		public string AspType { get; protected set; }
		public string FieldData { get; protected set; }
		public string Title { get; protected set; }
		public string DictionaryCode { get; protected set; }
		public string DictionaryColumnList { get; protected set; }
		public string DictionaryFieldsList { get; protected set; }
		public string DictionaryAddParameter { get; set; }
		public Control ThisControl { get; protected set; }

		public virtual string Text { get; set; }
		public virtual object Value { get; set; }
	}
}
