/*
 * A small tool-window progress bar whose maximum is the count passed to the constructor. Each
 * PerfomStep call puts a message in the caption and advances the bar by one. The window's bounds
 * are restored on creation and saved on closing.
 */
using System;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Forms
{
	public class FormDictionaryUpdateProgress : BoundsStorableForm
	{
		private global::System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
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
			this.upbUpdate = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
			this.SuspendLayout();
			// 
			// upbUpdate
			// 
			this.upbUpdate.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.upbUpdate.Location = new global::System.Drawing.Point(0, 0);
			this.upbUpdate.Name = "upbUpdate";
			this.upbUpdate.Size = new global::System.Drawing.Size(560, 44);
			this.upbUpdate.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Continuous;
			this.upbUpdate.TabIndex = 0;
			this.upbUpdate.Text = "[Formatted]";
			this.upbUpdate.ValueChanged += new global::System.EventHandler(this.upbUpdate_ValueChanged);
			// 
			// FormDictionaryUpdateProgress
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(560, 44);
			this.Controls.Add(this.upbUpdate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormDictionaryUpdateProgress";
			this.Text = "Обновление словарей";
			this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.FormDictionaryUpdateProgress_FormClosing);
			this.Load += new global::System.EventHandler(this.FormDictionaryUpdateProgress_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private Infragistics.Win.UltraWinProgressBar.UltraProgressBar upbUpdate;
		readonly int count;

		public FormDictionaryUpdateProgress(int count)
		{
			this.count = count;
			
			InitializeComponent();

			LoadBounds();
		}

		private void FormDictionaryUpdateProgress_Load(object sender, EventArgs e)
		{
			// Set on Load, after the designer code has run; with a count of 4, the fourth
			// PerfomStep fills the bar.
			this.upbUpdate.Maximum = count;
			this.upbUpdate.Step = 1;
		}

		private void upbUpdate_ValueChanged(object sender, EventArgs e)
		{
			
		}

		public void PerfomStep(string message)
		{
			this.Text = message;
			this.upbUpdate.PerformStep();
		}

		private void FormDictionaryUpdateProgress_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveBounds();
		}
	}
}
