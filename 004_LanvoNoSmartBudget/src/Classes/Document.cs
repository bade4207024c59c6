using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Документ схемы: данные DOC_EDIT с сервера (GetDocumentValues), из локального кэша
	/// (черновик с отрицательным линком) или, для нового документа (линк пустой или "0"), копия
	/// ValuesSchema схемы. Рисуется на форме по полям редактирования схемы, сохраняется в кэш
	/// (SaveToLocal) и на сервер (SaveToServer: скрипт временных таблиц #алиас для SaveDocument).
	/// </summary>
	public class Document : IDocument
	{
		private const string ALIAS_TABLE = "alias";
		private const string LINK_COLUMN = "link";
		private const string LINK_UP_COLUMN = "link_up";
		private const string NUMBER_COLUMN = "num_doc";

		private readonly DocumentSchema m_schema;
		private readonly DocumentList m_documentList;
		private string m_link;
		private DocumentData m_data;
		private ControlsCollection m_controls;

		/// <summary>
		/// Копирование завершено (sender - документ-копия)
		/// </summary>
		public event AsyncCompletedHandler Copied;

		public Document(DocumentSchema schema, string link, DocumentList documentList)
		{
			m_schema = schema;
			m_link = link;
			m_documentList = documentList;
		}

		#region Свойства

		public DocumentSchema Schema
		{
			get { return m_schema; }
		}

		public DocumentList DocumentList
		{
			get { return m_documentList; }
		}

		/// <summary>
		/// Линк документа: серверный, отрицательный у черновика, пустой или "0" у нового
		/// </summary>
		public string Link
		{
			get { return m_link; }
		}

		/// <summary>
		/// Данные документа (null, пока документ не загружен)
		/// </summary>
		public DocumentData Data
		{
			get { return m_data; }
		}

		public ControlsCollection Controls
		{
			get
			{
				if (m_controls == null)
					m_controls = new ControlsCollection(m_schema.EditFields, this);
				return m_controls;
			}
		}

		public bool IsNewDocument
		{
			get { return WelraLor.Misc.IsStringEmpty(m_link) || m_link.Trim() == "0"; }
		}

		/// <summary>
		/// Документ - черновик, сохраненный в локальном кэше
		/// </summary>
		public bool IsCached
		{
			get { return IsLocalLink && File.Exists(LocalPath); }
		}

		/// <summary>
		/// Номер документа (колонка num_doc заголовка), без него - линк
		/// </summary>
		public string Number
		{
			get
			{
				DataRow header = Header;
				if (header != null && header.Table.Columns.Contains(NUMBER_COLUMN) && !WelraLor.Misc.IsStringEmpty(header[NUMBER_COLUMN]))
					return header[NUMBER_COLUMN].ToString().Trim();
				return m_link;
			}
		}

		private bool IsLocalLink
		{
			get { return !WelraLor.Misc.IsStringEmpty(m_link) && m_link.Trim().StartsWith("-"); }
		}

		private string Code
		{
			get { return m_schema.ObjectProperties.Code; }
		}

		private string LocalPath
		{
			get { return DocumentList.GetLocalDocumentPath(Code, m_link); }
		}

		private DataRow Header
		{
			get
			{
				DataTable header = m_data == null ? null : m_data.HeaderTable;
				if (header == null)
					return null;
				if (header.Rows.Count == 0)
					header.Rows.Add(header.NewRow());
				return header.Rows[0];
			}
		}

		#endregion

		#region Загрузка

		/// <summary>
		/// Загрузка данных: нового документа - из схемы, черновика - из кэша, остальных - с сервера.
		/// Неуспешный результат несет текст ошибки.
		/// </summary>
		public ServerResult Load()
		{
			if (m_data != null)
				return ServiceWrapper.GetResultObject(null, true);
			try
			{
				if (IsNewDocument)
				{
					SetData(m_schema.ValuesSchema == null ? new DataSet() : m_schema.ValuesSchema.Copy());
					return ServiceWrapper.GetResultObject(null, true);
				}
				if (IsLocalLink)
				{
					LoadFromCache();
					return ServiceWrapper.GetResultObject(null, true);
				}
				return LoadFromServer();
			}
			catch (Exception e)
			{
				ClientLogger.Error(String.Format("Ошибка загрузки документа {0} [{1}]", Code, m_link), e);
				return ServiceWrapper.GetResultObject(null, e);
			}
		}

		private ServerResult LoadFromServer()
		{
			ClientLogger.Debug(String.Format("Получение документа {0} [{1}] через сервис.", Code, m_link));
			string connectionString = SmartClientSettings.ConnectionString;
			ServerGetResult serviceResult = ServiceWrapper.GetService(connectionString);
			if (!serviceResult.Success)
				return serviceResult;
			ServerQueryResult result = serviceResult.Service.GetDocumentValues(connectionString, Code, m_link);
			if (!result.Success)
			{
				ClientLogger.Error("Ошибка на сервисе при получении документа. " + result.LogMessage);
				return result;
			}
			DataSet values = Utils.UnPackData<DataSet>(result.Data as byte[]);
			if (values == null)
				return ServiceWrapper.GetResultObject(null, false, "Документ не получен.", "Сервис вернул пустые данные документа");
			SetData(values);
			return result;
		}

		/// <summary>
		/// Загрузка черновика из локального кэша
		/// </summary>
		public void LoadFromCache()
		{
			ClientLogger.Debug(String.Format("Загрузка локального документа [{0}]", LocalPath));
			DataSet values = WelraLor.ObjectSerializer.Deserialize(LocalPath, typeof(DataSet)) as DataSet;
			if (values == null)
				throw new InvalidDataException(String.Format("Не удалось прочитать локальный документ [{0}]", LocalPath));
			SetData(values);
		}

		private void SetData(DataSet values)
		{
			m_data = new DocumentData(values);
			m_controls = null;
		}

		/// <summary>
		/// Загруженные данные становятся данными нового документа: ссылки строк очищаются
		/// </summary>
		private void MakeNew()
		{
			m_link = "0";
			foreach (DataTable table in m_data.Values.Tables)
			{
				if (table.TableName == ALIAS_TABLE)
					continue;
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					if (table.Columns.Contains(LINK_COLUMN))
						row[LINK_COLUMN] = DBNull.Value;
					if (table.Columns.Contains(LINK_UP_COLUMN))
						row[LINK_UP_COLUMN] = DBNull.Value;
				}
			}
		}

		#endregion

		#region Отображение

		/// <summary>
		/// Рисует элементы документа на host: поля с подписями столбиком, под ними табличные части
		/// во всю ширину. Host, не заполняющий родителя, получает размер содержимого.
		/// </summary>
		public void Draw(Control host, UltraToolTipManager toolTipManager, bool readOnly)
		{
			ServerResult result = Load();
			if (!result.Success)
				throw new InvalidOperationException(WelraLor.Misc.IsStringEmpty(result.UserMessage) ? result.LogMessage : result.UserMessage);

			const int margin = 8;
			const int labelWidth = 200;
			const int editorWidth = 320;
			const int gridHeight = 220;
			host.SuspendLayout();
			int top = margin;
			foreach (Control docked in host.Controls)
				if (docked.Dock == DockStyle.Top)
					top = Math.Max(top, docked.Bottom + margin);
			foreach (ControlTemplate control in Controls)
			{
				if (control is WGrid || control is WGridColumn || !control.Visible)
					continue;
				Control editor = control.CreateControl(readOnly);
				if (editor == null)
					continue;
				Label label = new Label();
				label.Text = control.Title;
				label.AutoSize = false;
				label.SetBounds(margin, top + 3, labelWidth, 20);
				host.Controls.Add(label);
				editor.SetBounds(margin + labelWidth, top, editor is DateTimePicker ? editor.Width : editorWidth, editor.Height);
				host.Controls.Add(editor);
				top += Math.Max(editor.Height, 20) + 6;
			}
			int width = margin * 2 + labelWidth + editorWidth;
			foreach (WGrid grid in Controls.DocumentGridsList)
			{
				if (!grid.Visible)
					continue;
				Control editor = grid.CreateControl(readOnly);
				if (!WelraLor.Misc.IsStringEmpty(grid.Title))
				{
					Label label = new Label();
					label.Text = grid.Title;
					label.SetBounds(margin, top, width - margin * 2, 20);
					host.Controls.Add(label);
					top += 22;
				}
				editor.SetBounds(margin, top, Math.Max(host.ClientSize.Width, width) - margin * 2, gridHeight);
				editor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				host.Controls.Add(editor);
				top += gridHeight + margin;
			}
			if (!(host is Form) && host.Dock == DockStyle.None)
				host.Size = new Size(width, top);
			host.ResumeLayout();
		}

		#endregion

		#region Изменение данных

		/// <summary>
		/// Запись значения в колонку заголовка документа
		/// </summary>
		public void SetValueToHdrTable(string field, string value)
		{
			SetHeaderValue(field, value);
		}

		public void SetValueToHdrTable(string field, DateTime value)
		{
			SetHeaderValue(field, value);
		}

		private void SetHeaderValue(string field, object value)
		{
			Load();
			DataRow header = Header;
			if (header == null || !header.Table.Columns.Contains(field))
			{
				ClientLogger.Error(String.Format("В заголовке документа {0} нет поля {1}", Code, field));
				return;
			}
			header[field] = ControlTemplate.ToColumnValue(header.Table.Columns[field], value);
		}

		/// <summary>
		/// Добавление строки в табличную часть из справочника. args: 0 - код грида, 1 - код
		/// справочника, 2 - колонки грида через запятую, 3 - поля справочника через запятую,
		/// 4 - отбор "поле={код_элемента}" или пусто, 5 - колонка грида для ссылки выбранной
		/// строки или пусто.
		/// </summary>
		public void AddDocAlias(string[] args)
		{
			FillAliasRow(args, true);
		}

		/// <summary>
		/// Заполнение текущей строки табличной части из справочника (аргументы как у AddDocAlias)
		/// </summary>
		public void EditDocAlias(string[] args)
		{
			FillAliasRow(args, false);
		}

		private void FillAliasRow(string[] args, bool addRow)
		{
			WGrid grid = Controls[args[0]] as WGrid;
			if (grid == null || grid.DataSource == null)
			{
				ClientLogger.Error(String.Format("Не найден грид {0} документа {1}", args[0], Code));
				return;
			}
			DataRow activeRow = GetActiveRow(grid);
			if (!addRow && activeRow == null)
			{
				MessageBox.Show("Выберите строку таблицы.", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			string[] columns = args[2].Split(',');
			Dictionary dictionary = new Dictionary(args[1]);
			dictionary.FieldList = TrimAll(args[3].Split(','));
			if (!WelraLor.Misc.IsStringEmpty(args[4]))
				dictionary.CustomFilter = EvalFilter(args[4]);
			if (!dictionary.GetDictionaryWithProgress())
			{
				ClientLogger.Error(String.Format("Не удалось получить справочник {0}", args[1]));
				return;
			}
			dictionary.MarkerEnabled = false;
			if (!dictionary.Show() || dictionary.Values == null)
				return;
			DataRow row = addRow ? grid.DataSource.NewRow() : activeRow;
			for (int i = 0; i < columns.Length && i < dictionary.Values.Length; i++)
			{
				string column = columns[i].Trim();
				if (grid.DataSource.Columns.Contains(column))
					row[column] = ControlTemplate.ToColumnValue(grid.DataSource.Columns[column], dictionary.Values[i]);
			}
			string linkColumn = args[5].Trim();
			if (linkColumn.Length > 0 && grid.DataSource.Columns.Contains(linkColumn)
				&& dictionary.SelectedLinks != null && dictionary.SelectedLinks.Length > 0)
				row[linkColumn] = ControlTemplate.ToColumnValue(grid.DataSource.Columns[linkColumn], dictionary.SelectedLinks[0]);
			if (addRow)
				grid.DataSource.Rows.Add(row);
		}

		/// <summary>
		/// Строка данных текущей строки грида (null, если ее нет)
		/// </summary>
		private static DataRow GetActiveRow(WGrid grid)
		{
			Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid = grid.ThisControl as Infragistics.Win.UltraWinGrid.UltraGrid;
			if (ultraGrid == null || ultraGrid.ActiveRow == null)
				return null;
			DataRowView view = ultraGrid.ActiveRow.ListObject as DataRowView;
			return view == null ? null : view.Row;
		}

		private static string[] TrimAll(string[] values)
		{
			for (int i = 0; i < values.Length; i++)
				values[i] = values[i].Trim();
			return values;
		}

		/// <summary>
		/// "поле={код_элемента}" - отбор по значению элемента документа, без значения - IS NULL
		/// </summary>
		private string EvalFilter(string filter)
		{
			string[] parts = filter.Split('=');
			if (parts.Length != 2)
				return filter;
			string code = parts[1].Trim().Trim('{', '}');
			ControlTemplate control = Controls[code];
			if (control == null)
				return filter;
			if (WelraLor.Misc.IsStringEmpty(control.Value))
				return String.Format("{0} IS NULL", parts[0].Trim());
			return String.Format("{0}='{1}'", parts[0].Trim(), control.Value.ToString().Replace("'", "''"));
		}

		/// <summary>
		/// Дополнительные атрибуты корреспондента (BOSS, BUH_FIO, ISP_FIO, ISP_DOL, ISP_PHONE) в
		/// одноименные колонки первой строки таблицы alias. corrControlCode - элемент, значение
		/// которого - линк корреспондента.
		/// </summary>
		public void SetAddAttr(string corrControlCode, string alias)
		{
			ControlTemplate control = Controls[corrControlCode];
			if (control == null || WelraLor.Misc.IsStringEmpty(control.Value))
			{
				ClientLogger.Debug(String.Format("Не задан корреспондент [{0}] для доп. атрибутов", corrControlCode));
				return;
			}
			if (m_data == null || !m_data.Values.Tables.Contains(alias))
			{
				ClientLogger.Error(String.Format("В документе {0} нет таблицы {1}", Code, alias));
				return;
			}
			string connectionString = SmartClientSettings.ConnectionString;
			ServerGetResult serviceResult = ServiceWrapper.GetService(connectionString);
			if (Utils.ShowErrMsg(serviceResult, "Ошибка получения доп. атрибутов. "))
				return;
			ServerQueryResult result = serviceResult.Service.SetAddAttr(connectionString, control.Value.ToString());
			if (Utils.ShowErrMsg(result, "Ошибка получения доп. атрибутов. "))
				return;
			DataTable attributes = Utils.UnPackData<DataTable>(result.Data as byte[]);
			if (attributes == null || attributes.Rows.Count == 0)
				return;
			foreach (DataColumn column in attributes.Columns)
				m_data.SetValueAsObject(column.ColumnName, alias, Convert.ToString(attributes.Rows[0][column]));
		}

		#endregion

		#region Локальный кэш

		/// <summary>
		/// Сохранение в локальный кэш. Документ, еще не бывший черновиком, получает новый
		/// отрицательный линк (серверный линк остается в колонке link заголовка).
		/// </summary>
		public void SaveToLocal(bool showMessage)
		{
			ServerResult result = Load();
			if (!result.Success)
				throw new InvalidOperationException(result.UserMessage);
			if (!IsLocalLink)
				m_link = DocumentList.GetNewLocalLink(Code);
			WelraLor.ObjectSerializer.Serialize(LocalPath, m_data.Values);
			m_data.Values.AcceptChanges();
			ClientLogger.Debug(String.Format("Документ сохранен локально [{0}]", LocalPath));
			if (showMessage)
				MessageBox.Show("Документ сохранен в локальный кэш.", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Показать черновик в списке документов
		/// </summary>
		public void AddDocumentToList()
		{
			if (m_documentList != null)
				m_documentList.RefreshLocalDocuments();
		}

		public void DeleteFromCache()
		{
			if (IsLocalLink && File.Exists(LocalPath))
			{
				File.Delete(LocalPath);
				ClientLogger.Debug(String.Format("Удален локальный документ [{0}]", LocalPath));
			}
		}

		#endregion

		#region Сохранение на сервере

		/// <summary>
		/// Сохранение на сервере: скрипт создания временных таблиц #алиас (схема) и их заполнения
		/// данными документа; сервер проверяет документ (DOC_CONTROL) и сохраняет (SAVE_DOC).
		/// </summary>
		public SaveDocumentResult SaveToServer()
		{
			SaveDocumentResult saveResult = new SaveDocumentResult();
			try
			{
				ServerResult result = Load();
				if (!result.Success)
				{
					saveResult.ErrorText = result.UserMessage;
					return saveResult;
				}
				string connectionString = SmartClientSettings.ConnectionString;
				ServerGetResult serviceResult = ServiceWrapper.GetService(connectionString);
				if (!serviceResult.Success)
				{
					saveResult.ErrorText = serviceResult.UserMessage;
					return saveResult;
				}
				ClientLogger.Debug(String.Format("Сохранение документа {0} [{1}] на сервере", Code, m_link));
				if (m_schema.IsPrimaryDocumentSchema)
				{
					ServerQueryResult fileResult = AddPrimaryFile(serviceResult.Service, connectionString);
					if (!fileResult.Success)
					{
						saveResult.ErrorText = fileResult.UserMessage;
						return saveResult;
					}
				}
				return serviceResult.Service.SaveDocument(connectionString, Code, GetCreationScript(), true);
			}
			catch (Exception e)
			{
				ClientLogger.Error(String.Format("Ошибка сохранения документа {0} [{1}]", Code, m_link), e);
				saveResult.ErrorText = String.Format("Ошибка сохранения документа [{0}]", e.Message);
				return saveResult;
			}
		}

		/// <summary>
		/// Файл первичного документа (filename заголовка) - на сервер (AddPrimaryDocument, сжатый при CompressPrimary);
		/// в заголовок - имя сохраненного файла (path) и линк документа списка (link_doc)
		/// </summary>
		private ServerQueryResult AddPrimaryFile(KSSmartService service, string connectionString)
		{
			string fileName = Header["filename"].ToString();
			byte[] bytes = File.ReadAllBytes(fileName);
			bool compress = SmartClientSettings.CompressPrimary;
			ServerQueryResult result = service.AddPrimaryDocument(connectionString,
				compress ? WelraLor.Zipper.Compress(bytes) : bytes, Path.GetFileName(fileName), compress);
			if (result.Success)
			{
				SetHeaderValue("path", result.Data as string);
				if (m_documentList != null)
					SetHeaderValue("link_doc", m_documentList.NavigatorLink);
			}
			return result;
		}

		/// <summary>
		/// create table #алиас (по схеме) + insert #алиас по строкам каждой таблицы данных
		/// </summary>
		private string GetCreationScript()
		{
			StringBuilder script = new StringBuilder(m_schema.TableSchemas.SqlScriptCreate);
			script.AppendLine();
			foreach (DataTable table in m_data.Values.Tables)
			{
				if (table.TableName == ALIAS_TABLE || table.Columns.Count == 0 || !IsAliasTable(table.TableName))
					continue;
				StringBuilder columns = new StringBuilder();
				foreach (DataColumn column in table.Columns)
					columns.AppendFormat("{0}[{1}]", columns.Length > 0 ? ", " : "", column.ColumnName);
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					StringBuilder values = new StringBuilder();
					foreach (DataColumn column in table.Columns)
						values.AppendFormat("{0}{1}", values.Length > 0 ? ", " : "", ToSqlLiteral(row[column]));
					script.AppendFormat("insert #{0} ({1}) values ({2})", table.TableName, columns, values);
					script.AppendLine();
				}
			}
			return script.ToString();
		}

		/// <summary>
		/// Таблица названа в списке алиасов (для нее схема создает #таблицу)
		/// </summary>
		private bool IsAliasTable(string tableName)
		{
			if (!m_data.Values.Tables.Contains(ALIAS_TABLE))
				return true;
			foreach (DataRow row in m_data.Values.Tables[ALIAS_TABLE].Rows)
				if (WelraLor.Misc.IsStringsEqual(row["calias"], tableName))
					return true;
			return false;
		}

		/// <summary>
		/// Значение для скрипта SaveDocument (web-метод принимает только текст скрипта)
		/// </summary>
		private static string ToSqlLiteral(object value)
		{
			if (value == null || value == DBNull.Value)
				return "null";
			if (value is DateTime)
				return String.Format("'{0}'", ((DateTime)value).ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture));
			if (value is bool)
				return (bool)value ? "1" : "0";
			if (value is decimal || value is double || value is float || value is int || value is long || value is short || value is byte)
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			return String.Format("N'{0}'", value.ToString().Replace("'", "''"));
		}

		#endregion

		#region Копирование

		/// <summary>
		/// Копия документа как новый документ. Копирование идет в фоне; по окончании - событие
		/// Copied. Возвращает false, пока копирование не завершено.
		/// </summary>
		public bool CopyAsync()
		{
			StartCopy(false);
			return false;
		}

		/// <summary>
		/// Копия документа в черновики (локальный кэш); по окончании - событие Copied
		/// </summary>
		public void CopyToDraftAsync()
		{
			StartCopy(true);
		}

		private void StartCopy(bool toDraft)
		{
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += delegate(object sender, DoWorkEventArgs e)
			{
				ServerResult result = Load();
				if (!result.Success)
				{
					ClientLogger.Error(String.Format("Ошибка копирования документа {0} [{1}]: {2}", Code, m_link, result.LogMessage));
					e.Result = OperationResult.Failed;
					return;
				}
				MakeNew();
				if (toDraft)
					SaveToLocal(false);
				e.Result = OperationResult.Completed;
			};
			worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
			{
				OperationResult operationResult = e.Error == null ? (OperationResult)e.Result : OperationResult.Failed;
				if (e.Error != null)
					ClientLogger.Error(String.Format("Ошибка копирования документа {0}", Code), e.Error);
				if (toDraft && operationResult == OperationResult.Completed)
					AddDocumentToList();
				if (Copied != null)
					Copied(this, operationResult);
			};
			worker.RunWorkerAsync();
		}

		#endregion
	}
}
