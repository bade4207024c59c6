/*
 * Turns the inherited text buffer `m_buffer` into T-SQL. `SqlScriptCreate` declares the temp
 * tables `#PP` and `#PPST`. `SqlScriptInsert` reads the buffer line by line and writes one `insert
 * ... select` per `PP` or `PPST` record. Lines with any other prefix are ignored. `AppendValues`
 * turns the pipe-separated fields into the select list, in the same order as the column list of
 * each insert.
 */
using System;
using System.IO;
using System.Text;

namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Разбор файла платежных поручений (PP/PF/RP, в том числе файла PPA ввода со сканера) в SQL-скрипт
    /// (реализация <see cref="LanvoNo.SmartBudget.Interfaces.IParser"/>)
    /// </summary>
    public class PaymentOrderParser : AbstractParser
    {
        #region Public

        public PaymentOrderParser(string fileName) : base(fileName) { }

        public override string SqlScriptCreate
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Поля 1-33 записи PP совпадают с записью PP заявки (MoneyOrderParser), далее - реквизиты
                // платежного поручения: статус, КБК, ОКАТО и показатели основания платежа.
                sb.AppendLine("create table #PP (link int, NUM_ZVK varchar(100), DATE_ZVK varchar(100), VID_PL varchar(10), SUM_ZVK decimal(17, 2), INN_PAY varchar(120), KPP_PAY varchar(90), KOD_BP_PAY varchar(50), NAME_BP_PAY varchar(612), NAME_PAY varchar(260), NUM_LS_PAY varchar(110), KOD_TOFK_PAY varchar(40), INN_OK_PAY varchar(120), NM_OK_PAY varchar(220), RS_PAY varchar(200), BIK_PAY varchar(90), BANK_PAY varchar(100), FILIAL_PAY varchar(100), KS_PAY varchar(100), INN_RCP varchar(120), KPP_RCP varchar(90), NAME_RCP varchar(260), INN_OK_RCP varchar(120), NM_OK_RCP varchar(220), RS_RCP varchar(100), LS_RCP varchar(110), BIK_RCP varchar(90), BANK_RCP varchar(100), FILIAL_RCP varchar(100), KS_RCP varchar(100), TIME_PAY varchar(100), ORDER_PAY varchar(10), PURPOSE varchar(800), PRINT_KPP varchar(10), STATUS varchar(10), KBK varchar(20), OKATO varchar(11), POK_OSN varchar(10), POK_NP varchar(10), POK_ND varchar(15), POK_DD varchar(15), POK_TP varchar(10), RESERV varchar(100))");

                // Строки платежного поручения: классификация и сумма. Поля 6-12 и 14 сканер не заполняет.
                sb.AppendLine("create table #PPST (link int, link_up int, GLAVA varchar(30), RAZDEL varchar(40), STATIA varchar(70), VID varchar(30), E_KLASS varchar(30), FLD6 varchar(50), FLD7 varchar(50), FLD8 varchar(50), FLD9 varchar(50), FLD10 varchar(50), FLD11 varchar(50), FLD12 varchar(50), SUM_STR decimal(17, 2), FLD14 varchar(50))");

                return sb.ToString();
            }
        }

        public override string SqlScriptInsert
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // The whole buffer is scanned once. `ppIndex` and `ppstIndex` keep running across
                // all records, so the keys are numbered per file, not per payment order.
                using (StringReader sr = new StringReader(m_buffer))
                {
                    // Строка PPST относится к последнему прочитанному PP.
                    int ppIndex = 0, ppstIndex = 0;
                    string line = sr.ReadLine();
                    while (line != null)
                    {
                        line = line.Trim();
                        // Drops a single character that follows the last pipe. For example,
                        // "PP|1|x" has length 6 and its last pipe is at index 4; 4 + 2 = 6, so the
                        // line becomes "PP|1|". A line that already ends in a pipe is left as is.
                        if (line.Length == line.LastIndexOf("|") + 2)
                        {
                            line = line.Substring(0, line.LastIndexOf("|") + 1);
                        }

                        // The two checks cannot both match, because "PPST|" does not start with
                        // "PP|".
                        if (line.StartsWith("PP|"))
                        {
                            // The first `PP` gets link 1. A `PPST` that comes before any `PP` gets
                            // `link_up` 0.
                            ppIndex++;
                            sb.AppendFormat("insert #PP (link,NUM_ZVK,DATE_ZVK,VID_PL,SUM_ZVK,INN_PAY,KPP_PAY,KOD_BP_PAY,NAME_BP_PAY,NAME_PAY,NUM_LS_PAY,KOD_TOFK_PAY,INN_OK_PAY,NM_OK_PAY,RS_PAY,BIK_PAY,BANK_PAY,FILIAL_PAY,KS_PAY,INN_RCP,KPP_RCP,NAME_RCP,INN_OK_RCP,NM_OK_RCP,RS_RCP,LS_RCP,BIK_RCP,BANK_RCP,FILIAL_RCP,KS_RCP,TIME_PAY,ORDER_PAY,PURPOSE,PRINT_KPP,STATUS,KBK,OKATO,POK_OSN,POK_NP,POK_ND,POK_DD,POK_TP,RESERV) select {0}", ppIndex);
                            // The select list is positional. Each record must have exactly as many
                            // fields as the insert names after the key columns, or the statement
                            // will not match.
                            AppendValues(sb, line.Substring("PP|".Length));
                        }
                        if (line.StartsWith("PPST|"))
                        {
                            ppstIndex++;
                            sb.AppendFormat("insert #PPST (link,link_up,GLAVA,RAZDEL,STATIA,VID,E_KLASS,FLD6,FLD7,FLD8,FLD9,FLD10,FLD11,FLD12,SUM_STR,FLD14) select {0}, {1}", ppstIndex, ppIndex);
                            AppendValues(sb, line.Substring("PPST|".Length));
                        }
                        line = sr.ReadLine();
                    }
                }

                return sb.ToString();
            }
        }

        #endregion Public

        /// <summary>
        /// Значения записи по порядку: пустые - null, остальные в кавычках (кавычки удваиваются).
        /// </summary>
        private static void AppendValues(StringBuilder sb, string record)
        {
            // The record is expected to end with a pipe, because the last character is removed
            // without checking it.
            record = record.Remove(record.Length - 1, 1); // удаляем символ | с конца строки
            foreach (string str in record.Split('|'))
            {
                string val = str.Trim();
                // Blank fields become SQL null. Other fields are quoted with single quotes
                // doubled: " O'Neil " becomes 'O''Neil'.
                val = (string.IsNullOrEmpty(val)) ? "null" : string.Format("{0}{1}{0}", "'", val.Replace("'", "''"));
                sb.AppendFormat(", {0}", val);
            }
            sb.AppendLine();
        }
    }
}
