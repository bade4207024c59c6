/*
 * Shows a document drawn from its schema in an edit window and runs toolbar plugins against it.
 * The private constructor checks the document and its schema, sets the main window as MDI parent
 * unless the window is read-only, and restores the saved bounds. On Load, `Document.Load` runs
 * through `Utils.StartToWork`. The completion handler then writes `link_up` for a child document,
 * draws the document into `docPanel`, updates the title and, for editable windows, requests the
 * toolbar asynchronously. Tool clicks pass the tool's Tag to `ExecutePlugin`, which fills the
 * plugin's arguments by token. `SaveToLocal` commits grid edits before writing to the local cache.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Окно редактирования документа: документ, нарисованный по схеме, и панель инструментов
	/// документа (GET_DOC_MENU), инструменты которой вызывают плагины с параметрами DOCUMENT,
	/// ARGS, CUR_CONTROL, FORM, DOC_SCHEMA, DOC_LIST, LINK, CODE, CONN_PARAMS.
	/// </summary>
	public partial class FormEdit : BaseMDIChildForm
	{
		/// <summary>
		/// The document this window shows. It is set once in the private constructor and is never
		/// null after it.
		/// </summary>
		private readonly Document m_document;
		/// <summary>
		/// When true, no MDI parent is set, no toolbar is requested after load, and the flag is
		/// passed on to the base form and to `Draw`.
		/// </summary>
		private readonly bool m_readOnly;
		/// <summary>
		/// A null or empty value leaves the loaded header unchanged. Any other value is written to
		/// the header's `link_up` after load.
		/// </summary>
		private readonly string m_parentLink;
		private readonly StatusBarManager m_statusManager;

		/// <summary>
		/// Окно готового документа (например, копии)
		/// </summary>
		public FormEdit(Document document)
			: this(document, false, null)
		{
		}

		/// <summary>
		/// readOnly - только просмотр (из менеджера кэша): окно без панели инструментов, не MDI
		/// </summary>
		public FormEdit(Document document, bool readOnly)
			: this(document, readOnly, null)
		{
		}

		/// <summary>
		/// Новый документ
		/// </summary>
		public FormEdit(DocumentSchema schema, DocumentList list)
			: this(new Document(schema, null, list), false, null)
		{
		}

		/// <summary>
		/// Документ по линку (серверный или черновик)
		/// </summary>
		public FormEdit(DocumentSchema schema, string link, DocumentList list)
			: this(new Document(schema, link, list), false, null)
		{
		}

		/// <summary>
		/// Новый документ, подчиненный документу parentLink (link_up заголовка)
		/// </summary>
		public FormEdit(DocumentSchema schema, DocumentList list, string parentLink)
			: this(new Document(schema, null, list), false, parentLink)
		{
		}

		/// <summary>
		/// Every public constructor chains here. The new-document overloads build a `Document` with
		/// a null link.
		/// </summary>
		private FormEdit(Document document, bool readOnly, string parentLink)
			: base(readOnly)
		{
			// This check runs before `InitializeComponent`, so a bad argument throws before any
			// control is created. `FormEdit_Load` and `UpdateTitle` read `Schema` without checking
			// it again.
			if (document == null || document.Schema == null)
			{
				throw new ArgumentNullException("document", "Не инициализирован документ или его схема.");
			}
			m_document = document;
			m_readOnly = readOnly;
			m_parentLink = parentLink;
			InitializeComponent();
			// Must exist before `FormEdit_Load`, which starts the progress display.
			m_statusManager = new StatusBarManager(statusBar, null);
			if (!readOnly)
			{
				// The `OpenForms` indexer returns null when no open form is named `FormMain`, and
				// the window then stays top-level.
				MdiParent = Application.OpenForms["FormMain"];
			}
			LoadBounds();
		}

		public IDocument Document
		{
			get { return m_document; }
		}

		#region Загрузка

		private void FormEdit_Load(object sender, EventArgs e)
		{
			// Shows the schema name while loading runs. `UpdateTitle` replaces it once loading
			// succeeds.
			Text = m_document.Schema.ObjectProperties.Name;
			m_statusManager.ShowProgress = true;
			m_statusManager.StartProgress("Загрузка документа", false, true);
			// `LoadDocument_DoWork` stores the result of `Document.Load` in `e.Result`, which
			// `LoadDocument_Completed` checks.
			Utils.StartToWork(LoadDocument_DoWork, LoadDocument_Completed, null);
		}

		private void LoadDocument_DoWork(object sender, DoWorkEventArgs e)
		{
			e.Result = m_document.Load();
		}

		private void LoadDocument_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			// The progress display is hidden first, so it is cleared even when the window is
			// already disposed or loading failed.
			m_statusManager.ShowProgress = false;
			// The window may have been closed while loading ran. In that case nothing is drawn or
			// shown.
			if (IsDisposed)
			{
				return;
			}
			// `e.Error` is set when `Load` threw. A failure that `Load` reports in its result is
			// handled by `ShowErrMsg` below, and the window closes when that call returns true.
			if (e.Error != null)
			{
				ClientLogger.Error("Ошибка загрузки документа", e.Error);
				MessageBox.Show("Ошибка загрузки документа. " + e.Error.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}
			if (Utils.ShowErrMsg(e.Result, "Ошибка загрузки документа. "))
			{
				Close();
				return;
			}
			try
			{
				// `link_up` is written after `Load` has filled the data and before `Draw`, so the
				// drawn controls already hold the parent link.
				if (!Misc.IsStringEmpty(m_parentLink))
				{
					m_document.SetValueToHdrTable("link_up", m_parentLink);
				}
				m_document.Draw(docPanel, uttm, m_readOnly);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка отображения документа", ex);
				MessageBox.Show("Ошибка отображения документа. " + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}
			UpdateTitle();
			// Read-only windows skip the toolbar request, so their toolbar is never built from the
			// menu.
			if (!m_readOnly)
			{
				GetToolbarAsync();
			}
		}

		private void UpdateTitle()
		{
			Text = m_document.IsNewDocument
				? String.Format("{0} (новый)", m_document.Schema.ObjectProperties.Name)
				: String.Format("{0} № {1}", m_document.Schema.ObjectProperties.Name, m_document.Number);
		}

		/// <summary>
		/// Панель документа: меню GET_DOC_MENU кода схемы для окна редактирования (visibility 2, 32)
		/// </summary>
		private void GetToolbarAsync()
		{
			string code = m_document.Schema.ObjectProperties.Code;
			// The prepared manager's file name is swapped for `toolbar_edit.xml` in the same
			// folder. Its arguments are the schema code plus "2" and "32".
			ToolBarManager tbManager = ToolBarManager.PrepareToolBarManager(code, false, "");
			tbManager.ManagerParams.fileName = Path.Combine(Path.GetDirectoryName(tbManager.ManagerParams.fileName), "toolbar_edit.xml");
			tbManager.ManagerParams.operationArguments = new string[] { code, "2", "32" };
			ObjectManager objectManager = ObjectManager.PrepareManager(tbManager);
			// With no object manager, no toolbar is built and no progress is shown.
			if (objectManager == null)
			{
				return;
			}
			m_statusManager.ShowProgress = true;
			// Subscribing before `GetManagedAsync` ensures the completion is not missed.
			objectManager.ObjectRecieved += getToolbar_Completed;
			objectManager.GetManagedAsync();
			m_statusManager.StartProgress("Загрузка панели инструментов", false);
		}

		private void getToolbar_Completed(IManagableObject managable, object result)
		{
			m_statusManager.ShowProgress = false;
			ToolBarManager manager = managable as ToolBarManager;
			// `ShowErrMsg` reports a failed load; a true result, a disposed window or a
			// non-toolbar result builds nothing.
			if (IsDisposed || manager == null || Utils.ShowErrMsg(manager, "Ошибка загрузки панели инструментов. "))
			{
				return;
			}
			manager.BuildToolBar(utm, m_document.Schema.ObjectAccess);
		}

		#endregion

		#region Плагины

		private void utm_ToolClick(object sender, ToolClickEventArgs e)
		{
			// Only tools whose Tag holds a plugin call string run a plugin. Other clicks are
			// logged and ignored.
			if (e == null || e.Tool == null || Misc.IsStringEmpty(e.Tool.Tag))
			{
				ClientLogger.Debug("Не вызываем плагин, строка вызова плагина пуста.");
				return;
			}
			ExecutePlugin(e.Tool.Tag.ToString());
		}

		/// <summary>
		/// Вызов плагина по строке "SmartBudget.Имя(аргументы)": параметры - по токенам
		/// первого атрибута CallParameters, неизвестный токен - null
		/// </summary>
		private void ExecutePlugin(string pluginCallString)
		{
			string pluginName;
			// Splits the call string into the plugin name (returned through `out`) and its
			// argument strings.
			string[] arguments = Utils.ExtractPluginArguments(pluginCallString, out pluginName);
			LanvoNo.SmartBudget.Plugin.IPluginInterface pluginInterface = AssemblyHandler.GetPluginInterface(pluginName);
			if (pluginInterface == null)
			{
				ClientLogger.Error(string.Format("Интерфейс не найден [{0}].", pluginName));
				return;
			}
			try
			{
				object[] customAttributes = pluginInterface.GetType().GetCustomAttributes(typeof(LanvoNo.SmartBudget.Plugin.CallParametersAttribute), false);
				if (customAttributes.Length == 0)
				{
					MessageBox.Show("Ошибка получения параметров модуля.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					ClientLogger.Error(string.Format("Ошибка получения параметров модуля (CallParametersAttribute == null) [{0}].", pluginName));
					return;
				}
				// Only the first attribute is read. For example, `methodParams` "Document, Args,
				// Form" is trimmed and upper-cased per token, giving `{m_document, arguments,
				// this}`. An unknown token such as "X" gives null at its position, so the array
				// length always equals the token count.
				string[] tokens = ((LanvoNo.SmartBudget.Plugin.CallParametersAttribute)customAttributes[0]).methodParams.Split(',');
				object[] args = new object[tokens.Length];
				for (int i = 0; i < tokens.Length; i++)
				{
					switch (tokens[i].Trim().ToUpper())
					{
						case "DOCUMENT":
							args[i] = m_document;
							break;
						case "ARGS":
							args[i] = arguments;
							break;
						case "CUR_CONTROL":
							args[i] = ActiveControl;
							break;
						case "FORM":
							args[i] = this;
							break;
						case "DOC_SCHEMA":
							args[i] = m_document.Schema;
							break;
						case "DOC_LIST":
							args[i] = m_document.DocumentList;
							break;
						case "LINK":
							args[i] = m_document.Link;
							break;
						case "CODE":
							args[i] = m_document.Schema.ObjectProperties.Code;
							break;
						case "CONN_PARAMS":
							args[i] = SmartClientSettings.ConnectionString;
							break;
						default:
							args[i] = null;
							break;
					}
				}
				ClientLogger.Debug(string.Format("Вызов плагина [{0}]", pluginName));
				// Any exception from the plugin is caught below, shown as a message and logged
				// with the call string.
				pluginInterface.Execute(args);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Ошибка вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ClientLogger.Error(string.Format("Ошибка вызова модуля [{0}].", pluginCallString), ex);
			}
		}

		#endregion

		/// <summary>
		/// Сохранение документа в локальный кэш (правки гридов фиксируются)
		/// </summary>
		public bool SaveToLocal()
		{
			// With no loaded data, nothing is saved and the result is false.
			if (m_document.Data == null)
			{
				return false;
			}
			try
			{
				// `UpdateData` commits the pending edits of each UltraGrid to its bound data.
				// Without it, a cell still being edited would not be saved.
				foreach (WGrid grid in m_document.Controls.DocumentGridsList)
				{
					UltraGrid ultraGrid = grid.ThisControl as UltraGrid;
					if (ultraGrid != null)
					{
						ultraGrid.UpdateData();
					}
				}
				m_document.SaveToLocal(false);
				// The title is recomputed from `IsNewDocument` and `Number` after saving.
				UpdateTitle();
				return true;
			}
			catch (Exception e)
			{
				// The failure is only logged, not shown to the user. The caller receives false.
				ClientLogger.Error("Ошибка сохранения документа в локальный кэш", e);
				return false;
			}
		}

		private void FormEdit_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Runs on every close, including the closes that follow load or draw errors.
			SaveBounds();
		}
	}
}
