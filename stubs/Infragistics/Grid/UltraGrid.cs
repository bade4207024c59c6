// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid.UltraGrid), built on
// a DataGridView in virtual mode. It binds a DataTable, DataSet (first table), DataView or
// UltraDataSource, shows the rows in the order of the data (or of the sorted columns), edits them
// with text, check-box, drop-down and date cells, raises the grid's events and shows Sum
// summaries in a footer. Child bands are known but their rows are not shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>
	/// A DataGridView in virtual mode does the drawing and editing: it asks for each value through
	/// CellValueNeeded and hands edits back through CellValuePushed, which go through SetCellValue
	/// into the bound DataRow. ApplyLayoutNow rebuilds the view's columns only when the signature
	/// of keys, cell kinds and list texts changes. Most differences from Infragistics follow from
	/// this: one band of rows, a panel as the summary footer, and editors limited to text boxes,
	/// check boxes and one combo box.
	/// </summary>
	public class UltraGrid : Control, ISupportInitialize
	{
		private readonly GridView m_view;
		private readonly Panel m_footer;
		private readonly UltraGridLayout m_layout;
		private readonly RowsCollection m_rowsCollection;
		private readonly Selected m_selected;
		private List<UltraGridRow> m_rows = new List<UltraGridRow>();
		private readonly Dictionary<DataRow, UltraGridRow> m_rowByData = new Dictionary<DataRow, UltraGridRow>();
		private readonly List<UltraGridColumn> m_viewColumns = new List<UltraGridColumn>();
		private string m_viewSignature;

		private object m_dataSource;
		private DataView m_list;
		private DataSet m_waitingDataSet;
		private UltraDataSource m_dataSourceComponent;
		private bool m_initializing;
		private bool m_layoutPending;
		private int m_syncing;

		private UltraGridRow m_activeRow;
		private UltraGridCell m_activeCell;

		public UltraGrid()
		{
			m_layout = new UltraGridLayout(this);
			m_rowsCollection = new RowsCollection(this);
			m_selected = new Selected(this);
			UpdateMode = UpdateMode.OnRowChangeOrLostFocus;

			m_view = new GridView(this);
			m_view.Dock = DockStyle.Fill;
			m_view.VirtualMode = true;
			m_view.AllowUserToAddRows = false;
			m_view.AllowUserToDeleteRows = false;
			m_view.AllowUserToResizeRows = false;
			m_view.AutoGenerateColumns = false;
			m_view.RowHeadersWidth = 24;
			m_view.BackgroundColor = SystemColors.Window;
			m_view.CellValueNeeded += View_CellValueNeeded;
			m_view.CellValuePushed += View_CellValuePushed;
			m_view.CellValidating += View_CellValidating;
			m_view.CurrentCellDirtyStateChanged += View_CurrentCellDirtyStateChanged;
			m_view.CurrentCellChanged += View_CurrentCellChanged;
			m_view.CellDoubleClick += View_CellDoubleClick;
			m_view.CellContentClick += delegate { CommitChoice(); };
			m_view.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
			m_view.ColumnWidthChanged += View_ColumnWidthChanged;
			m_view.CellPainting += View_CellPainting;
			m_view.CellFormatting += View_CellFormatting;
			m_view.CellBeginEdit += delegate(object sender, DataGridViewCellCancelEventArgs e)
			{
				UltraGridCell cell;
				if (IsListCell(e.RowIndex, e.ColumnIndex, out cell))
				{
					e.Cancel = true;
					BeginInvoke(new MethodInvoker(delegate { ShowListEditor(cell); }));
					return;
				}
			};
			m_view.CellClick += delegate(object sender, DataGridViewCellEventArgs e)
			{
				UltraGridCell cell;
				if (IsListCell(e.RowIndex, e.ColumnIndex, out cell))
					ShowListEditor(cell);
			};
			m_view.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
			m_view.Scroll += delegate { m_footer.Invalidate(); HideListEditor(); };
			m_view.KeyDown += View_KeyDown;
			m_view.KeyPress += delegate(object sender, KeyPressEventArgs e) { OnKeyPress(e); };
			m_view.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
			m_view.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				// A click on a row's selector makes that row active, as a click on its cells does.
				DataGridView.HitTestInfo hit = m_view.HitTest(e.X, e.Y);
				if (hit.Type == DataGridViewHitTestType.RowHeader && hit.RowIndex >= 0 && hit.RowIndex < m_rows.Count)
					Activate(m_rows[hit.RowIndex], FirstVisibleCell(m_rows[hit.RowIndex]), true);
				OnMouseDown(e);
			};
			m_view.MouseUp += delegate(object sender, MouseEventArgs e) { OnMouseUp(e); };
			m_view.MouseClick += delegate(object sender, MouseEventArgs e) { OnMouseClick(e); };
			m_view.Click += delegate(object sender, EventArgs e) { OnClick(e); };
			m_view.DoubleClick += delegate(object sender, EventArgs e) { OnDoubleClick(e); };
			m_view.Leave += delegate { if (UpdateMode == UpdateMode.OnRowChangeOrLostFocus || UpdateMode == UpdateMode.OnCellChangeOrLostFocus) UpdateData(); };

			m_footer = new Panel();
			m_footer.Dock = DockStyle.Bottom;
			m_footer.Height = 20;
			m_footer.Visible = false;
			m_footer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			m_footer.Paint += Footer_Paint;

			Controls.Add(m_view);
			Controls.Add(m_footer);
		}

		#region Events

		public event CellEventHandler AfterCellUpdate;
		public event CellEventHandler CellChange;
		public event BeforeCellUpdateEventHandler BeforeCellUpdate;
		public event CellDataErrorEventHandler CellDataError;
		public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
		public event DoubleClickCellEventHandler DoubleClickCell;
		public event InitializeLayoutEventHandler InitializeLayout;
		public event InitializeRowEventHandler InitializeRow;
		public event EventHandler AfterRowActivate;

		#endregion

		#region Properties

		public UltraGridLayout DisplayLayout { get { return m_layout; } }
		public RowsCollection Rows { get { return m_rowsCollection; } }
		public Selected Selected { get { return m_selected; } }
		public UpdateMode UpdateMode { get; set; }
		/// <summary>
		/// Stored but never read. When the grid loses focus, an edit ends only through UpdateData,
		/// and only in the LostFocus update modes. In Infragistics, this setting decides whether
		/// the cell leaves edit mode when focus is lost.
		/// </summary>
		public bool ExitEditModeOnLeave { get; set; }

		internal List<UltraGridRow> RowList { get { return m_rows; } }

		public object DataSource
		{
			get { return m_dataSource; }
			set
			{
				if (value == m_dataSource && value != null && !m_initializing)
				{
					SyncRows();
					return;
				}
				m_dataSource = value;
				if (!m_initializing)
					Bind();
			}
		}

		public UltraGridRow ActiveRow
		{
			get { return m_activeRow; }
			set { Activate(value, value == null ? null : FirstVisibleCell(value), true); }
		}

		public UltraGridCell ActiveCell
		{
			get { return m_activeCell; }
			set
			{
				if (value == null)
				{
					if (m_view.IsCurrentCellInEditMode)
						m_view.EndEdit();
					m_activeCell = null;
					return;
				}
				Activate(value.Row, value, true);
			}
		}

		#endregion

		// The view inside takes the focus and shows the grid's context menu.
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			m_view.Focus();
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			m_view.ContextMenuStrip = ContextMenuStrip;
		}

		#region ISupportInitialize

		public void BeginInit()
		{
			m_initializing = true;
		}

		public void EndInit()
		{
			m_initializing = false;
			Bind();
		}

		#endregion

		#region Binding

		private void Bind()
		{
			if (m_list != null)
			{
				m_list.ListChanged -= List_ListChanged;
				m_list.Table.Columns.CollectionChanged -= Columns_CollectionChanged;
			}
			if (m_waitingDataSet != null)
				m_waitingDataSet.Tables.CollectionChanged -= Tables_CollectionChanged;
			m_list = null;
			m_waitingDataSet = null;
			m_dataSourceComponent = null;

			object source = m_dataSource;
			if (source is DataSet)
			{
				DataSet dataSet = (DataSet)source;
				if (dataSet.Tables.Count > 0)
					m_list = dataSet.Tables[0].DefaultView;
				else
				{
					// The table may be added later; the grid binds it then.
					m_waitingDataSet = dataSet;
					dataSet.Tables.CollectionChanged += Tables_CollectionChanged;
				}
			}
			else if (source is DataTable)
				m_list = ((DataTable)source).DefaultView;
			else if (source is DataView)
				m_list = (DataView)source;
			else if (source is UltraDataSource)
			{
				m_dataSourceComponent = (UltraDataSource)source;
				m_list = m_dataSourceComponent.Table.DefaultView;
			}
			else if (source is IListSource)
				m_list = ((IListSource)source).GetList() as DataView;

			// A source that is none of these, or an IListSource whose list is not a DataView,
			// leaves the grid with no columns and no rows, unlike Infragistics, which binds any
			// IList or IBindingList.
			if (m_list != null)
			{
				m_list.ListChanged += List_ListChanged;
				m_list.Table.Columns.CollectionChanged += Columns_CollectionChanged;
			}
			DataTable table = m_list == null ? null : m_list.Table;
			m_layout.Bands[0].Columns.Bind(table);
			m_layout.Bands.SetChildBands(table);

			m_rows = new List<UltraGridRow>();
			m_rowByData.Clear();
			m_activeRow = null;
			m_activeCell = null;
			m_viewSignature = null;
			if (InitializeLayout != null)
				InitializeLayout(this, new InitializeLayoutEventArgs(m_layout));
			SyncRows();
		}

		private void Tables_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			if (m_waitingDataSet != null && m_waitingDataSet.Tables.Count > 0)
				Bind();
		}

		private void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			m_layout.Bands[0].Columns.Bind(m_list.Table);
			LayoutChanged();
		}

		private void List_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemChanged)
			{
				m_view.Invalidate();
				m_footer.Invalidate();
				return;
			}
			if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
				|| e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
				return;
			SyncRows();
		}

		// Matches the grid rows to the rows of the data, in the data's order (then sorted).
		internal void SyncRows()
		{
			List<UltraGridRow> rows = new List<UltraGridRow>();
			List<UltraGridRow> created = new List<UltraGridRow>();
			if (m_list != null)
			{
				foreach (DataRowView item in m_list)
				{
					UltraGridRow row;
					if (!m_rowByData.TryGetValue(item.Row, out row))
					{
						object listObject = m_dataSourceComponent != null ? (object)m_dataSourceComponent.RowFor(item.Row) : item;
						row = new UltraGridRow(this, item.Row, listObject);
						m_rowByData.Add(item.Row, row);
						created.Add(row);
					}
					rows.Add(row);
				}
			}
			HashSet<UltraGridRow> kept = new HashSet<UltraGridRow>(rows);
			List<DataRow> gone = new List<DataRow>();
			foreach (KeyValuePair<DataRow, UltraGridRow> pair in m_rowByData)
				if (!kept.Contains(pair.Value))
					gone.Add(pair.Key);
			foreach (DataRow dataRow in gone)
				m_rowByData.Remove(dataRow);
			// An edit open in the view ends on its own row before rows go, as the real grid's does (the view pushes by row index)
			if (gone.Count > 0 && m_view.IsCurrentCellInEditMode)
				m_view.EndEdit();
			int activeIndex = m_activeRow == null ? 0 : m_activeRow.Index;
			m_rows = rows;
			SortList();
			UltraGridRow lost = null;
			if (m_activeRow != null && !kept.Contains(m_activeRow))
			{
				lost = m_activeRow;
				m_activeRow = null;
				m_activeCell = null;
			}
			RefreshView();
			foreach (UltraGridRow row in created)
				if (InitializeRow != null)
					InitializeRow(this, new InitializeRowEventArgs(row));
			// Like the binding's current position: when the active row goes, or the first row comes,
			// the row at that position becomes active.
			if (m_activeRow == null && m_rows.Count > 0 && (lost != null || activeIndex == 0))
				ActiveRow = m_rows[Math.Min(Math.Max(activeIndex, 0), m_rows.Count - 1)];
		}

		private void SortList()
		{
			SortedColumnsCollection sorted = m_layout.Bands[0].SortedColumns;
			if (sorted.Count > 0)
			{
				List<UltraGridRow> original = new List<UltraGridRow>(m_rows);
				Dictionary<UltraGridRow, int> position = new Dictionary<UltraGridRow, int>();
				for (int i = 0; i < original.Count; i++)
					position[original[i]] = i;
				m_rows.Sort(delegate(UltraGridRow a, UltraGridRow b)
				{
					foreach (UltraGridColumn column in sorted)
					{
						int c = CompareValues(a.Cells[column].Value, b.Cells[column].Value);
						if (c != 0)
							return column.SortIndicator == SortIndicator.Descending ? -c : c;
					}
					return position[a].CompareTo(position[b]);
				});
			}
			for (int i = 0; i < m_rows.Count; i++)
				m_rows[i].Index = i;
		}

		private static int CompareValues(object a, object b)
		{
			bool aNull = a == null || a == DBNull.Value;
			bool bNull = b == null || b == DBNull.Value;
			if (aNull || bNull)
				return aNull == bNull ? 0 : (aNull ? -1 : 1);
			if (a.GetType() == b.GetType() && a is IComparable)
				return ((IComparable)a).CompareTo(b);
			return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
		}

		internal void SortRows()
		{
			SortList();
			RefreshView();
		}

		#endregion

		#region Rows: add, delete, activate, update

		internal UltraGridRow AddNewRow()
		{
			if (m_list == null)
				return null;
			DataRow dataRow;
			if (m_dataSourceComponent != null)
				dataRow = m_dataSourceComponent.Rows.Add().DataRow;
			else
			{
				dataRow = m_list.Table.NewRow();
				foreach (UltraGridColumn column in m_layout.Bands[0].Columns)
					if (column.DataColumn != null && column.DefaultCellValue != null)
						dataRow[column.DataColumn] = ConvertValue(column.DefaultCellValue, column.DataType);
				m_list.Table.Rows.Add(dataRow);
			}
			UltraGridRow row;
			if (!m_rowByData.TryGetValue(dataRow, out row))
			{
				SyncRows();
				m_rowByData.TryGetValue(dataRow, out row);
			}
			if (row != null)
				ActiveRow = row;
			return row;
		}

		internal bool DeleteRows(UltraGridRow[] rows, bool displayPrompt)
		{
			BeforeRowsDeletedEventArgs args = new BeforeRowsDeletedEventArgs(displayPrompt);
			if (BeforeRowsDeleted != null)
				BeforeRowsDeleted(this, args);
			if (args.Cancel)
				return false;
			if (args.DisplayPromptMsg && MessageBox.Show(string.Format("Удалить выбранные строки ({0})?", rows.Length), "Удаление строк",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return false;
			foreach (UltraGridRow row in rows)
			{
				if (row.DataRow == null || row.DataRow.RowState == DataRowState.Deleted || row.DataRow.RowState == DataRowState.Detached)
					continue;
				row.HasPendingEdit = false;
				if (m_dataSourceComponent != null)
					m_dataSourceComponent.Rows.Remove(row.DataRow);
				else
				{
					if (row.DataRow.HasVersion(DataRowVersion.Proposed))
						row.DataRow.CancelEdit();
					row.DataRow.Delete();
				}
			}
			return true;
		}

		// Makes the row and cell active; syncView moves the view's current cell there too.
		private void Activate(UltraGridRow row, UltraGridCell cell, bool syncView)
		{
			UltraGridRow previous = m_activeRow;
			if (previous != null && previous != row && UpdateMode != UpdateMode.OnUpdate)
				previous.Update();
			m_activeRow = row;
			m_activeCell = cell;
			if (syncView)
				SyncViewCurrentCell();
			if (previous != row && row != null && AfterRowActivate != null)
				AfterRowActivate(this, EventArgs.Empty);
		}

		private UltraGridCell FirstVisibleCell(UltraGridRow row)
		{
			UltraGridColumn first = null;
			if (m_layout.Bands[0].Columns.Count > 0)
				first = m_layout.Bands[0].Columns[0].GetRelatedVisibleColumn(VisibleRelation.First);
			return first == null ? null : row.Cells[first];
		}

		private void SyncViewCurrentCell()
		{
			if (m_layoutPending || m_viewSignature == null)
			{
				ApplyLayoutNow();
				return;
			}
			if (m_activeRow == null || m_activeRow.Index < 0 || m_activeRow.Index >= m_view.RowCount)
				return;
			UltraGridColumn column = m_activeCell != null ? m_activeCell.Column : null;
			int viewColumn = column != null && m_viewColumns.Contains(column) && !column.Hidden ? m_viewColumns.IndexOf(column) : -1;
			if (viewColumn < 0)
			{
				UltraGridCell first = FirstVisibleCell(m_activeRow);
				viewColumn = first == null ? -1 : m_viewColumns.IndexOf(first.Column);
			}
			if (viewColumn < 0)
				return;
			m_syncing++;
			try
			{
				m_view.CurrentCell = m_view.Rows[m_activeRow.Index].Cells[viewColumn];
			}
			catch (InvalidOperationException)
			{
			}
			finally
			{
				m_syncing--;
			}
		}

		// Commits the edit in progress and every row's pending cell edits to the data source.
		public void UpdateData()
		{
			if (m_view.IsCurrentCellInEditMode)
				m_view.EndEdit();
			foreach (UltraGridRow row in new List<UltraGridRow>(m_rowByData.Values))
				row.Update();
		}

		internal List<UltraGridRow> GetSelectedRows()
		{
			List<UltraGridRow> list = new List<UltraGridRow>();
			foreach (DataGridViewRow viewRow in m_view.SelectedRows)
				if (viewRow.Index >= 0 && viewRow.Index < m_rows.Count)
					list.Add(m_rows[viewRow.Index]);
			list.Sort(delegate(UltraGridRow a, UltraGridRow b) { return a.Index.CompareTo(b.Index); });
			return list;
		}

		#endregion

		#region Cell values

		internal void SetCellValue(UltraGridCell cell, object value, bool fromUser)
		{
			object newValue = ConvertValue(value, cell.Column.DataType);
			if (object.Equals(newValue, cell.RawValue) && fromUser)
				return;
			BeforeCellUpdateEventArgs args = new BeforeCellUpdateEventArgs(cell, newValue);
			if (BeforeCellUpdate != null)
				BeforeCellUpdate(this, args);
			if (args.Cancel)
			{
				RefreshRow(cell.Row);
				return;
			}
			cell.Write(newValue);
			if (fromUser && (UpdateMode == UpdateMode.OnCellChange || UpdateMode == UpdateMode.OnCellChangeOrLostFocus))
				cell.Row.Update();
			RefreshRow(cell.Row);
			// A value set by code while the cell's editor is open shows in the editor, or the edit would write the old text back
			if (!fromUser && m_view.IsCurrentCellInEditMode && CellAt(m_view.CurrentCell.RowIndex, m_view.CurrentCell.ColumnIndex) == cell)
				m_view.RefreshEdit();
			if (AfterCellUpdate != null)
				AfterCellUpdate(this, new CellEventArgs(cell));
		}

		// Converts a value to the column's type: "True"/"False" and 1/0 for check boxes, the culture's
		// formats for text; null and empty text become DBNull.
		internal static object ConvertValue(object value, Type type)
		{
			if (value == null || value == DBNull.Value)
				return DBNull.Value;
			if (value is CheckState)
			{
				CheckState state = (CheckState)value;
				if (state == CheckState.Indeterminate)
					return DBNull.Value;
				value = state == CheckState.Checked;
			}
			if (type == null || type == typeof(object) || type.IsInstanceOfType(value))
				return value;
			if (value is bool && type != typeof(string))
				value = (bool)value ? 1 : 0;
			string text = value as string;
			if (text != null)
			{
				if (text.Length == 0)
					return DBNull.Value;
				if (type == typeof(bool))
				{
					if (text == "1")
						return true;
					if (text == "0")
						return false;
					return bool.Parse(text);
				}
				if (type == typeof(DateTime))
					return DateTime.Parse(text, CultureInfo.CurrentCulture);
				if (type == typeof(Guid))
					return new Guid(text);
				if (IsNumeric(type))
					return Convert.ChangeType(decimal.Parse(text.Replace(" ", "").Replace("\u00a0", ""), NumberStyles.Any, CultureInfo.CurrentCulture), type, CultureInfo.CurrentCulture);
			}
			return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
		}

		private static bool IsNumeric(Type type)
		{
			return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(decimal)
				|| type == typeof(double) || type == typeof(float) || type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort) || type == typeof(sbyte);
		}

		internal static string FormatValue(object value, UltraGridColumn column, ColumnStyle style)
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			ValueList valueList = column.ValueList as ValueList;
			if (valueList != null)
			{
				string text = valueList.GetText(value);
				if (text != null)
					return text;
			}
			if (!string.IsNullOrEmpty(column.Format) && value is IFormattable)
				return ((IFormattable)value).ToString(column.Format, column.FormatInfo);
			if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				return date.TimeOfDay == TimeSpan.Zero || style == ColumnStyle.Date ? date.ToShortDateString() : date.ToString();
			}
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		private static CheckState ToCheckState(object value, bool threeState)
		{
			if (value == null || value == DBNull.Value)
				return threeState ? CheckState.Indeterminate : CheckState.Unchecked;
			if (value is bool)
				return (bool)value ? CheckState.Checked : CheckState.Unchecked;
			string text = value.ToString().Trim();
			if (text.Length == 0)
				return threeState ? CheckState.Indeterminate : CheckState.Unchecked;
			bool flag;
			if (bool.TryParse(text, out flag))
				return flag ? CheckState.Checked : CheckState.Unchecked;
			decimal number;
			if (decimal.TryParse(text, out number))
				return number != 0 ? CheckState.Checked : CheckState.Unchecked;
			return CheckState.Unchecked;
		}

		#endregion

		#region View

		internal void LayoutChanged()
		{
			if (m_layoutPending)
				return;
			m_layoutPending = true;
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(ApplyLayoutNow));
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (m_layoutPending)
				BeginInvoke(new MethodInvoker(ApplyLayoutNow));
		}

		private static string CellKind(UltraGridColumn column)
		{
			switch (column.Style)
			{
				case ColumnStyle.CheckBox:
					return "check";
				case ColumnStyle.TriStateCheckBox:
					return "check3";
				// All three drop-down styles open the same DropDownList combo box, so typed text
				// is never accepted, unlike DropDown and DropDownValidate in Infragistics. A value
				// list of any type other than ValueList falls back to a text box.
				case ColumnStyle.DropDown:
				case ColumnStyle.DropDownList:
				case ColumnStyle.DropDownValidate:
					return column.ValueList is ValueList ? "list" : "text";
				// Every other style, including EditButton, Button, DropDownCalendar and the date
				// and number styles, becomes a plain text box, or a check box for a bool field. No
				// edit button or calendar drop-down appears as it would in Infragistics.
				default:
					return column.DataColumn != null && column.DataColumn.DataType == typeof(bool) ? "check" : "text";
			}
		}

		// Brings the view's columns in line with the band's columns and their settings.
		internal void ApplyLayoutNow()
		{
			m_layoutPending = false;
			if (IsDisposed)
				return;
			UltraGridBand band = m_layout.Bands[0];
			// The view's columns are made in display order.
			List<UltraGridColumn> columns = band.Columns.InDisplayOrder(true);
			System.Text.StringBuilder signature = new System.Text.StringBuilder();
			foreach (UltraGridColumn column in columns)
			{
				signature.Append(column.Key).Append(':').Append(CellKind(column)).Append('|');
				if (column.ValueList is ValueList)
					foreach (ValueListItem item in ((ValueList)column.ValueList).ValueListItems)
						signature.Append(item.DisplayText).Append(',');
			}
			m_syncing++;
			try
			{
				if (signature.ToString() != m_viewSignature)
				{
					m_viewSignature = signature.ToString();
					m_view.RowCount = 0;
					m_view.Columns.Clear();
					m_viewColumns.Clear();
					foreach (UltraGridColumn column in columns)
					{
						DataGridViewColumn viewColumn;
						switch (CellKind(column))
						{
							case "check":
							case "check3":
								viewColumn = new DataGridViewCheckBoxColumn { ThreeState = CellKind(column) == "check3" };
								break;
							default:
								viewColumn = new DataGridViewTextBoxColumn();
								break;
						}
						viewColumn.Name = column.Key;
						viewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
						m_view.Columns.Add(viewColumn);
						m_viewColumns.Add(column);
					}
				}
				UpdateViewColumns(band, columns);
				m_view.RowCount = m_viewColumns.Count == 0 ? 0 : m_rows.Count + (HasTemplateRow ? 1 : 0);
			}
			finally
			{
				m_syncing--;
			}
			SyncViewCurrentCell();
			m_view.Invalidate();
			m_footer.Visible = band.Summaries.Count > 0;
			m_footer.Invalidate();
		}

		// Sets the view from the band; order: the band's columns in display order, hidden ones too.
		private void UpdateViewColumns(UltraGridBand band, List<UltraGridColumn> order)
		{
			DataGridViewSelectionMode selection = band.EffectiveCellClickAction == CellClickAction.RowSelect
				? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
			if (m_view.SelectionMode != selection)
				m_view.SelectionMode = selection;
			m_view.MultiSelect = m_layout.Override.SelectTypeRow != SelectType.Single;
			m_view.ColumnHeadersVisible = band.ParentBand == null;
			m_view.RowHeadersVisible = m_layout.Override.RowSelectors != DefaultableBoolean.False;
			m_view.AllowUserToResizeColumns = m_layout.Override.AllowColSizing != AllowColSizing.None;
			m_view.AutoSizeColumnsMode = m_layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns
				? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
			bool gridReadOnly = m_layout.Override.AllowUpdate == DefaultableBoolean.False;
			UltraGridColumn last = null;
			for (int i = 0; i < order.Count; i++)
			{
				order[i].VisibleIndex = i;
				if (!order[i].Hidden)
					last = order[i];
			}
			for (int i = 0; i < m_viewColumns.Count; i++)
			{
				UltraGridColumn column = m_viewColumns[i];
				DataGridViewColumn viewColumn = m_view.Columns[i];
				viewColumn.HeaderText = column.Header.Caption;
				viewColumn.Visible = !column.Hidden;
				viewColumn.MinimumWidth = Math.Max(2, column.MinWidth);
				viewColumn.Width = Math.Max(viewColumn.MinimumWidth, column.MaxWidth > 0 ? Math.Min(column.Width, column.MaxWidth) : column.Width);
				viewColumn.FillWeight = Math.Max(1, column.Width);
				viewColumn.AutoSizeMode = m_layout.AutoFitStyle == AutoFitStyle.ExtendLastColumn && column == last
					? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet;
				bool readOnly = gridReadOnly || column.EffectiveCellClickAction == CellClickAction.RowSelect
					|| (column.DataColumn != null && column.DataColumn.ReadOnly)
					|| (m_dataSourceComponent != null && m_dataSourceComponent.IsReadOnly(column.Key));
				viewColumn.ReadOnly = readOnly;
				viewColumn.HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
					: column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
				HAlign align = column.Header.Appearance.TextHAlign;
				viewColumn.HeaderCell.Style.Alignment = align == HAlign.Center ? DataGridViewContentAlignment.MiddleCenter
					: align == HAlign.Right ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.NotSet;
				if (column.Style == ColumnStyle.Double || column.Style == ColumnStyle.DecimalWithInt || IsNumeric(column.DataType))
					viewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			}
		}

		internal void RefreshRow(UltraGridRow row)
		{
			if (row.Index >= 0 && row.Index < m_view.RowCount)
				m_view.InvalidateRow(row.Index);
			m_footer.Invalidate();
		}

		// The view catches up with the rows once the current batch of changes is over.
		private void RefreshView()
		{
			if (IsHandleCreated)
				LayoutChanged();
			else
				ApplyLayoutNow();
		}

		// The add-row under the rows, where what the user enters makes a new row.
		private bool HasTemplateRow
		{
			get
			{
				AllowAddNew allow = m_layout.Override.AllowAddNew;
				// The add-row is always placed after the last row, at index m_rows.Count, even for
				// TemplateOnTop and FixedAddRowOnTop, which Infragistics shows above the rows; Yes
				// gives no add-row here.
				return m_list != null && allow != AllowAddNew.Default && allow != AllowAddNew.No && allow != AllowAddNew.Yes
					&& m_layout.Override.AllowUpdate != DefaultableBoolean.False;
			}
		}

		// A value entered in the add-row: adds the row and writes the value into it.
		private bool PushTemplateValue(int rowIndex, int columnIndex, object value)
		{
			if (!HasTemplateRow || rowIndex != m_rows.Count || columnIndex < 0 || columnIndex >= m_viewColumns.Count)
				return false;
			if (value == null || value == DBNull.Value || (value is string && ((string)value).Length == 0) || (value is bool && !(bool)value))
				return true;
			UltraGridRow row = AddNewRow();
			if (row != null)
				PushViewValue(row.Cells[m_viewColumns[columnIndex]], value);
			return true;
		}

		private UltraGridCell CellAt(int rowIndex, int columnIndex)
		{
			if (rowIndex < 0 || rowIndex >= m_rows.Count || columnIndex < 0 || columnIndex >= m_viewColumns.Count)
				return null;
			return m_rows[rowIndex].Cells[m_viewColumns[columnIndex]];
		}

		private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null)
				return;
			string kind = CellKind(cell.Column);
			if (kind == "check" || kind == "check3")
			{
				CheckState state = ToCheckState(cell.RawValue, kind == "check3");
				e.Value = kind == "check3" ? (object)state : state == CheckState.Checked;
			}
			else
				e.Value = cell.Text;
		}

		private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			if (PushTemplateValue(e.RowIndex, e.ColumnIndex, e.Value))
				return;
			UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null || cell.Row.DataRow != null && (cell.Row.DataRow.RowState == DataRowState.Deleted || cell.Row.DataRow.RowState == DataRowState.Detached))
				return;
			PushViewValue(cell, e.Value);
		}

		// A value the user gave in the view: a list's display text becomes its data value.
		private void PushViewValue(UltraGridCell cell, object value)
		{
			ValueList valueList = cell.Column.ValueList as ValueList;
			if (valueList != null && value is string)
			{
				foreach (ValueListItem item in valueList.ValueListItems)
					if (item.DisplayText == (string)value)
					{
						value = item.DataValue;
						break;
					}
			}
			try
			{
				SetCellValue(cell, value, true);
			}
			catch (Exception ex)
			{
				if (!RaiseDataError())
					MessageBox.Show("Не удалось изменить значение ячейки: " + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// The drop-down of a list cell: a combo box over the cell, listing the value list's texts.
		private ComboBox m_listEditor;
		private UltraGridCell m_listCell;
		private bool m_fillingList;

		private void ShowListEditor(UltraGridCell cell)
		{
			ValueList valueList = cell.Column.ValueList as ValueList;
			if (valueList == null || cell.Row.Index < 0 || !m_viewColumns.Contains(cell.Column))
				return;
			Rectangle bounds = m_view.GetCellDisplayRectangle(m_viewColumns.IndexOf(cell.Column), cell.Row.Index, false);
			if (bounds.Width <= 0)
				return;
			if (m_listEditor == null)
			{
				m_listEditor = new ComboBox();
				m_listEditor.DropDownStyle = ComboBoxStyle.DropDownList;
				m_listEditor.Visible = false;
				m_listEditor.SelectedIndexChanged += ListEditor_SelectedIndexChanged;
				m_listEditor.Leave += delegate { HideListEditor(); };
				m_listEditor.KeyDown += delegate(object sender, KeyEventArgs e)
				{
					if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Enter)
					{
						HideListEditor();
						m_view.Focus();
						e.Handled = true;
					}
				};
				m_view.Controls.Add(m_listEditor);
			}
			m_fillingList = true;
			try
			{
				m_listEditor.Items.Clear();
				foreach (ValueListItem item in valueList.ValueListItems)
					m_listEditor.Items.Add(item.DisplayText);
				m_listEditor.SelectedIndex = m_listEditor.Items.IndexOf(cell.Text);
			}
			finally
			{
				m_fillingList = false;
			}
			m_listCell = cell;
			m_listEditor.Bounds = bounds;
			m_listEditor.Visible = true;
			m_listEditor.Focus();
			m_listEditor.DroppedDown = true;
		}

		private void HideListEditor()
		{
			if (m_listEditor == null || !m_listEditor.Visible)
				return;
			m_listEditor.Visible = false;
			m_listCell = null;
		}

		// A list item picked by the user is written at once, then CellChange is raised.
		private void ListEditor_SelectedIndexChanged(object sender, EventArgs e)
		{
			UltraGridCell cell = m_listCell;
			if (m_fillingList || cell == null || m_listEditor.SelectedItem == null || cell.Text == m_listEditor.SelectedItem.ToString())
				return;
			PushViewValue(cell, m_listEditor.SelectedItem.ToString());
			if (CellChange != null)
				CellChange(this, new CellEventArgs(cell));
		}

		private bool IsListCell(int rowIndex, int columnIndex, out UltraGridCell cell)
		{
			cell = CellAt(rowIndex, columnIndex);
			return cell != null && CellKind(cell.Column) == "list" && !m_view.Columns[columnIndex].ReadOnly;
		}

		// Raises CellDataError; true when a handler took over the message.
		private bool RaiseDataError()
		{
			CellDataErrorEventArgs args = new CellDataErrorEventArgs();
			if (CellDataError != null)
				CellDataError(this, args);
			return !args.RaiseErrorEvent;
		}

		private void View_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (!m_view.IsCurrentCellInEditMode || !m_view.IsCurrentCellDirty)
				return;
			UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null || CellKind(cell.Column) != "text")
				return;
			string text = e.FormattedValue as string;
			Type type = cell.EffectiveStyle == ColumnStyle.DateTime || cell.EffectiveStyle == ColumnStyle.Date ? typeof(DateTime) : cell.Column.DataType;
			try
			{
				ConvertValue(text, type);
			}
			catch (Exception)
			{
				if (!RaiseDataError())
					MessageBox.Show("Значение не подходит для ячейки: " + text, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
			}
		}

		private void View_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (!m_view.IsCurrentCellDirty || m_view.CurrentCell == null)
				return;
			UltraGridCell cell = CellAt(m_view.CurrentCell.RowIndex, m_view.CurrentCell.ColumnIndex);
			if (cell == null)
				return;
			if (CellKind(cell.Column) != "text")
				CommitChoice();
			else if (CellChange != null)
				CellChange(this, new CellEventArgs(cell));
		}

		// A check box changed by the user is written at once (the view does not always mark the cell
		// dirty) and leaves edit mode, so that values the code sets later are not overwritten by it;
		// a changed list cell is committed; then CellChange is raised.
		private void CommitChoice()
		{
			if (m_view.CurrentCell == null)
				return;
			if (m_view.CurrentCell is DataGridViewCheckBoxCell && m_view.IsCurrentCellInEditMode
				&& PushTemplateValue(m_view.CurrentCell.RowIndex, m_view.CurrentCell.ColumnIndex, ((DataGridViewCheckBoxCell)m_view.CurrentCell).EditingCellFormattedValue))
				return;
			UltraGridCell cell = CellAt(m_view.CurrentCell.RowIndex, m_view.CurrentCell.ColumnIndex);
			if (cell == null || CellKind(cell.Column) == "text")
				return;
			DataGridViewCheckBoxCell checkCell = m_view.CurrentCell as DataGridViewCheckBoxCell;
			if (checkCell != null && m_view.IsCurrentCellInEditMode)
			{
				object value = checkCell.EditingCellFormattedValue;
				if (object.Equals(value, checkCell.Value))
					return;
				PushViewValue(cell, value);
				m_view.EndEdit();
			}
			else if (m_view.IsCurrentCellDirty)
				m_view.CommitEdit(DataGridViewDataErrorContexts.Commit);
			else
				return;
			if (CellChange != null)
				CellChange(this, new CellEventArgs(cell));
		}

		private void View_CurrentCellChanged(object sender, EventArgs e)
		{
			if (m_syncing > 0 || m_view.CurrentCell == null)
				return;
			UltraGridCell cell = CellAt(m_view.CurrentCell.RowIndex, m_view.CurrentCell.ColumnIndex);
			if (cell != null)
				Activate(cell.Row, cell, false);
		}

		private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (DoubleClickCell != null && CellAt(e.RowIndex, e.ColumnIndex) != null)
				DoubleClickCell(this, new DoubleClickCellEventArgs());
		}

		private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			HeaderClickAction action = m_layout.Override.HeaderClickAction;
			if (action == HeaderClickAction.Select || e.Button != MouseButtons.Left || e.ColumnIndex < 0 || e.ColumnIndex >= m_viewColumns.Count)
				return;
			UltraGridColumn column = m_viewColumns[e.ColumnIndex];
			UltraGridBand band = m_layout.Bands[0];
			SortIndicator next = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
			if (action != HeaderClickAction.SortMulti || (ModifierKeys & Keys.Control) == 0)
				band.SortedColumns.Clear();
			column.SortIndicator = next;
		}

		private void View_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if (m_syncing == 0 && e.Column.Index < m_viewColumns.Count && m_view.AutoSizeColumnsMode != DataGridViewAutoSizeColumnsMode.Fill)
				m_viewColumns[e.Column.Index].SetWidthFromView(e.Column.Width);
			m_footer.Invalidate();
		}

		private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex == m_rows.Count && HasTemplateRow)
				e.CellStyle.BackColor = SystemColors.Info;
			if (e.RowIndex < 0 || e.RowIndex >= m_rows.Count || e.ColumnIndex < 0 || e.ColumnIndex >= m_viewColumns.Count)
				return;
			// Only the fore and back colors of the cell's own Appearance are applied here, with
			// its image drawn in View_CellPainting, whereas Infragistics also applies the rest of
			// the appearance, such as the font.
			UltraGridCell cell = m_rows[e.RowIndex].Cells.Find(m_viewColumns[e.ColumnIndex]);
			if (cell == null || !cell.HasAppearance)
				return;
			if (!cell.Appearance.ForeColor.IsEmpty)
				e.CellStyle.ForeColor = cell.Appearance.ForeColor;
			if (!cell.Appearance.BackColor.IsEmpty)
				e.CellStyle.BackColor = cell.Appearance.BackColor;
		}

		private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex < 0 || e.RowIndex >= m_rows.Count || e.ColumnIndex < 0 || e.ColumnIndex >= m_viewColumns.Count)
				return;
			UltraGridCell cell = m_rows[e.RowIndex].Cells.Find(m_viewColumns[e.ColumnIndex]);
			if (cell == null || !cell.HasAppearance)
				return;
			Image image = cell.Appearance.GetImage(null);
			if (image == null)
				return;
			e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
			Rectangle bounds = e.CellBounds;
			int x = cell.Appearance.ImageHAlign == HAlign.Left ? bounds.Left + 2
				: cell.Appearance.ImageHAlign == HAlign.Right ? bounds.Right - image.Width - 2 : bounds.Left + (bounds.Width - image.Width) / 2;
			int y = bounds.Top + (bounds.Height - image.Height) / 2;
			e.Graphics.DrawImage(image, x, y, image.Width, image.Height);
			e.Handled = true;
		}

		private void View_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
			if (e.Handled || e.KeyCode != Keys.Delete || m_view.IsCurrentCellInEditMode)
				return;
			if (m_layout.Override.AllowDelete == DefaultableBoolean.False || m_layout.Override.AllowUpdate == DefaultableBoolean.False)
				return;
			List<UltraGridRow> rows = GetSelectedRows();
			if (rows.Count > 0)
			{
				DeleteRows(rows.ToArray(), true);
				e.Handled = true;
			}
		}

		// Enter in the grid reaches the grid's KeyPress handlers like any other key.
		internal bool RaiseEnterKeyPress()
		{
			KeyPressEventArgs args = new KeyPressEventArgs('\r');
			OnKeyPress(args);
			return args.Handled;
		}

		private void Footer_Paint(object sender, PaintEventArgs e)
		{
			UltraGridBand band = m_layout.Bands[0];
			foreach (SummarySettings summary in band.Summaries)
			{
				UltraGridColumn column = summary.SourceColumn;
				if (column == null || column.Hidden || !m_viewColumns.Contains(column))
					continue;
				Rectangle rect = m_view.GetColumnDisplayRectangle(m_viewColumns.IndexOf(column), true);
				if (rect.Width <= 0)
					continue;
				string text = summary.Compute(m_rows);
				TextRenderer.DrawText(e.Graphics, text, Font, new Rectangle(rect.Left, 1, rect.Width - 2, m_footer.Height - 4), ForeColor,
					TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
		}

		#endregion

		// The DataGridView under the grid; passes Enter to the grid's KeyPress.
		private class GridView : DataGridView
		{
			private readonly UltraGrid m_owner;

			public GridView(UltraGrid owner)
			{
				m_owner = owner;
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				if ((keyData & Keys.KeyCode) == Keys.Enter && (keyData & (Keys.Control | Keys.Alt)) == 0)
				{
					if (IsCurrentCellInEditMode)
						EndEdit();
					if (m_owner.RaiseEnterKeyPress())
						return true;
				}
				return base.ProcessDialogKey(keyData);
			}
		}
	}
}
