/*
 * Describes a document open for editing: its controls, data, schema and number, whether it is
 * cached, and cache loading.
 */
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Документ, открытый в окне редактирования.
	/// </summary>
	public interface IDocument
	{
		ControlsCollection Controls { get; }
		DocumentData Data { get; }
		DocumentSchema Schema { get; }
		bool IsCached { get; }
		string Number { get; }
		void AddDocumentToList();
		void LoadFromCache();
	}
}
