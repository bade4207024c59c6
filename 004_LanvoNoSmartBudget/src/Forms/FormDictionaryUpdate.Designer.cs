namespace LanvoNo.SmartBudget.Forms
{
    partial class FormDictionaryUpdate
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDictionaryUpdate));
            this.tvDictionaryList = new System.Windows.Forms.TreeView();
            this.ilNodes = new System.Windows.Forms.ImageList(this.components);
            this.ugbDictList = new Infragistics.Win.Misc.UltraGroupBox();
            this.ubCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubUpdate = new Infragistics.Win.Misc.UltraButton();
            this.bwGetDictionaryList = new System.ComponentModel.BackgroundWorker();
            this.bwUpdateDicts = new System.ComponentModel.BackgroundWorker();
            this.ubUncheckAll = new Infragistics.Win.Misc.UltraButton();
            this.ubCheckAll = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.ugbDictList)).BeginInit();
            this.ugbDictList.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvDictionaryList
            // 
            this.tvDictionaryList.CheckBoxes = true;
            this.tvDictionaryList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvDictionaryList.ImageIndex = 0;
            this.tvDictionaryList.ImageList = this.ilNodes;
            this.tvDictionaryList.Location = new System.Drawing.Point(2, 18);
            this.tvDictionaryList.Name = "tvDictionaryList";
            this.tvDictionaryList.SelectedImageIndex = 0;
            this.tvDictionaryList.Size = new System.Drawing.Size(357, 551);
            this.tvDictionaryList.TabIndex = 0;
            // 
            // ilNodes
            // 
            this.ilNodes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilNodes.ImageStream")));
            this.ilNodes.TransparentColor = System.Drawing.Color.Transparent;
            this.ilNodes.Images.SetKeyName(0, "dictionary.gif");
            this.ilNodes.Images.SetKeyName(1, "dictionarymodified.gif");
            // 
            // ugbDictList
            // 
            this.ugbDictList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ugbDictList.Controls.Add(this.tvDictionaryList);
            this.ugbDictList.Location = new System.Drawing.Point(12, 12);
            this.ugbDictList.Name = "ugbDictList";
            this.ugbDictList.Size = new System.Drawing.Size(361, 571);
            this.ugbDictList.TabIndex = 1;
            this.ugbDictList.Text = "Справочники";
            this.ugbDictList.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubCancel.Enabled = false;
            this.ubCancel.Location = new System.Drawing.Point(298, 589);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(75, 23);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Закрыть";
            // 
            // ubUpdate
            // 
            this.ubUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubUpdate.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubUpdate.Enabled = false;
            this.ubUpdate.Location = new System.Drawing.Point(217, 589);
            this.ubUpdate.Name = "ubUpdate";
            this.ubUpdate.Size = new System.Drawing.Size(75, 23);
            this.ubUpdate.TabIndex = 3;
            this.ubUpdate.Text = "Обновить";
            this.ubUpdate.Click += new System.EventHandler(this.ubUpdate_Click);
            // 
            // bwGetDictionaryList
            // 
            this.bwGetDictionaryList.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwGetDictionaryList_DoWork);
            this.bwGetDictionaryList.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwGetDictionaryList_RunWorkerCompleted);
            // 
            // bwUpdateDicts
            // 
            this.bwUpdateDicts.WorkerReportsProgress = true;
            this.bwUpdateDicts.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwUpdateDicts_DoWork);
            this.bwUpdateDicts.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwUpdateDicts_RunWorkerCompleted);
            this.bwUpdateDicts.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwUpdateDicts_ProgressChanged);
            // 
            // ubUncheckAll
            // 
            this.ubUncheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ubUncheckAll.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubUncheckAll.Enabled = false;
            this.ubUncheckAll.Location = new System.Drawing.Point(94, 591);
            this.ubUncheckAll.Name = "ubUncheckAll";
            this.ubUncheckAll.Size = new System.Drawing.Size(75, 23);
            this.ubUncheckAll.TabIndex = 12;
            this.ubUncheckAll.Text = "Сбросить";
            this.ubUncheckAll.Click += new System.EventHandler(this.ubUncheckAll_Click);
            // 
            // ubCheckAll
            // 
            this.ubCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ubCheckAll.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubCheckAll.Enabled = false;
            this.ubCheckAll.Location = new System.Drawing.Point(14, 591);
            this.ubCheckAll.Name = "ubCheckAll";
            this.ubCheckAll.Size = new System.Drawing.Size(75, 23);
            this.ubCheckAll.TabIndex = 11;
            this.ubCheckAll.Tag = "";
            this.ubCheckAll.Text = "Выделить все";
            this.ubCheckAll.Click += new System.EventHandler(this.ubCheckAll_Click);
            // 
            // FormDictionaryUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(385, 624);
            this.Controls.Add(this.ubUncheckAll);
            this.Controls.Add(this.ubCheckAll);
            this.Controls.Add(this.ubUpdate);
            this.Controls.Add(this.ubCancel);
            this.Controls.Add(this.ugbDictList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDictionaryUpdate";
            this.Text = "Обновление справочников";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDictionaryUpdate_FormClosing);
            this.Load += new System.EventHandler(this.FormDictionaryUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ugbDictList)).EndInit();
            this.ugbDictList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView tvDictionaryList;
        private Infragistics.Win.Misc.UltraGroupBox ugbDictList;
        private Infragistics.Win.Misc.UltraButton ubCancel;
        private Infragistics.Win.Misc.UltraButton ubUpdate;
        private System.ComponentModel.BackgroundWorker bwGetDictionaryList;
        private System.Windows.Forms.ImageList ilNodes;
        private System.ComponentModel.BackgroundWorker bwUpdateDicts;
        private Infragistics.Win.Misc.UltraButton ubUncheckAll;
        private Infragistics.Win.Misc.UltraButton ubCheckAll;
    }
}
