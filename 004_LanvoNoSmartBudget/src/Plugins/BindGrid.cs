/*
 * Fills a grid on an edit form with the rows of a query whose text can take values from the form's
 * controls. Execute needs two call parameters: the FormEdit and a string array holding the grid's
 * code, then the query text. It fills each {code} placeholder in the query with the value of that
 * control, runs the query through BackgroundQuery, finds the grid by code and copies the first
 * result table into the grid's DataSource, column by column.
 */
using System;
using System.Windows.Forms;
using System.Data;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.KSCommon;

using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
    #region BindGrid

    [CallParametersAttribute("FORM, ARGS")]
    public class BindGrid : IPluginInterface
    {
        /// <summary>
        /// Вызывается плагином.
        /// </summary>
        /// <param name="callParameters">Массив объектов: 
        /// 0) form - FormEdit 
        /// 1) agrs - аргументы вызова
        /// </param>
        /// <returns>Объект результата работы плагина
        /// </returns>
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 2)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            FormEdit form = callParameters[0] as FormEdit;
            if (form == null)
            {
                ClientLogger.Error("formEdit == null при вызове плагина BindGrid");
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            string[] arguments = callParameters[1] as string[];
            if (arguments == null || arguments.Length != 2)
            {
                ClientLogger.Error(String.Format("Не инициализированы или неверное количество аргументов вызова."));
                MessageBox.Show("Некорректные аргументы вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            //Запрос может иметь параметры - в виде { код_контрола}
            int leftBrIndex = arguments[1].IndexOf('{');
            int rightBrIndex = arguments[1].IndexOf('}');
            // The loop runs while both a '{' and a '}' remain. For example, "where name =
            // '{EDIT1}'" with EDIT1 holding O'Neil becomes "where name = 'O''Neil'". Replace swaps
            // every copy of the same placeholder at once.
            while (leftBrIndex != -1 && rightBrIndex != -1)
            {
                string controlCode = arguments[1].Substring(leftBrIndex + 1, rightBrIndex - leftBrIndex - 1);
                // Doubling single quotes lets the value sit inside a quoted string literal in the
                // query.
                string controlValue = form.Document.Controls.GetControlValueByObjCode(controlCode).Replace("'", "''");
                arguments[1] = arguments[1].Replace(arguments[1].Substring(leftBrIndex, rightBrIndex - leftBrIndex + 1), controlValue);
                leftBrIndex = arguments[1].IndexOf('{');
                rightBrIndex = arguments[1].IndexOf('}');
            }
            BackgroundQuery bQ = new BackgroundQuery();
            bQ.GetData(arguments[1]);
            // A null result ends the call with only a debug log entry and no message to the user.
            if (bQ.ResultDataSet == null)
            {
                ClientLogger.Debug("Не инициализирована выборка для бинда к гриду");
                return null;
            }

            WGrid grid = null;
            // The loop does not stop at the first match, so if several grids share the code, the
            // last one in the list is used.
            foreach (WGrid tmpGrid in form.Document.Controls.DocumentGridsList)
            {
                if (Misc.IsStringsEqual(tmpGrid.ObjCode, arguments[0]))
                {
                    grid = tmpGrid;
                }
            }

            if (grid == null)
            {
                ClientLogger.Error(String.Format("Не найден грид {0} для бинда выборки.", arguments[0]));
                MessageBox.Show("Отсутствует контрол, указанный в качестве приемника при вызове плагина.",
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            //Очистим гриду, бывает , что надо использовать плагин несколько раз подряд...
            grid.DataSource.Rows.Clear();

            // Only the first table of the result is read. Result columns missing from the grid are
            // dropped, and grid columns with no result column keep NewRow's defaults.
            foreach (DataRow row in bQ.ResultDataSet.Tables[0].Rows)
            {
                DataRow newRow = grid.DataSource.NewRow();

                foreach (DataColumn col in bQ.ResultDataSet.Tables[0].Columns)
                {
                    if (grid.DataSource.Columns.Contains(col.ColumnName))
                    {
                        newRow[col.ColumnName] = row[col];
                    }
                }

                grid.DataSource.Rows.Add(newRow);
            }

            // Success also returns null, so callers cannot tell it apart from the failure returns.
            return null;
        }
    }

    #endregion
}
