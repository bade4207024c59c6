/*
 * Collects a report's settings DataSet into one DataTable, resultNastr, where each row describes
 * one control to show, typed by asp_type and carrying its title and list data. The constructor
 * creates the columns first and then appends rows in a fixed order, so a title row, when present,
 * comes before the variant row. Settings are read by table name: Squery_objects supplies the
 * report name, while Squery_object_values and Squery_variants decide whether a variant drop-down
 * list is added and what it lists.
 */
using System;
using System.Data;

namespace Allabex.Reports {
    /// <summary>
    /// Целый отчет - собранный для дальнейшей обработки
    /// </summary>
	public class ReportClass {
		public DataTable resultNastr;
		private int resultNastrFieldCount = 12;

        /// <summary>
        /// Конструктор, формирующий определенный набор данных по отчету
        /// </summary>
        /// <param name="reportNastr">Настройки отчета</param>
        public ReportClass(DataSet reportNastr) {
            // Задаем необходимый набор мест, куда будем складывать данные
            initResultNastr();
            // Формируем заголовок
            addTitle(reportNastr);
            // Формируем варианты
            addVariant(reportNastr);
            // Формируем контролы
            addCommonControl(reportNastr);
            // Формируем отборы
            addOtbors(reportNastr);
            // Формируем деревья
            addTree(reportNastr);
            // Формируем группу
            addGroup(reportNastr);
            // Формируем кнопки
            addButton(reportNastr);
		}

        /// <summary>
        /// Задаем необходимый набор мест, куда будем складывать данные
        /// </summary>
        private void initResultNastr() {
            // Columns added by name only are string-typed, so every value written later is stored
            // as text.
            resultNastr = new DataTable("ReportNastr");

            resultNastr.Columns.Add("obj_code");
            resultNastr.Columns.Add("asp_type");
            resultNastr.Columns.Add("title");
            resultNastr.Columns.Add("data");
            resultNastr.Columns.Add("attributes");
            resultNastr.Columns.Add("label_attributes");
            resultNastr.Columns.Add("dictionary");
            resultNastr.Columns.Add("dictionary_links");
            resultNastr.Columns.Add("dictionary_add_parameters");
            // Repeats a column name that is already in the table, so it is added only when missing.
            if (!resultNastr.Columns.Contains("label_attributes")) {
                resultNastr.Columns.Add("label_attributes");
            }
            resultNastr.Columns.Add("orders");
            resultNastr.Columns.Add("nastrSave");
        }

        private void addButton(DataSet reportNastr) {
            throw new Exception("The method or operation is not implemented.");
        }

        private void addGroup(DataSet reportNastr) {
            throw new Exception("The method or operation is not implemented.");
        }

        private void addTree(DataSet reportNastr) {
            throw new Exception("The method or operation is not implemented.");
        }

        private void addOtbors(DataSet reportNastr) {
            throw new Exception("The method or operation is not implemented.");
        }

        private void addCommonControl(DataSet reportNastr) {
            throw new Exception("The method or operation is not implemented.");
        }

        private void addVariant(DataSet reportNastr) {
            // A missing table makes the indexer return null and the Select call throw. Only the
            // first matching row's value is read.
            DataRow[] drr = reportNastr.Tables["Squery_object_values"].Select("class_code='SQUERY_USE_VARIANT'");
            // Variants are skipped when the flag row is absent, null or the text 0. Any other
            // value, including empty text, turns them on.
            if (drr.Length == 0 || drr[0]["value"] ==  DBNull.Value || drr[0]["value"].ToString().Trim() == "0") {
                return;
            }
            drr = reportNastr.Tables["Squery_variants"].Select("class_code='SQUERY_USER_VARIANT'");
            if (drr.Length == 0) {
                Loggers.Logger.Error("В списке настроек отчета указано использовать варианты, но список вариантов пуст");
                return;
            }
            string dictionary = "";
            string dictionaryLinks = "";
            // Names and links are joined in the same order with '#' after each, so position i in
            // dictionary matches position i in dictionary_links. For rows named A and B with links
            // 5 and 7, the result after trimming is A#B and 5#7.
            foreach (DataRow dr in drr) {
                // A row missing either value is left out of both lists, which keeps the two lists
                // aligned.
                if (dr["name"] == DBNull.Value || dr["link"] == DBNull.Value) {
                    Loggers.Logger.Error("В списке вариантов название или линк равны DBNull");
                    continue;
                }
                dictionary += dr["name"] + "#";
                dictionaryLinks += dr["link"] + "#";
            }
            // Cuts the trailing '#'; if every row was skipped the string is empty and no row is added.
            if (dictionary.Length == 0) {
                return;
            }
            dictionary = dictionary.Substring(0, dictionary.Length-1);
            dictionaryLinks = dictionaryLinks.Substring(0, dictionaryLinks.Length-1);
            // Rows.Add() with no values appends an empty row, which is then filled through the
            // last index.
            resultNastr.Rows.Add();
            resultNastr.Rows[resultNastr.Rows.Count-1]["asp_type"] = "dropdownlist";
            resultNastr.Rows[resultNastr.Rows.Count-1]["title"] = "Вариант настроек отчета";
            resultNastr.Rows[resultNastr.Rows.Count-1]["dictionary"] = dictionary;
            resultNastr.Rows[resultNastr.Rows.Count-1]["dictionary_links"] = dictionaryLinks;
        }

        private void addTitle(DataSet reportNastr) {
            DataRow[] drr = reportNastr.Tables["Squery_objects"].Select("class_code='SQUERY_CLASS'");
            // Only the first SQUERY_CLASS row is used. With no such row, or with a null name, an
            // error is logged and no title row is added.
            if (drr.Length == 0 || drr[0]["name"] == DBNull.Value) {
                Loggers.Logger.Error("В списке настроек отчета отсутствует название отчета");
                return;
            }
            string reportTitle = drr[0]["name"].ToString();
            resultNastr.Rows.Add();
            resultNastr.Rows[resultNastr.Rows.Count-1]["asp_type"] = "label";
            resultNastr.Rows[resultNastr.Rows.Count-1]["title"] = reportTitle;
        }
    }
}
