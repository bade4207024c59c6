namespace LanvoNo.SmartBudget.Forms
{
    partial class FormExport28n
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            this.ut1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.uceIFNS = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.uceIncome = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.uceOKATO = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.uceBudgetAccounts = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.uceDocumentType5 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.uceDocumentType1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraDateTimeEditor2 = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraDateTimeEditor1 = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ut2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.uceDeleteOldFiles = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.uceNotCreateEmpty = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.utp1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.utc1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.buttonExec = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.bwExport = new System.ComponentModel.BackgroundWorker();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.ut1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor1)).BeginInit();
            this.ut2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utp1)).BeginInit();
            this.utp1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ut1
            // 
            this.ut1.Controls.Add(this.ultraGroupBox2);
            this.ut1.Controls.Add(this.ultraGroupBox1);
            this.ut1.Controls.Add(this.ultraDateTimeEditor2);
            this.ut1.Controls.Add(this.ultraLabel3);
            this.ut1.Controls.Add(this.ultraDateTimeEditor1);
            this.ut1.Controls.Add(this.ultraLabel2);
            this.ut1.Location = new System.Drawing.Point(1, 23);
            this.ut1.Name = "ut1";
            this.ut1.Size = new System.Drawing.Size(565, 284);
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.ultraLabel9);
            this.ultraGroupBox2.Controls.Add(this.uceIFNS);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel8);
            this.ultraGroupBox2.Controls.Add(this.uceIncome);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel7);
            this.ultraGroupBox2.Controls.Add(this.uceOKATO);
            this.ultraGroupBox2.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox2.Controls.Add(this.uceBudgetAccounts);
            this.ultraGroupBox2.Location = new System.Drawing.Point(3, 156);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(559, 125);
            this.ultraGroupBox2.TabIndex = 0;
            // 
            // ultraLabel9
            // 
            this.ultraLabel9.Location = new System.Drawing.Point(158, 100);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(395, 18);
            this.ultraLabel9.TabIndex = 11;
            this.ultraLabel9.Text = "ultraLabel9";
            // 
            // uceIFNS
            // 
            this.uceIFNS.Location = new System.Drawing.Point(6, 96);
            this.uceIFNS.Name = "uceIFNS";
            this.uceIFNS.Size = new System.Drawing.Size(124, 22);
            this.uceIFNS.TabIndex = 10;
            this.uceIFNS.Text = "ИФНС...";
            this.uceIFNS.CheckedChanged += new System.EventHandler(this.UltraCheckEditor_CheckedChanged);
            // 
            // ultraLabel8
            // 
            this.ultraLabel8.Location = new System.Drawing.Point(158, 72);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(395, 18);
            this.ultraLabel8.TabIndex = 9;
            this.ultraLabel8.Text = "ultraLabel8";
            // 
            // uceIncome
            // 
            this.uceIncome.Location = new System.Drawing.Point(6, 68);
            this.uceIncome.Name = "uceIncome";
            this.uceIncome.Size = new System.Drawing.Size(124, 22);
            this.uceIncome.TabIndex = 8;
            this.uceIncome.Text = "Доходы...";
            this.uceIncome.CheckedChanged += new System.EventHandler(this.UltraCheckEditor_CheckedChanged);
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.Location = new System.Drawing.Point(158, 44);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(395, 18);
            this.ultraLabel7.TabIndex = 7;
            this.ultraLabel7.Text = "ultraLabel7";
            // 
            // uceOKATO
            // 
            this.uceOKATO.Location = new System.Drawing.Point(6, 40);
            this.uceOKATO.Name = "uceOKATO";
            this.uceOKATO.Size = new System.Drawing.Size(124, 22);
            this.uceOKATO.TabIndex = 6;
            this.uceOKATO.Tag = "28n_ate";
            this.uceOKATO.Text = "ОКАТО...";
            this.uceOKATO.CheckedChanged += new System.EventHandler(this.UltraCheckEditor_CheckedChanged);
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Location = new System.Drawing.Point(158, 16);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(395, 18);
            this.ultraLabel6.TabIndex = 5;
            this.ultraLabel6.Text = "ultraLabel6";
            // 
            // uceBudgetAccounts
            // 
            this.uceBudgetAccounts.Location = new System.Drawing.Point(6, 12);
            this.uceBudgetAccounts.Name = "uceBudgetAccounts";
            this.uceBudgetAccounts.Size = new System.Drawing.Size(124, 22);
            this.uceBudgetAccounts.TabIndex = 4;
            this.uceBudgetAccounts.Tag = "28n_baccount";
            this.uceBudgetAccounts.Text = "Счета бюджета...";
            this.uceBudgetAccounts.CheckedChanged += new System.EventHandler(this.UltraCheckEditor_CheckedChanged);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.uceDocumentType5);
            this.ultraGroupBox1.Controls.Add(this.uceDocumentType1);
            this.ultraGroupBox1.Location = new System.Drawing.Point(3, 64);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(559, 86);
            this.ultraGroupBox1.TabIndex = 7;
            // 
            // uceDocumentType5
            // 
            this.uceDocumentType5.Location = new System.Drawing.Point(6, 49);
            this.uceDocumentType5.Name = "uceDocumentType5";
            this.uceDocumentType5.Size = new System.Drawing.Size(547, 22);
            this.uceDocumentType5.TabIndex = 1;
            this.uceDocumentType5.Text = "Информация об административно-территориальном составе субъектов РФ(T05MMMML.nnn)";
            // 
            // uceDocumentType1
            // 
            this.uceDocumentType1.Location = new System.Drawing.Point(6, 21);
            this.uceDocumentType1.Name = "uceDocumentType1";
            this.uceDocumentType1.Size = new System.Drawing.Size(547, 22);
            this.uceDocumentType1.TabIndex = 0;
            this.uceDocumentType1.Text = "Информация о предоставленных налоговых льготах(T01MMMML.nnn)";
            // 
            // ultraDateTimeEditor2
            // 
            this.ultraDateTimeEditor2.Location = new System.Drawing.Point(298, 29);
            this.ultraDateTimeEditor2.Name = "ultraDateTimeEditor2";
            this.ultraDateTimeEditor2.Size = new System.Drawing.Size(89, 21);
            this.ultraDateTimeEditor2.TabIndex = 6;
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Location = new System.Drawing.Point(266, 33);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(36, 25);
            this.ultraLabel3.TabIndex = 5;
            this.ultraLabel3.Text = "по";
            // 
            // ultraDateTimeEditor1
            // 
            this.ultraDateTimeEditor1.Location = new System.Drawing.Point(161, 29);
            this.ultraDateTimeEditor1.Name = "ultraDateTimeEditor1";
            this.ultraDateTimeEditor1.Size = new System.Drawing.Size(89, 21);
            this.ultraDateTimeEditor1.TabIndex = 4;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Location = new System.Drawing.Point(3, 33);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(163, 25);
            this.ultraLabel2.TabIndex = 3;
            this.ultraLabel2.Text = "Выбрать данные за период с ";
            // 
            // ut2
            // 
            this.ut2.Controls.Add(this.uceDeleteOldFiles);
            this.ut2.Controls.Add(this.uceNotCreateEmpty);
            this.ut2.Location = new System.Drawing.Point(-10000, -10000);
            this.ut2.Name = "ut2";
            this.ut2.Size = new System.Drawing.Size(565, 284);
            // 
            // uceDeleteOldFiles
            // 
            this.uceDeleteOldFiles.Location = new System.Drawing.Point(3, 40);
            this.uceDeleteOldFiles.Name = "uceDeleteOldFiles";
            this.uceDeleteOldFiles.Size = new System.Drawing.Size(325, 22);
            this.uceDeleteOldFiles.TabIndex = 1;
            this.uceDeleteOldFiles.Text = "Удалить старые файлы посылок";
            // 
            // uceNotCreateEmpty
            // 
            this.uceNotCreateEmpty.Location = new System.Drawing.Point(3, 12);
            this.uceNotCreateEmpty.Name = "uceNotCreateEmpty";
            this.uceNotCreateEmpty.Size = new System.Drawing.Size(325, 22);
            this.uceNotCreateEmpty.TabIndex = 0;
            this.uceNotCreateEmpty.Text = "Не создавать пустые файлы и отчеты";
            // 
            // utp1
            // 
            this.utp1.Controls.Add(this.utc1);
            this.utp1.Controls.Add(this.ut1);
            this.utp1.Controls.Add(this.ut2);
            this.utp1.Location = new System.Drawing.Point(12, 12);
            this.utp1.Name = "utp1";
            this.utp1.SharedControlsPage = this.utc1;
            this.utp1.Size = new System.Drawing.Size(569, 310);
            this.utp1.TabIndex = 0;
            ultraTab1.TabPage = this.ut1;
            ultraTab1.Text = "Отборы";
            ultraTab2.TabPage = this.ut2;
            ultraTab2.Text = "Дополнительные настройки";
            this.utp1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // utc1
            // 
            this.utc1.Location = new System.Drawing.Point(-10000, -10000);
            this.utc1.Name = "utc1";
            this.utc1.Size = new System.Drawing.Size(565, 284);
            // 
            // buttonExec
            // 
            this.buttonExec.Location = new System.Drawing.Point(411, 328);
            this.buttonExec.Name = "buttonExec";
            this.buttonExec.Size = new System.Drawing.Size(75, 23);
            this.buttonExec.TabIndex = 3;
            this.buttonExec.Text = "Выполнить";
            this.buttonExec.UseVisualStyleBackColor = true;
            this.buttonExec.Click += new System.EventHandler(this.buttonExec_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(504, 328);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // bwExport
            // 
            this.bwExport.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwExport_DoWork);
            this.bwExport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwExport_RunWorkerCompleted);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 358);
            this.statusBar.Name = "statusBar";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            ultraStatusPanel2.Width = 300;
            ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel3.ToolTipText = "Расчетный период";
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3});
            this.statusBar.Size = new System.Drawing.Size(593, 23);
            this.statusBar.TabIndex = 5;
            this.statusBar.Text = "ultraStatusBar1";
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
            // 
            // FormExport28n
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(593, 381);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonExec);
            this.Controls.Add(this.utp1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExport28n";
            this.Text = "Выгрузка информации ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormExport28n_FormClosing);
            this.Load += new System.EventHandler(this.FormExport28n_Load);
            this.ut1.ResumeLayout(false);
            this.ut1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDateTimeEditor1)).EndInit();
            this.ut2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utp1)).EndInit();
            this.utp1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinTabControl.UltraTabControl utp1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage utc1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ut1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ut2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor ultraDateTimeEditor2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor ultraDateTimeEditor1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceIFNS;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceIncome;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceOKATO;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceBudgetAccounts;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceDocumentType1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceDeleteOldFiles;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceNotCreateEmpty;
        private System.Windows.Forms.Button buttonExec;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uceDocumentType5;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.BackgroundWorker bwExport;
        internal Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
    }
}
