/*
 * Edits a row format made of named fields, each with an optional tree of conditions joined by NOT,
 * AND and OR, and stores it on the server. LoadFromWebService fills m_fmtData, a three-part array
 * of format rows, field rows and the query id. RenderData turns it into an UltraTree, fills the
 * field and sign combos and the field lookup, and adopts the tree for later edits. The edit form
 * then reads and changes single nodes through the Init* and Process* pairs, and AddItem,
 * DeleteItem, CopyItem and PasteItem reshape the tree. Every node Tag is a string[] of {kind,
 * value}. SaveToWebService rebuilds three strings from the tree and sends them back.
 */
using System;
using System.Collections.Generic;
using LanvoNo.SmartBudget.KSCommon;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Infragistics.Win.UltraWinTree;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.Classes
{
	public class DocPropertyFmtPrim : DocPropertyBase, ISetAbleObject
	{
		/// <summary>
		/// Position in PropertyDescription of the displayed value. CalcPropertyValue reads it, and
		/// a successful SaveToWebService overwrites it with the saved field texts.
		/// </summary>
		private const int m_baseLength = 5;
		private string m_settingCode = "";
		private DocumentSettingsUsers m_users;
		private Random m_randGen;
		/// <summary>
		/// [0] holds format rows: parent index at [0], text at [1], kind at [2] and value at [3].
		/// [1] holds field rows keyed by [1], with display text at [0] and a dictionary code at
		/// [2]. [2][0][0] is the current query id. It is null when loading failed or the server
		/// sent no data.
		/// </summary>
		private string[][][] m_fmtData;
		/// <summary>
		/// Maps a field key (row[1]) to its whole field row. RenderData rebuilds it, and
		/// ShowEditForm drops it after the dialog closes, so the lookups below work only while the
		/// form is open.
		/// </summary>
		Dictionary<string, string[]> m_fieldsData;
		/// <summary>
		/// The tree last adopted by RenderData. New fields and pasted nodes go into it, and saving
		/// reads from it.
		/// </summary>
		UltraTree m_fmtTree;
		/// <summary>
		/// Deep copy made by CopyItem. PasteItem consumes it.
		/// </summary>
		private UltraTreeNode nodeBuffer;

		public DocPropertyFmtPrim(string settCode, DocumentSettingsUsers users, string[] propDescr)
			: base(propDescr)
		{
			m_settingCode = settCode;
			PropertyDescription = propDescr;
			m_users = users;
			// Used only to make keys ending in "new" for created nodes. Loaded nodes use their row
			// position as key.
			m_randGen = new Random();
		}

		/// <summary>
		/// The display value is the text stored at position m_baseLength, which SaveToWebService
		/// fills from the field texts.
		/// </summary>
		protected override void CalcPropertyValue()
		{
			m_propValue = PropertyDescription[m_baseLength];
		}

		public override void ShowEditForm()
		{
			// Reset before the modal form, so the flag afterwards shows only this session's edits.
			m_dataHasChanged = false;
			// A fresh empty lookup exists before the form renders, so field queries during startup
			// get "" rather than failing.
			m_fieldsData = new Dictionary<string, string[]>();
			Forms.FormDocumentSettingsFmtPrim form = new LanvoNo.SmartBudget.Forms.FormDocumentSettingsFmtPrim(this);
			form.ShowDialog();
			m_fieldsData = null;
		}

		/// <summary>
		/// Returns the display text for a field key. A missing key or a null lookup throws inside
		/// the try; the error is logged and "" is returned.
		/// </summary>
		public string GetFieldText(string fieldKey)
		{
			try
			{
				if (m_fieldsData[fieldKey] != null)
				{
					return m_fieldsData[fieldKey][0];
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка получения названия поля", ex);
			}
			return "";
		}

		/// <summary>
		/// Requires m_fmtData to be loaded; with null data the indexing throws to the caller. Items
		/// carry the field key and its display text.
		/// </summary>
		public void FillFieldsList(ListBox fieldsList)
		{
			if (fieldsList == null)
			{
				throw new ArgumentNullException("fieldList", "Передан не инициализированный указатель на список");
			}
			string[][] data = m_fmtData[1];
			fieldsList.Items.Clear();
			foreach (string[] row in data)
			{
				fieldsList.Items.Add(new ComboBoxItem(row[1], row[0]));
			}
		}

		/// <summary>
		/// Same fill as the ListBox overload, applied to a combo box.
		/// </summary>
		public void FillFieldsList(ComboBox fieldsCombo)
		{
			if (fieldsCombo == null)
			{
				throw new ArgumentNullException("fieldsCombo", "Передан не инициализированный указатель на выпадающий список");
			}
			string[][] data = m_fmtData[1];
			fieldsCombo.Items.Clear();
			foreach (string[] row in data)
			{
				fieldsCombo.Items.Add(new ComboBoxItem(row[1], row[0]));
			}
		}

		/// <summary>
		/// Returns false without touching any control if one argument is null. Otherwise it clears
		/// the tree and the field combo and rebuilds both, and the field lookup, from m_fmtData.
		/// </summary>
		public bool RenderData(UltraTree formatTree, ComboBox fieldsCombo, ComboBox funcCombo)
		{
			ClientLogger.Debug("Построение отображения формата строки");
			bool result = false;
			if (formatTree == null || fieldsCombo == null || funcCombo == null)
			{
				return result;
			}
			else
			{
				formatTree.Nodes.Clear();
				fieldsCombo.Items.Clear();
				m_fieldsData = new Dictionary<string, string[]>();
				// With no loaded data the empty tree is still adopted, so new fields can be added
				// to it and saved.
				if (m_fmtData == null)
				{
					ClientLogger.Debug("Дерево формата строки пустое. Ничего не делаем");
					m_fmtTree = formatTree;
					return true;
				}
				string[][] fmtToRender = m_fmtData[0];
				List<UltraTreeNode> allNodes = new List<UltraTreeNode>();
				try
				{
					string[][] fieldsData = m_fmtData[1];
					// Заполняем выпадаюший список полей
					foreach (string[] row in fieldsData)
					{
						fieldsCombo.Items.Add(new ComboBoxItem(row[1], row[0]));
						// Dictionary.Add throws on a repeated key, which lands in the catch below
						// and makes the whole render return false.
						m_fieldsData.Add(row[1], row);
					}
					// Заполняем выпадающий список операций
					foreach (string i in new string[] { ">", ">=", "=", "<=", "<", "<>" })
					{
						funcCombo.Items.Add(new ComboBoxItem(i, i));
					}
					int index = 0;
					// Первая ветка всегда идет FIELDNAME
					for (; index < fmtToRender.Length && fmtToRender[index][2] == "FIELDNAME"; index++)
					{
						UltraTreeNode node = new UltraTreeNode(index.ToString(), fmtToRender[index][1]);
						node.Tag = new string[] { fmtToRender[index][2], fmtToRender[index][3] };
						node.Override.NodeAppearance.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.operation_separate;
						formatTree.Nodes.Add(node);
						allNodes.Add(node);
					}
					// Все остальные - операции
					string fieldName = "";
					// The parent number indexes allNodes, which holds the field nodes first and
					// then each condition or operation node in creation order. Rows whose parent
					// is not a number are skipped.
					while (index < fmtToRender.Length)
					{
						int parent = 0;
						if (Int32.TryParse(fmtToRender[index][0], out parent))
						{
							UltraTreeNode parentNode = allNodes[parent];
							UltraTreeNode node = null;
							switch (fmtToRender[index][2])
							{
								case "CONDITION":
									// The condition text is split into field, sign and value. For
									// example, {"SUM", ">", "100"}, with field row key "SUM" and
									// text "Amount", gives the node text "Amount > 100" and the
									// Tag {CONDITION, SUM}.
									string[] macro = DocumentSettingsCommon.StripCondition(fmtToRender[index][1]);
									fieldName = macro[0];
									if (m_fieldsData.ContainsKey(fieldName))
									{
										string[] field = (string[])m_fieldsData[fieldName];
										macro[0] = field[0];
										node = parentNode.Nodes.Add(index.ToString(), String.Join(" ", macro));
									}
									else
									{
										// Поле не найдено. Покажем это на экране:
										ClientLogger.Debug("Не найдено поле " + fieldName + " для запроса " + m_fmtData[2][0][0]);
										MessageBox.Show(String.Format("В запросе не найдено поле {0} для условия '{1} {2}'",
											fieldName, macro[1], macro[2]), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
										// An unknown field still gets a node so the tree keeps its
										// shape. Its text is a bare " = " and its key is emptied.
										node = parentNode.Nodes.Add(index.ToString(), " = ");
										fieldName = "";
									}
									break;
								case "OPERATION":
									// The Tag keeps the raw NO, AND or OR value, while the node
									// shows its translated text. Any other value shows an empty
									// text.
									fieldName = fmtToRender[index][1];
									// Текстик для ветки
									string text = "";
									switch (fieldName)
									{
										case "NO":
											text = "НЕ";
											break;
										case "AND":
											text = "И";
											break;
										case "OR":
											text = "ИЛИ";
											break;
										default:
											text = "";
											break;
									}
									node = parentNode.Nodes.Add(index.ToString(), text);
									break;
							}
							// Rows of other kinds create no node and are not added to allNodes.
							if (node != null)
							{
								node.Tag = new string[] { fmtToRender[index][2], fieldName };
								allNodes.Add(node);
							}
						}
						index++;
					}
					result = true;
				}
				catch (Exception ex)
				{
					ClientLogger.Error("Ошибка вывода формата строки", ex);
					result = false;
				}
				// The tree is adopted only on success. After a failure it may be left partly
				// filled.
				if (result)
				{
					m_fmtTree = formatTree;
				}
				return result;
			}
		}

		/// <summary>
		/// A Tag that is not a string[] becomes null through "as", so indexing it throws; the error
		/// is caught, logged and false is returned.
		/// </summary>
		public bool IsField(UltraTreeNode node)
		{
			if (node == null || node.Tag == null)
			{
				return false;
			}
			else
			{
				try
				{
					string[] nodeTag = node.Tag as string[];
					return nodeTag[0] == "FIELDNAME";
				}
				catch (Exception ex)
				{
					ClientLogger.Error("Ошибка определения типа листа(является ли условием)", ex);
				}
				return false;
			}
		}

		public bool IsFunction(UltraTreeNode node)
		{
			if (node == null || node.Tag == null)
			{
				return false;
			}
			string[] nodeTag = node.Tag as string[];
			if (nodeTag == null)
			{
				ClientLogger.Error("Ошибка определения типа листа(является ли условием)");
				return false;
			}
			else
			{
				return nodeTag[0] == "OPERATION";
			}
		}

		public bool IsCondition(UltraTreeNode node)
		{
			if (node == null || node.Tag == null)
			{
				return false;
			}
			string[] nodeTag = node.Tag as string[];
			if (nodeTag == null)
			{
				ClientLogger.Error("Ошибка определения типа листа(является ли условием)");
				return false;
			}
			else
			{
				return nodeTag[0] == "CONDITION";
			}
		}

		/// <summary>
		/// True only for a condition whose field row has a non-blank dictionary code at [2]. A key
		/// missing from the lookup throws and gives false.
		/// </summary>
		public bool HasDictionary(UltraTreeNode node)
		{
			if (node == null || node.Tag == null || !IsCondition(node))
			{
				return false;
			}
			try
			{
				string[] nodeData = node.Tag as string[];
				if (nodeData == null)
				{
					return false;
				}
				string[] fieldData = m_fieldsData[nodeData[1]];
				if (fieldData == null)
				{
					return false;
				}
				else
				{
					return fieldData[2].Trim() != "";// Поле справочное
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка определения типа листа(является ли условием)", ex);
			}
			return false;
		}

		/// <summary>
		/// Copies the field node text into the text box. ProcessFieldNameChange writes it back.
		/// </summary>
		public bool InitFieldName(UltraTreeNode node, TextBox fieldName)
		{
			if (!IsField(node))
			{
				return false;
			}
			fieldName.Text = node.Text;
			return true;
		}

		public bool ProcessFieldNameChange(UltraTreeNode node, TextBox fieldName)
		{
			if (!IsField(node))
			{
				return false;
			}
			node.Text = fieldName.Text;
			return true;
		}

		/// <summary>
		/// Enables only the compatible choices: a NOT node can stay only NOT, and AND and OR can
		/// switch with each other. For example, an AND node leaves NOT disabled and unchecked and
		/// checks AND.
		/// </summary>
		public bool InitFunction(UltraTreeNode node, RadioButton notRadio, RadioButton andRadio, RadioButton orRadio)
		{
			if (!IsFunction(node))
			{
				return false;
			}
			string[] nodeData = node.Tag as string[];
			notRadio.Enabled = nodeData[1] == "NO";
			notRadio.Checked = notRadio.Enabled;
			andRadio.Enabled = nodeData[1] == "OR" || nodeData[1] == "AND";
			orRadio.Enabled = andRadio.Enabled;
			if (orRadio.Enabled)
			{
				andRadio.Checked = nodeData[1] == "AND";
				orRadio.Checked = nodeData[1] == "OR";
			}
			return true;
		}

		/// <summary>
		/// The radios are checked in order, so if several are checked, OR wins. The Tag value and
		/// the shown text change together.
		/// </summary>
		public bool ProcessOperationChange(UltraTreeNode node, RadioButton notRadio, RadioButton andRadio, RadioButton orRadio)
		{
			if (!IsFunction(node))
			{
				return false;
			}
			string[] nodeData = node.Tag as string[];
			if (notRadio.Checked)
			{
				nodeData[1] = "NO";
				node.Text = "НЕ";
			}
			if (andRadio.Checked)
			{
				nodeData[1] = "AND";
				node.Text = "И";
			}
			if (orRadio.Checked)
			{
				nodeData[1] = "OR";
				node.Text = "ИЛИ";
			}
			return true;
		}

		/// <summary>
		/// Fails if the field key or the sign is not found in its combo. On success the text is
		/// rebuilt with the field's current display name, and the value box is filled from the
		/// text.
		/// </summary>
		public bool InitCondition(UltraTreeNode node, ComboBox fieldsCombo, ComboBox funcCombo, TextBox condValue)
		{
			if (!IsCondition(node))
			{
				return false;
			}
			string[] nodeData = node.Tag as string[];
			bool fieldOk = DocumentSettingsCommon.SelectByKey(fieldsCombo, nodeData[1]);
			if (!fieldOk)// Выбранное поле не найдено?
			{
				return false;
			}
			string[] condData = DocumentSettingsCommon.StripCondition(node.Text);
			fieldOk = DocumentSettingsCommon.SelectByKey(funcCombo, condData[1]);
			if (fieldOk)
			{
				condData[0] = (fieldsCombo.SelectedItem as ComboBoxItem).Text;
				condValue.Text = condData[2];
				node.Text = String.Join(" ", condData);
			}
			return fieldOk;
		}

		/// <summary>
		/// flushValue empties both the value box and the value part. The Tag key follows the
		/// selection, and the value box becomes read-only for dictionary fields, whose values come
		/// from ShowConditionValuesForm.
		/// </summary>
		public bool ProcessFieldsChange(UltraTreeNode node, ComboBox fieldsCombo, TextBox condValue, bool flushValue)
		{
			if (!IsCondition(node))
			{
				return false;
			}
			try
			{
				ComboBoxItem curField = fieldsCombo.SelectedItem as ComboBoxItem;
				if (curField == null)
				{
					return false;
				}
				string[] condData = DocumentSettingsCommon.StripCondition(node.Text);
				string[] nodeData = node.Tag as string[];
				condData[0] = curField.Text;
				if (flushValue)
				{
					condValue.Text = "";
					condData[2] = "";
				}
				nodeData[1] = curField.Key;
				node.Text = String.Join(" ", condData);
				condValue.ReadOnly = HasDictionary(node);
				return true;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка задания значения условия", ex);
			}
			return false;
		}

		/// <summary>
		/// Replaces only the sign part of the condition text.
		/// </summary>
		public bool ProcessFunctionChange(UltraTreeNode node, ComboBox funcCombo)
		{
			if (!IsCondition(node))
			{
				return false;
			}
			try
			{
				string[] condData = DocumentSettingsCommon.StripCondition(node.Text);
				ComboBoxItem curFunction = funcCombo.SelectedItem as ComboBoxItem;
				if (curFunction == null)
				{
					return false;
				}
				condData[1] = curFunction.Text;
				node.Text = String.Join(" ", condData);
				return true;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка задания значения знака функции", ex);
			}
			return false;
		}

		/// <summary>
		/// Replaces only the value part of the condition text, keeping field and sign.
		/// </summary>
		public bool ProcessCondValueChange(UltraTreeNode node, TextBox condValue)
		{
			if (!IsCondition(node))
			{
				return false;
			}
			try
			{
				string[] condData = DocumentSettingsCommon.StripCondition(node.Text);
				condData[2] = condValue.Text;
				node.Text = String.Join(" ", condData);
				return true;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка задания значения условия", ex);
			}
			return false;
		}

		/// <summary>
		/// Adds a top-level field with a default format, marks data as changed, then opens its edit
		/// form. Without an adopted tree the Add throws, and null is returned.
		/// </summary>
		public UltraTreeNode ShowNewFieldForm()
		{
			UltraTreeNode result = null;
			try
			{
				result = new UltraTreeNode(String.Format("{0}new", m_randGen.Next()), "Новый формат поля");
				string[] nodeData = new string[] { "FIELDNAME", "#1######2##2###" };
				result.Tag = nodeData;
				result.Override.NodeAppearance.Image = global::LanvoNo.SmartBudget.Forms.Properties.Resources.operation_separate;
				m_fmtTree.Nodes.Add(result);
				// Изменились данные
				m_dataHasChanged = true;
				ShowFieldEditForm(result);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка вставки нового поля формата строки", ex);
				result = null;
			}
			return result;
		}

		public void ShowFieldEditForm(UltraTreeNode node)
		{
			// Group 1 is everything before the first "#1#" marker and holds the selected items.
			// Group 2 is the rest and must contain at least ten '#' characters. A format that does
			// not match opens no form.
			Regex sRegex = new Regex(@"^((?:#\w.*##.*#.*#\d+)*|(?:###.*#.*#\d+)*)#1#(.*#.*#.*#.*#.*#.*#.*#.*#.*#.*#)$");
			string[] nodeData = node.Tag as string[];// Данные о поле
			if (nodeData == null || !sRegex.IsMatch(nodeData[1]))
			{
				return;
			}
			Match m = sRegex.Match(nodeData[1]);
			string selValues = m.Groups[1].Value.Trim();
			string[] selItems = selValues.Split(new char[] { '#' });
			string selParams = m.Groups[2].Value.Trim();
			string[] selParamsArray = selParams.Split(new char[] { '#' });
			Forms.FormDocumentSettingsFmtPrimEdit formEdit =
				new Forms.FormDocumentSettingsFmtPrimEdit(this, selItems, selParamsArray);
			// The format is rewritten if the dialog returns Yes or the form reports modified data.
			// The result is rebuilt as items, then "#1#", then options.
			bool saveData = formEdit.ShowDialog() == DialogResult.Yes || formEdit.HasModifiedData;
			m_dataHasChanged = saveData || m_dataHasChanged;
			if (saveData)
			{
				nodeData[1] = String.Format("{0}#1#{1}", String.Join("#", formEdit.SelectedItems),
					String.Join("#", formEdit.SelectedOptions));
			}
		}

		/// <summary>
		/// Returns the node to select next. For a field that is the previous sibling, or else the
		/// next one. For other nodes it is the parent. A field has no parentNode, so
		/// IsFunction(null) is false and no cleanup runs.
		/// </summary>
		public UltraTreeNode DeleteItem(UltraTreeNode node)
		{
			UltraTreeNode result = null;
			if (node == null)
			{
				return result;
			}
			try
			{
				UltraTreeNode parentNode = null;
				if (IsField(node))
				{
					if (node.Index > 0)
					{
						result = node.ParentNodesCollection[node.Index - 1];
					}
					else if (node.ParentNodesCollection.Count > 1)
					{
						result = node.ParentNodesCollection[node.Index + 1];
					}
				}
				else
				{
					parentNode = node.Parent;
					result = parentNode;
				}
				node.Remove();
				if (IsFunction(parentNode))
				{
					// An operation left with no conditions is removed as well, recursively. After
					// that its count stays 0, so the single-child branch below does not run.
					if (parentNode.Nodes.Count == 0)// Больше нет дочерних условий
					{
						result = DeleteItem(parentNode);
					}
					// One remaining child cannot be joined, so the operation becomes NOT. For
					// example, deleting one of two conditions under AND leaves a NOT over the
					// other.
					if (parentNode.Nodes.Count == 1)
					{
						// Переделаем операцию в НЕ
						string[] nodeData = parentNode.Tag as string[];
						nodeData[1] = "NO";
						parentNode.Text = "НЕ";
					}
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка удаления элемента формата строки из дерева", ex);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// A field with no children, or any operation, gets a new empty condition child. A
		/// condition is wrapped in a new NOT inserted at its place, so conditions never hold
		/// children. Other cases, including null, return null.
		/// </summary>
		public UltraTreeNode AddItem(UltraTreeNode parentNode)
		{
			UltraTreeNode result = null;
			try
			{
				// Данные для нового элемента
				string[] nodeData = new string[] { "", "" };
				// Операция по текущему узлу
				bool isFunc = IsFunction(parentNode);
				if ((IsField(parentNode) && parentNode.Nodes.Count == 0) || isFunc)
				{
					result = new UltraTreeNode();
					result.Key = String.Format("{0}new", m_randGen.Next());
					result.Tag = nodeData;
					nodeData[0] = "CONDITION";
					nodeData[1] = "";
					result.Text = " = ";
					parentNode.Nodes.Add(result);
					// Once an operation has a second child, a NOT is turned into OR. AND and OR
					// are left as they are.
					if (isFunc && parentNode.Nodes.Count > 1)
					{
						string[] funcNodeData = parentNode.Tag as string[];
						if (funcNodeData[1] == "NO")
						{
							parentNode.Text = "ИЛИ";
							funcNodeData[1] = "OR";
						}
					}
				}
				if (IsCondition(parentNode))
				{
					nodeData[0] = "OPERATION";
					nodeData[1] = "NO";
					result = parentNode.Parent.Nodes.Insert(parentNode.Index, m_randGen.Next() + "new", "НЕ");
					result.Tag = nodeData;
					parentNode.Remove();
					result.Nodes.Add(parentNode);
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка вставки элемента формата строки в дерево", ex);
				result = null;
			}
			if (result != null)
			{
				result.Expanded = true;
			}
			return result;
		}

		/// <summary>
		/// FullCopyNode makes a deep copy. Copying again replaces any unpasted copy.
		/// </summary>
		public bool CopyItem(UltraTreeNode node)
		{
			try
			{
				nodeBuffer = DocumentSettingsCommon.FullCopyNode(node);
				return (nodeBuffer != null);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ощибка копирования элемента формата строки", ex);
			}
			return false;
		}

		/// <summary>
		/// The copy is always pasted at the top level of the adopted tree, and the buffer is
		/// cleared, so each copy pastes once.
		/// </summary>
		public bool PasteItem()
		{
			if (nodeBuffer == null)
			{
				return false;
			}
			try
			{
				int index = m_fmtTree.Nodes.Add(nodeBuffer);
				nodeBuffer = null;
				return index >= 0;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ощибка вставки элемента формата строки", ex);
			}
			return false;
		}

		/// <summary>
		/// Needs loaded data for the current query id, which is preselected in the query list.
		/// After the user confirms, the choice is saved on the server. The result is the negation
		/// of ShowErrMsg's return for the save result.
		/// </summary>
		public bool SelectQuery()
		{
			if (m_fmtData == null)
			{
				return false;
			}
			Dictionary dict = new Dictionary("DICTIONARY_FMTQUERY");
			dict.ManagerParams.isCacheable = false;
			dict.MarkerEnabled = false;
			if (!dict.GetDictionaryWithProgress())
			{
				Utils.ShowErrMsg(dict, "Ошибка получения списка запросов. ");
				return false;
			}
			dict.FieldList = new string[] { "CODE" };
			dict.PreselectedValue = m_fmtData[2][0][0];
			if (!dict.Show())
			{
				return false;
			}
			if (MessageBox.Show(" Это приведет к изменению запроса на сервере. Продолжить?",
				"Внимание!",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Exclamation) != DialogResult.Yes)
			{
				return false;
			}
			ServerResult result = SaveQuery(dict.Values[0]);
			return !Utils.ShowErrMsg(result, "Ошибка сохранения запроса. ");
		}

		static ServerResult SaveQueryDirect()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// FunctionCallLayer callbacks take no arguments, so their inputs are put here just before
		/// SettingsManager.LoadSettingsObject runs them.
		/// </summary>
		private string[] m_paramBuffer;
		ServerResult SaveQueryByWebService()
		{
			try
			{
				ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!result.Success)
				{
					return result;
				}
				// Получаем данные
				ServerQueryResult saveResult = result.Service.SaveFmtPrimQueryId(
					ManagerParams.connectionString, m_settingCode, m_paramBuffer[0], m_users.CurrentUid);
				if (!saveResult.Success)
				{
					ClientLogger.Error(String.Format("Ошибка на сервисе при сохранении запроса. {0}",
						saveResult.LogMessage));
				}
				return saveResult;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка сохранения запроса выбора полей для FMT_PRIM " +
					" через WEB-сервис.", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}

		/// <summary>
		/// Sends the chosen query id for this setting code and the current user through the
		/// web-service path.
		/// </summary>
		ServerResult SaveQuery(string queryId)
		{
			try
			{
				ClientLogger.Debug("Сохранение запроса выборки автомата на сервере");
				FunctionCallLayer fcl = new FunctionCallLayer(this,
					SaveQueryDirect,
					SaveQueryByWebService);
				m_paramBuffer = new string[] { queryId };
				return SettingsManager.LoadSettingsObject(fcl);
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка сохранения запроса выборки автомата.", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}

		/// <summary>
		/// Opens the field's dictionary, using the code from its field row and preselecting the
		/// current value. The chosen display string becomes the condition value, and the node is
		/// reselected in the tree.
		/// </summary>
		public bool ShowConditionValuesForm(UltraTreeNode node)
		{
			if (!HasDictionary(node))
			{
				return false;
			}
			string[] nodeData = node.Tag as string[];
			string[] fieldData = m_fieldsData[nodeData[1]];
			string[] condData = DocumentSettingsCommon.StripCondition(node.Text);
			// Заполним словарь
			Dictionary dict = new Dictionary(fieldData[2], condData[2]);
			if (!dict.GetDictionaryWithProgress())
			{
				return false;
			}
			dict.MarkerEnabled = false;
			if (!dict.Show())
			{
				return false;
			}
			condData[2] = dict.DisplayString.Trim();
			node.Text = String.Join(" ", condData);
			m_fmtTree.ActiveNode = node;
			node.Selected = true;
			return true;
		}

		static ServerResult ExportDataDirect()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// On success the packed byte[] payload is unpacked into a string before returning.
		/// </summary>
		ServerResult ExportDataByWebService()
		{
			try
			{
				ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!result.Success)
				{
					return result;
				}
				// Получаем данные
				ServerQueryResult exportResult = result.Service.ExportFmtPrim(
					ManagerParams.connectionString, m_paramBuffer);
				if (exportResult.Success)
				{
					exportResult.Data = Utils.UnPackData<string>(exportResult.Data as byte[]);
				}
				else
				{
					ClientLogger.Error(String.Format("Ошибка на сервисе при экспорте FMT_PRIM. {0}",
						exportResult.LogMessage));
				}
				return exportResult;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка сохранения запроса выбора полей для FmtPrim" +
					" через WEB-сервис", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}

		/// <summary>
		/// fileData stays "" unless the call succeeds. exportParams are passed through the buffer
		/// to the service.
		/// </summary>
		public ServerResult ExportData(string[] exportParams, out string fileData)
		{
			ClientLogger.Debug("Экспортируем данные о формате строки");
			fileData = "";
			try
			{
				FunctionCallLayer fcl = new FunctionCallLayer(this,
					ExportDataDirect,
					ExportDataByWebService);
				m_paramBuffer = exportParams;
				ServerResult result = SettingsManager.LoadSettingsObject(fcl);
				if (result.Success)
				{
					ClientLogger.Debug("Данные успешно экспортированы");
					fileData = ((result as ServerQueryResult).Data as string);
				}
				return result;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка экспорта автомата.", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}

		public void ShowExportForm()
		{
			Forms.FormDocumentSettingsFmtPrimExport form = new LanvoNo.SmartBudget.Forms.FormDocumentSettingsFmtPrimExport(this);
			form.ShowDialog();
		}

		/// <summary>
		/// Serializes a subtree with \x7f separators. A condition with key SUM, sign "&gt;" and
		/// value "100" gives "#\x7fSUM\x7f&gt;\x7f100". An AND operation gives "#\x7fAND\x7f", then
		/// its children's strings, then "#". Other kinds give "".
		/// </summary>
		public string BuildLeafFormat(UltraTreeNode node)
		{
			string[] nodeData = node.Tag as string[];
			if (nodeData[0] == "CONDITION")
			{
				string[] cond = DocumentSettingsCommon.StripCondition(node.Text);
				return String.Format("#\x7f{0}\x7f{1}\x7f{2}", nodeData[1], cond[1], cond[2]);
			}
			else if (nodeData[0] == "OPERATION")
			{
				string res = "";
				for (int i = 0; i < node.Nodes.Count; i++)
				{
					res += BuildLeafFormat(node.Nodes[i]);
				}
				return String.Format("#\x7f{0}\x7f{1}#", nodeData[1], res);
			}
			return "";
		}

		/// <summary>
		/// [0] is the field texts, each followed by CRLF. [1] starts with "$" and adds each field's
		/// format followed by "$". [2] starts with "$" and adds, per field, its first child's
		/// subtree followed by "#$". An empty tree gives "$#$" in both [1] and [2]. Any exception
		/// returns null.
		/// </summary>
		private string[] GetSaveableFormatData()
		{
			string[] result = new string[] { "", "$", "$" };
			try
			{
				foreach (UltraTreeNode child in m_fmtTree.Nodes)
				{
					// Запишем данные в вывод
					result[0] += String.Format("{0}\r\n", child.Text);
					string[] nodeData = child.Tag as string[];
					result[1] += String.Format("{0}$", nodeData[1]);
					if (child.Nodes.Count > 0)
					{
						result[2] += BuildLeafFormat(child.Nodes[0]);
					}
					result[2] += "#$";
				}
				if (m_fmtTree.Nodes.Count == 0)
				{
					result[1] = "$#$";
					result[2] = "$#$";
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка получения формата дерева", ex);
				result = null;
			}
			return result;
		}

		public override ServerResult LoadDirect()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Asks for the format by setting code, description [1] and user. A successful reply with
		/// no data, a failure or an exception all leave m_fmtData null, which later calls treat as
		/// nothing loaded.
		/// </summary>
		public override ServerResult LoadFromWebService()
		{
			try
			{
				ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!result.Success)
				{
					return result;
				}
				// Получаем данные
				ServerQueryResult dictData = result.Service.GetFmtData(ManagerParams.connectionString,
					m_settingCode, PropertyDescription[1], m_users.CurrentUid);
				if (dictData.Success)
				{
					m_fmtData = (dictData.Data != null) ? Utils.UnPackData<string[][][]>(dictData.Data as byte[]) : null;
				}
				else
				{
					ClientLogger.Error(String.Format("Ошибка на сервисе при получении формата строки. {0}",
						dictData.LogMessage));
					m_fmtData = null;
				}
				return dictData;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка загрузки данных типа FMT_PRIM через WEB-сервис", ex);
				m_fmtData = null;
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}

		public ServerResult SaveDirect()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// On success the field texts become the stored display value and the change flag is set,
		/// so callers see the property as modified.
		/// </summary>
		public ServerResult SaveToWebService()
		{
			try
			{
				string[] saveData = GetSaveableFormatData();// Проверим и получим данные для сохранения
				// Получаем сервис. Если не получается, то выводим ошибку.
				ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!result.Success)
				{
					return result;
				}
				// Получаем данные
				ServerQueryResult saveResult = result.Service.SetFmtData(ManagerParams.connectionString,
					m_settingCode, PropertyDescription[1], saveData, m_users.CurrentUid);
				if (saveResult.Success)
				{
					PropertyDescription[m_baseLength] = saveData[0];// Обновим значение
					m_dataHasChanged = true;
				}
				else
				{
					ClientLogger.Error(String.Format("Ошибка на сервисе при сохранении FMT_PRIM{0}",
						saveResult.LogMessage));
				}
				return saveResult;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка сохранения описания формата строки FMT_PRIM" +
					" через WEB-сервис", ex);
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}
	}
}
