/*
 * Shows the system journal entries for one operation, identified by a number and a dictionary
 * name, in a read-only grid. On load the dictionary name is checked, then a background worker
 * fetches the data while the status bar shows progress. The worker gets a ServerResult through a
 * FunctionCallLayer, which pairs a direct getter with a web-service getter, passed to
 * SettingsManager.LoadSettingsObject. On completion the form either reports an error or an empty
 * result and closes, or it binds the first returned table to the grid. The status manager tracks
 * the worker through IsBusy.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms.Properties;
using Resources = LanvoNo.SmartBudget.Forms.Properties.Resources;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using KSCommon;
using KSCommon.Services;
namespace LanvoNo.SmartBudget.Forms
{

	public class FormOperationJournal : BoundsStorableForm
	{
		private StatusBarManager m_statusmanager;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private System.ComponentModel.BackgroundWorker bwGetJournal;
		private Infragistics.Win.UltraWinGrid.UltraGrid journalGrid;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationJournal_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationJournal_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationJournal_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormOperationJournal_Toolbars_Dock_Area_Bottom;
		/// <summary>
		/// Both values come from the constructor; the operation number stays a string until the
		/// query is built.
		/// </summary>
		private string operationDict = "";
		private string operationNum = "";

		public FormOperationJournal(string opNum, string operDict)
		{
			ClientLogger.Debug(String.Format("Создание экземпляра формы opNum={0}, operDict={1}", opNum, operDict));
			InitializeComponent();
			operationDict = operDict;
			operationNum = opNum;
			// This must follow InitializeComponent, which creates statusBar; IsBusy is passed so
			// the progress display can follow the worker.
			this.m_statusmanager = new StatusBarManager(statusBar, this.IsBusy);
		}
		private void FormOperationJournal_Load(object sender, System.EventArgs e)
		{
			ClientLogger.Debug("Открытие формы просмотра журнала");
			// With no dictionary name the form closes before the worker starts, so no query is
			// sent.
			if (Misc.IsStringEmpty(operationDict))
			{
				LanvoNo.SmartBudget.KSCommon.ClientLogger.Error(String.Format("Не указан словарь операции. opNum={0}", operationNum));
				MessageBox.Show("Не указан словарь операции", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Close();
				return;
			}
			// The worker starts first, so IsBusy already returns true by the time progress begins.
			bwGetJournal.RunWorkerAsync();
			m_statusmanager.StartProgress(Resources.ProgressOperationJournal, false);
		}

		#region Журнал операций
		private bool IsBusy()
		{
			// Returns false while the status bar is missing or disposed; otherwise it mirrors the
			// worker's state.
			if (statusBar == null || statusBar.IsDisposed)//приходит до вхождения в StartProgress
			{
				return false;
			}
			return this.bwGetJournal.IsBusy;
		}
		private static global::KSCommon.Services.ServerResult GetJournalDataDirect()
		{
			throw new Exception("The method or operation is not implemented."); //без веб-сервиса для журнала никак
		}
		private global::KSCommon.Services.ServerResult GetJournalDataByWebService()
		{
			try
			{
				LanvoNo.SmartBudget.KSCommon.ClientLogger.Debug("Получаем журнал операций через Web-сервис");
				LanvoNo.SmartBudget.KSCommon.SettingsManagerParams par = Classes.DocumentSettingsCommon.CreateSettingsManagerParams();
				long opNum;
				// A non-numeric value such as "12a" throws here; the catch below turns it into an
				// error result.
				if (!long.TryParse(operationNum, out opNum))
				{
					throw new ArgumentException(String.Format("Неверный номер операции: {0}", operationNum));
				}
				// Quotes are doubled, so a dictionary name of a'b becomes 'a''b' in the literal;
				// the parsed long is inserted as plain digits.
				string sql = String.Format("declare @NNN int select @NNN = dbo.obj_id('{0}')exec g_adm_sys_events 9, {1}, Null, @NNN", operationDict.Replace("'", "''"), opNum);
				global::KSCommon.Services.ServerResult ds = Query.GetDataSet(par.connectionString, sql);//получаем журнал операции
				return ds;
			}
			catch (Exception exc)
			{
				LanvoNo.SmartBudget.KSCommon.ClientLogger.Error(String.Format("Ошибка получения дерева операций для словаря={0}", operationDict), exc);
				// Errors come back as a ServerResult instead of an exception, so the worker's
				// caller always receives a result object.
				return ServiceWrapper.GetResultObject(null, exc);
			}
		}
		private global::KSCommon.Services.ServerResult GetJournalData()
		{
			// The layer holds both getters; LoadSettingsObject decides which one runs.
			FunctionCallLayer opLayer = new FunctionCallLayer(GetJournalDataDirect, GetJournalDataByWebService);
			try
			{
				return LanvoNo.SmartBudget.KSCommon.SettingsManager.LoadSettingsObject(opLayer);
			}
			catch (Exception exc)
			{
				LanvoNo.SmartBudget.KSCommon.ClientLogger.Error("Ошибка получения данных журнала.", exc);
				return ServiceWrapper.GetResultObject(null, exc);
			}
		}
		private void bwGetjournal_DoWork(object sender, DoWorkEventArgs e)
		{
			// This runs on the worker thread and touches no controls; the result reaches
			// RunWorkerCompleted through e.Result.
			e.Result = GetJournalData();
		}
		private void bwGetjournal_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			global::KSCommon.Services.ServerResult r = e.Result as global::KSCommon.Services.ServerResult;
			// ShowErrMsg returns true when the result carries an error, and the form then closes.
			if (Utils.ShowErrMsg(r, "Ошибка получения данных журнала. "))
			{
				this.Close();
				return;
			}
			// The result is expected to be a ServerQueryResult whose Data is a DataSet.
			DataSet ds = ((r as global::KSCommon.Services.ServerQueryResult).Data as System.Data.DataSet);
			if (ds.Tables[0].Rows.Count == 0)
			{
				MessageBox.Show("Нет данных в системном журнале", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.Close();
				return;
			}
			// Only the first table is shown.
			journalGrid.DataSource = ds.Tables[0];
		}

		#endregion
		private void utm_ToolClick(object sender, ToolClickEventArgs e)
		{
			// Only the "exitTool" key is handled; clicks on other tools do nothing.
			switch (e.Tool.Key)
			{
				case "exitTool":
					this.Close();
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("exitTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("exitTool");
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOperationJournal));
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.bwGetJournal = new System.ComponentModel.BackgroundWorker();
			this.journalGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FormOperationJournal_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormOperationJournal_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormOperationJournal_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.journalGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utm)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 302);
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
			this.statusBar.Size = new System.Drawing.Size(485, 23);
			this.statusBar.TabIndex = 10;
			this.statusBar.Text = "ultraStatusBar1";
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.VisualStudio2005;
			// 
			// bwGetJournal
			// 
			this.bwGetJournal.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwGetjournal_DoWork);
			this.bwGetJournal.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwGetjournal_RunWorkerCompleted);
			// 
			// journalGrid
			// 
			this.journalGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.journalGrid.Location = new System.Drawing.Point(12, 24);
			this.journalGrid.Name = "journalGrid";
			this.journalGrid.Size = new System.Drawing.Size(461, 272);
			this.journalGrid.TabIndex = 11;
			// 
			// utm
			// 
			this.utm.DesignerFlags = 1;
			this.utm.DockWithinContainer = this;
			this.utm.LockToolbars = true;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.FloatingLocation = new System.Drawing.Point(207, 285);
			ultraToolbar1.FloatingSize = new System.Drawing.Size(100, 44);
			ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Text = "mainToolbar";
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool1});
			this.utm.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
			ultraToolbar1});
			appearance1.Image = Resources.exit;
			buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance1;
			buttonTool2.SharedProps.Caption = "Выход";
			this.utm.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool2});
			this.utm.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utm_ToolClick);
			// 
			// _FormOperationJournal_Toolbars_Dock_Area_Left
			// 
			this._FormOperationJournal_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormOperationJournal_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._FormOperationJournal_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FormOperationJournal_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormOperationJournal_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
			this._FormOperationJournal_Toolbars_Dock_Area_Left.Name = "_FormOperationJournal_Toolbars_Dock_Area_Left";
			this._FormOperationJournal_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 279);
			this._FormOperationJournal_Toolbars_Dock_Area_Left.ToolbarsManager = this.utm;
			// 
			// _FormOperationJournal_Toolbars_Dock_Area_Right
			// 
			this._FormOperationJournal_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormOperationJournal_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._FormOperationJournal_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FormOperationJournal_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormOperationJournal_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(485, 23);
			this._FormOperationJournal_Toolbars_Dock_Area_Right.Name = "_FormOperationJournal_Toolbars_Dock_Area_Right";
			this._FormOperationJournal_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 279);
			this._FormOperationJournal_Toolbars_Dock_Area_Right.ToolbarsManager = this.utm;
			// 
			// _FormOperationJournal_Toolbars_Dock_Area_Top
			// 
			this._FormOperationJournal_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormOperationJournal_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._FormOperationJournal_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FormOperationJournal_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormOperationJournal_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FormOperationJournal_Toolbars_Dock_Area_Top.Name = "_FormOperationJournal_Toolbars_Dock_Area_Top";
			this._FormOperationJournal_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(485, 23);
			this._FormOperationJournal_Toolbars_Dock_Area_Top.ToolbarsManager = this.utm;
			// 
			// _FormOperationJournal_Toolbars_Dock_Area_Bottom
			// 
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 302);
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.Name = "_FormOperationJournal_Toolbars_Dock_Area_Bottom";
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(485, 0);
			this._FormOperationJournal_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utm;
			// 
			// FormOperationJournal
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(485, 325);
			this.Controls.Add(this.journalGrid);
			this.Controls.Add(this._FormOperationJournal_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FormOperationJournal_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FormOperationJournal_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FormOperationJournal_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormOperationJournal";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Журнал операций";
			this.Load += new System.EventHandler(this.FormOperationJournal_Load);
			((System.ComponentModel.ISupportInitialize)(this.journalGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utm)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
