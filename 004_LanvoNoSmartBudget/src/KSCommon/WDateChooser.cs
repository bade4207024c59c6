/*
 * Edits a date field with a checkable DateTimePicker. An unchecked picker stores null, and a
 * checked one stores the date without its time. ShowValue displays the stored value again by
 * parsing the short-date form returned by Text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Поле даты документа (datetime). Пустая дата - NULL (флажок поля снят).
	/// </summary>
	public class WDateChooser : ControlTemplate
	{
		private DateTimePicker m_picker;

		public WDateChooser(DataRow field)
			: base(field)
		{
		}

		public void SetContent(ControlContent content)
		{
			Value = content.Value;
		}

		/// <summary>
		/// Дата в коротком формате текущей культуры; пустая строка без даты
		/// </summary>
		public override string Text
		{
			get
			{
				DateTime date;
				object value = Value;
				if (value is DateTime)
					return ((DateTime)value).ToShortDateString();
				// A string value is parsed with the current culture, so a date stored as text
				// still displays.
				if (value != null && DateTime.TryParse(value.ToString(), out date))
					return date.ToShortDateString();
				return "";
			}
			set { base.Value = Misc.IsStringEmpty(value) ? null : (object)DateTime.Parse(value); }
		}

		internal override Control CreateControl(bool readOnly)
		{
			m_picker = new DateTimePicker();
			m_picker.Format = DateTimePickerFormat.Short;
			m_picker.ShowCheckBox = true;
			m_picker.Width = 120;
			m_picker.Enabled = !(readOnly || ReadOnly);
			// Only the date part is kept: 15:30 on a given day is stored as midnight of that day.
			m_picker.ValueChanged += delegate { StoreValue(m_picker.Checked ? (object)m_picker.Value.Date : null); };
			ThisControl = m_picker;
			RefreshControl();
			return m_picker;
		}

		protected override void ShowValue()
		{
			string text = Text;
			// Empty text, which includes an unparseable value, unchecks the picker and leaves its
			// shown date as it was.
			if (Misc.IsStringEmpty(text))
				m_picker.Checked = false;
			else
			{
				m_picker.Value = DateTime.Parse(text);
				m_picker.Checked = true;
			}
		}
	}
}
