/*
 * Edits a tree of numbered operations inside a modal settings dialog and writes the changes back
 * through a web service; each operation holds nested logical functions and field conditions.
 * LoadFromWebService fills m_operData, and RenderData turns its flat rows into the tree and the
 * field combo. The public Process*, Show*Form, Cut/Copy/Paste and Move methods change nodes and
 * mark each node's tag as "insert" or "update". Saving runs validation, queued server deletes,
 * renumbering and a recursive per-node insert or update, then stores the joined operation texts as
 * the property value. Every server call carries its arguments in the shared m_paramBuffer field,
 * so each wrapper fills it right before the load call.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using KSCommon.Services;
using Infragistics.Win.UltraWinTree;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using Infragistics.Win.Misc;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Classes
{
    
    /// <summary>
    /// Each tree node's Tag is a string array. Slot 0 is the server link: a "&lt;number&gt;new"
    /// value for conditions and functions made here, "" for new operations. Slot 1 is the display
    /// text, 2 the type code (OPERATION, AUTO_OPERATOR_AND/OR/NOT or AUTO_EXPR), 3 the parent link
    /// in loaded rows, 4 a condition's value kind and 5 its value list or value source. Slot 6 is
    /// the edit state: "insert", "update", or "" once saved.
    /// </summary>
    public class DocPropertyOper : DocPropertyBase, ISetAbleObject
    {
        private const int m_baseLength = 5;
        /// <summary>
        /// Size of the tag arrays created for new nodes; readers index up to slot 6.
        /// </summary>
        private const int m_TagLength = 7;
        private DocumentSettingsUsers m_users;
        /// <summary>
        /// Loaded data in three blocks. [0][0] is a header row: slot 0 is sent with most server
        /// calls or holds "$OPER_GET_ERROR$", 2 and 3 go with an operation insert, 4 names the
        /// dictionary for new operations, 5 is the SQL generation flag, 6 the caption, and 7 and 8
        /// are sent when asking for condition values. [1] holds the field rows shown in the field
        /// combo. [2] holds the operation rows in depth-first order, each linking to its parent
        /// through slot 3.
        /// </summary>
        private string[][][] m_operData;
        /// <summary>
        /// Field rows keyed by their index in the field combo, as a string. Slot 1 of a row is sent
        /// with saved conditions, slot 2 becomes a condition's value kind and slot 3 its value
        /// list. Save-time lookups go through m_fieldComboBox.Items.IndexOf, so the combo must keep
        /// the items and order RenderData gave it.
        /// </summary>
        private Dictionary<string, string[]> m_fieldValues; 
        private UltraTree m_operTree;
        private ComboBox m_fieldComboBox;
        private ComboBox m_functionComboBox;
        private ComboBox m_valueComboBox;
        private UltraButton m_dictButton;

        /// <summary>
        /// Condition data read by GetConditionValueByWebService; GetConditionValue sets it just
        /// before the load call.
        /// </summary>
        private string[] m_getConditionData = null;
        /// <summary>
        /// Placeholder text of a freshly added condition. CheckBranch rejects a condition whose
        /// field is still this text, and ProcessFunctionChange blanks it.
        /// </summary>
        private string m_newCondText = "Условие";
        /// <summary>
        /// Node produced by the last InsertOperation, or null when the user declined a duplicate;
        /// ShowNewOperationForm returns it.
        /// </summary>
        private UltraTreeNode m_insertedNode = null;
        /// <summary>
        /// Deleted nodes that already exist on the server; FinallyDelete sends them at save time.
        /// The list exists only while ShowEditForm's dialog is open.
        /// </summary>
        private List<UltraTreeNode> m_removedItems = null;
        /// <summary>
        /// Node held by CutNode or CopyNode until PasteNode attaches it.
        /// </summary>
        private UltraTreeNode m_bufferNode = null;
        private string m_settingCode = "";
        /// <summary>
        /// Argument slots for the next web-service call. Each wrapper overwrites it and the
        /// matching ByWebService method reads it back, so two calls must not interleave.
        /// </summary>
        private string[][] m_paramBuffer = null;
        /// <summary>
        /// Message left by the last SaveToWebService run. It is set through SaveAutomat's out
        /// parameter and replaced by a general text when a failure carries no user message.
        /// </summary>
        private string m_saveErrMess = "";
        /// <summary>
        /// Selected dictionary links per condition link, filled lazily by ShowCondEditForm and read
        /// by CheckForSave. Like m_removedItems, it lives for one dialog session only.
        /// </summary>
        private Dictionary<string, string[]> m_conditionChecks;
        public string SaveErrorMessage{get {return m_saveErrMess;}}

        /// <summary>
        /// The setting code goes into every server call; usersLink supplies the user id sent with
        /// the final value save.
        /// </summary>
        public DocPropertyOper(string settCode, DocumentSettingsUsers usersLink, string[] propDescr)
            : base(propDescr)
        {
            m_users = usersLink;
            m_settingCode = settCode;
            PropertyDescription = propDescr;
        }

        /// <summary>
        /// Opens the modal dialog with fresh per-session collections and drops them once it closes.
        /// DeleteElem, ShowCondEditForm and the save path use these collections, so they must run
        /// while the dialog is shown.
        /// </summary>
        public override void ShowEditForm()
        {
            m_dataHasChanged = false;

            m_removedItems = new List<UltraTreeNode>();
            m_conditionChecks = new Dictionary<string, string[]>();

            FormDocumentSettingsOper form = new FormDocumentSettingsOper(this);
            form.ShowDialog();

            // A change counts if either of the form's two flags is set.
            m_dataHasChanged = form.DataChanged || form.DataHasChanged;

            m_removedItems = null;
            m_conditionChecks = null;
        }

        /// <summary>
        /// The property value is slot 5 of the description, which holds the newline-joined
        /// operation texts that SmartSave writes.
        /// </summary>
        protected override void CalcPropertyValue()
        {
            m_propValue = PropertyDescription[5];
        }

        /// <summary>
        /// Attaches every row after startIndex that names the startIndex row as its parent,
        /// recursing into each child so the child's descendants are consumed first. Returns the
        /// index of the first row outside this subtree, which relies on depth-first order. Example
        /// rows: 0 (oid a), 1 (parent a, oid b), 2 (parent b), 3 (parent a), 4 (parent null). The
        /// call for 0 adds 1, whose call adds 2 and stops at 3; back at level 0, row 3 is added and
        /// row 4 ends the loop, so 4 is returned.
        /// </summary>
        private static int AddSubTree(UltraTreeNode parentNode, string[][] propArr, int startIndex)
        {
            int i = startIndex;
            string currOid = propArr[startIndex][0];

            i++;
            while (i < propArr.Length)
            {
                string parentLink = propArr[i][3];
                // A null parent link never matches, so a row with no parent ends the current
                // subtree and starts the next operation in RenderData.
                if (parentLink != currOid || parentLink == null)
                {
                    break;
                }

                UltraTreeNode node = new UltraTreeNode(i.ToString(), propArr[i][1]);
                node.Tag = propArr[i];

                parentNode.Nodes.Add(node);

                // The recursion moves the cursor past the child's whole subtree before the next
                // sibling is tested.
                int nextIndex = AddSubTree(node, propArr, i);
                // Condition rows get the script icon; any other row beneath an operation gets the
                // function icon.
                if (propArr[i][2] == "AUTO_EXPR")
                {
                    node.Override.NodeAppearance.Image = Forms.Properties.Resources.Script;

                }
                else
                {
                    node.Override.NodeAppearance.Image = Forms.Properties.Resources.Function;
                }
                node.Expanded = true;
                i = nextIndex;
            }

            return i;            
        }

        /// <summary>
        /// Keeps the controls for later Process* calls, fills the field combo and rebuilds the tree
        /// from m_operData[2]. Returns false before touching the controls when nothing was loaded,
        /// the header holds the error marker, or tree is null. Also returns false when building
        /// throws.
        /// </summary>
        public bool RenderData(UltraTree tree, ComboBox fieldBox, ComboBox funcBox, ComboBox valueBox, UltraButton dictionaryButton)
        {
            ClientLogger.Debug("Строим дерево операций");

            if (m_operData == null || m_operData[0][0][0] == "$OPER_GET_ERROR$" || tree == null)
            {
                ClientLogger.Error("Ошибка построения дерева операций");
                return false;
            }

            try
            {
                m_operTree = tree;
                m_fieldComboBox = fieldBox;
                m_functionComboBox = funcBox;
                m_valueComboBox = valueBox;
                m_dictButton = dictionaryButton;

                m_fieldValues = new Dictionary<string, string[]>();

                fieldBox.Items.Clear();
                string[][] fieldVals = m_operData[1];
                foreach (string[] parm in fieldVals)
                {
                    // Add returns the new item's index, so each field row, even one with duplicate
                    // text, gets its own key.
                    int indInList = fieldBox.Items.Add(parm[0]);
                    m_fieldValues.Add(indInList.ToString(), parm);
                }

                int i = 0;
                tree.Nodes.Clear();

                // Each top-level row becomes an operation. AddSubTree returns the index just past
                // that operation's subtree, which is the next operation.
                while (i < m_operData[2].Length)
                {
                    string[] operNode = m_operData[2][i];
                    UltraTreeNode newNode = new UltraTreeNode(i.ToString(), operNode[1]);
                    newNode.Tag = operNode;
                    newNode.Override.NodeAppearance.Image = Forms.Properties.Resources.Operation;
                    
                    tree.Nodes.Add(newNode);

                    i = AddSubTree(newNode, m_operData[2], i);

                    newNode.Expanded = true;
                }

            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения дерева операций", ex);
                return false;
            }

            return true;
        }

        public bool AllowSqlGen
        {
            get
            {
                // Header slot 5 is compared case-insensitively, so "True" and "TRUE" both enable
                // it; false when nothing is loaded.
                return m_operData != null && m_operData[0][0][5].ToLower() == "true";
            }
        }

        public string Caption
        {
            get
            {
                if (m_operData != null)
                {
                    return m_operData[0][0][6];
                }

                return "";
            }
        }

        /// <summary>
        /// The try also covers tags too short to have slot 2; those, and non-array tags, count as
        /// not an operation.
        /// </summary>
        public bool IsOperation(UltraTreeNode node)
        {
            if (node == null || node.Tag == null)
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

                return nodeData[2] == "OPERATION";
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка определения типа листа(является ли операцией)", ex);
            }

            return false;
        }

        public bool IsFunction(UltraTreeNode node)
        {
            if (node == null || node.Tag == null)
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

                // Any type code containing "AUTO_OPERATOR_" counts, which covers AND, OR and NOT.
                return nodeData[2].IndexOf("AUTO_OPERATOR_") >= 0;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка определения типа листа(является ли функцией)", ex);
            }

            return false;
        }

        public bool IsCondition(UltraTreeNode node)
        {
            if (node == null || node.Tag == null)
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

                return nodeData[2] == "AUTO_EXPR";
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка определения типа листа(является ли условием)", ex);
            }

            return false;
        }

        /// <summary>
        /// Dictionary-bound conditions take their value from ShowCondEditForm. ProcessValueChange
        /// ignores them, and ProcessFunctionChange keeps their value box disabled.
        /// </summary>
        public bool HasDictionary(UltraTreeNode node)
        {
            if (node == null || node.Tag == null)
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

                return nodeData[2] == "AUTO_EXPR" && nodeData[4] == "Справочник";
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка определения типа листа(является ли условием)", ex);
            }

            return false;
        }

        /// <summary>
        /// Loads the three combos from a condition node: the field from its text, value choices
        /// from its tag, and function choices from its value kind. StripCondition yields field,
        /// function and value at indices 0, 1 and 2.
        /// </summary>
        public void SetConditionCombos(UltraTreeNode node)
        {
            if (!IsCondition(node))
            {
                return;
            }

            string[] nodeData = node.Tag as string[];
            if (nodeData == null)
            {
                return;
            }

            string[] currData = DocumentSettingsCommon.StripCondition(node.Text);
            m_fieldComboBox.SelectedIndex = m_fieldComboBox.Items.IndexOf(currData[0].Trim());

            // Reset to the free-text style first; only a list-valued field switches to
            // DropDownList.
            m_valueComboBox.DropDownStyle = ComboBoxStyle.Simple;
            m_valueComboBox.Items.Clear();

            if (nodeData[4] == "Список значений")
            {
                // Slot 5 holds the choices comma-separated, so "a,b,c" gives three items. Nothing
                // is trimmed, so a space after a comma stays part of the next item.
                string[] arr = nodeData[5].Split(',');
                foreach (string val in arr)
                {
                    m_valueComboBox.Items.Add(val);
                }

                m_valueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            else
            {
                // Other kinds keep the current value as the only item, so the box shows it.
                m_valueComboBox.Items.Add(currData[2]);
            }

            m_functionComboBox.Items.Clear();
            string[] simpleFuncs = new string[] { "=", "<>", "= Пусто", "= Не пусто" };
            foreach (string func in simpleFuncs)
            {
                m_functionComboBox.Items.Add(func);
            }

            // Ordering comparisons are offered only for numeric values.
            if (nodeData[4] == "Числовое значение")
            {
                string[] numFuncs = new string[] { "<", "<=", ">", ">=" };
                foreach (string func in numFuncs)
                {
                    m_functionComboBox.Items.Add(func);
                }
            }

            // For an empty check, the function and value come back as two parts such as "=" and
            // "Пусто". They are rejoined with a space to find the "= Пусто" item, and the value
            // box and dictionary button are locked. An item not found gives index -1, which leaves
            // that combo without a selection.
            if (currData[2] != "Пусто" && currData[2] != "Не пусто")
            {
                m_functionComboBox.SelectedIndex = m_functionComboBox.Items.IndexOf(currData[1]);
                m_valueComboBox.SelectedIndex = m_valueComboBox.Items.IndexOf(currData[2]);
            }
            else
            {
                m_valueComboBox.Items.Clear();
                m_valueComboBox.Items.Add("");
                m_valueComboBox.SelectedIndex = 0;

                m_valueComboBox.Enabled = false;
                m_dictButton.Enabled = false;

                m_functionComboBox.SelectedIndex = m_functionComboBox.Items.IndexOf(string.Format("{0} {1}", currData[1], currData[2]));
            }
        }

        /// <summary>
        /// Writes the chosen field into the condition text and optionally blanks the value. It then
        /// copies the field's value kind and list into the tag, marks the node changed, and reloads
        /// the combos through SetConditionCombos. Does nothing without a condition node or a field
        /// selection.
        /// </summary>
        public void ProcessFieldChange(UltraTreeNode node, bool clearValue)
        {
            if (!IsCondition(node))
            {
                return;
            }

            if (m_fieldComboBox.SelectedIndex < 0)
            {
                return;
            }

            string[] nodeData = node.Tag as string[];
            if (nodeData == null)
            {
                return;
            }

            string[] currData = DocumentSettingsCommon.StripCondition(node.Text);
            string selectedFieldName = m_fieldComboBox.Items[m_fieldComboBox.SelectedIndex] as string;
            
            currData[0] = selectedFieldName;
            if (clearValue)
            {
                currData[2] = "";
            }

            // The text is rebuilt by joining the three parts with single spaces, the form
            // StripCondition reads back.
            node.Text = string.Join(" ", currData);

            string[] propertyVal = m_fieldValues[m_fieldComboBox.SelectedIndex.ToString()];
            if (propertyVal == null)
            {
                return;
            }

            nodeData[4] = propertyVal[2];
            nodeData[5] = propertyVal[3];
            // The state rule used throughout: a node not yet on the server stays "insert" and
            // anything else becomes "update", so CheckForSave picks the right server call.
            if (nodeData[6] != "insert")
            {
                nodeData[6] = "update";
            }

            SetConditionCombos(node);
        }

        /// <summary>
        /// Applies the chosen function to the condition text. It indexes the items with
        /// SelectedIndex, so a function must be selected when it runs.
        /// </summary>
        public void ProcessFunctionChange(UltraTreeNode node)
        {
            if (!IsCondition(node))
            {
                return;
            }

            string[] nodeData = node.Tag as string[];
            if (nodeData == null)
            {
                return;
            }

            string[] currData = DocumentSettingsCommon.StripCondition(node.Text);
            string selectedFunc = m_functionComboBox.Items[m_functionComboBox.SelectedIndex] as string;

            // The placeholder is dropped so it does not remain as a field name once a function is
            // chosen.
            if (currData[0].Trim() == m_newCondText)
            {
                currData[0] = "";
            }

            currData[1] = selectedFunc;
            // Empty checks need no value: the value part is cleared and the value box and
            // dictionary button are locked. Otherwise the box is unlocked unless the condition is
            // dictionary-bound.
            if (selectedFunc == "= Пусто" || selectedFunc == "= Не пусто")
            {
                currData[2] = "";

                m_valueComboBox.Items.Clear();
                m_valueComboBox.Items.Add("");
                m_valueComboBox.SelectedIndex = 0;

                m_valueComboBox.Enabled = false;
                m_dictButton.Enabled = false;
            }
            else
            {
                m_valueComboBox.Enabled = !HasDictionary(node);
            }
            node.Text = string.Join(" ", currData);
            if (nodeData[6] != "insert")
            {
                nodeData[6] = "update";
            }

        }

        /// <summary>
        /// Copies the value box text into the condition text's third part and marks the node
        /// changed.
        /// </summary>
        public void ProcessValueChange(UltraTreeNode node)
        {
            if (!IsCondition(node))
            {
                return;
            }

            //Условие, связанное со словарем изменять нельзя(только через таблицу записей), поэтому выходим
            if (HasDictionary(node))
            {
                return;
            }

            string[] nodeData = node.Tag as string[];
            if (nodeData == null)
            {
                return;
            }

            string[] currData = DocumentSettingsCommon.StripCondition(node.Text);
            // Text is read rather than the selected item, so a free-typed value is taken as well.
            currData[2] = m_valueComboBox.Text;
            node.Text = string.Join(" ", currData);
            if (nodeData[6] != "insert")
            {
                nodeData[6] = "update";
            }
        }

        public ServerResult GetConditionValueDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// Requests condition values with header slots 4, 8 and 7, in that order, plus
        /// m_getConditionData. A successful reply is unpacked into a string array that replaces the
        /// raw bytes.
        /// </summary>
        public ServerResult GetConditionValueByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                string[] paramsArr = new string[] { m_operData[0][0][4],  m_operData[0][0][8], m_operData[0][0][7]};
                ServerQueryResult result = getService.Service.GetOperationValue(
                    ManagerParams.connectionString, paramsArr, m_getConditionData);

                if (result.Success)
                {
                    result.Data = Utils.UnPackData<string[]>(result.Data as byte[]);
                }
                else
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при получении значений условия. {0}", result.LogMessage));

                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных условия для OPER через WEB-сервис.", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }
        private ServerResult GetConditionValue(string[] condData)
        {
            try
            {
                FunctionCallLayer fcl = new FunctionCallLayer(this, GetConditionValueDirect, GetConditionValueByWebService);
                // Assigned after the call layer is built but before the load call that reads it.
                m_getConditionData = condData;

                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения значения условия на клиенте.", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Appends a root operation numbered one past the last root's leading number, with text
        /// "&lt;n&gt; - &lt;closeCode&gt; &lt;selectStr&gt;". Example: last root "3 - 0101 Rent",
        /// closeCode "0102" and selectStr "Food" give "4 - 0102 Food". If the last root's text has
        /// no leading number, int.Parse throws and an error result comes back. The result is
        /// success even when the user declines a duplicate; m_insertedNode is then null.
        /// </summary>
        public ServerResult InsertOperation(string selectStr, string closeCode)
        {
            ClientLogger.Debug("Вставляем операцию в дерево");

            try
            {
                int prevNum = 0;
                if (m_operTree.Nodes.Count > 0)
                {
                    UltraTreeNode prevNode = m_operTree.Nodes[m_operTree.Nodes.Count - 1];
                    string[] parts = prevNode.Text.Split('-');
                    prevNum = int.Parse(parts[0].Trim());
                }

                string[] newNodeData = new string[m_TagLength];

                // This summary is also what the duplicate check looks for.
                string operSummary = string.Format("{0} {1}", closeCode, selectStr);

                newNodeData[0] = "";
                newNodeData[1] = string.Format("{0} - {1}", prevNum + 1, operSummary);
                newNodeData[2] = "OPERATION";

                // The "insert" state keeps DeleteElem from queueing the node and makes
                // CheckForSave create it on the server.
                newNodeData[6] = "insert";

                int i = 0;
                bool alreadyPresent = false;
                // A duplicate is any root whose text contains the summary as a substring, so "0102
                // Food" also matches "0102 Food stuff".
                while (i < m_operTree.Nodes.Count && !alreadyPresent)
                {
                    alreadyPresent = m_operTree.Nodes[i].Text.IndexOf(operSummary) >= 0;
                    i++;
                }

                if (alreadyPresent)
                {
                    DialogResult res = MessageBox.Show(
                        "В документе операция уже присутствует. Добавить еще?", "Внимание",MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (res == DialogResult.Yes)
                    {
                        UltraTreeNode newNode = new UltraTreeNode(null, newNodeData[1]);
                        newNode.Tag = newNodeData;
                        newNode.Override.NodeAppearance.Image = Forms.Properties.Resources.Operation;
                        m_operTree.Nodes.Add(newNode);

                        m_insertedNode = newNode;
                    }
                    else
                    {
                        m_insertedNode = null;
                    }
                }
                else
                {
                    UltraTreeNode newNode = new UltraTreeNode(null, newNodeData[1]);
                    newNode.Tag = newNodeData;
                    newNode.Override.NodeAppearance.Image = Forms.Properties.Resources.Operation;
                    m_operTree.Nodes.Add(newNode);

                    m_insertedNode = newNode;
                }

                return ServiceWrapper.GetResultObject(null, true);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вставки операции в дерево", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Shows the dictionary named in header slot 4 with only its close code field. The pick is
        /// inserted as an operation, using the display string as selection text and the first value
        /// as close code. Returns null on load failure, cancel, insert error or a declined
        /// duplicate.
        /// </summary>
        public UltraTreeNode ShowNewOperationForm()
        {
            Dictionary dictForm = new Dictionary(m_operData[0][0][4]);
            if (!dictForm.GetDictionaryWithProgress())
            {
                return null;
            }

            dictForm.MarkerEnabled = false;
            dictForm.FieldList = new string[] { dictForm.Schema.CloseCode };
            if (!dictForm.Show())
            {
                return null;
            }

            if (Utils.ShowErrMsg(InsertOperation(dictForm.DisplayString, dictForm.Values[0]), "Ошибка вставки операции. "))
            {
                return null;
            }

            return m_insertedNode;
        }

        /// <summary>
        /// Only nodes whose state is "" or "update" (already on the server) are queued for a server delete at
        /// save time. Unsaved inserts are simply dropped from the tree. When an operation goes, those
        /// left are renumbered at once, so each queued delete carries the number the server holds by then.
        /// </summary>
        public bool DeleteElem(UltraTreeNode node)
        {
            ClientLogger.Debug("Удаляем элемент дерева");

            try
            {
                string[] elemTag = node.Tag as string[];
                if (elemTag != null && (elemTag[6] == "" || elemTag[6] == "update"))
                {
                    m_removedItems.Add(node);
                }

                // Remove takes the whole subtree with it; only the node itself is queued, not its
                // descendants.
                node.Remove();
                // The tag survives removal, so IsOperation still works on the detached node.
                if (IsOperation(node))
                    ReorderOperations();

                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка удаления элемента из дерева", ex);
            }

            return false;
        }

        /// <summary>
        /// Adds a condition or a NOT function next to node. On a function the user is asked: Yes
        /// wraps in NOT, No adds a condition child, Cancel aborts. An operation with no children
        /// gets a condition; an operation with children, or a condition, gets a NOT. Returns the
        /// new node, or null on cancel, a bad node or an error.
        /// </summary>
        public UltraTreeNode ShowNewConditionForm(UltraTreeNode node)
        {
            if (node == null)
            {
                ClientLogger.Debug("Невозможно вставить новое значение, node == null");
                return null;
            }

            string[] tagData = node.Tag as string[];
            if (tagData == null)
            {
                ClientLogger.Debug("Невозможно вставить новое значение, node == null");
                return null;
            }

            UltraTreeNode newNode;

            try
            {
                bool addToFunc = false;

                if (tagData[2].IndexOf("AUTO_OPERATOR_") >= 0)
                {
                    FormDocumentSettingsOperAsk ask = new FormDocumentSettingsOperAsk(FormDocumentSettingsOperAsk.DialogAskMode.OperAsk);
                    DialogResult res = ask.ShowDialog();
                    addToFunc = res == DialogResult.Yes;

                    if (res == DialogResult.Cancel)
                    {
                        return null;
                    }
                }
                else
                {
                    // So an empty operation gets its first condition directly, and every other
                    // non-function target is wrapped.
                    addToFunc = tagData[2] != "OPERATION" || node.Nodes.Count != 0;
                }

                string[] data = new string[m_TagLength];
                // The "new" suffix marks the link as unsaved; GetConditionChecked tests for it to
                // skip the server lookup.
                data[0] = string.Format("{0}new", new Random().Next());
                data[6] = "insert";

                if (addToFunc)
                {
                    //Вставляем между родительской нодой и текущей
                    UltraTreeNode parentNode = node;
                    // For an operation the NOT becomes its first child; for a function or
                    // condition it takes the target's place among the parent's children.
                    if (tagData[2] != "OPERATION")
                    {
                        parentNode = node.Parent;
                    }

                    newNode = parentNode.Nodes.Insert(parentNode == node ? 0 : node.Index, (new Random()).Next().ToString(), "НЕ");

                    data[1] = "НЕ";
                    data[2] = "AUTO_OPERATOR_NOT";

                    if (tagData[2] != "AUTO_EXPR")
                    {
                        // Moves every other child of parentNode under the NOT. The index advances
                        // only past the NOT itself, because each Remove shifts the remaining
                        // children down. An operation with children A and B ends as operation,
                        // NOT, then A and B; for a function target, all its siblings move too.
                        for (int childInd = 0; childInd < parentNode.Nodes.Count; )
                        {
                                UltraTreeNode childNode = parentNode.Nodes[childInd];
                                if (newNode != childNode)
                                {
                                    childNode.Remove();
                                    newNode.Nodes.Add(childNode);
                                }
                                else
                                {
                                    childInd++;
                                }
                        }
                    }
                    else
                    {
                        // A condition target moves under the new NOT alone.
                        node.Remove();
                        newNode.Nodes.Add(node);
                    }

                    newNode.Override.NodeAppearance.Image = Forms.Properties.Resources.Function;
                    newNode.Expanded = true;
                }
                else
                {
                    newNode = new UltraTreeNode((new Random()).Next().ToString(), m_newCondText);
                    newNode.Override.NodeAppearance.Image = Forms.Properties.Resources.Script;

                    data[1] = m_newCondText;
                    data[2] = "AUTO_EXPR";
                    // New conditions get no parent link here; CheckForSave takes it from the
                    // parent node at save time.
                    data[3] = null;
                    data[4] = "CONDITION";

                    node.Nodes.Add(newNode);
                }
                  
                newNode.Tag = data;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вставки нового элемента", ex);
                newNode = null;
            }

            return newNode;
        }

        /// <summary>
        /// Replaces a function's type through the logical-operator dictionary and updates its tag
        /// and label. Returns false for a non-function, a missing tag, or a cancelled or failed
        /// dictionary.
        /// </summary>
        public bool ShowEditFunctionForm(UltraTreeNode node)
        {
            if (!IsFunction(node))
            {
                return false;
            }

            string[] nodeData = node.Tag as string[];
            if (nodeData == null)
            {
                ClientLogger.Error("Ошибка редактирования функции. Tag == null");
                return false;
            }

            Dictionary dictForm = new Dictionary("DICTIONARY_SETTINGS_LOGICAL");
            dictForm.MarkerEnabled = false;
            dictForm.ManagerParams.isCacheable = false;

            // The filter follows CheckBranch's rules. With more than one child NOT is hidden,
            // since it allows exactly one; otherwise AND and OR are hidden, since they need more
            // than one.
            if (node.Nodes.Count > 1)
            {
                dictForm.CustomFilter = "CODE<>'AUTO_OPERATOR_NOT'";
            }
            else
            {
                dictForm.CustomFilter = "CODE<>'AUTO_OPERATOR_AND' AND CODE<>'AUTO_OPERATOR_OR'";
            }

            if (!dictForm.GetDictionaryWithProgress())
            {
                return false;
            }

            dictForm.Filtered = true;
            dictForm.FieldList = new string[] { "CODE" };
            if (!dictForm.Show())
            {
                return false;
            }

            string funcName = "";
            nodeData[2] = dictForm.Values[0];

            // A code other than the three listed leaves the label empty.
            if(nodeData[2] == "AUTO_OPERATOR_AND")
                funcName = "И";

            if (nodeData[2] == "AUTO_OPERATOR_OR")
                funcName = "ИЛИ";

            if (nodeData[2] == "AUTO_OPERATOR_NOT")
                funcName = "НЕ";

            if (nodeData[6] != "insert")
            {
                nodeData[6] = "update";
            }

            nodeData[1] = funcName;
            node.Text = funcName;

            return true;
        }

        /// <summary>
        /// Detaches the node into the buffer and marks it changed, so the save sends it with its
        /// new parent. It is not queued for deletion.
        /// </summary>
        public bool CutNode(UltraTreeNode node)
        {
            ClientLogger.Debug("Вырезаем элемент дерева");

            try
            {
                m_bufferNode = node;
                node.Remove();

                string[] data = m_bufferNode.Tag as string[];
                if (data != null)
                {
                    if (data[6] != "insert")
                    {
                        data[6] = "update";
                    }
                    return true;
                }
                else
                {
                    ClientLogger.Error("Ошибка вырезания элемента. Tag == null");
                }
                
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка операции 'Вырезать'", ex);
            }

            return false;
        }

        /// <summary>
        /// Stores a deep copy from DocumentSettingsCommon.FullCopyNode. Only the copy's top tag is
        /// set to "insert" here, so the save creates it as a new node.
        /// </summary>
        public bool CopyNode(UltraTreeNode node)
        {
            ClientLogger.Debug("Копируем элемент дерева");

            try
            {
                m_bufferNode = DocumentSettingsCommon.FullCopyNode(node);

                string[] data = m_bufferNode.Tag as string[];
                if (data != null)
                {
                    data[6] = "insert";
                    return true;
                }
                else
                {
                    ClientLogger.Error("Ошибка копирования элемента. Tag == null");
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка операции 'Копировать'", ex);
            }

            return false;
        }

        /// <summary>
        /// Adds the buffered node under parentNode and empties the buffer, so each cut or copy is
        /// pasted once.
        /// </summary>
        public bool PasteNode(UltraTreeNode parentNode)
        {
            try
            {
                parentNode.Nodes.Add(m_bufferNode);
                m_bufferNode = null;
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка операции 'Вставить'", ex);
            }

            return false;
        }

        /// <summary>
        /// Swaps the operation at operNodeInd with its neighbour in the chosen direction and swaps
        /// their leading numbers. Example: "2 - A" at index 1, moved down past "3 - B", ends at
        /// index 2 as "3 - A", and B becomes "2 - B". Returns false for a bad index or at either
        /// end of the list.
        /// </summary>
        public bool MoveOperationOneStep(int operNodeInd, bool downMove)
        {
            if (operNodeInd < 0 || operNodeInd >= m_operTree.Nodes.Count)
            {
                ClientLogger.Debug("Невозможно переместить операцию. Индекс операции выходит за пределы дерева");
                return false;
            }

            UltraTreeNode operNode = m_operTree.Nodes[operNodeInd];
            UltraTreeNode breakNode = null;

            // Splitting and rejoining on '-' changes only the number part, even when the rest of
            // the text has hyphens.
            string[] nameParts = operNode.Text.Split('-');
            int operNum = int.Parse(nameParts[0].Trim());

            if (downMove)
            {
                if (operNodeInd < m_operTree.Nodes.Count - 1)
                {
                    breakNode = m_operTree.Nodes[operNodeInd + 1];
                    operNode.Reposition(m_operTree.Nodes, operNodeInd + 1);
                }
            }
            else
            {
                if (operNodeInd > 0)
                {
                    breakNode = m_operTree.Nodes[operNodeInd - 1];
                    operNode.Reposition(m_operTree.Nodes, operNodeInd - 1);
                }
            }

            if (breakNode == null)
            {
                return false;
            }


            string[] breakNameParts = breakNode.Text.Split('-');
            int breakNum = int.Parse(breakNameParts[0].Trim());

            nameParts[0] = breakNum.ToString();
            operNode.Text = string.Join("-", nameParts);

            breakNameParts[0] = operNum.ToString();
            breakNode.Text = string.Join("-", breakNameParts);

            return true;
        }

        /// <summary>
        /// Validates one subtree, returning false with errNode and errorMessage naming the first
        /// problem. Operations pass when empty; otherwise only their first child is checked. NOT
        /// needs exactly one child and AND and OR at least two. Any other type code fails with
        /// errNode left null.
        /// </summary>
        private bool CheckBranch(UltraTreeNode node, out UltraTreeNode errNode, out string errorMessage)
        {
            string[] nodeData = node.Tag as string[];
            errorMessage = "";
            errNode = null;

            if (nodeData == null)
            {
                ClientLogger.Error("Ошибка проверки. Tag == null");
                return false;
            }

            bool result = false;

            switch (nodeData[2])
            {
                case "OPERATION":
                    result = true;
                    if (node.HasNodes)
                    {
                        result = CheckBranch(node.Nodes[0], out errNode, out errorMessage);
                    }
                    break;
                case "AUTO_OPERATOR_NOT":
                    if (!node.HasNodes)
                    {
                        errNode = node;
                        errorMessage = "Функция не содержит условий выбора!";
                        break;
                    }

                    result = node.Nodes.Count == 1;
                    if (result)
                    {
                        result = CheckBranch(node.Nodes[0], out errNode, out errorMessage);
                    }
                    else
                    {
                        errNode = node;
                        errorMessage = "Функция 'Не' содержит более одного условия!";
                    }

                    break;
                case "AUTO_OPERATOR_OR":
                case "AUTO_OPERATOR_AND":
                    if (!node.HasNodes)
                    {
                        errNode = node;
                        errorMessage = "Функция не содержит условий выбора!";
                        break;
                    }

                    result = node.Nodes.Count > 1;
                    if (result)
                    {
                         foreach (UltraTreeNode childNode in node.Nodes)
                         {
                                 if (!CheckBranch(childNode, out errNode, out errorMessage))
                                 {
                                     result = false;
                                     break;
                                 }
                         }
                    }
                    else
                    {
                        errNode = node;
                        errorMessage = "Функция содержит только одно условие!";
                    }
                    break;
                case "AUTO_EXPR":
                    // A condition needs a field other than the placeholder, and a function. A
                    // non-empty value passes unless the kind is numeric, where ^\d*$ allows digits
                    // only: "12" passes, "-5" and "1.5" fail. An empty value passes only with the
                    // two empty-check functions.
                    string[] nodeTextData = DocumentSettingsCommon.StripCondition(node.Text);
                    if (nodeTextData[0] == "" || nodeTextData[0] == m_newCondText)
                    {
                        errNode = node;
                        errorMessage = "Операция содержит неопределенное условие!";
                        break;
                    }

                    if (nodeTextData[1] == "")
                    {
                        errNode = node;
                        errorMessage = "Условие содержит неопределенное значение функции";
                        break;
                    }

                    if (nodeTextData[2] != "" )
                    {
                        result = true;
                        if (nodeData[4] == "Числовое значение")
                        {
                            result = Regex.IsMatch(nodeTextData[2], @"^\d*$");
                            if (!result)
                            {
                                errNode = node;
                                errorMessage = "Строка содержит не только числа!";
                            }
                        }
                        break;
                    }

                    if (nodeTextData[1] != "= Пусто" && nodeTextData[1] != "= Не пусто")
                    {
                        errNode = node;
                        errorMessage = "В условии не указано значении сравенения!";
                        break;
                    }

                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Checks the roots in order and stops at the first failure, making the failing node active
        /// and selected.
        /// </summary>
        public bool CheckAutomat(out string errorMessage)
        {
            errorMessage = "";
            foreach (UltraTreeNode node in m_operTree.Nodes)
            {
                    UltraTreeNode errNode;
                    if (!CheckBranch(node, out errNode, out errorMessage))
                    {
                        m_operTree.ActiveNode = errNode;
                        errNode.Selected = true;

                        return false;
                    }
            }

            return true;
        }

        public void PrintAutomat()
        { 
        
        }

        /// <summary>
        /// Lets the user pick dictionary entries for a dictionary-bound condition, preselected with
        /// its current selection. The new selection replaces the cached one and is what
        /// CheckForSave sends. The display string becomes the value part of the text and tag slot
        /// 1. Returns false on error, cancel or no selection.
        /// </summary>
        public bool ShowCondEditForm(UltraTreeNode node)
        {
            if (node == null)
            {
                ClientLogger.Error("Ошибка редактирования условия. node == null");
                return false;
            }

            string[] tag = node.Tag as string[];
            if (tag == null)
            {
                ClientLogger.Error("Ошибка редактирования условия. tag == null");
                return false;
            }

            string[] condChecks = null;
            if (m_conditionChecks.ContainsKey(tag[0]))
            {
                condChecks = m_conditionChecks[tag[0]];
            }
            else
            {
                // Fetched at most once per link in a session; later edits reuse the cached array.
                ServerResult checksRes = GetConditionChecked(tag[0]);
                if (Utils.ShowErrMsg(checksRes, "Ошибка получения списка выделенных элементов. "))
                {
                    return false;
                }
                condChecks = (checksRes as ServerQueryResult).Data as string[];
                m_conditionChecks[tag[0]] = condChecks;
            }

            string condString = string.Join(",", condChecks);
            // Slot 5 names the dictionary; the current links are passed comma-joined.
            Dictionary condForm = new Dictionary(tag[5], condString);
            if (!condForm.GetDictionaryWithProgress())
            {
                return false;
            }

            if (!condForm.Show())
            {
                return false;
            }

            if (condForm.SelectedLinks == null)
            {
                return false;
            }

            if (tag[6] != "insert")
            {
                tag[6] = "update";
            }

            m_conditionChecks[tag[0]] = condForm.SelectedLinks; 

            string[] currData = DocumentSettingsCommon.StripCondition(node.Text);
            currData[2] = condForm.DisplayString;
            node.Text = string.Join(" ", currData);

            tag[1] = node.Text;
            return true;
        }

        private static ServerResult GetConditionCheckedDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// Sends the setting code, header slot 0 and the condition link from m_paramBuffer[0][0]. A
        /// successful reply is unpacked into a string array.
        /// </summary>
        private ServerResult GetConditionCheckedByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                ServerQueryResult result = getService.Service.GetConditionChecks(
                    ManagerParams.connectionString, m_settingCode, m_operData[0][0][0], m_paramBuffer[0][0]);

                if (result.Success)
                {
                    result.Data = Utils.UnPackData<string[]>(result.Data as byte[]);
                }
                else
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при получении списка выбранных элементов. {0}", result.LogMessage));

                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения выделенных значений условия через WEB-сервис", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Returns the dictionary links stored for a condition. A link containing "new" belongs to
        /// an unsaved condition, so an empty array comes back without a server call.
        /// </summary>
        private ServerResult GetConditionChecked(string elemLink)
        {
            try
            {
                //Выбранные элементы у новых элементов не проверяем
                if (elemLink.Contains("new"))
                {
                    return ServiceWrapper.GetResultObject(new string[] { }, true);
                }

                FunctionCallLayer fcl = new FunctionCallLayer(this, GetConditionCheckedDirect, GetConditionCheckedByWebService);
                m_paramBuffer = new string[][]{new string[]{elemLink}};

                ServerResult result = SettingsManager.LoadSettingsObject(fcl);
                if (!result.Success)
                {
                    ClientLogger.Error("Ошибка на сервисе при получении отмеченных элементов." + result.LogMessage);
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения выделенных элементов.", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private static ServerResult OperDeleteDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// Sends header slot 0, the setting code and the pair from m_paramBuffer[0]: the node link
        /// and the operation number.
        /// </summary>
        private ServerResult OperDeleteByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                ServerResult result = getService.Service.DeleteOperation(
                    ManagerParams.connectionString, m_operData[0][0][0], m_settingCode, m_paramBuffer[0]);

                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при удалении операции. {0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка удаления данных на сервере для Operation", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }
        
        private static ServerResult ItemDeleteDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        private ServerResult ItemDeleteByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                // Conditions and functions are deleted by their link alone.
                ServerQueryResult result = getService.Service.DeleteOperationItem(ManagerParams.connectionString, m_paramBuffer[0][0]);

                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при удалении элемента дерева. {0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных на сервере для условия или функции", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }
        
        /// <summary>
        /// Sends one delete per queued node: operations by link plus the leading number from their
        /// text, other nodes by link. The result starts as success only when the queue is empty and
        /// is replaced by each call. The loop stops at the first failed call; an exception becomes
        /// the result and the loop goes on. Null entries and null tags are skipped with a log.
        /// </summary>
        private ServerResult FinallyDelete()
        {
            ClientLogger.Debug("Удаляем указанные элементы из дерева");

            ServerResult result = ServiceWrapper.GetResultObject(null, (m_removedItems == null || m_removedItems.Count == 0));
            foreach (UltraTreeNode node in m_removedItems)
            {
                if (node == null)
                {
                    ClientLogger.Error("Ошибка удаления элемента. node == null");
                    continue;
                }

                string[] nodeTag = node.Tag as string[];
                if (nodeTag == null)
                {
                    ClientLogger.Error("Ошибка удаления элемента. Tag == null");
                    continue;
                }

                m_paramBuffer = new string[][] { new string[] { nodeTag[0], null } };

                try
                {
                    FunctionCallLayer fcl;
                    if (IsOperation(node))
                    {
                        // Example: "3 - 0102 Food" gives "3"; text without a leading number gives
                        // "".
                        Regex reg = new Regex(@"^(\d+)\s*-\s*.*$");
                        Match match = reg.Match(node.Text);
                        m_paramBuffer[0][1] = match.Groups[1].Value.Trim();
                        fcl = new FunctionCallLayer(this, OperDeleteDirect, OperDeleteByWebService);
                    }
                    else
                    {
                        fcl = new FunctionCallLayer(this, ItemDeleteDirect, ItemDeleteByWebService);
                    }

                    result = SettingsManager.LoadSettingsObject(fcl);
                    if (!result.Success)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка окончательного удаления элемента дерева.", ex);
                    result = ServiceWrapper.GetResultObject(null, ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Numbers the roots 1, 2, 3 in tree order, keeping the text after the number with outer
        /// spaces trimmed. Example: "5 - Food" at position 0 becomes "1- Food", which the '-' split
        /// and the \s*-\s* patterns used elsewhere still read. Returns false at the first root
        /// without a leading number, leaving earlier roots already renumbered.
        /// </summary>
        private bool ReorderOperations()
        {
            try
            {
                Regex reg = new Regex(@"^(\d+)(.*)$");
                int numInList = 0;
                foreach (UltraTreeNode node in m_operTree.Nodes)
                {
                    if (!reg.IsMatch(node.Text))
                    {
                        ClientLogger.Error("Не удалось перенумеровать операции. Ошибка формата названия");
                        return false;
                    }

                    // numInList equals the loop position, so this reads the same node as
                    // node.Text.
                    Match m = reg.Match(m_operTree.Nodes[numInList].Text);
                    node.Text = (numInList + 1) + m.Groups[2].Value.Trim();

                    numInList++;
                }
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка перенумерации операций", ex);
            }

            return false;
        }

        private static ServerResult InsertOperationFinallyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// Sends header slots 2 and 3 plus the number and code from m_paramBuffer[0]; the reply
        /// data is the new operation's link.
        /// </summary>
        private ServerResult InsertOperationFinallyByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                ServerQueryResult result = getService.Service.InsertOperation(ManagerParams.connectionString,
                    m_operData[0][0][2], m_operData[0][0][3], m_paramBuffer[0]);
                
                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при вставике операции{0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для Operation", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private ServerResult InsertOperationFinally(string opNum, string opCode)
        {
            try
            {
                m_paramBuffer = new string[][] { new string[] { opNum, opCode } };

                FunctionCallLayer fcl = new FunctionCallLayer(this, InsertOperationFinallyDirect, InsertOperationFinallyByWebService);
                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вставки операции. ", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }
        
        private static ServerResult InsertFunctionFinallyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        private ServerResult InsertFunctionFinallyByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                // Sends the type and parent link from the first buffer row and the flat child list
                // from the second.
                ServerQueryResult result = getService.Service.InsertFunction(ManagerParams.connectionString, 
                    m_paramBuffer[0][0], m_paramBuffer[0][1], m_paramBuffer[1]);

                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при вставке функции. {0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для Operation", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private ServerResult InsertFunctionFinally(string funcType, string parentLink, string[] childObjects)
        {
            try
            {
                m_paramBuffer = new string[][] { new string[] { funcType, parentLink }, childObjects };

                FunctionCallLayer fcl = new FunctionCallLayer(this, InsertFunctionFinallyDirect, InsertFunctionFinallyByWebService);
                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вставки функции ", ex);
                return ServiceWrapper.GetResultObject(new object(), ex);
            }
        }

        private static ServerResult UpdateFunctionFinallyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        private ServerResult UpdateFunctionFinallyByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                // The buffer holds type, parent link and link; the service receives the link
                // first.
                ServerQueryResult result = getService.Service.UpdateFunction(ManagerParams.connectionString,
                    m_paramBuffer[0][2], m_paramBuffer[0][0], m_paramBuffer[0][1]);
                
                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при обновлении функции {0}", result.LogMessage));
                }

                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для Operation", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private ServerResult UpdateFunctionFinally(string oid, string funcType, string parentLink)
        {
            try
            {
                m_paramBuffer = new string[][] { new string[] { funcType, parentLink, oid } };

                FunctionCallLayer fcl = new FunctionCallLayer(this, UpdateFunctionFinallyDirect, UpdateFunctionFinallyByWebService);
                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вставки функции. ", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private static ServerResult InsertConditionFinallyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        private ServerResult InsertConditionFinallyByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                // The buffer holds the parameters, the dictionary links (possibly null) and the
                // parent link.
                ServerQueryResult result = getService.Service.InsertCondition(ManagerParams.connectionString, 
                    m_paramBuffer[0], m_paramBuffer[1], m_paramBuffer[2][0]);

                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при вставке условия {0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для Operation", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private ServerResult InsertConditionFinally(string[] condParams, string[] checks, string parentLink)
        {
            try
            {
                m_paramBuffer = new string[][] { condParams, checks, new string[] { parentLink } };
                FunctionCallLayer fcl = new FunctionCallLayer(this, InsertConditionFinallyDirect, InsertConditionFinallyByWebService);

                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вставки условия. ", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private static ServerResult UpdateConditionFinallyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        private ServerResult UpdateConditionFinallyByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                // The third buffer row is the parent link and the link; the link is passed first.
                ServerQueryResult result = getService.Service.UpdateCondition(ManagerParams.connectionString, 
                    m_paramBuffer[2][1], m_paramBuffer[0], m_paramBuffer[1], m_paramBuffer[2][0]);

                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при при обновлении условия. {0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для Operation", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Unlike the other wrappers, returns only the success flag.
        /// </summary>
        private bool UpdateConditionFinally(string oid, string[] condParams, string[] checks, string parentLink)
        {
            try
            {
                m_paramBuffer = new string[][] { condParams, checks, new string[] { parentLink, oid } };
                FunctionCallLayer fcl = new FunctionCallLayer(this, UpdateConditionFinallyDirect, UpdateConditionFinallyByWebService);

                ServerResult result = SettingsManager.LoadSettingsObject(fcl);
                return result.Success;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка обновления условия.", ex);
            }

            return false;
        }

        /// <summary>
        /// Saves one node, then its subtree. A node marked "insert" or "update" is sent to the
        /// server; on success its state is cleared and, for inserts, the returned link replaces
        /// slot 0. Children are saved after their parent, so they read the parent's fresh link. A
        /// failure skips the node's remaining children and keeps their states for the next attempt.
        /// </summary>
        private bool CheckForSave(UltraTreeNode node)
        {
            bool result = true;
            string[] nodeData = node.Tag as string[];

            if (nodeData == null)
            {
                ClientLogger.Error("Ошибка проверки. Tag == null");
                return false;
            }

            if (nodeData[6] == "update" || nodeData[6] == "insert")
            {
                switch (nodeData[2])
                {
                    case "OPERATION":
                        // Reads number and code from the text, so "2 - 0105 Rent" yields "2" and
                        // "0105". Inserted and updated operations both go through
                        // InsertOperationFinally, and the reply link is written to slot 0.
                        Regex reg = new Regex(@"^(\d+)\s*-\s*(\d+).*$");
                        Match match = reg.Match(node.Text);

                        string opNum = match.Groups[1].Value.Trim();
                        string opCode = match.Groups[2].Value.Trim();

                        ServerResult operResult = InsertOperationFinally(opNum, opCode);
                        string operLink = "";
                        if (!Utils.ShowErrMsg(operResult, "Ошибка вставки операции. "))
                        {
                            operLink = (operResult as ServerQueryResult).Data as string;
                        }

                        // An empty link, after an error or an empty reply, fails the node.
                        result = !Misc.IsStringEmpty(operLink);
                        if (result)
                        {
                            nodeData[0] = operLink;
                        }

                        break;
                    case "AUTO_OPERATOR_AND":
                    case "AUTO_OPERATOR_OR":
                    case "AUTO_OPERATOR_NOT":
                        string[] parentData = node.Parent.Tag as string[];
                        if (parentData == null)
                        {
                            return false;
                        }

                        string parentLink = parentData[0];
                        // Takes the third '_' part, so "AUTO_OPERATOR_AND" gives "AND".
                        string funcType = nodeData[2].Split('_')[2];

                        if (nodeData[6] != "insert")
                        {
                            result = UpdateFunctionFinally(nodeData[0], funcType, parentLink).Success;

                            break;
                        }

                        // For a new function, the children already on the server are listed flat:
                        // type and link for each, plus the field row's slot 1 for conditions.
                        // Children still marked "insert" are left out; they are created with this
                        // function as parent when the recursion reaches them.
                        List<string> childGatherer = new List<string>();
                        for (int i = 0; i < node.Nodes.Count; i++)
                        {
                            string[] childData = node.Nodes[i].Tag as string[];
                            if (childData == null)
                            {
                                continue;
                            }

                            if (childData[6] != "insert")
                            {
                                childGatherer.Add(childData[2]);
                                childGatherer.Add(childData[0]);

                                if (childData[2] == "AUTO_EXPR")
                                {
                                    string[] currData = DocumentSettingsCommon.StripCondition(childData[1]);
                                    // The field is looked up by its text in the field combo, so
                                    // the combo must still hold the items it had at render time.
                                    string[] currVals = m_fieldValues[m_fieldComboBox.Items.IndexOf(currData[0]).ToString()];
                                    childGatherer.Add(currVals[1]);
                                }
                            }

                        }

                        ServerResult funcResult = InsertFunctionFinally(funcType, parentLink, childGatherer.ToArray());
                        string funcLink = "";
                        if (!Utils.ShowErrMsg(funcResult, "Ошибка вставки функции"))
                        {
                            funcLink = (funcResult as ServerQueryResult).Data as string;
                        }

                        // The reply counts as a link unless it is empty or the
                        // "$FUNCTION_INSERT_ERROR$" marker; after a reported failure funcLink
                        // stays "" and the node fails.
                        result = (funcLink != "" && funcLink != "$FUNCTION_INSERT_ERROR$");
                        if (!result)
                        {
                            break;
                        }

                        nodeData[0] = funcLink;

                        break;
                    case "AUTO_EXPR":
                        string[] condData = DocumentSettingsCommon.StripCondition(node.Text);

                        // Condition parameters: 0 the value kind, 1 the function, 2 the value list
                        // or source, 3 the value, 4 the field row's slot 1.
                        string[] condParams = new string[5];
                        condParams[0] = nodeData[4];
                        condParams[1] = condData[1];
                        condParams[2] = nodeData[5];
                        if (nodeData[4] == "Список значений")
                        {
                            string[] vals = nodeData[5].Split(',');
                            int ind = 0;
                            bool found = false;
                            // For a list, the 1-based position is sent. With "a,b,c" and value
                            // "b", the loop stops after ind becomes 2, so "2" is sent. A value
                            // outside the list fails the save; an empty value sends "".
                            while (!found && ind < vals.Length)
                            {
                                found = condData[2] == vals[ind];
                                ind++;
                            }
                            if (!found && condData[2] != "")
                            {
                                return false;
                            }
                            condParams[3] = found ? ind.ToString() : "";
                        }
                        else
                        {
                            condParams[3] = condData[2];
                        }
                        
                        string[] propertyVal = m_fieldValues[m_fieldComboBox.Items.IndexOf(condData[0]).ToString()];
                        if (propertyVal == null)
                        {
                            return false;
                        }

                        condParams[4] = propertyVal[1];

                        // Dictionary links go along only if the condition was opened in
                        // ShowCondEditForm this session; otherwise null is sent.
                        string[] theChecks = null;
                        if(m_conditionChecks.ContainsKey(nodeData[0]))
                        {
                            theChecks = m_conditionChecks[nodeData[0]];
                        }

                        string[] conditionData = node.Parent.Tag as string[];
                        if (conditionData == null)
                        {
                            return false;
                        }

                        string conditionLink = conditionData[0];

                        if (nodeData[6] == "insert")
                        {
                            ServerResult condResult = InsertConditionFinally(condParams, theChecks, conditionLink);
                            string condLink = "";
                            // Condition errors are not shown here; a failure leaves condLink
                            // empty, which fails the node.
                            if (condResult.Success)
                            {
                                condLink = (condResult as ServerQueryResult).Data as string;
                            }

                            result = (condLink != "" && condLink != "$CONDITION_INSERT_ERROR$");
                            if (!result)
                            {
                                break;
                            }

                            nodeData[0] = condLink;

                            break;
                        }
                        
                        result = UpdateConditionFinally(nodeData[0], condParams, theChecks, conditionLink);

                        break;
                    default:
                        result = false;
                        break;
                }
            }

            // The state is cleared only on success, so a failed node is sent again on the next
            // save.
            if (result)
            {
                nodeData[6] = "";
            }

                for (int i = 0; result && i < node.Nodes.Count; i++)
                {
                    result = CheckForSave(node.Nodes[i]);
                }

            return result;
        }

        /// <summary>
        /// Saves each root with its subtree and stops at the first failure. On success the property
        /// value becomes each root's text followed by a newline, for example "1- A\n2- B\n".
        /// </summary>
        private bool SmartSave()
        {
            string data = "";
            foreach (UltraTreeNode node in m_operTree.Nodes)
            {
                    if (!CheckForSave(node))
                    {
                        return false;
                    }

                    data += string.Format("{0}\n", node.Text);
            }

            PropertyDescription[5] = data;

            return true;
        }
       
        /// <summary>
        /// Save order matters. Validation runs first, so nothing is sent for a broken tree.
        /// Deletions go out before renumbering and inserts or updates, and once sent they leave the
        /// queue. Each step stops the save on failure.
        /// </summary>
        private bool SaveAutomat(out string errorMessage)
        {
            if (!CheckAutomat(out errorMessage))
            {
                return false;
            }

            ServerResult deleteRes = FinallyDelete();
            if (!deleteRes.Success)
            {
                errorMessage = string.Format("Ошибка удаления данных на сервере. {0}", deleteRes.UserMessage);
                return false;
            }
            m_removedItems.Clear();

            // Renumbering must come before SmartSave, because CheckForSave sends each operation's
            // number as parsed from its text.
            if (!ReorderOperations())
            {
                errorMessage = "Ошибка перенумерования операций.";
                return false;
            }
            
            if (!SmartSave())
            {
                errorMessage = "Ошибка сохранения данных.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the links of checked root operations; an unsaved operation contributes "" from
        /// slot 0.
        /// </summary>
        public string[] GetCheckedOperations()
        {
            List<string> result = new List<string>();
            foreach (UltraTreeNode node in m_operTree.Nodes)
            {
                    if (node.CheckedState == CheckState.Checked)
                    {
                        string[] tag = node.Tag as string[];
                        if (tag != null)
                        {
                            result.Add(tag[0]);
                        }
                    }
            }

            return result.ToArray();
        }

        /// <summary>
        /// With nothing to export, the server is skipped and a successful result carrying
        /// "$NO_EXPORT$" is returned.
        /// </summary>
        public ServerResult ExportAutomat(string[] checks, bool allExport)
        {
            ServerResult exportResult = ServiceWrapper.GetResultObject(null, true, "", "$NO_EXPORT$");
            if (allExport || (checks != null && checks.Length > 0))
            {
                exportResult = DoExportAutomat(checks, allExport);
            }

            return exportResult;
        }

        private static ServerResult ImportAutomatDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private ServerResult ImportAutomatByWebService()
        {
            try
            {
                // The flag travels as bool.ToString(), "True" or "False", hence the lowercase
                // comparison.
                bool replace = m_paramBuffer[0][1].ToLower() == "true";

                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                ServerQueryResult result = getService.Service.ImportAutomat(ManagerParams.connectionString, 
                    m_operData[0][0][0], m_settingCode, m_paramBuffer[0][0], replace);
                
                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при импорте автомата. {0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при импорте автомата", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// The buffer row holds the import data and the replace flag as text; header slot 0 and the
        /// setting code are added when sending.
        /// </summary>
        public ServerResult ImportAutomat(string importData, bool replace)
        {
            try
            {
                m_paramBuffer = new string[][] { new string[] { importData, replace.ToString()}};
                FunctionCallLayer fcl = new FunctionCallLayer( this, ImportAutomatDirect, ImportAutomatByWebService);
                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при импорте автомата", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private static ServerResult ReBuildAutomatDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private ServerResult ReBuildAutomatByWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                // A rebuild needs only header slot 0 and the setting code.
                ServerQueryResult result = getService.Service.GenerateAutomat(ManagerParams.connectionString, 
                    m_operData[0][0][0], m_settingCode);
                
                if (!result.Success)
                {
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при пересоздании автомата {0}", result.LogMessage));
                }
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для Operation", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        public ServerResult ReBuildAutomat()
        {
            try
            {
                FunctionCallLayer fcl = new FunctionCallLayer(this, ReBuildAutomatDirect, ReBuildAutomatByWebService);
                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вставки функции на сервере", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private static ServerResult ExportAutomatDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private ServerResult ExportAutomatByWebService()
        {
            try
            {
                // Parsed back from the text ImportAutomat-style flag that DoExportAutomat stored
                // as bool.ToString().
                bool allExport = m_paramBuffer[1][0].ToLower() == "true";

                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                ServerQueryResult result = getService.Service.ExportAutomat(ManagerParams.connectionString, 
                    m_operData[0][0][0], m_settingCode, m_paramBuffer[0], allExport);
                
                // A successful reply is unpacked into a string, the export text.
                if (result.Success)
                {
                    result.Data = Utils.UnPackData<string>(result.Data as byte[]);
                }
                else
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при экспорте автомата {0}", result.LogMessage));

                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для Operation.", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private ServerResult DoExportAutomat(string[] operLinks, bool allExport)
        {
            // A full export sends null instead of a link list.
            if (allExport)
            {
                operLinks = null;
            }

            try
            {
                m_paramBuffer = new string[][] { operLinks, new string[] { allExport.ToString() } };
                FunctionCallLayer fcl = new FunctionCallLayer( this, ExportAutomatDirect, ExportAutomatByWebService);
                return SettingsManager.LoadSettingsObject(fcl);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка эскпорта автомата", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// Searches from the active node, or from no start node when none is active, then focuses
        /// the tree and selects and reveals the hit. Returns false when nothing is found.
        /// </summary>
        public bool Search(string searchText, bool goUp)
        {
            UltraTreeNode beginNode = null;
            if (m_operTree.ActiveNode != null)
            {
                beginNode = m_operTree.ActiveNode;
            }

            UltraTreeNode resultNode = DocumentSettingsCommon.SearchInTree(m_operTree, beginNode, searchText, goUp, true, true);
            if (resultNode == null)
            {
                return false;
            }

            m_operTree.Focus();
            m_operTree.ActiveNode = resultNode;
            resultNode.Selected = true;
            resultNode.BringIntoView(true);

            return true;
        }

        public override ServerResult LoadDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Asks for the operation data by setting code and description slot 1. On success it
        /// unpacks the data into m_operData and returns it as the result data. On an exception
        /// m_operData is cleared, so RenderData refuses to build.
        /// </summary>
        public override ServerResult LoadFromWebService()
        {
            try
            {
                ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!getService.Success)
                    return getService;

                ServerQueryResult result = getService.Service.GetOperationData(ManagerParams.connectionString, 
                    m_settingCode, PropertyDescription[1]);

                if (result.Success)
                {
                    m_operData = Utils.UnPackData<string[][][]>(result.Data as byte[]);
                    result.Data = m_operData;
                }
                else
                    ClientLogger.Error(string.Format(
                        "Ошибка на сервисе при получении операций. {0}", result.LogMessage));

                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения данных для OPER через WEB-сервис", ex);
                m_operData = null;
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        public ServerResult SaveDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Runs SaveAutomat first, which writes m_saveErrMess through its out parameter. Only then
        /// does it save the text value in PropertyDescription[5], along with the setting code,
        /// description slot 1 and the current user id. A failed SaveAutomat gives a failed result
        /// without a server call.
        /// </summary>
        public ServerResult SaveToWebService()
        {
            ServerQueryResult result;
            try
            {
                if (SaveAutomat(out m_saveErrMess))
                {
                    string[] param = new string[] { m_settingCode, PropertyDescription[1], m_users.CurrentUid };

                    ServerGetResult getService = ServiceWrapper.GetService(ManagerParams.connectionString);
                    if (!getService.Success)
                        return getService;

                    result = getService.Service.SaveSimpleParamValue(ManagerParams.connectionString, param, PropertyDescription[5]);

                    if (!result.Success)
                    {
                        ClientLogger.Error(string.Format(
                            "Ошибка на сервисе при сохранении OPER. {0}", result.LogMessage));
                    }
                }
                else
                {
                    result = ServiceWrapper.GetResultObject(null, false);
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения значения автомата через WEB-сервис", ex);
                result = ServiceWrapper.GetResultObject(null, ex);
            }

            // A failure with no user message gets a general message, so the dialog has something
            // to show.
            if (!result.Success && Misc.IsStringEmpty(result.UserMessage))
            {
                m_saveErrMess = "Ошибка сохранения значения автомата";
            }
            return result;
        }
    }
}
