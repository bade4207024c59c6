/*
 * Builds a report-parameter window from a settings DataSet fetched from the server, then runs the
 * report through a chain of three background workers. In interactive mode the Load handler stacks
 * up to four panels inside pnlContainer: filter controls, dictionary selections, an editable level
 * tree and a grouping picker. The panels are found again by the names panel1 to panel4, and a
 * "Создать" button turns their state into request parameters. In external mode, with no report
 * name, the form stays hidden and starts the report at once. Exec_Report starts bwGetRepData; its
 * completion handler checks the data and starts bwGenDBF (DBF export and template download), whose
 * completion starts bwCallExcl for the Excel step. reportData, groupTable1, fmProgress and topPos
 * are shared across these steps, and each completion handler closes the progress window that the
 * previous step opened.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Shared;
using Infragistics.Win;
using LanvoNo.SmartBudget.KSCommon;
using System.IO;
using LanvoNo.SmartBudget.Classes;
using System.Deployment.Application;
using LanvoNo.SmartBudget.WelraLor;
using ICSharpCode.SharpZipLib.Zip;

namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Summary description for LanvoNo.SmartBudget.Forms.FormReport.
    /// </summary>
    public class FormReport : LanvoNo.SmartBudget.Classes.BoundsStorableForm
    {
        #region DECLARATIONS

        /// <summary>
        /// The width handed to each panel, the tree and the group panel. createQueryOtbors1
        /// overwrites it with the widened panel width, and createButton sizes the form from
        /// whatever value it holds at that point.
        /// </summary>
        int panLength = 600; // длина панели для элементов отчета
        /// <summary>
        /// Pixels per character used to estimate widths; e.g. a three-character caption "..." gets
        /// a button 3*8+20 = 44 px wide, and getMaxLength multiplies name lengths by it.
        /// </summary>
        int fontSize = 8;
        /// <summary>
        /// Button height; rows in the selection and group panels are laid out btnHeight+5 = 35 px
        /// apart, and createGroup sizes its panel from it.
        /// </summary>
        int btnHeight = 30;
        /// <summary>
        /// Vertical gap between stacked panels and the margin added to panel and form sizes.
        /// </summary>
        int panFreeSpace = 15;
        /// <summary>
        /// Set by bwGenDBF_DoWork when an InvalidOperationException is caught; showErrNastr reads
        /// it to pick the dll message instead of the settings message.
        /// </summary>
        bool dllError = false;
        /// <summary>
        /// In external mode this comes from the constructor; in interactive mode FormReport_Load
        /// sets it from the class row. Exec_Report always sends this field, not the repCode carried
        /// in the button's ReportArg.
        /// </summary>
        string repCode = "";

        /// <summary>
        /// Set only in external mode and passed as the links argument of the ReportArg that Load
        /// builds; a non-empty links value makes createParams skip reading the panels.
        /// </summary>
        string links = "";
        /// <summary>
        /// Filled by getReportSettingsList, so it stays empty in external mode; passed to every
        /// ReportArg as the gate link.
        /// </summary>
        string repLink = "";

        /// <summary>
        /// Null marks external mode. The completion handlers test it to decide between re-enabling
        /// the "btnExecRep" button and closing the form.
        /// </summary>
        DataSet dsReportSettings = null;
        /// <summary>
        /// Written on the worker thread by BwGetRepData_DoWork, then read on the UI thread by
        /// BwGetRepData_RunWorkerCompleted and again by bwGenDBF_DoWork.
        /// </summary>
        DataSet reportData = null;

        /// <summary>
        /// The grouping chosen in FormGroup, or a copy of the settings' GroupTable made by
        /// Exec_Report; bwGenDBF_DoWork adds a copy of it to the exported data as "data1".
        /// </summary>
        DataTable groupTable1 = null;

        /// <summary>
        /// Public flag cleared when the report settings cannot be fetched; the constructor still
        /// finishes and the form is still built.
        /// </summary>
        public bool correct = true;
        /// <summary>
        /// Running vertical offset inside panel1. Each createNastr call adds the height it used, so
        /// controls created later sit below earlier ones. It accumulates for the life of the form
        /// instance.
        /// </summary>
        int topPos = 0;

        private System.ComponentModel.Container components = null;
        private System.ComponentModel.BackgroundWorker bwGetRepData;
        private System.ComponentModel.BackgroundWorker bwGenDBF;
        private System.ComponentModel.BackgroundWorker bwCallExcl;
        private Panel pnlContainer;
        /// <summary>
        /// The progress window of whichever worker step is running; every RunWorkerCompleted
        /// handler closes it before deciding the next step.
        /// </summary>
        private FormMessage fmProgress;

        #endregion DECLARATIONS

        #region CTOR
        /// <summary>
        /// gateLink identifies the report on the server, repName is its display name, code is the
        /// report code. An empty repName selects the hidden external-print mode.
        /// </summary>
        public FormReport(string gateLink, string repName, string code)
        {
            this.InitializeComponent();

            if (!LanvoNo.SmartBudget.WelraLor.Misc.IsStringEmpty(repName))
            {
                dsReportSettings = getReportSettingsList(gateLink, repName);
                // A null result means either no manager could be prepared or the downloaded object
                // was not a DataSet. The form is still shown, and Load then takes the external
                // branch because dsReportSettings is null.
                if (dsReportSettings == null)
                {
                    ClientLogger.Error("Ошибка при получени настроек отчета");
                    MessageBox.Show("Ошибка при получени настроек отчета", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    correct = false;
                }

                this.Text = repName;

            }
            else
            {
                // External mode: the form is made invisible (zero opacity, minimized, not in the
                // taskbar). FormReport_Load sees the null settings and calls Exec_Report directly,
                // and the completion handlers close the form when the report is done.
                dsReportSettings = null;
                repCode = code;
                links = gateLink;

                this.Opacity = 0;
                this.WindowState = FormWindowState.Minimized;
                this.ShowInTaskbar = false;
            }

            // забиваем размеры и позиции формы
            this.LoadBounds();
        }
        #endregion CTOR

        #region Function Section

        /// <summary>
        /// Fetches the parameter layout for a report. It returns the managed DataSet, or null when
        /// PrepareManager gives no manager or the object is not a DataSet; only the latter case
        /// shows a message. repLink is recorded whichever way it goes.
        /// </summary>
        private DataSet getReportSettingsList(string gateLink, string repName)
        {
            DataSet ds = null;

            ObjectManagerParams par = new ObjectManagerParams();
            par.connectionString = SmartClientSettings.ConnectionString;
            // Cache file in the REPS directory named after the gate link, e.g. gateLink "17" gives
            // report_17.xml; isDownloadForced asks for a fresh download each time.
            par.fileName = string.Format(@"{0}\report_{1}.xml", Mapper.DirPath("REPS"), gateLink);
            par.isDownloadForced = true;
            par.operationArguments = new string[] { gateLink, repName, SmartClientSettings.UserName };

            ReportManager mng = ReportManager.GetReportManager(par);

            ObjectManager om = ObjectManager.PrepareManager(mng);
            if (om != null)
            {
                ds = om.GetManagedObject() as DataSet;
                if (ds == null)
                {
                    MessageBox.Show("Печать возможна только при установленной связи с сервером!");
                }
            }

            // Stored even when the fetch failed, so later ReportArg objects carry the same gate
            // link.
            repLink = gateLink;

            return ds;
        }

        /// <summary>
        /// Adds the grouping panel "panel4" when the settings contain a row with obj_code
        /// 'SQUERY_GROUP'. The panel holds a caption and a "..." button that opens FormGroup, and
        /// it is placed below the lowest panel that exists: panel3, else panel2, else panel1.
        /// </summary>
        private void createGroup(DataSet ds, int length)
        {
            DataRow[] drr = ds.Tables[0].Select("obj_code='SQUERY_GROUP'");
            if (drr.Length > 0)
            {
                Panel panGroup = new Panel();
                panGroup.BorderStyle = BorderStyle.Fixed3D;
                if (pnlContainer.Controls["panel3"] != null)
                {
                    panGroup.Top = pnlContainer.Controls["panel3"].Top + pnlContainer.Controls["panel3"].Height + panFreeSpace;
                    panGroup.Left = pnlContainer.Controls["panel3"].Left;
                }
                else if (pnlContainer.Controls["panel2"] != null)
                {
                    panGroup.Top = pnlContainer.Controls["panel2"].Top + pnlContainer.Controls["panel2"].Height + panFreeSpace;
                    panGroup.Left = pnlContainer.Controls["panel2"].Left;
                }
                else if (pnlContainer.Controls["panel1"] != null)
                {
                    panGroup.Top = pnlContainer.Controls["panel1"].Top + pnlContainer.Controls["panel1"].Height + panFreeSpace;
                    panGroup.Left = pnlContainer.Controls["panel1"].Left;
                }
                else
                {
                    panGroup.Top = panFreeSpace;
                    panGroup.Left = 10;
                }

                // Height reserves one button row per group row plus one; e.g. one matching row
                // gives (1+1)*30+15 = 75 px before AutoSize grows it.
                panGroup.Height = (drr.Length + 1) * btnHeight + panFreeSpace;
                panGroup.Width = panLength;
                panGroup.Name = "panel4";
                panGroup.AutoSize = true;

                this.pnlContainer.Controls.Add(panGroup);

                Label label = new Label();
                label.Text = " " + drr[0]["name"].ToString() + " ";
                label.Width = label.Text.Length * fontSize + 20;
                // Rows are three controls wide, so Controls.Count/3 truncated gives the row index.
                // Here the panel is empty, so the label goes to 0*35+15 = 15 and the button to
                // 0*35+10 = 10.
                label.Top = ((int)Math.Truncate(panGroup.Controls.Count / 3.0) * (btnHeight + 5)) + 15;
                label.Left = 10;
                panGroup.Controls.Add(label);

                string caption = "...";
                Button btn = new Button();
                btn.Text = caption;
                btn.Width = btn.Text.Length * fontSize + 20;
                btn.Height = btnHeight;
                btn.Top = (int)Math.Truncate(panGroup.Controls.Count / 3.0) * (btnHeight + 5) + 10;
                btn.Left = label.Left + label.Width + 20;
                // The button name carries the group row's link after the five-character prefix
                // "GROUP"; btn_Click1 cuts the prefix off again with Substring(5).
                btn.Name = "GROUP" + drr[0]["link"].ToString();
                // The tag starts as the settings' GroupTable. After a confirmed dialog it is
                // replaced with the edited table, so the next click reopens the dialog with the
                // user's last choice.
                btn.Tag = dsReportSettings.Tables["GroupTable"];
                btn.Click += new System.EventHandler(btn_Click1);

                panGroup.Controls.Add(btn);
            }
        }

        /// <summary>
        /// Opens FormGroup for the table stored in the button's Tag. On OK it keeps a copy of the
        /// dialog's "groupTable1" in the field groupTable1 and in the tag, renamed to "groupTable".
        /// </summary>
        private void btn_Click1(Object sender, EventArgs e)
        {
            DataTable dt = (sender as Button).Tag as DataTable;

            // добавляем дополнительные колонки для вывода дерева для группы
            if (dt.Columns["link_up"] == null)
            {
                // The link_up column is added only once per table and only row 0 receives a value.
                // For a button named "GROUP42", Substring(5) yields "42".
                dt.Columns.Add("link_up");
                dt.Rows[0]["link_up"] = (sender as System.Windows.Forms.Button).Name.Substring(5);
            }

            FormGroup formGrp = new FormGroup(dt);
            if (formGrp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Copy detaches the result from the dialog's DataSet, so it can be stored and
                // later serialized by Exec_Report independently of FormGroup.
                groupTable1 = formGrp.DsGroup.Tables["groupTable1"].Copy();
                (sender as Button).Tag = groupTable1;
                ((sender as Button).Tag as DataTable).TableName = "groupTable";
            }
        }

        /// <summary>
        /// здесь создается панель параметров
        /// </summary>
        private void FormReport_Load(object sender, EventArgs e)
        {
            // Non-null settings mean interactive mode: build the parameter panels. Null means
            // external mode: run the report immediately.
            if (dsReportSettings != null)
            {
                // Needs at least two tables, since the property rows in Tables[1] are read by
                // createNastr and getMaxLength, and at least one row in Tables[0], because row 0
                // decides the report kind.
                if (dsReportSettings.Tables.Count > 1 && dsReportSettings.Tables[0].Rows.Count > 0)
                {
                    // dsReportSettings.Tables[0].Rows[0] - это набор параметров к отчету
                    // может принимать два закоднированных значения                    

                    bool isSquery = dsReportSettings.Tables[0].Rows[0]["OBJ_CODE"].ToString().StartsWith("SQUERY_");

                    // The order matters. Each builder positions its panel below the ones already
                    // added (panel1, then panel2, panel3, panel4), and createButton is placed
                    // below whichever of them exist.
                    createCommonControl(dsReportSettings, isSquery, panLength);
                    createOtbors(dsReportSettings, isSquery, panLength);
                    createTree(dsReportSettings, isSquery, panLength);
                    createGroup(dsReportSettings, panLength);

                    // определем код отчета
                    DataRow[] classRows = dsReportSettings.Tables[0].Select("[CLASS_CODE]='SQUERY_CLASS'");
                    // The report code comes from the first 'SQUERY_CLASS' row, falling back to the
                    // first 'QUERY_CLASS' row; classRows[0] needs one of the two to exist.
                    if (classRows.Length == 0)
                    {
                        classRows = dsReportSettings.Tables[0].Select("[CLASS_CODE]='QUERY_CLASS'");
                    }

                    repCode = classRows[0]["OBJ_CODE"].ToString();

                    createButton(repCode);
                }
                else
                {
                    showErrNastr();
                }
            }
            else
            {
                // внешний вызов печати               
                Button btn = new Button();
                // In external mode the Button is never shown. It only carries the ReportArg into
                // Exec_Report, which reads the sender's Tag and then disables it.
                string path = Path.GetDirectoryName(Application.ExecutablePath);

                byte[] zipTreeResult = null;

                // links holds the gate link here, so createParams skips reading panels that were
                // never built.
                ReportArg rArg = new ReportArg(LanvoNo.SmartBudget.KSCommon.SmartClientSettings.UserName, LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ConnectionString, repCode, links, LanvoNo.SmartBudget.KSCommon.Mapper.RepPath(), path + "DBF", zipTreeResult, null, repLink);

                btn.Tag = rArg;
                Exec_Report(btn, null);
            }

        }

        /// <summary>
        /// Turns the form state into request arguments. When rArg.links is empty (the interactive
        /// button) it walks panel1 and panel2 and encodes each control as "name=value;" pairs. When
        /// links is set, both strings stay empty.
        /// </summary>
        private LanvoNo.SmartBudget.KSCommon.ObjectManagerParams createParams(ReportArg rArg)
        {
            string userFilterCtrls = "";
            string otborCtrls = "";
            // это вызов с отчетника
            if (rArg.links == null || rArg.links == "")
            {
                #region контрол - фильтры переодов и прочая ересь

                if (pnlContainer.Controls["panel1"] != null)
                {
                    foreach (Control c in pnlContainer.Controls["panel1"].Controls)
                    {
                        // The switch uses the lower-cased full type name, so only these exact
                        // WinForms types are encoded; labels and other controls in panel1 add
                        // nothing.
                        switch (c.GetType().ToString().ToLower())
                        {
                            case "system.windows.forms.datetimepicker":
                                // A DateTimePicker is sent as its displayed text, e.g. "d1="
                                // followed by the short date and ";".
                                userFilterCtrls += c.Name + "=" + c.Text.ToString() + ";";
                                break;

                            case "system.windows.forms.textbox":
                                // Text box values are wrapped in doubled single quotes; a box
                                // "acc" holding 12 gives "acc=''12'';".
                                userFilterCtrls += c.Name + "=''" + c.Text.ToString() + "'';";
                                break;

                            case "system.windows.forms.combobox":
                                // Combo boxes send the 1-based selected index, so the second item
                                // gives "=2"; with nothing selected SelectedIndex is -1 and the
                                // value sent is 0.
                                int index = ((c as ComboBox).SelectedIndex + 1);
                                userFilterCtrls += c.Name + "=" + index + ";";
                                break;

                            case "system.windows.forms.checkbox":
                                if ((c as CheckBox).Checked)
                                {
                                    userFilterCtrls += c.Name + "=1;";
                                }
                                else
                                {
                                    userFilterCtrls += c.Name + "=0;";
                                }
                                break;

                            case "system.windows.forms.groupbox":
                                // ищем выделенный объект
                                int j = 0;
                                // Only the checked radio button contributes, as its 1-based
                                // position in the group; e.g. the third radio checked gives
                                // "name=3;". The cast assumes every child of the group box is a
                                // RadioButton.
                                foreach (Control cc in c.Controls)
                                {
                                    if ((cc as RadioButton).Checked)
                                    {
                                        userFilterCtrls += c.Name + "=" + (j + 1) + ";";
                                    }
                                    ++j;
                                }
                                break;
                        }
                    }
                }

                #endregion контрол - фильтры переодов и прочая ересь

                #region контрол - отборы

                if (pnlContainer.Controls["panel2"] != null)
                {
                    foreach (Control c in pnlContainer.Controls["panel2"].Controls)
                    {
                        if (c.GetType().ToString().ToLower() == "system.windows.forms.button")
                        {
                            // Each selection button in panel2 adds its name and the
                            // comma-separated links stored in its OtborArg, e.g.
                            // "SQUERY_OTBOR0=5,7;". Labels in that panel are skipped by the type
                            // test.
                            otborCtrls += c.Name + "=" + (c.Tag as OtborArg).OtborArr + ";";
                        }
                    }
                }

                #endregion контрол - отборы
            }

            LanvoNo.SmartBudget.KSCommon.ObjectManagerParams par = new LanvoNo.SmartBudget.KSCommon.ObjectManagerParams();
            par.connectionString = SmartClientSettings.ConnectionString;
            // The cached data file is named after the report code, e.g. code "R1" gives
            // report_data_R1.xml.
            par.fileName = Mapper.FilePath(string.Format("report_data_{0}.xml", rArg.repCode));
            par.isDownloadForced = true;
            // The positional order of this array is what the server-side manager receives; the
            // form caption (Text) is sent between the selection string and the serialized tree,
            // and the last slot is the literal "null".
            par.operationArguments = new string[] { rArg.userName, rArg.connectionString, rArg.repCode, rArg.links, rArg.pathTempl, rArg.pathDbf, userFilterCtrls, otborCtrls, Text, rArg.tree, rArg.currTree, rArg.currGroup, rArg.gateLink, "null" };

            return par;
        }

        /// <summary>
        /// Flattens the level tree into a table of seven columns. For each top-level node its child
        /// items are written first and then the level's own row, so a level with two items yields
        /// three rows, in the order item, item, level.
        /// </summary>
        private DataTable getTree(UltraTree ut)
        {
            DataTable dtResult = new DataTable("Tree");

            // параметры уровня
            dtResult.Columns.Add("Link");
            dtResult.Columns.Add("Checked");
            dtResult.Columns.Add("Name");
            dtResult.Columns.Add("Record");
            dtResult.Columns.Add("Link_self");
            dtResult.Columns.Add("Link_up");
            dtResult.Columns.Add("Orders");

            // Only two depths are read: top-level nodes (levels) and their direct children
            // (items); deeper nodes are not written.
            foreach (UltraTreeNode utnLevel in ut.Nodes)
            {
                foreach (UltraTreeNode utn in utnLevel.Nodes)
                {
                    addRow(dtResult, utn);
                }

                // добавляем описание текущего уровня
                addRow(dtResult, utnLevel);
            }

            return dtResult;
        }

        /// <summary>
        /// Builds one row: Key, checked state encoded as 1, 0 or -1, Text, Tag as the record, the
        /// parent key for items, the tree's Tag as Link_up, and the node index as Orders for levels
        /// only.
        /// </summary>
        private void addRow(DataTable result, UltraTreeNode utn)
        {
            object[] values = new object[7];
            values[0] = utn.Key;

            // -1 (Indeterminate) is the state the invert menu command sets on an item; createTree
            // decodes the same three values when it rebuilds the tree.
            switch (utn.CheckedState)
            {
                case CheckState.Checked:
                    values[1] = 1;
                    break;

                case CheckState.Unchecked:
                    values[1] = 0;
                    break;

                case CheckState.Indeterminate:
                    values[1] = -1;
                    break;
            }

            values[2] = utn.Text;

            if (utn.Parent != null)
            {
                values[3] = utn.Tag;
                values[4] = utn.Parent.Key;
                values[6] = null;
            }
            else
            {
                // только для уровня
                values[3] = utn.Tag;
                values[4] = null;
                values[6] = utn.Index;
            }

            // utn.Control.Tag is the tree's Tag, set in createTree from the first
            // TreeSelectedItems row's link_up, so every row carries the same value.
            values[5] = utn.Control.Tag;

            result.Rows.Add(values);
        }

        /// <summary>
        /// Builds "panel3" with an UltraTree named "ReportTree" from the TreeSelectedItems table.
        /// Rows with a null link_self become top-level levels, the others become items under the
        /// level whose key equals their link_self.
        /// </summary>
        private void createTree(DataSet dsReportSettings, bool isSquery, int panLength)
        {
            if (dsReportSettings.Tables["TreeSelectedItems"] != null)
            {
                Panel panelTree = new Panel();
                // The tree goes under panel2 if present, else under panel1, else at the top of the
                // container.
                Control panelAbove = pnlContainer.Controls["panel2"] ?? pnlContainer.Controls["panel1"];
                if (panelAbove != null)
                {
                    panelTree.Top = panelAbove.Top + panelAbove.Height + panFreeSpace;
                    panelTree.Left = panelAbove.Left;
                }
                else
                {
                    panelTree.Top = panFreeSpace;
                    panelTree.Left = 10;
                }

                Infragistics.Win.UltraWinTree.UltraTree tree = new Infragistics.Win.UltraWinTree.UltraTree();
                if (dsReportSettings.Tables["TreeSelectedItems"].Rows.Count > 0)
                {
                    tree.Tag = dsReportSettings.Tables["TreeSelectedItems"].Rows[0]["link_up"];
                }

                foreach (DataRow dr in dsReportSettings.Tables["TreeSelectedItems"].Rows)
                {
                    UltraTreeNode tn = new UltraTreeNode(dr["link"].ToString(), dr["name"].ToString());
                    tn.Tag = dr["record"];
                    tn.Override.NodeStyle = NodeStyle.CheckBox;

                    // Check states arrive as strings; any value other than "0", "1" or "-1" is
                    // treated as unchecked.
                    switch (dr["checked"].ToString())
                    {
                        case "0":
                            tn.CheckedState = CheckState.Unchecked;
                            break;

                        case "1":
                            tn.CheckedState = CheckState.Checked;
                            break;

                        case "-1":
                            tn.CheckedState = CheckState.Indeterminate;
                            break;

                        default:
                            tn.CheckedState = CheckState.Unchecked;
                            break;
                    }
                    // Only level nodes get LabelEdit, which the "Переименовать" menu command
                    // relies on.
                    if (dr["link_self"] == System.DBNull.Value)
                    {
                        tn.Override.LabelEdit = DefaultableBoolean.True;
                        tree.Nodes.Add(tn);
                    }
                    else
                    {
                        // Looks up the level by key, so a level row must come before its items in
                        // the table; otherwise the indexer has no such node.
                        tree.Nodes[dr["link_self"].ToString()].Nodes.Add(tn);
                    }
                }

                tree.Width = panLength;
                // Wired to Click rather than a mouse event, so treeRightClick casts the EventArgs
                // to MouseEventArgs to find out which button was pressed.
                tree.Click += new System.EventHandler(treeRightClick);
                tree.Name = "ReportTree";
                panelTree.Controls.Add(tree);
                panelTree.Name = "panel3";
                panelTree.AutoSize = true;
                pnlContainer.Controls.Add(panelTree);
            }
        }

        /// <summary>
        /// Shows a context menu for a right click. A level node gets the full level menu, an item
        /// node gets the item menu, and empty space offers only "new level" and "add element". The
        /// clicked node, or the tree itself, is stored in the menu's Tag.
        /// </summary>
        private void treeRightClick(object sender, EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            if (me.Button == MouseButtons.Right)
            {
                ContextMenu cm = new ContextMenu();
                UltraTreeNode utn = ((UltraTree)sender).GetNodeFromPoint(me.Location);
                if (utn != null)
                {
                    if (utn.Parent == null)
                    {
                        cm.MenuItems.Clear();
                        cm.MenuItems.Add("Новый уровень", new System.EventHandler(newLevel));
                        cm.MenuItems.Add("Переименовать", new System.EventHandler(rename));
                        cm.MenuItems.Add("Удалить", new System.EventHandler(delete));
                        cm.MenuItems.Add("Добавить элемент", new System.EventHandler(addElem));
                        cm.MenuItems.Add("Перенести элементы в другой уровень", new System.EventHandler(moveItems));
                        cm.MenuItems.Add("Скопировать элементы в другой уровень", new System.EventHandler(copyItems));
                        cm.MenuItems.Add("Переместить уровень вверх", new System.EventHandler(upLevel));
                        cm.MenuItems.Add("Переместить уровень вниз", new System.EventHandler(downLevel));
                        // Every menu handler reaches its target through (sender as
                        // MenuItem).Parent.Tag, i.e. this ContextMenu's Tag.
                        cm.Tag = utn;

                        cm.Show((sender as Control), me.Location);
                    }
                    else
                    {
                        cm.MenuItems.Clear();
                        cm.MenuItems.Add("Новый уровень", new System.EventHandler(newLevel));
                        cm.MenuItems.Add("Удалить", new System.EventHandler(delete));
                        cm.MenuItems.Add("Добавить элемент", new System.EventHandler(addElem));
                        cm.MenuItems.Add("Перенести элемент в другой уровень", new System.EventHandler(moveItem));
                        cm.MenuItems.Add("Скопировать элемент в другой уровень", new System.EventHandler(copyItem));
                        cm.MenuItems.Add("Инвертировать сумму по этому элементу", new System.EventHandler(invert));
                        cm.Tag = utn;

                        cm.Show((sender as Control), me.Location);
                    }
                }
                else
                {
                    cm.MenuItems.Clear();
                    cm.MenuItems.Add("Новый уровень", new System.EventHandler(newLevel));
                    cm.MenuItems.Add("Добавить элемент", new System.EventHandler(addElem));
                    // On empty space the tree itself is the target. newLevel and addElem test for
                    // an UltraTree tag to tell this case from a clicked node.
                    cm.Tag = pnlContainer.Controls["panel3"].Controls["ReportTree"] as UltraTree;

                    cm.Show((sender as Control), me.Location);
                }
            }
        }

        /// <summary>
        /// Adds a checked, editable top-level node captioned "Новый уровень" with a random numeric
        /// key. The record tag comes from the first TreeCaption row when there is one.
        /// </summary>
        private void newLevel(object sender, EventArgs e)
        {
            bool flag = false;
            Random rnd = new Random();
            // New levels take their record from the first TreeCaption row when that row exists.
            string levelRecord = null;
            if (dsReportSettings.Tables["TreeCaption"] != null && dsReportSettings.Tables["TreeCaption"].Rows.Count > 0)
            {
                levelRecord = dsReportSettings.Tables["TreeCaption"].Rows[0]["Record"].ToString();
            }
            // If Add throws, for example because the random key is already used, a new key is
            // drawn and the add is retried until it succeeds.
            do
            {
                try
                {
                    string key = rnd.Next().ToString();
                    UltraTreeNode utn = new UltraTreeNode(key, "Новый уровень");
                    utn.Override.NodeStyle = NodeStyle.CheckBox;
                    utn.CheckedState = CheckState.Checked;
                    utn.Override.LabelEdit = DefaultableBoolean.True;
                    utn.Tag = levelRecord;
                    // From empty space the node goes straight into the tree; from a clicked node
                    // it goes into that node's tree, so a level is always top-level.
                    if ((sender as MenuItem).Parent.Tag.GetType() == typeof(UltraTree))
                    {
                        ((sender as MenuItem).Parent.Tag as UltraTree).Nodes.Add(utn);
                    }
                    else
                    {
                        ((sender as MenuItem).Parent.Tag as UltraTreeNode).Control.Nodes.Add(utn);
                    }
                    flag = false;
                }
                catch
                {
                    flag = true;
                }
            } while (flag == true);
        }

        /// <summary>
        /// Adds items under a level. Without a "GetMask" table the user picks entries from the
        /// TreePossibleItems dictionary; with it a single placeholder item is added and put into
        /// edit mode so the user can type a mask.
        /// </summary>
        private void addElem(object sender, EventArgs e)
        {
            string[] changeNodes;
            if (dsReportSettings.Tables["GetMask"] == null)
            {
                //создаем справочник
                Dictionary fPosib = new Dictionary("");
                fPosib.DictionaryViewData = new DataSet("Dict");
                fPosib.DictionaryViewData.Tables.Add(dsReportSettings.Tables["TreePossibleItems"].Copy());
                fPosib.Schema = DocumentSchema.GetEmptySchema();
                fPosib.Schema.CloseCode = "record";

                FormDictionaryContent dc = new FormDictionaryContent(fPosib);
                dc.ShowDialog();

                // ReturnLinks is a comma-separated list of "record=name" entries; empty parts are
                // dropped, so an empty return adds nothing.
                changeNodes = dc.ReturnLinks.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                changeNodes = new string[1];
                changeNodes[0] = "0=Введите маску";
            }

            UltraTreeNode topNode;
            // добавление уровня
            if ((sender as MenuItem).Parent.Tag.GetType() == typeof(UltraTree))
            {
                // From empty space a new level is created first. Because newLevel appends, the
                // last node of the tree is that new level and becomes the parent.
                newLevel(sender, e);
                topNode = ((sender as MenuItem).Parent.Tag as UltraTree).Nodes[((sender as MenuItem).Parent.Tag as UltraTree).Nodes.Count - 1];
            }
            else // добавление элементов
            {
                // Clicking a level adds to that level; clicking an item adds a sibling under the
                // item's level.
                if (((sender as MenuItem).Parent.Tag as UltraTreeNode).Parent == null)
                {
                    // элемент для уровня
                    topNode = (sender as MenuItem).Parent.Tag as UltraTreeNode;
                }
                else
                {
                    // элемент для элемента
                    topNode = ((sender as MenuItem).Parent.Tag as UltraTreeNode).Parent;
                }
            }

            foreach (string change in changeNodes)
            {
                // Splits at the first '='; e.g. "15=Cash account" gives record "15" and name "Cash
                // account". An entry with no '=' makes IndexOf return -1 and Substring throw.
                string record = change.Substring(0, change.IndexOf('='));
                string name = change.Substring(change.IndexOf('=') + 1);
                bool flag = false;
                Random rnd = new Random();
                do
                {
                    try
                    {
                        string key = rnd.Next().ToString();
                        UltraTreeNode utn = new UltraTreeNode(key, name);
                        utn.Override.NodeStyle = NodeStyle.CheckBox;
                        utn.CheckedState = CheckState.Checked;
                        utn.Tag = record;
                        utn.Override.LabelEdit = DefaultableBoolean.True;
                        topNode.Nodes.Add(utn);
                        if (dsReportSettings.Tables["GetMask"] != null)
                        {
                            utn.BeginEdit();
                        }
                        flag = false;
                    }
                    catch
                    {
                        flag = true;
                    }
                } while (flag == true);
            }
        }

        private void upLevel(object sender, EventArgs e)
        {
            // Moves a level one place up by repositioning it before its previous sibling; the
            // first level has no previous sibling and stays put.
            UltraTreeNode utnTemp = ((sender as MenuItem).Parent.Tag as UltraTreeNode).GetSibling(NodePosition.Previous);
            if (utnTemp != null)
            {
                ((sender as MenuItem).Parent.Tag as UltraTreeNode).Reposition(utnTemp, NodePosition.Previous);
            }
        }

        private void downLevel(object sender, EventArgs e)
        {
            // Mirror of upLevel: the node is placed after its next sibling, and the last level
            // stays put.
            UltraTreeNode utnTemp = ((sender as MenuItem).Parent.Tag as UltraTreeNode).GetSibling(NodePosition.Next);
            if (utnTemp != null)
            {
                ((sender as MenuItem).Parent.Tag as UltraTreeNode).Reposition(utnTemp, NodePosition.Next);
            }
        }

        private void rename(object sender, EventArgs e)
        {
            ((sender as MenuItem).Parent.Tag as UltraTreeNode).BeginEdit();
        }

        /// <summary>
        /// Lets the user pick a target level in FormMoveNodeQuery and moves the clicked item under
        /// it. lbLevels shows the level captions and lbLevelsKeys holds the matching keys, in the
        /// same order.
        /// </summary>
        private void moveItem(object sender, EventArgs e)
        {
            FormMoveNodeQuery fmnq = new FormMoveNodeQuery();
            UltraTree utree = ((sender as MenuItem).Parent.Tag as UltraTreeNode).Control;
            // Iterating utree.Nodes yields only top-level nodes, so the Parent test passes for
            // each of them and every level is listed.
            foreach (UltraTreeNode utn in utree.Nodes)
            {
                if (utn.Parent == null)
                {
                    ((fmnq.Controls["lbLevels"]) as ListBox).Items.Add(utn.Text);
                    ((fmnq.Controls["lbLevelsKeys"]) as ListBox).Items.Add(utn.Key);
                }
            }
            fmnq.ShowDialog();
            string key = fmnq.returnKey;
            // An empty returnKey means no level was chosen, and nothing is changed.
            if (key != "")
            {
                ((sender as MenuItem).Parent.Tag as UltraTreeNode).Reposition(((sender as MenuItem).Parent.Tag as UltraTreeNode).Control.Nodes[key].Nodes);
            }
        }

        private void copyItem(object sender, EventArgs e)
        {
            FormMoveNodeQuery fmnq = new FormMoveNodeQuery();
            UltraTree utree = ((sender as MenuItem).Parent.Tag as UltraTreeNode).Control;
            foreach (UltraTreeNode utn in utree.Nodes)
            {
                if (utn.Parent == null)
                {
                    ((fmnq.Controls["lbLevels"]) as ListBox).Items.Add(utn.Text);
                    ((fmnq.Controls["lbLevelsKeys"]) as ListBox).Items.Add(utn.Key);
                }
            }
            fmnq.ShowDialog();
            string key = fmnq.returnKey;
            if (key != "")
            {
                // The clone gets a fresh random key, retried on failure, because the target level
                // may already hold a node with the original key.
                UltraTreeNode utnCopy = (((sender as MenuItem).Parent.Tag as UltraTreeNode).Clone()) as UltraTreeNode;
                bool flag = false;
                Random rnd = new Random();
                do
                {
                    try
                    {
                        string str = rnd.Next().ToString();
                        utnCopy.Key = str;
                        ((sender as MenuItem).Parent.Tag as UltraTreeNode).Control.Nodes[key].Nodes.Add(utnCopy);
                        flag = false;
                    }
                    catch
                    {
                        flag = true;
                    }
                } while (flag == true);
            }
        }

        /// <summary>
        /// Moves every item of the clicked level under the chosen level.
        /// </summary>
        private void moveItems(object sender, EventArgs e)
        {
            UltraTree utree = ((sender as MenuItem).Parent.Tag as UltraTreeNode).Control;
            FormMoveNodeQuery fmnq = new FormMoveNodeQuery();
            foreach (UltraTreeNode utn in utree.Nodes)
            {
                if (utn.Parent == null)
                {
                    ((fmnq.Controls["lbLevels"]) as ListBox).Items.Add(utn.Text);
                    ((fmnq.Controls["lbLevelsKeys"]) as ListBox).Items.Add(utn.Key);
                }
            }
            fmnq.ShowDialog();
            string key = fmnq.returnKey;
            if (key != "")
            {
                UltraTreeNode parentNode = (sender as MenuItem).Parent.Tag as UltraTreeNode;
                // The loop runs Count times and always moves Nodes[0], since each Reposition
                // removes the first item from the source collection; e.g. three items mean three
                // moves of the current first item.
                for (int i = parentNode.Nodes.Count; i > 0; i--)
                {
                    ((sender as MenuItem).Parent.Tag as UltraTreeNode).Nodes[0].Reposition(((sender as MenuItem).Parent.Tag as UltraTreeNode).Control.Nodes[key].Nodes);
                }
            }
        }

        private void copyItems(object sender, EventArgs e)
        {
            FormMoveNodeQuery fmnq = new FormMoveNodeQuery();
            UltraTree utree = ((sender as MenuItem).Parent.Tag as UltraTreeNode).Control;
            foreach (UltraTreeNode utn in utree.Nodes)
            {
                if (utn.Parent == null)
                {
                    ((fmnq.Controls["lbLevels"]) as ListBox).Items.Add(utn.Text);
                    ((fmnq.Controls["lbLevelsKeys"]) as ListBox).Items.Add(utn.Key);
                }
            }
            fmnq.ShowDialog();
            string key = fmnq.returnKey;
            if (key != "")
            {
                Random rnd = new Random();
                // Each item is cloned and added under the target with a new random key; the source
                // level keeps its items.
                foreach (UltraTreeNode utnCopy in ((sender as MenuItem).Parent.Tag as UltraTreeNode).Nodes)
                {
                    UltraTreeNode utnCopyTemp = (utnCopy.Clone()) as UltraTreeNode;
                    bool flag = false;
                    do
                    {
                        try
                        {
                            string str = rnd.Next().ToString();
                            utnCopyTemp.Key = str;
                            ((sender as MenuItem).Parent.Tag as UltraTreeNode).Control.Nodes[key].Nodes.Add(utnCopyTemp);
                            flag = false;
                        }
                        catch
                        {
                            flag = true;
                        }
                    } while (flag == true);
                }
            }
        }

        /// <summary>
        /// Toggles an item between Checked and Indeterminate. getTree sends Indeterminate as -1; an
        /// unchecked item is left unchanged.
        /// </summary>
        private void invert(object sender, EventArgs e)
        {
            if (((sender as MenuItem).Parent.Tag as UltraTreeNode).CheckedState == CheckState.Checked)
            {
                ((sender as MenuItem).Parent.Tag as UltraTreeNode).CheckedState = CheckState.Indeterminate;
            }
            else if (((sender as MenuItem).Parent.Tag as UltraTreeNode).CheckedState == CheckState.Indeterminate)
            {
                ((sender as MenuItem).Parent.Tag as UltraTreeNode).CheckedState = CheckState.Checked;
            }
        }

        private void delete(object sender, EventArgs e)
        {
            ((sender as MenuItem).Parent.Tag as UltraTreeNode).Remove();
        }

        /// <summary>
        /// ошибка при работе с пользовательскими наатройками
        /// </summary>
        private void showErrNastr()
        {
            // dllError is raised only by bwGenDBF_DoWork, so before a report run this always shows
            // the settings message and logs it.
            if (dllError)
            {
                MessageBox.Show("Неверно зарегистрирована dll печати", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show("Ошибка в полученных настройках отчета", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClientLogger.Error("Ошибка в полученных настройках отчета");
            }
            // Every error path in the builders ends here, so a bad settings set closes the form;
            // later builders in Load may still run on the closing form.
            this.Close();
        }

        /// <summary>
        /// Adds the "btnExecRep" button below the lowest panel and sizes the form around the
        /// content. The button's ReportArg has an empty links value, so createParams reads the
        /// panels when it is clicked.
        /// </summary>
        private void createButton(string repCode)
        {
            Button btn = new Button();
            btn.Left = 10;
            btn.Text = "Создать";
            if (pnlContainer.Controls["panel4"] != null)
            {
                btn.Top = pnlContainer.Controls["panel4"].Top + pnlContainer.Controls["panel4"].Height + 20;
            }
            else if (pnlContainer.Controls["panel3"] != null)
            {
                btn.Top = pnlContainer.Controls["panel3"].Top + pnlContainer.Controls["panel3"].Height + 20;
            }
            else if (pnlContainer.Controls["panel2"] != null)
            {
                btn.Top = pnlContainer.Controls["panel2"].Top + pnlContainer.Controls["panel2"].Height + 20;
            }
            else if (pnlContainer.Controls["panel1"] != null)
            {
                btn.Top = pnlContainer.Controls["panel1"].Top + pnlContainer.Controls["panel1"].Height + 20;
            }
            else
            {
                btn.Top = 20;
            }

            btn.Click += new System.EventHandler(Exec_Report);

            string path = Path.GetDirectoryName(Application.ExecutablePath);
            byte[] zipTreeResult = null;

            ReportArg rArg = new ReportArg(LanvoNo.SmartBudget.KSCommon.SmartClientSettings.UserName, LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ConnectionString, repCode, "", LanvoNo.SmartBudget.KSCommon.Mapper.RepPath(), path + "DBF", zipTreeResult, null, repLink);

            btn.Tag = rArg;
            btn.Name = "btnExecRep";
            pnlContainer.Controls.Add(btn);
            // Form size follows the button and panLength; e.g. a button at Top 300 with the
            // default height of 23 gives 300+23+30+10 = 363, and panLength 600 gives a width of
            // 600+30+20 = 650.
            Height = btn.Top + btn.Height + panFreeSpace * 2 + 10;
            Width = panLength + panFreeSpace * 2 + 20;
            // Clamps the form so it stays 30 px inside the primary screen's working area from its
            // current position; the pnlContainer AutoScroll then scrolls any cut-off content.
            if (Screen.PrimaryScreen.WorkingArea.Height - 30 < Height + Top)
            {
                Height = Screen.PrimaryScreen.WorkingArea.Height - 30 - Top;
            }
            if (Screen.PrimaryScreen.WorkingArea.Width - 30 < Width + Left)
            {
                Width = Screen.PrimaryScreen.WorkingArea.Width - 30 - Left;
            }
        }

        /// <summary>
        /// Starts a report run: serializes and compresses the tree and grouping, builds a ReportArg
        /// from them and from the current fields, prepares the ReportManager and hands it to
        /// bwGetRepData. The clicked button stays disabled until a completion handler re-enables it
        /// or the form closes.
        /// </summary>
        private void Exec_Report(object sender, EventArgs e)
        {
            ReportArg rArg = (sender as Button).Tag as ReportArg;

            byte[] zipTreeResult = null;
            string currTreeStr = null;

            // The current-tree link is sent only when the TreeCaption table has a first row with a
            // non-null CurrTreeLink; otherwise null is passed.
            if (dsReportSettings != null && dsReportSettings.Tables["TreeCaption"] != null && dsReportSettings.Tables["TreeCaption"].Rows.Count > 0 && dsReportSettings.Tables["TreeCaption"].Rows[0]["CurrTreeLink"] != System.DBNull.Value)
            {
                currTreeStr = dsReportSettings.Tables["TreeCaption"].Rows[0]["CurrTreeLink"].ToString();
            }

            #region treeview

            // передаем значения treeview
            if (pnlContainer.Controls["panel3"] != null && pnlContainer.Controls["panel3"].Controls["ReportTree"] != null)
            {
                DataTable dtTree = getTree(pnlContainer.Controls["panel3"].Controls["ReportTree"] as UltraTree);
                if (dtTree != null)
                {
                    MemoryStream ms = ObjectSerializer.Serialize(dtTree);
                    // The tree table goes to the server as a compressed serialized DataTable; with
                    // no "ReportTree" control the argument stays null.
                    zipTreeResult = Zipper.Compress(ms);
                }
            }

            #endregion
            #region Group
            byte[] zipTreeResult1 = null;
            if (pnlContainer.Controls["panel4"] != null)
            {
                // With no dialog result yet, the default GroupTable is copied into groupTable1, so
                // bwGenDBF_DoWork later exports that default as "data1". panel4 exists only in
                // interactive mode, so dsReportSettings is not null here.
                if (groupTable1 == null && dsReportSettings.Tables["GroupTable"] != null)
                {
                    groupTable1 = dsReportSettings.Tables["GroupTable"].Copy();
                }

                if (groupTable1 != null)
                {
                    MemoryStream ms = ObjectSerializer.Serialize(groupTable1);
                    zipTreeResult1 = Zipper.Compress(ms);
                }
            }

            #endregion
            // The report code is taken from the field, while links and the DBF path come from the
            // button's ReportArg.
            ReportArg rArg1 = new ReportArg(LanvoNo.SmartBudget.KSCommon.SmartClientSettings.UserName, LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ConnectionString, repCode, rArg.links, LanvoNo.SmartBudget.KSCommon.Mapper.RepPath(), rArg.pathDbf, zipTreeResult, currTreeStr, zipTreeResult1, repLink);

            ReportManager mng = ReportManager.GetReportManager(createParams(rArg1));
            ObjectManager om = ObjectManager.PrepareManager(mng);
            // The ObjectManager is passed as the worker argument; BwGetRepData_DoWork stores the
            // result in reportData, and its completion handler continues the chain.
            bwGetRepData.RunWorkerAsync(om);
            fmProgress = new FormMessage("Пожалуйста подождите...", "Идет получение данных...");
            fmProgress.Show();

            (sender as Button).Enabled = false;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies tables by name into a new DataSet. Mode 1 keeps the tables whose lower-cased name
        /// starts with "data", any other mode keeps the rest; e.g. data, data1 and c_nastr give
        /// {data, data1} for mode 1 and {c_nastr} for mode 2. Copies are needed because a DataTable
        /// can belong to only one DataSet.
        /// </summary>
        private DataSet splitReportData(int mode, DataSet data)
        {
            DataSet retData = new DataSet();
            foreach (DataTable dt in data.Tables)
            {
                if (mode == 1)
                {
                    if (dt.TableName.ToLower().StartsWith("data"))
                    {
                        retData.Tables.Add(dt.Copy());
                    }
                }
                else
                {
                    if (!dt.TableName.ToLower().StartsWith("data"))
                    {
                        retData.Tables.Add(dt.Copy());
                    }
                }
            }

            return retData;
        }

        /// <summary>
        /// здесь создается панель отборов
        /// </summary>
        private void createOtbors(DataSet myDS, bool isSquery, int panLength)
        {
            // Needs the "const" table with at least one row, since the user filter id and user id
            // come from its first row.
            if (myDS != null && myDS.Tables.Count > 0 && myDS.Tables[0].Rows.Count > 0 && myDS.Tables["const"] != null && myDS.Tables["const"].Rows.Count > 0)
            {
                if (isSquery == false)
                {
                    // Finds this user's filter rows: object equals const.userFilter and users
                    // equals const.userId, ordered by "orders". The first match's link selects
                    // which selection rows are shown.
                    string filter = string.Format("object={0} and users={1}", myDS.Tables["const"].Rows[0]["userFilter"], myDS.Tables["const"].Rows[0]["userId"]);
                    DataRow[] drr = myDS.Tables[0].Select(filter, "orders");
                    if (drr.Length > 0)
                    {
                        // The two branches differ only in the builder: createQueryOtbors for query
                        // reports, createQueryOtbors1 for SQUERY reports.
                        object lastUserFilterLink = drr[0]["link"];

                        createQueryOtbors(myDS, panLength, lastUserFilterLink);
                    }
                    else
                    {
                        showErrNastr();
                    }
                }
                else
                {
                    string filter = string.Format("object={0} and users={1}", myDS.Tables["const"].Rows[0]["userFilter"], myDS.Tables["const"].Rows[0]["userId"]);
                    DataRow[] drr = myDS.Tables[0].Select(filter, "orders");

                    if (drr.Length > 0)
                    {
                        object lastUserFilterLink = drr[0]["link"];

                        createQueryOtbors1(myDS, panLength, lastUserFilterLink);
                    }
                    else
                    {
                        showErrNastr();
                    }
                }
            }
            else
            {
                showErrNastr();
            }
        }

        /// <summary>
        /// Builds "panel2" with one label, button and counter row per 'OTBOR_QUERY_%' row that
        /// belongs to the chosen user filter. Afterwards panel1 and panel2 are given one common
        /// width.
        /// </summary>
        private void createQueryOtbors(System.Data.DataSet myDS, int panLength, object lastUserFilterLink)
        {
            if (myDS != null && myDS.Tables.Count > 0)
            {
                DataRow[] filterRows = myDS.Tables[0].Select(String.Format("obj_code like 'OTBOR_QUERY_%' and link_self={0}", lastUserFilterLink), "orders", DataViewRowState.CurrentRows);

                if (filterRows.Length > 0)
                {
                    Panel myPanel = new Panel();
                    myPanel.BorderStyle = BorderStyle.Fixed3D;
                    myPanel.Left = 10;
                    myPanel.Top = 20;
                    if (pnlContainer.Controls["panel1"] != null)
                    {
                        // Placed 20 px below panel1 when panel1 exists, otherwise at 20.
                        myPanel.Top += pnlContainer.Controls["panel1"].Top + pnlContainer.Controls["panel1"].Height;
                    }
                    // Initial height is 35 px per row plus 15; e.g. three rows give 3*35+15 = 120.
                    myPanel.Height = filterRows.Length * (btnHeight + 5) + panFreeSpace;
                    myPanel.Width = panLength;
                    myPanel.Name = "panel2";
                    pnlContainer.Controls.Add(myPanel);

                    ArrayList arrGvd = new ArrayList();
                    int length = 0;
                    ArrayList arrAll = new ArrayList();

                    // определяем размер окна
                    foreach (DataRow drr in filterRows)
                    {
                        // length is the longest name in characters; createCtrl multiplies
                        // (length+2) by 8 to get the label width.
                        string name = "";
                        object objName = drr["name"];
                        if (objName != null)
                        {
                            name = objName.ToString();
                        }
                        // вычисляем длину самой длинной надписи
                        if (name.Length > length)
                        {
                            length = name.Length;
                        }

                        // если указан conUserFilter то выводим только элементы фильтра выбранного в приложении, иначе выводим все
                        if (lastUserFilterLink != null)
                        {
                            // lastUserFilterLink is the link of a DataRow here and so never null;
                            // the rows already matched link_self in the Select, so in practice
                            // they land in arrGvd.
                            if (drr["link_self"].ToString() == lastUserFilterLink.ToString())
                            {
                                arrGvd.Add(drr);
                            }
                        }
                        else
                        {
                            arrAll.Add(drr);
                        }
                    }

                    ArrayList arrToUse;

                    if (arrGvd.Count == 0)
                    {
                        arrToUse = arrAll;
                    }
                    else
                    {
                        arrToUse = arrGvd;
                    }

                    // заполняем панель элементами отбора
                    for (int i = 0; i < arrToUse.Count; i++)
                    {
                        DataRow drr = (DataRow)arrToUse[i];
                        // OVR rows whose link_up is this row's link supply the preselected
                        // records; createLinksString joins them into the button's initial
                        // selection.
                        DataRow[] defaultDrr = myDS.Tables["OVR"].Select(String.Format("link_up={0}", drr["link"].ToString()), null, DataViewRowState.CurrentRows);
                        // Indexing [0] on nameDrr and tpDrr below requires each selection row to
                        // have both a QUERY_OTBOR_VALUE and a QUERY_OTBOR_DICTIONARY_CODE property
                        // in Tables[1].
                        DataRow[] nameDrr = myDS.Tables[1].Select(String.Format("link_up={0} and prop_code='QUERY_OTBOR_VALUE'", drr["link"].ToString()), "prop_code", DataViewRowState.CurrentRows);
                        DataRow[] tpDrr = myDS.Tables[1].Select(String.Format("link_up={0} and prop_code='QUERY_OTBOR_DICTIONARY_CODE'", drr["link"].ToString()), "prop_code", DataViewRowState.CurrentRows);

                        // создаем панель отбора
                        string nastrName = "";
                        object objName = drr["name"];
                        if (objName != null)
                        {
                            nastrName = objName.ToString();
                        }

                        string objCode = drr["OBJ_CODE"].ToString();
                        objName = tpDrr[0]["value"];
                        string tpname = "";
                        if (objName != null)
                        { tpname = objName.ToString(); }

                        objName = nameDrr[0]["value"];
                        string objVal = "";
                        if (objName != null)
                        {
                            objVal = objName.ToString();
                        }

                        string links = createLinksString(defaultDrr);

                        // The OBJ_CODE becomes the button name, and createParams sends that name
                        // as the key of this selection.
                        createCtrl(nastrName, objCode, tpname, length, links, objVal, drr["link"].ToString());
                    }


                    Panel mypan = new Panel();
                    int myPanelHeight = 0;
                    int myPanelWidth = 0;
                    int myPanHeight = 0;
                    int myPanWidth = 0;

                    // Without panel1 a detached Panel stands in, so the resizing below still runs
                    // but has no visible effect.
                    if (this.pnlContainer.Controls["panel1"] != null)
                    {
                        mypan = this.pnlContainer.Controls["panel1"] as Panel;
                        myPanelHeight = mypan.Height;
                        myPanelWidth = mypan.Width;
                    }

                    myPanHeight = myPanel.Height;
                    myPanWidth = myPanel.Width;

                    // AutoSize is switched off so the explicit heights and widths below are kept;
                    // each panel gets panFreeSpace extra height.
                    mypan.AutoSize = false;
                    mypan.Height = myPanelHeight + panFreeSpace;

                    myPanel.AutoSize = false;
                    myPanel.Height = myPanHeight + panFreeSpace;

                    // Both panels take the larger width plus 15; e.g. widths 600 and 640 give 655.
                    // The assignment goes to the parameter, so the panLength field keeps its
                    // previous value; createQueryOtbors1 writes this.panLength instead.
                    panLength = Math.Max(myPanelWidth, myPanWidth) + panFreeSpace;
                    myPanel.Width = panLength;
                    mypan.Width = panLength;
                }
            }
            else
            {
                showErrNastr();
            }
        }

        /// <summary>
        /// здесь создается панель режимов
        /// </summary>
        private int createNastr(string link, string nameNastr, int length, System.Data.DataSet myDS, string prop_name, string prop_data, string prop_type, string prop_source, Control fon, int panLength)
        {
            // Reads the properties of one setting (rows in Tables[1] with link_up equal to link)
            // and creates its control in fon. It returns the vertical space used, which the caller
            // adds to topPos.
            int retVal = 0;
            if (myDS != null && myDS.Tables.Count > 1)
            {
                string type = "";
                string data = default(string);
                string name = "";
                string src = "";
                string ds_link = "";

                // link is quoted here, so it is compared as a string, unlike the unquoted link_up
                // filters elsewhere.
                DataRow[] drr = myDS.Tables[1].Select(string.Format("link_up='{0}'", link), "property", DataViewRowState.CurrentRows);

                foreach (DataRow dr in drr)
                {
                    if (dr["property"].ToString().Trim() == prop_type)
                        type = dr["value"].ToString().Trim().ToUpper();
                    if (dr["property"].ToString().Trim() == prop_data)
                        data = dr["value"].ToString().Trim();
                    // The property names (prop_type, prop_data, prop_name, prop_source) come from
                    // the const table. The control name drops the first character of the stored
                    // value, e.g. "@d1" gives "d1".
                    if (dr["property"].ToString().Trim() == prop_name)
                        name = dr["value"].ToString().Trim().Substring(1);
                    if (dr["property"].ToString().Trim() == prop_source)
                        src = dr["value"].ToString().Trim();
                }
                // data stays null only when no data property exists; it then becomes the empty
                // string held in ds_link, so create always gets a non-null value.
                if (data == null)
                {
                    data = ds_link;
                }

                retVal = create(type, data, panLength, fon, name, nameNastr, length, src);
            }
            else
            {
                showErrNastr();
            }
            return retVal;
        }

        /// <summary>
        /// Creates the control for one setting at the current topPos. It returns its height step:
        /// 20 for CHECKBOX and DATEBOX, 20*n+20 for an OPTIONGROUP of n options, and 30 for
        /// COMBOBOX and text boxes.
        /// </summary>
        private int create(string type, string data, int panLength, Control fon, string name, string nameNastr, int length, string src)
        {
            int retVal = 0;

            // The estimated width is capped at panLength and forced to 100 when there is no
            // default value; only the date picker uses it.
            int newPanLength = getLengthByCtrlTypeAndData(type, data);

            if (newPanLength > panLength)
            {
                newPanLength = panLength;
            }
            if (data.Length == 0)
            {
                newPanLength = 100;
            }

            switch (type)
            {
                case "CHECKBOX":
                    bool defaultValue = false;
                    // A check box starts checked only when the default value is exactly "Вкл.".
                    if (data == "Вкл.")
                    {
                        defaultValue = true;
                    }
                    CheckBox evCheck = new CheckBox();
                    evCheck.Name = name;
                    evCheck.Width = panLength;
                    evCheck.Text = nameNastr;
                    evCheck.Checked = defaultValue;
                    evCheck.Top = topPos + 10;
                    evCheck.Left = 10;
                    fon.Controls.Add(evCheck);

                    retVal = 20;
                    break;

                case "OPTIONGROUP":
                    // The options come from the comma-separated source value, and the option whose
                    // text equals the default is checked; createParams later sends the checked
                    // option's 1-based position.
                    string[] radios = src.Split(',');
                    System.Windows.Forms.GroupBox group = new System.Windows.Forms.GroupBox();
                    group.Name = name;
                    group.Width = panLength - 50;
                    group.Top = topPos + 10;
                    group.Left = 10;
                    int j = 0;
                    foreach (string radio in radios)
                    {
                        j++;
                        RadioButton evRadio = new RadioButton();
                        evRadio.Text = radio;
                        if (data == radio)
                        {
                            evRadio.Checked = true;
                        }
                        evRadio.Top = (group.Controls.Count * 20) + 10;
                        evRadio.Left = 10;
                        evRadio.Width = group.Width - 30;
                        group.Controls.Add(evRadio);
                    }
                    // With three options the group is 3*20+20 = 80 px tall and the same 80 is
                    // returned.
                    group.Height = 20 * radios.Length + 20;
                    fon.Controls.Add(group);

                    retVal = 20 * radios.Length + 20;
                    break;

                case "DATEBOX":
                    // Date defaults may be keywords, which are resolved to dates through
                    // DateManager (calculation date, period start and end) or to today's date; any
                    // other value is given to the picker as it is.
                    DateManager dm = getUDT();

                    if (data == "Расчетная дата")
                    { data = dm.Current.ToShortDateString(); }
                    if (data == "Текущая дата")
                    { data = DateTime.Now.ToShortDateString(); }
                    if ((data == "Начало периода") || (data == "Начало расч. периода") || (data == "Начальная дата"))
                    { data = dm.Begin.ToShortDateString(); }
                    if ((data == "Конец периода") || (data == "Конец расч. периода") || (data == "Конечная дата"))
                    { data = dm.End.ToShortDateString(); }
                    // Builds the first of the current month as the text "01.<month>.<year>" and
                    // parses it with Convert.ToDateTime, so this relies on the current culture
                    // reading dotted day-first dates.
                    if (data == "Начало расч. месяца")
                    {
                        data = dm.Current.ToShortDateString();
                        string fd = "01.";
                        int cdmon = Convert.ToDateTime(data).Month;
                        string cdm = (cdmon.ToString());
                        string ftd = ".";
                        int cdyear = Convert.ToDateTime(data).Year;
                        string cdy = (cdyear.ToString());
                        DateTime firstdate;
                        firstdate = Convert.ToDateTime(fd + cdm + ftd + cdy);
                        data = firstdate.ToShortDateString();
                    }
                    // Picks the month's last day from a per-month table: 31 or 30, and for
                    // February 29 or 28.
                    if (data == "Конец расч. месяца")
                    {
                        data = dm.Current.ToShortDateString();
                        DateTime curdate = Convert.ToDateTime(data);
                        int cdmon = Convert.ToDateTime(data).Month;
                        string cdm = (cdmon.ToString());
                        int cdyear = Convert.ToDateTime(data).Year;
                        string cdy = (cdyear.ToString());
                        DateTime lastdate = DateTime.Now;
                        switch (cdm)
                        {
                            case "1":
                            case "3":
                            case "5":
                            case "7":
                            case "8":
                            case "10":
                            case "12":
                                lastdate = Convert.ToDateTime("31." + cdm + "." + cdy);
                                break;
                            case "4":
                            case "6":
                            case "9":
                            case "11":
                                lastdate = Convert.ToDateTime("30." + cdm + "." + cdy);
                                break;
                            case "2":
                                // February gets the 29th when year/4.0 equals its rounded value,
                                // i.e. when the year divides evenly by 4, otherwise the 28th.
                                if (Convert.ToInt32(cdy) / 4.0 == Math.Round(Convert.ToInt32(cdy) / 4.0))
                                    lastdate = (Convert.ToDateTime("29." + cdm + "." + cdy));//високосный...
                                else
                                    lastdate = (Convert.ToDateTime("28." + cdm + "." + cdy));
                                break;
                        }
                        data = lastdate.ToShortDateString();
                    }
                    if (data == "Начало года")
                    {
                        data = dm.Current.ToShortDateString();
                        string fd = "01.01.";
                        int cdyear = Convert.ToDateTime(data).Year;
                        DateTime firstdate;
                        firstdate = Convert.ToDateTime(fd + cdyear);
                        data = firstdate.ToShortDateString();
                    }
                    if (data == "Конец года")
                    {
                        data = dm.Current.ToShortDateString();
                        string fd = "31.12.";
                        int cdyear = Convert.ToDateTime(data).Year;
                        DateTime lastdate;
                        lastdate = Convert.ToDateTime(fd + cdyear);
                        data = lastdate.ToShortDateString();
                    }
                    // The previous day is counted from DateManager's current date, not from today.
                    if (data == "Предыдущий день")
                    {
                        DateTime prevdate = dm.Current.AddDays(-1);
                        data = prevdate.ToShortDateString();
                    }

                    Label labelDate = new Label();
                    labelDate.Text = "  " + nameNastr;
                    labelDate.Width = length;
                    labelDate.Top = topPos + 10;
                    labelDate.Left = 10;
                    fon.Controls.Add(labelDate);

                    DateTimePicker date = new DateTimePicker();
                    date.Name = name;
                    date.Width = newPanLength;
                    // Setting Text makes the picker parse the resolved string; the default stays
                    // "Начальная дата" style text only if no keyword matched and the picker
                    // accepts it.
                    date.Text = data;
                    date.Top = topPos + 10;
                    date.Left = length + 20;
                    date.Format = DateTimePickerFormat.Short;
                    fon.Controls.Add(date);
                    retVal = 20;
                    break;

                case "COMBOBOX":
                    Label labelCombo = new Label();
                    labelCombo.Text = "  " + nameNastr;
                    labelCombo.Width = length;
                    labelCombo.Top = topPos + 20;
                    labelCombo.Left = 10;

                    fon.Controls.Add(labelCombo);

                    string[] radios1 = src.Split(',');
                    ComboBox evCombo = new ComboBox();
                    // The combo box and text box widths are panLength minus the label width, and
                    // they sit 20 px right of the label.
                    evCombo.Width = panLength - length;
                    evCombo.Text = data;
                    evCombo.Name = name;
                    evCombo.Top = topPos + 20;
                    evCombo.Left = length + 20;
                    fon.Controls.Add(evCombo);

                    foreach (string radio in radios1)
                    {
                        evCombo.Items.Add(radio);
                        // The default item is selected as items are added; if no item equals data,
                        // the typed Text set above stays and SelectedIndex remains -1.
                        if (data == radio)
                        {
                            evCombo.SelectedIndex = evCombo.Items.Count - 1;
                        }
                    }

                    retVal = 30;
                    break;

                // Any unrecognized type, including TEXTBOX, becomes a label plus a text box
                // preloaded with the default value.
                default:
                    Label label = new Label();
                    label.Text = "  " + nameNastr;
                    label.Width = length;
                    label.Left = 10;
                    label.Top = topPos + 20;

                    fon.Controls.Add(label);

                    TextBox ev = new TextBox();
                    ev.Width = panLength - length;
                    ev.Text = data;
                    ev.Name = name;
                    ev.Top = topPos + 20;
                    ev.Left = length + 20;
                    fon.Controls.Add(ev);

                    retVal = 30;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the shared DateManager and refreshes it with GetData before each use, so every
        /// date keyword reads current values.
        /// </summary>
        private DateManager getUDT()
        {
            DateManager myDM = DateManager.GetDateManager();
            myDM.GetData();
            return myDM;
        }

        /// <summary>
        /// Width estimate for a control. DATEBOX always returns 100; other types use 8 px per
        /// character of the default value, plus 50 for a check box, e.g. "Yes" in a CHECKBOX gives
        /// 3*8+50 = 74.
        /// </summary>
        private int getLengthByCtrlTypeAndData(string type, string data)
        {
            int length;
            if (type == "DATEBOX")
            {
                length = 100;

                DateManager myDM = getUDT();

                if (data == "Расчетная дата")
                { data = myDM.Current.ToShortDateString(); }
                if ((data == "Начало периода") || (data == "Начало расч. периода"))
                { data = myDM.Begin.ToShortDateString(); }
                if ((data == "Конец периода") || (data == "Конец расч. периода"))
                { data = myDM.End.ToShortDateString(); }
                if (data == "Начало расч. месяца")
                {
                    data = myDM.Current.ToShortDateString();
                    DateTime firstdate = Convert.ToDateTime("01." + Convert.ToDateTime(data).Month + "." + Convert.ToDateTime(data).Year);
                    data = firstdate.ToShortDateString();
                }
                if (data == "Начало года")
                {
                    data = myDM.Current.ToShortDateString();
                    DateTime firstdate = Convert.ToDateTime("01.01." + Convert.ToDateTime(data).Year);
                    data = firstdate.ToShortDateString();
                }
            }
            else
            {
                length = data.Length * 8;
                if (type == "CHECKBOX")
                {
                    length += 50;
                }
            }

            return length;
        }

        /// <summary>
        /// Returns the widest label in pixels, counting only settings that have a DATEBOX or
        /// TEXTBOX property value; e.g. a 12-character name gives 96. With fewer than two tables it
        /// shows the settings error and returns 0.
        /// </summary>
        private int getMaxLength(DataRow[] drr)
        {
            int maxLength = 0;
            if (dsReportSettings != null && dsReportSettings.Tables.Count > 1)
            {
                foreach (DataRow dr in drr)
                {
                    DataRow[] dr2 = dsReportSettings.Tables[1].Select(string.Format("link_up={0}", dr["link"]));
                    bool flag = false;
                    foreach (DataRow drr2 in dr2)
                    {
                        if ((drr2["value"].ToString() == "DATEBOX") || (drr2["value"].ToString() == "TEXTBOX"))
                        {
                            flag = true;
                        }
                    }
                    if (flag)
                    {
                        int realLength = dr["name"].ToString().Length * fontSize;
                        if (realLength > maxLength)
                        {
                            maxLength = realLength;
                        }
                    }
                }
            }
            else
            {
                showErrNastr();
            }
            return maxLength;
        }

        /// <summary>
        /// SQUERY variant of createQueryOtbors. It takes every row whose link_self equals the user
        /// filter link, keeps panel2 auto-sized, and reads the dictionary code from the row
        /// referenced by link_state.
        /// </summary>
        private void createQueryOtbors1(System.Data.DataSet myDS, int panLength, object lastUserFilterLink)
        {
            if (myDS != null && myDS.Tables.Count > 0)
            {
                DataRow[] filterRows = myDS.Tables[0].Select(String.Format("link_self = {0}", lastUserFilterLink), "orders", DataViewRowState.CurrentRows);
                if (filterRows.Length > 0)
                {
                    Panel myPanel = new Panel();
                    myPanel.BorderStyle = BorderStyle.Fixed3D;
                    myPanel.Left = 10;
                    myPanel.Top = 20;
                    if (pnlContainer.Controls["panel1"] != null)
                    {
                        myPanel.Top += pnlContainer.Controls["panel1"].Top + pnlContainer.Controls["panel1"].Height;
                    }
                    myPanel.Height = filterRows.Length * (btnHeight + 5) + panFreeSpace;
                    myPanel.Width = panLength;
                    myPanel.Name = "panel2";
                    myPanel.AutoSize = true;
                    pnlContainer.Controls.Add(myPanel);

                    ArrayList arrAll = new ArrayList();

                    //определяем размер окна
                    int length = 0;
                    foreach (DataRow drr in filterRows)
                    {
                        string name = "";
                        object objName = drr["name"];
                        if (objName != null)
                        {
                            name = objName.ToString();
                        }
                        //вычисляем длину самой длинной надписи
                        if (name.Length > length)
                        {
                            length = name.Length;
                        }
                        arrAll.Add(drr);
                    }

                    // Needs a third table and the "OVR" table; otherwise the panel is left empty
                    // and the settings error closes the form.
                    if (myDS.Tables.Count > 2 && myDS.Tables["OVR"] != null)
                    {
                        //заполняем панель элементами отбора
                        for (int i = 0; i < arrAll.Count; i++)
                        {
                            DataRow drr = (DataRow)arrAll[i];

                            DataRow[] defaultDrr = myDS.Tables["OVR"].Select(String.Format("link_up={0}", drr["link"].ToString()), null, DataViewRowState.CurrentRows);
                            DataRow[] checkDrr = myDS.Tables[1].Select(String.Format("link_up={0} and prop_code='SQUERY_OTBOR_VALUE'", drr["link"].ToString()), "prop_code", DataViewRowState.CurrentRows);
                            // The dictionary is looked up through link_state, while the default
                            // value and the OVR defaults use the row's own link.
                            DataRow[] nameDrr = myDS.Tables[1].Select(String.Format("link_up={0} and prop_code='SQUERY_OTBOR_DICTIONARY'", drr["link_state"].ToString()), "prop_code", DataViewRowState.CurrentRows);

                            if (nameDrr.Length > 0)
                            {
                                //создаем панель отбора
                                string nameNastr = "";
                                object objName = drr["name"];
                                if (objName != null)
                                {
                                    nameNastr = objName.ToString();
                                }

                                // Button names are generated from the row position, e.g.
                                // "SQUERY_OTBOR0", "SQUERY_OTBOR1"; createParams sends these names
                                // as the selection keys.
                                string objCode = "SQUERY_OTBOR" + i.ToString();

                                objName = nameDrr[0]["value"];

                                string dictionaryCode = "";
                                if (objName != null)
                                {
                                    dictionaryCode = objName.ToString();
                                }

                                // Without a SQUERY_OTBOR_VALUE property the counter label shows
                                // "Не отобрано", because createCtrl gets an empty text.
                                if (checkDrr.Length > 0)
                                {
                                    objName = checkDrr[0]["value"];
                                }
                                else
                                {
                                    objName = "";
                                }
                                string defaultLinks = "";
                                if (objName != null)
                                {
                                    defaultLinks = objName.ToString();
                                }

                                string links = createLinksString(defaultDrr);

                                createCtrl(nameNastr, objCode, dictionaryCode, length, links, defaultLinks, drr["link"].ToString());
                            }
                            else
                            {
                                showErrNastr();
                            }
                        }

                        Panel mypan = new Panel();
                        int myPanelHeight = 0;
                        int myPanelWidth = 0;
                        int myPanHeight = 0;
                        int myPanWidth = 0;
                        if (pnlContainer.Controls["panel1"] != null)
                        {
                            mypan = pnlContainer.Controls["panel1"] as Panel;
                            myPanelHeight = mypan.Height;
                            myPanelWidth = mypan.Width;
                        }
                        myPanHeight = myPanel.Height;
                        myPanWidth = myPanel.Width;

                        mypan.AutoSize = false;
                        mypan.Height = myPanelHeight + panFreeSpace;

                        myPanel.AutoSize = false;
                        myPanel.Height = myPanHeight + panFreeSpace;

                        // Unlike createQueryOtbors this writes the field, so createButton and the
                        // form width use the widened panel width.
                        this.panLength = Math.Max(myPanelWidth, myPanWidth) + panFreeSpace;
                        myPanel.Width = this.panLength;
                        mypan.Width = this.panLength;
                    }
                    else
                    {
                        showErrNastr();
                    }
                }
            }
        }

        /// <summary>
        /// Joins the non-null record values with commas; e.g. records 5, null and 7 give "5,7", and
        /// no rows give an empty string.
        /// </summary>
        private string createLinksString(DataRow[] drr)
        {
            string links = "";
            foreach (DataRow dr in drr)
            {
                if (dr["record"] != System.DBNull.Value)
                {
                    links += dr["record"].ToString() + ",";
                }
            }
            return links.TrimEnd(new char[1] { ',' });
        }

        /// <summary>
        /// Adds one row of three controls to panel2: a caption, an "Отобрать..." button holding an
        /// OtborArg, and a counter label named "Label_" plus code that CallDictionary_Click
        /// updates.
        /// </summary>
        private void createCtrl(string name, string code, string dictCode, int length, string links, string kol, string link)
        {
            Control panel2 = pnlContainer.Controls["panel2"];
            Label label = new Label();
            label.Text = " " + name + " ";
            label.Width = (length + 2) * 8;
            // The row index is the number of existing controls divided by three; e.g. before the
            // fourth row there are 9 controls, giving row 3, and the label Top is 3*35+15 = 120.
            label.Top = ((int)Math.Truncate(panel2.Controls.Count / 3.0) * (btnHeight + 5)) + 15;
            label.Left = 10;
            panel2.Controls.Add(label);

            Button btn = new Button();
            btn.Text = "Отобрать...";
            // "Отобрать..." has 11 characters, so the button is 11*8+20 = 108 px wide.
            btn.Width = btn.Text.Length * fontSize + 20;
            btn.Height = btnHeight;
            // Counted after the caption was added, e.g. 10 controls still truncate to row 3, so
            // the button aligns with its caption, 5 px higher.
            btn.Top = ((int)Math.Truncate(panel2.Controls.Count / 3.0) * (btnHeight + 5)) + 10;
            btn.Left = label.Left + label.Width + 20;
            OtborArg oa = new OtborArg(dictCode, code, link, links);
            btn.Tag = oa;
            btn.Name = code;
            btn.Click += new EventHandler(CallDictionary_Click);
            panel2.Controls.Add(btn);

            string text = kol;
            // kol is shown as it is when present; with no value the label reads "Не отобрано".
            if (text.Length == 0)
            {
                text = "Не отобрано";
            }
            Label label1 = new Label();
            label1.Text = " " + text;
            label1.Width = (length + 2) * 8;
            label1.Top = ((int)Math.Truncate(panel2.Controls.Count / 3.0) * (btnHeight + 5)) + 15;
            label1.Left = btn.Left + btn.Width + 20;
            label1.Name = "Label_" + code;
            label1.AutoSize = true;
            panel2.Controls.Add(label1);
        }

        /// <summary>
        /// Opens the dictionary for a selection button and stores the chosen links back into the
        /// button's OtborArg, which createParams reads. The counter label then shows how many
        /// elements were chosen.
        /// </summary>
        private void CallDictionary_Click(object sender, EventArgs e)
        {
            OtborArg oa = (sender as ButtonBase).Tag as OtborArg;
            Dictionary fPosib = new Dictionary(oa.dictCode, oa.OtborArr);

            // If the dictionary fails to load, only a log entry is written; the button's previous
            // selection and label stay as they were.
            if (!fPosib.GetDictionaryWithProgress())
            {
                ClientLogger.Error(string.Format("Не инициализированный справочник для отбора [{0}]", oa.dictCode));
            }
            else
            {
                fPosib.Show();

                // SelectedLinks are joined with commas; e.g. three links give "3,8,12", and the
                // label then reads "Отобрано элементов:3". A null selection clears OtborArr and
                // resets the label.
                string Links = (fPosib.SelectedLinks != null) ? String.Join(",", fPosib.SelectedLinks) : "";
                ((sender as ButtonBase).Tag as OtborArg).OtborArr = Links;
                string newText = "Не отобрано";
                if (Links.Length > 0)
                {
                    string[] linkArr = Links.TrimEnd(new char[1] { ',' }).Split(new char[1] { ',' });
                    if (linkArr.Length > 0)
                    {
                        newText = "Отобрано элементов:" + linkArr.Length;
                    }
                }
                if (pnlContainer.Controls["panel2"] != null && pnlContainer.Controls["panel2"].Controls["Label_" + (sender as Button).Name] != null)
                {
                    pnlContainer.Controls["panel2"].Controls["Label_" + (sender as Button).Name].Text = newText;
                }
            }
        }

        /// <summary>
        /// здесь создается панель фильтров
        /// </summary>
        private void createCommonControl(DataSet myDS, bool isSquery, int panLength)
        {
            // Builds "panel1" with the filter and mode controls. Rows with obj_code 'SQUERY_NASTR'
            // or 'SQUERY_LINK_NASTR' are used for SQUERY reports, rows matching 'NASTR_QUERY_%'
            // otherwise. Each row becomes a createNastr control stacked through topPos.
            string propNameSet = "";
            string propDataSet = "";
            string propTypeSet = "";
            string propSourceSet = "";

            if (myDS != null && myDS.Tables.Count > 0)
            {
                // создаем панель фильтров
                if (isSquery)
                {
                    // ищем назваия панелей фильтров
                    DataRow[] filterRows = myDS.Tables[0].Select("obj_code='SQUERY_NASTR' or obj_code='SQUERY_LINK_NASTR'", "orders", DataViewRowState.CurrentRows);
                    if (filterRows.Length > 0)
                    {
                        // вычисляем максимальную длину подписи
                        int length = getMaxLength(filterRows);

                        // создаем панель фильтров
                        Panel myPanel = new Panel();
                        myPanel.BorderStyle = BorderStyle.Fixed3D;
                        myPanel.Left = 10;
                        myPanel.Top = panFreeSpace;
                        // GrowOnly auto-sizing lets the panel stretch to the controls added
                        // afterwards; createQueryOtbors reads its resulting height to place
                        // panel2.
                        myPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
                        myPanel.AutoSize = true;
                        myPanel.Width = panLength;
                        myPanel.Name = "panel1";
                        myPanel.AutoSize = true;

                        pnlContainer.Controls.Add(myPanel);

                        // The const row names which property holds each control's name, default,
                        // type and option list, so without it no control can be built.
                        if (myDS.Tables["const"] != null && myDS.Tables["const"].Rows.Count > 0)
                        {
                            propNameSet = myDS.Tables["const"].Rows[0]["prop_name"].ToString();
                            propDataSet = myDS.Tables["const"].Rows[0]["prop_data"].ToString();
                            propTypeSet = myDS.Tables["const"].Rows[0]["prop_type"].ToString();
                            propSourceSet = myDS.Tables["const"].Rows[0]["prop_source"].ToString();

                            // заполняем первую панель панель фильтров
                            foreach (DataRow drr in filterRows)
                            {
                                topPos += createNastr(drr["link"].ToString().Trim(), drr["name"].ToString().Trim(), length, myDS, propNameSet, propDataSet, propTypeSet, propSourceSet, myPanel, panLength);
                            }
                        }
                        else
                        {
                            showErrNastr();
                        }
                    }
                }
                else
                {
                    DataRow[] filterRows = myDS.Tables[0].Select("obj_code like 'NASTR_QUERY_%'", "orders", DataViewRowState.CurrentRows);
                    if (filterRows.Length > 0)
                    {
                        // вычисляем максимальную длину подписи
                        int length = getMaxLength(filterRows);

                        // создаем панель фильтров
                        Panel myPanel = new Panel();
                        myPanel.BorderStyle = BorderStyle.Fixed3D;
                        myPanel.Left = 10;
                        myPanel.Top = panFreeSpace;
                        myPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
                        myPanel.AutoSize = true;
                        myPanel.Width = panLength;
                        myPanel.Name = "panel1";

                        pnlContainer.Controls.Add(myPanel);

                        if (myDS.Tables["const"] != null && myDS.Tables["const"].Rows.Count > 0)
                        {
                            propNameSet = myDS.Tables["const"].Rows[0]["prop_name"].ToString();
                            propDataSet = myDS.Tables["const"].Rows[0]["prop_data"].ToString();
                            propTypeSet = myDS.Tables["const"].Rows[0]["prop_type"].ToString();
                            propSourceSet = myDS.Tables["const"].Rows[0]["prop_source"].ToString();

                            // заполняем первую панель панель фильтров
                            foreach (DataRow drr in filterRows)
                            {
                                // The same loop as the SQUERY branch; topPos is not reset, so this
                                // would continue below any controls placed earlier.
                                topPos += createNastr(drr["link"].ToString().Trim(), drr["name"].ToString().Trim(), length, myDS, propNameSet, propDataSet, propTypeSet, propSourceSet, myPanel, panLength);
                            }
                        }
                        else
                        {
                            showErrNastr();
                        }
                    }
                }
            }
            else
            {
                showErrNastr();
            }
        }

        #endregion END Function Fection

        /// <summary>
        /// Final worker step: builds the Excel wrapper from the template repmaker_h.xls and the
        /// v_report.ini file, using the static paths set on ExportDBF during bwGenDBF_DoWork.
        /// </summary>
        private void bwCallExcl_DoWork(object sender, DoWorkEventArgs e)
        {
            LanvoNo.SmartBudget.WelraLor.ExcelWrapper exl = new LanvoNo.SmartBudget.WelraLor.ExcelWrapper(ExportDBF.pathTempl + "\\repmaker_h.xls", ExportDBF.pathDbf + "\\v_report.ini");
        }

        /// <summary>
        /// Runs on a worker thread. It writes the report data to DBF files and the ini, then makes
        /// sure the template, the MODULES folder and repmaker_h.xls exist locally, downloading
        /// missing ones from the service. e.Result stays null on success and is set to false on
        /// failure.
        /// </summary>
        private void bwGenDBF_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Needs more than one c_nastr row; the template name is column 1 of the last row,
                // e.g. with three rows it is row 2's second column.
                if (reportData != null && reportData.Tables["c_nastr"] != null && reportData.Tables["c_nastr"].Rows.Count > 1)
                {
                    string template = reportData.Tables["c_nastr"].Rows[reportData.Tables["c_nastr"].Rows.Count - 1][1].ToString();

                    DataSet dsCurrent = splitReportData(1, reportData);

                    // If the server sent no "data1" table, the grouping is supplied locally,
                    // either from groupTable1 or from the settings' groupTable.
                    if (dsReportSettings != null && dsCurrent.Tables["data1"] == null)
                    {
                        if (groupTable1 != null)
                        {
                            // groupTable1 holds the copy returned by the grouping dialog or the
                            // copy made in Exec_Report. A copy of that table is added to
                            // dsCurrent here.
                            dsCurrent.Tables.Add(groupTable1.Copy());
                            // Renaming through Tables[1] assumes dsCurrent held exactly one table
                            // before the add, so the added copy is at index 1.
                            dsCurrent.Tables[1].TableName = "data1";
                        }
                        else
                        {
                            DataRow[] groupDR = dsReportSettings.Tables[0].Select("obj_code='SQUERY_GROUP'");
                            if (groupDR.Length > 0)
                            {
                                // DataSet lookups by name ignore case when only one table matches,
                                // so "groupTable" here finds the settings' "GroupTable".
                                if (dsReportSettings.Tables["groupTable"].Columns["link_up"] == null)
                                {
                                    dsReportSettings.Tables["groupTable"].Columns.Add("link_up");
                                }
                                foreach (DataRow dr in dsReportSettings.Tables["groupTable"].Rows)
                                {
                                    // Every group row gets the link of the 'SQUERY_GROUP' row, the
                                    // same value btn_Click1 sets on the first row.
                                    dr["link_up"] = groupDR[0]["link"];
                                }

                                dsCurrent.Tables.Add(dsReportSettings.Tables["groupTable"].Copy());
                                dsCurrent.Tables[1].TableName = "data1";
                            }
                        }
                    }

                    // The "data" tables go to the DBF export as current data and the remaining
                    // tables as the second set; generateIni then writes the ini for the template.
                    DataSet dsNew = splitReportData(2, reportData);
                    ExportDBF export = new ExportDBF("", "", "", dsCurrent, dsNew, "");
                    ClientLogger.Warn("Выгрузка ДБФ");
                    export.export();
                    // Sets the static template path that bwCallExcl_DoWork reads in the next step.
                    ExportDBF.pathTempl = Mapper.RepPath();
                    export.generateIni(template, ExportDBF.pathTempl, ExportDBF.pathDbf);

                    //пишем с сервера шаблон для печати в excel
                    global::KSCommon.Services.ServerGetResult gr = global::KSCommon.Services.ServiceWrapper.GetService(LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ConnectionString);
                    // If no service can be obtained, the step fails; RunWorkerCompleted sees false
                    // and calls showErrNastr, which closes the form.
                    if (!gr.Success)
                    {
                        e.Result = false;
                        return;
                    }

                    // если нет шаблона локально, то создаем
                    if (!File.Exists(LanvoNo.SmartBudget.KSCommon.Mapper.RepPath() + @"\" + template))
                    {
                        // The server is asked to pack the template. The archive is then fetched
                        // from the service URL cut at its last "/" plus
                        // "/TEMP/OUT/<template>.zip", unpacked into the report path and the zip
                        // deleted.
                        global::KSCommon.Services.ServerResult res = gr.Service.PrepareTemplate(template);
                        if (res.Success)
                        {
                            string localPath = Mapper.RepPath() + @"\" + template + ".zip";
                            string url = gr.Service.Url.Substring(0, gr.Service.Url.LastIndexOf("/")) + @"/TEMP/OUT/" + template + ".zip";

                            try
                            {
                                System.Net.WebClient wcDownload = new System.Net.WebClient();
                                wcDownload.DownloadFile(url, localPath);
                                // Download or unpack errors are shown and logged but do not change
                                // e.Result, so the chain still goes on to the Excel step.
                                KSZipHandler.UnZip(localPath, Mapper.RepPath() + "\\" + template);
                                File.Delete(localPath);
                            }
                            catch (Exception err)
                            {
                                string msg = string.Format("Ошибка при загрузке шаблона. Локальный путь:{0}.URL:{1}", localPath, url);
                                MessageBox.Show("Ошибка при загрузке шаблона. " + res.UserMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ClientLogger.Error(msg + " " + res.LogMessage, err);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Ошибка при архивации шаблона на сервере", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClientLogger.Error(string.Format("Ошибка при архивации шаблона({0}) на сервере", template));
                        }
                    }

                    //и модулей
                    if (!Directory.Exists(Mapper.RepPath() + @"\MODULES"))
                    {
                        Directory.CreateDirectory(Mapper.RepPath() + @"\MODULES");
                    }

                    DirectoryInfo di = new DirectoryInfo(Mapper.RepPath() + @"\MODULES");

                    // Modules are downloaded only when the MODULES folder has no files at all;
                    // then the whole archive is extracted with empty directories kept.
                    if (di.GetFiles().Length == 0)
                    {
                        global::KSCommon.Services.ServerResult res = gr.Service.PrepareModules();
                        if (res.Success)
                        {
                            string localPath = Mapper.RepPath() + @"\modules.zip";
                            string url = gr.Service.Url.Substring(0, gr.Service.Url.LastIndexOf("/")) + @"/TEMP/OUT/modules.zip";

                            try
                            {
                                System.Net.WebClient wcDownload = new System.Net.WebClient();
                                wcDownload.DownloadFile(url, localPath);

                                FastZip fz = new FastZip();
                                fz.CreateEmptyDirectories = true;
                                fz.ExtractZip(localPath, Mapper.RepPath() + @"\MODULES\", "");

                                File.Delete(localPath);
                            }
                            catch (Exception err)
                            {
                                string msg = String.Format("Ошибка при загрузке шаблона. Локальный путь:{0}.URL:{1}", localPath, url);
                                MessageBox.Show("Ошибка при загрузке шаблона", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ClientLogger.Error(msg, err);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Ошибка при архивации шаблона на сервере. " + res.UserMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClientLogger.Error(string.Format("Ошибка при архивации шаблона({0}) на сервере. {1}", template, res.LogMessage));
                        }
                    }

                    // пытаемся получить с сервера ini-файл для выгрузки в шаблон 
                    string ini = "repmaker_h.xls";
                    // The Excel template repmaker_h.xls is fetched the same way when missing,
                    // since bwCallExcl_DoWork opens it from the template path.
                    if (!File.Exists(LanvoNo.SmartBudget.KSCommon.Mapper.RepPath() + @"\" + ini))
                    {
                        global::KSCommon.Services.ServerResult res = gr.Service.PrepareTemplate(ini);
                        if (res.Success)
                        {
                            string localPath = Mapper.RepPath() + @"\" + ini + ".zip";
                            string url = gr.Service.Url.Substring(0, gr.Service.Url.LastIndexOf("/")) + @"/TEMP/OUT/" + ini + ".zip";

                            try
                            {
                                System.Net.WebClient wcDownload = new System.Net.WebClient();
                                wcDownload.DownloadFile(url, localPath);
                                KSZipHandler.UnZip(localPath, Mapper.RepPath() + "\\" + ini);
                                File.Delete(localPath);
                            }
                            catch (Exception err)
                            {
                                string msg = String.Format("Ошибка при загрузке шаблона. Локальный путь:{0}.URL:{1}", localPath, url);
                                MessageBox.Show("Ошибка при загрузке шаблона", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                ClientLogger.Error(msg, err);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Ошибка при архивации шаблона на сервере. " + res.UserMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            ClientLogger.Error(string.Format("Ошибка при архивации шаблона({0}) на сервере. " + res.LogMessage, ini));
                        }
                    }
                }
                else
                {
                    e.Result = false;
                }
            }
            catch (System.InvalidOperationException err)
            {
                // This exception type is treated as a missing or unregistered print dll; setting
                // dllError changes the message showErrNastr shows afterwards.
                ClientLogger.Error("Ошибка при печати документа. Незарегистрированна dll", err);
                dllError = true;
                e.Result = false;
            }
            catch (Exception err)
            {
                ClientLogger.Error("Ошибка при печати документа", err);
                e.Result = false;
            }
        }

        /// <summary>
        /// Runs the prepared ObjectManager on the worker thread and stores its DataSet in
        /// reportData. A null argument or a non-DataSet result leaves reportData null, which the
        /// completion handler reports.
        /// </summary>
        private void BwGetRepData_DoWork(object sender, DoWorkEventArgs e)
        {
            ObjectManager om = e.Argument as ObjectManager;
            if (om != null)
            {
                // получаем набор данных с сервера
                reportData = om.GetManagedObject() as DataSet;
            }
            else
            {
                reportData = null;
            }
        }

        /// <summary>
        /// Validates the fetched data on the UI thread before the DBF step. It needs a "data" table
        /// with rows and a non-empty "c_nastr" table. On each failure it re-enables the button in
        /// interactive mode or closes the hidden form in external mode.
        /// </summary>
        private void BwGetRepData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            fmProgress.Close();

            if (reportData == null || reportData.Tables.Count == 0)
            {
                MessageBox.Show("Ошибка при получении данных от сервиса", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (dsReportSettings != null)
                {
                    if (pnlContainer.Controls.ContainsKey("btnExecRep"))
                    {
                        pnlContainer.Controls["btnExecRep"].Enabled = true;
                    }
                }
                else
                {
                    this.Close();
                }
                return;
            }

            // The lookups of the "data" and "c_nastr" tables assume the server returned them; only
            // the table count was checked above.
            if (reportData.Tables["data"].Rows.Count == 0)
            {
                MessageBox.Show("Нет данных для печати", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.None);
                if (dsReportSettings != null)
                {
                    pnlContainer.Controls["btnExecRep"].Enabled = true;
                }
                else
                {
                    this.Close();
                }
                return;
            }

            if (reportData.Tables["c_nastr"].Rows.Count == 0)
            {
                MessageBox.Show("Не удалось получить настройки отчета", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (dsReportSettings != null)
                {
                    pnlContainer.Controls["btnExecRep"].Enabled = true;
                }
                else
                {
                    this.Close();
                }
                return;
            }

            // проверяем получили ли мы имя шаблона для выгрузки
            object objname = "";
            // The last "templName" row wins; when there is no such row, objname stays "" and the
            // run continues.
            foreach (DataRow dr in reportData.Tables["c_nastr"].Rows)
            {
                if (dr["nastr"].ToString().Trim() == "templName")
                {
                    objname = dr["value"];
                }
            }

            // если имени нет, то чихаем
            if (objname == System.DBNull.Value)
            {
                // Only an explicit DBNull template name stops here; the button lookup assumes
                // interactive mode.
                MessageBox.Show("Не удалось получить имя шаблона для печати", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                pnlContainer.Controls["btnExecRep"].Enabled = true;
                return;
            }

            // удаляем колонки типа GUID - иначе тормоза при выгрузке на диск
            for (int i = 0; i < reportData.Tables[0].Columns.Count; )
            {
                // The index advances only when no column was removed, because Remove shifts the
                // next column into position i; e.g. Guid columns at 0 and 1 are both removed while
                // i stays 0.
                if (reportData.Tables[0].Columns[i].DataType == System.Type.GetType("System.Guid"))
                {
                    reportData.Tables[0].Columns.Remove(reportData.Tables[0].Columns[i]);
                    continue;
                }
                i++;
            }

            // reportData is handed to bwGenDBF through the field, not as a worker argument.
            bwGenDBF.RunWorkerAsync();
            fmProgress = new FormMessage("Пожалуйста подождите...", "Идет выгрузка данных в формат ДБФ");
            fmProgress.Show();
        }

        /// <summary>
        /// Continues the chain. A null Result means bwGenDBF_DoWork finished without a recorded
        /// failure, so the Excel step starts; any other value shows the error and closes the form.
        /// </summary>
        private void bwGenDBF_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //сбрасываем окно процесса
            fmProgress.Close();

            if (e.Result == null)
            {
                bwCallExcl.RunWorkerAsync();
                fmProgress = new FormMessage("Пожалуйста подождите...", "Запускается генератор отчета в Excel");
                fmProgress.Show();
                return;
            }

            showErrNastr();
        }

        private void bwCallExcl_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //сбрасываем окно процесса
            fmProgress.Close();

            // End of a run: interactive mode gets the button back for another run, while the
            // hidden external form closes itself.
            if (dsReportSettings != null)
            {
                pnlContainer.Controls["btnExecRep"].Enabled = true;
            }
            else
            {
                this.Close();
            }
        }

        private void pnlContainer_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Pairs with LoadBounds in the constructor so the form reopens with the size and position
        /// it had when closed.
        /// </summary>
        private void FormReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // запоминаем размеры и позиции формы
            this.SaveBounds();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed; the controls built at run time belong to
            // pnlContainer and are disposed with it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bwGetRepData = new System.ComponentModel.BackgroundWorker();
            this.bwGenDBF = new System.ComponentModel.BackgroundWorker();
            this.bwCallExcl = new System.ComponentModel.BackgroundWorker();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // bwGetRepData
            // 
            this.bwGetRepData.WorkerReportsProgress = true;
            this.bwGetRepData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BwGetRepData_DoWork);
            this.bwGetRepData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BwGetRepData_RunWorkerCompleted);
            // 
            // bwGenDBF
            // 
            this.bwGenDBF.WorkerReportsProgress = true;
            this.bwGenDBF.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwGenDBF_DoWork);
            this.bwGenDBF.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwGenDBF_RunWorkerCompleted);
            // 
            // bwCallExcl
            // 
            this.bwCallExcl.WorkerReportsProgress = true;
            this.bwCallExcl.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCallExcl_DoWork);
            this.bwCallExcl.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCallExcl_RunWorkerCompleted);
            // 
            // pnlContainer
            // 
            this.pnlContainer.AutoScroll = true;
            this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(600, 557);
            this.pnlContainer.TabIndex = 7;
            this.pnlContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlContainer_Paint);
            // 
            // FormReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(600, 557);
            this.Controls.Add(this.pnlContainer);
            this.MaximizeBox = false;
            this.Name = "FormReport";
            this.ShowInTaskbar = false;
            this.Text = "FormReport";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormReport_FormClosing);
            this.Load += new System.EventHandler(this.FormReport_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
