// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): the layout, its
// bands, columns, sorting and summaries. Display settings are kept as set; what changes the grid
// (hidden columns, captions, widths, order, styles, sorting, summaries) is applied to the view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Xml;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>
	/// Keeps the grid layout's settings in memory. Bands, columns, sorting and summaries all hang
	/// off one layout. Setters that change what the grid shows call up through column, band and
	/// layout to the owning UltraGrid, which reapplies the view. The other properties only store
	/// their value and change nothing on screen in this stub. Bands always count at least the root
	/// band, which is made on first use unless a designer preset replaces it. Child bands come from
	/// the bound table's relations.
	/// </summary>
	public class GroupByBox
	{
		public Appearance Appearance { get; set; }
		public Appearance BandLabelAppearance { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public bool Hidden { get; set; }
		public Appearance PromptAppearance { get; set; }
	}

	public class EmptyRowSettings
	{
		public bool ShowEmptyRows { get; set; }
	}

	public class UltraGridOverride
	{
		private readonly UltraGridLayout m_layout;
		private AllowAddNew m_allowAddNew;
		private DefaultableBoolean m_allowUpdate;
		private DefaultableBoolean m_allowDelete;
		private CellClickAction m_cellClickAction;
		private HeaderClickAction m_headerClickAction;
		private AllowColSizing m_allowColSizing;
		private SelectType m_selectTypeRow;

		internal UltraGridOverride(UltraGridLayout layout)
		{
			m_layout = layout;
		}

		public AllowAddNew AllowAddNew { get { return m_allowAddNew; } set { m_allowAddNew = value; Changed(); } }
		public DefaultableBoolean AllowUpdate { get { return m_allowUpdate; } set { m_allowUpdate = value; Changed(); } }
		public DefaultableBoolean AllowDelete { get { return m_allowDelete; } set { m_allowDelete = value; Changed(); } }
		public CellClickAction CellClickAction { get { return m_cellClickAction; } set { m_cellClickAction = value; Changed(); } }
		public HeaderClickAction HeaderClickAction { get { return m_headerClickAction; } set { m_headerClickAction = value; Changed(); } }
		public AllowColSizing AllowColSizing { get { return m_allowColSizing; } set { m_allowColSizing = value; Changed(); } }
		public SelectType SelectTypeRow { get { return m_selectTypeRow; } set { m_selectTypeRow = value; Changed(); } }
		public DefaultableBoolean SummaryFooterCaptionVisible { get; set; }
		public Appearance ActiveCellAppearance { get; set; }
		public Appearance ActiveRowAppearance { get; set; }
		public AllowColMoving AllowColMoving { get; set; }
		public AllowColSwapping AllowColSwapping { get; set; }
		public DefaultableBoolean AllowGroupBy { get; set; }
		public AllowGroupMoving AllowGroupMoving { get; set; }
		public AllowGroupSwapping AllowGroupSwapping { get; set; }
		public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
		public DefaultableBoolean AllowRowFiltering { get; set; }
		public AllowRowSummaries AllowRowSummaries { get; set; }
		public UIElementBorderStyle BorderStyleCell { get; set; }
		public UIElementBorderStyle BorderStyleRow { get; set; }
		public Appearance CardAreaAppearance { get; set; }
		public Appearance CellAppearance { get; set; }
		public int CellPadding { get; set; }
		public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
		public ColumnSizingArea ColumnSizingArea { get; set; }
		public Appearance GroupByRowAppearance { get; set; }
		public Appearance HeaderAppearance { get; set; }
		public HeaderStyle HeaderStyle { get; set; }
		public Appearance RowAppearance { get; set; }
		public Appearance RowSelectorAppearance { get; set; }
		public DefaultableBoolean RowSelectors { get; set; }
		public SelectType SelectTypeCol { get; set; }
		public Appearance SelectedRowAppearance { get; set; }
		public Appearance TemplateAddRowAppearance { get; set; }

		private void Changed()
		{
			if (m_layout != null)
				m_layout.OnChanged();
		}
	}

	public class BandsSerializer
	{
		private readonly UltraGridLayout m_layout;

		internal BandsSerializer(UltraGridLayout layout)
		{
			m_layout = layout;
		}

		// A band built in the designer: its columns are presets that binding matches by key.
		public void Add(UltraGridBand band)
		{
			m_layout.Bands.SetPreset(band);
		}
	}

	public class UltraGridLayout
	{
		private readonly UltraGrid m_grid;
		private readonly BandsCollection m_bands;
		private readonly UltraGridOverride m_override;
		private AutoFitStyle m_autoFitStyle;

		internal UltraGridLayout(UltraGrid grid)
		{
			m_grid = grid;
			m_override = new UltraGridOverride(this);
			m_bands = new BandsCollection(this);
			GroupByBox = new GroupByBox();
			EmptyRowSettings = new EmptyRowSettings();
			BandsSerializer = new BandsSerializer(this);
		}

		public UltraGrid Grid { get { return m_grid; } }

		public BandsCollection Bands { get { return m_bands; } }
		public UltraGridOverride Override { get { return m_override; } }
		public AutoFitStyle AutoFitStyle { get { return m_autoFitStyle; } set { m_autoFitStyle = value; OnChanged(); } }
		public Appearance Appearance { get; set; }
		public BandsSerializer BandsSerializer { get; private set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public DefaultableBoolean CaptionVisible { get; set; }
		public EmptyRowSettings EmptyRowSettings { get; private set; }
		public GroupByBox GroupByBox { get; private set; }
		public int MaxColScrollRegions { get; set; }
		public int MaxRowScrollRegions { get; set; }
		public ScrollBounds ScrollBounds { get; set; }
		public ScrollStyle ScrollStyle { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public ViewStyleBand ViewStyleBand { get; set; }

		internal void OnChanged()
		{
			if (m_grid != null)
				m_grid.LayoutChanged();
		}

		// The stand-in's own layout file: per column of the first band its position, width,
		// visibility, caption and sort. Files of another format are refused with an exception.
		public void SaveAsXml(string fileName)
		{
			if (m_grid != null)
				m_grid.ApplyLayoutNow();
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("GridLayout");
			doc.AppendChild(root);
			UltraGridBand band = m_bands[0];
			foreach (UltraGridColumn column in band.Columns)
			{
				XmlElement element = doc.CreateElement("Column");
				element.SetAttribute("key", column.Key);
				element.SetAttribute("position", column.VisibleIndex.ToString());
				element.SetAttribute("width", column.Width.ToString());
				element.SetAttribute("hidden", column.Hidden ? "1" : "0");
				element.SetAttribute("caption", column.Header.Caption);
				element.SetAttribute("sort", column.SortIndicator.ToString());
				root.AppendChild(element);
			}
			doc.Save(fileName);
		}

		public void LoadFromXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			if (doc.DocumentElement == null || doc.DocumentElement.Name != "GridLayout")
				throw new InvalidDataException("Файл не является сохранённым видом списка: " + fileName);
			UltraGridBand band = m_bands[0];
			band.SortedColumns.Clear();
			foreach (XmlElement element in doc.DocumentElement.SelectNodes("Column"))
			{
				UltraGridColumn column = band.Columns[element.GetAttribute("key")];
				if (column == null)
					continue;
				column.Header.VisiblePosition = int.Parse(element.GetAttribute("position"));
				column.Width = int.Parse(element.GetAttribute("width"));
				column.Hidden = element.GetAttribute("hidden") == "1";
				column.Header.Caption = element.GetAttribute("caption");
				SortIndicator sort = (SortIndicator)Enum.Parse(typeof(SortIndicator), element.GetAttribute("sort"));
				if (sort == SortIndicator.Ascending || sort == SortIndicator.Descending)
					column.SortIndicator = sort;
			}
			OnChanged();
		}
	}

	public class BandsCollection : IEnumerable<UltraGridBand>
	{
		private readonly UltraGridLayout m_layout;
		private readonly List<UltraGridBand> m_bands = new List<UltraGridBand>();

		internal BandsCollection(UltraGridLayout layout)
		{
			m_layout = layout;
		}

		public int Count { get { return 1 + m_bands.Count; } }

		public UltraGridBand this[int index]
		{
			get { return index == 0 ? Band0 : m_bands[index - 1]; }
		}

		private UltraGridBand m_band0;
		private UltraGridBand Band0
		{
			get
			{
				if (m_band0 == null)
					m_band0 = new UltraGridBand(string.Empty, -1) { Layout = m_layout };
				return m_band0;
			}
		}

		internal void SetPreset(UltraGridBand band)
		{
			if (band.ParentIndex >= 0)
				return;
			band.Layout = m_layout;
			m_band0 = band;
		}

		// Bands of the child relations of the bound table (their rows are not shown).
		internal void SetChildBands(DataTable table)
		{
			m_bands.Clear();
			if (table == null)
				return;
			foreach (DataRelation relation in table.ChildRelations)
			{
				UltraGridBand child = new UltraGridBand(relation.RelationName, 0) { Layout = m_layout, ParentBand = Band0 };
				child.Columns.Bind(relation.ChildTable);
				m_bands.Add(child);
			}
		}

		public IEnumerator<UltraGridBand> GetEnumerator()
		{
			yield return Band0;
			foreach (UltraGridBand band in m_bands)
				yield return band;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class UltraGridBand
	{
		private readonly ColumnsCollection m_columns;
		private readonly SortedColumnsCollection m_sortedColumns;
		private readonly SummarySettingsCollection m_summaries;
		private UltraGridOverride m_override;

		public UltraGridBand(string key, int parentIndex)
		{
			Key = key;
			ParentIndex = parentIndex;
			m_columns = new ColumnsCollection(this);
			m_sortedColumns = new SortedColumnsCollection(this);
			m_summaries = new SummarySettingsCollection(this);
		}

		public string Key { get; private set; }
		internal int ParentIndex { get; private set; }
		public UltraGridLayout Layout { get; internal set; }
		internal UltraGrid Grid { get { return Layout == null ? null : Layout.Grid; } }

		public ColumnsCollection Columns { get { return m_columns; } }
		public SortedColumnsCollection SortedColumns { get { return m_sortedColumns; } }
		public SummarySettingsCollection Summaries { get { return m_summaries; } }
		public UltraGridBand ParentBand { get; internal set; }
		public bool ColHeadersVisible { get; set; }

		public UltraGridOverride Override
		{
			get
			{
				if (m_override == null)
					m_override = new UltraGridOverride(Layout);
				return m_override;
			}
		}

		internal CellClickAction EffectiveCellClickAction
		{
			get
			{
				if (m_override != null && m_override.CellClickAction != CellClickAction.Default)
					return m_override.CellClickAction;
				return Layout == null ? CellClickAction.Default : Layout.Override.CellClickAction;
			}
		}

		// Adds a row to the bound data and makes it the active row.
		public UltraGridRow AddNew()
		{
			return Grid == null ? null : Grid.AddNewRow();
		}

		internal void OnChanged()
		{
			if (Layout != null)
				Layout.OnChanged();
		}
	}

	public class ColumnHeader
	{
		private readonly UltraGridColumn m_column;
		private string m_caption;
		private int m_visiblePosition = -1;

		internal ColumnHeader(UltraGridColumn column)
		{
			m_column = column;
			Appearance = new Appearance();
		}

		public string Caption
		{
			get { return m_caption ?? m_column.Key; }
			set { m_caption = value; m_column.OnChanged(); }
		}

		public Appearance Appearance { get; private set; }

		public int VisiblePosition
		{
			get { return m_visiblePosition < 0 ? m_column.Index : m_visiblePosition; }
			set { m_visiblePosition = value; m_column.OnChanged(); }
		}
	}

	public class UltraGridColumn
	{
		private readonly ColumnHeader m_header;
		private bool m_hidden;
		private int m_width = 150;
		private ColumnStyle m_style;
		private CellClickAction m_cellClickAction;
		private SortIndicator m_sortIndicator;
		private IValueList m_valueList;
		private string m_format;

		public UltraGridColumn(string key)
		{
			Key = key;
			m_header = new ColumnHeader(this);
			InsertIndex = -1;
		}

		public string Key { get; private set; }
		public ColumnHeader Header { get { return m_header; } }
		public UltraGridBand Band { get; internal set; }
		public UltraGridLayout Layout { get { return Band == null ? null : Band.Layout; } }
		public int Index { get { return Band == null ? -1 : Band.Columns.IndexOf(this); } }

		// The bound data column, or null for a column of the grid's own.
		internal DataColumn DataColumn { get; set; }
		// Where an unbound column was inserted (-1: after the bound ones).
		internal int InsertIndex { get; set; }
		// Position among the columns in display order.
		internal int VisibleIndex { get; set; }

		public bool Hidden { get { return m_hidden; } set { m_hidden = value; OnChanged(); } }
		public int Width { get { return m_width; } set { m_width = value; OnChanged(); } }
		public int MinWidth { get; set; }
		public int MaxWidth { get; set; }
		public ColumnStyle Style { get { return m_style; } set { m_style = value; OnChanged(); } }
		public CellClickAction CellClickAction { get { return m_cellClickAction; } set { m_cellClickAction = value; OnChanged(); } }
		public bool AutoEdit { get; set; }
		public ColumnAutoSizeMode AutoSizeMode { get; set; }
		public IValueList ValueList { get { return m_valueList; } set { m_valueList = value; OnChanged(); } }
		public object DefaultCellValue { get; set; }
		public string Format { get { return m_format; } set { m_format = value; OnChanged(); } }
		public IFormatProvider FormatInfo { get; set; }

		public Type DataType
		{
			get { return DataColumn != null ? DataColumn.DataType : typeof(string); }
		}

		public SortIndicator SortIndicator
		{
			get { return m_sortIndicator; }
			set
			{
				m_sortIndicator = value;
				if (Band == null)
					return;
				if (value == SortIndicator.Ascending || value == SortIndicator.Descending)
					Band.SortedColumns.Put(this);
				else
					Band.SortedColumns.Remove(this);
			}
		}

		internal void SetWidthFromView(int width)
		{
			m_width = width;
		}

		internal void SetSortIndicator(SortIndicator value)
		{
			m_sortIndicator = value;
		}

		internal CellClickAction EffectiveCellClickAction
		{
			get
			{
				if (m_cellClickAction != CellClickAction.Default)
					return m_cellClickAction;
				return Band == null ? CellClickAction.Default : Band.EffectiveCellClickAction;
			}
		}

		public UltraGridColumn GetRelatedVisibleColumn(VisibleRelation relation)
		{
			if (Band == null)
				return null;
			List<UltraGridColumn> visible = Band.Columns.InDisplayOrder(false);
			if (visible.Count == 0)
				return null;
			int index = visible.IndexOf(this);
			switch (relation)
			{
				case VisibleRelation.First:
					return visible[0];
				case VisibleRelation.Last:
					return visible[visible.Count - 1];
				case VisibleRelation.Next:
					return index >= 0 && index + 1 < visible.Count ? visible[index + 1] : null;
				default:
					return index > 0 ? visible[index - 1] : null;
			}
		}

		internal void OnChanged()
		{
			if (Band != null)
				Band.OnChanged();
		}
	}

	public class ColumnsCollection : IEnumerable<UltraGridColumn>
	{
		private readonly UltraGridBand m_band;
		private readonly List<UltraGridColumn> m_columns = new List<UltraGridColumn>();

		internal ColumnsCollection(UltraGridBand band)
		{
			m_band = band;
		}

		public int Count { get { return m_columns.Count; } }

		public UltraGridColumn this[int index] { get { return m_columns[index]; } }

		// A missing key gives null.
		public UltraGridColumn this[string key]
		{
			get
			{
				// Infragistics throws for a key not in the collection. Here the -1 from IndexOf is
				// turned into null instead.
				int index = IndexOf(key);
				return index < 0 ? null : m_columns[index];
			}
		}

		public int IndexOf(string key)
		{
			for (int i = 0; i < m_columns.Count; i++)
				if (string.Equals(m_columns[i].Key, key, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		public int IndexOf(UltraGridColumn column)
		{
			return m_columns.IndexOf(column);
		}

		// A column of the grid's own (filled by the code), or a preset for a data column of this key.
		public UltraGridColumn Add(string key, string caption)
		{
			UltraGridColumn column = Add(key);
			column.Header.Caption = caption;
			return column;
		}

		public UltraGridColumn Add(string key)
		{
			// A key already present returns that column rather than adding a second one, whereas
			// Infragistics refuses a duplicate key with an exception.
			UltraGridColumn column = this[key];
			if (column != null)
				return column;
			column = new UltraGridColumn(key);
			column.Band = m_band;
			m_columns.Add(column);
			m_band.OnChanged();
			return column;
		}

		public UltraGridColumn Insert(int index, string key)
		{
			UltraGridColumn column = new UltraGridColumn(key);
			column.Band = m_band;
			column.InsertIndex = index;
			m_columns.Insert(Math.Min(Math.Max(index, 0), m_columns.Count), column);
			m_band.OnChanged();
			return column;
		}

		public void AddRange(object[] columns)
		{
			foreach (UltraGridColumn column in columns)
			{
				column.Band = m_band;
				m_columns.Add(column);
			}
			m_band.OnChanged();
		}

		// Matches the columns to a bound table: data columns in the table's order (keeping the
		// settings of columns already there with the same key), the grid's own columns kept.
		internal void Bind(DataTable table)
		{
			List<UltraGridColumn> result = new List<UltraGridColumn>();
			List<UltraGridColumn> old = new List<UltraGridColumn>(m_columns);
			if (table != null)
			{
				foreach (DataColumn dataColumn in table.Columns)
				{
					UltraGridColumn column = null;
					foreach (UltraGridColumn c in old)
						if (string.Equals(c.Key, dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase))
						{
							column = c;
							break;
						}
					if (column == null)
					{
						column = new UltraGridColumn(dataColumn.ColumnName);
						column.Band = m_band;
					}
					else
						old.Remove(column);
					column.DataColumn = dataColumn;
					result.Add(column);
				}
			}
			foreach (UltraGridColumn column in old)
			{
				if (column.DataColumn != null)
				{
					// Bound to a column the new data does not have.
					column.DataColumn = null;
					if (column.InsertIndex < 0 && table != null)
						continue;
				}
				if (column.InsertIndex >= 0)
					result.Insert(Math.Min(column.InsertIndex, result.Count), column);
				else
					result.Add(column);
			}
			m_columns.Clear();
			m_columns.AddRange(result);
		}

		// The columns in the order the grid shows them.
		internal List<UltraGridColumn> InDisplayOrder(bool withHidden)
		{
			List<UltraGridColumn> list = new List<UltraGridColumn>();
			foreach (UltraGridColumn column in m_columns)
				if (withHidden || !column.Hidden)
					list.Add(column);
			List<UltraGridColumn> ordered = new List<UltraGridColumn>(list);
			ordered.Sort(delegate(UltraGridColumn a, UltraGridColumn b)
			{
				int c = a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition);
				return c != 0 ? c : list.IndexOf(a).CompareTo(list.IndexOf(b));
			});
			return ordered;
		}

		public IEnumerator<UltraGridColumn> GetEnumerator()
		{
			return new List<UltraGridColumn>(m_columns).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
	{
		private readonly UltraGridBand m_band;
		private readonly List<UltraGridColumn> m_columns = new List<UltraGridColumn>();

		internal SortedColumnsCollection(UltraGridBand band)
		{
			m_band = band;
		}

		public int Count { get { return m_columns.Count; } }

		public int Add(UltraGridColumn column, bool descending)
		{
			column.SetSortIndicator(descending ? SortIndicator.Descending : SortIndicator.Ascending);
			return Put(column);
		}

		internal int Put(UltraGridColumn column)
		{
			if (!m_columns.Contains(column))
				m_columns.Add(column);
			Resort();
			return m_columns.IndexOf(column);
		}

		internal void Remove(UltraGridColumn column)
		{
			if (m_columns.Remove(column))
				Resort();
		}

		public void Clear()
		{
			foreach (UltraGridColumn column in m_columns)
				column.SetSortIndicator(SortIndicator.None);
			m_columns.Clear();
			Resort();
		}

		private void Resort()
		{
			// Sorting a child band reorders nothing here, since its rows are not shown.
			// Infragistics sorts the child rows under each parent.
			if (m_band.Grid != null && m_band.ParentBand == null)
				m_band.Grid.SortRows();
		}

		public IEnumerator<UltraGridColumn> GetEnumerator()
		{
			return m_columns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class SummarySettings
	{
		internal SummarySettings(string key, SummaryType type, UltraGridColumn sourceColumn)
		{
			Key = key;
			SummaryType = type;
			SourceColumn = sourceColumn;
			// The sum's wording is the default for every summary type in this stub. Infragistics
			// picks a default format that matches the type.
			DisplayFormat = "Sum = {0}";
		}

		public string Key { get; private set; }
		public SummaryType SummaryType { get; private set; }
		public UltraGridColumn SourceColumn { get; private set; }
		public string DisplayFormat { get; set; }

		// The summary over the given rows, formatted with DisplayFormat.
		internal string Compute(IList<UltraGridRow> rows)
		{
			decimal sum = 0;
			foreach (UltraGridRow row in rows)
			{
				object v = row.Cells[SourceColumn].Value;
				if (v == null || v == DBNull.Value)
					continue;
				decimal d;
				if (v is IConvertible && decimal.TryParse(Convert.ToString(v), out d))
					sum += d;
			}
			// Only Count and Sum are computed. Every other SummaryType, such as Average, Minimum
			// or Maximum, gives the sum of the parsed values here, unlike Infragistics, which
			// computes each type.
			object value = SummaryType == SummaryType.Count ? (object)rows.Count : sum;
			return string.Format(DisplayFormat ?? "{0}", value);
		}
	}

	public class SummarySettingsCollection : IEnumerable<SummarySettings>
	{
		private readonly UltraGridBand m_band;
		private readonly List<SummarySettings> m_items = new List<SummarySettings>();

		internal SummarySettingsCollection(UltraGridBand band)
		{
			m_band = band;
		}

		public int Count { get { return m_items.Count; } }

		public SummarySettings Add(string key, SummaryType summaryType, UltraGridColumn sourceColumn)
		{
			SummarySettings summary = new SummarySettings(key, summaryType, sourceColumn);
			m_items.Add(summary);
			m_band.OnChanged();
			return summary;
		}

		public int IndexOf(string key)
		{
			for (int i = 0; i < m_items.Count; i++)
				if (string.Equals(m_items[i].Key, key, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		public void Clear()
		{
			m_items.Clear();
			m_band.OnChanged();
		}

		public IEnumerator<SummarySettings> GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
