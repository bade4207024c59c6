/*
 * Main MDI window: it builds its toolbar menu, sends menu clicks to a plugin, and keeps the window
 * title in step with loading of the complex data. On Load it starts an asynchronous fetch of
 * ComplexData, then builds the menu and opens the navigator without waiting. When the fetch
 * completes, the title is rewritten through the Text override. That override prefixes
 * ComplexData.Title once the data is loaded and marshals the change onto the UI thread. Window
 * bounds and the tabbed-MDI choice are read from settings in the constructor and written back when
 * the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabbedMdi;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Classes;


namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Main MDI container; child forms are shown either as ordinary MDI windows or as tabs,
    /// depending on whether ultraTabbedMdiManager is enabled.
    /// </summary>
    public class FormMain : BoundsStorableForm
    {
        /// <summary>
        /// Signature used with Invoke so SetPrefixedTitle or SetTitle can run on the UI thread when
        /// Text is assigned from another thread.
        /// </summary>
        private delegate void SetFormTitleDelegate( string title );

        /// <summary>
        /// Holds the unprefixed title. The getter returns the caption actually shown: Mono draws
        /// the title bar from the Text getter and sets the caption it read back through the setter,
        /// which therefore drops the prefix it finds.
        /// </summary>
        private string m_text;

        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager ultraTabbedMdiManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormMain_Toolbars_Dock_Area_Bottom;

        private void SetPrefixedTitle( string text ) 
        {
            // With a Title of "SB" and text "x", the caption becomes "SB : x"; the Text setter has
            // already stripped any earlier prefix, so it is never doubled.
            base.Text = String.Format( "{0} : {1}", ComplexData.Title, text );
        }

        private void SetTitle( string text ) 
        {
            base.Text = text;
        }

        public override string Text
        {
            get { return base.Text; }
            // Every assignment, including the one in InitializeComponent and the one after the
            // data loads, passes through here.
            set 
            {
                string prefix = String.Format( "{0} : ", ComplexData.Title );
                // The prefix is stripped only while ComplexData is loaded; before that a value
                // starting with it is stored unchanged, because no prefix has been added yet.
                m_text = ComplexData.Loaded && value.StartsWith( prefix ) ? value.Substring( prefix.Length ) : value;

                if (ComplexData.Loaded)
                {
                    // Assigning base.Text from a non-UI thread is not allowed in Windows Forms, so
                    // the call is forwarded with Invoke, which blocks until the UI thread has run
                    // it.
                    if (InvokeRequired)
                    {
                        Invoke(new SetFormTitleDelegate(SetPrefixedTitle), new object[] { m_text });
                    }
                    else
                    {

                        SetPrefixedTitle(m_text);
                    }

                }
                else
                {

                    if (InvokeRequired)
                    {
                        Invoke(new SetFormTitleDelegate(SetTitle), new object[] { m_text });
                    }
                    else
                    {

                        SetTitle(m_text);
                    }

                }


            } // set
        }


        /// <summary>
        /// Creates the controls, applies the saved view settings and replaces the toolbar and tab
        /// menu captions.
        /// </summary>
        public FormMain()
        {
            // Must run first, because utm and ultraTabbedMdiManager are created inside it and are
            // used by the lines below.
            InitializeComponent();
            // Окончательно убираем возможность ручной настройки стандартного меню (!!!)
            this.utm.MdiMergeable = false;
            
            // Set Tabbed MDI property from settings
            ShowMDITabbed( SmartClientSettings.TabbedMdiView );

            // Restores the window bounds saved by SaveBounds in FormClosing.
            LoadBounds();

            // Customizing toolstrip
            Infragistics.Shared.ResourceCustomizer resCutomizer = Infragistics.Win.UltraWinToolbars.Resources.Customizer;
            // The customizer replaces built-in Infragistics UI strings by resource key; it applies
            // to every toolbar manager in the process, not only this form.
            resCutomizer.SetCustomizedString("MdiCommandArrangeIcons", "&Упорядочить");
            resCutomizer.SetCustomizedString("MdiCommandCascade"     , "&Каскадом");
            resCutomizer.SetCustomizedString("MdiCommandCloseWindows", "&Закрыть все");
            resCutomizer.SetCustomizedString("MdiCommandMinimizeWindows", "М&инимизировать");
            resCutomizer.SetCustomizedString("MdiCommandTileHorizontal", "По &горизонтали");
            resCutomizer.SetCustomizedString("MdiCommandTileVertical", "По &вертикали");
            resCutomizer.SetCustomizedString("MdiCommandTileVertical", "По &вертикали");

            resCutomizer.SetCustomizedString("AddRemoveButtons", "&Инструментарий");
            resCutomizer.SetCustomizedString("Customize", "&Настроить");
            resCutomizer.SetCustomizedString("ResetToolbar", "&Поумолчанию");
            resCutomizer.SetCustomizedString("QuickCustomizeToolTipXP", "Настроить");


            // TabbedMDI
            resCutomizer = Infragistics.Win.UltraWinTabbedMdi.Resources.Customizer;
            // The same replacement for the tabbed-MDI context menu, using that assembly's own
            // customizer.
            resCutomizer.SetCustomizedString("MenuItemCancel", "&Отмена");
            resCutomizer.SetCustomizedString("MenuItemClose", "&Закрыть");
            resCutomizer.SetCustomizedString("MenuItemNewHorizontalGroup", "Новая &горизонтальная группа");
            resCutomizer.SetCustomizedString("MenuItemNewVerticalGroup", "Новая &вертикальная группа");
            resCutomizer.SetCustomizedString("MenuItemMoveToNextGroup", "Переместить в &следующую группу");
            resCutomizer.SetCustomizedString("MenuItemMoveToPreviousGroup", "Переместить в &предыдущую группу");
        }

        /// <summary>
        /// Loading is not awaited: the menu and navigator appear at once, and the title changes
        /// later in getComplexData_Completed.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e) 
        { 
            // A null manager means the user cancelled the load, as the log line below states; the
            // form still opens without a prefixed title.
            ObjectManager om = ObjectManager.PrepareManager( new ComplexData() );

            if ( om != null )
            {
                // The handler is attached before the request starts, so a result that arrives
                // quickly is not missed.
                om.ObjectRecieved += getComplexData_Completed;
                om.GetManagedAsync();
            } else
            {
                ClientLogger.Debug( "Пользователь отменил загрузку настроек комплекса  с сервера" );
            }


            // Создаем и заполняем главное меню
            BuildMainMenu( utm );

            /// Открытие навигатора документов
            FormNavigator fn = new FormNavigator();
            // The navigator is shown without MdiParent being set here.
            fn.Show();
        }

        /// <summary>
        /// Создание и заполнение главного меню
        /// </summary>
        /// <param name="toolbarManager"></param>
        public void BuildMainMenu( UltraToolbarsManager toolbarManager )
        {
            // Создаем объект главного меню
            UltraToolbar mainMenu = UToolbarsBuilder.CreateToolbarObject(toolbarManager, UToolbarType.MenuBarTool, "main_menu", "Главное меню программы");

            // Создаем и добавляем в объект элементы
            ToolBase
            btnWindow = UToolbarsBuilder.CreateToolBase(UToolsType.PopupMenuTool, "window", "&Окно"),
            btnWindowsList = UToolbarsBuilder.CreateToolBase(UToolsType.MdiWindowListTool, "mdilist", "Окна"),
            btnMdiStyle = UToolbarsBuilder.CreateToolBase(UToolsType.PopupMenuTool, "mdv_style", "&Отображать", null),
            btnMdiDefault = UToolbarsBuilder.CreateToolBase(UToolsType.OptionSetTool, "mds_default", "&Окна"),
            btnMdiTabbed = UToolbarsBuilder.CreateToolBase(UToolsType.OptionSetTool, "mds_tabbed", "&Вкладки");

            // Убедимся что одна из радио-кнопок выделена
            if ( SmartClientSettings.TabbedMdiView )
                ( btnMdiTabbed as StateButtonTool ).Checked = true;
            else
                ( btnMdiDefault as StateButtonTool ).Checked = true;


            // Добавляем объект меню в collection меню
            toolbarManager.Toolbars.Add( mainMenu );

            // Добавляем объекты кнопок в toolbarManager
            toolbarManager.Tools.AddRange(new ToolBase[] { btnWindow, btnWindowsList, btnMdiStyle, btnMdiDefault, btnMdiTabbed });

            // Обеспечиваем выбор только одной из опций (Радио-кнопочная группа с одинаковым именем)
            UToolbarsBuilder.AddOptionGroup(toolbarManager, "mdi_style", false, "mds_default", "mds_tabbed" );
            // Наполняем подменю
            UToolbarsBuilder.FillPopup(toolbarManager, "mdv_style", "mds_default", "mds_tabbed");
            // Наполняем подменю
            UToolbarsBuilder.FillPopup(toolbarManager, "window", "mdv_style", "mdilist");
            // Наполняем меню элементами
            UToolbarsBuilder.FillToolbar(toolbarManager, "main_menu", "window");

            // Работа с меню
            toolbarManager.ToolClick += new ToolClickEventHandler(utm_ToolClick);
        }

        /// <summary>
        /// Every menu tool routes here, so behaviour for each item is decided by the plugin from
        /// the tool key and not by this form.
        /// </summary>
        private void utm_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The two arguments fill the first two plugin parameters in ExecutePlugin: the form
            // name, then the key of the clicked tool (for example "mds_tabbed").
            ExecutePlugin( "SmartBudget.FormMenuCommand()", new object[2] { this.Name, e.Tool.Key } );
        }

        /// <summary>
        /// Вызов плагина
        /// </summary>
        /// <param name="pluginCallString"></param>
        /// <param name="args"></param>
        protected virtual void ExecutePlugin(string pluginCallString, object[] args)
        {
            string pluginName;

            // Разбор переданной строки на составляющие
            Utils.ExtractPluginArguments(pluginCallString, out pluginName);


            // Создаем объект плагина
            ClientLogger.Debug(String.Format("Получение интерфейса плагина [{0}].", pluginName));
            // When no plugin with this name is found, the click is only logged and nothing is
            // shown to the user.
            IPluginInterface i = AssemblyHandler.GetPluginInterface(pluginName);
            if (i == null)
            {
                ClientLogger.Debug(String.Format("Интерфейс не найден [{0}].", pluginName));
                return;
            }

            try
            {
                // Only the first custom attribute on the plugin's type is checked for
                // CallParametersAttribute.
                object[] attrs = i.GetType().GetCustomAttributes(false);
                CallParametersAttribute attr = attrs[0] as CallParametersAttribute;
                if (attr == null)
                {
                    MessageBox.Show("Ошибка получения параметров модуля.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ClientLogger.Error(String.Format("Ошибка получения параметров модуля (CallParametersAttribute == null) [{0}].", pluginName));
                    return;
                }
                // The number of comma-separated names sets the size of the argument array; for
                // example, "form,key" gives two slots. Any slots after the first two stay null.
                string[] pParams = attr.methodParams.Split(',');
                object[] pp = new object[pParams.Length];

                // Задание конкретных значений переменным
                pp[0] = args[0];
                pp[1] = args[1];

                // Выполнение плагина
                i.Execute(pp);
            }
            catch (Exception ex)
            {
                // Any exception while reading the attribute or running the plugin is shown and
                // logged together with the full call string.
                MessageBox.Show("Ошибка вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClientLogger.Error(String.Format("Ошибка вызова модуля [{0}].", pluginCallString), ex);
                return;
            }


        }


        /// <summary>
        /// Disabling the manager returns child forms to ordinary MDI windows; FormClosing stores
        /// this state for the next run.
        /// </summary>
        public void ShowMDITabbed( bool tabbed )
        {
            ultraTabbedMdiManager.Enabled = tabbed;
        }


        /// <summary>
        /// Saves the bounds and the current tab mode.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClientLogger.Debug( "Выход из SmartБюджет" );
            
            // Save
            SaveBounds();

            // Sync settings 
            SmartClientSettings.TabbedMdiView = ultraTabbedMdiManager.Enabled;
            // The tab mode is copied from the manager before saving, so a change made at runtime
            // persists.
            SmartClientSettings.Save( true );
        }

        
        #region Async file loading

        /// <summary>
        /// Completion callback of the ComplexData fetch.
        /// </summary>
        private void getComplexData_Completed( IManagableObject managable, object sender )
        {
            // The failure is only logged, and the title stays unprefixed.
            if (!ComplexData.Loaded)
            {
                // Show error
                ClientLogger.Error("Ошибка загрузки данных комплекса");
                // The Text setter adds the ComplexData.Title prefix now that Loaded is true, and
                // invokes onto the UI thread when needed.
                return;
            }

            // Update title
            Text = String.Format("[{0}@{1}::{2}]", SmartClientSettings.UserName, SmartClientSettings.SqlServer, SmartClientSettings.DataBase);
        }

        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // components holds the two Infragistics managers, so they are disposed together with
            // the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The dock areas match the 769×471 client size, and IsMdiContainer must
        /// be true for ultraTabbedMdiManager, whose MdiParent is this form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.ultraTabbedMdiManager = new Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager(this.components);
            this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FormMain_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormMain_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormMain_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormMain_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabbedMdiManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabbedMdiManager
            // 
            this.ultraTabbedMdiManager.AllowNestedTabGroups = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTabbedMdiManager.MdiParent = this;
            this.ultraTabbedMdiManager.SplitterWidth = 3;
            this.ultraTabbedMdiManager.TabGroupSettings.ScrollArrowStyle = Infragistics.Win.UltraWinTabs.ScrollArrowStyle.VisualStudio;
            this.ultraTabbedMdiManager.TabGroupSettings.ScrollButtons = ((Infragistics.Win.UltraWinTabbedMdi.DefaultableTabScrollButtons)((Infragistics.Win.UltraWinTabbedMdi.DefaultableTabScrollButtons.NextPrevious | Infragistics.Win.UltraWinTabbedMdi.DefaultableTabScrollButtons.FirstLast)));
            this.ultraTabbedMdiManager.TabGroupSettings.ShowTabListButton = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTabbedMdiManager.TabSettings.AllowDrag = Infragistics.Win.UltraWinTabbedMdi.MdiTabDragStyle.WithinAndAcrossGroups;
            this.ultraTabbedMdiManager.TabSettings.DisplayFormIcon = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTabbedMdiManager.TabSettings.HotTrack = Infragistics.Win.DefaultableBoolean.True;
            // 
            // utm
            // 
            this.utm.DesignerFlags = 1;
            this.utm.DockWithinContainer = this;
            // 
            // _FormMain_Toolbars_Dock_Area_Left
            // 
            this._FormMain_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormMain_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormMain_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormMain_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormMain_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._FormMain_Toolbars_Dock_Area_Left.Name = "_FormMain_Toolbars_Dock_Area_Left";
            this._FormMain_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 471);
            this._FormMain_Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
            // 
            // _FormMain_Toolbars_Dock_Area_Right
            // 
            this._FormMain_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormMain_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormMain_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormMain_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormMain_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(769, 0);
            this._FormMain_Toolbars_Dock_Area_Right.Name = "_FormMain_Toolbars_Dock_Area_Right";
            this._FormMain_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 471);
            this._FormMain_Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
            // 
            // _FormMain_Toolbars_Dock_Area_Top
            // 
            this._FormMain_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormMain_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormMain_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormMain_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormMain_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormMain_Toolbars_Dock_Area_Top.Name = "_FormMain_Toolbars_Dock_Area_Top";
            this._FormMain_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(769, 0);
            this._FormMain_Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
            // 
            // _FormMain_Toolbars_Dock_Area_Bottom
            // 
            this._FormMain_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormMain_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormMain_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormMain_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormMain_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 471);
            this._FormMain_Toolbars_Dock_Area_Bottom.Name = "_FormMain_Toolbars_Dock_Area_Bottom";
            this._FormMain_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(769, 0);
            this._FormMain_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(769, 471);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormMain_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "FormMain";
            this.Text = "Главная форма";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabbedMdiManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
