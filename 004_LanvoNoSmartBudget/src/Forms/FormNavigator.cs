/*
 * Shows the navigator window: a tree of budget objects plus a toolbar, both loaded asynchronously
 * through object managers with progress shown in the status bar. Load first prepares the tree
 * manager, then requests the toolbar; the toolbar's completion handler builds the menu, adds a
 * refresh button and only then requests the tree, so the two loads run one after the other.
 * Double-clicking a tree node opens a form chosen by the node's code, and toolbar clicks run a
 * plugin named by the tool's Tag. Closing the form asks whether to end the session and exits the
 * whole application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using KSCommon.Services;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Plugins;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Forms.Properties;
using Resources = LanvoNo.SmartBudget.Forms.Properties.Resources;

namespace LanvoNo.SmartBudget.Forms
{
	public partial class FormNavigator : BaseMDIChildForm
	{
		#region Переменные и константы
		/// <summary>
		/// Created in PrepareTreeManager on Load and reused by GetTreeAsync and
		/// buildTree_Completed, so it must be set before any tree request.
		/// </summary>
		TreeManager m_treeManager;
		/// <summary>
		/// Its ShowProgress flag also acts as a busy flag: it is set when a load starts and cleared
		/// in each completion handler, and UpdateFromServer ignores requests while it is true.
		/// </summary>
		readonly StatusBarManager m_statusmanager;
		/// <summary>
		/// Set once the user confirms exit, so any later FormClosing call returns at once without
		/// saving bounds or asking again.
		/// </summary>
		private bool m_exitAsked = false;
		#endregion

		public FormNavigator()
		{
			InitializeComponent();

		  // Built after InitializeComponent because statusBar is only assigned there.
		  m_statusmanager = new StatusBarManager(statusBar, null);

			LoadBounds();
		}

		#region Обработка событий

		private void FormNavigator_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Защита от обработки по Escape
			if(m_exitAsked)
				return;

			// Bounds are saved before the question, so they are stored even when the user cancels.
			SaveBounds();
			if(!m_exitAsked)
				if(MessageBox.Show("Завершить сеанс?", "Выход", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
					== DialogResult.No)
				{
					// Cancelling leaves m_exitAsked false, so the next close attempt asks again.
					e.Cancel = true;
					return;
				}
			m_exitAsked = true;
			// Ends the whole application, not just this child form.
			Application.Exit();
		}

		#endregion

		#region Object methods

		private void FormNavigator_Load( object sender, EventArgs e )
		{
			ClientLogger.Debug( "Загрузка формы навигатора." );

			// Order matters: the toolbar chain ends in GetTreeAsync, which needs m_treeManager.
			PrepareTreeManager();
			GetToolbarAsync();
		}

		private void PrepareTreeManager()
		{
			ObjectManagerParams rp = new ObjectManagerParams();

			rp.connectionString = SmartClientSettings.ConnectionString;
			rp.fileName = Mapper.FilePath( "navigator.xml" );
			// Only the starting value; GetTreeAsync overwrites isDownloadForced on the manager's
			// params before every request.
			rp.isDownloadForced = SmartClientSettings.ForceNavigator;
			rp.operationArguments = null;
			
			m_treeManager = TreeManager.GetTreeManager( rp );

		}

		private void GetToolbarAsync()
		{
			ToolBarManager tbm = ToolBarManager.PrepareToolBarManager( "navigator", false, "" );

			// Assumes PrepareToolBarManager already allocated operationArguments with at least one
			// slot.
			tbm.ManagerParams.operationArguments[0] = "MAIN_MENU_WEB";

			ObjectManager toolGetter = ObjectManager.PrepareManager( tbm );
			
			// Если в менеджере обработан кэш, отдаем управление дальше и формируем дерево.
			if(toolGetter == null)
			{
				ClientLogger.Debug( "Получение тулбара отменено пользователем" );

				// With no toolbar request to wait for, the tree is requested directly; otherwise
				// buildToolBar_Completed requests it.
				GetTreeAsync( false );
				return;
			}

			m_statusmanager.ShowProgress = true;
			m_statusmanager.StartProgress( Resources.ProgressNavigatorToolbar, false );

			// Subscribed before GetManagedAsync starts, so the completion event cannot be missed.
			toolGetter.ObjectRecieved += new ObjectLoadedHandler( buildToolBar_Completed );
			toolGetter.GetManagedAsync();
		}

		private void GetTreeAsync( bool forceServer )
		{
			// Если в менеджере обработан кэш, отдаем управление дальше и заканчиваем обработку.
			ObjectManager mgr = ObjectManager.PrepareManager( m_treeManager );
			// Nothing to load: progress is never shown, so ShowProgress stays false and
			// UpdateFromServer remains usable.
			if(mgr == null)
				return;

			m_statusmanager.ShowProgress = true;
			m_statusmanager.StartProgress( Resources.ProgressNavigatorTree, false );

			mgr.ObjectRecieved += new ObjectLoadedHandler( buildTree_Completed );

			// True only when called from UpdateFromServer; the Load path passes false.
			mgr.ManagedObject.ManagerParams.isDownloadForced = forceServer;
			
			mgr.GetManagedAsync();
		}

		/// <summary>
		/// Ignores an empty selection, nodes with children and nodes without a Tag. Dispatch by
		/// code: "NASTR_A" opens settings, "QUERY1" or "squery1" (only the SQUERY prefix is
		/// case-insensitive) opens a report, "protocols_eod_tax_out" in any case opens the export
		/// dialog, and anything else opens a document list.
		/// </summary>
		private void UtNavigator_DoubleClick( object sender, EventArgs e )
		{
			UltraTree tree = sender as UltraTree;
			if(tree.ActiveNode == null)
				return;
			
			if(tree.ActiveNode.HasNodes || tree.ActiveNode.Tag == null)
				return;

			TreeLeaf leaf = tree.ActiveNode.Tag as TreeLeaf;
			string code = leaf.ToString();
			// An empty section does nothing here; it is refreshed only by the toolbar's refresh
			// button.
			if(leaf.IsParent && tree.ActiveNode.Nodes.Count == 0)
			{
				// Пустой раздел не перезапрашиваем с сервера, данные обновляются по кнопке "Обновить".
				return;
			}

			if(String.IsNullOrEmpty( code ) && !leaf.IsParent)
			{
				MessageBox.Show( "Ошибка получения свойств узла навигатора.", "Ошибка.",
											MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			// После необходимой проверки вызываем форму настроек для выбранного объекта
			if(code.StartsWith( "NASTR_" ))
			{
				new ShowDocumentSettings().Execute( new object[] { code } );
			}
			else
				if(code.StartsWith( "QUERY" ) || code.ToUpper().StartsWith( "SQUERY" ))
				{
					// Информация получена. Новый отчет
					ServerGetResult serv = ServiceWrapper.GetService( SmartClientSettings.ConnectionString );
					// ShowErrMsg shows the message and returns true when the call failed.
					if(Utils.ShowErrMsg( serv, "Ошибка открытия запроса. " ))
						return;

					// The query id is taken from SelectedNodes[0], not ActiveNode; it assumes the
					// double-clicked node is also the selected one.
					ServerResult res =
						serv.Service.GetUserSqueryAccess( tree.SelectedNodes[0].Key, SmartClientSettings.ConnectionString,
																							SmartClientSettings.UserName );
					if(Utils.ShowErrMsg( res, "Данный запрос недоступен для текущего пользователя." ))
						return;

					ClientLogger.Debug(
						String.Format( "Переход на форму отчета [{0}-{1}-{2}].", code, tree.SelectedNodes[0].Key,
													 tree.SelectedNodes[0].Text ) );
					FormNewReport reportForm = new FormNewReport();
					ReportClass theInstance = new ReportClass( reportForm, "null", tree.SelectedNodes[0].Key, code, "excel" );
					// The report is assembled in this order: toolbar, then controls, then drawing.
					theInstance.getToolBar();
					theInstance.getReportControls();
					theInstance.Draw();
				}
				else
					if(code.Equals( "PROTOCOLS_EOD_TAX_OUT", StringComparison.InvariantCultureIgnoreCase ))
					{
						// Выгрузку 28Н не делаем унаследованной
						ClientLogger.Debug( "Открытие формы выгрузки документов 28Н" );
						FormExport28n exportForm = new FormExport28n();
						// Modal: the navigator is blocked until the export dialog closes, unlike
						// the modeless document list below.
						exportForm.ShowDialog();
					}
					else
					{
						// Получили настоящий код документа (не SQUERY или QUERY). Формируем список документов
						ClientLogger.Debug( String.Format( "Открытие формы редактирования документа [{0}]", code ) );
						FormDocumentList docList = new FormDocumentList( code, tree.SelectedNodes[0].Key );
						docList.Show();
					}
		}

		private void buildTree_Completed( IManagableObject managable, object sender )
		{
			// Progress is cleared first so that a failed load still releases the busy flag used by
			// UpdateFromServer.
			m_statusmanager.ShowProgress = false;

			if(Utils.ShowErrMsg( m_treeManager, "Ошибка загрузки навигатора. " ))
				return;

			m_treeManager.BuildTree( utNavigator );

			// Only the first root node is expanded; an empty tree is left as is.
			if(utNavigator.Nodes != null && utNavigator.Nodes.Count != 0)
				utNavigator.Nodes[0].Expanded = true;
		}

		private void buildToolBar_Completed( IManagableObject managable, object sender )
		{
			m_statusmanager.ShowProgress = false;

			ToolBarManager toolBarManager = managable as ToolBarManager;
			// Errors are checked before the null test, so a failed manager reports its message
			// even when the cast succeeds.
			if(Utils.ShowErrMsg( toolBarManager, "Ошибка загрузки панели инструментов. " ) || toolBarManager == null)
				return;

			// Формируем на форме тулбар с меню из файла настроек
			toolBarManager.BuildToolBar( utm, 63 );

			// Re-merges when this toolbar is merged into an MDI parent's toolbar, so the parent
			// shows the new tools.
			if(utm.MdiMergeable && utm.MdiParentManager != null)
				utm.RefreshMerge();

			// Добавляем статичные кнопки ручного обновления.
			StaticToolbarButtons();

			// The tree is requested only after the toolbar is built, keeping the two loads
			// sequential.
			GetTreeAsync( false );
		}

		/// <summary>
		/// Runs once per toolbar: the IndexOf check skips it if BUTTON_REFRESH is already present.
		/// The button is inserted before the last tool; with 5 tools it goes to index 4 and the old
		/// last tool moves to 5.
		/// </summary>
		private void StaticToolbarButtons()
		{
			// Добавляем в тулбар кнопку обновления
			if(utm.Toolbars.Count > 0 && utm.Toolbars[0].Tools.IndexOf( "BUTTON_REFRESH" ) < 0 )
			{
				// UtmNavigator_ToolClick reads the Tag from utm.Tools, not from the toolbar
				// instance, so the Tag is set on both.
				const string ToolTag = "Smartbudget.GetServerDocumentsList";
				string ButtonKey = "BUTTON_REFRESH";

				utm.Tools.Add( new ButtonTool( ButtonKey ) );
				int toolPosition = utm.Toolbars[0].Tools.Count - 1;
				utm.Toolbars[0].Tools.InsertTool( toolPosition, ButtonKey );
				utm.Toolbars[0].Tools[ButtonKey].Tag = ToolTag;
				utm.Toolbars[0].Tools[ButtonKey].SharedProps.ToolTipText = "Обновить";
				utm.Toolbars[0].Tools[ButtonKey].SharedProps.Caption = "Обновить";
				Image refreshIcon = AssemblyHandler.GetToolIcon( ToolTag, "refresh" );
				utm.Toolbars[0].Tools[ButtonKey].SharedProps.AppearancesSmall.Appearance.Image = refreshIcon;
				utm.Toolbars[0].Tools[ButtonKey].SharedProps.AppearancesLarge.Appearance.Image = refreshIcon;

				// Появилась необходимость в параметрах
				utm.Tools[ButtonKey].Tag = ToolTag;
			}
		}

		/// <summary>
		/// Rejects missing or blank keys and keys without a registered tool, then passes the tool's
		/// Tag as the plugin call string. The local utm is the sender and hides the field of the
		/// same name.
		/// </summary>
		private void UtmNavigator_ToolClick( object sender, ToolClickEventArgs e )
		{
			UltraToolbarsManager utm = sender as UltraToolbarsManager;
			if(utm == null || e == null || e.Tool == null ||
				 e.Tool.Key == null || e.Tool.Key.ToString().Trim() == String.Empty)
			{
				MessageBox.Show( "Ошибка вызова модуля.", "Ошибка.",
											MessageBoxButtons.OK, MessageBoxIcon.Error );
				ClientLogger.Error("Ошибка вызова модуля, в кнопке не прописан код.");
				return;
			}

			if(utm.Tools[e.Tool.Key] == null)
			{
				MessageBox.Show( "Ошибка вызова модуля.", "Ошибка.",
											MessageBoxButtons.OK, MessageBoxIcon.Error );
				ClientLogger.Error(String.Format("Ошибка вызова модуля, не найдена кнопка. [{0}]", e.Tool.Key));
				return;
			}

			object pluginCallString = utm.Tools[e.Tool.Key].Tag;
			if(Misc.IsStringEmpty( pluginCallString ))
			{
				ClientLogger.Error("Не вызываем плагин, строка вызова плагина пуста.");
				MessageBox.Show( "Ошибка вызова модуля.", "Ошибка.",
											MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			ExecutePlugin( pluginCallString.ToString() );
		}

		/// <summary>
		/// Only the first custom attribute of the plugin type is read, and it must be a
		/// CallParametersAttribute. Its methodParams "CONN_PARAMS, FORM" becomes [connection
		/// string, this form]; unknown tokens leave null in their slot. Any exception, including a
		/// type with no attributes at all, is logged and shown as a module error.
		/// </summary>
		private void ExecutePlugin( string pluginCallString )
		{
			// Получаем описание плагина. Конструктор всегда без параметров
			ClientLogger.Debug( String.Format( "Получение интерфейса плагина [{0}].", pluginCallString ) );
			string pluginName;
			// Extracts the plugin name from the call string.
			Utils.ExtractPluginArguments( pluginCallString, out pluginName );

			IPluginInterface plugin = AssemblyHandler.GetPluginInterface( pluginName );
			// Не получили интерфейс плагина - не вызываем.
			if(plugin == null)
			{
				ClientLogger.Debug( String.Format( "Интерфейс не найден [{0}].", pluginName ) );
				return;
			}

			// Вызов плагина по интерфейсу
			try
			{
				object[] arrPluginInterface = plugin.GetType().GetCustomAttributes( false );
				CallParametersAttribute cpa = arrPluginInterface[0] as CallParametersAttribute;
				if(cpa == null)
				{
					MessageBox.Show( "Ошибка получения параметров модуля.", "",
												MessageBoxButtons.OK, MessageBoxIcon.Error );
					ClientLogger.Error( String.Format( "Ошибка получения параметров модуля (CallParametersAttribute == null) [{0}].", pluginName ) );
					return;
				}

				string[] tmpParams = cpa.methodParams.Split( ',' );
				object[] cmdParams = new object[tmpParams.Length];
				for(int i = 0; i < tmpParams.Length; i++)
					switch(tmpParams[i].Trim().ToUpper())
					{
						case "CONN_PARAMS":
							cmdParams[i] = SmartClientSettings.ConnectionString;
							break;
						case "FORM":
							cmdParams[i] = this;	// Ссылка на текущую открытую форму
							break;
						default:
							break;
					}
				ClientLogger.Debug( String.Format( "Вызов плагина [{0}]", pluginName ) );
				plugin.Execute( cmdParams );
			}
			catch(Exception exc)
			{
				ClientLogger.Error(String.Format("Ошибка вызова модуля [{0}].", pluginName), exc);
				MessageBox.Show( "Ошибка вызова модуля.", "Ошибка",
											MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		#endregion

		/// <summary>
		/// Right-click makes the node under the cursor active and selected, so the context menu and
		/// double-click logic act on that node.
		/// </summary>
		private void utNavigator_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Определяем узел, над которым произошел щелчок
				UltraTreeNode node = this.utNavigator.GetNodeFromPoint(e.X, e.Y);
				if (node != null)
				{
					this.utNavigator.ActiveNode = node;
					node.Selected = true;
				}
			}
		}

		/// <summary>
		/// Only leaf nodes with a non-null, non-DBNull Tag are handled; the code is Tag.ToString(),
		/// the same value the double-click handler reads.
		/// </summary>
		private void contextMenu_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
		{
			switch(e.ClickedItem.Name)
			{
				case "tuningItem":
					#region Проверки
					// Безопасная проверка на непустой узел.
					if(utNavigator.SelectedNodes == null || utNavigator.SelectedNodes.Count == 0)
						break;

					// только конечные узлы дерева
					if(utNavigator.SelectedNodes[0].Nodes.Count != 0)
						break;

					if(utNavigator.SelectedNodes[0].Tag == DBNull.Value || utNavigator.SelectedNodes[0].Tag == null)
						break;

					string code = utNavigator.SelectedNodes[0].Tag.ToString();
					if(Misc.IsStringEmpty( code ))
					{
						MessageBox.Show( "Ошибка получения свойств узла навигатора.", "Ошибка.",
														MessageBoxButtons.OK, MessageBoxIcon.Error );
						break;
					}
					#endregion

					ClientLogger.Debug( String.Format( "Открытие формы настроек документа [{0}]", code ) );
					new ShowDocumentSettings().Execute( new object[] { code } );
					break;
			}
		}

		/// <summary>
		/// Обновление данных по кнопке на тулбаре
		/// </summary>
		public void UpdateFromServer()
		{
			// Skipped while a load is in progress. Otherwise the tree is cleared before the forced
			// reload; if no request is made, it stays empty.
			if(m_statusmanager.ShowProgress)
				return;

			utNavigator.Nodes.Clear();
			GetTreeAsync( true );
		}
	}
}
