/*
 * Shows the rows of a Dictionary's BindableView in a grid and hands the user's choice back to it.
 * In marker mode, an unbound check-box column is kept in step with m_checkedLinks, a set of
 * link-column values that survives every rebinding. Without markers, the current row is the
 * choice. The constructor seeds the set from PreselectedLinks. OK gathers the chosen DataRows,
 * passes them to SetSelection and builds ReturnLinks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Окно выбора строк справочника. С маркером (MarkerEnabled) отмечаются несколько строк,
	/// без него выбирается текущая строка. По OK выбор передается справочнику (SetSelection).
	/// </summary>
	public partial class FormDictionaryContent : Form
	{
		private const string MarkerColumn = "__marker";
		private Dictionary m_dictionary;
		private DataView m_view;
		/// <summary>
		/// This set is the source of truth for marks. It is keyed by each row's link value rather
		/// than by grid row index, so sorting the grid does not lose them.
		/// </summary>
		private HashSet<string> m_checkedLinks = new HashSet<string>();
		private string m_returnLinks = "";

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dictionary">Справочник с загруженными данными</param>
		public FormDictionaryContent(Dictionary dictionary)
		{
			InitializeComponent();
			m_dictionary = dictionary;
			Text = dictionary.Caption;
			if (dictionary.PreselectedLinks != null)
			{
				// Once binding completes, preselected links pre-mark rows in marker mode, or pick
				// the current row otherwise.
				m_checkedLinks.UnionWith(dictionary.PreselectedLinks);
			}
		}

		/// <summary>
		/// Выбранные строки через запятую в виде "линк=наименование"
		/// </summary>
		public string ReturnLinks
		{
			get { return m_returnLinks; }
		}

		private void FormDictionaryContent_Load(object sender, EventArgs e)
		{
			m_view = m_dictionary.BindableView;
			if (m_dictionary.MarkerEnabled)
			{
				// The marker column is added before DataSource is set, so it comes first in the
				// grid and stays unbound.
				DataGridViewCheckBoxColumn marker = new DataGridViewCheckBoxColumn();
				marker.Name = MarkerColumn;
				marker.HeaderText = "";
				marker.Width = 30;
				dataGrid.Columns.Add(marker);
			}
			dataGrid.DataSource = m_view;
			if (dataGrid.Columns.Contains("CHECKED"))
			{
				dataGrid.Columns["CHECKED"].Visible = false;
			}
			markAllButton.Visible = m_dictionary.MarkerEnabled;
			unmarkAllButton.Visible = m_dictionary.MarkerEnabled;
		}

		/// <summary>
		/// Колонка маркера не связана с данными: отметки хранятся по линкам и восстанавливаются
		/// после каждой перепривязки (сортировки).
		/// </summary>
		private void dataGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			string linkColumn = m_dictionary.LinkColumn;
			foreach (DataGridViewRow row in dataGrid.Rows)
			{
				string link = RowLink(row, linkColumn);
				if (m_dictionary.MarkerEnabled)
				{
					row.Cells[MarkerColumn].Value = m_checkedLinks.Contains(link);
				}
				else if (m_checkedLinks.Contains(link))
				{
					// Without markers, each preselected row becomes current in turn, so the last
					// matching row in grid order stays current.
					dataGrid.CurrentCell = row.Cells[FirstVisibleColumn()];
				}
			}
		}

		private int FirstVisibleColumn()
		{
			foreach (DataGridViewColumn col in dataGrid.Columns)
			{
				if (col.Visible)
				{
					return col.Index;
				}
			}
			// Returns 0 when no column is visible.
			return 0;
		}

		private static string RowLink(DataGridViewRow row, string linkColumn)
		{
			// Rows not bound to a DataRowView, and tables lacking the link column, yield "". That
			// value then acts as an ordinary key in m_checkedLinks.
			DataRowView view = row.DataBoundItem as DataRowView;
			if (view == null || !view.Row.Table.Columns.Contains(linkColumn))
			{
				return "";
			}
			return view[linkColumn].ToString();
		}

		private void dataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// A negative RowIndex is the header row. Clicks outside the marker column are ignored.
			if (e.RowIndex < 0 || !m_dictionary.MarkerEnabled || dataGrid.Columns[e.ColumnIndex].Name != MarkerColumn)
			{
				return;
			}
			// A check-box click is still in edit mode when this event fires. Committing first
			// makes Value hold the new state rather than the old one. Convert.ToBoolean turns a
			// null Value into false.
			dataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			SetMark(dataGrid.Rows[e.RowIndex], Convert.ToBoolean(dataGrid.Rows[e.RowIndex].Cells[MarkerColumn].Value));
		}

		private void SetMark(DataGridViewRow row, bool check)
		{
			string link = RowLink(row, m_dictionary.LinkColumn);
			// The cell and the set are updated together so the grid and m_checkedLinks agree.
			// HashSet ignores a link that is already present.
			row.Cells[MarkerColumn].Value = check;
			if (check)
			{
				m_checkedLinks.Add(link);
			}
			else
			{
				m_checkedLinks.Remove(link);
			}
		}

		private void markAllButton_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dataGrid.Rows)
			{
				SetMark(row, true);
			}
		}

		private void unmarkAllButton_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dataGrid.Rows)
			{
				SetMark(row, false);
			}
		}

		private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// In single-choice mode, a double-click on a data row acts as OK. A header
			// double-click (RowIndex -1) does nothing.
			if (e.RowIndex >= 0 && !m_dictionary.MarkerEnabled)
			{
				okButton_Click(sender, e);
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			List<DataRow> rows = new List<DataRow>();
			if (m_dictionary.MarkerEnabled)
			{
				string linkColumn = m_dictionary.LinkColumn;
				// Walks the view, so the selected rows come out in its current sort order. Marked
				// links with no row in the view are dropped.
				foreach (DataRowView view in m_view)
				{
					if (view.Row.Table.Columns.Contains(linkColumn) && m_checkedLinks.Contains(view[linkColumn].ToString()))
					{
						rows.Add(view.Row);
					}
				}
			}
			else if (dataGrid.CurrentRow != null && dataGrid.CurrentRow.DataBoundItem is DataRowView)
			{
				rows.Add(((DataRowView)dataGrid.CurrentRow.DataBoundItem).Row);
			}
			// An empty choice keeps the dialog open with DialogResult unset.
			if (rows.Count == 0)
			{
				MessageBox.Show("Ничего не выбрано", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The dictionary receives the rows before the dialog closes with OK.
			m_dictionary.SetSelection(rows.ToArray());
			m_returnLinks = BuildReturnLinks(rows);
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// "линк=наименование": наименование - колонка NAME, если она есть, иначе первая колонка, кроме линка.
		/// </summary>
		private string BuildReturnLinks(List<DataRow> rows)
		{
			string linkColumn = m_dictionary.LinkColumn;
			List<string> pairs = new List<string>();
			foreach (DataRow row in rows)
			{
				DataTable table = row.Table;
				string nameColumn = table.Columns.Contains("NAME") ? "NAME" : null;
				// The loop keeps the first non-link column, because nameColumn stops being null
				// once set; with NAME present it never changes. Example: link column ID, columns
				// ID, CODE, TITLE and no NAME picks CODE, so a row with ID=12 and CODE=" F01 "
				// gives "12=F01".
				foreach (DataColumn col in table.Columns)
				{
					if (nameColumn == null && col.ColumnName != linkColumn)
					{
						nameColumn = col.ColumnName;
					}
				}
				string link = table.Columns.Contains(linkColumn) ? row[linkColumn].ToString() : "";
				// If the table has only the link column, the name falls back to the link, e.g.
				// "7=7". The pairs are joined with commas, as in "12=F01,15=R02".
				string name = nameColumn == null ? link : row[nameColumn].ToString().Trim();
				pairs.Add(string.Format("{0}={1}", link, name));
			}
			return string.Join(",", pairs.ToArray());
		}
	}
}
