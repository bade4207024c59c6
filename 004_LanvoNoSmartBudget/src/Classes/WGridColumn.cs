using System.Data;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Колонка табличной части (gc_textbox, gc_datetime, gc_moneybox, gc_checkbox, gc_combobox):
	/// FIELD_DATA - ключ колонки грида, FIELD_ALIAS - алиас таблицы грида.
	/// </summary>
	public class WGridColumn : ControlTemplate
	{
		public WGridColumn(DataRow field)
			: base(field)
		{
		}

		/// <summary>
		/// Грид, в котором показана колонка
		/// </summary>
		public UltraGrid Grid { get; private set; }

		internal override void Bind(ControlsCollection owner, DataSet values)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Привязка колонки к гриду: заголовок колонки грида - название колонки
		/// </summary>
		public void BindGrid(UltraGrid grid)
		{
			Grid = grid;
			UltraGridColumn column = WGrid.GetColumnByKey(grid, FieldData);
			if (column != null)
				column.Header.Caption = Title;
		}
	}
}
