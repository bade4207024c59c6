/*
 * Shows one operation's tree in a window. The constructor ties an OperationTree to the operation
 * number. The Load handler starts bwGetTree, whose DoWork calls GetRelation off the UI thread. The
 * completed handler passes the first table of the result to ShowOperTree. ShowOperTree adds nodes
 * level by level through BuildSubTree, which puts every new node in one flat list so that later
 * rows can find their parent by index. Each node's Tag holds "link@code", which the journal button
 * splits to open the operation journal. Refresh clears the nodes and runs the Load handler again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Window bounds are restored in the constructor and saved in FormClosing, both through the
    /// base form's bound storage.
    /// </summary>
    public class FormOperationTree : BoundsStorableForm
    {
        private string m_operationNum;
        /// <summary>
        /// Created on the first search and kept for later searches. Entry 0 holds the search
        /// settings and entry 1 describes the searched field and the value.
        /// </summary>
        private List<string[]> m_searchParams;
        private OperationTree m_opTree;

        private LanvoNo.SmartBudget.KSCommon.StatusBarManager m_statusmanager;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
        private Infragistics.Win.UltraWinTree.UltraTree operTree;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationTree_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationTree_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationTree_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationTree_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ImageList buttonList;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private System.ComponentModel.BackgroundWorker bwGetTree;

        public FormOperationTree(string operNum)
        {
            LanvoNo.SmartBudget.KSCommon.ClientLogger.Debug("Создание экземпляра формы дерева операций");
            InitializeComponent();

            LoadBounds();

            this.m_operationNum = operNum;
            m_opTree = new OperationTree(m_operationNum);

            // The manager gets IsBusy as a callback, so it can ask whether the tree is still
            // loading.
            m_statusmanager = new KSCommon.StatusBarManager(statusBar, IsBusy);
        }

        private void FormOperationTree_Load(object sender, EventArgs e)
        {
            LanvoNo.SmartBudget.KSCommon.ClientLogger.Debug("Открытие(обновление) формы дерева операций");
            InitToolbar();

            bwGetTree.RunWorkerAsync();
            // Progress starts right after the worker is queued and runs alongside the server
            // request.
            m_statusmanager.StartProgress(Properties.Resources.ProgressOperationTree, false);

            
        }

        //Построение части дерева
        private int BuildSubTree(DataTable operTable, List<UltraTreeNode> treeNodes, int level)
        {
            // Picks every row whose LEVELS equals the current level. Parents must sit on a lower
            // level so that they are already in treeNodes.
            DataRow[] levelRow = operTable.Select(string.Format("LEVELS = {0}", level));
            foreach (DataRow rowOper in levelRow)
            {
                // link_self is a 1-based position in treeNodes, the order in which nodes were
                // added. For example, 3 gives index 2, the third node added. Zero or less gives -1
                // or lower, and the row becomes a root node.
                int linkSelf = int.Parse(rowOper["link_self"].ToString()) - 1;
                UltraTreeNode node;
                if (linkSelf>=0)
                {
                    node = treeNodes[linkSelf].Nodes.Add();
                    // The parent is expanded, so the loaded tree shows all its nodes open.
                    treeNodes[linkSelf].Expanded = true;
                }
                else
                {
                    node = operTree.Nodes.Add();
                }
                // The journal button reads this Tag back and splits it on '@'. A link or code that
                // itself contains '@' would shift the parts.
                node.Tag = string.Format("{0}@{1}", rowOper["link"], rowOper["code"]);

                // image_id values 4 to 7 get the child-document icon. Every other value, an empty
                // one included, gets the plain document icon.
                switch (rowOper["image_id"].ToString())
                {
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                        node.Override.NodeAppearance.Image = Properties.Resources.doc_child;
                        break;
                    default:
                        node.Override.NodeAppearance.Image = Properties.Resources.document;
                        break;

                }
                
                node.Text = rowOper["name"].ToString();
                treeNodes.Add(node);
            }
            // ShowOperTree adds up this count to know when every row has been placed.
            return levelRow.Length;
        }

        //Отображение дерева
        private void ShowOperTree(DataTable operTable)
        {
           try
           {
               List<UltraTreeNode> tArray = new List<UltraTreeNode>();

               int rowsLen = 0;
               int level = 0;
               // Levels are taken from 0 upward until the placed rows reach the table's row count.
               // For example, with 1 row on level 0 and 4 on level 1, the count goes 1 and then 5,
               // and the loop stops. An empty table builds nothing.
               while (rowsLen < operTable.Rows.Count)
               {
                   rowsLen += BuildSubTree(operTable, tArray, level);
                   level++;
               }

           }
           catch (Exception ex)
           {
               // Any failure while building, such as a bad link_self or a non-numeric value, is
               // logged and the form is closed with a message.
               LanvoNo.SmartBudget.KSCommon.ClientLogger.Error("Ошибка построения дерева операций", ex);
               DocumentSettingsCommon.AlertAndClose(this, "Ошибка построения дерева операций");
           }
              
               
              
                  
        }


        //------------------------------------------------------------------------
        //Проверка состояния состояния получения дерева операций
        private bool IsBusy()
        {
            // Returns false once the status bar is gone, so the status manager stops treating the
            // form as busy after disposal.
            if (statusBar == null || statusBar.IsDisposed)
            {
                return false;
            }
            else
            {
                return this.bwGetTree.IsBusy;
            }
        }
        //------------------------------------------------------------------------

        private void bwGetTree_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = m_opTree.GetRelation();                    
        }

        private void bwGetTree_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            global::KSCommon.Services.ServerResult result = e.Result as global::KSCommon.Services.ServerResult;
            // If ShowErrMsg returns true, the result was reported as an error and the form closes
            // without building a tree.
            if (KSCommon.Utils.ShowErrMsg(result, "Ошибка получения дерева операций. "))
            {
                this.Close();
                return;
            }
            // The result is expected to be a ServerQueryResult whose Data is a DataSet; only its
            // first table is used.
            ShowOperTree((((result as global::KSCommon.Services.ServerQueryResult).Data) 
                                as DataSet).Tables[0]);
        }

        //-------------------------- Toolbar ----------------------------------------------
        private void InitToolbar()
        {
            // Only search, journal and refresh stay in their designer state; these seven buttons
            // are turned off when the form loads.
            this.utm.Tools["newlistButton"].SharedProps.Enabled = false;
            this.utm.Tools["editButton"].SharedProps.Enabled = false;
            this.utm.Tools["deleteButton"].SharedProps.Enabled = false;
            this.utm.Tools["linkButton"].SharedProps.Enabled = false;
            this.utm.Tools["unlinkButton"].SharedProps.Enabled = false;
            this.utm.Tools["printButton"].SharedProps.Enabled = false;
            this.utm.Tools["unloadButton"].SharedProps.Enabled = false;
        }
        //---------------------------------------------------------------------------------

        private void FormOperationTree_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are saved before the form closes, so the next instance opens where this one
            // was.
            SaveBounds();
            LanvoNo.SmartBudget.KSCommon.ClientLogger.Debug("Закрытие формы причин браковок");
        }

        //поиск
        public bool Search(string[] settings, string[] searchData) 
        {

            UltraTreeNode beginNode = null;

            bool allFind;
            bool onlyDown;
            bool equally;
            bool ignoreCase;

            // settings[2] "1" starts the search from the active node, settings[1] "1" (honoured
            // only then) searches downward only, and settings[3] "1" ignores case. searchData[2]
            // "=" asks for an exact match and searchData[3] is the text.
            allFind = settings[2] == "1";
            onlyDown = allFind && (settings[1] == "1");
            equally = searchData[2] == "=";
            ignoreCase = (settings[3] == "1");       

            // Otherwise beginNode stays null and SearchInTree gets no start node.
            if (allFind && operTree.ActiveNode != null) 
            {
                beginNode = operTree.ActiveNode;
            }

            UltraTreeNode node = DocumentSettingsCommon.SearchInTree(operTree, beginNode, searchData[3],
                 onlyDown, equally, ignoreCase);

            if (node == null) return false;
            // The tree gets focus first, so the selected match is shown as active in the control.
            operTree.Focus();

            operTree.ActiveNode = node;
            node.Selected = true;
            node.BringIntoView(true);
            return true;
        }

        private void SearchValue()
        {
            if (m_searchParams == null)
            {
                m_searchParams = new List<string[]>();
                // The first entry has five slots and its last slot starts at "0". The second entry
                // names the column "Название" and the field NAME.
                m_searchParams.Add(new string[] {"", "", "", "", "0"});
                m_searchParams.Add(new string[] {"Название", "NAME", "", "", });
            }

            FormDocumentSettingsReferUtils fsearch = new FormDocumentSettingsReferUtils(ReferFormMode.Search,
                    m_searchParams, null);
            fsearch.ShowDialog();

            // The search runs only if the first slot of the settings equals "searchButton" after
            // the dialog closes; any other value skips it.
            if (m_searchParams[0][0] == "searchButton")
            {
                if (!Search(m_searchParams[0], m_searchParams[1]))
                    MessageBox.Show("Данные не найдены", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        

        private void utm_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                // Search is handled in its own switch and returns, so the second switch only sees
                // journal and refresh.
                case "searchButton":
                    {
                        SearchValue();
                        return;
                    }
                    
            }

            switch (e.Tool.Key)
            {
                case "journalButton":
                    {
                        // The journal needs a selected node whose Tag has the "link@code" form set
                        // by BuildSubTree.
                        if (operTree.ActiveNode == null)
                        {
                            MessageBox.Show("Выберите элемент дерева операций", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        string node = operTree.ActiveNode.Tag as string;
                        if (node == null)
                        {
                            MessageBox.Show("Отсутствуют даные журнала", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        string[] param = node.Split('@');
                        string nKey = param[0].Trim().ToLower();
                        // The journal opens only when the link part is neither empty nor the text
                        // "null", compared after trimming and lower-casing. Otherwise the click
                        // does nothing.
                        if (nKey != "null" && nKey!="")
                        {
                            FormOperationJournal frmJournal = new FormOperationJournal(param[0],param[1]);
                            frmJournal.ShowDialog();
                        }
                        
                        return;
                    }
                case "refreshButton":
                    {
                        // Ignored while a load is running, so two workers never fill the tree at
                        // once. Clearing first stops the new load from adding nodes next to the
                        // old ones.
                        if (this.bwGetTree.IsBusy) return;
                        this.operTree.Nodes.Clear();
                        FormOperationTree_Load(null,null);
                        return;
                    }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer components container, which owns the toolbar manager and the
            // image list.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a toolbar of ten buttons whose images come from buttonList by key, the tree, and
        /// a three-panel status bar. It also wires the toolbar click, worker, Load and FormClosing
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("newListButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("deleteButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("linkButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("unlinkButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("searchButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("journalButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("printButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("unloadButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("refreshButton");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("newListButton");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editButton");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("deleteButton");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("linkButton");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("unlinkButton");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("searchButton");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("journalButton");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("printButton");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("unloadButton");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("refreshButton");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOperationTree));
            this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.buttonList = new System.Windows.Forms.ImageList(this.components);
            this._FormOperationTree_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormOperationTree_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormOperationTree_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FormOperationTree_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.operTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.bwGetTree = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.operTree)).BeginInit();
            this.SuspendLayout();
            // 
            // utm
            // 
            this.utm.DesignerFlags = 1;
            this.utm.DockWithinContainer = this;
            this.utm.ImageListSmall = this.buttonList;
            this.utm.LockToolbars = true;
            this.utm.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.utm.ShowFullMenusDelay = 500;
            this.utm.ShowQuickCustomizeButton = false;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "mainToolbar";
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            buttonTool4.InstanceProps.IsFirstInGroup = true;
            buttonTool6.InstanceProps.IsFirstInGroup = true;
            buttonTool10.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                buttonTool1,
                buttonTool2,
                buttonTool3,
                buttonTool4,
                buttonTool5,
                buttonTool6,
                buttonTool7,
                buttonTool8,
                buttonTool9,
                buttonTool10});
            this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
                ultraToolbar1});
            this.utm.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.utm.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.utm.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.utm.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.utm.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.utm.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.utm.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance1.Image = "Window_New.gif";
            buttonTool11.SharedProps.AppearancesSmall.Appearance = appearance1;
            buttonTool11.SharedProps.Caption = "Новый список";
            appearance2.Image = "edit.gif";
            buttonTool12.SharedProps.AppearancesSmall.Appearance = appearance2;
            buttonTool12.SharedProps.Caption = "Изменить";
            appearance3.Image = "delete.gif";
            buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool13.SharedProps.Caption = "Удалить";
            appearance4.Image = "rel_add.gif";
            buttonTool14.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool14.SharedProps.Caption = "Привязать документ";
            appearance5.Image = "rel_del.gif";
            buttonTool15.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool15.SharedProps.Caption = "Отвязать документ";
            appearance6.Image = "search.gif";
            buttonTool16.SharedProps.AppearancesSmall.Appearance = appearance6;
            buttonTool16.SharedProps.Caption = "Поиск...";
            appearance7.Image = "Journal.gif";
            buttonTool17.SharedProps.AppearancesSmall.Appearance = appearance7;
            buttonTool17.SharedProps.Caption = "Системный журнал";
            appearance8.Image = "print.gif";
            buttonTool18.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool18.SharedProps.Caption = "Печать документа";
            appearance9.Image = "Structure.gif";
            buttonTool19.SharedProps.AppearancesSmall.Appearance = appearance9;
            buttonTool19.SharedProps.Caption = "Выгрузка структуры документа";
            appearance10.Image = "refresh.gif";
            buttonTool20.SharedProps.AppearancesSmall.Appearance = appearance10;
            buttonTool20.SharedProps.Caption = "Обновить";
            this.utm.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                buttonTool11,
                buttonTool12,
                buttonTool13,
                buttonTool14,
                buttonTool15,
                buttonTool16,
                buttonTool17,
                buttonTool18,
                buttonTool19,
                buttonTool20});
            this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utm_ToolClick);
            // 
            // buttonList
            // 
            this.buttonList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonList.ImageStream")));
            this.buttonList.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonList.Images.SetKeyName(0, "Window_New.gif");
            this.buttonList.Images.SetKeyName(1, "edit.gif");
            this.buttonList.Images.SetKeyName(2, "delete.gif");
            this.buttonList.Images.SetKeyName(3, "rel_add.gif");
            this.buttonList.Images.SetKeyName(4, "rel_del.gif");
            this.buttonList.Images.SetKeyName(5, "search.gif");
            this.buttonList.Images.SetKeyName(6, "Journal.gif");
            this.buttonList.Images.SetKeyName(7, "print.gif");
            this.buttonList.Images.SetKeyName(8, "Structure.gif");
            this.buttonList.Images.SetKeyName(9, "refresh.gif");
            // 
            // _FormOperationTree_Toolbars_Dock_Area_Left
            // 
            this._FormOperationTree_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormOperationTree_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormOperationTree_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormOperationTree_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormOperationTree_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._FormOperationTree_Toolbars_Dock_Area_Left.Name = "_FormOperationTree_Toolbars_Dock_Area_Left";
            this._FormOperationTree_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 377);
            this._FormOperationTree_Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
            // 
            // _FormOperationTree_Toolbars_Dock_Area_Right
            // 
            this._FormOperationTree_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormOperationTree_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormOperationTree_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormOperationTree_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormOperationTree_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(570, 23);
            this._FormOperationTree_Toolbars_Dock_Area_Right.Name = "_FormOperationTree_Toolbars_Dock_Area_Right";
            this._FormOperationTree_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 377);
            this._FormOperationTree_Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
            // 
            // _FormOperationTree_Toolbars_Dock_Area_Top
            // 
            this._FormOperationTree_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormOperationTree_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormOperationTree_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormOperationTree_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormOperationTree_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormOperationTree_Toolbars_Dock_Area_Top.Name = "_FormOperationTree_Toolbars_Dock_Area_Top";
            this._FormOperationTree_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(570, 23);
            this._FormOperationTree_Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
            // 
            // _FormOperationTree_Toolbars_Dock_Area_Bottom
            // 
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 400);
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.Name = "_FormOperationTree_Toolbars_Dock_Area_Bottom";
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(570, 0);
            this._FormOperationTree_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
            // 
            // operTree
            // 
            this.operTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.operTree.Location = new System.Drawing.Point(6, 27);
            this.operTree.Name = "operTree";
            this.operTree.Size = new System.Drawing.Size(558, 371);
            this.operTree.TabIndex = 4;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 400);
            this.statusBar.Name = "statusBar";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel2.ProgressBarInfo.Label = "Кэширование";
            ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
            ultraStatusPanel2.ProgressBarInfo.Value = 50;
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            ultraStatusPanel2.Width = 300;
            ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel3.ToolTipText = "Расчетный период";
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
                ultraStatusPanel1,
                ultraStatusPanel2,
                ultraStatusPanel3});
            this.statusBar.Size = new System.Drawing.Size(570, 23);
            this.statusBar.TabIndex = 9;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // bwGetTree
            // 
            this.bwGetTree.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwGetTree_DoWork);
            this.bwGetTree.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwGetTree_RunWorkerCompleted);
            // 
            // FormOperationTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 423);
            this.Controls.Add(this.operTree);
            this.Controls.Add(this._FormOperationTree_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormOperationTree_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormOperationTree_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormOperationTree_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.statusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormOperationTree";
            this.Text = "Информация по операции";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOperationTree_FormClosing);
            this.Load += new System.EventHandler(this.FormOperationTree_Load);
            ((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.operTree)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
