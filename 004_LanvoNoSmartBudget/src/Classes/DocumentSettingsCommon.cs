using System;
using System.Data;
using System.Windows.Forms;
using LanvoNo.SmartBudget.KSCommon;
using System.Drawing;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using System.Text.RegularExpressions;
using Infragistics.Shared;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Класс общих методов для работы с системными реквизитами документа
    /// </summary>
    class DocumentSettingsCommon
    {
        #region private constants

        /// <summary>
        /// Ширина первых нетекстовых столбцов
        /// </summary>
        private const int m_checkColumnWidth = 35;

        #endregion

        #region public static methods

        /// <summary>
        /// Создает параметры для менеджера разделов документов
        /// </summary>
        /// <returns>Возвращает параметры для менеджера разделов документов</returns>
        public static SettingsManagerParams CreateSettingsManagerParams()
        {
            // Access goes through the connection string, not direct access, so parameters built
            // here always carry isDirectAccess set to false.
            SettingsManagerParams result = new SettingsManagerParams();
            result.connectionString = SmartClientSettings.ConnectionString;
            result.isDirectAccess = false;
            return result;
        }

        /// <summary>
        /// Значение фильтра не определено
        /// </summary>
        /// <returns>Возвращает значение фильтра</returns>
        public static string GetUndefinedState()
        {
            // Callers compare filter values against this exact text, so changing it changes which
            // values count as undefined.
            return "<Не определено>";
        }

        /// <summary>
        /// Выбирает строки таблицы согласно заданного режима выбора
        /// </summary>
        /// <param name="grid">Грид с выбором чексбокосов</param>
        /// <param name="mode">Правило выбора-выделения строк таблицы</param>
        /// <returns>Возвращает признак выполнения, истину если успешно, 
        /// ложь если режим неправильный для грида, или других ошибок</returns>
        public static bool SelectChecks(UltraGrid grid, ChecksSelectMode mode)
        {
            // The bounds form a half-open range: rows from minIndex up to, but not including,
            // maxIndex get the new value.
            int minIndex = 0; // левая граница выделения
            int maxIndex = grid.Rows.Count; // правая грайница выделения
            bool select = true; // устанавливать признак true или false (как правило true)
            int checkColumn = -1; // колка метки отбора

            // определяем индекс колонки с чексбоксами
            ColumnsCollection coll = grid.DisplayLayout.Bands[0].Columns;
            // Only the first check-box column in band 0 is used. Setting i to coll.Count ends the
            // loop early.
            for (int i = 0; i < coll.Count; i++)
            {
                if (coll[i].Style == Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox)
                {
                    checkColumn = i;
                    i = coll.Count;
                }
            }

            // A grid without a check-box column has nothing to mark, so the method reports failure
            // and leaves the grid unchanged.
            if (checkColumn < 0)
            {
                return false;
            }

            int j;
            switch (mode)
            {
                case ChecksSelectMode.Inverse: // инвертировать у строк
                    for (j = minIndex; j < maxIndex; j++)
                    {
                        // Inverse works on the cell text and writes it back as a string.
                        // bool.Parse throws if the text is not "True" or "False".
                        grid.Rows[j].Cells[checkColumn].Value = (!bool.Parse(grid.Rows[j].Cells[checkColumn].Text)).ToString();
                    }
                    break;
                case ChecksSelectMode.FromBeginToCurrent: // с начала таблицы до активной ячейки
                    minIndex = 0;
                    if (grid.ActiveRow != null)
                    {
                        // Adding one to the active index keeps the active row inside the range.
                        maxIndex = grid.ActiveRow.Index + 1;
                    }
                    else
                    {
                        // With no active row the whole table is marked.
                        maxIndex = grid.Rows.Count;
                    }
                    break;
                case ChecksSelectMode.FromCurrentToEnd: // с активной строки до конца таблицы
                    if (grid.ActiveRow != null)
                    {
                        minIndex = grid.ActiveRow.Index;
                    }
                    else
                    {
                        minIndex = 0;
                    }
                    maxIndex = grid.Rows.Count;
                    break;
                // The range spreads outward from the active row until it reaches the nearest
                // checked rows. The upward walk stops at row 0, so row 0 is included when no
                // checked row is found above.
                case ChecksSelectMode.BeetweenChecked:// в активной строчке: выделить все строки между ближайшими отмеченными строками по уровню логической иерархии, включая отмеченные строки
                    if (grid.ActiveRow != null)
                    {
                        minIndex = grid.ActiveRow.Index;
                        maxIndex = grid.ActiveRow.Index + 1;
                        // The active row's own check is tested first. If it is already checked,
                        // minIndex stays on it.
                        while (minIndex > 0 && grid.Rows[minIndex].Cells[checkColumn].Text.ToLower() != "true")
                        {
                            minIndex--;
                            if (minIndex <= 0)
                            {
                                break;
                            }
                        }

                        // The downward walk stops at the first checked row and includes it. If
                        // none is found, it runs to the end of the grid.
                        while (maxIndex < (grid.Rows.Count) && grid.Rows[maxIndex].Cells[checkColumn].Text.ToLower() != "true")
                        {
                            maxIndex++;
                            if (maxIndex >= grid.Rows.Count)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        minIndex = 0;
                        maxIndex = grid.Rows.Count;
                    }
                    break;

                case ChecksSelectMode.DeselectAll: // убрать отметки у всех строк 
                    // DeselectAll reuses the shared fill loop below with the value false.
                    select = false;
                    break;

                // SelectAll keeps the default full range and the value true.
                case ChecksSelectMode.SelectAll: // отметить все строки 
                    break;
            }

            // Inverse has already written each row itself, so only the range modes use the common
            // loop.
            if (mode != ChecksSelectMode.Inverse)
            {
                for (int k = minIndex; k < maxIndex; k++)
                {
                    grid.Rows[k].Cells[checkColumn].Value = select;
                }
            }
            return true;
        }

        /// <summary>
        /// Разделяет строку условия на слагаемые
        /// </summary>
        /// <param name="text">Строка условия</param>
        /// <returns>Возвращает массив из 3 элементов 1-ый: значения поля,
        /// 2-ой: условие (<,>,=),3-ий: значение, с которым сравнивается поле</returns>
        public static string[] StripCondition(string text)
        {
            string[] result;
            Regex rgx, exr;
            bool matched;
            Match match;
            result = new string[3];
            result[0] = string.Empty;
            result[1] = string.Empty;
            result[2] = string.Empty;

            // Two-character operators and the "empty" tests are tried first. Otherwise "a <= 5"
            // would split on "<" and leave "= 5" as the value.
            rgx = new Regex(@"^(.*)(<>|<=|>=|= Пусто|= Не пусто)(.*)$");
            // The greedy first group splits on the last operator in the text. For example, "x>y=3"
            // gives "x>y", "=", "3".
            exr = new Regex(@"^(.*)(<|>|=)(.*)$");
            matched = rgx.IsMatch(text);
            if (!matched)
            {
                matched = exr.IsMatch(text);
                rgx = exr;
            }

            if (matched)
            {
                match = rgx.Match(text);
                result[0] = match.Groups[1].Value.Trim();
                result[1] = match.Groups[2].Value.Trim();
                result[2] = match.Groups[3].Value.Trim();
            }
            else
            {
                // Text with no operator is returned whole as the field part, with the operator and
                // value left empty.
                result[0] = text;
            }
            return result;
        }

        /// <summary>
        /// Строит структуру таблицы
        /// </summary>
        /// <param name="grid">Грид</param>
        /// <param name="table">Таблица</param>
        /// <param name="tableColumns">Массив элементов заголовка</param>
        /// <param name="param">res = param[0] - кол-во видимых колонок в таблице,
        /// checkIndex = param[1] - индекс чексбокса с выделением строк,
        /// discIndex = param[2] - индекс столбца с тэгом
        /// rowIndex = param[3] - индекс предварительно выделенной строки</param>
        /// <returns>Возвращает признак выполнения, истину если успешно</returns>
        public static bool BuildTableColumns(UltraGrid grid, DataTable table, string[][] tableColumns, int[] param)
        {
            try
            {
                // The columns are added to band 0 of the grid and to the DataTable in the same
                // order, so positions in each row of tableBody line up with both.
                grid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
                // param[0] counts only visible columns, so it is reset here. param[1] to param[3]
                // are left as the caller set them.
                param[0] = 0;
                table.Clear();
                
                // Построение колонок в таблице
                for (int i = 0; i < tableColumns.Length; i++)
                {
                    UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns.Add(tableColumns[i][0], tableColumns[i][1]);
                    table.Columns.Add(tableColumns[i][0]);
                    column.AutoSizeMode = ColumnAutoSizeMode.VisibleRows;
                    column.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;

                    // Each tableColumns entry is {key, caption, kind}. "CHECKED" makes a
                    // fixed-width check-box column and records its index.
                    if (tableColumns[i][2] == "CHECKED")
                    {
                        column.Style = ColumnStyle.CheckBox;
                        column.CellClickAction = CellClickAction.EditAndSelectText;
                        column.AutoSizeMode = ColumnAutoSizeMode.None;
                        column.Width = m_checkColumnWidth;
                        column.MaxWidth = m_checkColumnWidth;
                        column.MinWidth = m_checkColumnWidth;
                        column.AutoEdit = true;
                        param[1] = i;
                    }
                    // When several columns are hidden, param[2] keeps the last one.
                    if (tableColumns[i][2] == "HIDDEN")
                    {
                        column.Hidden = true;
                        param[2] = i;
                    }
                    else
                    {
                        param[0]++;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения заголовка таблицы ", ex);
            }
            return false;
        }

        /// <summary>
        /// Построение тела таблицы
        /// </summary>
        /// <param name="grid">Грид</param>
        /// <param name="table">Таблица источник</param>
        /// <param name="tableBody">Массив элементов таблицы</param>
        /// <param name="param">checkIndex = param[1] - индекс чексбокса с выделением строк,
        /// discIndex param[2] - индекс столбца с тэгом,
        /// rowIndex = param[3] - индекс предварительно выделенной строки</param>
        /// <returns>Возвращает признак выполнения истину если успешно</returns>
        public static bool BuildTableBody(UltraGrid grid, DataTable table, string[][] tableBody, int[] param)
        {
            try
            {
                for (int i = 0; i < tableBody.Length; i++)
                {
                    table.Rows.Add(tableBody[i]);
                    // A negative param[1] means there is no check-box column, so no preselected
                    // row is looked for.
                    if (param[1] >= 0)
                    {
                        // Only the exact text "True" counts here. If several rows match, param[3]
                        // ends up on the last one.
                        if (tableBody[i][param[1]] == "True")
                        {
                            param[3] = i;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка заполнения данными таблицы ", ex);
            }
            return false;
        }

        /// <summary>
        /// Выбирает элемент класса ComboBoxItem в ComboBox по ключу (если нет возвращает false)
        /// </summary>
        /// <param name="combo">COmboBox где осуществляется поиск элемента</param>
        /// <param name="key">Ключ элемента для списка элементов ComboBox</param>
        /// <returns>Возвращает признак наличия элемента по заданному ключу в ComboBox</returns>
        public static bool SelectByKey(ComboBox combo, string key)
        {
            bool result = false;
            int i = 0;
            try
            {
                // The search stops at the first ComboBoxItem whose Key equals key. Items of other
                // types are skipped.
                while(!result && i<combo.Items.Count)
                {
                    ComboBoxItem item = combo.Items[i] as ComboBoxItem;
                    if( item != null )
                    {
                        result = item.Key == key;
                    }
                    if(result)
                    {
                        combo.SelectedIndex = i;
                    }
                    else
                    {
                        i++;
                    }
                }         
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка поиска элемента класса ComboBoxItem в ComboBox", ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Создает полную копию листа дерева (без внутренних форм - 
        /// реальных листов данных и подчиненных горизонтальных листов данных)
        /// </summary>
        /// <param name="node">Лист дерева</param>
        /// <returns>Возвращает копию объекта типа UltraTreeNode</returns>
        public static UltraTreeNode FullCopyNode(UltraTreeNode node)
        {
            UltraTreeNode result;
            try
            {
                // The copy gets a random key ending in "new", so it does not clash with the key of
                // the source node.
                result = new UltraTreeNode("Новый", node.Text.ToString());
                result.Key = m_randGen.Next().ToString() + "new";
                // The tag must be a string array. Any other tag stops the copy and returns null.
                string[] arrTab = node.Tag as string[];
                if(arrTab == null)
                {
                    ClientLogger.Error("Не определен тэг копируемого элемента");
                    return null;
                }
                // The tag array is copied element by element, so editing the copy's tag leaves the
                // source untouched. Null entries stay null.
                string[] newTag = new string[arrTab.Length];
                for(int i = 0; i < newTag.Length; i++)
                {
                    if( arrTab[i] != null )
                    {
                        newTag[i] = arrTab[i].ToString();
                    }
                }
                result.Tag = newTag;
                result.Override.NodeAppearance.Image = node.Override.NodeAppearance.Image;
                result.Nodes.Clear();
                foreach(UltraTreeNode subnode in node.Nodes)
                {
                    // Children are copied recursively. A child that fails to copy is added as
                    // null.
                    result.Nodes.Add(FullCopyNode(subnode));
                }
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка создания копии листа дерева", ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Извлекает правило формата отображения строки при одном выбранном элементе
        /// </summary>
        /// <param name="row">Строка таблицы</param>
        /// <param name="formatString">Формат отображения строки</param>
        /// <returns>Возвращает отформатированную строку для сообщения</returns>
        public static string GetByMsgSelOne(UltraGridRow row, string formatString)
        {
            string result = "";
            try
            {
                // A wrapper such as "name(a+b, c)" is removed, and only the first argument, "a+b",
                // is kept as the format.
                Regex msgFormat = new Regex(@"^\w+\((.*)\)$");
                if(msgFormat.IsMatch(formatString))
                {
                    Match sMatch = msgFormat.Match(formatString);
                    formatString = sMatch.Groups[1].Value;
                    formatString = formatString.Split(',')[0];
                }
                string[] arrAdd = formatString.Split('+');
                foreach(string element in arrAdd)
                {
                    string restEl = element.Trim();
                    // Parts written as "[text]" are literal text with the brackets removed. Any
                    // other part is treated as a cell key in the row. For example, "[No ]+NUM"
                    // gives "No " followed by the NUM cell value.
                    if(restEl[0]=='[')
                    {
                        result += restEl.Substring(1, restEl.Length-2);
                    }
                    else
                    {
                        result += row.Cells[restEl].Value.ToString();
                    }
                }
            }
            catch(Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка извлечения формата значения строки из [{0}]при одном выбранном элементе", formatString), ex);
                // If formatting fails, the raw format string is returned, so the caller still has
                // text to show.
                result = formatString;
            }
            return result;
        }

        /// <summary>
        /// Поиск листа в дереве
        /// </summary>
        /// <param name="nodes">Коллекция элементов</param>
        /// <param name="pattern">Регулярное выражение для поиска</param>
        /// <param name="startNode">Стартовый узел</param>
        /// <param name="goUp">Направление поиска если истина - наверх,
        /// если ложь - вниз</param>
        /// <param name="findEq">Направление поиска - если истина ищем как есть,
        /// если ложь - ищем по невыполнению условия</param>
        /// <returns>Возвращает признак наличия найденного элемента.
        /// при этом найденный элемент устанавливается в m_foundNode</returns>
        private static bool SearchInTo(TreeNodesCollection nodes, Regex pattern, UltraTreeNode startNode, bool goUp, bool findEq)
        {
            // The search relies on the static fields m_skipFirst and m_foundNode, so concurrent
            // calls interfere with each other.
            bool result = false;
            int move = goUp ? -1 : 1;
            int currentNodeIndex = goUp ? nodes.Count - 1 : 0;
            bool includeSub = true;
            bool bFoundThis = false;
            UltraTreeNode currentNode = null;
            while ((currentNodeIndex >= 0) && (currentNodeIndex < nodes.Count) && (!result))
            {
                currentNode = nodes[currentNodeIndex];
                // While m_skipFirst is set, nodes are passed over until startNode is reached. The
                // start node itself is not matched.
                if (m_skipFirst)
                {
                    m_skipFirst = !(currentNode == startNode);
                    // When going up, the start node's subtree is not searched. Its children come
                    // before it in upward order.
                    includeSub = m_skipFirst;
                }
                else if (!goUp)
                {
                    result = findEq ? pattern.IsMatch(currentNode.Text) : !pattern.IsMatch(currentNode.Text);
                    bFoundThis = result;
                }
                if (!result && (!goUp || includeSub))
                {
                    if (currentNode.HasNodes)
                    {
                        TreeNodesCollection subnodes = currentNode.Nodes;
                        result = SearchInTo(subnodes, pattern, startNode, goUp, findEq);
                    }
                }
                // Going up, a node is tested after its children, which is the reverse order of a
                // downward search.
                if (!m_skipFirst && includeSub && goUp && !result)
                {
                    result = findEq ? pattern.IsMatch(currentNode.Text) : !pattern.IsMatch(currentNode.Text);
                    bFoundThis = result;
                }
                currentNodeIndex += move;
                includeSub = true;
            }
            // Only the level where the match happened sets m_foundNode. Outer levels return true
            // without overwriting it.
            if (bFoundThis)
            {
                m_foundNode = currentNode;
            }
            return result;
        }

        /// <summary>
        /// Поиск элемента в дереве
        /// </summary>
        /// <param name="tree">Дерево</param>
        /// <param name="startNode">Стартовый узел (от которого ведется поиск)</param>
        /// <param name="searchText">Текст искомого элемента (формат XProgramming)</param>
        /// <param name="goUp">Направление поиска если true - вверх,
        /// если false - вниз</param>
        /// <param name="findEq">Направление поиска - если истина ищем
        /// указанный элемент, если ложь - ищем всё кроме указанного</param>
        /// <param name="fullMatch">Полное совпадение при поиске</param>
        /// <returns>Возвращает найденный элемент или null</returns>
        public static UltraTreeNode SearchInTree(UltraTree tree, UltraTreeNode startNode, string searchText, bool goUp, bool findEq, bool fullMatch)
        {
            TreeNodesCollection nodes = tree.Nodes;
            Regex pattern;
            bool result;
            if (nodes.Count <= 0)
            {
                return null;
            }
            // With no start node, the search includes the first node in the chosen direction.
            m_skipFirst = startNode != null;
            if (!m_skipFirst)
            {
                if (goUp)
                {
                    startNode = nodes[nodes.Count - 1];
                }
                else
                {
                    startNode = nodes[0];
                }
            }
            if (fullMatch)
            {
                // searchText is placed into the pattern as-is, so its regex characters take
                // effect. Matching ignores case.
                pattern = new Regex(string.Format("^{0}$", searchText.Trim()), RegexOptions.IgnoreCase);
            }
            else
            {
                pattern = new Regex(string.Format("^.*{0}.*$", searchText.Trim()), RegexOptions.IgnoreCase);
            }

            result = SearchInTo(nodes, pattern, startNode, goUp, findEq);

            if (result)
            {
                return m_foundNode;
            }

            return null;
        }

        /// <summary>
        /// Сообщить и закрыть форму (без записи в журнал)
        /// </summary>
        /// <param name="form">Форма формирования таблицы</param>
        /// <param name="message">Сообщение о причине закрытия формы</param>
        public static void AlertAndClose(Form form, string message)
        {
            DocumentSettingsCommon.AlertAndClose(form, message, false);
        }

        /// <summary>
        /// Сообщить и закрыть форму
        /// </summary>
        /// <param name="form">Форма формирования таблицы</param>
        /// <param name="message">Сообщение о причине закрытия формы</param>
        /// <param name="writeToLog">Записывать ли сообщение о причине закрытия формы в журнал</param>
        public static void AlertAndClose(Form form, string message, bool writeToLog)
        {
            if(writeToLog)
            {
                // The message is logged before the modal box, so the record exists even if the
                // user never closes the box.
                ClientLogger.Error(message);
            }
            MessageBox.Show(message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            form.Close();
        }

        /// <summary>
        /// Панель инструментов окна настройки: каждая кнопка - по своему Click (под Mono кнопка из списка
        /// переполнения панели не вызывает ItemClicked); после показа окна панель раскладывается заново (первая
        /// раскладка под Mono кладет кнопки конца панели поверх первых)
        /// </summary>
        public static void HookToolStrip(Form form, ToolStrip toolStrip, ToolStripItemClickedEventHandler itemClicked)
        {
            foreach (ToolStripItem item in toolStrip.Items)
                item.Click += delegate(object clicked, EventArgs e) { itemClicked(toolStrip, new ToolStripItemClickedEventArgs((ToolStripItem)clicked)); };
            form.Shown += delegate { toolStrip.PerformLayout(); };
        }

        #endregion

        #region private static field

        /// <summary>
        /// Генератор случайных чисел
        /// </summary>
        private static Random m_randGen = new Random();

        /// <summary>
        /// Булевский флаг, устанавливается в истину, для того, чтобы пропускать первые несколько
        /// элементов дерева при его проходе в рекурсивной функции SearchInTo с целью правильного
        /// поиска элемента в дереве
        /// </summary>
        private static bool m_skipFirst = false;

        /// <summary>
        /// Найденный элемент дерева
        /// </summary>
        private static UltraTreeNode m_foundNode = null;

        #endregion
    }
}
