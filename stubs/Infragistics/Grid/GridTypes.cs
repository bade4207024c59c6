// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): the enumerations,
// event arguments and delegates of the grid the client uses.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>
	/// Enumerations, event arguments and delegates under the library's public names; some argument
	/// classes have fewer members than the library's.
	/// </summary>
	public enum AllowAddNew { Default, No, Yes, TemplateOnBottom, TemplateOnTop, TemplateOnTopWithTabRepeat, FixedAddRowOnTop, FixedAddRowOnBottom }
	public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AllowColSizing { Default, None, Free, Synchronized }
	public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AllowGroupMoving { Default, NotAllowed, WithinBand }
	public enum AllowGroupSwapping { Default, NotAllowed, WithinBand }
	public enum AllowMultiCellOperation { None = 0, Default = 0x7fffffff }
	public enum AllowRowSummaries { Default, False, True, BasedOnDataType, SingleSummary, SingleSummaryBasedOnDataType }
	public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
	public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText }
	public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand }
	public enum ColumnSizingArea { Default, HeadersOnly, CellsOnly, EntireColumn }
	public enum ColumnStyle { Default, Edit, EditButton, CheckBox, TriStateCheckBox, DropDown, DropDownList, DropDownValidate, Button, DropDownCalendar, Date, DateWithoutDropDown, DateTime, DateTimeWithoutDropDown, Double, DoubleNonNegative, DecimalWithInt, Integer, IntegerNonNegative }
	public enum GridRowType { DataRow, GroupByRow }
	public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }
	public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
	public enum ScrollStyle { Default, Immediate, Deferred }
	public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
	public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }
	public enum SortIndicator { Default, None, Ascending, Descending, Disabled }
	public enum SummaryType { Average, Count, Maximum, Minimum, Sum, Custom, Formula }
	public enum UpdateMode { OnRowChange, OnCellChange, OnUpdate, OnRowChangeOrLostFocus, OnCellChangeOrLostFocus }
	public enum ViewStyle { SingleBand, MultiBand }
	public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }
	public enum VisibleRelation { First, Last, Next, Previous }

	public class CellEventArgs : EventArgs
	{
		public CellEventArgs(UltraGridCell cell) { Cell = cell; }
		public UltraGridCell Cell { get; private set; }
	}

	public class BeforeCellUpdateEventArgs : CancelEventArgs
	{
		public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) { Cell = cell; NewValue = newValue; }
		public UltraGridCell Cell { get; private set; }
		public object NewValue { get; private set; }
	}

	public class CellDataErrorEventArgs : EventArgs
	{
		public CellDataErrorEventArgs() { RaiseErrorEvent = true; }
		public bool RaiseErrorEvent { get; set; }
	}

	public class BeforeRowsDeletedEventArgs : CancelEventArgs
	{
		public BeforeRowsDeletedEventArgs(bool displayPromptMsg) { DisplayPromptMsg = displayPromptMsg; }
		public bool DisplayPromptMsg { get; set; }
	}

	/// <summary>
	/// Carries no cell, unlike Infragistics, whose double-click arguments give the double-clicked
	/// cell in Cell.
	/// </summary>
	public class DoubleClickCellEventArgs : EventArgs
	{
	}

	public class InitializeLayoutEventArgs : EventArgs
	{
		public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
		public UltraGridLayout Layout { get; private set; }
	}

	/// <summary>
	/// Has no ReInitialize flag, so handlers cannot tell a row's first initialization from a later
	/// one as they can in Infragistics.
	/// </summary>
	public class InitializeRowEventArgs : EventArgs
	{
		public InitializeRowEventArgs(UltraGridRow row) { Row = row; }
		public UltraGridRow Row { get; private set; }
	}

	public delegate void CellEventHandler(object sender, CellEventArgs e);
	public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
	public delegate void CellDataErrorEventHandler(object sender, CellDataErrorEventArgs e);
	public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
	public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);
	public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
	public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

	// A summary worked out by the caller's code, row by row.
	public interface ICustomSummaryCalculator
	{
		void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows);
		void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row);
		object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows);
	}

	// Texts of the grid's own messages, which the client localizes.
	public static class Resources
	{
		private static readonly Infragistics.Shared.ResourceCustomizer s_customizer = new Infragistics.Shared.ResourceCustomizer();
		public static Infragistics.Shared.ResourceCustomizer Customizer { get { return s_customizer; } }
	}
}
