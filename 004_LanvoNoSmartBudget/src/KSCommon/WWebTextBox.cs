/*
 * Builds one of three editors for a document field according to AspType: a drop-down list, a check
 * box or a text box. It keeps the field in step with the editor through StoreValue and StoreText.
 * A text box bound to a dictionary gets a "..." button and the F2 key to open it, and when focus
 * leaves the box, typed text is resolved against that dictionary. m_textChanged marks typing since
 * the last ShowValue, and m_textBeforeTyping keeps the text to restore if the dictionary choice is
 * cancelled.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Поле ввода документа (textbox, moneybox; combobox - выбор из списка "текст#значение@...",
	/// checkbox - флажок 1/0). Поле со справочником выбирает значение кнопкой "..." или F2, а
	/// введенный текст проверяет по справочнику.
	/// </summary>
	public class WWebTextBox : ControlTemplate
	{
		private TextBox m_textBox;
		private ComboBox m_comboBox;
		private CheckBox m_checkBox;
		private bool m_textChanged;
		private string m_textBeforeTyping;

		public WWebTextBox(DataRow field)
			: base(field)
		{
		}

		public void SetContent(ControlContent content)
		{
			Text = content.Text;
			Value = content.Value;
		}

		internal override Control CreateControl(bool readOnly)
		{
			// Either the caller's flag or the field's own ReadOnly makes the editor read-only.
			readOnly |= ReadOnly;
			if (AspType == "combobox")
			{
				m_comboBox = new ComboBox();
				m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				if (!Misc.IsStringEmpty(DictionaryCode))
					foreach (string section in DictionaryCode.Split('@'))
					{
						// "Yes#1@No#0" yields items built from ("1", "Yes") and ("0", "No"); a
						// section without '#' passes its single part twice.
						string[] values = section.Split('#');
						m_comboBox.Items.Add(new ComboBoxItem(values.Length > 1 ? values[1] : values[0], values[0]));
					}
				m_comboBox.Enabled = !readOnly;
				m_comboBox.SelectedIndexChanged += delegate
				{
					ComboBoxItem item = m_comboBox.SelectedItem as ComboBoxItem;
					if (item != null)
						StoreValue(item.Key);
				};
				ThisControl = m_comboBox;
			}
			else if (AspType == "checkbox")
			{
				m_checkBox = new CheckBox();
				m_checkBox.Enabled = !readOnly;
				m_checkBox.CheckedChanged += delegate { StoreValue(m_checkBox.Checked ? "1" : "0"); };
				ThisControl = m_checkBox;
			}
			else
			{
				m_textBox = new TextBox();
				m_textBox.ReadOnly = readOnly;
				if (AspType == "moneybox")
					m_textBox.TextAlign = HorizontalAlignment.Right;
				m_textBox.TextChanged += delegate
				{
					// Captured once per edit, before StoreText changes the stored text, so it
					// holds the text that was in force when typing began.
					if (!m_textChanged)
						m_textBeforeTyping = Text;
					m_textChanged = true;
					StoreText(m_textBox.Text);
				};
				m_textBox.Leave += TextBox_Leave;
				// A read-only box, or one without a dictionary, is placed as it is, with no button
				// and no F2 key.
				if (Misc.IsStringEmpty(DictionaryCode) || readOnly)
					ThisControl = m_textBox;
				else
				{
					m_textBox.KeyDown += delegate(object sender, KeyEventArgs e)
					{
						if (e.KeyCode == Keys.F2)
							ShowDictionary();
					};
					Button button = new Button();
					button.Text = "...";
					button.Width = 24;
					button.Dock = DockStyle.Right;
					button.Click += delegate { ShowDictionary(); };
					m_textBox.Dock = DockStyle.Fill;
					Panel panel = new Panel();
					panel.Height = m_textBox.Height;
					panel.Controls.Add(m_textBox);
					panel.Controls.Add(button);
					ThisControl = panel;
				}
			}
			RefreshControl();
			return ThisControl;
		}

		protected override void ShowValue()
		{
			if (m_comboBox != null)
			{
				// Clearing the selection first leaves nothing selected when the value matches no
				// item; if several items match, the last one stays selected.
				m_comboBox.SelectedIndex = -1;
				foreach (ComboBoxItem item in m_comboBox.Items)
					if (Misc.IsStringsEqual(item.Key, Value))
						m_comboBox.SelectedItem = item;
			}
			else if (m_checkBox != null)
			{
				object value = Value;
				m_checkBox.Checked = value is bool ? (bool)value : Misc.IsStringsEqual(value, "1");
			}
			else if (m_textBox != null)
			{
				object value = Value;
				m_textBox.Text = AspType == "moneybox" && value is decimal ? ((decimal)value).ToString("0.00") : Text;
				// Reset after the assignment, because setting Text raises TextChanged and marks
				// the box as typed; otherwise leaving the box would look up the dictionary again.
				m_textChanged = false;
			}
		}

		/// <summary>
		/// Введенный текст поля со справочником проверяется по нему:
		/// одна подходящая строка заполняет поля, иначе открывается выбор.
		/// </summary>
		private void TextBox_Leave(object sender, EventArgs e)
		{
			if (!m_textChanged)
				return;
			m_textChanged = false;
			if (Misc.IsStringEmpty(DictionaryCode) || m_textBox.ReadOnly)
				return;
			if (Misc.IsStringEmpty(m_textBox.Text))
			{
				StoreValue(null);
				return;
			}
			Dictionary dictionary = new Dictionary(this, m_textBox.Text);
			// If the dictionary cannot be loaded, the method stops and the typed text stays in the
			// box.
			if (!dictionary.GetDictionaryWithProgress())
				return;
			dictionary.Filtered = true;
			dictionary.MarkerEnabled = false;
			if (dictionary.State == DictionaryState.Found)
			{
				dictionary.Prepare();
				SetDictionaryValue(dictionary);
			}
			else if (dictionary.Show())
				SetDictionaryValue(dictionary);
			else
				Text = m_textBeforeTyping; // выбор отменен: текст снова тот, что у значения поля
		}
	}
}
