/*
 * Shows a dialog for choosing the budget account for one table of a caller's document, and writes
 * the choice back. On load, baccount and bcorr are read from row 0 of that table. When either is
 * empty, they are looked up in DICTIONARY_ACCOUNT by the account shown in the caller's control.
 * One BackgroundWorker is reused in sequence: first for that lookup when needed, then to build a
 * one-row document from the FORM_BUDGET_MODE schema. The built document is drawn into the panel,
 * its controls are filled from dictionaries, and Save copies two control values back.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Interfaces;
using LanvoNo.SmartBudget.WelraLor;
using Infragistics.Win.UltraWinToolTip;

namespace LanvoNo.SmartBudget.Forms
{
	public class FormBudgetMode : LanvoNo.SmartBudget.Classes.BoundsStorableForm
	{
		private System.ComponentModel.IContainer components;

		private System.ComponentModel.BackgroundWorker bwGetData;

		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBudgetMode_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBudgetMode_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBudgetMode_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormBudgetMode_Toolbars_Dock_Area_Bottom;
		private System.Windows.Forms.Panel docPanel;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager;

		/// <summary>
		/// The caller's document. Load reads the control named by m_code and row 0 of values table
		/// m_aliasNum; save writes to that row.
		/// </summary>
		private Document m_budgetDocument = null;
		/// <summary>
		/// Built on the worker thread by CreateDocument and null until that run finishes.
		/// </summary>
		private Document m_formDocument = null;

		/// <summary>
		/// Set on load when the alias fields are missing and neither the code nor the caller's
		/// control gives an account; ShowDocument then leaves every control blank.
		/// </summary>
		private bool m_displayEmpty = false;
		/// <summary>
		/// Index of the values table in m_budgetDocument that the form reads and writes.
		/// </summary>
		private int m_aliasNum = -1;
		private string m_code = "";
		private string m_baccount = "";
		private string m_bcorr = "";

		private StatusBarManager m_statusmanager;
		/// <summary>
		/// Set to Canceled only when CreateDocument gets no manager; the completion handler then
		/// closes the form without an error dialog.
		/// </summary>
		private OperationResult m_operationResult;

		public FormBudgetMode( Document doc, string controlCode, string aliasNum )
		{
			// Требуется для поддержки конструктора форм Windows
            ClientLogger.Debug("Создание экземпляра формы счет бюджета");
            // The check runs before InitializeComponent, so a null document creates no controls.
            if (doc == null)
            {
                throw new ArgumentNullException("doc", "Передан неинициализированный документ в форму редактирования счета бюджета");
            }
			InitializeComponent();

            // Restores saved window bounds; FormClosing writes them back with SaveBounds.
            LoadBounds();

            this.m_budgetDocument = doc;

			this.m_code = controlCode;
			// A non-numeric or negative argument falls back to 1 and is logged; for example "abc"
			// and "-2" both give 1, while "0" is kept.
			if( !Int32.TryParse( aliasNum, out m_aliasNum ) || m_aliasNum < 0 )
			{
				m_aliasNum = 1;
				ClientLogger.Error(String.Format("Неверное значение aliasNum {0}. Берем значение по умолчанию {1}.", aliasNum, m_aliasNum));
			}
			// The status bar manager asks IsBusy whether the worker is running.
			m_statusmanager = new StatusBarManager( statusBar, new StatusBarManager.checkDelegate( IsBusy ) );
		}

		/// <summary>
		/// The designer container owns utm and the tooltip manager, so disposing it releases both.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Форм дизайнер

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel progressPanel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool saveTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool quitTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("quitTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool saveTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool quitTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("quitTool");
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBudgetMode));
			this.bwGetData = new System.ComponentModel.BackgroundWorker();
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FormBudgetMode_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormBudgetMode_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormBudgetMode_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.docPanel = new System.Windows.Forms.Panel();
			this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
			this.SuspendLayout();
			// 
			// bwGetData
			// 
			this.bwGetData.WorkerSupportsCancellation = true;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 243);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
			progressPanel.ProgressBarInfo.Label = "Кэширование";
			progressPanel.ProgressBarInfo.Maximum = 500;
			progressPanel.ProgressBarInfo.Value = 50;
			progressPanel.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
			progressPanel.Width = 300;
			ultraStatusPanel2.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel2.ToolTipText = "Расчетный период";
			ultraStatusPanel2.WrapText = Infragistics.Win.DefaultableBoolean.False;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            progressPanel,
            ultraStatusPanel2});
			this.statusBar.Size = new System.Drawing.Size(447, 23);
			this.statusBar.TabIndex = 31;
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
			// 
			// utm
			// 
			this.utm.DesignerFlags = 1;
			this.utm.DockWithinContainer = this;
			this.utm.LockToolbars = true;
			this.utm.ShowFullMenusDelay = 500;
			this.utm.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Text = "mainToolbar";
			quitTool1.InstanceProps.IsFirstInGroup = true;
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            saveTool1,
            quitTool1});
			this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
			appearance4.Image = LanvoNo.SmartBudget.Forms.Properties.Resources.save;
			saveTool.SharedProps.AppearancesSmall.Appearance = appearance4;
			saveTool.SharedProps.Caption = "Сохранить";
			appearance2.Image = LanvoNo.SmartBudget.Forms.Properties.Resources.exit;
			quitTool.SharedProps.AppearancesSmall.Appearance = appearance2;
			quitTool.SharedProps.Caption = "Выход";
			this.utm.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            saveTool,
            quitTool});
			this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utm_ToolClick);
			// 
			// _FormBudgetMode_Toolbars_Dock_Area_Left
			// 
			this._FormBudgetMode_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormBudgetMode_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormBudgetMode_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FormBudgetMode_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormBudgetMode_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
			this._FormBudgetMode_Toolbars_Dock_Area_Left.Name = "_FormBudgetMode_Toolbars_Dock_Area_Left";
			this._FormBudgetMode_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 217);
			this._FormBudgetMode_Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
			// 
			// _FormBudgetMode_Toolbars_Dock_Area_Right
			// 
			this._FormBudgetMode_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormBudgetMode_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormBudgetMode_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FormBudgetMode_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormBudgetMode_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(447, 26);
			this._FormBudgetMode_Toolbars_Dock_Area_Right.Name = "_FormBudgetMode_Toolbars_Dock_Area_Right";
			this._FormBudgetMode_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 217);
			this._FormBudgetMode_Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
			// 
			// _FormBudgetMode_Toolbars_Dock_Area_Top
			// 
			this._FormBudgetMode_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormBudgetMode_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormBudgetMode_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FormBudgetMode_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormBudgetMode_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FormBudgetMode_Toolbars_Dock_Area_Top.Name = "_FormBudgetMode_Toolbars_Dock_Area_Top";
			this._FormBudgetMode_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(447, 26);
			this._FormBudgetMode_Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
			// 
			// _FormBudgetMode_Toolbars_Dock_Area_Bottom
			// 
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 243);
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.Name = "_FormBudgetMode_Toolbars_Dock_Area_Bottom";
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(447, 0);
			this._FormBudgetMode_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
			// 
			// docPanel
			// 
			this.docPanel.Location = new System.Drawing.Point(0, 22);
			this.docPanel.Name = "docPanel";
			this.docPanel.Size = new System.Drawing.Size(447, 221);
			this.docPanel.TabIndex = 32;
			// 
			// ultraToolTipManager
			// 
			this.ultraToolTipManager.AutoPopDelay = 15000;
			this.ultraToolTipManager.ContainingControl = this;
			this.ultraToolTipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			this.ultraToolTipManager.ToolTipTitle = "Информация";
			// 
			// FormBudgetMode
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(447, 266);
			this.Controls.Add(this.docPanel);
			this.Controls.Add(this._FormBudgetMode_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FormBudgetMode_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FormBudgetMode_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FormBudgetMode_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.statusBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 100);
			this.Name = "FormBudgetMode";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Счет бюджета";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBudgetMode_FormClosing);
			this.Load += new System.EventHandler(this.FormBudgetMode_Load);
			((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Reads one column of row 0 from values table m_aliasNum as text. Any failure, such as a
		/// table index out of range, a missing column or no rows, is logged as a warning and yields
		/// an empty string, so callers treat missing and empty alike.
		/// </summary>
		private string GetAliasField(string field)
		{
			try
			{
				ClientLogger.Debug(String.Format("Получаем значение поля {0} из алиаса", field));
				return m_budgetDocument.Data.Values.Tables[m_aliasNum].Rows[0][field].ToString();
			}
			catch
			{
				ClientLogger.Warn(String.Format("Ошибка получения поля {0} из алиаса {1}.", field, m_aliasNum));
			}
			return "";
		}

		private void FormBudgetMode_Load( object sender, EventArgs e )
		{
			ClientLogger.Debug("Открытие формы счета бюджета");
			bool representation = false;

			// A trailing "_h" in any case means the control's Value is wanted rather than its
			// Text; for example "acc_H" becomes "acc" with representation set.
			if (m_code.ToLower().EndsWith("_h"))
			{
				representation = true;
				m_code = m_code.Substring(0, m_code.Length - 2);
			}

			IControl budgetControl = this.m_budgetDocument.Controls[m_code];
			// A non-empty code that names no control aborts the form; an empty code continues
			// without a control.
			if (!Misc.IsStringEmpty(m_code) && budgetControl == null)
			{
				DocumentSettingsCommon.AlertAndClose(this, "Ошибка получения ЭУ счета бюджета", true);
				return;
			}

			this.m_baccount = GetAliasField("baccount");
			this.m_bcorr = GetAliasField("bcorr");

			// The account dictionary is consulted only when either alias field is empty; with both
			// present the form goes straight to building its document.
			if( Misc.IsStringEmpty(m_baccount) || Misc.IsStringEmpty(m_bcorr) )
			{
				String accountValue = "";
				if (budgetControl != null && budgetControl.Value != null)
				{
					if (representation)
					{
						accountValue = budgetControl.Value.ToString();
					}
					else
					{
						accountValue = budgetControl.Text.ToString();
					}
				}
				this.m_displayEmpty = Misc.IsStringEmpty(accountValue) || Misc.IsStringEmpty(m_code);
				if( !m_displayEmpty )
				{
					ClientLogger.Debug("Получаем из DICTIONARY_ACCOUNT значения baccount и bcorr");
					// These handlers are removed again in GetBaccountBcorr_complete, so the next
					// run of the shared worker executes only CreateDocument.
					this.bwGetData.DoWork += new DoWorkEventHandler( GetBaccountBcorr );
					this.bwGetData.RunWorkerCompleted += new RunWorkerCompletedEventHandler( GetBaccountBcorr_complete );
					this.bwGetData.RunWorkerAsync( accountValue );

					this.m_statusmanager.StartProgress( Properties.Resources.ProgressBudgetModeQuery, false );
					// Returning here leaves GetDataAsync to the completion handler, so the two
					// worker jobs run one after the other.
					return;
				}
				else ClientLogger.Debug("Так как baccount, bcorr и account не заданы отображаем не заполненную форму");
			}
			GetDataAsync();
		}

		private void GetDataAsync()
		{
			ClientLogger.Debug("Получаем данные счета бюджетаю Загружаем схему документа FORM_BUDGET_MODE");
			DocumentSchema budgetModeSchema = DocumentSchema.PrepareSchema("FORM_BUDGET_MODE");
			ObjectManager objectManager = ObjectManager.PrepareManager(budgetModeSchema);

			// This is the second job on the shared worker; any lookup handlers must already be
			// detached, or both DoWork methods would run.
			this.bwGetData.DoWork += new DoWorkEventHandler(this.CreateDocument);
			this.bwGetData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CreateDocument_complete);

			this.bwGetData.RunWorkerAsync(objectManager);
			this.m_statusmanager.StartProgress( Properties.Resources.ProgressBudgetModeData, false );
		}

		private void GetBaccountBcorr( object sender, DoWorkEventArgs e )
		{
			// Runs on the worker thread and writes m_baccount and m_bcorr directly; the UI thread
			// reads them after completion.
			String account = e.Argument as String;

			Dictionary dictionary = new Dictionary( "DICTIONARY_ACCOUNT" );
			// If the dictionary cannot be loaded, both fields keep whatever the alias gave them.
			if( !dictionary.GetDictionary() ) return;

			// The account text goes unquoted into a DataTable filter expression; for account 4010
			// the filter is account=4010. Only the first matching row is used.
			DataRow[] rows = dictionary.BindableView.Table.Select( String.Format("account={0}", account) );
			try
			{
				if (rows.Length > 0)
				{
					this.m_baccount = rows[0]["baccount"].ToString();
					this.m_bcorr = rows[0]["bcorr"].ToString();
				}
			}
			catch ( Exception ex )
			{
				// A failure reading the row clears both values, so ShowDocument skips filling both
				// controls.
				ClientLogger.Error( String.Format("Ошибка определения baccount и bcorr account={0}",account),ex);
				this.m_baccount = "";
				this.m_bcorr = "";
			}
		}

		private void GetBaccountBcorr_complete( object sender, RunWorkerCompletedEventArgs e )
		{
			this.bwGetData.DoWork -= new DoWorkEventHandler( this.GetBaccountBcorr );
			this.bwGetData.RunWorkerCompleted -= new RunWorkerCompletedEventHandler( this.GetBaccountBcorr_complete );
			// e.Error is not checked, so the document is built whether or not the lookup
			// succeeded.
			this.GetDataAsync();
		}

        /// <summary>
        /// Builds the values DataSet: empty alias and hdr tables, plus a value table with one
        /// column per edit field and an extra key column for the account and correspondence fields.
        /// It also rewrites FIELD_ALIAS in each schema row to name the value table. One blank row
        /// is added. Two fields with the same name make Columns.Add throw, and CreateDocument
        /// catches that.
        /// </summary>
        private static DataSet CreateDataset(DocumentSchema docSchema, string valueTableName)
        {
            DataSet dataset = new DataSet();

            dataset.Tables.Add("alias");
            dataset.Tables.Add("hdr");
            DataTable bdTable = dataset.Tables.Add(valueTableName);
            string obj_code;
            foreach (DataRow row in docSchema.EditFields.Rows)
            {
                obj_code = row["obj_code"].ToString().ToLower();
                row["FIELD_ALIAS"] = valueTableName;
                bdTable.Columns.Add(row["FIELD_DATA"].ToString());
                if (obj_code == "column_doc_budg_account" || obj_code=="column_doc_budg_ccorr")
                {
                    bdTable.Columns.Add(row["FIELD_KEY"].ToString());
                }
            }
            bdTable.Rows.Add(bdTable.NewRow());
            return dataset;
        }

		/// <summary>
		/// Runs on the worker thread. A null result makes CreateDocument_complete close the form;
		/// only the missing-manager case marks the run as canceled.
		/// </summary>
		private void CreateDocument( object sender, DoWorkEventArgs e )
		{
			try
			{
				ObjectManager manager = e.Argument as ObjectManager;
				if (manager == null)
				{
					this.m_operationResult = OperationResult.Canceled;
					e.Result = null;
					return;
				}
				if (manager.GetManagedObject() == null)
				{
					e.Result = null;
					return;
				}
				DocumentSchema docSchema = manager.ManagedObject as DocumentSchema;
                ClientLogger.Debug("Создаем ValuesSchema для FORM_BUDGET_MODE");
                docSchema.ValuesSchema = CreateDataset(docSchema, "valueTable");
                // Kept in the field as well as in e.Result, because ShowDocument, FillControl and
                // SaveBudgetMode use the field.
                m_formDocument = new Document(docSchema, "0", null);
                e.Result = m_formDocument;
			}
			catch ( Exception e2 )
			{
				ClientLogger.Error( "Ошибка получения списка контролов формы", e2 );
				e.Result = null;
				return;
			}
		}

		private void CreateDocument_complete( object sender, RunWorkerCompletedEventArgs e )
		{
            // A worker exception arrives as e.Error. Either that or a null result closes the form,
            // with an error dialog unless the run was canceled.
            if (e.Result == null || e.Error != null)
            {
                if (m_operationResult != OperationResult.Canceled)
                {
                    ClientLogger.Error("Невозможно отобразить форму счета бюджета e.Result == null");
                    MessageBox.Show("Ошибка получения данных счета бюджета", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    ClientLogger.Debug("Получение документа отменено. Просто закрываем форму.");
                }
                this.Close();
                return;
            }
            ClientLogger.Debug("Инициализируем и отображаем форму документа");
			this.ShowDocument();
		}

		private void ShowDocument()
		{
			// Controls are drawn first so they exist before FillControl sets their values.
			this.m_formDocument.Draw( this.docPanel, this.ultraToolTipManager, true );
			this.Width = this.docPanel.Width;
			// With the designer sizes, panel top 22 + panel height 221 + status bar 23 + 30 gives
			// a form height of 296.
			this.Height = this.docPanel.Top + this.docPanel.Height + this.statusBar.Height + 30;
			
            if (m_displayEmpty) return;
            
			// Each dictionary is narrowed by an extra filter: BACCOUNT for the account control and
			// LINK for the correspondence control.
			if( !Misc.IsStringEmpty( m_baccount ) ) this.FillControl( "column_doc_budg_account", m_formDocument.Controls, String.Format("BACCOUNT={0}", m_baccount ) );
			else ClientLogger.Debug( "Поля для column_doc_budg_account не заполнены так как m_baccount не задано" );


			if( !Misc.IsStringEmpty( m_bcorr ) ) this.FillControl( "column_doc_budg_ccorr", m_formDocument.Controls, String.Format("LINK={0}", m_bcorr ) );
			else ClientLogger.Debug( "Поля для column_doc_budg_ccorr не заполнены так как m_bcorr не задано" );
		}

		/// <summary>
		/// Fills form controls from the single dictionary element selected by filter for the
		/// template named code. The filter is set on the template only for this query and cleared
		/// once the state check is reached. Exactly one matching element is required; none or
		/// several are logged and nothing is filled.
		/// </summary>
		private void FillControl( string code, ControlsCollection controls, String filter )
		{
			try
			{
				ControlTemplate sourceControl = controls[code];
				if( sourceControl == null )
				{
					ClientLogger.Debug("ЭУ не найден");
					return;
				}
				if (Misc.IsStringEmpty(sourceControl.DictionaryCode))
				{
					ClientLogger.Debug("Словарь для ЭУ не задан");
					return; // не заполнять контролы со значением "нет"
				}
				ClientLogger.Debug(String.Format("Заполняем контрол {0}", code));
				// получим соответствующий словарь
				sourceControl.DictionaryAddParameter = filter;
				Dictionary dict = new Dictionary(sourceControl, "");
				if( !dict.GetDictionaryWithProgress() ) return; //если получить словарь не удалось выходим
				dict.Filtered = true;
				if (dict.State != DictionaryState.ContainsOneElement)
				{
					if (dict.State == DictionaryState.ContainsMoreThanOneElement)
					{
						ClientLogger.Error(String.Format("Ошибка заполнения контрола.Обнаружено несколько возможных значений для контрола {0}, фильтр {1}",code,filter));
					}
					else
					{
						ClientLogger.Error(String.Format("Ошибка заполнения контрола.Не обнаружено ни одного значения для контрола {0}, фильтр {1}", code, filter));
					}
					sourceControl.DictionaryAddParameter = "";
					return; // не заполнять контролы со значением "нет"
				}
				dict.Prepare();
				sourceControl.DictionaryAddParameter = "";
                if (dict.Values == null) return;
                // Each DictionaryColumnList entry is taken as the code of a form control, matched
                // by position to dict.Values. DictionaryFieldsList is used only to check the
                // count.
                string[] initFields = sourceControl.DictionaryColumnList.Split(',');
				if (initFields.Length == 0) return;
				string[] controlTemplates = sourceControl.DictionaryFieldsList.Split(',');
				if (initFields.Length != controlTemplates.Length)
				{
					ClientLogger.Error(String.Format("Ошибка заполнения контрола.Число полей инициализации != числу ЭУ для контрола {0}",sourceControl.ObjCode));
					return;
				}
				for (int i = 0; i < initFields.Length; i++ )
				{
					// As in FormBudgetMode_Load, a "_h" suffix is stripped and the value goes to
					// Value, otherwise to Text; for example "bname_h" sets Value of control
					// "bname".
					if (initFields[i].ToLower().EndsWith("_h"))
					{
						string code2 = initFields[i].Substring(0, initFields[i].Length - 2);
						// A code absent from the form gives a null control. The exception is
						// caught below and stops the loop, leaving later entries unfilled.
						IControl control = m_formDocument.Controls[code2];
						control.Value = dict.Values[i];
					}
					else
					{
						IControl control = m_formDocument.Controls[initFields[i]];
						control.Text = dict.Values[i];
					}
				}
            }
			catch ( Exception ex )
			{
				ClientLogger.Error("Ошибка заполнения контрола.", ex);
                return;
			}
		}

		private bool IsBusy()
		{
			// Reports false once the status bar is gone, whatever the worker is doing.
			if( statusBar == null || statusBar.IsDisposed ) return false;
			return this.bwGetData.IsBusy;
		}

		private void utm_ToolClick( object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e )
		{
			// Keys match the tool names created in InitializeComponent.
			switch (e.Tool.Key)
			{
				case "saveTool":
					// Close follows even if saving returned early or failed, and the user is not
					// told.
					this.SaveBudgetMode();
					this.Close();
					break;
				case "quitTool":
                    this.Close();
                    break;
			}
		}

        private void SaveBudgetMode()
        {
            // While the worker is running nothing is saved, but the click handler still closes the
            // form.
            if (bwGetData.IsBusy) return;

            ClientLogger.Debug("Сохраняем счет бюджета");
            try
            {
                IControl control = m_formDocument.Controls["column_doc_budg_account"];
                string account = "";
                if (control != null)
                {
                    // A null Value throws here and is caught below, so neither column is written.
                    account = control.Value.ToString();
                }
                else
                {
                    ClientLogger.Error("ЭУ column_doc_budg_account не найден");
                }
                control = m_formDocument.Controls["column_doc_budg_bname"];
                string baccount = "";
                if (control != null)
                {
                    baccount = control.Value.ToString();
                }
                else
                {
                    ClientLogger.Error("ЭУ column_doc_budg_bname не найден");
                }

                // The account control's Value goes to column baccount and the bname control's
                // Value goes to bcorr. A missing control writes an empty string.
                this.m_budgetDocument.Data.Values.Tables[this.m_aliasNum].Rows[0]["baccount"] = account;
                this.m_budgetDocument.Data.Values.Tables[this.m_aliasNum].Rows[0]["bcorr"] = baccount;
                
                ClientLogger.Debug("Счет бюджета сохранен успешно");
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения счета бюджета", ex);
                return;
            }
        }

		private void FormBudgetMode_FormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e )
		{
            // Persists the window bounds that the constructor loaded.
            SaveBounds();
		}
	}
}
