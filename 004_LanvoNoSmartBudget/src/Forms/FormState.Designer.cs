using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Summary description for FormState.
	/// </summary>
	public class FormState : BaseMDIChildForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttm;
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
		private Infragistics.Win.Misc.UltraButton ubCount;
		private Infragistics.Win.Misc.UltraButton ubExcel;		
		private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter ultraGridExcelExporter;
		internal Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormState_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormState_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormState_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormState_Toolbars_Dock_Area_Bottom;
		private readonly string m_code;
		private Document m_document;

		private readonly string m_modeText;
		///<summary>Менеджер строки состояния</summary>
		private readonly StatusBarManager m_statusmanager;

		private readonly bool m_stateForm;
		private ControlTemplate m_accountControl;
		private ControlTemplate m_corrControl;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveGridTool");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveGridTool");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanvoNo.SmartBudget.Forms.FormState));
			this.uttm = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.ubCount = new Infragistics.Win.Misc.UltraButton();
			this.ubExcel = new Infragistics.Win.Misc.UltraButton();
			this.ultraGridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.utManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FormState_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormState_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormState_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormState_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utManager)).BeginInit();
			this.SuspendLayout();
			// 
			// uttm
			// 
			this.uttm.ContainingControl = this;
			// 
			// ultraGrid
			// 
			this.ultraGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.ultraGrid.DisplayLayout.Appearance = appearance1;
			this.ultraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.ultraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.ultraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.ultraGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.ultraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.ultraGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.ultraGrid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ultraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.ultraGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
			this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.BasedOnDataType;
			this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.ultraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.ultraGrid.DisplayLayout.Override.CellAppearance = appearance8;
			this.ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.ultraGrid.DisplayLayout.Override.CellPadding = 0;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			this.ultraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			appearance10.TextHAlignAsString = "Left";
			this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
			this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.ultraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance11.BackColor = System.Drawing.SystemColors.Window;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance11;
			this.ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ultraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
			this.ultraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.ultraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.ultraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.ultraGrid.Location = new System.Drawing.Point(12, 130);
			this.ultraGrid.Name = "ultraGrid";
			this.ultraGrid.Size = new System.Drawing.Size(768, 414);
			this.ultraGrid.TabIndex = 1;
			this.ultraGrid.Text = "ultraGrid1";
			// 
			// ubCount
			// 
			this.ubCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ubCount.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.ubCount.Location = new System.Drawing.Point(477, 101);
			this.ubCount.Name = "ubCount";
			this.ubCount.Size = new System.Drawing.Size(128, 23);
			this.ubCount.TabIndex = 2;
			this.ubCount.Text = "Рассчитать";
			this.ubCount.Click += new System.EventHandler(this.ubCount_Click);
			// 
			// ubExcel
			// 
			this.ubExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ubExcel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.ubExcel.Location = new System.Drawing.Point(611, 101);
			this.ubExcel.Name = "ubExcel";
			this.ubExcel.Size = new System.Drawing.Size(169, 23);
			this.ubExcel.TabIndex = 3;
			this.ubExcel.Text = "Вывести в MS Excel";
			this.ubExcel.Click += new System.EventHandler(this.ubExcel_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 550);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
			ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ProgressBar;
			ultraStatusPanel2.Width = 300;
			ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
			ultraStatusPanel3.ToolTipText = "Расчетный период";
			ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
			ultraStatusPanel1,
			ultraStatusPanel2,
			ultraStatusPanel3});
			this.statusBar.Size = new System.Drawing.Size(792, 23);
			this.statusBar.TabIndex = 4;
			this.statusBar.Text = "ultraStatusBar1";
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
			// 
			// utManager
			// 
			this.utManager.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
			this.utManager.DesignerFlags = 1;
			this.utManager.DockWithinContainer = this;
			this.utManager.LockToolbars = true;
			this.utManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.utManager.ShowFullMenusDelay = 500;
			this.utManager.ShowQuickCustomizeButton = false;
			this.utManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Text = "Правка документа";
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1});
			this.utManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
			this.utManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			appearance13.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.save_grid;
			buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance13;
			buttonTool2.SharedProps.Caption = "Сохранить состояние списка";
			buttonTool2.SharedProps.Enabled = false;
			this.utManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool2});
			this.utManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utManager_ToolClick);
			// 
			// _FormState_Toolbars_Dock_Area_Left
			// 
			this._FormState_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormState_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormState_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FormState_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormState_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
			this._FormState_Toolbars_Dock_Area_Left.Name = "_FormState_Toolbars_Dock_Area_Left";
			this._FormState_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 524);
			this._FormState_Toolbars_Dock_Area_Left.ToolbarsManager = this.utManager;
			// 
			// _FormState_Toolbars_Dock_Area_Right
			// 
			this._FormState_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormState_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormState_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FormState_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormState_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(792, 26);
			this._FormState_Toolbars_Dock_Area_Right.Name = "_FormState_Toolbars_Dock_Area_Right";
			this._FormState_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 524);
			this._FormState_Toolbars_Dock_Area_Right.ToolbarsManager = this.utManager;
			// 
			// _FormState_Toolbars_Dock_Area_Top
			// 
			this._FormState_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormState_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormState_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FormState_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormState_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FormState_Toolbars_Dock_Area_Top.Name = "_FormState_Toolbars_Dock_Area_Top";
			this._FormState_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(792, 26);
			this._FormState_Toolbars_Dock_Area_Top.ToolbarsManager = this.utManager;
			// 
			// _FormState_Toolbars_Dock_Area_Bottom
			// 
			this._FormState_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormState_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormState_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FormState_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormState_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 550);
			this._FormState_Toolbars_Dock_Area_Bottom.Name = "_FormState_Toolbars_Dock_Area_Bottom";
			this._FormState_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(792, 0);
			this._FormState_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utManager;
			// 
			// FormState
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.Add(this.ubExcel);
			this.Controls.Add(this.ubCount);
			this.Controls.Add(this.ultraGrid);
			this.Controls.Add(this._FormState_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FormState_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FormState_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FormState_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "FormState";
			this.Text = "FormState";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormState_FormClosing);
			this.Load += new System.EventHandler(this.FormState_Load);
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utManager)).EndInit();
			this.ResumeLayout(false);
		    
		}
		#endregion
		/// <summary>
		/// Путь к файлу с сохраненными настройками грида
		/// </summary>
		private string GridSettingsStorePath
		{
			get
			{
				if (Misc.IsStringEmpty(m_objectCode))
				{
					ClientLogger.Error("невозможно рассчитать путь для GridSettiings не задан m_object_code");
					return "";
				}
				return String.Format("{0}\\{1}_grid.xml", Mapper.LayoutPath(m_code), m_objectCode);
			}
		}
		private string m_objectCode = "";
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="code"></param>
		public FormState(string code)
		{
			if (Misc.IsStringEmpty(code)) throw new ArgumentException("Не определено значение", "code");
			m_code = code;
			if (Misc.IsStringsEqual(m_code, "ACC_STATE"))
			{
				m_stateForm = true;
				m_modeText = "Состояние лицевого счета";
			}
			if (Misc.IsStringsEqual(m_code, "BO_EXEC"))
				m_modeText = "Выполнение бюджетных обязательств";
			InitializeComponent();
			m_statusmanager = new StatusBarManager(statusBar, null);			
			LoadBounds();
		}

		#region Events

		private void FormState_Load(object sender, EventArgs e)
		{
			GridUtilities.LocalizeUltraGridStrings();
			Text = m_modeText;
			var state = DocumentSchema.PrepareSchema(m_code);
			if (state == null)
			{
				GetSchema_Completed(null, null);
				return;
			}
			var manager = ObjectManager.PrepareManager(state);
			if (manager == null)
			{
				GetSchema_Completed(null, null);
				return;
			}
			m_statusmanager.ShowProgress = true;
			manager.ObjectRecieved += GetSchema_Completed;
			manager.GetManagedAsync();
			m_statusmanager.StartProgress(Properties.Resources.ProgressState, false);
		}
		
		private string evaluateDate = "";
		private void ubCount_Click(object sender, EventArgs e)
		{
			string selectQuery = m_document.Schema.SelectRecordsMethodSQL.ToLower();
			if (Misc.IsStringEmpty(selectQuery))
			{
				ClientLogger.Error("Не задана комманда выборки данных");
				return;
			}
			string temp;
			foreach (ControlTemplate controlTemplate in m_document.Controls)
			{
				if (controlTemplate.AspType.StartsWith("gc_"))
					continue;
				if (controlTemplate is WDateChooser)
				{
					if (!Misc.IsStringEmpty(controlTemplate.Text) && !Misc.IsStringsEqual(controlTemplate.Text, "null"))
					{
						evaluateDate = DateTime.Parse(controlTemplate.Text).ToShortDateString();
						temp = CustomDateTime.ConvertToDBDate(DateTime.Parse(controlTemplate.Text));
						selectQuery = selectQuery.Replace(String.Format("[{0}.text]", controlTemplate.ObjCode),
							String.Format("'{0}'", temp));
					}
					if (!Misc.IsStringEmpty(controlTemplate.Value) && !Misc.IsStringsEqual(controlTemplate.Value, "null"))
						selectQuery = selectQuery.Replace(String.Format("[{0}.value]", controlTemplate.ObjCode),
							String.Format("'{0}'", CustomDateTime.ConvertToDBDate(DateTime.Parse(controlTemplate.Value.ToString()))));
				}
				else
				{
					if (!Misc.IsStringEmpty(controlTemplate.Text) && !Misc.IsStringsEqual(controlTemplate.Text, "null"))
						selectQuery = selectQuery.Replace(String.Format("[{0}.text]", controlTemplate.ObjCode), controlTemplate.Text.Replace("'", "''"));
					if (!Misc.IsStringEmpty(controlTemplate.Value) && !Misc.IsStringsEqual(controlTemplate.Value, "null"))
						selectQuery = selectQuery.Replace(String.Format("[{0}.value]", controlTemplate.ObjCode), controlTemplate.Value.ToString().Replace("'", "''"));
				}
			}
			if (selectQuery.IndexOf('[') != -1)
			{
				MessageBox.Show("Заполните необходимые поля.", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			m_statusmanager.ShowProgress = true;
			Utils.StartToWork(сalculate_DoWork, сalculate_RunWorkerCompleted, selectQuery);
			m_statusmanager.StartProgress(String.Format(Properties.Resources.ProgressStateLoad, m_modeText), false);
		}

		private void HideAllColumns()
		{
			foreach (var column in ultraGrid.DisplayLayout.Bands[0].Columns)
			{
				column.Hidden = true;
				if (column.DataType == Type.GetType("System.Decimal"))
				{
					column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DecimalWithInt;
					column.FormatInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
					column.Format = "n";
				}
			}
		}

		private void AdjustColumns(DataTable controlsTable)
		{
			HideAllColumns();
			var band = ultraGrid.DisplayLayout.Bands[0];
			band.Override.SummaryFooterCaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			ControlsCollection controls;
			if (m_stateForm && controlsTable != null)
				controls = new ControlsCollection(controlsTable, null);
			else
				controls = m_document.Controls;
			foreach (ControlTemplate col in controls.AllGridColumns.Values)
			{
				if (band.Columns.IndexOf(col.FieldData) > -1)
				{
					band.Columns[col.FieldData].Header.Caption = col.Title;
					band.Columns[col.FieldData].Hidden = false;
				}
			}
			if (!Misc.IsStringEmpty(GridSettingsStorePath) && File.Exists(GridSettingsStorePath))
				try
				{
					ultraGrid.DisplayLayout.LoadFromXml(GridSettingsStorePath);
				}
				catch (Exception e)
				{
					ClientLogger.Error("Ошибка загрузки состояния списка. ", e);
					MessageBox.Show(String.Format("Ошибка загрузки состояния списка. {0}", e.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			//Включаем автосуммирование для "счетчиков"
			if (m_stateForm)
			{
				band.Summaries.Clear();
				foreach (var column in band.Columns)
				{
					if (column.Key.StartsWith("SUM_", StringComparison.InvariantCultureIgnoreCase)
						|| column.Key.StartsWith("SUMMA_", StringComparison.InvariantCultureIgnoreCase))
					{
						if (band.Summaries.IndexOf(column.Key) < 0)
						{
							var summarySettings = band.Summaries.Add(column.Key, Infragistics.Win.UltraWinGrid.SummaryType.Sum, column);
							summarySettings.DisplayFormat = "{0}";
						}
					}
				}
			}


		}

		private void ubExcel_Click(object sender, EventArgs e)
		{
			if (ultraGrid.Rows.Count == 0)
			{
				ClientLogger.Debug("Грид, не содержит строк, экспортировать в Excel нечего");
				MessageBox.Show("Нет данных для экспорта", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			ClientLogger.Debug(String.Format("Выводим {0} в Excel", m_code));
			string fileName = String.Format("{0}\\{1}.xls", Mapper.DirPath("PROTOCOLS"), m_code);
			string filepath = Utils.GetUtcAppendedFileName(fileName);
			try
			{
				var workbook = new Infragistics.Excel.Workbook();
				var worksheet = workbook.Worksheets.Add("Лист");
				if (m_stateForm)
				{
					worksheet.Rows[1].Cells[1].Value = String.Format("Состояние лицевого счета на: {0}", evaluateDate);
					worksheet.Rows[2].Cells[1].Value = String.Format("({0}){1}", m_accountControl.Text, m_corrControl.Text);
				}
				else
				{
					worksheet.Rows[1].Cells[1].Value = "Исполнение договоров (бюджетных обязательств) на: " + DateTime.Now.ToShortDateString();
					worksheet.Rows[2].Cells[1].Value = String.Format("({0}){1}",
					ultraGrid.Rows[0].Cells["CACCOUNT"].Text,
					ultraGrid.Rows[0].Cells["CORR_NAME"].Text);
				}

				worksheet.Rows[1].CellFormat.Font.Bold = Infragistics.Excel.ExcelDefaultableBoolean.True;
				worksheet.Columns[1].Width = 3 * 32 * 80;

				ultraGridExcelExporter.Export(ultraGrid, worksheet, 5, 0);

				Infragistics.Excel.BIFF8Writer.WriteWorkbookToFile(workbook, filepath);
			}
			catch (Exception exc)
			{
				ClientLogger.Error(String.Format("Ошибка при выводе {0} в Excel", m_code), exc);
				MessageBox.Show(String.Format("Не удалость вывести {0} в Excel", Text),
					"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			ExcelWrapper.OpenFile(filepath);
		}

		#region Document

		private void GetSchema_Completed(IManagableObject managable, object result)
		{
			var schema = managable as DocumentSchema;
			if (managable == null || result == null)
			{
				m_statusmanager.ShowProgress = false;
				MessageBox.Show("Произошла ошибка при получении структуры документа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}
			schema.ValuesSchema = new System.Data.DataSet();
			m_document = new Document(schema, "0", null);
			m_document.Draw(this, uttm, false);
			FillControls();
			m_accountControl = m_document.Controls.GetControl("st", "CACCOUNT");
			m_corrControl = m_document.Controls.GetControl("st", "CORR_NAME");
			m_statusmanager.ShowProgress = false;

		}
		private void FillAccountControl(WWebTextBox accountControl)
		{
			if (accountControl == null)
				return;
			ClientLogger.Debug("Получаем лицевой счет по умолчанию");
			var account = new DefaultPersonalAccount();
			var manager = ObjectManager.PrepareManager(account);
			if (manager != null)
				manager.GetManagedObject();

			if (Misc.IsStringEmpty(account.Account))
				return;

			accountControl.SetContent(new ControlContent(account.Account, account.AccountValue));
			if (Misc.IsStringEmpty(account.Account))
				return;

			var dc = new Dictionary(accountControl, account.Account);
			if (!dc.GetDictionaryWithProgress())
			{
				ClientLogger.Error(String.Format("Не инициализированный справочник {0}", dc.DictionaryCode));
				return;
			}
			dc.Filtered = true;
			if (dc.State != DictionaryState.OneRecord)
			{
				if (dc.State == DictionaryState.MoreRecords)
					ClientLogger.Error(String.Format("Невозможно заполнения контрола.Обнаружено несколько возможных значений для контрола {0}, л/с {1}, {2}",
						accountControl.ObjCode, account.Account, account.AccountValue));
				else
					ClientLogger.Error(String.Format("Ошибка заполнения контрола.Не обнаружено ни одного значения для контрола {0}, л/с {1}, {2}",
						accountControl.ObjCode, account.Account, account.AccountValue));
				return;
			}
			dc.Prepare();
			if (dc.Values == null)
				return;
			accountControl.SetDictionaryValue(dc);
		}


		private void FillControls()
		{
			try
			{
				var findedControl = m_document.Controls["column_doc_bo_exec_account"] as WWebTextBox;
				if (findedControl != null)
				{
					FillAccountControl(findedControl);
					return;
				}
				findedControl = m_document.Controls["acc_state_account"] as WWebTextBox;
				if (findedControl == null)
					return;

				FillAccountControl(findedControl);
				var dateCtrl = m_document.Controls["acc_state_date"] as WDateChooser;
				if (dateCtrl != null)
				{
					var manager = DateManager.GetDateManager();
					manager.GetData();
					ControlContent content = new ControlContent(manager.Current.ToString(), manager.Current);
					dateCtrl.SetContent(content);
				}
			}
			catch (Exception e)
			{
				ClientLogger.Error("Ошибка инициализации контролов расчетными значениями", e);
			}
		}

		#endregion

		private void сalculate_DoWork(object sender, DoWorkEventArgs e)
		{
			string selectQuery = e.Argument as string;
			ClientLogger.Debug(String.Format("Пытаемся загрузить [{0}] [{1}]", m_modeText, selectQuery)); 
			try
			{
				var connect = global::KSCommon.Services.ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
				if (!connect.Success)
				{
					e.Result = connect;
					return;
				}
				connect.Service.Timeout = SmartClientSettings.ServiceTimeout * 10;
				var result = connect.Service.GetState(SmartClientSettings.ConnectionString, selectQuery);
				e.Result = result;
				if (!result.Success)
				{
					ClientLogger.Error("Ошибка на сервисе при рассчете. " + result.LogMessage);
					return;
				}
				var value = (result as global::KSCommon.Services.ServerQueryResult).Data as byte[];
				var resultSet = Utils.UnPackData<DataSet>(value);
				(result as global::KSCommon.Services.ServerQueryResult).Data = resultSet;
				if (m_stateForm)
				{
					var rows = resultSet.Tables[1].Select("PROP_CODE = 'OBJECT_CODE'");

					if (rows.Length > 0)
					{
						m_objectCode = rows[0]["VALUE"].ToString();
					}
					else
					{
						m_objectCode = "";
					}
				}
				else
				{
                    m_objectCode = m_code;
				}
				ClientLogger.Debug(String.Format("{0} загружено через сервис", m_modeText));
			}
			catch (Exception exception)
			{
				ClientLogger.Error(String.Format("Ошибка получения рассчитанных данных [{0}]", m_modeText), exception);
				e.Result = global::KSCommon.Services.ServiceWrapper.GetResultObject(null, exception);
			}
		}

		private void сalculate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			m_statusmanager.ShowProgress = false;
			var result = e.Result as global::KSCommon.Services.ServerResult;
			if (Utils.ShowErrMsg(result, "Произошла ошибка при получении информации. "))
				return;
			var resultSet = (result as global::KSCommon.Services.ServerQueryResult).Data as DataSet;

			if (m_stateForm)
			{
				ultraGrid.DataSource = resultSet.Tables[2];
				AdjustColumns(resultSet.Tables[0]);
			}
			else
			{
				ultraGrid.DataSource = resultSet;
				AdjustColumns(null);
			}
			
			utManager.Tools["saveGridTool"].SharedProps.Enabled = true;
		}

		#endregion

		private void FormState_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveBounds();
		}

		private void utManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (Misc.IsStringEmpty(GridSettingsStorePath))
			{
				MessageBox.Show("Невозможно сохранить состояние списка.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (e.Tool.Key == "saveGridTool")
				//grid save layout and settings
				try
				{
					if (!Directory.Exists(Path.GetDirectoryName(GridSettingsStorePath)))
						Directory.CreateDirectory(Path.GetDirectoryName(GridSettingsStorePath));
					ultraGrid.DisplayLayout.SaveAsXml(GridSettingsStorePath);
				}
				catch (Exception ex)
				{
					ClientLogger.Error("Ошибка сохранения состояния списка. ", ex);
					MessageBox.Show("Ошибка сохранения состояния списка. " + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
		}
	}
}
