// Stand-in for the Infragistics WinForms data source (Infragistics.Win.UltraWinDataSource): a
// table of rows the code fills itself, kept in a DataTable that the grid binds. Each row carries
// a Tag, and the grid gives the row back as ListObject. SaveAsXml/LoadFromXml keep the columns
// and values in the stand-in's own XML (the DataTable's).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Win.UltraWinDataSource
{
	public class UltraDataSource : Component, IListSource, ISupportInitialize
	{
		private readonly DataTable m_table = new DataTable("Band 0");
		private readonly UltraDataBand m_band;
		private readonly UltraDataRowsCollection m_rows;

		public UltraDataSource()
		{
			m_band = new UltraDataBand(this);
			m_rows = new UltraDataRowsCollection(this);
		}

		public UltraDataSource(IContainer container)
			: this()
		{
			if (container != null)
				container.Add(this);
		}

		internal DataTable Table { get { return m_table; } }

		public UltraDataBand Band { get { return m_band; } }
		public UltraDataRowsCollection Rows { get { return m_rows; } }

		internal UltraDataRow RowFor(DataRow dataRow)
		{
			return m_rows.Find(dataRow);
		}

		internal bool IsReadOnly(string key)
		{
			UltraDataColumn column = m_band.Columns[key];
			return column != null && column.ReadOnly == DefaultableBoolean.True;
		}

		public void SaveAsXml(string fileName)
		{
			m_table.WriteXml(fileName, XmlWriteMode.WriteSchema);
		}

		// Replaces the columns and rows with those of a file written by SaveAsXml.
		public void LoadFromXml(string fileName)
		{
			DataTable loaded = new DataTable();
			loaded.ReadXml(fileName);
			m_rows.Clear();
			foreach (DataColumn column in loaded.Columns)
				if (m_band.Columns[column.ColumnName] == null)
					m_band.Columns.Add(column.ColumnName, column.DataType);
			foreach (DataRow source in loaded.Rows)
			{
				UltraDataRow row = m_rows.Add();
				foreach (DataColumn column in loaded.Columns)
					row[column.ColumnName] = source[column];
			}
		}

		bool IListSource.ContainsListCollection { get { return false; } }

		IList IListSource.GetList()
		{
			return m_table.DefaultView;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class UltraDataBand
	{
		private readonly UltraDataColumnsCollection m_columns;

		internal UltraDataBand(UltraDataSource owner)
		{
			m_columns = new UltraDataColumnsCollection(owner);
		}

		public UltraDataColumnsCollection Columns { get { return m_columns; } }
	}

	public class UltraDataColumn
	{
		internal UltraDataColumn(DataColumn column)
		{
			DataColumn = column;
		}

		internal DataColumn DataColumn { get; private set; }

		public string Key { get { return DataColumn.ColumnName; } }
		public DefaultableBoolean ReadOnly { get; set; }
	}

	public class UltraDataColumnsCollection : IEnumerable<UltraDataColumn>
	{
		private readonly UltraDataSource m_owner;
		private readonly List<UltraDataColumn> m_columns = new List<UltraDataColumn>();

		internal UltraDataColumnsCollection(UltraDataSource owner)
		{
			m_owner = owner;
		}

		public UltraDataColumn this[int index] { get { return m_columns[index]; } }

		public UltraDataColumn this[string key]
		{
			get
			{
				foreach (UltraDataColumn column in m_columns)
					if (string.Equals(column.Key, key, StringComparison.OrdinalIgnoreCase))
						return column;
				return null;
			}
		}

		// A new column holds strings, as the real data source's columns do by default.
		public UltraDataColumn Add(string key)
		{
			return Add(key, typeof(string));
		}

		public UltraDataColumn Add(string key, Type dataType)
		{
			UltraDataColumn column = new UltraDataColumn(m_owner.Table.Columns.Add(key, dataType));
			m_columns.Add(column);
			return column;
		}

		public IEnumerator<UltraDataColumn> GetEnumerator()
		{
			return m_columns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class UltraDataRow
	{
		internal UltraDataRow(DataRow dataRow)
		{
			DataRow = dataRow;
		}

		internal DataRow DataRow { get; private set; }

		public object Tag { get; set; }

		public object this[int index]
		{
			get { return DataRow[index]; }
			set { DataRow[index] = value ?? DBNull.Value; }
		}

		public object this[string key]
		{
			get { return DataRow[key]; }
			set { DataRow[key] = value ?? DBNull.Value; }
		}
	}

	public class UltraDataRowsCollection : IEnumerable<UltraDataRow>
	{
		private readonly UltraDataSource m_owner;
		private readonly List<UltraDataRow> m_rows = new List<UltraDataRow>();
		private readonly Dictionary<DataRow, UltraDataRow> m_byData = new Dictionary<DataRow, UltraDataRow>();

		internal UltraDataRowsCollection(UltraDataSource owner)
		{
			m_owner = owner;
		}

		public UltraDataRow Add()
		{
			DataRow dataRow = m_owner.Table.NewRow();
			UltraDataRow row = new UltraDataRow(dataRow);
			m_rows.Add(row);
			m_byData.Add(dataRow, row);
			m_owner.Table.Rows.Add(dataRow);
			return row;
		}

		internal UltraDataRow Find(DataRow dataRow)
		{
			UltraDataRow row;
			m_byData.TryGetValue(dataRow, out row);
			return row;
		}

		internal void Remove(DataRow dataRow)
		{
			UltraDataRow row = Find(dataRow);
			if (row == null)
				return;
			m_rows.Remove(row);
			m_byData.Remove(dataRow);
			m_owner.Table.Rows.Remove(dataRow);
		}

		internal void Clear()
		{
			m_rows.Clear();
			m_byData.Clear();
			m_owner.Table.Rows.Clear();
		}

		public IEnumerator<UltraDataRow> GetEnumerator()
		{
			return new List<UltraDataRow>(m_rows).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
