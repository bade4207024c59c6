namespace LanvoNo.SmartBudget.Forms
{
  partial class FormUpdate
  {
    private System.ComponentModel.IContainer components;
    private Infragistics.Win.Misc.UltraLabel ulMessage;
    private Infragistics.Win.UltraWinProgressBar.UltraProgressBar upbDownLoad;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      this.ulMessage = new Infragistics.Win.Misc.UltraLabel();
      this.upbDownLoad = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
      this.SuspendLayout();
      // 
      // ulMessage
      // 
      appearance1.TextHAlignAsString = "Center";
      appearance1.TextVAlignAsString = "Middle";
      this.ulMessage.Appearance = appearance1;
      this.ulMessage.Location = new System.Drawing.Point(12, 12);
      this.ulMessage.Name = "ulMessage";
      this.ulMessage.Size = new System.Drawing.Size(428, 23);
      this.ulMessage.TabIndex = 0;
      // 
      // upbDownLoad
      // 
      this.upbDownLoad.Location = new System.Drawing.Point(12, 41);
      this.upbDownLoad.Name = "upbDownLoad";
      this.upbDownLoad.Size = new System.Drawing.Size(428, 23);
      this.upbDownLoad.TabIndex = 1;
      this.upbDownLoad.Text = "[Formatted]";
      // 
      // FormUpdate
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(452, 74);
      this.Controls.Add(this.upbDownLoad);
      this.Controls.Add(this.ulMessage);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "FormUpdate";
      this.Text = "Обновление...";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUpdate_FormClosing);
      this.Load += new System.EventHandler(this.FormUpdate_Load);
      this.ResumeLayout(false);
    }
  }
}
