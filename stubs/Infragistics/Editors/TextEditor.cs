// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinEditors): the text
// editor, a TextBox with editor buttons on its right side; clicking a button raises its Click.
using System;
using Infragistics.Shared;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// These arguments carry no data in this stub, so handlers must use the sender. The library's
	/// arguments name the clicked button.
	/// </summary>
	public class EditorButtonEventArgs : EventArgs
	{
	}

	public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

	public class EditorButton
	{
		private readonly Infragistics.Win.Appearance m_appearance = new Infragistics.Win.Appearance();
		private string m_text;

		// The button drawn for this editor button while it belongs to an editor.
		internal Label Control;

		public EditorButton()
		{
			m_appearance.Changed += delegate { Refresh(); };
		}

		public EditorButton(string key)
			: this()
		{
			Key = key;
		}

		public string Key { get; set; }
		public object Tag { get; set; }
		public UIElementButtonStyle ButtonStyle { get; set; }
		public Infragistics.Win.Appearance Appearance { get { return m_appearance; } }

		public string Text
		{
			get { return m_text; }
			set { m_text = value; Refresh(); }
		}

		public event EditorButtonEventHandler Click;

		internal void PerformClick()
		{
			if (Click != null)
				Click(this, new EditorButtonEventArgs());
		}

		internal void Refresh()
		{
			if (Control == null)
				return;
			Control.Image = m_appearance.GetImage(null);
			Control.Text = Control.Image == null ? (m_text ?? "...") : m_text;
			Control.Width = Math.Max(Control.Height, TextRenderer.MeasureText(Control.Text ?? string.Empty, Control.Font).Width + 8);
		}
	}

	public class EditorButtonsCollection : ItemsCollection<EditorButton>
	{
		private readonly UltraTextEditor m_owner;

		internal EditorButtonsCollection(UltraTextEditor owner)
		{
			m_owner = owner;
		}

		public int Add(EditorButton button)
		{
			List.Add(button);
			m_owner.AddButton(button);
			return List.Count - 1;
		}
	}

	public class UltraTextEditor : Control, ISupportInitialize
	{
		private readonly TextBox m_textBox = new TextBox();
		private readonly EditorButtonsCollection m_buttonsRight;
		private Infragistics.Win.Appearance m_appearance;

		public UltraTextEditor()
		{
			m_buttonsRight = new EditorButtonsCollection(this);
			m_textBox.Dock = DockStyle.Fill;
			m_textBox.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
			m_textBox.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
			m_textBox.KeyPress += delegate(object sender, KeyPressEventArgs e) { OnKeyPress(e); };
			m_textBox.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
			Controls.Add(m_textBox);
			Size = new Size(100, 21);
		}

		public EditorButtonsCollection ButtonsRight { get { return m_buttonsRight; } }

		public override string Text
		{
			get { return m_textBox.Text; }
			set { m_textBox.Text = value; }
		}

		public bool ReadOnly
		{
			get { return m_textBox.ReadOnly; }
			set { m_textBox.ReadOnly = value; }
		}

		public bool Multiline
		{
			get { return m_textBox.Multiline; }
			set { m_textBox.Multiline = value; }
		}

		public char PasswordChar
		{
			get { return m_textBox.PasswordChar; }
			set { m_textBox.PasswordChar = value; }
		}

		public ScrollBars Scrollbars
		{
			get { return m_textBox.ScrollBars; }
			set { m_textBox.ScrollBars = value; }
		}

		public Infragistics.Win.Appearance Appearance
		{
			get { return m_appearance; }
			set { m_appearance = Infragistics.Win.Appearance.Apply(value, m_textBox); }
		}

		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
		public bool ShowOverflowIndicator { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }

		public void Clear()
		{
			m_textBox.Clear();
		}

		internal void AddButton(EditorButton button)
		{
			// A label, since a Button of the editor's height draws no text under Mono.
			Label control = new Label();
			control.Dock = DockStyle.Right;
			control.BorderStyle = BorderStyle.FixedSingle;
			control.TextAlign = ContentAlignment.MiddleCenter;
			control.ImageAlign = ContentAlignment.MiddleCenter;
			control.BackColor = SystemColors.Control;
			control.Click += delegate { button.PerformClick(); };
			button.Control = control;
			Controls.Add(control);
			control.BringToFront();
			m_textBox.BringToFront();
			button.Refresh();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			m_textBox.Focus();
		}

		// The text box inside takes part in tabbing only while the editor does.
		protected override void OnTabStopChanged(EventArgs e)
		{
			base.OnTabStopChanged(e);
			m_textBox.TabStop = TabStop;
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}
