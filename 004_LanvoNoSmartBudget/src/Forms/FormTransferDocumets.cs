/*
 * Uploads a set of cached documents to the server one at a time and shows each one's control and
 * save protocols. The constructor stores the schema and links, and Load builds the grid. Load also
 * queues every cached document into a sorted list and starts the background worker on the first
 * one. Each completion records the result in the grid row's Tag, adds a link pair to ReplaceLinks,
 * and starts the worker on the next document. Activating a row writes that row's protocols to HTML
 * files and loads them into the two browser tabs, from which the toolbar can print, save or export
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Interfaces;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;

using LanvoNo.SmartBudget.Forms.Properties;
using Resources = LanvoNo.SmartBudget.Forms.Properties.Resources;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Summary description for FormTransferDocumets.
	/// </summary>
	public partial class FormTransferDocumets : BoundsStorableForm
	{
		#region fields

		/// <summary>
		/// Column keys shared by the data source, the grid layout and the row lookups; renaming one
		/// must keep all of them in step.
		/// </summary>
		private const string LINK = @"LINK";
		private const string MESSAGE = @"MESSAGE";
		private const string STATUS = @"STATUS";
		private const string NUMBER = @"NUMBER";

		/// <summary>
		/// Status texts written into the STATUS column as a document moves from queued to saving to
		/// saved or failed.
		/// </summary>
		private const string ERROR_STATUS = @"Не сохранен";
		private const string WAIT_STATUS = @"Ожидание";
		private const string SAVE_STATUS = @"Сохранение";
		private const string SAVED_STATUS = @"Сохранен";
		
		// коллекция линков на документы
		private readonly string[] m_links;
		// отображаемый список доументов
		private readonly DocumentList m_docList;
		// схема документа
		private readonly DocumentSchema m_documentSchema;
		// порядковый номер сохраняемая документ
		private int m_currentDocument;
		// закрыть после сохранения текущего документа
		private bool m_closeAfterCurrent;
		// были сохранены документы, требует рефреша документов
		private bool m_hasSavedDocuments;

		// список документов для сохранения
		private readonly SortedList m_documents = new SortedList();

		// список замен линков
		private readonly List<string[]> m_replaceLinks = new List<string[]>();
		
		// статус бар менеджер
		private readonly StatusBarManager m_statusmanager;

		#endregion fields
		
		#region public properties

		/// <summary>
		/// Документы, выгружаемые на сервер.
		/// </summary>
		public SortedList Documents
		{
			// Keyed by document link and sorted by key, so documents are saved in key order rather
			// than in the order of the links passed in.
			get { return m_documents; }
		}

		/// <summary>
		/// Текущий сохраняемый документ.
		/// </summary>
		private Document CurrentDocument
		{
			// Maps the running index to the key at that sorted position; the index must stay below
			// Documents.Count, which RunWorkerCompleted checks before starting another save.
			get { return m_documents[m_documents.GetKey(m_currentDocument)] as Document; }
		}

		/// <summary>
		/// Признак, того что были сохранены документы
		/// </summary>
		public bool HasSavedDocuments
		{
			// Set only when the server returned a non-empty link for at least one document.
			get { return m_hasSavedDocuments; }
		}

		/// <summary>
		/// Список замен линков. Каждый элемент коллекции это массив из двух элементов: 
		/// [0] - линк базовый
		/// [1] - линк на сохраненный документ
		/// </summary>
		public List<string[]> ReplaceLinks
		{
			get
			{
				// Gets one pair per finished document, including failed ones, whose second element
				// is then the null or empty link from the server.
				return m_replaceLinks;
			}
		}
		#endregion public properties

		public FormTransferDocumets(DocumentList docList, DocumentSchema documentSchema, string[] documentLinks)
		{
			// When either the schema or the links are null, both fields stay null and the Load
			// handler closes the form at once.
			if (documentSchema != null && documentLinks != null)
			{
				m_documentSchema = documentSchema;
				m_links = documentLinks;
			}

			m_docList = docList;

			InitializeComponent();

			// IsBusy is handed to the status bar manager as a callback, so it must stay callable
			// even after the status bar is disposed.
			m_statusmanager = new StatusBarManager(statusBar, IsBusy);

			base.LoadBounds();
		}

		private void FormTransferDocumets_Load(object sender, EventArgs e)
		{
			// Guards against the null schema or links left by the constructor.
			if (m_documentSchema == null || m_links == null)
			{
				Close();
				return;
			}

			#region ultraDataSource
			m_hasSavedDocuments = false;
			// Replaces the designer's data source with a fresh one whose four columns are added in
			// LINK, NUMBER, MESSAGE, STATUS order.
			ultraDataSource = new UltraDataSource();
			ultraDataSource.Band.Columns.Add(LINK);
			ultraDataSource.Band.Columns.Add(NUMBER);
			ultraDataSource.Band.Columns.Add(MESSAGE);
			ultraDataSource.Band.Columns.Add(STATUS);
			ultraGrid.DataSource = ultraDataSource;
			// The link column stays hidden because it serves only as the key for matching grid
			// rows to documents.
			ultraGrid.DisplayLayout.Bands[0].Columns[LINK].Hidden = true;
			ultraGrid.DisplayLayout.Bands[0].Columns[NUMBER].Header.Caption = @"№ Документа";
			ultraGrid.DisplayLayout.Bands[0].Columns[MESSAGE].Header.Caption = @"Сообщение";
			ultraGrid.DisplayLayout.Bands[0].Columns[STATUS].Header.Caption = @"Статус";
			// Number and status columns are narrowed to a sixth and a quarter of their default
			// width, leaving the rest to the message column.
			ultraGrid.DisplayLayout.Bands[0].Columns[NUMBER].Width /= 6;
			ultraGrid.DisplayLayout.Bands[0].Columns[STATUS].Width /= 4;
			#endregion ultraDataSource

			// Only documents found in the cache are queued; a duplicate link would make
			// SortedList.Add throw.
			foreach (string link in m_links)
			{
				IDocument currentDocument = new Document(m_documentSchema, link, m_docList);
				if (currentDocument.IsCached)
				{
					currentDocument.LoadFromCache();
					AddDocumentToTransferList(link, currentDocument.Number, "", WAIT_STATUS);
					m_documents.Add(link, currentDocument);
				}
				else
				{
					// SetStatus changes only a row whose link already exists in the data source.
					SetStatus(link, ERROR_STATUS);
				}
			}
			// Starts the chain of saves with the first document; each later save is started from
			// RunWorkerCompleted, so at most one runs at a time.
			if (m_documents.Count > 0)
			{
				m_currentDocument = 0;
				SetStatus(CurrentDocument.Link, SAVE_STATUS);
				bwSaveDocument.RunWorkerAsync();
				m_statusmanager.StartProgress(Resources.ProgressTransferDocuments, false);
			}
			else
			{
				// With nothing to transfer the close button is enabled straight away.
				ubClose.Enabled = true;
			}
		}

		private bool IsBusy()
		{
			// Returns false once the status bar is gone, so the callback does not touch the worker
			// after the form's controls are disposed.
			if (statusBar == null || statusBar.IsDisposed)
				return false;

			return bwSaveDocument.IsBusy;
		}

		#region dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion dispose

		#region save document(single)

		private void FormTransferDocumets_FormClosing(object sender, FormClosingEventArgs e)
		{
			// While a save is running the close is cancelled and only flagged; RunWorkerCompleted
			// calls Close again after the current document finishes, and that call goes through
			// because the worker is no longer busy.
			if (bwSaveDocument.IsBusy)
			{
				//dialog result is cancel
				m_closeAfterCurrent = true;
				e.Cancel = true;
			}
			else
			{
				// The browsers are disposed only on an actual close, after any running save has
				// ended.
				if (controlWebBrowser != null && !controlWebBrowser.IsDisposed)
				{
					controlWebBrowser.Dispose();
				}

				if (saveWebBrowser != null && !saveWebBrowser.IsDisposed)
				{
					saveWebBrowser.Dispose();
				}

				base.SaveBounds();
			}
		}

		private void bwSaveDocument_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread and reads CurrentDocument, so m_currentDocument must not
			// change until the worker completes.
			e.Result = CurrentDocument.SaveToServer();
		}

		private void bwSaveDocument_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			global::KSCommon.Services.SaveDocumentResult saveDocumentResult = e.Result as global::KSCommon.Services.SaveDocumentResult;
			// A non-empty returned link counts as a successful save: only then is the document
			// removed from the cache and the refresh flag raised.
			if (saveDocumentResult.Link != null & saveDocumentResult.Link != string.Empty)
			{
				CurrentDocument.DeleteFromCache();
				m_hasSavedDocuments = true;
			}
			UpdateTransferList(CurrentDocument.Link, saveDocumentResult);
			m_replaceLinks.Add(new[] { CurrentDocument.Link, saveDocumentResult.Link }); 

			// A close requested during the save stops the chain here, so any remaining documents
			// stay in the cache unsaved.
			if (m_closeAfterCurrent)
			{
				Close();
				return;
			}

			// Advances to the next sorted document; after the last one the worker is simply not
			// restarted.
			m_currentDocument++;
			if (m_currentDocument < m_documents.Count)
			{
				SetStatus(CurrentDocument.Link, SAVE_STATUS);
				bwSaveDocument.RunWorkerAsync();
			}
		}
		#endregion save document(single)

		#region save logs(multi)

		private void AddDocumentToTransferList(string link, string number, string message, string status)
		{
			// Adds one grid row per queued document; its LINK value is what SetStatus and
			// GetUltraGridRowByLink later match on.
			UltraDataRow newDataRow = ultraDataSource.Rows.Add();
			newDataRow[LINK] = link;
			newDataRow[NUMBER] = number;
			newDataRow[MESSAGE] = message;
			newDataRow[STATUS] = status;

			ultraGrid.DataSource = ultraDataSource;
		}

		/// <summary>
		/// Обновление списка загружаемых документов
		/// </summary>
		/// <param name="link"> Линк обрабатываемого документа </param>
		/// <param name="result">Результат сохранения</param>
		private void UpdateTransferList(string link, global::KSCommon.Services.SaveDocumentResult result)
		{
			//Найти строку с документом
			UltraGridRow ultraGridRow = GetUltraGridRowByLink(link);
			// Without a matching row the result is only logged and never attached, so ShowProtocol
			// will show nothing for that document.
			if (ultraGridRow == null)
			{
				ClientLogger.Error("Не удалось найти строку для документа с таким линком");
				return;
			}

			// The save result is kept in the data row's Tag, from which ShowProtocol and SaveAs
			// read it later.
			UltraDataRow targetRow = ultraGridRow.ListObject as UltraDataRow;

			//Обновить привязанные данные
			if (targetRow != null)
				targetRow.Tag = result;

			//Обновить информацию в строке
			if (!string.IsNullOrEmpty(result.Link))
			{
				// A non-empty link marks success; on failure the server's error text, when
				// present, replaces the message.
				targetRow[MESSAGE] = @"Документ сохранен";
				targetRow[STATUS] = SAVED_STATUS;
			}
			else
			{
				targetRow[STATUS] = ERROR_STATUS;
				if (!string.IsNullOrEmpty(result.ErrorText))
				{
					targetRow[MESSAGE] = result.ErrorText;
				}
			}

			// Activating a different row raises AfterRowActivate, which shows the protocol; if the
			// row is already active no event fires, so the protocol is shown directly.
			if (ultraGrid.ActiveRow.Equals(ultraGridRow))
				ShowProtocol(ultraGridRow);
			else
				ultraGrid.ActiveRow = ultraGridRow;
		}

		/// <summary>
		/// Найти строку грида по Link
		/// </summary>
		/// <param name="link"></param>
		/// <returns></returns>
		private UltraGridRow GetUltraGridRowByLink(string link)
		{
			// Linear scan over the grid's top-level rows that returns the first row whose hidden
			// link matches.
			foreach (UltraGridRow ultraGridRow in ultraGrid.Rows)
			{
				UltraDataRow targetRow = ultraGridRow.ListObject as UltraDataRow;
				if (targetRow[LINK].ToString() == link)
				{
					return ultraGridRow;
				}
			}

			return null;
		}

		/// <summary>
		/// Works on the data source rather than the grid and stops at the first row with the
		/// matching link.
		/// </summary>
		private void SetStatus(string link, string status)
		{
			foreach (UltraDataRow row in ultraDataSource.Rows)
			{
				if (row[LINK].ToString() == link)
				{
					row[STATUS] = status;
					break;
				}
			}
		}

		/// <summary>
		/// Сохраняет текст в файл в кодировке windows-1251
		/// </summary>
		/// <param name="path">Путь файла для сохранения</param>
		/// <param name="saveData">Сохраняемый текст</param>
		private static void SaveText(string path, string saveData)
		{
			// Overwrites any existing file; errors are logged and reported in a message box rather
			// than rethrown.
			StreamWriter streamWriter = null;
			try
			{
				streamWriter = new StreamWriter(path, false, Encoding.GetEncoding("windows-1251"));
				streamWriter.Write(saveData);
				streamWriter.Close();
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Не удалось сохранить html протокол контроля", ex);
				MessageBox.Show(string.Format("Не удалось сохранить протокол контроля{0}{1}", Environment.NewLine, ex.Message),
					"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (streamWriter != null)
					streamWriter.Dispose();
			}
		}

		/// <summary>
		/// Сохраняет результаты сохранения документа в Html фаил
		/// </summary>
		/// <param name="controlFileName">Путь файла для контроля</param>
		/// <param name="saveFileName">Путь файла для сохранения</param>
		/// <param name="saveDocumentResult">Результаты сохранения</param>
		private static void SaveHtml(string controlFileName, string saveFileName, global::KSCommon.Services.SaveDocumentResult saveDocumentResult)
		{
			if (saveDocumentResult == null)
				throw new ArgumentNullException("saveDocumentResult", "Объект с результатами сохранения документа не инициализирован");

			// An empty path skips that protocol, which lets SaveAs write just one of the two
			// files.
			if (Misc.IsStringEmpty(controlFileName) == false)
			{
				if (saveDocumentResult.ControlDocumentResult != null && saveDocumentResult.ControlDocumentResult.Html != null)
				{
					ClientLogger.Debug("Сохраняем протокол контроля");
					SaveText(controlFileName, saveDocumentResult.ControlDocumentResult.Html);
				}
				else
				{
					ClientLogger.Error("ControlDocumentResult == null || ControlDocumentResult.Html == null. ");
					MessageBox.Show("Протокол контроля не доступен. Сохранение не возможно.",
						"Информация",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
				}
			}
			if (Misc.IsStringEmpty(saveFileName) == false)
			{
				if (saveDocumentResult.ControlDocumentResult != null && saveDocumentResult.ControlDocumentResult.Html != null)
				{

					ClientLogger.Debug("Сохраняем протокол сохранения на сервер");
					SaveText(saveFileName, saveDocumentResult.Html);
				}
				else
				{
					ClientLogger.Error("ControlDocumentResult == null || ControlDocumentResult.Html == null. ");
					MessageBox.Show("Протокол сохранения не доступен. Сохранение не возможно.", 
						"Информация", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Сохраняет протокол сохранения в xml файл
		/// </summary>
		/// <param name="fileName">Полный путь до файла для сохранения</param>
		/// <param name="saveDocumentResult">Результаты сохранения</param>
		private static void SaveXml(string fileName, global::KSCommon.Services.SaveDocumentResult saveDocumentResult)
		{
			if (saveDocumentResult == null)
				throw new ArgumentNullException("saveDocumentResult", "Объект с результатами сохранения документа не инициализирован");

			if (fileName == null || fileName == string.Empty)
				throw new ArgumentNullException("fileName", "Не задано имя файла для сохранения");

			try
			{
				// Write errors are reported to the user, while a null result or file name throws
				// before this point.
				ObjectSerializer.Serialize(fileName, saveDocumentResult);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Не удалось выгрузить SaveDocumentResult в xml", ex);
				MessageBox.Show(string.Format("Не удалось сохранить протокол контроля{0}{1}", Environment.NewLine, ex.Message),
					"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion save logs(multi)

		#region saveWebBrowser

		private void ultraGrid_AfterRowActivate(object sender, EventArgs e)
		{
			// The main path by which a row's protocols reach the browser tabs, including after
			// UpdateTransferList activates a row.
			ShowProtocol(ultraGrid.ActiveRow);
		}

		private static string GetControlProtocolPath(string link)
		{
			// For a link "abc" this gives "<PROTOCOLS dir>\control_protocol#abc.html", so each
			// document keeps its own file.
			return string.Format(@"{0}\control_protocol#{1}.html", Mapper.DirPath("PROTOCOLS"), link);
		}

		private static string GetSaveProtocolPath(string link)
		{
			return string.Format(@"{0}\save_protocol#{1}.html", Mapper.DirPath("PROTOCOLS"), link);
		}

		private void ShowProtocol(UltraGridRow ultraGridRow)
		{
			// select current docs control log and save log
			UltraDataRow targetRow = ultraGridRow.ListObject as UltraDataRow;
			// Rows whose save has not yet completed have no Tag, so nothing is shown for them.
			if (targetRow == null || targetRow.Tag == null)
			{
				return;
			}

			global::KSCommon.Services.SaveDocumentResult saveDocumentResult = targetRow.Tag as global::KSCommon.Services.SaveDocumentResult;
			if (saveDocumentResult == null || saveDocumentResult.ControlDocumentResult == null)
			{
				ClientLogger.Debug("ControlDocumentResult == null, информация о контроле недоступна.");
				// A missing control result blanks the control browser.
				controlWebBrowser.Url = new Uri("about:blank");
				return;
			}

			if (saveDocumentResult.ControlDocumentResult.Html == null)
			{
				ClientLogger.Debug(string.Format("Ошибка при контроле: {0}", saveDocumentResult.ControlDocumentResult.ErrorMessage)); 
				controlWebBrowser.Url = null;
				return;
			}
			try
			{
				string link = targetRow[LINK].ToString();
				string filePath = GetControlProtocolPath(link);

				// Both protocol files are rewritten each time a row is shown, so the browsers
				// always load the latest result.
				SaveHtml(GetControlProtocolPath(link), GetSaveProtocolPath(link), saveDocumentResult);

				// Navigates when the browser is empty or shows another file; if it already shows
				// this file, a refresh reloads the newly written content.
				if (controlWebBrowser.Url == null || controlWebBrowser.Url.AbsoluteUri.Equals(@"about:blank", StringComparison.InvariantCultureIgnoreCase) ||
						!controlWebBrowser.Url.AbsoluteUri.Equals(filePath, StringComparison.InvariantCultureIgnoreCase))
				{
					controlWebBrowser.Url = new Uri(filePath);
				}
				else
				{
					controlWebBrowser.Refresh();
				}

				filePath = GetSaveProtocolPath(link);
				if (saveWebBrowser.Url == null || saveWebBrowser.Url.AbsoluteUri.Equals(@"about:blank", StringComparison.InvariantCultureIgnoreCase) ||
						!saveWebBrowser.Url.AbsoluteUri.Equals(filePath, StringComparison.InvariantCultureIgnoreCase))
				{
					saveWebBrowser.Url = new Uri(filePath);
				}
				else
				{
					saveWebBrowser.Refresh();
				}

				// The save tab stays hidden unless the server returned save-protocol HTML for this
				// row.
				tabControl.Tabs[1].Visible = (Misc.IsStringEmpty(saveDocumentResult.Html) == false);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка инициализации webBrowser полученным значением", ex);
				MessageBox.Show("Ошибка просмотра протокола", 
					"Ошибка", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				return;
			}
		}

		/// <summary>
		/// Сохранить открытый документ
		/// </summary>
		private void SaveAs()
		{
			if (ultraGrid.ActiveRow == null)
				return;

			UltraDataRow targetRow = ultraGrid.ActiveRow.ListObject as UltraDataRow;
			if (targetRow == null)
				return;

			global::KSCommon.Services.SaveDocumentResult saveDocumentResult = targetRow.Tag as global::KSCommon.Services.SaveDocumentResult;
			if (saveDocumentResult == null)
			{
				ClientLogger.Error("saveDocumentResult == null");
				return;
			}

			// Default file name is the schema's object code; filter index 1 is the HTML entry and
			// any other index means XML.
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = @"HTML протокол|*.html|xml|*.xml";
			saveFileDialog.FileName = m_documentSchema.ObjectProperties.Code;

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				int filterIndex = saveFileDialog.FilterIndex;
				if (filterIndex == 1)
				{
					// The active tab picks which protocol goes to the HTML file: tab 0 the control
					// protocol, otherwise the save protocol.
					if (tabControl.ActiveTab.Index == 0)
						SaveHtml(saveFileDialog.FileName, @"", saveDocumentResult);
					else
						SaveHtml(@"", saveFileDialog.FileName, saveDocumentResult);
				}
				else
				{
					SaveXml(saveFileDialog.FileName, saveDocumentResult);
				}
			}
		}

		private void OpenWithExcel(string fileName)
		{
			// Excel opens a copy under a name from GetUtcAppendedFileName, so the file opened is
			// not the one the browser displays; a failed copy aborts with a message.
			string destinationFileName = Utils.GetUtcAppendedFileName(fileName);
			try
			{
				File.Copy(fileName, destinationFileName);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Не удалось скопировать файл протокола перед открытием в Excel", ex);
				MessageBox.Show("Не удалость преобразовать протокол в Excel", "Внимание", MessageBoxButtons.OK,
					MessageBoxIcon.Question);
				return;
			}

			ExcelWrapper.OpenFile(destinationFileName);
		}

		public static void OpenWithWord(string fileName)
		{
			// Like the Excel export, it works on a copy of the protocol file.
			var destinationFileName = Utils.GetUtcAppendedFileName(fileName);
			try
			{
				File.Copy(fileName, destinationFileName);

				// Starts a visible Word instance through COM interop and opens the copy;
				// Type.Missing fills the optional Open parameters.
				var app = new Microsoft.Office.Interop.Word.ApplicationClass();
				app.Visible = true;
				object pathAsObject = destinationFileName;
				object missing = Type.Missing;
				app.Documents.Open(ref pathAsObject, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
					ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка при попытке открыть протокол контроля в Word", ex);
				MessageBox.Show("Не удалось преобразовать файл протокола", 
					"Внимание", 
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				return;
			}
		}

		#endregion saveWebBrowser

		#region events

		private void ubClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void ultraToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			// Keys match the ButtonTool keys set up in InitializeComponent.
			switch (e.Tool.Key)
			{
				case @"btPrint":
					// Prints whichever protocol tab is active.
					if (tabControl.ActiveTab.Index == 0)
						controlWebBrowser.ShowPrintDialog();
					if (tabControl.ActiveTab.Index == 1)
						saveWebBrowser.ShowPrintDialog();
					break;
				case @"btSave":
					SaveAs();
					break;
				case @"btExcel":
					// Exports the browser of the active tab, using the local file path behind its
					// URL.
					if ((controlWebBrowser.Url != null) && (tabControl.ActiveTab.Index == 0))
						OpenWithExcel(controlWebBrowser.Url.LocalPath);

					if ((saveWebBrowser.Url != null) && (tabControl.ActiveTab.Index == 1))
						OpenWithExcel(saveWebBrowser.Url.LocalPath);
					break;
				case @"btWord":
					// Both Word branches run only when the control browser has a URL, even for the
					// save tab.
					if (controlWebBrowser.Url != null)
					{
						if ((controlWebBrowser.Url != null) && (tabControl.ActiveTab.Index == 0))
							OpenWithWord(controlWebBrowser.Url.LocalPath);

						if ((saveWebBrowser.Url != null) && (tabControl.ActiveTab.Index == 1))
							OpenWithWord(saveWebBrowser.Url.LocalPath);
					}
					break;
				case @"btExit":
					this.Close();
					break;
			}
		}
		#endregion events

	}
}
