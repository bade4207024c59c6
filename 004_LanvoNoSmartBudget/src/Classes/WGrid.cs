using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Табличная часть документа на гриде.
	/// </summary>
	public class WGrid : ControlTemplate
	{
		public DataTable DataSource { get; protected set; }

		public void AddRow()
		{
		}

		public void DelRow()
		{
		}

		public static UltraGridColumn GetColumnByKey(UltraGrid grid, string key)
		{
			return null;
		}

		public static List<UltraGridColumn> GetColumnsList(IControl control)
		{
			return null;
		}
	}
}
