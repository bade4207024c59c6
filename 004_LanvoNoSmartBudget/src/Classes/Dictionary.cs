using System;
using System.Data;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Справочник: загрузка (кэш DICTIONARIES / PrepareDictionary), фильтр, проверка значения и выбор
	/// </summary>
	public class Dictionary : IManagableObject
	{
		private ObjectManagerParams m_managerParams;
		private string m_code;
		private ControlTemplate m_control;
		private DocumentSchema m_schema;
		private DataSet m_viewData;
		private string[] m_fieldList;
		private string m_customFilter;
		private bool m_filtered;
		private bool m_markerEnabled = true;
		private string m_preselectedValue;
		private string[] m_values;
		private string[] m_selectedLinks;
		private string m_displayString;

		public Dictionary(string code)
		{
			m_code = code;
			m_managerParams = new ObjectManagerParams();
		}

		public Dictionary(string code, string preselectedLinks)
			: this(code)
		{
		}

		public Dictionary(ControlTemplate control, string text)
			: this(control.DictionaryCode)
		{
			m_control = control;
		}

		public static ServerResult GetDictionaryListFromService()
		{
			return null;
		}

		public static bool IsModified(string code, string crc)
		{
			return true;
		}

		public static void Cache(string code)
		{
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public string DictionaryCode
		{
			get { return m_code; }
		}

		public ControlTemplate Control
		{
			get { return m_control; }
		}

		public DocumentSchema Schema
		{
			get { return m_schema; }
			set { m_schema = value; }
		}

		public DataSet DictionaryViewData
		{
			get { return m_viewData; }
			set { m_viewData = value; }
		}

		public DataView BindableView
		{
			get { return null; }
		}

		public string[] FieldList
		{
			set { m_fieldList = value; }
		}

		public string CustomFilter
		{
			set { m_customFilter = value; }
		}

		public bool Filtered
		{
			set { m_filtered = value; }
		}

		public bool MarkerEnabled
		{
			set { m_markerEnabled = value; }
		}

		public string PreselectedValue
		{
			set { m_preselectedValue = value; }
		}

		public DictionaryState State
		{
			get { return DictionaryState.NotLoaded; }
		}

		public string[] Values
		{
			get { return m_values; }
		}

		public string[] SelectedLinks
		{
			get { return m_selectedLinks; }
		}

		public string DisplayString
		{
			get { return m_displayString; }
		}

		public bool GetDictionary()
		{
			return false;
		}

		public bool GetDictionaryWithProgress()
		{
			return false;
		}

		public void Prepare()
		{
		}

		public bool Show()
		{
			return false;
		}

		public object GetFromFileCache()
		{
			return null;
		}

		public object GetFromWebService(KSSmartService service)
		{
			return null;
		}
	}
}
