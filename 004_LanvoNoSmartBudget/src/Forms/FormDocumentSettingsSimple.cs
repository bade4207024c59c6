/*
 * Edits one setting whose type is description element 2 and whose value is element 5. Load shows
 * the one control that fits the type. OK turns the control back into the stored string through
 * GetNewValue. It saves to the server only when the value has changed, and puts the old value back
 * if the save reports an error. DataChanged becomes true only after a save that succeeds.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Изменение простой настройки (число, строка, дата, каталог, признак, выбор из списка).
	/// Значение (элемент 5 описания) сохраняется на сервере по OK.
	/// </summary>
	public partial class FormDocumentSettingsSimple : Form
	{
		/// <summary>
		/// Index of the value in the description; CASE and MCASE options follow from index 6.
		/// </summary>
		private const int m_baseLength = 5;
		/// <summary>
		/// Tried in order; the first format that parses is kept, so the date is saved back in the
		/// same format.
		/// </summary>
		private static readonly string[] m_dateFormats = new string[] { "dd.MM.yyyy", "yyyyMMdd", "yyyy-MM-dd", "dd.MM.yyyy H:mm:ss" };
		private DocPropertySimple m_property;
		private string m_type;
		/// <summary>
		/// Used when no format parses the value, for example when it is empty.
		/// </summary>
		private string m_dateFormat = "dd.MM.yyyy";
		private bool m_dataChanged;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="property">Простая настройка</param>
		public FormDocumentSettingsSimple(DocPropertySimple property)
		{
			InitializeComponent();
			m_property = property;
			m_type = property.PropertyDescription[2];
		}

		/// <summary>
		/// Значение настройки изменено и сохранено
		/// </summary>
		public bool DataChanged
		{
			get { return m_dataChanged; }
		}

		private void FormDocumentSettingsSimple_Load(object sender, EventArgs e)
		{
			string[] descr = m_property.PropertyDescription;
			captionLabel.Text = descr[0];
			string value = descr[m_baseLength];
			switch (m_type)
			{
				case "BIT":
					bitCheck.Visible = true;
					bitCheck.Text = descr[0];
					// Any value other than "1" or "0", including "", shows the indeterminate
					// state; GetNewValue maps that back to "".
					bitCheck.CheckState = value == "1" ? CheckState.Checked : (value == "0" ? CheckState.Unchecked : CheckState.Indeterminate);
					break;
				case "CASE":
					caseCombo.Visible = true;
					for (int i = m_baseLength + 1; i < descr.Length; i++)
					{
						caseCombo.Items.Add(descr[i]);
					}
					int caseIndex;
					// Values are 1-based: "2" selects the second option. A value out of range
					// leaves nothing selected, which is saved as "".
					if (int.TryParse(value, out caseIndex) && caseIndex >= 1 && caseIndex <= caseCombo.Items.Count)
					{
						caseCombo.SelectedIndex = caseIndex - 1;
					}
					break;
				case "MCASE":
					mcaseList.Visible = true;
					int mask;
					// A failed parse leaves mask at 0, so nothing is checked.
					int.TryParse(value, out mask);
					for (int i = m_baseLength + 1; i < descr.Length; i++)
					{
						// Bit k matches option k: mask 5 (binary 101) checks the first and third
						// options.
						mcaseList.Items.Add(descr[i], (mask & (1 << (i - m_baseLength - 1))) > 0);
					}
					break;
				case "DATETIME":
					datePicker.Visible = true;
					DateTime date;
					foreach (string format in m_dateFormats)
					{
						if (DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						{
							m_dateFormat = format;
							datePicker.Value = date;
							break;
						}
					}
					break;
				case "DIRPATH":
					valueText.Visible = true;
					browseButton.Visible = true;
					valueText.Text = value;
					break;
				default:
					valueText.Visible = true;
					valueText.Text = value;
					break;
			}
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				// The dialog starts at the folder currently typed in.
				dialog.SelectedPath = valueText.Text;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					valueText.Text = dialog.SelectedPath;
				}
			}
		}

		/// <summary>
		/// Значение в формате хранения; null - введено неверно (сообщение уже показано).
		/// </summary>
		private string GetNewValue()
		{
			switch (m_type)
			{
				case "BIT":
					return bitCheck.CheckState == CheckState.Indeterminate ? "" : (bitCheck.Checked ? "1" : "0");
				case "CASE":
					return caseCombo.SelectedIndex < 0 ? "" : (caseCombo.SelectedIndex + 1).ToString();
				case "MCASE":
					int mask = 0;
					foreach (int index in mcaseList.CheckedIndices)
					{
						// The inverse of the load mapping: checking options 0 and 2 gives 5.
						mask |= 1 << index;
					}
					return mask.ToString();
				case "DATETIME":
					return datePicker.Value.ToString(m_dateFormat, CultureInfo.InvariantCulture);
				case "INT":
				case "SMALLINT":
					long number;
					// Empty text is allowed and saved as empty; otherwise the trimmed text must
					// parse as a long.
					if (valueText.Text.Trim() != "" && !long.TryParse(valueText.Text.Trim(), out number))
					{
						MessageBox.Show("Введите целое число", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return null;
					}
					return valueText.Text.Trim();
				case "NUMERIC":
					decimal dec;
					// The comma becomes a dot in the saved text too: "3,5" is stored as "3.5".
					string text = valueText.Text.Trim().Replace(',', '.');
					if (text != "" && !decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out dec))
					{
						MessageBox.Show("Введите число", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return null;
					}
					return text;
				default:
					// Other types are saved untrimmed.
					return valueText.Text;
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			string newValue = GetNewValue();
			if (newValue == null)
			{
				// The message was already shown; the dialog stays open for correction.
				return;
			}
			string oldValue = m_property.PropertyDescription[m_baseLength];
			// An unchanged value closes with OK and no server call, so DataChanged stays false.
			if (newValue == oldValue)
			{
				DialogResult = DialogResult.OK;
				return;
			}
			// The new value is set before saving because the whole property object is sent.
			m_property.PropertyDescription[m_baseLength] = newValue;
			Cursor = Cursors.WaitCursor;
			ServerResult res = SettingsManager.SaveSettingsObject(m_property);
			Cursor = Cursors.Default;
			// A true result means failure: the old value is put back and the dialog stays open.
			if (Utils.ShowErrMsg(res, "Ошибка сохранения настройки. "))
			{
				m_property.PropertyDescription[m_baseLength] = oldValue;
				return;
			}
			m_dataChanged = true;
			DialogResult = DialogResult.OK;
		}
	}
}
