// Stand-in for the Infragistics WinForms controls (Infragistics.Win.UltraWinEditors): check box,
// date editor, combo box, option set and picture box on their System.Windows.Forms counterparts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinEditors
{
	public class UltraCheckEditor : CheckBox
	{
		public UIElementButtonStyle ButtonStyle { get; set; }
	}

	public class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
	{
		private Infragistics.Win.Appearance m_appearance;

		public UltraDateTimeEditor()
		{
			Format = DateTimePickerFormat.Short;
		}

		// The date shown; null or DBNull leave the shown date as it is.
		public new object Value
		{
			get { return base.Value; }
			set
			{
				// The library's editor takes null or DBNull as an empty value. Here the picker can
				// never be empty, so the previous date stays shown.
				if (value != null && value != DBNull.Value)
					base.Value = Convert.ToDateTime(value);
			}
		}

		public DateTime DateTime
		{
			get { return base.Value; }
			set { base.Value = value; }
		}

		public Infragistics.Win.Appearance Appearance
		{
			get { return m_appearance; }
			set { m_appearance = Infragistics.Win.Appearance.Apply(value, this); }
		}

		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class UltraComboEditor : Control, ISupportInitialize
	{
		private readonly ComboBox m_comboBox = new ComboBox();
		private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();
		private Infragistics.Win.Appearance m_appearance;
		private DropDownStyle m_dropDownStyle;

		public UltraComboEditor()
		{
			m_comboBox.Dock = DockStyle.Fill;
			m_comboBox.SelectedIndexChanged += delegate
			{
				OnSelectionChanged();
				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			};
			m_items.Changed += delegate { FillItems(); };
			Controls.Add(m_comboBox);
			Size = new Size(144, 21);
		}

		public event EventHandler ValueChanged;
		public event EventHandler SelectionChanged;

		public ValueListItemsCollection Items { get { return m_items; } }

		public int SelectedIndex
		{
			get { return m_comboBox.SelectedIndex; }
			set { m_comboBox.SelectedIndex = value; }
		}

		public ValueListItem SelectedItem
		{
			get { return m_comboBox.SelectedItem as ValueListItem; }
		}

		public override string Text
		{
			get { return m_comboBox.Text; }
			set { m_comboBox.Text = value; }
		}

		public DropDownStyle DropDownStyle
		{
			get { return m_dropDownStyle; }
			set
			{
				m_dropDownStyle = value;
				m_comboBox.DropDownStyle = value == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			}
		}

		public Infragistics.Win.Appearance Appearance
		{
			get { return m_appearance; }
			set { m_appearance = Infragistics.Win.Appearance.Apply(value, m_comboBox); }
		}

		public UIElementButtonStyle ButtonStyle { get; set; }
		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
		public bool ShowOverflowIndicator { get; set; }

		private void OnSelectionChanged()
		{
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		// Shows the items again after the list changed; the selected item stays selected while it remains.
		private void FillItems()
		{
			object selected = m_comboBox.SelectedItem;
			m_comboBox.BeginUpdate();
			m_comboBox.Items.Clear();
			foreach (ValueListItem item in m_items)
				m_comboBox.Items.Add(item);
			m_comboBox.EndUpdate();
			if (selected != null && m_comboBox.Items.Contains(selected))
				m_comboBox.SelectedItem = selected;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			m_comboBox.Focus();
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class UltraOptionSet : Control, ISupportInitialize
	{
		private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();
		private readonly List<RadioButton> m_buttons = new List<RadioButton>();
		private object m_value;
		private int m_itemSpacingVertical;

		public UltraOptionSet()
		{
			m_items.Changed += delegate { FillItems(); };
		}

		public ValueListItemsCollection Items { get { return m_items; } }

		// The data value of the checked item.
		public object Value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				foreach (RadioButton button in m_buttons)
					button.Checked = Matches(((ValueListItem)button.Tag).DataValue, value);
			}
		}

		public UIElementBorderStyle BorderStyle { get; set; }
		public GlyphStyle GlyphStyle { get; set; }
		public int TextIndentation { get; set; }
		public bool UseMnemonics { get; set; }

		public int ItemSpacingVertical
		{
			get { return m_itemSpacingVertical; }
			set { m_itemSpacingVertical = value; FillItems(); }
		}

		private static bool Matches(object a, object b)
		{
			return object.Equals(a, b) || (a != null && b != null && a.ToString() == b.ToString());
		}

		// One radio button per item, from top to bottom.
		private void FillItems()
		{
			foreach (RadioButton button in m_buttons)
			{
				Controls.Remove(button);
				button.Dispose();
			}
			m_buttons.Clear();
			int top = 0;
			foreach (ValueListItem item in m_items)
			{
				RadioButton button = new RadioButton();
				button.Text = item.DisplayText;
				button.Tag = item;
				button.AutoSize = true;
				button.Location = new Point(0, top);
				button.Checked = Matches(item.DataValue, m_value);
				button.CheckedChanged += delegate(object sender, EventArgs e)
				{
					RadioButton checkedButton = (RadioButton)sender;
					if (checkedButton.Checked)
						m_value = ((ValueListItem)checkedButton.Tag).DataValue;
				};
				Controls.Add(button);
				m_buttons.Add(button);
				top += button.PreferredSize.Height + m_itemSpacingVertical;
			}
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class UltraPictureBox : PictureBox
	{
		public UltraPictureBox()
		{
			SizeMode = PictureBoxSizeMode.Zoom;
		}

		// An Image, or anything else (shown as no picture).
		public new object Image
		{
			get { return base.Image; }
			set { base.Image = value as Image; }
		}

		public Color BorderShadowColor { get; set; }
	}
}
