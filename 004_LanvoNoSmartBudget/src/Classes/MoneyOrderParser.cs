/*
 * Turns the normalised buffer from AbstractParser into T-SQL for two SQL Server temporary tables.
 * SqlScriptCreate defines #PP and #PPST, and SqlScriptInsert emits one "insert ... select"
 * statement per line for each PP or PPST record. Each PPST row's link_up holds the number of the
 * PP record read most recently, which ties it to its parent order. Both scripts rely on the same
 * "#" tables, so they have to run in the same session, with the create script first.
 */
using System;
using System.IO;
using System.Text;

namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Разбор файла платежных поручений в SQL-скрипт (реализация <see cref="LanvoNo.SmartBudget.Interfaces.IParser"/>)
    /// </summary>
    public class MoneyOrderParser : AbstractParser
    {
        #region Public

        public MoneyOrderParser(string fileName) : base(fileName) { }

        public override string SqlScriptCreate
        {
            get
            {
                // Both statements end with a newline, so the result is two lines of DDL.
                StringBuilder sb = new StringBuilder();

                // импортируемые поля в P2001 'PP'
                sb.AppendLine("create table #PP (link int, NUM_ZVK varchar(100), DATE_ZVK varchar(100), VID_PL varchar(10), SUM_ZVK decimal(17, 2), INN_PAY varchar(120), KPP_PAY varchar(90), KOD_BP_PAY varchar(50), NAME_BP_PAY varchar(612), NAME_PAY varchar(260), NUM_LS_PAY varchar(110), KOD_TOFK_PAY varchar(40), INN_OK_PAY varchar(120), NM_OK_PAY varchar(220), RS_PAY varchar(200), BIK_PAY varchar(90), BANK_PAY varchar(100), FILIAL_PAY varchar(100), KS_PAY varchar(100), INN_RCP varchar(120), KPP_RCP varchar(90), NAME_RCP varchar(260), INN_OK_RCP varchar(120), NM_OK_RCP varchar(220), RS_RCP varchar(100), LS_RCP varchar(110), BIK_RCP varchar(90), BANK_RCP varchar(100), FILIAL_RCP varchar(100), KS_RCP varchar(100), TIME_PAY varchar(100), ORDER_PAY varchar(10), PURPOSE varchar(800), PRINT_KPP varchar(10), CHECK_SER varchar(30), CHECK_NOM varchar(15), CHECK_DATE varchar(15), DOL_DOV varchar(50), NAME_DOV varchar(50), NAME_DOC varchar(255), NOM_DOC varchar(20), ORG_DOC varchar(255), DATE_DOC varchar(15), NAME_RUK varchar(50), NAME_BUH varchar(50), COMM varchar(512), DOL_ISP varchar(50), NAME_ISP varchar(50))");

                // импортируемые поля в P2001 'PPST'
                sb.AppendLine("create table #PPST (link int, link_up int, GLAVA varchar(30), RAZDEL varchar(40), STATIA varchar(70), VID varchar(30), E_KLASS varchar(30), KKIVNF varchar(50), KKIVF varchar(50), ADD_KLASS varchar(50), KOD_FIN varchar(10),  SUM_STR decimal(17, 2))");

                return sb.ToString();
            }
        }

        public override string SqlScriptInsert
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                using (StringReader sr = new StringReader(m_buffer))
                {
                    // 1-based running numbers over the whole file. ppstIndex is never reset per
                    // order, so it is unique across every PPST row.
                    int ppIndex = 0, ppstIndex = 0;
                    string line = sr.ReadLine();
                    while (line != null)
                    {
                        line = line.Trim();
                        // Cuts a single stray character after the final bar. For example,
                        // "PP|a|b|x" has length 8 and its last bar is at index 6, so it becomes
                        // "PP|a|b|".
                        if (line.Length == line.LastIndexOf("|") + 2)
                        {
                            line = line.Substring(0, line.LastIndexOf("|") + 1);
                        }

                        // chars "|" and cannot be in any field!
                        if (line.StartsWith("PP|"))
                        {
                            #region PP (платежные поручения)

                            ppIndex++;
                            line = line.Substring("PP|".Length); // убираем префикс в начале строки
                            // Expects the record to end with a bar, which would otherwise leave an
                            // empty last field after the split.
                            line = line.Remove(line.Length - 1, 1); // удаляем символ | с конца строки

                            // Empty fields are kept, so values stay in the same positions as the
                            // column list.
                            string[] paymentInsert = line.Split('|');

                            // Only format code 12 writes the column list and the leading link
                            // value here.
                            switch (m_minFinVersion)
                            {
                                case 12:
                                    // The select starts with ppIndex. Each field value then
                                    // follows as ", value".
                                    sb.AppendFormat("insert #PP (link,NUM_ZVK,DATE_ZVK,VID_PL,SUM_ZVK,INN_PAY,KPP_PAY,KOD_BP_PAY,NAME_BP_PAY,NAME_PAY,NUM_LS_PAY,KOD_TOFK_PAY,INN_OK_PAY,NM_OK_PAY,RS_PAY,BIK_PAY,BANK_PAY,FILIAL_PAY,KS_PAY,INN_RCP,KPP_RCP,NAME_RCP,INN_OK_RCP,NM_OK_RCP,RS_RCP,LS_RCP,BIK_RCP,BANK_RCP,FILIAL_RCP,KS_RCP,TIME_PAY,ORDER_PAY,PURPOSE,PRINT_KPP,CHECK_SER,CHECK_NOM,CHECK_DATE,DOL_DOV,NAME_DOV,NAME_DOC,NOM_DOC,ORG_DOC,DATE_DOC,NAME_RUK,NAME_BUH,COMM,DOL_ISP,NAME_ISP) select {0}", ppIndex);
                                    break;
                            }

                            foreach (string str in paymentInsert)
                            {
                                string val = str.Trim();
                                // Blank fields become SQL null, and others are quoted with inner
                                // quotes doubled. For example, " O'Brien " becomes 'O''Brien'.
                                val = (string.IsNullOrEmpty(val)) ? "null" : string.Format("{0}{1}{0}", "'", val.Replace("'", "''"));
                                sb.AppendFormat(", {0}", val);
                            }
                            // Each record produces exactly one line of script.
                            sb.AppendLine();

                            #endregion PP
                        }
                        if (line.StartsWith("PPST|"))
                        {
                            #region PPST (строки платежных поручений)

                            ppstIndex++;
                            line = line.Substring("PPST|".Length); // убираем префикс в начале строки
                            line = line.Remove(line.Length - 1, 1); // удаляем символ | с конца строки

                            // PPST fields are split the same way, so their order must match the
                            // columns after link and link_up.
                            string[] strstInsert = line.Split('|');

                            switch (m_minFinVersion)
                            {
                                case 12:
                                    // Suppose order 1 has one line and order 2 has two. Their rows
                                    // get (link, link_up) of (1,1), (2,2) and (3,2).
                                    sb.AppendFormat("insert #PPST (link,link_up,GLAVA,RAZDEL,STATIA,VID,E_KLASS,KKIVNF,KKIVF,ADD_KLASS,KOD_FIN,SUM_STR) select {0}, {1}", ppstIndex, ppIndex);
                                    break;
                            }

                            foreach (string str in strstInsert)
                            {
                                string val = str.Trim();
                                val = (string.IsNullOrEmpty(val)) ? "null" : string.Format("{0}{1}{0}", "'", val.Replace("'", "''"));
                                sb.AppendFormat(", {0}", val);
                            }
                            sb.AppendLine();

                            #endregion PPST
                        }
                        // Lines that are neither PP nor PPST, such as the header, produce no
                        // output.
                        line = sr.ReadLine();
                    }
                }

                // If the file has no records, the result is an empty string.
                return sb.ToString();
            }
        }

        #endregion Public
    }
}
