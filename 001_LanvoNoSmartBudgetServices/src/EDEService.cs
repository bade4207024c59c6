/*
 * Backs the electronic document exchange operations. GetFile loads a list of integer links into a
 * session temp table, runs web_eod_form_text on that same connection, and packs the resulting file
 * name and windows-1251 bytes into a serialized, compressed DataTable. EDEGetDocumentList and
 * EDESaveDocuments first run a caller-supplied script on an open connection and then a procedure
 * on that connection, so temp tables the script creates stay visible to the procedure.
 * GetEDEFormat reads a DataSet from an XML file in the web application's folder instead of the
 * database.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using Microsoft.ApplicationBlocks.Data;
using ICSharpCode.SharpZipLib.Zip;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Summary description for EDEService
    /// </summary>
    public sealed class EDEService
    {
        #region Constants
            /// <summary>
            /// These name the two columns of the label/value table that GetFile returns.
            /// </summary>
            private const string COLUMN_NAME = "NAME";
            private const string COLUMN_DATA = "DATA";
        #endregion

        public static ServerQueryResult GetFile(string connectionString, string docCode, string stringLinks, int typeFile)
        {
            // Each comma-separated piece must parse as an int. A null stringLinks throws here,
            // outside any try block, and an empty string splits into one empty piece that fails to
            // parse.
            string[] links = stringLinks.Split(',');
            string tableName = "#eodlinks";
            // The table name in this literal must match tableName, because the procedure receives
            // only tableName.
            string Script = "create table #eodlinks (link int) ";
            foreach (string link in links)
            {
                int linkValue;
                // int.TryParse accepts surrounding whitespace, so "12, 7" is accepted. The first
                // piece that fails aborts the call before any connection is opened.
                if (!int.TryParse(link, out linkValue))
                {
                    Logger.Error(string.Format("Некорректный линк [{0}]", link));
                    return new ServerQueryResult(null, false, "Ошибка создания временной таблицы.", "Некорректный линк");
                }
                // Each link becomes its own insert statement in one batch; for example, "12,7"
                // appends "insert #eodlinks (link) values (12) " and then the same statement for
                // 7.
                Script += string.Format("insert {0} (link) values ({1}) ", tableName, linkValue);
            }

            SqlConnection connection;
            // The connection is opened explicitly and kept open, because a # temp table exists
            // only for the session that created it, and web_eod_form_text must read it on the same
            // connection.
            try
            {
                connection = new SqlConnection(connectionString);
                connection.Open();
            }
            catch (SqlException e)
            {
                Logger.Error("Ошибка соединения", e);
                return new ServerQueryResult(null, false, "Ошибка соединения с БД.", e.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка соединения", e);
                return new ServerQueryResult(null, false, "Ошибка соединения.", e.Message);
            }

            try
            {
                SqlHelper.ExecuteNonQuery(connection, CommandType.Text, Script);
            }
            catch (SqlException e)
            {
                // The connection is closed here, since the finally block further down does not
                // cover this stage.
                connection.Close();
                Logger.Error(string.Format("Ошибка создания временной таблицы [{0}]", Script), e);
                return new ServerQueryResult(null, false, "Ошибка создания временной таблицы.", e.Message);
            }
            catch (Exception e)
            {
                connection.Close();
                Logger.Error(string.Format("Ошибка создания временной таблицы [{0}]", Script), e);
                return new ServerQueryResult(null, false, "Ошибка создания временной таблицы.", e.Message);
            }

            // Script is reused to hold the procedure name for the next call.
            Script = "web_eod_form_text";

            SqlParameter[] parameters = new SqlParameter[4];

            parameters[0] = new SqlParameter("@cDocCode", SqlDbType.VarChar, 30);
            parameters[0].Direction = ParameterDirection.Input;
            parameters[0].Value = docCode;

            parameters[1] = new SqlParameter("@cTable", SqlDbType.VarChar, 100);
            parameters[1].Direction = ParameterDirection.Input;
            parameters[1].Value = tableName;

            // The procedure returns the file name through this output parameter, which holds at
            // most 12 characters.
            parameters[2] = new SqlParameter("@filename", SqlDbType.VarChar, 12);
            parameters[2].Direction = ParameterDirection.Output;

            // The procedure's return code decides below whether the scalar result is file content
            // or something else.
            parameters[3] = new SqlParameter("@return", SqlDbType.Int);
            parameters[3].Direction = ParameterDirection.ReturnValue;

            string scriptResult = null;

            try
            {
                // Only SqlException is caught here; any other exception propagates. In both cases
                // the finally block closes the connection.
                scriptResult = (string)SqlHelper.ExecuteScalar(connection, CommandType.StoredProcedure, Script, parameters);
            }
            catch (SqlException e)
            {
                Logger.Error(string.Format("Ошибка выполнения выгрузки [{0}]", Script), e);
                return new ServerQueryResult(null, false, "Ошибка выполнения выгрузки.", e.Message);
            }
            finally
            {
                connection.Close();
            }

            // NAME holds a label and DATA holds any object, so a single table can carry both a
            // string and a byte array.
            DataTable schemaTable = new DataTable("METAFILE");
            schemaTable.Columns.Add(new DataColumn(COLUMN_NAME));
            schemaTable.Columns.Add(new DataColumn(COLUMN_DATA, typeof(object)));

            string fileName = parameters[2].Value.ToString();
            byte[] fileData = null;

            // A return code of 0 means the scalar text is the file content and the output
            // parameter is its name. Any other code puts the scalar text in the FILENAME row and
            // leaves BYTES null, yet the result is still marked successful.
            if (((int)parameters[3].Value) == 0)
            {
                fileName = parameters[2].Value.ToString();
                // windows-1251 is a single-byte encoding, so the byte count equals the character
                // count of scriptResult.
                fileData = Encoding.GetEncoding("windows-1251").GetBytes(scriptResult);
            }
            else
            {
                fileName = scriptResult;
                fileData = null;
            }

            // The client tells the rows apart by NAME: FILENAME carries the name and BYTES carries
            // the content.
            AddObjectRow(schemaTable, fileName, "FILENAME");
            AddObjectRow(schemaTable, fileData, "BYTES");

            return new ServerQueryResult(Utils.SerializeAndCompress(schemaTable), true);
        }

        /// <summary>
        /// Appends one row with the label in NAME and the value in DATA; it is used only to build
        /// the GetFile result.
        /// </summary>
        private static void AddObjectRow(DataTable schemaTable, object objectData, string objectName)
        {
            DataRow row = schemaTable.NewRow();
            row[COLUMN_DATA] = objectData;
            row[COLUMN_NAME] = objectName;
            schemaTable.Rows.Add(row);
        }

        /// <summary>
        /// Получение s_Format из xml-файла
        /// </summary>
        public static ServerQueryResult GetEDEFormat(string connectionString)
        {
            // connectionString is not used here. The file is resolved through HttpContext.Current,
            // so this call needs an active HTTP request.
            Logger.Debug("Читаем s_format из файла");
            DataSet ds = new DataSet("s_format");
            try
            {
                // MapPath("") gives the physical folder of the current request. ReadSchema applies
                // the schema stored inline in the file, so column types are restored.
                ds.ReadXml(HttpContext.Current.Server.MapPath("") + "\\s_format.xml", XmlReadMode.ReadSchema);
                return new ServerQueryResult(Utils.SerializeAndCompress(ds), true);
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка при чтении DataSet из xml файла", ex);
                return new ServerQueryResult(null, false, "", ex.Message);
            }
        }

        public static ServerQueryResult EDEGetDocumentList(string connectionString, string script, string objectCode)
        {
            SqlConnection connection = new SqlConnection(connectionString);

            string procedure = "CONVERT_ALIAS_FROM_EOD";

            SqlParameter paramObjCode = new SqlParameter("@cObjCode", SqlDbType.VarChar, 30);
            paramObjCode.Value = objectCode;

            SqlParameter paramShowList = new SqlParameter("@isShowList", SqlDbType.TinyInt);
            paramShowList.Value = "1";

            // The procedure returns '&'-separated names here, up to 8000 characters; they are used
            // below to rename the result.
            SqlParameter paramOut = new SqlParameter("@cText", SqlDbType.VarChar, 8000);
            paramOut.Direction = ParameterDirection.Output;

            try
            {
                connection.Open();
                // The caller's script runs first on the same open connection, so any session
                // objects it creates are visible to the procedure.
                SqlHelper.ExecuteNonQuery(connection, CommandType.Text, script);

                DataSet ds = SqlHelper.ExecuteDataset(connection, CommandType.StoredProcedure, procedure, 60, paramObjCode, paramShowList, paramOut);

                connection.Close();

                // The first name becomes the table name. The names from index 1 onward rename the
                // columns at the same index, and column 0 keeps its name.
                string[] columnsNames = paramOut.Value.ToString().Split('&');

                ds.Tables[0].TableName = columnsNames[0];
                // The loop stops at the smaller of the name count and the column count. For
                // example, "DOCS&A&B" on 5 columns gives j = 3 and renames columns 1 and 2; 7
                // names on 5 columns gives j = 5 and renames columns 1 to 4.
                for (int i = 1, j = columnsNames.Length - 1 < ds.Tables[0].Columns.Count ? columnsNames.Length : ds.Tables[0].Columns.Count; i < j; i++)
                    ds.Tables[0].Columns[i].ColumnName = columnsNames[i];

                return new ServerQueryResult(Utils.SerializeAndCompress(ds), true);

            }
            catch (SqlException e)
            {
                Logger.Error("Ошибка при получении списка документов для электронного приема", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при получении списка документов для электронного приема", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        /// <summary>
        /// Сохраняем все документы из таблицы линков
        /// </summary>
        public static ServerQueryResult EDESaveDocuments(String connectionString, string script, string objectCode)
        {
            // The link table name is fixed as #smartedelinks. Because the caller's script runs
            // first on the same connection, a temp table of that name created by the script is
            // visible to doc_control.
            string Script = @"exec doc_control @cObjCode = @objectCode, @cTableEodLinks = '#smartedelinks'";
            Logger.Debug(string.Format("Электронный прием документов: сохранение документов {0} [{1}]", Script, objectCode));
            SqlConnection connection = new SqlConnection(connectionString);
            try
            {
                connection.Open();
                SqlHelper.ExecuteNonQuery(connection, CommandType.Text, script);
                // A null objectCode is sent as an empty string instead of NULL.
                DataSet ds = SqlHelper.ExecuteDataset(connection, CommandType.Text, Script, new SqlParameter("@objectCode", (object)objectCode ?? string.Empty));
                connection.Close();
                if (ds.Tables.Count < 1)
                {
                    Logger.Error("Датасет возвращенный хранимкой электронного приема не содержит таблиц");
                    return new ServerQueryResult(null, false, "", "Датасет возвращенный хранимкой электронного приема не содержит таблиц");
                }

                string html = "";
                // The HTML comes from the first row of the first table that has an htmlcode column
                // and at least one row.
                foreach (DataTable table in ds.Tables)
                {
                    if (table.Columns.Contains("htmlcode") && table.Rows.Count > 0)
                    {
                        html = table.Rows[0]["htmlcode"].ToString();
                        break;
                    }
                }
                // A result counts as failed without HTML, even if accepted links exist.
                if (Misc.IsStringEmpty(html))
                {
                    Logger.Error("Ни удалось найти таблицу содержащую htmlcode");
                    return new ServerQueryResult(null, false, "", "Ни удалось найти таблицу содержащую htmlcode");
                }

                DataTable links = null;
                // The links table is the first table with a link column and at least one row;
                // tables with no rows are passed over.
                foreach (DataTable table in ds.Tables)
                {
                    if (table.Columns.Contains("link") && table.Rows.Count > 0)
                    {
                        links = table;
                        break;
                    }
                }
                if (links == null)
                {
                    Logger.Error("Ни удалось найти таблицу линков");
                    return new ServerQueryResult(null, false, "", "Ни удалось найти таблицу линков");
                }

                foreach (DataRow row in links.Rows)
                {
                    // One non-null link whose text does not start with "-" is enough for success.
                    // For links -5 and 12, the check succeeds on 12; if every link is negative,
                    // the loop finishes without returning.
                    if (row["link"] != null && row["link"] != DBNull.Value && !row["link"].ToString().StartsWith("-"))
                    {
                        return new ServerQueryResult(html, true);
                    }
                }

                // The HTML is still returned with the failure flag, so the client gets the
                // procedure's output either way.
                return new ServerQueryResult(html, false, "", "Нет ни одного принятого документа");
            }
            catch (SqlException e)
            {
                Logger.Error("Ошибка при сохранении документов, электронный прием", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
    }
}
