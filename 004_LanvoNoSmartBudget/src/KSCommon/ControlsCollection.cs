using System.Collections;
using System.Collections.Generic;
using System.Data;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Элементы управления документа по коду объекта.
	/// </summary>
	public class ControlsCollection : IEnumerable
	{
		private Dictionary<string, ControlTemplate> m_controls = new Dictionary<string, ControlTemplate>();
		private List<WGrid> m_grids = new List<WGrid>();
		private Dictionary<string, ControlTemplate> m_columns = new Dictionary<string, ControlTemplate>();

		public ControlsCollection(DataTable editFields, object document)
		{
		}

		public ControlTemplate this[string objCode]
		{
			get
			{
				ControlTemplate c;
				m_controls.TryGetValue(objCode, out c);
				return c;
			}
		}

		public List<WGrid> DocumentGridsList
		{
			get { return m_grids; }
		}

		public Dictionary<string, ControlTemplate> AllGridColumns
		{
			get { return m_columns; }
		}

		public ControlTemplate GetControl(string alias, string fieldData)
		{
			return null;
		}

		public string GetControlValueByObjCode(string objCode)
		{
			return null;
		}

		public string GetValueFromGrid(string gridCode, string fieldData)
		{
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_controls.Values.GetEnumerator();
		}
	}
}
