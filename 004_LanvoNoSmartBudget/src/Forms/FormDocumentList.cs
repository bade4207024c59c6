/*
 * Shows one kind of document as a list in a grid inside the main MDI window, and runs the actions
 * on that list. Loading happens in three chained async steps. The document schema is fetched
 * first, then the toolbar, then the list rows, and each step's completion handler starts the next
 * one. Toolbar buttons and double-clicks run plugins, which receive arguments built from this
 * form's state. The public methods delete, copy, export to Excel and open primary documents; their
 * slow server work finishes in completion callbacks, which check m_hasClosed before opening
 * windows or reloading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Infragistics.Excel;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using KSCommon.Services;
namespace LanvoNo.SmartBudget.Forms
{
	public class FormDocumentList : BaseMDIChildForm
	{
		/// <summary>
		/// Queue of links still to copy into drafts. CopyToDraftCompleted removes the head before
		/// each copy, so one copy runs at a time.
		/// </summary>
		private List<string> m_linksToCopy;

		private readonly string m_objectCode;

		private readonly string m_link;

		/// <summary>
		/// Tells the list load to skip the cache. LoadDocumentListFromServer sets it, and
		/// getDocumentList_Completed clears it after every load.
		/// </summary>
		private bool forceDocumentsListLoad;

		/// <summary>
		/// Set in FormClosed. Async callbacks that finish later read it so they don't reload or
		/// open windows for a closed form.
		/// </summary>
		private bool m_hasClosed;

		/// <summary>
		/// Drives the progress panel of statusBar. Each async start turns progress on and each
		/// completion handler turns it off.
		/// </summary>
		private readonly StatusBarManager m_statusManager;
		/// <summary>
		/// Null until the schema step finishes. Plugins, deletion, copying and export all work
		/// through it.
		/// </summary>
		private DocumentList m_documentList;

		private System.ComponentModel.IContainer components;

		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;

		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;

		private System.Windows.Forms.Panel DocumentListForm_Fill_Panel;

		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Left;

		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Right;

		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Top;

		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;

		private Infragistics.Win.UltraWinGrid.UltraGrid ugDocumentsList;

		public DocumentList DocList
		{
			get
			{
				return m_documentList;
			}
		}

		/// <summary>
		/// Only stores the codes. The network loading begins in FormDocumentList_Load, once the
		/// form is shown. LoadBounds restores the size saved under the same object code by
		/// FormClosing.
		/// </summary>
		public FormDocumentList(string objectCode, string link)
		{
			InitializeComponent();
			m_statusManager = new StatusBarManager(statusBar, null);
			GridUtilities.LocalizeUltraGridStrings();
			m_objectCode = objectCode;
			m_link = link;
			LoadBounds(m_objectCode);
		}

		/// <summary>
		/// Both checks run before the loading chain. An empty code or link shows an error and
		/// closes the form.
		/// </summary>
		private void FormDocumentList_Load(object sender, EventArgs e)
		{
			if (Misc.IsStringEmpty(m_objectCode))
			{
				MessageBox.Show("Код списка не определен.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ClientLogger.Debug("Код списка не определен, закрываю форму списка.");
				Close();
			}
			if (Misc.IsStringEmpty(m_link))
			{
				MessageBox.Show("Указатель списка не определен.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ClientLogger.Debug("LINK списка не определен, закрываю форму списка.");
				Close();
			}
			// Attaches to whichever open form is named "FormMain". The title shows the link until
			// the schema name replaces it.
			MdiParent = Application.OpenForms["FormMain"];
			Text = string.Format("Загрузка списка документов [{0}]", m_link);
			// First link of the chain: schema, then getDocumentSchema_Completed, then toolbar,
			// then list.
			GetDocumentSchemaAsync();
			UpdateDocumentsString();
		}

		private void GetDocumentSchemaAsync()
		{
			// If no manager can be prepared, the chain stops here silently and the form keeps its
			// loading title.
			DocumentSchema managableObject = DocumentSchema.PrepareSchema(m_objectCode);
			ObjectManager objectManager = ObjectManager.PrepareManager(managableObject);
			if (objectManager == null)
			{
				return;
			}
			// The setting decides whether the schema is downloaded again instead of taken from a
			// stored copy.
			objectManager.ManagedObject.ManagerParams.isDownloadForced = LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ForceDocumentSchema;
			objectManager.ObjectRecieved += getDocumentSchema_Completed;
			objectManager.GetManagedAsync();
			m_statusManager.ShowProgress = true;
			m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListGetSchema, true, true);
		}

		/// <summary>
		/// Closes the form if the schema failed or came back null. Otherwise it builds the
		/// DocumentList bound to ugDocumentsList, takes the schema name as the title and asks for
		/// the toolbar.
		/// </summary>
		private void getDocumentSchema_Completed(IManagableObject managable, object data)
		{
			m_statusManager.ShowProgress = false;
			DocumentSchema documentSchema = managable as DocumentSchema;
			if (Utils.ShowErrMsg(documentSchema, "Ошибка загрузки структуры документа. ") || managable == null)
			{
				Close();
				return;
			}
			// forceDocumentsListLoad is false on the first load, so the list may come from the
			// cache.
			m_documentList = DocumentList.PrepareDocumentList(documentSchema, m_link, ugDocumentsList, forceDocumentsListLoad);
			if (m_documentList == null)
			{
				MessageBox.Show("Ошибка инициализации списка документов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				Close();
				return;
			}
			Text = m_documentList.Schema.ObjectProperties.Name;
			GetToolbarAsync();
		}

		/// <summary>
		/// Needs m_documentList, so it runs only after the schema step has succeeded.
		/// </summary>
		private void GetToolbarAsync()
		{
			ToolBarManager tbManager = ToolBarManager.PrepareToolBarManager(m_objectCode, false, m_documentList.NavigatorLink);
			ObjectManager objectManager = ObjectManager.PrepareManager(tbManager);
			if (objectManager == null)
			{
				return;
			}
			m_statusManager.ShowProgress = true;
			objectManager.ObjectRecieved += getToolbar_Completed;
			objectManager.GetManagedAsync();
			m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListGetToolBar, true, true);
		}

		/// <summary>
		/// Buttons are built using the schema's access value. If the schema is missing, it logs
		/// that and builds with 0 instead. The toolbar then merges into the MDI parent's toolbars
		/// when merging is on.
		/// </summary>
		private void getToolbar_Completed(IManagableObject managable, object sender)
		{
			m_statusManager.ShowProgress = false;
			ToolBarManager manager = managable as ToolBarManager;
			if (Utils.ShowErrMsg(manager, "Ошибка загрузки панели инструментов. "))
			{
				Close();
			}
			else
			{
				if (m_documentList != null && m_documentList.Schema != null)
				{
					manager.BuildToolBar(utm, m_documentList.Schema.ObjectAccess);
				}
				else
				{
					ClientLogger.Error("При построении тулбара, не инициализирована схема документа, obj_access не доступен");
					manager.BuildToolBar(utm, 0);
				}
				if (utm.MdiMergeable && utm.MdiParentManager != null)
				{
					utm.RefreshMerge();
				}
				// The list is requested only after the toolbar exists, which keeps the three-step
				// order.
				GetDocumentListAsync();
			}
		}

		/// <summary>
		/// Shared by the first load, LoadDocumentListFromCache and LoadDocumentListFromServer. The
		/// current forceDocumentsListLoad value picks cache or server.
		/// </summary>
		private void GetDocumentListAsync()
		{
			ObjectManager objectManager = ObjectManager.PrepareManager(m_documentList);
			if (objectManager == null)
			{
				return;
			}
			// The flag is copied onto the list's own parameters just before the request goes out.
			m_documentList.ManagerParams.isDownloadForced = forceDocumentsListLoad;
			m_statusManager.ShowProgress = true;
			objectManager.ObjectRecieved += getDocumentList_Completed;
			objectManager.GetManagedAsync();
			m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListGetDocuments, true, true);
		}

		/// <summary>
		/// The flag is reset before anything else, so the next load goes through the cache unless
		/// something asks for the server again.
		/// </summary>
		private void getDocumentList_Completed(IManagableObject managable, object sender)
		{
			m_statusManager.ShowProgress = false;
			forceDocumentsListLoad = false;
			if (Utils.ShowErrMsg(m_documentList, "Ошибка получения списка документов. "))
			{
				Close();
				return;
			}
			try
			{
				m_documentList.BindGrid();
				// BindGrid may run after the grid was disposed when the form closed mid-load.
				// Nothing more is wired up in that case.
				if (ugDocumentsList.IsDisposed)
				{
					return;
				}
				// From here on, list changes keep the status bar count current.
				m_documentList.DocumentListChanged += UpdateDocumentsString;
				UpdateDocumentsString();
			}
			catch (Exception exception)
			{
				ClientLogger.Error("Ошибка при отображении списка документов.", exception);
			}
		}

		/// <summary>
		/// The plugin's first custom attribute must be a CallParametersAttribute. Any other
		/// attribute there shows an error. With no attributes at all, the index throws and the
		/// catch below reports it.
		/// </summary>
		private void ExecutePlugin(string pluginCallString)
		{
			string pluginName;
			Utils.ExtractPluginArguments(pluginCallString, out pluginName);
			LanvoNo.SmartBudget.Plugin.IPluginInterface pluginInterface = AssemblyHandler.GetPluginInterface(pluginName);
			ClientLogger.Debug(string.Format("Получение интерфейса плагина [{0}].", pluginName));
			if (pluginInterface == null)
			{
				ClientLogger.Error(string.Format("Интерфейс не найден [{0}].", pluginName));
				return;
			}
			try
			{
				object[] customAttributes = pluginInterface.GetType().GetCustomAttributes(false);
				LanvoNo.SmartBudget.Plugin.CallParametersAttribute callParametersAttribute = customAttributes[0] as LanvoNo.SmartBudget.Plugin.CallParametersAttribute;
				if (callParametersAttribute == null)
				{
					MessageBox.Show("Ошибка получения параметров модуля.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					ClientLogger.Error(string.Format("Ошибка получения параметров модуля (CallParametersAttribute == null) [{0}].", pluginName));
				}
				else
				{
					// methodParams is a comma-separated list of tokens, matched by position and
					// ignoring case and spaces. For example "Link, FORM" gives args[0] = active
					// row link and args[1] = this form. Unknown tokens pass null.
					string[] tokens = callParametersAttribute.methodParams.Split(',');
					object[] args = new object[tokens.Length];
					for (int i = 0; i < tokens.Length; i++)
					{
						switch (tokens[i].Trim().ToUpper())
						{
						case "NAVIGATOR":
							args[i] = m_link;
							break;
						case "CONN_PARAMS":
							args[i] = LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ConnectionString;
							break;
						case "LINKS":
							args[i] = GridUtilities.GetSelectedLinks(m_documentList, ugDocumentsList);
							break;
						case "LINK":
							args[i] = GridUtilities.GetActiveLink(m_documentList, ugDocumentsList);
							break;
						case "CODE":
							args[i] = m_documentList.Schema.ObjectProperties.Code;
							break;
						case "OP":
							args[i] = m_documentList.Schema.ObjectProperties;
							break;
						case "FORM":
							args[i] = this;
							break;
						case "DOC_SCHEMA":
							args[i] = m_documentList.Schema;
							break;
						case "GRID":
							args[i] = ugDocumentsList;
							break;
						case "DOC_LIST":
							args[i] = m_documentList;
							break;
						default:
							args[i] = null;
							break;
						}
					}
					ClientLogger.Debug(string.Format("Вызов плагина [{0}]", pluginName));
					pluginInterface.Execute(args);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ClientLogger.Error(string.Format("Ошибка вызова модуля [{0}].", pluginCallString), ex);
			}
		}

		/// <summary>
		/// Each toolbar tool's Tag holds a plugin call string. The sender and tool key are checked
		/// first, so a malformed button gives a message and does not throw.
		/// </summary>
		private void UtbmDocumentList_ToolClick(object sender, ToolClickEventArgs e)
		{
			UltraToolbarsManager ultraToolbarsManager = sender as UltraToolbarsManager;
			if (ultraToolbarsManager == null || e == null || e.Tool == null || e.Tool.Key == null || e.Tool.Key.Trim() == string.Empty)
			{
				MessageBox.Show("Ошибка вызова модуля.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ClientLogger.Error("Ошибка вызова модуля, в кнопке не прописан код.");
				return;
			}
			if (ultraToolbarsManager.Tools[e.Tool.Key] == null)
			{
				MessageBox.Show("Ошибка вызова модуля.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ClientLogger.Error(string.Format("Ошибка вызова модуля, не найдена кнопка. [{0}]", e.Tool.Key));
				return;
			}
			object tag = ultraToolbarsManager.Tools[e.Tool.Key].Tag;
			if (Misc.IsStringEmpty(tag))
			{
				ClientLogger.Debug("Не вызываем плагин, строка вызова плагина пуста.");
				MessageBox.Show("Ошибка вызова модуля.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			string pluginCallString = tag.ToString();
			// The generic settings command is redirected to the document-settings plugin for this
			// form.
			if (pluginCallString == "SmartBudget.Settings")
			{
				pluginCallString = "SmartBudget.ShowDocumentSettings";
			}
			ExecutePlugin(pluginCallString);
			// Refreshes the count after the plugin returns, because plugins can change the list.
			UpdateDocumentsString();
		}

		/// <summary>
		/// KeyPress delivers the control character 4 for Ctrl+D. It opens a debug window with the
		/// raw server table. KeyPreview is on, so the form sees the key even when the grid has
		/// focus.
		/// </summary>
		private void FormDocumentList_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\x0004')
			{
				DataSet dataSet = new DataSet();
				dataSet.Tables.Add(m_documentList.ServerDocList);
				FormDebug formDebug = new FormDebug(dataSet);
				formDebug.Show();
			}
		}

		/// <summary>
		/// Double-clicking any cell runs the edit plugin. The plugin finds its target itself,
		/// through the active or selected row.
		/// </summary>
		private void UgDocumentsList_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
		{
			ExecutePlugin("SmartBudget.EditDocument()");
		}

		private void FormDocumentList_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveBounds(m_objectCode);
		}

		/// <summary>
		/// Rows with children get an expander and start collapsed. Rows without children get no
		/// expander.
		/// </summary>
		private void ugDocumentsList_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			if (!e.Row.HasChild())
			{
				e.Row.ExpansionIndicator = ShowExpansionIndicator.Never;
			}
			else
			{
				e.Row.ExpansionIndicator = ShowExpansionIndicator.Always;
				e.Row.CollapseAll();
			}
			if (m_documentList.ImageColumnsDictionaries == null)
			{
				return;
			}
			// Each entry maps a column key to a table from cell value to image suffix. For
			// example, a cell holding "1" with "1" mapped to "ok" shows the image "cell_ok".
			// Columns missing from this band are skipped.
			foreach (KeyValuePair<string, Dictionary<string, string>> imageColumnsDictionary in m_documentList.ImageColumnsDictionaries)
			{
				if (e.Row.Band.Columns.IndexOf(imageColumnsDictionary.Key) >= 0)
				{
					try
					{
						UltraGridCell ultraGridCell = e.Row.Cells[imageColumnsDictionary.Key];
						if (imageColumnsDictionary.Value.ContainsKey(ultraGridCell.Value.ToString()))
						{
							ultraGridCell.Appearance.Image = LanvoNo.SmartBudget.KSCommon.AssemblyHandler.GetImage("cell_" + imageColumnsDictionary.Value[ultraGridCell.Value.ToString()]);
							ultraGridCell.Appearance.ImageHAlign = HAlign.Center;
							ultraGridCell.Appearance.ImageVAlign = VAlign.Middle;
						}
						// The value is cleared whether or not an image matched, so these columns
						// show only images, never raw codes. A failure on one cell is logged and
						// the rest continue.
						ultraGridCell.Value = DBNull.Value;
					}
					catch (Exception exception)
					{
						ClientLogger.Error("Ошибка при задании картинки", exception);
					}
				}
			}
		}

		/// <summary>
		/// Only the root band shows column headers. A click on any band selects the whole row
		/// instead of editing a cell.
		/// </summary>
		private void ugDocumentsList_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			foreach (UltraGridBand item in e.Layout.Bands)
			{
				item.ColHeadersVisible = (item.ParentBand == null);
				item.Override.CellClickAction = CellClickAction.RowSelect;
			}
		}

		/// <summary>
		/// Does nothing unless the list has a cached copy. It reruns the list step with the flag
		/// off.
		/// </summary>
		public void LoadDocumentListFromCache()
		{
			if (!m_documentList.IsCached)
			{
				return;
			}
			ClientLogger.Debug("Загружаем закэшированный список документов");
			forceDocumentsListLoad = false;
			GetDocumentListAsync();
			m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListGetDocumentsFromCahce, true, true);
		}

		/// <summary>
		/// Clears the grid's data source first so stale rows don't stay during the forced download.
		/// </summary>
		public void LoadDocumentListFromServer()
		{
			forceDocumentsListLoad = true;
			ugDocumentsList.DataSource = null;
			GetDocumentListAsync();
			m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListGetDocumentsFromServer, true, true);
		}

		/// <summary>
		/// Null or empty input throws. Otherwise it asks the user to confirm, sorts out local and
		/// server documents, removes rows locally and sends the rest to a background worker.
		/// </summary>
		public void DeleteDocuments(string[] links)
		{
			if (links == null)
			{
				throw new ArgumentNullException("links", "Для удаления передан не инициализированный список линков документов");
			}
			if (links.Length == 0)
			{
				throw new ArgumentException("Не указаны документы для удаления links.length равно 0", "links");
			}
			// Picks the Russian plural form from the count. 21 ends in 1 and gives "Выбран 21
			// документ". 3 gives "документа". 11 to 14 are forced to 5, so 12 gives "документов".
			int lastDigit = links.Length % 10;
			if (links.Length == 11 || links.Length == 12 || links.Length == 13 || links.Length == 14)
			{
				lastDigit = 5;
			}
			string question;
			switch (lastDigit)
			{
			default:
				question = string.Format("Выбрано {0} документов для удаления", links.Length);
				break;
			case 1:
				question = string.Format("Выбран {0} документ для удаления", links.Length);
				break;
			case 2:
			case 3:
			case 4:
				question = string.Format("Выбрано {0} документа для удаления", links.Length);
				break;
			}
			if (MessageBox.Show(string.Format("{0}. Продолжить?", question), "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			// Links that survive FilterNegativeLinks count as server documents. The dialog appears
			// only when both kinds are selected. It is a mixed selection, and the user can pick an
			// action or cancel with None.
			bool hasLocalDocuments = Utils.HasLocalDocuments(m_documentList.Schema, links);
			string[] positiveLinks = Utils.FilterNegativeLinks(links);
			bool hasServerDocuments = positiveLinks != null && positiveLinks.Length > 0;
			DeleteDocumentsAction deleteDocumentsAction = DeleteDocumentsAction.None;
			if (hasLocalDocuments && hasServerDocuments)
			{
				FormDeleteDocumentsDialog formDeleteDocumentsDialog = new FormDeleteDocumentsDialog();
				formDeleteDocumentsDialog.ShowDialog();
				deleteDocumentsAction = formDeleteDocumentsDialog.DeleteAction;
			}
			else
			{
				if (hasLocalDocuments)
				{
					deleteDocumentsAction = DeleteDocumentsAction.LocalOnly;
				}
				if (hasServerDocuments)
				{
					deleteDocumentsAction = DeleteDocumentsAction.ServerOnly;
				}
			}
			if (deleteDocumentsAction == DeleteDocumentsAction.None)
			{
				return;
			}
			// Selected rows are blocked by their CloseCode column value before any deletion
			// starts.
			GridUtilities.BlockRowsByLinks(ugDocumentsList, m_documentList.Schema.CloseCode, links);
			// serverLinks starts as all links. DeleteLocalDocuments may narrow it through out to those
			// still needing server deletion, and may ask for a refresh.
			string[] serverLinks = links;
			bool refreshRequired = false;
			if (deleteDocumentsAction == DeleteDocumentsAction.LocalOnly || deleteDocumentsAction == DeleteDocumentsAction.All)
			{
				m_documentList.DeleteLocalDocuments(links, out serverLinks, out refreshRequired);
			}
			// Server deletion is skipped when no links are left for the server or only local
			// deletion was chosen. Then only a cache reload runs, and only if the local step asked
			// for one.
			if (serverLinks.Length == 0 || deleteDocumentsAction == DeleteDocumentsAction.LocalOnly)
			{
				ClientLogger.Debug("Документы с сервера не удаляем");
				if (refreshRequired)
				{
					LoadDocumentListFromCache();
				}
			}
			else if (Misc.IsStringEmpty(m_documentList.Schema.RemoveObjectMethodSQL))
			{
				ClientLogger.Error(string.Format("Не определен метод удаления документов. Не задано значение RemoveObjectMethodSQL для {0}", m_documentList.Schema.ObjectProperties.Code));
				MessageBox.Show("Не определен метод удаления документов.", "Ошибка удаления", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				m_statusManager.ShowProgress = true;
				// Server deletion runs on a worker, with serverLinks as the argument.
				// DeleteDocumentsComplete then picks the reload.
				Utils.StartToWork(DeleteDocumentsDoWork, DeleteDocumentsComplete, serverLinks);
				m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListDelete, true, true);
			}
		}

		/// <summary>
		/// Runs off the UI thread. An exception is logged and leaves e.Result null, which the
		/// completion handler then gets.
		/// </summary>
		private void DeleteDocumentsDoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				e.Result = m_documentList.DeleteDocumentsFromServer(e.Argument as string[]);
			}
			catch (Exception exception)
			{
				ClientLogger.Error("Ошибка удаления документов с сервера", exception);
			}
		}

		/// <summary>
		/// A report text from a query result is shown first, in a modal print window.
		/// </summary>
		private void DeleteDocumentsComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			m_statusManager.ShowProgress = false;
			ServerResult serverResult = e.Result as ServerResult;
			string reportText = ((serverResult as ServerQueryResult) != null) ? ((serverResult as ServerQueryResult).Data as string) : "";
			if (!Misc.IsStringEmpty(reportText))
			{
				ClientLogger.Debug("Выводим отчет о результатах удаления документов с сервера");
				FormPrint formPrint = new FormPrint(reportText);
				formPrint.Text = "Отчет";
				formPrint.ShowDialog();
			}
			// A cache reload happens in two cases. One is a result with Success false plus either
			// a report or no log message; ShowErrMsg is then not called. The other is ShowErrMsg
			// returning true. A null result skips the first test and goes to ShowErrMsg. Any other
			// outcome reloads from the server while the form is open.
			if (!(serverResult?.Success ?? true) && (!Misc.IsStringEmpty(reportText) || Misc.IsStringEmpty(serverResult?.LogMessage)) || Utils.ShowErrMsg(serverResult, "Ошибка удаления. "))
			{
				LoadDocumentListFromCache();
			}
			else if (!m_hasClosed)
			{
				ClientLogger.Debug("Обновляем список документов с сервера после удаления");
				LoadDocumentListFromServer();
			}
		}

		private void FormDocumentList_FormClosed(object sender, FormClosedEventArgs e)
		{
			m_hasClosed = true;
		}

		/// <summary>
		/// Progress is shown only when CopyAsync returns false. CopyDocumentComplete hides it
		/// again.
		/// </summary>
		public void CopyDocument(string link)
		{
			Document document = new Document(m_documentList.Schema, link, m_documentList);
			document.Copied += CopyDocumentComplete;
			if (!document.CopyAsync())
			{
				m_statusManager.ShowProgress = true;
				m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListCopy, true, true);
			}
		}

		/// <summary>
		/// A failed copy shows an error. A canceled copy is silent. A completed copy opens an edit
		/// form, unless this form has closed.
		/// </summary>
		private void CopyDocumentComplete(object sender, OperationResult result)
		{
			m_statusManager.ShowProgress = false;
			Document document = sender as Document;
			if (document == null || result != OperationResult.Completed)
			{
				if (result == OperationResult.Failed)
				{
					MessageBox.Show("Ошибка копирования документа с сервера", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			else if (!m_hasClosed)
			{
				FormEdit formEdit = new FormEdit(document);
				formEdit.Show();
			}
		}

		/// <summary>
		/// Null throws, and an empty array just logs. Otherwise the links are queued and the first
		/// copy starts by calling the completion handler directly with Completed.
		/// </summary>
		public void CopyToDraft(string[] links)
		{
			if (links == null)
			{
				throw new ArgumentNullException("links", "Не инициализированы линки документов дял копирования");
			}
			if (links.Length == 0)
			{
				ClientLogger.Debug("Ничего не копируем в черновики. Число переданных линков == 0");
				return;
			}
			m_linksToCopy = new List<string>(links);
			// This seeding call finds a non-empty queue, so it starts the first document before
			// progress turns on.
			CopyToDraftCompleted(null, OperationResult.Completed);
			m_statusManager.ShowProgress = true;
			if (links.Length < 2)
			{
				m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListCopyOneToDraft, true, true);
			}
			else
			{
				m_statusManager.StartProgress(Properties.Resources.ProgressDocumentListCopyManyToDraft, true, true);
			}
		}

		/// <summary>
		/// Handles the result of the copy that just finished, then starts the next one. Failures
		/// are logged but do not stop the queue. When the queue is empty it hides progress and
		/// clears the grid selection.
		/// </summary>
		private void CopyToDraftCompleted(object sender, OperationResult result)
		{
			if (result != OperationResult.Completed)
			{
				if (result == OperationResult.Canceled)
				{
					ClientLogger.Debug("Документ в черновики скопирован не был. Отменено пользователем");
				}
				else
				{
					Document document = sender as Document;
					if (document != null)
					{
						ClientLogger.Error("Ошибка копирования документа " + document.Schema.ObjectProperties.Code);
					}
				}
			}
			if (m_linksToCopy == null || m_linksToCopy.Count == 0)
			{
				m_statusManager.ShowProgress = false;
				GridUtilities.UnSelectAll(ugDocumentsList);
				return;
			}
			Document nextDocument = new Document(m_documentList.Schema, m_linksToCopy[0], m_documentList);
			m_linksToCopy.RemoveAt(0);
			nextDocument.Copied += CopyToDraftCompleted;
			nextDocument.CopyToDraftAsync();
		}

		/// <summary>
		/// Panel 0 shows "Нет документов" when there is no list or no top-level rows. Otherwise it
		/// shows the top-level row count.
		/// </summary>
		private void UpdateDocumentsString()
		{
			if (m_documentList == null || m_documentList.Grid.Rows.Count == 0)
			{
				statusBar.Panels[0].Text = "Нет документов";
			}
			else
			{
				statusBar.Panels[0].Text = string.Format("Всего документов: {0}", m_documentList.Grid.Rows.Count);
			}
		}

		/// <summary>
		/// Returns false for null or empty links or on any error, and true once the file has been
		/// handed to ExcelWrapper. Only grid rows whose CloseCode cell text appears in links are
		/// exported.
		/// </summary>
		public bool PrintLinesToExcel(string[] links)
		{
			if (links == null || links.Length == 0)
			{
				return false;
			}
			try
			{
				Workbook workbook = new Workbook();
				Worksheet worksheet = workbook.Worksheets.Add("Лист");
				int columnIndex = 0;
				WorksheetRow worksheetRow = worksheet.Rows[0];
				worksheetRow.Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				// Height is in twentieths of a point, so the title in row 0 is 10-point bold.
				worksheetRow.Cells[0].CellFormat.Font.Height = 200;
				worksheetRow.Cells[0].Value = m_documentList.Schema.ObjectProperties.Name;
				UltraGridColumn ultraGridColumn = null;
				if (ugDocumentsList.DisplayLayout.Bands[0].Columns.Count > 0)
				{
					ultraGridColumn = ugDocumentsList.DisplayLayout.Bands[0].Columns[0].GetRelatedVisibleColumn(VisibleRelation.First);
				}
				// Walks the visible columns in display order and skips checkbox and hidden
				// columns. Headers go in row 3 and data from row 4, with the Excel column index
				// counting only exported columns.
				while (ultraGridColumn != null)
				{
					if (ultraGridColumn.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox || ultraGridColumn.Hidden)
					{
						ultraGridColumn = ultraGridColumn.GetRelatedVisibleColumn(VisibleRelation.Next);
						continue;
					}
					int rowIndex = 3;
					WorksheetRow sheetRow = worksheet.Rows[rowIndex];
					sheetRow.Cells[columnIndex].CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
					sheetRow.Cells[columnIndex].CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
					sheetRow.Cells[columnIndex].CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
					sheetRow.Cells[columnIndex].CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
					sheetRow.Cells[columnIndex].CellFormat.FillPattern = FillPatternStyle.Solid;
					sheetRow.Cells[columnIndex].CellFormat.FillPatternForegroundColor = Color.LightGray;
					sheetRow.Cells[columnIndex].Value = ultraGridColumn.Header.Caption;
					int maxTextLength = ultraGridColumn.Header.Caption.Length;
					rowIndex++;
					foreach (UltraGridRow row in ugDocumentsList.Rows)
					{
						if (Array.IndexOf(links, row.Cells[m_documentList.Schema.CloseCode].Text) > -1)
						{
							sheetRow = worksheet.Rows[rowIndex];
							sheetRow.Cells[columnIndex].Value = row.Cells[ultraGridColumn].Text;
							if (!Misc.IsStringEmpty(row.Cells[ultraGridColumn].Text) && row.Cells[ultraGridColumn].Text.Length > maxTextLength)
							{
								maxTextLength = row.Cells[ultraGridColumn].Text.Length;
							}
							sheetRow.Cells[columnIndex].CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
							sheetRow.Cells[columnIndex].CellFormat.LeftBorderStyle = CellBorderLineStyle.Thin;
							sheetRow.Cells[columnIndex].CellFormat.RightBorderStyle = CellBorderLineStyle.Thin;
							sheetRow.Cells[columnIndex].CellFormat.TopBorderStyle = CellBorderLineStyle.Thin;
							rowIndex++;
						}
					}
					// Width is in 1/256ths of a character. If the longest text is 9 characters,
					// the width is (9 + 1) * 256 = 2560.
					worksheet.Columns[columnIndex].Width = (maxTextLength + 1) * 256;
					ultraGridColumn = ultraGridColumn.GetRelatedVisibleColumn(VisibleRelation.Next);
					columnIndex++;
				}
				string tempPath = Path.GetTempPath();
				string fileName = Path.Combine(tempPath, "temp.xls");
				// Starts from temp.xls in the temp folder. While that name exists, it tries temp
				// plus the last six digits of the current tick count.
				while (File.Exists(fileName))
				{
					fileName = Path.Combine(tempPath, $"temp{DateTime.Now.Ticks % 1000000}.xls");
				}
				BIFF8Writer.WriteWorkbookToFile(workbook, fileName);
				ExcelWrapper.OpenFile(fileName);
			}
			catch (Exception exception)
			{
				ClientLogger.Error("Ошибка при выводе {0} в Excel", exception);
				MessageBox.Show(string.Format("Не удалость вывести {0} в Excel", Text), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Works only for primary-document schemas. It reads the "path" and "filename" cells of the
		/// row with this link. Index 0 holds the path and index 1 holds the file name.
		/// </summary>
		public void ShowPrimaryDocument(string link)
		{
			if (!m_documentList.Schema.IsPrimaryDocumentSchema)
			{
				return;
			}
			UltraGridRow[] rowsByLinks = GridUtilities.GetRowsByLinks(ugDocumentsList, m_documentList.Schema.CloseCode, new string[1]
			{
				link
			});
			if (rowsByLinks == null || rowsByLinks.Length == 0)
			{
				ClientLogger.Error("Не возможно отобразить первичный документ, найденных рядов == 0");
				return;
			}
			string[] primaryPath = new string[2];
			if (rowsByLinks[0].Cells.IndexOf("filename") >= 0)
			{
				primaryPath[1] = rowsByLinks[0].Cells["filename"].Text;
			}
			else
			{
				ClientLogger.Error("Отсутствует колонка filename в списке первичных документов");
			}
			if (rowsByLinks[0].Cells.IndexOf("path") >= 0)
			{
				primaryPath[0] = rowsByLinks[0].Cells["path"].Text;
			}
			else
			{
				ClientLogger.Error("Отсутствует колонка path в списке первичных документов");
			}
			// A link starting with "-" is shown straight from its filename cell, with no server
			// request. In DeleteDocuments such links don't count as server documents.
			if (link.StartsWith("-"))
			{
				ShowPrimary(primaryPath[1]);
				return;
			}
			if (Misc.IsStringEmpty(primaryPath[0]))
			{
				ClientLogger.Error("Не указан путь для первичного документа");
				MessageBox.Show("Ошибка просмотра первичного документа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			m_statusManager.ShowProgress = true;
			// Other links download the file on a worker. The completion handler gets the resulting
			// file path from the query result's Data.
			Utils.StartToWork(BwGetPrimaryDocument_DoWork, BwGetPrimaryDocument_RunWorkerCompleted, primaryPath);
			m_statusManager.StartProgress("Получение первичного документа", true, true);
		}

		private void BwGetPrimaryDocument_DoWork(object sender, DoWorkEventArgs e)
		{
			string[] primaryPath = e.Argument as string[];
			if (primaryPath != null)
			{
				e.Result = DocumentList.LoadPrimaryDocument(primaryPath);
			}
		}

		private void BwGetPrimaryDocument_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			m_statusManager.ShowProgress = false;
			ServerResult serverResult = e.Result as ServerResult;
			if (Utils.ShowErrMsg(serverResult, "Не удалось загрузить указанный файл с сервера. "))
			{
				return;
			}
			ShowPrimary((serverResult as ServerQueryResult).Data as string);
		}

		/// <summary>
		/// An empty path or a failed page build shows an error. Otherwise the prepared HTML page is
		/// opened.
		/// </summary>
		private static void ShowPrimary(string primpath)
		{
			string pagePath = Misc.IsStringEmpty(primpath) ? "" : PreparePrimaryPage(primpath);
			if (Misc.IsStringEmpty(pagePath))
			{
				MessageBox.Show("Ошибка просмотра первичного документа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				ShowDocument(pagePath);
			}
		}

		/// <summary>
		/// Fills the primary.html template next to the executable and writes it to a unique file
		/// name. It returns that file's path, or "" if anything throws.
		/// </summary>
		private static string PreparePrimaryPage(string primaryPath)
		{
			FileStream fileStream = null;
			try
			{
				string templatePath = Path.Combine(Application.StartupPath, "primary.html");
				StreamReader streamReader = new StreamReader(templatePath);
				string pageText = streamReader.ReadToEnd();
				pageText = pageText.Replace("%%IMAGE_PATH%%", "file:///" + primaryPath);
				// Replaces the last '/' segment of the app server address with "uploads/". For
				// example, "a/b/c" becomes "a/b/uploads/".
				string[] urlParts = LanvoNo.SmartBudget.KSCommon.SmartClientSettings.AppServer.Split('/');
				urlParts[urlParts.Length - 1] = "uploads/";
				pageText = pageText.Replace("%%SERVER_URL%%", string.Join("/", urlParts));
				string uniqueFileName = Utils.GetUniqueFileName(templatePath);
				fileStream = new FileStream(uniqueFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
				// The page is written in the system default ANSI encoding. The finally block
				// closes the stream if the return never happens.
				byte[] bytes = Encoding.Default.GetBytes(pageText);
				fileStream.Write(bytes, 0, bytes.Length);
				fileStream.Close();
				return uniqueFileName;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка подготовки страницы первичного документа", ex);
			}
			finally
			{
				fileStream?.Close();
			}
			return "";
		}

		private static void ShowDocument(string fileName)
		{
			ClientLogger.Debug(string.Format("Открываем первичный документ. {0}", fileName));
			Utils.ShowDocument("Ошибка просмотра первичного документа.", fileName);
		}

		/// <summary>
		/// Disposes the designer container, which owns utm, before the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. It wires the tool click, grid row, layout and double-click
		/// handlers, and the form's Load, KeyPress, FormClosing and FormClosed events, to the
		/// methods above. Status panel 0 is the one UpdateDocumentsString writes to.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("utbDocumentsList");
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(LanvoNo.SmartBudget.Forms.FormDocumentList));
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this.DocumentListForm_Fill_Panel = new System.Windows.Forms.Panel();
			this.ugDocumentsList = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)this.utm).BeginInit();
			this.DocumentListForm_Fill_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ugDocumentsList).BeginInit();
			base.SuspendLayout();
			this.statusBar.Location = new System.Drawing.Point(0, 407);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel2.ProgressBarInfo.Label = "Кэширование";
			ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
			ultraStatusPanel2.ProgressBarInfo.Value = 50;
			ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
			ultraStatusPanel2.Width = 300;
			ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel3.ToolTipText = "Расчетный период";
			ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[3]
			{
				ultraStatusPanel,
				ultraStatusPanel2,
				ultraStatusPanel3
			});
			this.statusBar.Size = new System.Drawing.Size(852, 23);
			this.statusBar.TabIndex = 0;
			this.statusBar.Text = "statusBar";
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.WindowsXP;
			this.utm.DesignerFlags = 1;
			this.utm.DockWithinContainer = this;
			this.utm.LockToolbars = true;
			this.utm.MenuAnimationStyle = Infragistics.Win.UltraWinToolbars.MenuAnimationStyle.Fade;
			this.utm.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.utm.ShowFullMenusDelay = 500;
			this.utm.ShowQuickCustomizeButton = false;
			this.utm.ShowShortcutsInToolTips = true;
			this.utm.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar.DockedColumn = 0;
			ultraToolbar.DockedRow = 0;
			ultraToolbar.Text = "Перечень документов";
			this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[1]
			{
				ultraToolbar
			});
			this.utm.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			this.utm.ToolClick += UtbmDocumentList_ToolClick;
			this.DocumentListForm_Fill_Panel.Controls.Add(this.ugDocumentsList);
			this.DocumentListForm_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.DocumentListForm_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DocumentListForm_Fill_Panel.Location = new System.Drawing.Point(0, 20);
			this.DocumentListForm_Fill_Panel.Name = "DocumentListForm_Fill_Panel";
			this.DocumentListForm_Fill_Panel.Size = new System.Drawing.Size(852, 387);
			this.DocumentListForm_Fill_Panel.TabIndex = 1;
			appearance.BackColor = System.Drawing.Color.White;
			this.ugDocumentsList.DisplayLayout.Appearance = appearance;
			this.ugDocumentsList.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.ugDocumentsList.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.ugDocumentsList.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
			this.ugDocumentsList.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.ugDocumentsList.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
			this.ugDocumentsList.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
			appearance2.BackColor = System.Drawing.Color.Transparent;
			this.ugDocumentsList.DisplayLayout.Override.CardAreaAppearance = appearance2;
			appearance3.TextHAlignAsString = "Right";
			this.ugDocumentsList.DisplayLayout.Override.CellAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.FontData.SizeInPoints = 10f;
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.ugDocumentsList.DisplayLayout.Override.HeaderAppearance = appearance4;
			appearance5.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ugDocumentsList.DisplayLayout.Override.RowAppearance = appearance5;
			appearance6.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
			appearance6.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.ugDocumentsList.DisplayLayout.Override.RowSelectorAppearance = appearance6;
			appearance7.BackColor = System.Drawing.Color.FromArgb(251, 230, 148);
			appearance7.BackColor2 = System.Drawing.Color.FromArgb(238, 149, 21);
			appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance7.ForeColor = System.Drawing.Color.Black;
			this.ugDocumentsList.DisplayLayout.Override.SelectedRowAppearance = appearance7;
			this.ugDocumentsList.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
			this.ugDocumentsList.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.ugDocumentsList.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ugDocumentsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ugDocumentsList.Location = new System.Drawing.Point(0, 0);
			this.ugDocumentsList.Name = "ugDocumentsList";
			this.ugDocumentsList.Size = new System.Drawing.Size(852, 387);
			this.ugDocumentsList.TabIndex = 0;
			this.ugDocumentsList.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
			this.ugDocumentsList.InitializeRow += ugDocumentsList_InitializeRow;
			this.ugDocumentsList.InitializeLayout += ugDocumentsList_InitializeLayout;
			this.ugDocumentsList.DoubleClickCell += UgDocumentsList_DoubleClickCell;
			this.Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
			this.Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this.Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 20);
			this.Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
			this.Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 387);
			this.Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
			this.Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
			this.Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this.Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(852, 20);
			this.Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
			this.Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 387);
			this.Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
			this.Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
			this.Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this.Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this.Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
			this.Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(852, 20);
			this.Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
			this.Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
			this.Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this.Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 407);
			this.Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
			this.Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(852, 0);
			this.Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(852, 430);
			base.Controls.Add(this.DocumentListForm_Fill_Panel);
			base.Controls.Add(this.Toolbars_Dock_Area_Left);
			base.Controls.Add(this.Toolbars_Dock_Area_Right);
			base.Controls.Add(this.Toolbars_Dock_Area_Top);
			base.Controls.Add(this.Toolbars_Dock_Area_Bottom);
			base.Controls.Add(this.statusBar);
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.Name = "FormDocumentList";
			this.Text = "DocumentListForm";
			base.FormClosed += FormDocumentList_FormClosed;
			base.KeyPress += FormDocumentList_KeyPress;
			base.FormClosing += FormDocumentList_FormClosing;
			base.Load += FormDocumentList_Load;
			((System.ComponentModel.ISupportInitialize)this.utm).EndInit();
			this.DocumentListForm_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.ugDocumentsList).EndInit();
			base.ResumeLayout(false);
		}
	}
}
