using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using KSCommon.Services;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Справочник. Данные - DataSet справочника, подготовленный сервисом (PrepareDictionary /
	/// GetDictionaryList) в temp/dicts/[пользователь SQL]/[код]_view.zip и скачанный в кэш
	/// DICTIONARIES\[код]_local.xml. Фильтр (CustomFilter, текст контрола), проверка значения (State)
	/// и выбор строк (Show, окно FormDictionaryContent)
	/// </summary>
	public class Dictionary : IManagableObject
	{
		private const string DICTIONARIES_DIR = "DICTIONARIES";

		private ObjectManagerParams m_managerParams;
		private string m_code;
		private ControlTemplate m_control;
		private string m_text;
		private DocumentSchema m_schema;
		private DataSet m_viewData;
		private string[] m_fieldList;
		private string m_customFilter;
		private bool m_filtered;
		private bool m_markerEnabled = true;
		private string[] m_preselectedLinks;
		private string m_preselectedValue;
		private string[] m_values;
		private string[] m_selectedLinks;
		private string m_displayString;

		#region Конструкторы

		public Dictionary(string code)
		{
			m_code = code;
			m_managerParams = new ObjectManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
			m_managerParams.fileName = GetCachePath(code);
		}

		/// <summary>
		/// Справочник с отмеченными заранее строками (линки через запятую)
		/// </summary>
		public Dictionary(string code, string preselectedLinks)
			: this(code)
		{
			if (!string.IsNullOrEmpty(preselectedLinks))
			{
				m_preselectedLinks = preselectedLinks.Split(',');
			}
		}

		/// <summary>
		/// Справочник контрола: значения - поля справочника DictionaryFieldsList (для колонок
		/// DictionaryColumnList контрола), строки отбираются по введенному тексту (начало значения
		/// первого поля) и DictionaryAddParameter
		/// </summary>
		public Dictionary(ControlTemplate control, string text)
			: this(control.DictionaryCode)
		{
			m_control = control;
			m_text = text;
			if (!string.IsNullOrEmpty(control.DictionaryFieldsList))
			{
				m_fieldList = control.DictionaryFieldsList.Split(',');
				for (int i = 0; i < m_fieldList.Length; i++)
				{
					m_fieldList[i] = m_fieldList[i].Trim();
				}
			}
			m_customFilter = control.DictionaryAddParameter;
		}

		#endregion

		#region Кэш справочников

		private static string GetCachePath(string code)
		{
			return Path.Combine(Mapper.DirPath(DICTIONARIES_DIR), string.Format("{0}_local.xml", code));
		}

		/// <summary>
		/// Список справочников для обновления; Data результата - DataTable (CODE, NAME, CRC)
		/// </summary>
		public static ServerResult GetDictionaryListFromService()
		{
			ServerGetResult serviceResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
			if (!serviceResult.Success)
			{
				return serviceResult;
			}
			ServerQueryResult result = serviceResult.Service.GetDictionaryList(SmartClientSettings.ConnectionString);
			if (result.Success)
			{
				result.Data = Utils.UnPackData<DataTable>(result.Data as byte[]);
			}
			return result;
		}

		/// <summary>
		/// Локальная копия отсутствует или ее CRC не совпадает с CRC сервера
		/// </summary>
		public static bool IsModified(string code, string crc)
		{
			string path = GetCachePath(code);
			if (!File.Exists(path))
			{
				return true;
			}
			return WelraLor.KSZipHandler.GetUnZippedCRC32(path).ToString() != crc;
		}

		/// <summary>
		/// Скачать подготовленный сервисом справочник в кэш. Ошибка - исключение
		/// </summary>
		public static void Cache(string code)
		{
			ServerGetResult serviceResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
			if (!serviceResult.Success)
			{
				throw new Exception(serviceResult.UserMessage);
			}
			Download(serviceResult.Service, code, GetCachePath(code));
			ClientLogger.Debug(string.Format("Справочник {0} обновлен.", code));
		}

		/// <summary>
		/// Скачивание [код]_view.zip из временной папки справочников сервиса и распаковка в файл
		/// </summary>
		private static void Download(KSSmartService service, string code, string targetPath)
		{
			string userName = SmartClientSettings.UserName;
			string url = string.Format("{0}/temp/dicts/{1}/{2}_view.zip",
				service.Url.Substring(0, service.Url.LastIndexOf("/")), userName, code);
			string zipPath = targetPath + ".zip";
			ClientLogger.Debug(string.Format("Загрузка справочника {0} [{1}]", code, url));
			using (WebClient client = new WebClient())
			{
				client.DownloadFile(url, zipPath);
			}
			WelraLor.KSZipHandler.UnZip(zipPath, targetPath);
			File.Delete(zipPath);
		}

		#endregion

		#region Члены IManagableObject

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public object GetFromFileCache()
		{
			m_viewData = ObjectManager.ReadCache(m_managerParams, typeof(DataSet)) as DataSet;
			return m_viewData;
		}

		public object GetFromWebService(KSSmartService service)
		{
			ClientLogger.Debug(string.Format("Подготовка справочника {0} на сервисе.", m_code));
			ServerResult result = service.PrepareDictionary(m_managerParams.connectionString, m_code);
			if (!ObjectManager.CheckServiceResult(m_managerParams, result, "подготовке справочника"))
			{
				return null;
			}
			string path = m_managerParams.isCacheable ? m_managerParams.fileName : Path.GetTempFileName();
			Download(service, m_code, path);
			m_viewData = WelraLor.ObjectSerializer.Deserialize(path, typeof(DataSet)) as DataSet;
			if (!m_managerParams.isCacheable)
			{
				File.Delete(path);
			}
			return m_viewData;
		}

		#endregion

		#region Получение

		/// <summary>
		/// Схема объекта справочника (CloseCode - колонка линков, наименование)
		/// </summary>
		private void LoadSchema()
		{
			DocumentSchema schema = DocumentSchema.PrepareSchema(m_code);
			ObjectManager manager = ObjectManager.PrepareManager(schema);
			m_schema = manager != null && manager.GetManagedObject() != null ? schema : DocumentSchema.GetEmptySchema();
		}

		public bool GetDictionary()
		{
			LoadSchema();
			ObjectManager manager = ObjectManager.PrepareManager(this);
			manager.GetManagedObject();
			return m_viewData != null && m_viewData.Tables.Count > 0;
		}

		public bool GetDictionaryWithProgress()
		{
			LoadSchema();
			ObjectManager manager = ObjectManager.PrepareManager(this);
			m_managerParams.ProgressMessage = "Получение справочника";
			manager.GetManagedWithProgress();
			return m_viewData != null && m_viewData.Tables.Count > 0;
		}

		#endregion

		#region Свойства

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

		/// <summary>
		/// Данные справочника (строки - первая таблица)
		/// </summary>
		public DataSet DictionaryViewData
		{
			get { return m_viewData; }
			set { m_viewData = value; }
		}

		/// <summary>
		/// Строки справочника; при Filtered - с фильтром
		/// </summary>
		public DataView BindableView
		{
			get
			{
				if (m_viewData == null || m_viewData.Tables.Count == 0)
				{
					return null;
				}
				DataView view = new DataView(m_viewData.Tables[0]);
				if (m_filtered)
				{
					view.RowFilter = BuildFilter(view.Table);
				}
				return view;
			}
		}

		/// <summary>
		/// Колонка линков строк
		/// </summary>
		public string LinkColumn
		{
			get
			{
				DataTable table = m_viewData == null || m_viewData.Tables.Count == 0 ? null : m_viewData.Tables[0];
				if (m_schema != null && !string.IsNullOrEmpty(m_schema.CloseCode) && (table == null || table.Columns.Contains(m_schema.CloseCode)))
				{
					return m_schema.CloseCode;
				}
				if (table == null || table.Columns.Contains("LINK") || table.Columns.Count == 0)
				{
					return "LINK";
				}
				return table.Columns[0].ColumnName;
			}
		}

		/// <summary>
		/// Заголовок окна выбора
		/// </summary>
		public string Caption
		{
			get
			{
				if (m_schema != null && m_schema.ObjectProperties != null && !string.IsNullOrEmpty(m_schema.ObjectProperties.Name))
				{
					return m_schema.ObjectProperties.Name;
				}
				return m_code;
			}
		}

		/// <summary>
		/// Колонки, значения которых возвращает Values
		/// </summary>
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

		/// <summary>
		/// Отметка нескольких строк
		/// </summary>
		public bool MarkerEnabled
		{
			get { return m_markerEnabled; }
			set { m_markerEnabled = value; }
		}

		/// <summary>
		/// Значение первой колонки FieldList, строка с которым выбирается заранее
		/// </summary>
		public string PreselectedValue
		{
			set { m_preselectedValue = value; }
		}

		/// <summary>
		/// Линки строк, отмечаемых заранее
		/// </summary>
		public string[] PreselectedLinks
		{
			get
			{
				if (string.IsNullOrEmpty(m_preselectedValue) || m_fieldList == null || m_fieldList.Length == 0)
				{
					return m_preselectedLinks;
				}
				List<string> links = new List<string>();
				if (m_preselectedLinks != null)
				{
					links.AddRange(m_preselectedLinks);
				}
				DataView view = BindableView;
				if (view != null && view.Table.Columns.Contains(m_fieldList[0]))
				{
					foreach (DataRowView row in view)
					{
						if (row[m_fieldList[0]].ToString() == m_preselectedValue)
						{
							links.Add(row[LinkColumn].ToString());
						}
					}
				}
				return links.ToArray();
			}
		}

		/// <summary>
		/// Результат проверки: число строк с фильтром
		/// </summary>
		public DictionaryState State
		{
			get
			{
				DataView view = BindableView;
				if (view == null || view.Count == 0)
				{
					return DictionaryState.Empty;
				}
				return view.Count == 1 ? DictionaryState.Okay : DictionaryState.MultiRow;
			}
		}

		/// <summary>
		/// Значения колонок FieldList (без него - линк) первой выбранной строки; null - ничего не выбрано
		/// </summary>
		public string[] Values
		{
			get { return m_values; }
		}

		/// <summary>
		/// Линки выбранных строк; null - выбор отменен
		/// </summary>
		public string[] SelectedLinks
		{
			get { return m_selectedLinks; }
		}

		/// <summary>
		/// Наименования выбранных строк через запятую
		/// </summary>
		public string DisplayString
		{
			get { return m_displayString; }
		}

		#endregion

		#region Выбор

		/// <summary>
		/// Единственная строка, найденная фильтром, становится выбранной
		/// </summary>
		public void Prepare()
		{
			DataView view = BindableView;
			if (view == null || view.Count == 0)
			{
				return;
			}
			SetSelection(new DataRow[] { view[0].Row });
		}

		/// <summary>
		/// Окно выбора строк; true - пользователь подтвердил выбор
		/// </summary>
		public bool Show()
		{
			m_values = null;
			m_selectedLinks = m_preselectedLinks;
			m_displayString = null;
			using (FormDictionaryContent form = new FormDictionaryContent(this))
			{
				if (form.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
			}
			return m_selectedLinks != null;
		}

		/// <summary>
		/// Выбранные строки (окно выбора или Prepare)
		/// </summary>
		public void SetSelection(DataRow[] rows)
		{
			string linkColumn = LinkColumn;
			List<string> links = new List<string>();
			List<string> names = new List<string>();
			foreach (DataRow row in rows)
			{
				links.Add(row.Table.Columns.Contains(linkColumn) ? row[linkColumn].ToString() : string.Empty);
				names.Add(row[GetDisplayColumn(row.Table)].ToString().Trim());
			}
			m_selectedLinks = links.ToArray();
			m_displayString = string.Join(", ", names.ToArray());
			if (rows.Length == 0)
			{
				m_values = null;
				return;
			}
			string[] fields = m_fieldList ?? new string[] { linkColumn };
			m_values = new string[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				m_values[i] = rows[0].Table.Columns.Contains(fields[i]) ? rows[0][fields[i]].ToString() : null;
			}
		}

		private string GetDisplayColumn(DataTable table)
		{
			if (table.Columns.Contains("NAME"))
			{
				return "NAME";
			}
			if (m_fieldList != null && m_fieldList.Length > 0 && table.Columns.Contains(m_fieldList[0]))
			{
				return m_fieldList[0];
			}
			return table.Columns[0].ColumnName;
		}

		/// <summary>
		/// CustomFilter и начало значения первой колонки FieldList = текст контрола
		/// </summary>
		private string BuildFilter(DataTable table)
		{
			List<string> parts = new List<string>();
			if (!string.IsNullOrEmpty(m_customFilter))
			{
				parts.Add(string.Format("({0})", m_customFilter));
			}
			if (!string.IsNullOrEmpty(m_text) && m_fieldList != null && m_fieldList.Length > 0 && table.Columns.Contains(m_fieldList[0]))
			{
				parts.Add(string.Format("CONVERT([{0}], 'System.String') LIKE '{1}*'", m_fieldList[0], EscapeLikeValue(m_text.Trim())));
			}
			return string.Join(" AND ", parts.ToArray());
		}

		private static string EscapeLikeValue(string value)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in value)
			{
				switch (c)
				{
					case '\'':
						result.Append("''");
						break;
					case '*':
					case '%':
					case '[':
					case ']':
						result.Append('[').Append(c).Append(']');
						break;
					default:
						result.Append(c);
						break;
				}
			}
			return result.ToString();
		}

		#endregion
	}
}
