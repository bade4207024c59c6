using System;
using System.Data;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Основа элементов управления документа. Описание элемента - строка таблицы полей
	/// редактирования схемы (GET_OBJECT_FIELDS, "edit"): OBJ_CODE, ASP_TYPE, FIELD_ALIAS,
	/// FIELD_DATA, FIELD_KEY, TITLE, DICTIONARY_CODE, DICTIONARY_COLUMN_LIST,
	/// DICTIONARY_FIELDS_LIST, READ_ONLY, VISIBLE. Значение элемента лежит в первой строке
	/// таблицы FIELD_ALIAS данных документа: текст - в колонке FIELD_DATA, значение (ссылка из
	/// справочника) - в колонке FIELD_KEY. Без таблицы элемент хранит текст и значение сам.
	/// </summary>
	public class ControlTemplate : IControl
	{
		private string m_text = "";
		private object m_value;
		private DataRow m_row;
		private bool m_refreshing;

		protected ControlsCollection m_owner;

		public ControlTemplate(DataRow field)
		{
			ObjCode = GetField(field, "OBJ_CODE");
			AspType = GetField(field, "ASP_TYPE").ToLower();
			Alias = GetField(field, "FIELD_ALIAS").ToLower();
			FieldData = GetField(field, "FIELD_DATA");
			FieldKey = GetField(field, "FIELD_KEY");
			Title = GetField(field, "TITLE");
			DictionaryCode = GetField(field, "DICTIONARY_CODE");
			DictionaryColumnList = GetField(field, "DICTIONARY_COLUMN_LIST");
			DictionaryFieldsList = GetField(field, "DICTIONARY_FIELDS_LIST");
			ReadOnly = GetField(field, "READ_ONLY") == "1";
			Visible = GetField(field, "VISIBLE") != "0";
		}

		/// <summary>
		/// Элемент по его описанию: grid - таблица, gc_* - колонка таблицы, datetime - дата,
		/// остальные - поле ввода.
		/// </summary>
		public static ControlTemplate Create(DataRow field)
		{
			string aspType = GetField(field, "ASP_TYPE").ToLower();
			if (aspType == "grid")
				return new WGrid(field);
			if (aspType.StartsWith("gc_"))
				return new WGridColumn(field);
			if (aspType == "datetime")
				return new WDateChooser(field);
			return new WWebTextBox(field);
		}

		protected static string GetField(DataRow field, string column)
		{
			if (field == null || !field.Table.Columns.Contains(column) || field[column] == DBNull.Value)
				return "";
			return field[column].ToString().Trim();
		}

		#region Свойства

		public string ObjCode { get; private set; }
		public string AspType { get; private set; }
		public string Alias { get; private set; }
		public string FieldData { get; private set; }
		public string FieldKey { get; private set; }
		public string Title { get; private set; }
		public string DictionaryCode { get; private set; }
		public string DictionaryColumnList { get; private set; }
		public string DictionaryFieldsList { get; private set; }
		public bool ReadOnly { get; set; }
		public bool Visible { get; private set; }

		/// <summary>
		/// Дополнительное условие отбора справочника элемента (например "BACCOUNT=...")
		/// </summary>
		public string DictionaryAddParameter { get; set; }

		/// <summary>
		/// Элемент управления формы (null, пока элемент не нарисован)
		/// </summary>
		public Control ThisControl { get; protected set; }

		public virtual string Text
		{
			get
			{
				if (HasColumn(FieldData))
					return Convert.ToString(m_row[FieldData]);
				return m_text;
			}
			set
			{
				m_text = value ?? "";
				SetColumn(FieldData, value);
				RefreshControl();
			}
		}

		public virtual object Value
		{
			get
			{
				string column = HasColumn(FieldKey) ? FieldKey : FieldData;
				if (HasColumn(column))
					return m_row[column] == DBNull.Value ? null : m_row[column];
				return m_value;
			}
			set
			{
				m_value = value;
				if (HasColumn(FieldKey))
					SetColumn(FieldKey, value);
				else if (HasColumn(FieldData))
				{
					SetColumn(FieldData, value);
					m_text = Convert.ToString(value);
				}
				RefreshControl();
			}
		}

		#endregion

		#region Данные

		/// <summary>
		/// Привязка к данным документа (первая строка таблицы алиаса)
		/// </summary>
		internal virtual void Bind(ControlsCollection owner, DataSet values)
		{
			m_owner = owner;
			if (m_row != null)
				m_row.Table.ColumnChanged -= Table_ColumnChanged;
			m_row = null;
			if (values == null || Misc.IsStringEmpty(Alias) || !values.Tables.Contains(Alias))
				return;
			DataTable table = values.Tables[Alias];
			if (table.Rows.Count == 0)
				table.Rows.Add(table.NewRow());
			m_row = table.Rows[0];
			table.ColumnChanged += Table_ColumnChanged;
		}

		private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (e.Row == m_row && (Misc.IsStringsEqual(e.Column.ColumnName, FieldData) || Misc.IsStringsEqual(e.Column.ColumnName, FieldKey)))
				RefreshControl();
		}

		private bool HasColumn(string column)
		{
			return m_row != null && !Misc.IsStringEmpty(column) && m_row.Table.Columns.Contains(column);
		}

		/// <summary>
		/// Запись значения в колонку с приведением к ее типу; пустое значение - NULL
		/// </summary>
		private void SetColumn(string column, object value)
		{
			if (!HasColumn(column))
				return;
			m_row[column] = ToColumnValue(m_row.Table.Columns[column], value);
		}

		internal static object ToColumnValue(DataColumn column, object value)
		{
			if (value == null || value == DBNull.Value || Misc.IsStringEmpty(value))
				return DBNull.Value;
			if (column.DataType == typeof(string))
				return value.ToString();
			if (column.DataType.IsInstanceOfType(value))
				return value;
			if (column.DataType == typeof(DateTime))
				return DateTime.Parse(value.ToString());
			if (column.DataType == typeof(bool))
			{
				string s = value.ToString().Trim();
				return s == "1" || s.Equals("true", StringComparison.InvariantCultureIgnoreCase);
			}
			// Числа вводятся с запятой или точкой, без разделителей разрядов
			string text = value.ToString().Replace(" ", "").Replace("\u00a0", "").Replace(',', '.');
			return Convert.ChangeType(text, column.DataType, System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion

		#region Отображение

		/// <summary>
		/// Создание элемента управления формы
		/// </summary>
		internal virtual Control CreateControl(bool readOnly)
		{
			return null;
		}

		/// <summary>
		/// Перенос значения из данных в элемент формы
		/// </summary>
		protected virtual void ShowValue()
		{
		}

		protected void RefreshControl()
		{
			if (m_refreshing || ThisControl == null)
				return;
			m_refreshing = true;
			try
			{
				ShowValue();
			}
			finally
			{
				m_refreshing = false;
			}
		}

		/// <summary>
		/// Перенос введенного пользователем значения в данные
		/// </summary>
		protected void StoreText(string text)
		{
			if (m_refreshing)
				return;
			m_refreshing = true;
			try
			{
				Text = text;
			}
			catch (Exception e)
			{
				ClientLogger.Warn(String.Format("Неверное значение [{0}] элемента {1}: {2}", text, ObjCode, e.Message));
			}
			finally
			{
				m_refreshing = false;
			}
		}

		protected void StoreValue(object value)
		{
			if (m_refreshing)
				return;
			m_refreshing = true;
			try
			{
				Value = value;
			}
			finally
			{
				m_refreshing = false;
			}
		}

		#endregion

		#region Справочник

		/// <summary>
		/// Заполнение элементов из выбранной строки справочника: i-е значение справочника
		/// (поля DictionaryFieldsList) уходит в i-й элемент DictionaryColumnList; код с
		/// окончанием "_h" получает значение (Value), остальные - текст.
		/// </summary>
		public void SetDictionaryValue(Dictionary dictionary)
		{
			if (dictionary == null || dictionary.Values == null)
				return;
			string[] targets = Misc.IsStringEmpty(DictionaryColumnList) ? new string[] { ObjCode } : DictionaryColumnList.Split(',');
			bool valueSet = false;
			for (int i = 0; i < targets.Length && i < dictionary.Values.Length; i++)
			{
				string code = targets[i].Trim();
				bool representation = code.ToLower().EndsWith("_h");
				if (representation)
					code = code.Substring(0, code.Length - 2);
				IControl control = m_owner == null ? null : m_owner[code];
				if (control == null && Misc.IsStringsEqual(code, ObjCode))
					control = this;
				if (control == null)
				{
					ClientLogger.Debug(String.Format("Элемент {0} для значения справочника {1} не найден", code, DictionaryCode));
					continue;
				}
				if (representation)
					control.Value = dictionary.Values[i];
				else
					control.Text = dictionary.Values[i];
				valueSet |= representation && control == this;
			}
			// Ссылка выбранной строки - значение элемента, если список не задает его явно
			if (!valueSet && HasColumn(FieldKey) && dictionary.SelectedLinks != null && dictionary.SelectedLinks.Length > 0)
				Value = dictionary.SelectedLinks[0];
		}

		/// <summary>
		/// Выбор значения из справочника элемента
		/// </summary>
		protected void ShowDictionary()
		{
			if (Misc.IsStringEmpty(DictionaryCode))
				return;
			Dictionary dictionary = new Dictionary(this, Text);
			if (!dictionary.GetDictionaryWithProgress())
			{
				ClientLogger.Error(String.Format("Не инициализированный справочник контрола {0}", ObjCode));
				return;
			}
			dictionary.MarkerEnabled = false;
			if (dictionary.Show())
				SetDictionaryValue(dictionary);
		}

		#endregion
	}
}
