/*
 * Small modal dialog with two layouts chosen by DialogAskMode: an insert prompt where the user
 * picks function or condition, and a search prompt with a text box. The Load handler shows the
 * matching panel, hides the other and shrinks the window to fit it. Each button sets DialogResult,
 * which closes the modal form; in search mode the caller then reads TextValue.
 */
namespace LanvoNo.SmartBudget.Forms
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using Infragistics.Win.Misc;
	using LanvoNo.SmartBudget.KSCommon;
	/// <summary>
	/// Форма для предложения вставить параметр/условие
	/// </summary>
	public class FormDocumentSettingsOperAsk : Form
	{
		/// <summary>
		/// OperAsk uses the Insert/Cancel panel with the radio buttons, and SearchValueAsk the text
		/// box with Execute/Exit.
		/// </summary>
		public enum DialogAskMode
		{
			OperAsk=0 ,
			SearchValueAsk=1
		}
		private System.ComponentModel.IContainer components;

		private UltraButton insertButton;
		private UltraButton cancelButton;
		private GroupBox groupBox1;
		private RadioButton condRadio;
		private RadioButton funcRadio;
		private Panel panel1;
		private Panel panel2;
		private GroupBox panel;
		private UltraButton exitButton;
		private UltraButton execButton;
		private TextBox textBox;
		private DialogAskMode mode;
		/// <summary>
		/// Очистка ресурсов
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.insertButton = new Infragistics.Win.Misc.UltraButton();
			this.cancelButton = new Infragistics.Win.Misc.UltraButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.condRadio = new System.Windows.Forms.RadioButton();
			this.funcRadio = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel = new System.Windows.Forms.GroupBox();
			this.exitButton = new Infragistics.Win.Misc.UltraButton();
			this.execButton = new Infragistics.Win.Misc.UltraButton();
			this.textBox = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// insertButton
			// 
			this.insertButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.insertButton.Location = new System.Drawing.Point(122, 13);
			this.insertButton.Name = "insertButton";
			this.insertButton.Size = new System.Drawing.Size(75, 23);
			this.insertButton.TabIndex = 0;
			this.insertButton.Text = "&Вставить";
			this.insertButton.Click += new System.EventHandler(this.insertButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.cancelButton.Location = new System.Drawing.Point(122, 40);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "&Отмена";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.condRadio);
			this.groupBox1.Controls.Add(this.funcRadio);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(117, 64);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// condRadio
			// 
			this.condRadio.AutoSize = true;
			this.condRadio.Location = new System.Drawing.Point(20, 41);
			this.condRadio.Name = "condRadio";
			this.condRadio.Size = new System.Drawing.Size(69, 17);
			this.condRadio.TabIndex = 4;
			this.condRadio.Text = "Условие";
			this.condRadio.UseVisualStyleBackColor = true;
			// 
			// funcRadio
			// 
			this.funcRadio.AutoSize = true;
			this.funcRadio.Checked = true;
			this.funcRadio.Location = new System.Drawing.Point(20, 19);
			this.funcRadio.Name = "funcRadio";
			this.funcRadio.Size = new System.Drawing.Size(73, 17);
			this.funcRadio.TabIndex = 3;
			this.funcRadio.TabStop = true;
			this.funcRadio.Text = "Функцию";
			this.funcRadio.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.insertButton);
			this.panel1.Controls.Add(this.cancelButton);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(200, 74);
			this.panel1.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel);
			this.panel2.Location = new System.Drawing.Point(0, 73);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(311, 86);
			this.panel2.TabIndex = 5;
			// 
			// panel
			// 
			this.panel.Controls.Add(this.exitButton);
			this.panel.Controls.Add(this.execButton);
			this.panel.Controls.Add(this.textBox);
			this.panel.Location = new System.Drawing.Point(2, 5);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(307, 77);
			this.panel.TabIndex = 6;
			this.panel.TabStop = false;
			this.panel.Text = "УКАЖИТЕ КОНТЕКСТ ДЛЯ ПОИСКА";
			// 
			// exitButton
			// 
			this.exitButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.exitButton.Location = new System.Drawing.Point(226, 47);
			this.exitButton.Name = "exitButton";
			this.exitButton.Size = new System.Drawing.Size(75, 23);
			this.exitButton.TabIndex = 6;
			this.exitButton.Text = "Вы&ход";
			this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
			// 
			// execButton
			// 
			this.execButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.execButton.Location = new System.Drawing.Point(145, 47);
			this.execButton.Name = "execButton";
			this.execButton.Size = new System.Drawing.Size(75, 23);
			this.execButton.TabIndex = 5;
			this.execButton.Text = "В&ыполнить";
			this.execButton.Click += new System.EventHandler(this.execButton_Click);
			// 
			// textBox
			// 
			this.textBox.Location = new System.Drawing.Point(6, 19);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(295, 20);
			this.textBox.TabIndex = 0;
			// 
			// FormDocumentSettingsOperAsk
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(312, 162);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "FormDocumentSettingsOperAsk";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Вставить";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormDocumentSettingsOperAsk_KeyPress);
			this.Load += new System.EventHandler(this.FormDocumentSettingsOperAsk_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Read after the dialog closes; it is the raw text box content, empty if nothing was
		/// typed.
		/// </summary>
		public string TextValue
		{
			get	{ return textBox.Text; }
		}
		/// <summary>
		/// Инициализация компонентов
		/// </summary>
		/// <param name="openMode">Mode of Window</param>
		public FormDocumentSettingsOperAsk(DialogAskMode openMode)
		{
			InitializeComponent();
			mode = openMode;
		}
		/// <summary>
		/// Виды обработки
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormDocumentSettingsOperAsk_Load(object sender, EventArgs e)
		{
			// Both panels exist in the designer layout; moving the chosen one to the origin and
			// sizing the client area to it leaves it as the only visible part.
			if (mode == DialogAskMode.OperAsk)
			{	
				Text = "Вставить";
				panel1.Location= new Point(0,0);
				this.ClientSize= new Size(panel1.Width,panel1.Height);
				panel2.Visible= false;
			}
			if (mode == DialogAskMode.SearchValueAsk)
			{	
				this.Text = "Поиск";
				panel2.Location = new Point(0,0);
				this.ClientSize= new Size(panel2.Width,panel2.Height); 
				panel1.Visible = false;
			}
		}
		/// <summary>
		/// Обработка кнопки Вставить
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void insertButton_Click(object sender, EventArgs e)
		{
			// Yes means function and No means condition; the caller tells them apart by the
			// result.
			if (funcRadio.Checked)
				DialogResult=DialogResult.Yes;
			else
				DialogResult=DialogResult.No;
			
		}
		/// <summary>
		/// Обработка кнопки Отмена
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
		}
		/// <summary>
		/// Обработка нажатия кнопки Esc
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormDocumentSettingsOperAsk_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 27 is Escape. KeyPreview lets the form see it before the focused control,
			// and closing a modal dialog this way yields a Cancel result.
			if (e.KeyChar==(char)27)
			{
				e.Handled=true;
				Close();
			}
		}
		private void exitButton_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
		}
		private void execButton_Click(object sender, EventArgs e)
		{
			// Returns Yes without checking the text, so an empty search value reaches the caller.
			DialogResult=DialogResult.Yes;
		}
	}
}
