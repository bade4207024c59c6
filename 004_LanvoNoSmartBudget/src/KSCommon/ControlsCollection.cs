using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Элементы управления документа, построенные по таблице полей редактирования схемы, в порядке
	/// ее строк. Поиск по коду элемента (OBJ_CODE) без учета регистра.
	/// </summary>
	public class ControlsCollection : IEnumerable
	{
		private readonly List<ControlTemplate> m_list = new List<ControlTemplate>();
		private readonly Dictionary<string, ControlTemplate> m_controls = new Dictionary<string, ControlTemplate>(StringComparer.InvariantCultureIgnoreCase);
		private readonly List<WGrid> m_grids = new List<WGrid>();
		private readonly Dictionary<string, ControlTemplate> m_columns = new Dictionary<string, ControlTemplate>(StringComparer.InvariantCultureIgnoreCase);

		/// <summary>
		/// Элементы по описаниям editFields, привязанные к данным документа (документ может быть
		/// null - тогда элементы хранят значения сами)
		/// </summary>
		public ControlsCollection(DataTable editFields, Document document)
		{
			if (editFields != null)
				foreach (DataRow field in editFields.Rows)
				{
					ControlTemplate control = ControlTemplate.Create(field);
					if (Misc.IsStringEmpty(control.ObjCode) || m_controls.ContainsKey(control.ObjCode))
					{
						ClientLogger.Warn(String.Format("Пропущен элемент документа без кода или с повторным кодом [{0}]", control.ObjCode));
						continue;
					}
					m_list.Add(control);
					m_controls.Add(control.ObjCode, control);
					if (control is WGrid)
						m_grids.Add((WGrid)control);
					else if (control is WGridColumn)
						m_columns.Add(control.ObjCode, control);
				}
			DataSet values = document == null || document.Data == null ? null : document.Data.Values;
			foreach (ControlTemplate control in m_list)
				control.Bind(this, values);
		}

		public ControlTemplate this[string objCode]
		{
			get
			{
				ControlTemplate control;
				if (objCode == null || !m_controls.TryGetValue(objCode.Trim(), out control))
					return null;
				return control;
			}
		}

		/// <summary>
		/// Табличные части документа
		/// </summary>
		public List<WGrid> DocumentGridsList
		{
			get { return m_grids; }
		}

		/// <summary>
		/// Колонки всех табличных частей по коду
		/// </summary>
		public Dictionary<string, ControlTemplate> AllGridColumns
		{
			get { return m_columns; }
		}

		/// <summary>
		/// Элемент, показывающий поле fieldData таблицы alias
		/// </summary>
		public ControlTemplate GetControl(string alias, string fieldData)
		{
			foreach (ControlTemplate control in m_list)
				if (Misc.IsStringsEqual(control.Alias, alias) && Misc.IsStringsEqual(control.FieldData, fieldData))
					return control;
			return null;
		}

		/// <summary>
		/// Значение элемента строкой (пустая строка, если элемента или значения нет)
		/// </summary>
		public string GetControlValueByObjCode(string objCode)
		{
			ControlTemplate control = this[objCode];
			if (control == null)
			{
				ClientLogger.Error(String.Format("Не найден элемент документа [{0}]", objCode));
				return "";
			}
			return Convert.ToString(control.Value);
		}

		/// <summary>
		/// Значение поля текущей строки табличной части gridCode
		/// </summary>
		public string GetValueFromGrid(string gridCode, string fieldData)
		{
			WGrid grid = this[gridCode] as WGrid;
			return grid == null ? "" : grid.GetActiveValue(fieldData);
		}

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
	}
}
