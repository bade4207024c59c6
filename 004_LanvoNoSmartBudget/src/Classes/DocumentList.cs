using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Infragistics.Win.UltraWinGrid;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Список документов шлюза навигатора (GetDocumentsList, для первичных документов
	/// GetPrimaryDocumentsList). Кэш Doclists\[код].[шлюз]_list.xml; к строкам сервера добавляются
	/// локальные черновики LOCALDOCS\[код]#[отрицательный линк].xml
	/// </summary>
	public class DocumentList : IManagableObject
	{
		private const string LOCAL_DOCUMENTS_DIR = "LOCALDOCS";

		private ObjectManagerParams m_managerParams;
		private DocumentSchema m_schema;
		private string m_navigatorLink;
		private UltraGrid m_grid;
		private DataTable m_serverDocList;
		private DataTable m_boundList;

		/// <summary>
		/// Изменился состав строк списка
		/// </summary>
		public event Action DocumentListChanged;

		private DocumentList()
		{
			m_managerParams = new ObjectManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
		}

		/// <summary>
		/// Список документов схемы для шлюза навигатора (для первичных документов - линк документа)
		/// </summary>
		public static DocumentList PrepareDocumentList(DocumentSchema schema, string navigatorLink, UltraGrid grid, bool forceLoad)
		{
			if (schema == null || schema.ObjectProperties == null)
			{
				ClientLogger.Error("Список документов: не задана схема документа");
				return null;
			}
			DocumentList list = new DocumentList();
			list.m_schema = schema;
			list.m_navigatorLink = navigatorLink;
			list.m_grid = grid;
			list.m_managerParams.isDownloadForced = forceLoad;
			list.m_managerParams.fileName = Path.Combine(Mapper.DirPath("Doclists"),
				string.Format("{0}.{1}_list.xml", schema.ObjectProperties.Code, navigatorLink));
			return list;
		}

		#region Локальные документы

		/// <summary>
		/// Файл локального документа (черновика)
		/// </summary>
		public static string GetLocalDocumentPath(string objectCode, string link)
		{
			return Path.Combine(Mapper.DirPath(LOCAL_DOCUMENTS_DIR), string.Format("{0}#{1}.xml", objectCode, link));
		}

		/// <summary>
		/// Следующий свободный отрицательный линк черновика
		/// </summary>
		public static string GetNewLocalLink(string objectCode)
		{
			int minLink = 0;
			foreach (string link in GetLocalLinks(objectCode))
			{
				int value;
				if (int.TryParse(link, out value) && value < minLink)
				{
					minLink = value;
				}
			}
			return (minLink - 1).ToString();
		}

		/// <summary>
		/// Линки локальных документов объекта
		/// </summary>
		internal static List<string> GetLocalLinks(string objectCode)
		{
			List<string> links = new List<string>();
			string prefix = objectCode + "#";
			foreach (string file in Directory.GetFiles(Mapper.DirPath(LOCAL_DOCUMENTS_DIR), prefix + "*.xml"))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				links.Add(name.Substring(prefix.Length));
			}
			return links;
		}

		/// <summary>
		/// Линк, который хранит заголовок черновика (у локальной версии серверного документа - его линк); null без заголовка
		/// </summary>
		internal static string HeaderLink(string objectCode, string localLink)
		{
			DataTable header = DocumentData.GetHeaderTable(WelraLor.ObjectSerializer.Deserialize(
				GetLocalDocumentPath(objectCode, localLink), typeof(DataSet)) as DataSet);
			return header != null && header.Rows.Count > 0 && header.Columns.Contains("link") ? header.Rows[0]["link"].ToString() : null;
		}

		/// <summary>
		/// Перестроить строки списка (сервер + черновики) и сообщить об изменении
		/// </summary>
		public void RefreshLocalDocuments()
		{
			BindGrid();
			if (DocumentListChanged != null)
			{
				DocumentListChanged();
			}
		}

		/// <summary>
		/// Строка списка по данным черновика: колонки списка из строки hdr
		/// </summary>
		private void AddLocalDocumentRow(DataTable list, string link)
		{
			string path = GetLocalDocumentPath(m_schema.ObjectProperties.Code, link);
			DataSet values;
			try
			{
				values = WelraLor.ObjectSerializer.Deserialize(path, typeof(DataSet)) as DataSet;
			}
			catch (Exception e)
			{
				ClientLogger.Error(string.Format("Ошибка чтения локального документа [{0}]", path), e);
				return;
			}
			DataRow row = list.NewRow();
			FillFromHeader(row, values);
			SetCellValue(row, list.Columns[m_schema.CloseCode], link);
			list.Rows.Add(row);
		}

		/// <summary>
		/// Колонки строки списка из строки заголовка документа (DocumentData.GetHeaderTable)
		/// </summary>
		private static void FillFromHeader(DataRow row, DataSet values)
		{
			DataTable header = DocumentData.GetHeaderTable(values);
			if (header == null || header.Rows.Count == 0)
			{
				return;
			}
			foreach (DataColumn column in row.Table.Columns)
			{
				if (header.Columns.Contains(column.ColumnName) && header.Rows[0][column.ColumnName] != DBNull.Value)
				{
					SetCellValue(row, column, header.Rows[0][column.ColumnName]);
				}
			}
		}

		private static void SetCellValue(DataRow row, DataColumn column, object value)
		{
			try
			{
				row[column] = Convert.ChangeType(value, column.DataType);
			}
			catch (Exception)
			{
				ClientLogger.Debug(string.Format("Значение [{0}] не подходит для колонки {1}", value, column.ColumnName));
			}
		}

		/// <summary>
		/// Удаление черновиков из переданных линков и локальных версий переданных серверных документов
		/// (черновиков, заголовок которых хранит их линк). serverLinks - оставшиеся (серверные) линки,
		/// hasLocalDocuments - был ли удален хотя бы один черновик
		/// </summary>
		public void DeleteLocalDocuments(string[] links, out string[] serverLinks, out bool hasLocalDocuments)
		{
			string code = m_schema.ObjectProperties.Code;
			List<string> server = new List<string>();
			List<string> paths = new List<string>();
			hasLocalDocuments = false;
			foreach (string link in links)
			{
				if (link.StartsWith("-"))
					paths.Add(GetLocalDocumentPath(code, link));
				else
					server.Add(link);
			}
			if (server.Count > 0)
				foreach (string localLink in GetLocalLinks(code))
					if (server.Contains(HeaderLink(code, localLink)))
						paths.Add(GetLocalDocumentPath(code, localLink));
			foreach (string path in paths)
			{
				if (File.Exists(path))
				{
					File.Delete(path);
					hasLocalDocuments = true;
					ClientLogger.Debug(string.Format("Удален локальный документ [{0}]", path));
				}
			}
			serverLinks = server.ToArray();
		}

		#endregion

		#region Первичные документы

		/// <summary>
		/// Получение файла первичного документа: [0] - путь на сервере, [1] - имя файла.
		/// Data результата - путь к полученному локальному файлу
		/// </summary>
		public static ServerResult LoadPrimaryDocument(string[] primaryPath)
		{
			try
			{
				ServerGetResult serviceResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
				if (!serviceResult.Success)
				{
					return serviceResult;
				}
				bool compress = SmartClientSettings.CompressPrimary;
				ServerQueryResult result = serviceResult.Service.GetPrimaryDocument(SmartClientSettings.ConnectionString, primaryPath[0], compress);
				if (!result.Success)
				{
					return result;
				}
				byte[] bytes = result.Data as byte[];
				if (compress)
				{
					bytes = WelraLor.Zipper.Decompress(bytes);
				}
				string fileName = string.IsNullOrEmpty(primaryPath[1]) ? Path.GetFileName(primaryPath[0].Replace('\\', '/')) : Path.GetFileName(primaryPath[1]);
				string localPath = Path.Combine(Path.GetTempPath(), fileName);
				File.WriteAllBytes(localPath, bytes);
				return ServiceWrapper.GetResultObject(localPath, true);
			}
			catch (Exception e)
			{
				ClientLogger.Error("Ошибка получения первичного документа", e);
				return ServiceWrapper.GetResultObject(null, e);
			}
		}

		/// <summary>
		/// Пути первичных документов по линкам: [путь, имя файла] из колонок path и filename списка
		/// </summary>
		public string[][] GetPrimaryPaths(string[] links)
		{
			string[][] paths = new string[links.Length][];
			for (int i = 0; i < links.Length; i++)
			{
				paths[i] = new string[2];
				DataRow row = FindRow(links[i]);
				if (row == null)
				{
					continue;
				}
				if (row.Table.Columns.Contains("path"))
				{
					paths[i][0] = row["path"].ToString();
				}
				if (row.Table.Columns.Contains("filename"))
				{
					paths[i][1] = row["filename"].ToString();
				}
			}
			return paths;
		}

		#endregion

		#region Удаление

		/// <summary>
		/// Удаление документа (черновика - из кэша). Ошибка сервера - исключение с ее текстом
		/// </summary>
		public void DeleteDocument(string link)
		{
			if (link.StartsWith("-"))
			{
				string[] serverLinks;
				bool hasLocal;
				DeleteLocalDocuments(new string[] { link }, out serverLinks, out hasLocal);
				RefreshLocalDocuments();
				return;
			}
			ServerGetResult serviceResult = ServiceWrapper.GetService(m_managerParams.connectionString);
			if (!serviceResult.Success)
			{
				throw new Exception(serviceResult.UserMessage);
			}
			ServerResult result = serviceResult.Service.DeleteDocument(m_managerParams.connectionString,
				m_schema.ObjectProperties.Link, link, m_schema.RemoveObjectMethodSQL);
			if (!result.Success)
			{
				throw new Exception(string.IsNullOrEmpty(result.UserMessage) ? result.LogMessage : result.UserMessage);
			}
			RemoveRows(new string[] { link });
		}

		/// <summary>
		/// Удаление документов на сервере (метод удаления схемы). Data результата - html-отчет
		/// </summary>
		public ServerResult DeleteDocumentsFromServer(string[] links)
		{
			ServerGetResult serviceResult = ServiceWrapper.GetService(m_managerParams.connectionString);
			if (!serviceResult.Success)
			{
				return serviceResult;
			}
			if (m_schema.IsPrimaryDocumentSchema)
			{
				return serviceResult.Service.RemovePrimaryDocuments(m_managerParams.connectionString,
					serviceResult.Service.Url, m_navigatorLink, string.Join(",", links));
			}
			return serviceResult.Service.DeleteDocuments(m_managerParams.connectionString,
				m_schema.ObjectProperties.Link, links, m_schema.RemoveObjectMethodSQL);
		}

		/// <summary>
		/// Убрать строки из списка и кэша списка
		/// </summary>
		private void RemoveRows(string[] links)
		{
			foreach (string link in links)
			{
				DataRow row = FindRow(m_serverDocList, link);
				if (row != null)
				{
					m_serverDocList.Rows.Remove(row);
				}
			}
			SaveListCache();
			RefreshLocalDocuments();
		}

		#endregion

		#region Сохранение черновиков на сервере

		/// <summary>
		/// После переноса черновиков на сервер: в кэш списка добавляются строки сохраненных
		/// документов (из их hdr) с новыми линками. replaceLinks - пары [черновик, новый линк],
		/// documents - документы переноса по линку черновика. false, если кэша списка нет
		/// </summary>
		public static bool UpdateCachedList(DocumentList list, string[][] replaceLinks, SortedList documents)
		{
			if (list == null || list.m_serverDocList == null || !list.IsCached)
			{
				return false;
			}
			foreach (string[] pair in replaceLinks)
			{
				if (string.IsNullOrEmpty(pair[1]))
				{
					continue;
				}
				IDocument document = documents[pair[0]] as IDocument;
				DataRow row = list.m_serverDocList.NewRow();
				if (document != null && document.Data != null)
				{
					FillFromHeader(row, document.Data.Values);
				}
				SetCellValue(row, list.m_serverDocList.Columns[list.m_schema.CloseCode], pair[1]);
				list.m_serverDocList.Rows.Add(row);
			}
			list.SaveListCache();
			return true;
		}

		/// <summary>
		/// Замена линков черновиков на линки сохраненных документов в строках списка
		/// </summary>
		public void UpdateSavedLinks(string[][] replaceLinks)
		{
			if (m_boundList == null)
			{
				return;
			}
			foreach (string[] pair in replaceLinks)
			{
				DataRow row = FindRow(m_boundList, pair[0]);
				if (row != null && !string.IsNullOrEmpty(pair[1]))
				{
					SetCellValue(row, m_boundList.Columns[m_schema.CloseCode], pair[1]);
				}
			}
			if (DocumentListChanged != null)
			{
				DocumentListChanged();
			}
		}

		#endregion

		#region Свойства

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public DocumentSchema Schema
		{
			get { return m_schema; }
		}

		/// <summary>
		/// Шлюз навигатора (для первичных документов - линк документа)
		/// </summary>
		public string NavigatorLink
		{
			get { return m_navigatorLink; }
		}

		public UltraGrid Grid
		{
			get { return m_grid; }
		}

		/// <summary>
		/// Копия списка, полученного с сервера (или из кэша), без черновиков
		/// </summary>
		public DataTable ServerDocList
		{
			get { return m_serverDocList.Copy(); }
		}

		/// <summary>
		/// Есть закэшированный список
		/// </summary>
		public bool IsCached
		{
			get { return File.Exists(m_managerParams.fileName); }
		}

		/// <summary>
		/// Колонки-картинки: колонка -> (значение -> имя картинки). Для списка не задаются
		/// </summary>
		public List<KeyValuePair<string, Dictionary<string, string>>> ImageColumnsDictionaries
		{
			get { return null; }
		}

		#endregion

		/// <summary>
		/// Привязка строк (сервер + черновики, колонка отметки CHECKED) к гриду и восстановление сохраненной раскладки колонок
		/// </summary>
		public void BindGrid()
		{
			DataTable list = m_serverDocList == null ? new DataTable("Table") : m_serverDocList.Copy();
			if (!string.IsNullOrEmpty(m_schema.CloseCode) && list.Columns.Contains(m_schema.CloseCode))
			{
				foreach (string link in GetLocalLinks(m_schema.ObjectProperties.Code))
				{
					AddLocalDocumentRow(list, link);
				}
			}
			list.Columns.Add(GridUtilities.CHECK_COLUMN, typeof(bool)).SetOrdinal(0);
			m_boundList = list;
			m_grid.DataSource = list;
			ApplyViewFields();
			UltraGridColumn check = m_grid.DisplayLayout.Bands[0].Columns[GridUtilities.CHECK_COLUMN];
			check.Hidden = false;
			check.Style = ColumnStyle.CheckBox;
			check.CellClickAction = CellClickAction.Edit;
			check.Header.Caption = "";
			check.Width = 20;

			string layout = Path.Combine(Mapper.LayoutPath(m_schema.ObjectProperties.Code),
				string.Format("grid_view_{0}.xml", m_schema.ObjectProperties.Code));
			if (File.Exists(layout))
			{
				try
				{
					m_grid.DisplayLayout.LoadFromXml(layout);
				}
				catch (Exception e)
				{
					ClientLogger.Error(string.Format("Ошибка загрузки настроек списка [{0}]", layout), e);
				}
			}
		}

		/// <summary>
		/// Заголовки, ширина и видимость колонок по полям списка схемы (view: FIELD_DATA, TITLE,
		/// VISIBLE, WIDTH); колонки, которых нет среди полей, скрываются
		/// </summary>
		private void ApplyViewFields()
		{
			DataTable fields = m_schema.ViewFields;
			if (fields == null || fields.Rows.Count == 0 || m_grid.DisplayLayout.Bands.Count == 0)
			{
				return;
			}
			foreach (UltraGridColumn column in m_grid.DisplayLayout.Bands[0].Columns)
			{
				column.Hidden = true;
			}
			foreach (DataRow field in fields.Rows)
			{
				string key = field["FIELD_DATA"].ToString().Trim();
				if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(key) < 0)
				{
					continue;
				}
				UltraGridColumn column = m_grid.DisplayLayout.Bands[0].Columns[key];
				column.Header.Caption = field["TITLE"].ToString();
				column.Hidden = fields.Columns.Contains("VISIBLE") && field["VISIBLE"].ToString().Trim() == "0";
				int width;
				if (fields.Columns.Contains("WIDTH") && int.TryParse(field["WIDTH"].ToString(), out width) && width > 0)
				{
					column.Width = width;
				}
			}
		}

		private DataRow FindRow(string link)
		{
			return FindRow(m_boundList ?? m_serverDocList, link);
		}

		private DataRow FindRow(DataTable table, string link)
		{
			if (table == null || string.IsNullOrEmpty(m_schema.CloseCode) || !table.Columns.Contains(m_schema.CloseCode))
			{
				return null;
			}
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState != DataRowState.Deleted && row[m_schema.CloseCode].ToString() == link)
				{
					return row;
				}
			}
			return null;
		}

		private void SaveListCache()
		{
			try
			{
				WelraLor.ObjectSerializer.Serialize(m_managerParams.fileName, m_serverDocList);
			}
			catch (Exception e)
			{
				ClientLogger.Error(string.Format("Ошибка записи списка документов в кэш [{0}]", m_managerParams.fileName), e);
			}
		}

		#region Члены IManagableObject

		public object GetFromFileCache()
		{
			m_serverDocList = ObjectManager.ReadCache(m_managerParams, typeof(DataTable)) as DataTable;
			return m_serverDocList;
		}

		public object GetFromWebService(KSSmartService service)
		{
			ClientLogger.Debug(string.Format("Получение списка документов {0} [{1}] через сервис.", m_schema.ObjectProperties.Code, m_navigatorLink));
			ServerResult result = m_schema.IsPrimaryDocumentSchema
				? service.GetPrimaryDocumentsList(m_managerParams.connectionString, service.Url, m_navigatorLink)
				: service.GetDocumentsList(m_managerParams.connectionString, m_navigatorLink);
			if (!ObjectManager.CheckServiceResult(m_managerParams, result, "получении списка документов"))
			{
				return null;
			}
			m_serverDocList = Utils.UnPackData<DataTable>((result as ServerQueryResult).Data as byte[]);
			if (m_serverDocList == null)
			{
				m_managerParams.Result = ServiceWrapper.GetResultObject(null, false, "Список документов не получен.", "Сервис вернул пустой список документов");
			}
			return m_serverDocList;
		}

		#endregion
	}
}
