/*
 * Edits a document's operation automat shown as a tree, with DocPropertyOper doing all rendering,
 * node edits and server calls while the form routes toolbar and combo events to it. Two flags
 * track state: m_dataHasChanged for unsaved tree edits and m_dataChanged for changes stored on the
 * server through save, import or rebuild. Toolbar clicks are ignored until LoadData succeeds,
 * import and rebuild refuse while edits are unsaved, and closing with edits offers a save that
 * first runs CheckAutomat.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Настройка автомата операций документа: дерево операций с функциями и условиями.
	/// Операции верхнего уровня отмечаются для выгрузки.
	/// </summary>
	public partial class FormDocumentSettingsOper : Form
	{
		private DocPropertyOper m_property;
		/// <summary>
		/// Stays false during a load and after a failed one; it gates the toolbar and the close
		/// prompt.
		/// </summary>
		private bool m_loaded;
		/// <summary>
		/// Set only after a successful save, import or rebuild and never cleared, so callers can
		/// read it through DataChanged after the form closes.
		/// </summary>
		private bool m_dataChanged;
		/// <summary>
		/// Set by each editing action and cleared only by LoadData and a successful Save.
		/// </summary>
		private bool m_dataHasChanged;
		// Пока комбобоксы заполняются из условия, их изменения не переносятся в узел.
		private bool m_filling;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="property">Настройка операций</param>
		public FormDocumentSettingsOper(DocPropertyOper property)
		{
			InitializeComponent();
			DocumentSettingsCommon.HookToolStrip(this, toolStrip, toolStrip_ItemClicked);
			m_property = property;
		}

		/// <summary>
		/// Изменения сохранены на сервере (сохранение, загрузка или пересоздание автомата)
		/// </summary>
		public bool DataChanged
		{
			get { return m_dataChanged; }
		}

		/// <summary>
		/// Есть несохраненные изменения дерева
		/// </summary>
		public bool DataHasChanged
		{
			get { return m_dataHasChanged; }
		}

		private void FormDocumentSettingsOper_Load(object sender, EventArgs e)
		{
			LoadData();
		}

		private void LoadData()
		{
			m_loaded = false;
			// On a server error or a failed render the form closes; m_loaded is still false then,
			// so FormClosing does not ask to save.
			ServerResult res = RunServer(delegate { return SettingsManager.LoadSettingsObject(m_property); });
			if (Utils.ShowErrMsg(res, "Ошибка загрузки операций. ") ||
				!m_property.RenderData(operTree, fieldBox, funcBox, valueBox, dictButton))
			{
				Close();
				return;
			}
			// Only top-level operations get checkboxes, which GetCheckedOperations later reads for
			// export; new operations get the same style when created.
			foreach (UltraTreeNode node in operTree.Nodes)
			{
				node.Override.NodeStyle = NodeStyle.CheckBox;
			}
			Text = string.Format("Операции - {0}", m_property.Caption);
			rebuildButton.Enabled = m_property.AllowSqlGen;
			m_dataHasChanged = false;
			m_loaded = true;
			// Nothing is active after a reload, so the panel is refreshed with no node.
			ShowCondition(null);
		}

		#region Условие

		private void ShowCondition(UltraTreeNode node)
		{
			// SetConditionCombos changes the combos, which would fire the Process*Change handlers;
			// m_filling blocks them, and finally clears it even if filling throws.
			m_filling = true;
			try
			{
				bool isCondition = m_property.IsCondition(node);
				conditionPanel.Enabled = isCondition;
				if (isCondition)
				{
					m_property.SetConditionCombos(node);
				}
				dictButton.Enabled = isCondition && m_property.HasDictionary(node);
			}
			finally
			{
				m_filling = false;
			}
		}

		private void operTree_AfterSelect(object sender, SelectEventArgs e)
		{
			ShowCondition(operTree.ActiveNode);
		}

		private void fieldBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (!m_filling && m_property.IsCondition(operTree.ActiveNode))
			{
				m_property.ProcessFieldChange(operTree.ActiveNode, true);
				m_dataHasChanged = true;
				// Refilling the panel after a field change runs under m_filling, so the refill
				// itself is not taken as a further edit.
				ShowCondition(operTree.ActiveNode);
			}
		}

		private void funcBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (!m_filling && m_property.IsCondition(operTree.ActiveNode))
			{
				m_property.ProcessFunctionChange(operTree.ActiveNode);
				m_dataHasChanged = true;
			}
		}

		/// <summary>
		/// TextChanged fires on every keystroke, so each typed character is pushed into the node.
		/// </summary>
		private void valueBox_TextChanged(object sender, EventArgs e)
		{
			if (!m_filling && m_property.IsCondition(operTree.ActiveNode))
			{
				m_property.ProcessValueChange(operTree.ActiveNode);
				m_dataHasChanged = true;
			}
		}

		private void dictButton_Click(object sender, EventArgs e)
		{
			// The panel is refilled only when the edit form reports a change.
			if (m_property.ShowCondEditForm(operTree.ActiveNode))
			{
				ShowCondition(operTree.ActiveNode);
			}
		}

		#endregion

		#region Кнопки

		private void SelectNode(UltraTreeNode node)
		{
			// A null node means a dialog was cancelled: selection and change flag stay as they
			// were, but the panel is still refreshed.
			if (node != null)
			{
				operTree.ActiveNode = node;
				m_dataHasChanged = true;
			}
			ShowCondition(operTree.ActiveNode);
		}

		/// <summary>
		/// Операция верхнего уровня, в которой находится узел.
		/// </summary>
		private static UltraTreeNode TopNode(UltraTreeNode node)
		{
			// E.g. a condition under a function under an operation climbs two parents to the
			// operation; a null node returns null.
			while (node != null && node.Parent != null)
			{
				node = node.Parent;
			}
			return node;
		}

		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Before a load has completed there is no tree to act on.
			if (!m_loaded)
			{
				return;
			}
			UltraTreeNode node = operTree.ActiveNode;
			if (e.ClickedItem == newOperButton)
			{
				UltraTreeNode oper = m_property.ShowNewOperationForm();
				if (oper != null)
				{
					oper.Override.NodeStyle = NodeStyle.CheckBox;
				}
				SelectNode(oper);
			}
			else if (e.ClickedItem == newCondButton)
			{
				SelectNode(m_property.ShowNewConditionForm(node));
			}
			else if (e.ClickedItem == editFuncButton)
			{
				if (m_property.IsFunction(node) && m_property.ShowEditFunctionForm(node))
				{
					m_dataHasChanged = true;
				}
			}
			else if (e.ClickedItem == deleteButton)
			{
				if (node != null && MessageBox.Show("Удалить выбранный элемент?", "Внимание",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes && m_property.DeleteElem(node))
				{
					m_dataHasChanged = true;
					ShowCondition(operTree.ActiveNode);
				}
			}
			else if (e.ClickedItem == cutButton)
			{
				// Cut and copy are refused on top-level operations; paste has no such check.
				if (node != null && !m_property.IsOperation(node) && m_property.CutNode(node))
				{
					m_dataHasChanged = true;
				}
			}
			else if (e.ClickedItem == copyButton)
			{
				if (node != null && !m_property.IsOperation(node))
				{
					m_property.CopyNode(node);
				}
			}
			else if (e.ClickedItem == pasteButton)
			{
				if (node != null && m_property.PasteNode(node))
				{
					m_dataHasChanged = true;
				}
			}
			else if (e.ClickedItem == upButton || e.ClickedItem == downButton)
			{
				UltraTreeNode oper = TopNode(node);
				// Moving uses the top operation's index, so it works with any descendant selected;
				// the flag is true for down.
				if (oper != null && m_property.MoveOperationOneStep(oper.Index, e.ClickedItem == downButton))
				{
					m_dataHasChanged = true;
				}
			}
			else if (e.ClickedItem == checkButton)
			{
				string error;
				if (m_property.CheckAutomat(out error))
				{
					MessageBox.Show("Ошибок не найдено", "Проверка", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(error, "Проверка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else if (e.ClickedItem == searchButton)
			{
				Search();
			}
			else if (e.ClickedItem == exportButton)
			{
				Export();
			}
			else if (e.ClickedItem == importButton)
			{
				Import();
			}
			else if (e.ClickedItem == rebuildButton)
			{
				Rebuild();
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

		private void Search()
		{
			using (FormDocumentSettingsOperAsk ask = new FormDocumentSettingsOperAsk(FormDocumentSettingsOperAsk.DialogAskMode.SearchValueAsk))
			{
				// Cancel or a blank or whitespace-only search text stops the search.
				if (ask.ShowDialog(this) != DialogResult.Yes || ask.TextValue.Trim() == "")
				{
					return;
				}
				if (!m_property.Search(ask.TextValue, false))
				{
					MessageBox.Show("Данные не найдены", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		private void Export()
		{
			string[] checks = m_property.GetCheckedOperations();
			// With nothing checked the user chooses between exporting everything (all = true) and
			// aborting; with checks present all stays false.
			bool all = checks.Length == 0 && MessageBox.Show("Операции не отмечены. Выгрузить все операции?", "Выгрузка",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			if (checks.Length == 0 && !all)
			{
				return;
			}
			if (saveDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			ServerResult res = RunServer(delegate { return m_property.ExportAutomat(checks, all); });
			if (Utils.ShowErrMsg(res, "Ошибка выгрузки операций. "))
			{
				return;
			}
			// The export script is read from ServerQueryResult.Data; null data yields an empty
			// file.
			string data = (res as ServerQueryResult).Data as string;
			File.WriteAllText(saveDialog.FileName, data ?? "", Encoding.GetEncoding(1251));
			MessageBox.Show("Операции выгружены", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void Import()
		{
			// A successful import ends in LoadData, which rebuilds the tree from the server and
			// would drop unsaved edits.
			if (m_dataHasChanged)
			{
				MessageBox.Show("Сначала сохраните изменения", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if (openDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			// Yes replaces the existing operations, No appends to them, and Cancel aborts before
			// the file is read.
			DialogResult answer = MessageBox.Show("Заменить существующие операции загружаемыми?\r\n(Нет - добавить к существующим)",
				"Загрузка", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (answer == DialogResult.Cancel)
			{
				return;
			}
			// Read in code page 1251, the same encoding Export writes.
			string data = File.ReadAllText(openDialog.FileName, Encoding.GetEncoding(1251));
			ServerResult res = RunServer(delegate { return m_property.ImportAutomat(data, answer == DialogResult.Yes); });
			if (Utils.ShowErrMsg(res, "Ошибка загрузки операций. "))
			{
				return;
			}
			m_dataChanged = true;
			LoadData();
		}

		private void Rebuild()
		{
			// Rebuild likewise requires that no edits are pending.
			if (m_dataHasChanged)
			{
				MessageBox.Show("Сначала сохраните изменения", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			ServerResult res = RunServer(delegate { return m_property.ReBuildAutomat(); });
			if (Utils.ShowErrMsg(res, "Ошибка пересоздания автомата. "))
			{
				return;
			}
			m_dataChanged = true;
			MessageBox.Show("Автомат пересоздан", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private delegate ServerResult ServerCall();

		/// <summary>
		/// Every server call goes through here so the wait cursor is restored in finally, even when
		/// the call throws.
		/// </summary>
		private ServerResult RunServer(ServerCall call)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				return call();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Перед сохранением автомат проверяется; при ошибке выделяется ошибочный узел.
		/// </summary>
		private bool Save()
		{
			string error;
			if (!m_property.CheckAutomat(out error))
			{
				MessageBox.Show(error, "Ошибка в операциях", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			ServerResult res = RunServer(delegate { return SettingsManager.SaveSettingsObject(m_property); });
			// A null result counts as failure. A non-empty SaveErrorMessage is shown in preference
			// to res.UserMessage, e.g. an empty SaveErrorMessage and UserMessage "X" give "Ошибка
			// сохранения операций. X".
			if (res == null || !res.Success)
			{
				string message = m_property.SaveErrorMessage;
				MessageBox.Show(string.Format("Ошибка сохранения операций. {0}", message != "" ? message : (res == null ? "" : res.UserMessage)),
					"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			m_dataChanged = true;
			m_dataHasChanged = false;
			return true;
		}

		private void FormDocumentSettingsOper_FormClosing(object sender, FormClosingEventArgs e)
		{
			// No prompt when the load failed or nothing was edited.
			if (!m_loaded || !m_dataHasChanged)
			{
				return;
			}
			switch (MessageBox.Show("Сохранить изменения?", "Внимание", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
			{
				case DialogResult.Yes:
					// If Save fails, closing is cancelled so the edits survive; No closes and
					// discards them, and Cancel keeps the form open.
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
