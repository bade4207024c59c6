/*
 * Reads the electronic-signature settings, and lists or stores document signatures through the
 * web_eds_signatures procedure. GetSignatures and SetSignatures both go through ExecuteSignatures.
 * It sends one batch that creates a temporary table, fills it with link and signature rows from
 * parameters, runs the procedure in the given mode and drops the table. Results reach the client
 * as compressed serialized data or as a SignDocumentsResult, and exceptions in those two methods
 * are logged and turned into error messages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using LanvoNo.SmartBudget.Services;

namespace LanvoNo.SmartBudget.WelraLor.SmartConfigurator
{
    /// <summary>
    /// Электронная подпись документов: настройки, имеющиеся подписи, сохранение подписей.
    /// Подписи хранит процедура web_eds_signatures (@cMode = 'list' | 'set', @cObjCode, @cTable - имя временной таблицы).
    /// </summary>
    public static class CryptoService
    {
        /// <summary>
        /// The # prefix makes a session-local temporary table; the procedure can see it because
        /// creation, call and drop run in one command. The name goes inside a string literal, so it
        /// must contain no quotes.
        /// </summary>
        private const string LINKS_TABLE = "#eds_links";

        /// <summary>
        /// Крипто-настройки: Data - упакованный string[] { идентификатор ключа, номер провайдера }
        /// </summary>
        public static ServerQueryResult GetCryptoSettings(string connectionString)
        {
            Logger.Debug("Получаем крипто-настройки");
            string certId = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_EDS_CERT_ID", "CHAR_VALUE");
            string provider = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_EDS_PROVIDER", "CHAR_VALUE");
            // A null from either setting lookup is treated as a failed read.
            if (certId == null || provider == null)
                return new ServerQueryResult(null, false, "Не удалось получить крипто-настройки", "Ошибка чтения настроек NASTR_EDS_CERT_ID, NASTR_EDS_PROVIDER");

            // The client reads the pair by position: key identifier first, then provider number,
            // both trimmed.
            return new ServerQueryResult(Utils.SerializeAndCompress(new string[] { certId.Trim(), provider.Trim() }), true);
        }

        /// <summary>
        /// Информация о подписях: таблица 0 - имеющиеся подписи, таблица 1 - документы к подписи (link, text)
        /// </summary>
        public static ServerQueryResult GetSignatures(string connectionString, string documentCode, string[] documentLinks)
        {
            Logger.Debug(String.Format("Получаем информацию об ЭЦП {0} [{1}]", documentCode, String.Join(",", documentLinks)));
            try
            {
                // List mode passes no signatures, so the sign column is filled with NULL.
                DataSet ds = ExecuteSignatures(connectionString, "list", documentCode, documentLinks, null);
                return new ServerQueryResult(Utils.SerializeAndCompress(ds), true);
            }
            catch (SqlException e)
            {
                Logger.Error("Ошибка получения информации об ЭЦП", e);
                return new ServerQueryResult(null, false, SqlCommon.DetailedSqlExceptionMessage(e), e.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка получения информации об ЭЦП", e);
                return new ServerQueryResult(null, false, e.Message, e.Message);
            }
        }

        /// <summary>
        /// Сохранение подписей: links и signatures - параллельные массивы
        /// </summary>
        public static SignDocumentsResult SetSignatures(string connectionString, string documentCode, string[] links, string[] signatures)
        {
            Logger.Debug(String.Format("Сохраняем ЭЦП {0} [{1}]", documentCode, String.Join(",", links)));
            SignDocumentsResult result = new SignDocumentsResult();
            // A count mismatch is reported without touching the database.
            if (signatures == null || links.Length != signatures.Length)
            {
                result.ErrorMessage = "Количество подписей не совпадает с количеством документов";
                return result;
            }

            try
            {
                DataSet ds = ExecuteSignatures(connectionString, "set", documentCode, links, signatures);
                // The procedure may return several result sets; Html comes from the first row of
                // the first table that has an htmlcode column and at least one row.
                foreach (DataTable table in ds.Tables)
                {
                    if (table.Columns.Contains("htmlcode") && table.Rows.Count > 0)
                    {
                        result.Html = table.Rows[0]["htmlcode"].ToString();
                        break;
                    }
                }
                // This is reached only when the batch ran without an exception.
                result.Success = true;
            }
            catch (Exception e)
            {
                // Catches every exception, including one from int.Parse on a link that is not an
                // integer.
                Logger.Error("Ошибка сохранения ЭЦП", e);
                result.ErrorMessage = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Временная таблица линков (и подписей) и вызов web_eds_signatures, значения - параметрами
        /// </summary>
        private static DataSet ExecuteSignatures(string connectionString, string mode, string documentCode, string[] links, string[] signatures)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("create table {0} (link int, sign varchar(max)) ", LINKS_TABLE);
            // Two parameters per link plus @cObjCode last: with 3 links there are 7, running
            // @link0, @sign0 up to @sign2 at index 5, with @cObjCode at 6.
            SqlParameter[] parameters = new SqlParameter[links.Length * 2 + 1];
            for (int i = 0; i < links.Length; i++)
            {
                sql.AppendFormat("insert into {0} (link, sign) values (@link{1}, @sign{1}) ", LINKS_TABLE, i);
                parameters[i * 2] = new SqlParameter("@link" + i, SqlDbType.Int);
                parameters[i * 2].Value = int.Parse(links[i]);
                // A size of -1 maps to varchar(max).
                parameters[i * 2 + 1] = new SqlParameter("@sign" + i, SqlDbType.VarChar, -1);
                // Signature i belongs to link i; SetSignatures ensures this by checking the array
                // lengths first.
                parameters[i * 2 + 1].Value = signatures == null ? (object)DBNull.Value : signatures[i];
            }
            // Only the mode and the table name are written into the text, both fixed strings in
            // this class; the document code and all row values travel as parameters.
            sql.AppendFormat("exec web_eds_signatures @cMode = '{0}', @cObjCode = @cObjCode, @cTable = '{1}' drop table {1}", mode, LINKS_TABLE);
            parameters[links.Length * 2] = new SqlParameter("@cObjCode", SqlDbType.VarChar, 30);
            parameters[links.Length * 2].Value = documentCode;

            // With no links, the batch only creates the table, runs the procedure and drops it.
            return SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql.ToString(), parameters);
        }
    }
}
