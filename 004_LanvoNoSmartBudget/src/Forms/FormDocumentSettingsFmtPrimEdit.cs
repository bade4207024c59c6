/*
 * Moves a row-format field between string arrays and the dialog. On load, the selected-items array
 * is unpacked into grid rows and the options array into text boxes built at run time. ApplyData
 * validates the grid and packs both arrays again in the same layout. "Apply" and OK both call
 * ApplyData, and nothing changes if validation fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Изменение поля формата строки: список выбранных полей и параметры поля.
	/// Выбранные поля - группы по пять элементов (код поля, пусто, два значения, номер) после
	/// начального пустого элемента; параметров десять и завершающий пустой элемент.
	/// OK - DialogResult.Yes, "Применить" оставляет окно открытым (HasModifiedData).
	/// </summary>
	public partial class FormDocumentSettingsFmtPrimEdit : Form
	{
		/// <summary>
		/// Stride of one group in m_selectedItems.
		/// </summary>
		private const int ItemLength = 5;
		private DocPropertyFmtPrim m_property;
		private string[] m_selectedItems;
		private string[] m_selectedOptions;
		private bool m_hasModifiedData;
		private TextBox[] m_optionBoxes;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="property">Настройка формата строки</param>
		/// <param name="selectedItems">Выбранные поля</param>
		/// <param name="selectedOptions">Параметры поля</param>
		public FormDocumentSettingsFmtPrimEdit(DocPropertyFmtPrim property, string[] selectedItems, string[] selectedOptions)
		{
			InitializeComponent();
			m_property = property;
			m_selectedItems = selectedItems;
			m_selectedOptions = selectedOptions;
		}

		/// <summary>
		/// Изменения применены кнопкой "Применить"
		/// </summary>
		public bool HasModifiedData
		{
			get { return m_hasModifiedData; }
		}

		/// <summary>
		/// Выбранные поля
		/// </summary>
		public string[] SelectedItems
		{
			get { return m_selectedItems; }
		}

		/// <summary>
		/// Параметры поля
		/// </summary>
		public string[] SelectedOptions
		{
			get { return m_selectedOptions; }
		}

		private void FormDocumentSettingsFmtPrimEdit_Load(object sender, EventArgs e)
		{
			m_property.FillFieldsList(fieldsList);
			// Starts at 1 to skip the leading empty element, and a short trailing group is
			// ignored: for length 11, i takes 1 and 6, then stops at 11. Each group's key is at i
			// and its grid values at i+2..i+4, and slot i+1 is never read.
			for (int i = 1; i + ItemLength <= m_selectedItems.Length; i += ItemLength)
			{
				int index = itemsGrid.Rows.Add(FieldText(m_selectedItems[i]), m_selectedItems[i + 2], m_selectedItems[i + 3], m_selectedItems[i + 4]);
				// Column 0 shows readable text, so the raw field key rides in the row Tag and
				// ApplyData reads it back from there.
				itemsGrid.Rows[index].Tag = m_selectedItems[i];
			}
			// Последний элемент параметров - пустой хвост после завершающего '#'.
			int count = Math.Max(0, m_selectedOptions.Length - 1);
			// For an options array of length 11 this makes ten boxes; an empty array gives none,
			// because Math.Max keeps the size from going negative.
			m_optionBoxes = new TextBox[count];
			for (int i = 0; i < count; i++)
			{
				Label label = new Label();
				label.Text = string.Format("Параметр {0}", i + 1);
				// Each label and box pair sits 26 pixels below the previous one, so the panel
				// grows with the option count.
				label.SetBounds(8, 8 + i * 26, 90, 20);
				TextBox box = new TextBox();
				box.SetBounds(100, 6 + i * 26, 150, 20);
				box.Text = m_selectedOptions[i];
				optionsPanel.Controls.Add(label);
				optionsPanel.Controls.Add(box);
				m_optionBoxes[i] = box;
			}
		}

		private string FieldText(string fieldKey)
		{
			if (string.IsNullOrEmpty(fieldKey))
			{
				return "";
			}
			string text = m_property.GetFieldText(fieldKey);
			// Falls back to the raw key when the property has no text for it.
			return text == "" ? fieldKey : text;
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			ComboBoxItem item = fieldsList.SelectedItem as ComboBoxItem;
			if (item == null)
			{
				return;
			}
			// The new row's number is its position after adding, so with three rows it gets "4".
			int index = itemsGrid.Rows.Add(item.Text, "", "", (itemsGrid.Rows.Count + 1).ToString());
			itemsGrid.Rows[index].Tag = item.Key;
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			if (itemsGrid.CurrentRow != null)
			{
				itemsGrid.Rows.Remove(itemsGrid.CurrentRow);
			}
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			FormDocumentSettingsReferUtils.MoveRow(itemsGrid, -1);
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			FormDocumentSettingsReferUtils.MoveRow(itemsGrid, 1);
		}

		private static string CellText(DataGridViewCell cell)
		{
			// A cell that was never edited has a null value and reads as an empty string.
			return cell.Value == null ? "" : cell.Value.ToString().Replace("#", "");
		}

		/// <summary>
		/// Переносит введенное в SelectedItems и SelectedOptions ('#' - разделитель, из значений удаляется);
		/// false - номер поля не число.
		/// </summary>
		private bool ApplyData()
		{
			// Commits the cell still being edited, so its value is seen below.
			itemsGrid.EndEdit();
			foreach (DataGridViewRow row in itemsGrid.Rows)
			{
				int number;
				// All rows are checked before anything is built, so a failure leaves both arrays
				// as they were. An empty or negative number also fails.
				if (!int.TryParse(CellText(row.Cells[3]), out number) || number < 0)
				{
					MessageBox.Show("Номер поля должен быть числом", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			List<string> items = new List<string>();
			// Leading empty element, matching the layout that Load skips.
			items.Add("");
			foreach (DataGridViewRow row in itemsGrid.Rows)
			{
				items.Add(row.Tag as string ?? "");
				// The second slot of each group is always written empty, so whatever the loaded
				// array held there is dropped.
				items.Add("");
				items.Add(CellText(row.Cells[1]));
				items.Add(CellText(row.Cells[2]));
				items.Add(CellText(row.Cells[3]));
			}
			m_selectedItems = items.ToArray();
			// One extra trailing empty element brings the length back to that of the loaded
			// options array.
			string[] options = new string[m_optionBoxes.Length + 1];
			for (int i = 0; i < m_optionBoxes.Length; i++)
			{
				options[i] = m_optionBoxes[i].Text.Replace("#", "");
			}
			options[m_optionBoxes.Length] = "";
			m_selectedOptions = options;
			return true;
		}

		private void applyButton_Click(object sender, EventArgs e)
		{
			if (ApplyData())
			{
				// Stays true after a later failed apply or a cancel.
				m_hasModifiedData = true;
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (ApplyData())
			{
				// The caller must test for Yes, not OK.
				DialogResult = DialogResult.Yes;
			}
		}
	}
}
