/*
 * Edits a row format held by a DocPropertyFmtPrim. Load pulls the settings through SettingsManager
 * and renders them into the tree and combos. Selecting a tree node refills the right-hand panels
 * through ShowPanel, and each control handler sends the edit for the active node back to the
 * property. Edits accumulate in m_changed, which only a successful Save clears and which drives
 * the save prompt on closing. m_filling keeps ShowPanel's own control updates from being taken as
 * user edits.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Настройка формата строки: дерево полей формата с условиями (НЕ/И/ИЛИ и "поле знак значение").
	/// Данные загружаются и сохраняются через менеджер настроек.
	/// </summary>
	public partial class FormDocumentSettingsFmtPrim : Form
	{
		private DocPropertyFmtPrim m_property;
		/// <summary>
		/// Set only after a successful load. Until then, toolbar clicks are ignored and closing
		/// asks nothing.
		/// </summary>
		private bool m_loaded;
		private bool m_changed;
		// Пока панель заполняется из узла, изменения контролов не переносятся обратно в узел.
		private bool m_filling;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="property">Настройка формата строки</param>
		public FormDocumentSettingsFmtPrim(DocPropertyFmtPrim property)
		{
			InitializeComponent();
			// Toolbar clicks reach toolStrip_ItemClicked through this hook.
			DocumentSettingsCommon.HookToolStrip(this, toolStrip, toolStrip_ItemClicked);
			m_property = property;
		}

		private void FormDocumentSettingsFmtPrim_Load(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			ServerResult res = SettingsManager.LoadSettingsObject(m_property);
			Cursor = Cursors.Default;
			// Either a load error or a false from RenderData closes the form before m_loaded is
			// set.
			if (Utils.ShowErrMsg(res, "Ошибка загрузки формата строки. ") ||
				!m_property.RenderData(formatTree, fieldsCombo, funcCombo))
			{
				Close();
				return;
			}
			m_loaded = true;
			ShowPanel(null);
		}

		#region Панель свойств узла

		private void ShowPanel(UltraTreeNode node)
		{
			m_filling = true;
			// try/finally resets m_filling even if an Init call throws; otherwise every later edit
			// would be ignored.
			try
			{
				fieldPanel.Visible = m_property.InitFieldName(node, fieldNameText);
				functionPanel.Visible = m_property.InitFunction(node, notRadio, andRadio, orRadio);
				conditionPanel.Visible = m_property.IsCondition(node);
				if (conditionPanel.Visible)
				{
					// The controls are cleared before InitCondition, so values from the previously
					// selected node do not start out in them.
					fieldsCombo.SelectedIndex = -1;
					funcCombo.SelectedIndex = -1;
					condValueText.Text = "";
					m_property.InitCondition(node, fieldsCombo, funcCombo, condValueText);
					// When the condition has a dictionary, the value box is read-only and is
					// filled only through dictButton, so the button's Enabled mirrors ReadOnly.
					condValueText.ReadOnly = m_property.HasDictionary(node);
					dictButton.Enabled = condValueText.ReadOnly;
				}
			}
			finally
			{
				m_filling = false;
			}
		}

		private void formatTree_AfterSelect(object sender, SelectEventArgs e)
		{
			ShowPanel(formatTree.ActiveNode);
		}

		private void MarkChanged(bool processed)
		{
			// The flag is sticky: once any handler reports a processed change, m_changed stays
			// true until Save succeeds.
			m_changed = m_changed || processed;
		}

		private void fieldNameText_TextChanged(object sender, EventArgs e)
		{
			if (!m_filling)
			{
				MarkChanged(m_property.ProcessFieldNameChange(formatTree.ActiveNode, fieldNameText));
			}
		}

		private void operationRadio_CheckedChanged(object sender, EventArgs e)
		{
			// Switching radios unchecks one and checks another, which fires CheckedChanged twice.
			// Only the newly checked radio is processed.
			if (!m_filling && (sender as RadioButton).Checked)
			{
				MarkChanged(m_property.ProcessOperationChange(formatTree.ActiveNode, notRadio, andRadio, orRadio));
			}
		}

		private void fieldsCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (!m_filling)
			{
				MarkChanged(m_property.ProcessFieldsChange(formatTree.ActiveNode, fieldsCombo, condValueText, true));
				// The button is re-synced from condValueText.ReadOnly after ProcessFieldsChange,
				// which receives that box.
				dictButton.Enabled = condValueText.ReadOnly;
			}
		}

		private void funcCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (!m_filling)
			{
				MarkChanged(m_property.ProcessFunctionChange(formatTree.ActiveNode, funcCombo));
			}
		}

		private void condValueText_TextChanged(object sender, EventArgs e)
		{
			if (!m_filling)
			{
				MarkChanged(m_property.ProcessCondValueChange(formatTree.ActiveNode, condValueText));
			}
		}

		private void dictButton_Click(object sender, EventArgs e)
		{
			// The panel is refilled so that the value chosen in the dictionary form shows in the
			// controls.
			if (m_property.ShowConditionValuesForm(formatTree.ActiveNode))
			{
				m_changed = true;
				ShowPanel(formatTree.ActiveNode);
			}
		}

		#endregion

		#region Кнопки

		private void SelectNode(UltraTreeNode node)
		{
			// A null node, as when no new field or item was created, keeps the current active node
			// but still refreshes the panel.
			if (node != null)
			{
				formatTree.ActiveNode = node;
			}
			ShowPanel(formatTree.ActiveNode);
		}

		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (!m_loaded)
			{
				return;
			}
			// The active node is captured once; each command that needs a node checks it itself.
			UltraTreeNode node = formatTree.ActiveNode;
			if (e.ClickedItem == newFieldButton)
			{
				UltraTreeNode field = m_property.ShowNewFieldForm();
				m_changed = m_changed || field != null;
				SelectNode(field);
			}
			else if (e.ClickedItem == editFieldButton)
			{
				// Editing and copying apply only to field nodes; for other nodes, these buttons do
				// nothing.
				if (m_property.IsField(node))
				{
					m_property.ShowFieldEditForm(node);
					m_changed = m_changed || m_property.DataChanged;
				}
			}
			else if (e.ClickedItem == addButton)
			{
				UltraTreeNode added = m_property.AddItem(node);
				m_changed = m_changed || added != null;
				SelectNode(added);
			}
			else if (e.ClickedItem == deleteButton)
			{
				if (node != null && MessageBox.Show("Удалить выбранный элемент?", "Внимание",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					m_changed = true;
					// DeleteItem returns the node to activate next, and the panel is refilled for
					// it.
					formatTree.ActiveNode = m_property.DeleteItem(node);
					ShowPanel(formatTree.ActiveNode);
				}
			}
			else if (e.ClickedItem == copyButton)
			{
				if (m_property.IsField(node))
				{
					m_property.CopyItem(node);
				}
			}
			else if (e.ClickedItem == pasteButton)
			{
				MarkChanged(m_property.PasteItem());
			}
			else if (e.ClickedItem == queryButton)
			{
				// Re-runs the Load handler to reread the format fields. If that load fails, the
				// form closes.
				if (m_property.SelectQuery())
				{
					// Запрос изменен на сервере: поля формата перечитываются.
					FormDocumentSettingsFmtPrim_Load(this, EventArgs.Empty);
				}
			}
			else if (e.ClickedItem == exportButton)
			{
				m_property.ShowExportForm();
			}
			else if (e.ClickedItem == saveButton)
			{
				Save();
			}
			else if (e.ClickedItem == closeButton)
			{
				Close();
			}
		}

		private bool Save()
		{
			Cursor = Cursors.WaitCursor;
			ServerResult res = SettingsManager.SaveSettingsObject(m_property);
			Cursor = Cursors.Default;
			// On error, the message is shown and m_changed stays set, so closing still prompts.
			if (Utils.ShowErrMsg(res, "Ошибка сохранения формата строки. "))
			{
				return false;
			}
			m_changed = false;
			return true;
		}

		private void FormDocumentSettingsFmtPrim_FormClosing(object sender, FormClosingEventArgs e)
		{
			// There is nothing to ask when loading failed or no edit was recorded.
			if (!m_loaded || !m_changed)
			{
				return;
			}
			// Yes keeps the form open if Save fails. No closes without saving by falling through
			// the switch. Cancel keeps the form open.
			switch (MessageBox.Show("Сохранить изменения?", "Внимание", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
			{
				case DialogResult.Yes:
					e.Cancel = !Save();
					break;
				case DialogResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		#endregion
	}
}
