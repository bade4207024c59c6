/*
 * Changes, resets and looks up the operation value stored in a document's data tables, and fetches
 * an operation relation tree. Call arguments form a pair: args[0] is an index into the document's
 * value tables and args[1] is a column name, both normalized by PrepareArgs. SelectAlias maps the
 * index to a DataTable, and SelectGrid maps it to the grid whose alias matches that table's name.
 * ChangeOperation takes either four values picked in the dictionary form from ShowSelectForm or
 * four DBNull values, writes them to the active row or to every row, then updates the grid.
 * GetRelation is the only instance path and queries relations for the number given to the
 * constructor.
 */
using System;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Classes;
using KSCommon.Services;

using System.Windows.Forms;
using System.Data;
using Infragistics.Win.UltraWinGrid;

namespace LanvoNo.SmartBudget.Forms
{
    // класс работы с деревом операций, детальным отображением операции
    class OperationTree
    {
        string m_operationNum = "";

        public OperationTree(string opNum)
        {
            m_operationNum = opNum;
        }

        // Проверяем массив аргументов     
        static private string[] PrepareArgs(string[] args)
        {
            string[] newArgs = new string[2];

            try
            {
                if (args == null)
                    throw new Exception("Значение аргументов == null");

                // Parsing only checks that args[0] is an integer. Any failure, including null args
                // or an array with fewer than two entries, falls through to the catch. For
                // example, {"1"} parses, then args[1] throws, and the result becomes {"2",
                // "OPER"}.
                int dummy = int.Parse(args[0]);

                newArgs[0] = args[0];
                newArgs[1] = args[1];
            }
            catch
            {
                // Default pair: table index 2 and column OPER.
                newArgs[0] = "2";
                newArgs[1] = "OPER";
            }

            return newArgs;
        }

        // Выбор грида
        static private ControlTemplate SelectGrid(Document doc, string[] args)
        {
            // Expects prepared args. A non-numeric index throws here, and an index beyond the
            // schema's table count throws on the first comparison.
            int objPos = int.Parse(args[0]);

            foreach (ControlTemplate gr in doc.Controls.DocumentGridsList)
            {
                // The alias comparison ignores case, so a grid aliased "oper" matches a table
                // named "OPER"; the first match wins.
                if (String.Compare(doc.Schema.ValuesSchema.Tables[objPos].TableName, gr.Alias, true) == 0)
                {
                    return gr;
                }
            }
            return null;

        }

        // Выбор alias'a
        static private DataTable SelectAlias(Document doc, string[] args)
        {
            int objPos;

            // Unlike SelectGrid, a non-numeric index yields null rather than an exception; an
            // out-of-range index still throws.
            if (!int.TryParse(args[0], out objPos))
                return null;

            return doc.Data.Values.Tables[objPos];
        }

        // Получение операции
        static public string GetOperationNum(Document doc, string[] args)
        {
            try
            {
                string[] prepArgs = PrepareArgs(args);

                string opNum = "";

                ControlTemplate grid = SelectGrid(doc, prepArgs);

                // With no matching grid, the value comes from the first table row; with a grid, it
                // is read through the grid by column name. An empty table throws, which is logged
                // and yields null.
                if (grid == null)
                {
                    DataTable table = SelectAlias(doc, prepArgs);
                    if (table != null)
                        opNum = table.Rows[0][prepArgs[1]].ToString();
                }
                else
                    opNum = doc.Controls.GetValueFromGrid(grid.ObjCode.ToString(), prepArgs[1]);

                // "" means no table was found, while null means an exception occurred;
                // ShowSelectForm stops only on null.
                return opNum;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка параметров вызова модуля", e);
            }

            return null;
        }

        // выбирает дерево операций напрямую
        static ServerResult GetRelationDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        // выбирает дерево операций используя webservice 
        ServerResult GetRelationByWebService()
        {
            // An instance method because it reads m_operationNum, set by the constructor. It calls
            // Query.GetDataSet directly instead of obtaining a service through ServiceWrapper.
            ClientLogger.Debug("Получение дерева операций через Web сервис");
            try
            {
                SettingsManagerParams settingsManagerParams = DocumentSettingsCommon.CreateSettingsManagerParams();

                // Single quotes in the number are doubled inside the N'' literal, so O'1 is sent
                // as N'O''1'; a null number becomes an empty string.
                string query = string.Format("exec SELECT_OPER_RELATION N'{0}', 0", (m_operationNum ?? "").Replace("'", "''"));

                // выводим готовую структуру
                ServerResult res = Query.GetDataSet(settingsManagerParams.connectionString, query);
                if (!res.Success)
                {
                    return res;
                }

                // The query result carries a DataSet, which is rewrapped as a successful result.
                DataSet couples = ((res as ServerQueryResult).Data as DataSet);

                return ServiceWrapper.GetResultObject(couples, true);
            }
            catch (Exception e)
            {
                ClientLogger.Error(
                    string.Format("Ошибка получения дерева операций для operNum={0} через Web-сервис", m_operationNum),
                    e
                );

                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        /// <summary>
        /// выбирает дерево операций для заданного ключа
        /// </summary>
        public ServerResult GetRelation()
        {
            try
            {
                // формируем запрос
                FunctionCallLayer fc = new FunctionCallLayer(GetRelationDirect,
                                                             GetRelationByWebService);

                ServerResult res = SettingsManager.LoadSettingsObject(fc);
                if (!res.Success)
                {
                  ClientLogger.Error("Ошибка на сервисе при получении дерева операций." + res.LogMessage);
                }

                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error(string.Format("Ошибка получения дерева операций для operNum={0}", m_operationNum), e);

                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        // Показ формы выбора операции
        static public string[] ShowSelectForm(Document doc, string[] args)
        {
            string operNum = GetOperationNum(doc, args);

            string[] attrValues = new string[4];

            // A null operation number, from bad arguments or an empty table, stops here before the
            // dictionary is shown.
            if (operNum == null)
                return null;

            // This field order fixes the positions of the returned values, OPER, OPER_SNAME,
            // CDEBIT and CCREDIT at indexes 0 to 3, which SetOperationValues reads by position.
            string[] dictParam = { "OPER", "OPER_SNAME", "CDEBIT", "CCREDIT" };

            Dictionary dict = new Dictionary("DICTIONARY_OPER_PROV");
            dict.FieldList = dictParam;
            if (!dict.GetDictionaryWithProgress())
                return null;

            dict.MarkerEnabled = false;
            dict.Show();

            // If the form returns no values, an array whose first item is "" is returned;
            // ChangeOperation treats that as cancel and reports success without changing anything.
            if (dict.Values != null)
                attrValues = dict.Values;
            else
                attrValues[0] = "";

            return attrValues;
        }

        // Задаем новые значения атрибутов
        static private void SetOperationValues(DataRow row, string[] selectParams, object[] opData)
        {
            // opData[0] goes to the column named by args[1]; the other three values go to fixed
            // columns only when the table has them.
            row[selectParams[1]] = opData[0];
            if (row.Table.Columns.Contains("OPER_SNAME"))
                row["OPER_SNAME"] = opData[1];

            if (row.Table.Columns.Contains("CDEBIT"))
                row["CDEBIT"] = opData[2];

            if (row.Table.Columns.Contains("CCREDIT"))
                row["CCREDIT"] = opData[3];
        }

        // Базовый метод вызова изменения(сброса) операции
        static bool ChangeOperation(Document doc, string[] args, bool resetMode, bool changeActive)
        {
            try
            {
                string[] selectParams;
                object[] opData;

                if (resetMode)          // если сброс - то новое значение пустое
                {
                    // DBNull values do not cast to "", so a reset never takes the cancel branch
                    // below.
                    opData = new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value };
                }
                else
                {
                    opData = ShowSelectForm(doc, args);
                }

                // null means bad arguments or a failed dictionary load, and is reported as
                // failure.
                if (opData == null)
                    return false;

                if (opData[0] as string == "")               // нажата клавиша Отмена
                    return true;

                selectParams = PrepareArgs(args);
                // выбираем таблицу 
                DataTable table = SelectAlias(doc, selectParams);

                if (table == null)
                {
                    ClientLogger.Error("Ошибка изменения(сброса) операции.Не найден алиас");
                    return false;
                }

                // Checked before writing, so a missing column is logged and reported instead of
                // throwing from the row indexer.
                if (table.Columns.IndexOf(selectParams[1]) < 0)
                {
                    ClientLogger.Error(string.Format("Ошибка изменения(сброса) операции.Не найдена колонка {0} в алиасе", selectParams[1]));
                    return false;
                }
                ControlTemplate grid = SelectGrid(doc, selectParams);

                // The first table row is the fallback; if the grid has an active row bound to a
                // DataRowView, that row is used instead. An empty table throws here and is
                // reported as failure.
                if (changeActive)
                {
                    // работаем с активной записью
                    DataRow row = table.Rows[0];

                    if (grid != null)
                    {
                        UltraGrid ultraGrid = grid.ThisControl as UltraGrid;
                        if (ultraGrid != null)
                            if (ultraGrid.ActiveRow != null)
                            {
                                DataRowView rowView = ultraGrid.ActiveRow.ListObject as DataRowView;
                                if (rowView != null)
                                    row = rowView.Row;
                            }
                    }
                    SetOperationValues(row, selectParams, opData);
                }
                else
                {
                    // работаем со всем алиасом, если надо - с гридом
                    foreach (DataRow row in table.Rows)
                    {
                        SetOperationValues(row, selectParams, opData);
                    }
                }

                // A grid control that is not an UltraGrid makes these lines throw, and the change
                // is reported as failure even though the rows were already written.
                if (grid != null)
                {
                    ((grid.ThisControl as UltraGrid)).ActiveCell = null;
                    ((grid.ThisControl as UltraGrid)).UpdateData();
                }

                return true;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка изменения(сброса) операции", e);
            }

            return false;
        }

        // Изменение операции активной строки грида
        static public bool ChangeOperation(Document doc, string[] args)
        {
            // Flags are resetMode then changeActive: this one uses values picked in the form for
            // the active row only, and the three wrappers below cover the other combinations.
            return ChangeOperation(doc, args, false, true);
        }

        // Изменение операции все строки грида
        static public bool ChangeOperationAll(Document doc, string[] args)
        {
            return ChangeOperation(doc, args, false, false);
        }

        // Сброс операции активной строки грида
        static public bool ResetOperation(Document doc, string[] args)
        {
            return ChangeOperation(doc, args, true, true);
        }

        // Сброс операции всех строк грида
        static public bool ResetOperationAll(Document doc, string[] args)
        {
            return ChangeOperation(doc, args, true, false);
        }

    }

}
