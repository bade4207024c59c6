/*
 * Serves document data for a budget application by running SQL Server stored procedures and ad hoc
 * batches through SqlHelper, and returns the outcome as ServerQueryResult or SaveDocumentResult
 * objects. Most public methods build a command string, log it with the password masked by
 * SafeConnectionString, execute it, and pass the DataSet or DataTable to
 * Utils.SerializeAndCompress. Most failures are logged and become a result with success false
 * instead of an exception. Values spliced into SQL go through EscapeSqlString or QuoteSqlString,
 * and lists of links reach procedures through # temporary tables that PrepareTempTableSql builds
 * in the same batch. GetSchema combines four private helpers; SaveDocument runs the client script,
 * server control and SAVE_DOC on one connection; the primary-document methods move files between
 * the configured folder and the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Data;
using LanvoNo.SmartBudget.WelraLor;
using Microsoft.ApplicationBlocks.Data;

namespace LanvoNo.SmartBudget.Services
{
    public sealed class DocumentService
    {
		#region Запрос схемы с сервера
        /// <summary>
        /// The constructor is private and the class is sealed, so the type is never instantiated or
        /// derived, and every member is called through the class name.
        /// </summary>
        private DocumentService()
        {
        }

        /// <summary>
        /// Формирование сериализованной схемы документа в одном датасете
        /// </summary>
        public static ServerQueryResult GetSchema(string connectionString, string objectCode)
        {
            Logger.Debug(String.Format("Получение схемы объекта [{0}, {1}]", objectCode, SafeConnectionString(connectionString)));
        	SchemaTransferObject schema = new SchemaTransferObject();
            try 
            {
                // Each helper catches and logs its own failure and returns null. A failing step
                // therefore leaves its property of the transfer object null while the schema is
                // still serialized and reported as success. Only an exception raised while
                // building or serializing the object reaches the catch below.
                schema.ObjectProperties = GetObjectProperties(connectionString, objectCode);
                schema.ObjectFields = NeoGetObjectFields(connectionString, objectCode);
                schema.DocumentValues = GetValues(connectionString, objectCode);
                schema.SchemaTables = GetSchemaTables(connectionString, objectCode);

                // Success here means only that the transfer object was serialized, so a caller
                // that needs one of the four parts must check that part for null.
                return new ServerQueryResult(Utils.SerializeAndCompress(schema), true);
            } catch(Exception ex)
            {
                // The exception message goes into the fourth argument with an empty third
                // argument, and this failure is not written to the log.
                return new ServerQueryResult(null, false, "", ex.Message);
            }
        }
        
        /// <summary>
        /// Запрос свойств объекта. Вопросик - может быть схема объекта - это свойства, которые одинаковы для всех объектов базы данных?
        /// </summary>
        private static DataSet GetObjectProperties(string connectionString, string objectCode)
        {
            // The code is passed as a quoted literal, so a null code becomes the keyword NULL in
            // the text. A null code then throws at ToUpper below, and the generic catch returns
            // null.
            string query = String.Format("exec obj {0}", QuoteSqlString(objectCode));
            try
            {
                Logger.Debug(String.Format("Получение свойств объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)));

                DataSet ds;
                // Two object codes are answered locally without a database call. Every other code
                // runs the obj procedure.
                switch (objectCode.ToUpper())
                {
                    case "DICTIONARY_FMTQUERY":
                    case "DICTIONARY_SETTINGS_LOGICAL":
                        // The local result is one table with the columns LINK, CODE, NAME and
                        // TYPE. Each Rows.Add below passes three values, so LINK is -1, CODE
                        // repeats the object code and TYPE stays DBNull.
                        ds = new DataSet();ds.Tables.Add(new DataTable("ObjectProperties"));
                        string[] columnNames = { "LINK", "CODE", "NAME", "TYPE" };
                        foreach (string columnName in columnNames) ds.Tables[0].Columns.Add(columnName);
                        if (objectCode.Equals("DICTIONARY_SETTINGS_LOGICAL"))
                            ds.Tables[0].Rows.Add("-1", "DICTIONARY_SETTINGS_LOGICAL", "Справочник логических операций");
                        if (objectCode.Equals("DICTIONARY_FMTQUERY"))
                            ds.Tables[0].Rows.Add("-1", "DICTIONARY_FMTQUERY", "Выбор запроса формата строки");
                           
                        break;
                    default:
                        ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, query);
                        break;
                }
                
                // Both branches must produce at least one row in the first table. An empty result
                // is turned into an exception so that it is logged and handled like any other
                // failure, and the method returns null.
                if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
                    throw new NullReferenceException("Датасет не инициализирован, не содержит таблиц или в первой таблице нет строк");
                
                // The first table is renamed whatever the procedure called it, so the result
                // always carries it as ObjectProperties.
                ds.Tables[0].TableName = "ObjectProperties";

                return ds;
            }
            catch (SqlException se)
            {
                Logger.Error(String.Format("Ошибка получения свойств объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), se);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения свойств объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), e);
            }
            // Reached only after an exception has been logged. Callers receive null in place of
            // the DataSet.
            return null;
        }
        
		/// <summary>
		/// Отказываемся от ненужности полей. Теперь получение полей объекта - это необходимый "образ", который нужен для того чтобы обработать query
		/// </summary>
        private static DataSet NeoGetObjectFields(string connectionString, string objectCode)
        {
            // Here the code sits inside quotes with its apostrophes doubled. A null code yields an
            // empty literal in the text and then fails at ToUpper below.
            string query = String.Format("exec GET_OBJECT_FIELDS @cObj = '{0}'", EscapeSqlString(objectCode));

            try
            {
                Logger.Debug(String.Format("Получение полей объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)));

                DataSet ds;
                switch (objectCode.ToUpper())
                {
                    case "DICTIONARY_FMTQUERY":
                    case "DICTIONARY_SETTINGS_LOGICAL":
                        // The local result has four tables so that it passes the count check.
                        // Table 0 holds one field, NAME, with its title. Tables 1 and 2 have no
                        // columns, and table 3 has only PROP_CODE and no rows. The empty names get
                        // the DataSet default names when the tables are added and are overwritten
                        // below.
                        ds = new DataSet();
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables[0].Columns.Add("FIELD_DATA");
                        ds.Tables[0].Columns.Add("TITLE");
                        if (objectCode.Equals("DICTIONARY_SETTINGS_LOGICAL"))
                            ds.Tables[0].Rows.Add("NAME", "Логическая операция");
                        if (objectCode.Equals("DICTIONARY_FMTQUERY"))
                            ds.Tables[0].Rows.Add("NAME", "Название запроса");
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables[3].Columns.Add("PROP_CODE");
                        break;
                    default:
                        ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, query);
                        break;
                }
               
                // The procedure must return at least four result sets. Tables after the fourth
                // keep their default names, and fewer than four is logged as a failure and yields
                // null.
                if (ds == null || ds.Tables.Count < 4)
                    throw new NullReferenceException("Датасет не инициализирован или не содержит необходимого количества таблиц");

                // Names are assigned by position only, so the order in which GET_OBJECT_FIELDS
                // returns its result sets decides which data ends up under which name.
                ds.Tables[0].TableName = "view";
                ds.Tables[1].TableName = "edit";
                ds.Tables[2].TableName = "select";
                ds.Tables[3].TableName = "property";	// таблица свойств

                return ds;
            }
            catch (SqlException se)
            {
                Logger.Error(String.Format("Ошибка получения полей объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), se);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения полей объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), e);
            }
            return null;
        }
        
		/// <summary>
		/// Вытаскивание значений для объекта, чтобы обработать его query с условиями
		/// </summary>
        private static DataSet GetValues(string connectionString, string objectCode)
        {
            // GetSchemaTables sends the same command text with link -1, but it reads column
            // metadata through a reader instead of rows.
            string query = string.Format("exec DOC_EDIT @nLink=-1, @cObjCode='{0}'", EscapeSqlString(objectCode));
            try
            {
                Logger.Debug(String.Format("Получение таблиц объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)));
                DataSet ds;

                switch (objectCode.ToUpper())
                {
                    case "DICTIONARY_FMTQUERY":
                    case "DICTIONARY_SETTINGS_LOGICAL":
                        // Three tables without columns are created. The alias table therefore has
                        // no rows, the rename loop does nothing, and only the first table gets a
                        // new name.
                        ds = new DataSet();
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables.Add(new DataTable(""));
                        break;
                    default:
                        ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, query);
                        break;
                }
                
                if (ds == null || ds.Tables.Count < 1) throw new NullReferenceException("DataSet не инициализирован или не содержит таблиц");

                // Table 0 lists the other result sets, and each of its rows names one table by
                // position. Example: a row with calias ' Spec ' and orders '2' renames the third
                // table to 'spec'.
                ds.Tables[0].TableName = "alias";
                
                // переименовываем таблицы
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    string cAlias = row["calias"].ToString();
                    string nOrder = row["orders"].ToString();

                    short tableIndex;
                    // An orders value that does not parse as a short is logged and skipped. An
                    // index at or past the table count is skipped without logging, so an alias for
                    // a missing result set does not fail the call.
                    if (!short.TryParse(nOrder, out tableIndex))
                    {
                        Logger.Error(string.Format("Не удалость получить номер таблицы {0} из таблицы alias. Int16.TryParse({1}) failed", cAlias, nOrder));
                        continue;
                    }

                    // If two rows give the same alias, the second rename throws because the
                    // DataSet already holds a table of that name. The generic catch then makes the
                    // whole method return null.
                    if (tableIndex < ds.Tables.Count)
                        ds.Tables[tableIndex].TableName = cAlias.ToLower().Trim();
                }

                return ds;
            }
            catch (SqlException se)
            {
                Logger.Error(String.Format("Ошибка получения таблиц объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), se);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения таблиц объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), e);
            }
            return null;
        }
        
        private static DataSet GetSchemaTables(string connectionString, string objectCode)
        {
            // The text matches the one in GetValues, but this method keeps only the column
            // descriptions of each result set.
            string query = string.Format("exec DOC_EDIT @nLink=-1, @cObjCode='{0}'", EscapeSqlString(objectCode));
            try
            {
                Logger.Debug(String.Format("Получение схем таблиц объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)));
                DataSet ds;

                switch (objectCode.ToUpper())
                {
                    case "DICTIONARY_FMTQUERY":
                    case "DICTIONARY_SETTINGS_LOGICAL":
                        // The built-in codes get three empty tables. Nothing renames them here, so
                        // they keep the default names the DataSet assigns.
                        ds = new DataSet();
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables.Add(new DataTable(""));
                        ds.Tables.Add(new DataTable(""));
                        break;
                    default:
                        // Only metadata is read from the reader. The rows of the result sets are
                        // never fetched.
                        using (SqlDataReader sqlDataReader = SqlHelper.ExecuteReader(connectionString, CommandType.Text, query))
                        {
                            // HasRows reflects only the first result set, so the batch must return
                            // at least one row there even though the rows are not used. Otherwise
                            // the method logs the failure and returns null.
                            if (sqlDataReader == null || !sqlDataReader.HasRows)
                                throw new NullReferenceException("DataReader не инициализирован или не содержит строк");

                            ds = new DataSet("SchemaTables");

                            int index = 0;
                            // The loop adds one schema table per result set, named by position, so
                            // three result sets give tables '0', '1' and '2'. Each schema table
                            // has one row per column of its result set, with properties such as
                            // ColumnName and DataType.
                            do
                            {
                                DataTable dtSchemaTable = sqlDataReader.GetSchemaTable();

                                dtSchemaTable.TableName = index++.ToString();

                                ds.Tables.Add(dtSchemaTable);
                            } while (sqlDataReader.NextResult());
                        }

                        break;
                }
               
                return ds;
            }
            catch (SqlException se)
            {
                Logger.Error(String.Format("Ошибка получения таблиц объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), se);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения схем таблиц объекта {0} [{1}] [{2}]", objectCode, query, SafeConnectionString(connectionString)), e);
            }
            return null;
        }

		#endregion
        
        #region Старый запрос схемы. Оставляем его до тех пор пока не будем уверены, что неожиданных проблем с новой со хемой не вылезет.
        /// <summary>
        /// Runs GET_OBJECT_FIELDS directly and serializes the whole DataSet. Unlike
        /// NeoGetObjectFields, it has no local answer for the built-in codes and no check on the
        /// table count.
        /// </summary>
        public static ServerQueryResult GetObjectFields(string connectionString, string objectCode)
        {
            Logger.Debug(string.Format("Получаем схему объекта [{0},{1}]", objectCode, SafeConnectionString(connectionString)));
            string strSql = string.Format("GET_OBJECT_FIELDS @cObj = '{0}'", EscapeSqlString(objectCode));
            Logger.Debug(string.Format("[{0}], [{1}]", SafeConnectionString(connectionString), strSql));

            try
            {
                DataSet dsResult = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strSql);
                // Tables are renamed only when exactly three result sets come back, and any other
                // count keeps the default names. A null DataSet fails on Count, and the generic
                // catch reports that failure.
                if (dsResult.Tables.Count == 3)
                {
                    dsResult.Tables[0].TableName = "view";
                    dsResult.Tables[1].TableName = "edit";
                    dsResult.Tables[2].TableName = "select";
                }

                return new ServerQueryResult(Utils.SerializeAndCompress(dsResult), true);
            }
            catch (SqlException se)
            {
                Logger.Error(string.Format("[{0}] [{1}]", SafeConnectionString(connectionString), strSql), se);
                return new ServerQueryResult(null, false, "", se.Message);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Ошибка получения полей объекта [{0},{1}]",
                                            SafeConnectionString(connectionString), strSql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
        #endregion

        #region Запрос документа с сервера
        public static ServerQueryResult GetDocumentValues(string connectionString, string documentCode, string documentLink)
        {
            // The link is quoted as a string literal, or becomes NULL when it is null. The code
            // sits inside quotes with its apostrophes doubled.
            string strSql = string.Format("DOC_EDIT @nLink={0}, @cObjCode='{1}'", QuoteSqlString(documentLink), EscapeSqlString(documentCode));
            Logger.Debug(string.Format("Получаем данные документа [{0}, {1}]", strSql, SafeConnectionString(connectionString)));

            DataSet dsResult;
            try
            {
                dsResult = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strSql);
                // The alias table is processed only when both of its columns are present;
                // otherwise the DataSet goes out with default table names.
                if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Columns.Contains("calias") && dsResult.Tables[0].Columns.Contains("orders"))
                {
                    dsResult.Tables[0].TableName = "alias";
                    foreach (DataRow drow in dsResult.Tables[0].Rows)
                    {
                        string calias = drow["calias"].ToString();
                        string orders = drow["orders"].ToString();
                        // Here orders must be numeric and must point at an existing table. A bad
                        // value makes Convert.ToInt32 or the indexer throw, and the whole call
                        // fails, whereas GetValues skips such rows.
                        int index = Convert.ToInt32(orders);
                        dsResult.Tables[index].TableName = calias.ToLower().Trim(); ;
                    }
                }
            }
            catch (SqlException se)
            {
                Logger.Error("Ошибка при получении данных документа", se);
                return new ServerQueryResult(null, false, "", se.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при получении данных документа", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }

            // A null DataSet without an exception is reported as a failure with its own message,
            // instead of serializing null.
            if (dsResult == null)
                return new ServerQueryResult(null, false, "", " Получен documentValues == null");
            return new ServerQueryResult(Utils.SerializeAndCompress(dsResult), true);
        }
        #endregion

        #region Запрос схемы БК с сервера
        public static ServerQueryResult GetBKFields(string connectionString)
        {
            Logger.Debug(String.Format("Запрос схемы БК [{0}]", SafeConnectionString(connectionString)));
            try
            {
                // Only SqlException is caught here. Any other exception, including one raised
                // during serialization, propagates to the caller.
                DataSet bkFieldsDataSet = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, "exec get_bk_fields");

                Logger.Debug("Схема БК получена.");

                return new ServerQueryResult(Utils.SerializeAndCompress(bkFieldsDataSet), true); ;
            }
            catch (SqlException se)
            {
                Logger.Error("Ошибка при получении схемы БК", se);
                return new ServerQueryResult(null, false, "", se.Message);
            }
        }        
        #endregion

        #region Запрос списка документов с сервера
        public static ServerQueryResult GetDocumentsList(string connectionString, string gateLink)
        {
            Logger.Debug(String.Format("Получение списка документов [{0}] [{1}]", SafeConnectionString(connectionString), gateLink));

            // The gate link is passed as a quoted literal, or NULL when it is null.
            string strCommandText = "exec DocumentList @nLink = " + QuoteSqlString(gateLink);

            DataSet dataSetDocuments = new DataSet();

            try
            {

                // The empty DataSet created above is replaced by the query result. It survives
                // only if this line throws, and in that case the method returns from a catch
                // block.
                dataSetDocuments = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strCommandText);

            }
            catch (SqlException se)
            {
                Logger.Error("Ошибка при получении списка документов", se);
                return new ServerQueryResult(null, false, "", se.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при получении списка документов", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }

            // выбираем первую таблицу датасета, так как она и есть результат
            DataTable dt = dataSetDocuments.Tables.Count > 0 ? dataSetDocuments.Tables[0] : null;

            // Only the first table is returned. When the batch produced no result set, null is
            // passed to serialization.
            return new ServerQueryResult(Utils.SerializeAndCompress(dt), true);
        }
        #endregion

        #region Сохранение, удаление документа
        /// <summary>
        /// Scans the tables in order and returns the 'link' value from the first row of the first
        /// table that has that column and at least one row. Returns null when no table matches. The
        /// DataSet itself must not be null.
        /// </summary>
        private static string GetLink(DataSet linksDataSet)
        {
            foreach (DataTable dt in linksDataSet.Tables)
            {
                if (dt.Columns.Contains("link") && dt.Rows.Count > 0)
                    return dt.Rows[0]["link"].ToString();
            }
            return null;
        }

        /// <summary>
        /// Uses the same search as GetLink but for the 'htmlcode' column. The two searches may stop
        /// at the same table.
        /// </summary>
        private static string GetSaveHtml(DataSet htmlDataSet)
        {
            foreach (DataTable dt in htmlDataSet.Tables)
            {
                if (dt.Columns.Contains("htmlcode") && dt.Rows.Count > 0)
                    return dt.Rows[0]["htmlcode"].ToString();
            }
            return null;
        }

        /// <summary>
        /// Сохранение документа по его описанию. Результатом является линк созданного документа
        /// </summary>
        public static SaveDocumentResult SaveDocument(string connectionString, string objectCode, string creationScripts, bool passSoftControl)
        {
            Logger.Debug(String.Format("Сохранение документа {0}, [мягкий контроль: {1}, {2}]", objectCode, passSoftControl, SafeConnectionString(connectionString)));
            
            SaveDocumentResult result = new SaveDocumentResult();
            // The incoming script is echoed back in Data whatever the outcome.
            result.Data = creationScripts;

            // One connection carries the script, the control procedure and SAVE_DOC. Anything the
            // script leaves in the session, such as # temporary tables, is therefore still visible
            // to the later calls. The finally block closes the connection on every path, including
            // the early returns.
            SqlConnection sqlConnection = new SqlConnection(connectionString);

            try
            {
                // Documents with this object code skip server control entirely, and the comparison
                // ignores case.
                bool isDocumentModePrimaryImage = objectCode.Equals("DOCUMENT_MODE_PRIMARY_IMAGE", StringComparison.InvariantCultureIgnoreCase);
                
                sqlConnection.Open();
                // creationScripts is run exactly as given. If it throws, the catch blocks fill
                // ErrorText and no Link is set.
                SqlHelper.ExecuteNonQuery(sqlConnection, CommandType.Text, creationScripts);

                //Попадают сюда только документы, прошедшие клиентский контроль. Здесь они проходят серверный контроль
                if (!isDocumentModePrimaryImage)
                {
                    result.ControlDocumentResult = NeoControlDocument(sqlConnection, objectCode);

                    // A null state rejects the document, and so does any state above 2.
                    // NeoControlDocument leaves the state null when the control result is
                    // malformed, when the procedure raised an error, or when chk is not an int.
                    // Example: state 3 is always rejected.
                    if (!result.ControlDocumentResult.State.HasValue || result.ControlDocumentResult.State > 2)
                    {
                        Logger.Debug(String.Format("Документ не прошел контроль State = {0}", result.ControlDocumentResult.State));
                        result.ErrorText = "Не прошел контроль";
                        return result;
                    }

                    // State 2 is rejected unless the caller passed passSoftControl, in which case
                    // the document is saved. Any state of 1 or less passes both checks.
                    if (!passSoftControl && result.ControlDocumentResult.State > 1)
                    {
                        Logger.Debug(String.Format("Документ не прошел контроль State = {0}", result.ControlDocumentResult.State));
                        result.ErrorText = "Не прошел контроль";
                        return result;
                    }
                }

                // Если все прошло успешно - документ записывается в БД и результатом является его линк и html 

                string strSql = String.Format("exec SAVE_DOC @cObjCode={0}", QuoteSqlString(objectCode));
                // SAVE_DOC runs only after control has passed or been skipped. Its result is then
                // searched for the link of the new document and for its html.
                DataSet linkDataSet = SqlHelper.ExecuteDataset(sqlConnection, CommandType.Text, strSql);

                result.Link = GetLink(linkDataSet);
                result.Html = GetSaveHtml(linkDataSet);

                // The finally block closes the connection again. Closing an SqlConnection that is
                // already closed has no effect.
                sqlConnection.Close();

                Logger.Debug(String.Format("Линк сохраненного документа [{0}]", result.Link));
            }
            catch (SqlException se)
            {
                // Line breaks are removed from the server message before it is appended to
                // whatever ErrorText already held. The full detail goes only to the log.
                result.ErrorText += String.Format("Ошибка сохранения документа [{0}]", se.Message.Replace("\r\n", ""));
                Logger.Error(String.Format("Ошибка при сохранении документа {0}", SqlCommon.DetailedSqlExceptionMessage(se)));
            }
            catch (Exception e)
            {
                result.ErrorText += String.Format("Ошибка сохранения документа [{0}]", e.Message.Replace("\r\n", ""));
                Logger.Error("Ошибка при сохранении документа", e);
            }
            finally
            {
                sqlConnection.Close();
            }

            return result;
        }

        /// <summary>
        /// Удаление документа (ов)
        /// </summary>
        public static ServerQueryResult DeleteDocument(string connectionString, string objLink, string link, string deleteMethod)
        {
            Logger.Debug(String.Format("Удаляем документ [{0}, {1}]", link, SafeConnectionString(connectionString)));

            try
            {
                StringBuilder sbCommandScript = new StringBuilder();
                // These are among the session settings SQL Server requires for changing data in
                // tables that have indexed views or indexes on computed columns. They are set at
                // the start of the batch so that deleteMethod runs under them.
                sbCommandScript.AppendLine("SET ANSI_NULLS ON");
                sbCommandScript.AppendLine("SET ARITHABORT ON");
                sbCommandScript.AppendLine("SET CONCAT_NULL_YIELDS_NULL ON");
                sbCommandScript.AppendLine("SET ANSI_WARNINGS ON");
                sbCommandScript.AppendLine("SET NUMERIC_ROUNDABORT OFF");
                // deleteMethod is appended as raw SQL after this table is filled, so it can read
                // the link and the object from #t_doc_links within the same batch.
                sbCommandScript.AppendLine("create table #t_doc_links(link int, object int)");
                // Both values are inserted as string literals into int columns, so the server
                // converts them. A non-numeric value makes the batch fail, and the catch below
                // turns that into a failed result.
                sbCommandScript.AppendFormat("insert into #t_doc_links values({0},{1}){2}", QuoteSqlString(link), QuoteSqlString(objLink), Environment.NewLine);
                sbCommandScript.AppendLine(deleteMethod);

                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sbCommandScript.ToString());

                // Success means only that the batch raised no exception; no result set is read.
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка при удалении документа {0}", link), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        /// <summary>
        /// Полноценное удаление документов с оценкой результатов удаления
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="objLink">Линк объекта к которому принадлежат документы</param>
        /// <param name="links">Линки документов</param>
        /// <param name="deleteMethod">Процедура удаления документов</param>
        /// <returns>Результат удаления</returns>
        public static ServerQueryResult DeleteDocuments(string connectionString, string objLink, string[] links, string deleteMethod)
        {
            // The result starts as a failure. Success is assigned only after the deletion protocol
            // has been read.
            ServerQueryResult result = new ServerQueryResult(null, false);
            try
            {
                // Null links are rejected before logging, because String.Join would throw on them.
                // objLink and deleteMethod must also be non-empty before any SQL is built.
                if (links == null)
                    return new ServerQueryResult(null, false, "", "Передан не инициализированный список удаляемых документов links");
                Logger.Debug(String.Format("Удаляем документы {0} из документа {1}, методом {2}, параметры: {3}", 
                    String.Join(",", links), objLink, deleteMethod, SafeConnectionString(connectionString)));
                if (Misc.IsStringEmpty(objLink))
                    return new ServerQueryResult(null, false, "", "Не указан объект из которого удаляются документы");
                if (Misc.IsStringEmpty(deleteMethod))
                    return new ServerQueryResult(null, false, "", "Не задан метод удаления документов");

                // UserMessage names the current stage, so an exception caught below appends its
                // detail to the stage text, giving '<stage>. <detail>'.
                result.UserMessage = String.Format("Ошибка подготовки запроса удаления документов {0} из документа {1}, методом {2}",
                    String.Join(",", links), objLink, deleteMethod);

                // подготовка тела скрипта: инициализация параметров
                StringBuilder sbCommandScript = new StringBuilder();
                sbCommandScript.AppendLine("SET ANSI_NULLS ON");
                sbCommandScript.AppendLine("SET ARITHABORT ON");
                sbCommandScript.AppendLine("SET CONCAT_NULL_YIELDS_NULL ON");
                sbCommandScript.AppendLine("SET ANSI_WARNINGS ON");
                sbCommandScript.AppendLine("SET NUMERIC_ROUNDABORT OFF");
                // подготовка тела скрипта: инициализация временной таблицы удаляемых документов
                sbCommandScript.AppendLine("create table #t_doc_links(link int, object int)");
                // Each link gets one insert, paired with the same object link. An empty array
                // leaves the table empty, and deleteMethod still runs.
                foreach (string link in links)
                    sbCommandScript.AppendFormat("insert into #t_doc_links values({0},{1}){2}", QuoteSqlString(link), QuoteSqlString(objLink), Environment.NewLine);
                // подготовка тела скрипта: код удаления
                sbCommandScript.AppendLine(deleteMethod);

                // From here on, any failure is reported as a query error instead of a preparation
                // error.
                result.UserMessage = "Ошибка запроса удаления документов из базы";
                // выполнение удаления
                DataSet deleteResult = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sbCommandScript.ToString());

                string errMessage;
                // The protocol must have a del column in table 0 and an htmlcode column in table
                // 1. Table 1 is checked first and && stops at the first failed check, so
                // errMessage describes that check.
                if (CheckExistance(deleteResult, 1, "htmlcode", out errMessage) && CheckExistance(deleteResult, 0, "del", out errMessage))
                {
                    // проходим по инфрмации протокола. Осуществляем анализ удаления каждого документа
                    DataRow[] deletedRows = deleteResult.Tables[0].Select("del = 1");

                    result.Data = deleteResult.Tables[1].Rows[0]["htmlcode"].ToString();
                    // Success requires every protocol row to have del = 1. Example: three rows
                    // with two deleted give Success false, but LogMessage is set and the html is
                    // returned. An empty table 0 gives 0 == 0, so Success is true. Table 1 must
                    // have a row, or the indexer above throws into the generic catch.
                    result.Success = deletedRows.Length == deleteResult.Tables[0].Rows.Count;
                    if (deletedRows.Length > 0)
                        result.LogMessage = "Есть удаленные документы";

                    errMessage = "";
                }
                else result.UserMessage = "Ошибка чтения протокола удаления";

                // Whatever either branch set, UserMessage ends up as errMessage: empty after a
                // readable protocol, otherwise the CheckExistance text.
                result.UserMessage = errMessage;
            }
            catch (SqlException se)
            {
                string errMessage = SqlCommon.DetailedSqlExceptionMessage(se);
                Logger.Error(String.Format("Ошибка при удалении документов {0}", errMessage));
                // Success stays false on this path, because it is assigned only after the query
                // has returned.
                result.UserMessage += String.Format(". {0}", errMessage);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при удалении документов", e);
                result.UserMessage += String.Format(". {0}", e.Message);
                result.Success = false;
            }

            return result;
        }

        /// <summary>
        /// Тестирует наличие свойств DataSet-а
        /// </summary>
        /// <param name="dataSet">Тестируемый набор данных</param>
        /// <param name="tableIndex">Индекс теституемой таблицы</param>
        /// <param name="columnName">Тестируемая колонка</param>
        /// <param name="errMessage">Возвращаемое сообщение об ошибке</param>
        /// <returns>Возвращает true - если все необходимые поля на месте</returns>
        private static bool CheckExistance(DataSet dataSet, int tableIndex, string columnName, out string errMessage)
        {
            // On failure the message starts with a generic prefix and adds the missing part.
            // Example: tableIndex 1 on a single-table DataSet gives the prefix followed by the
            // missing-table text with index 1. On success errMessage is empty.
            if (dataSet == null)
            {
                errMessage = "Передан не инициализированный DataSet.";
                return false;
            }
            errMessage = "Ошибка значения DataSet.";
            if (dataSet.Tables.Count <= tableIndex)
            {
                errMessage += String.Format("Отсутствует таблица с индексом {0}", tableIndex);
                return false;
            }
            if (!dataSet.Tables[tableIndex].Columns.Contains(columnName))
            {
                errMessage += String.Format("Отсутствует колонка {0}", columnName);
                return false;
            }
            errMessage = "";
            return true;
        }

        #endregion
        
        #region Ноавя серверная проверка - хранимка DOC_CONTROL
        private static ControlDocumentResult NeoControlDocument(SqlConnection sqlConnection, string objectCode)
        {
            ControlDocumentResult result = new ControlDocumentResult();
            try
            {
                // Runs on the caller's open connection, so the procedure sees whatever
                // SaveDocument's script left in the session.
                DataSet dsControlResult = SqlHelper.ExecuteDataset(sqlConnection, CommandType.Text, String.Format("exec DOC_CONTROL @cObjCode='{0}'", EscapeSqlString(objectCode)));

                // The control result needs two result sets: table 0 with at least one row and an
                // htmlCode column, and table 1 with a chk column. Column lookup by name ignores
                // case, so htmlCode and htmlcode find the same column.
                if (dsControlResult != null && dsControlResult.Tables.Count >= 2 && dsControlResult.Tables[0].Rows.Count >= 1
                    && dsControlResult.Tables[0].Columns.Contains("htmlCode") && dsControlResult.Tables[1].Columns.Contains("chk"))
                {
                    // 'as int?' yields a value only when chk is boxed as an int. DBNull, or a
                    // column of another numeric type, gives null, and so does an empty table 1. In
                    // each case SaveDocument rejects the document.
                    if (dsControlResult.Tables[1].Rows.Count > 0)
                        result.State = dsControlResult.Tables[1].Rows[0]["chk"] as int?;
                    result.Html = dsControlResult.Tables[0].Rows[0]["htmlcode"].ToString();
                }
                else
                {
                    Logger.Error("Датасет возвращенный хранимкой контроля имеет неверную структуру");
                    result.ErrorMessage = "Датасет возвращенный хранимкой контроля имеет неверную структуру";
                }
            }
            catch (SqlException se)
            {
                // Only SqlException is handled here; each server error is listed with its
                // procedure and line, and State stays null. Other exceptions propagate to
                // SaveDocument's catch.
                StringBuilder sErrorMessages = new StringBuilder("");
                foreach (SqlError serr in se.Errors)
                    sErrorMessages.AppendFormat("[Message: {0}, Procedure: {1}, LineNumber: {2}]", serr.Message, serr.Procedure, serr.LineNumber);
                Logger.Error(String.Format("Ошибка при выполнении процедуры контроля: {0}", sErrorMessages), se);
                result.ErrorMessage = sErrorMessages.ToString();
            }
            return result;
        }

        #endregion

        #region Первичный документ

        /// <summary>
        /// Получение списка ссылок первичных документов
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="servicePath"></param>
        /// <param name="link"></param>
        /// <returns></returns>
        public static ServerQueryResult GetPrimaryDocumentsList(string connectionString, string servicePath, string link)
        {
            // An empty link is rejected before any SQL is built.
            if (Misc.IsStringEmpty(link))
            {
                Logger.Error("Получение списка первичных документов не возможно, линк документа пуст.");
                return new ServerQueryResult(null, false, "", "Получение списка первичных документов не возможно, линк документа пуст.");
            }
            Logger.Debug(String.Format("Получение списка первичных документов [{0}, {1}] ", link, SafeConnectionString(connectionString)));
            try
            {
                string[] splittedServicePath = servicePath.Split('?');
                string serverName = splittedServicePath[0];
                // Берeм путь к WebSite используя pathSegments
                string[] pathSegments = serverName.Split('/');

                pathSegments[pathSegments.Length - 1] = "uploads";

                // Достаем список ссылок на первичные документы из БД и формируем полный путь из имени файла
                string tableName = "#iia_temp_link_table";
                // The single link goes into #iia_temp_link_table, which SET_GET_PRIMARY_IMAGE
                // receives by name in @cTable. List mode returns the rows, and only the first
                // table is sent back.
                string createTempTableSQL = PrepareTempTableSql(tableName, "link int", new string[] { link });
                createTempTableSQL += String.Format(" exec SET_GET_PRIMARY_IMAGE @cMode = 'list', @cTable = '{0}'", tableName);

                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, createTempTableSQL);

                return new ServerQueryResult(Utils.SerializeAndCompress(ds.Tables[0]), true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка получения url первичных документов", e);
                // Any failure, including a DataSet without tables, returns no messages beyond the
                // log entry.
                return new ServerQueryResult(null, false);
            }
        }

        public static ServerQueryResult GetPrimaryDocument(string connectionString, string filename, bool useCompression)
        {
            try
            {
                Logger.Debug(String.Format("Получаем первичный документ {0} строка подключения: {1}", filename, SafeConnectionString(connectionString)));

                // The folder comes from the PrimaryPath appSetting, with
                // FileService.DefaultSaveDirectory as the fallback. AddPrimaryDocument uses the
                // same rule, so a file it saved is found here under the same name.
                string path = GetPrimarySavePath();
                if (Misc.IsStringEmpty(path)) path = FileService.DefaultSaveDirectory;

                byte[] bytes = FileService.LoadFromPathFile(path, filename);
                if (bytes == null) 
                    return new ServerQueryResult(null, false, "Ошибка открытия файла.", String.Format("Ошибка открытия файла {0}", filename));

                // Compression is applied only on request, after the file has been read whole into
                // memory.
                if (useCompression)
                    bytes = Zipper.Compress(bytes);

                return new ServerQueryResult(bytes, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Не удалось загрузить файл {0}", filename), e);
                return new ServerQueryResult(null, false, "Ошибка открытия файла.", String.Format("Не удалось загрузить файл {0}", filename));
            }
        }

        /// <summary>
        /// Получить путь сохранения первичного документа из appSettings.
        /// Вытаскивание "PrimaryPath" из appSettings. Если пути нет, то возвращается пустая строка.
        /// </summary>
        /// <returns></returns>
        private static string GetPrimarySavePath()
        {
            // HttpContext.Current is null outside a web request. The resulting exception is
            // caught, and the empty string returned makes callers fall back to the default folder.
            try
            {
                // Получение всех настроек appSettings
                object obj = HttpContext.Current.GetSection("appSettings");

                // Видимо, в случае отсутствия или неверной версии неймспейса при преобразовании всегда будет получаться null
                System.Collections.Specialized.NameValueCollection namevalue = obj as System.Collections.Specialized.NameValueCollection;
                // GetValues returns every value stored under the key, or null when the key is
                // absent. Only the first value is used.
                if (namevalue == null) return "";

                // Получение всех настроек, относящихся к "PrimaryPath"
                string[] temp = namevalue.GetValues("PrimaryPath");

                // Берем первый путь из них, так как функция должна возвращать один путь
                if (temp != null && temp.Length > 0)
                    return temp[0];

                return "";
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка получения пути сохранения первичного документа", e);
                return "";
            }           
        }

        public static ServerQueryResult AddPrimaryDocument(string connectionString, byte[] bytes, string fileName, bool usedCompression)
        {
            try
            {
                Logger.Debug(String.Format("Добавляем первичный документ [filename: {0}, connectionString: {1}]", fileName, SafeConnectionString(connectionString)));

                // Сохранение файла
                string path = GetPrimarySavePath();
                // Compressed uploads are unpacked before saving, so the file is stored in its
                // original form.
                if (usedCompression)
                    bytes = Zipper.Decompress(bytes);
                // Вытаскивание "PrimaryPath" из appSettings. Если пути нет, то используется путь прописанный в DefaultSaveDirectory
                string filePath;
                // The folder choice matches GetPrimaryDocument, which later reads the file back
                // from there.
                if (Misc.IsStringEmpty(path))
                    filePath = FileService.SaveAtPathFile(bytes, FileService.DefaultSaveDirectory, fileName);
                else
                    filePath = FileService.SaveAtPathFile(bytes, path, fileName); ;

                // Преобразование полного пути в относительный
                if (filePath.StartsWith("/uploads/") || filePath.StartsWith("uploads/"))
                {
                    // The path is made relative to the uploads folder. Example:
                    // '/uploads/docs/a.pdf' loses the leading slash, then the eight characters of
                    // 'uploads/', giving 'docs\a.pdf' after the slashes are replaced. Paths
                    // without that prefix are returned unchanged.
                    filePath = filePath.TrimStart('/');
                    // Удаление подстроки "uploads/"
                    filePath = filePath.Remove(0, 8);
                    filePath = filePath.Replace('/', '\\');
                }

                return new ServerQueryResult(filePath, true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка добавления первичного документа", e);
                return new ServerQueryResult(null, false, "Ошибка загрузки файла первичного документа на сервис", e.Message);
            }
        }

        /// <summary>
        /// Удаление первичных документов.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="servicePath"></param>
        /// <param name="docLink"></param>
        /// <param name="linkAll"></param>
        /// <returns></returns>
        public static ServerQueryResult RemovePrimaryDocuments(string connectionString, string servicePath, string docLink, string linkAll)
        {
            Logger.Debug(String.Format("Удаление первичных документов [{0}, {1}, {2}]", docLink, linkAll, SafeConnectionString(connectionString)));
            try
            {
                // linkAll is a comma-separated list, so '12,15' becomes two rows in the temp
                // table. A null linkAll throws here and ends in the failure result below.
                string[] docList = linkAll.Split(new Char[] { ',' });

                string tableName = "#iia_temp_link_table";
                string createTempTableSQL = PrepareTempTableSql(tableName, "link int", docList);
                // Delete mode of the same procedure used by GetPrimaryDocumentsList, reading the
                // links from the table named in @cTable.
                createTempTableSQL += String.Format(" exec SET_GET_PRIMARY_IMAGE @cMode = 'del', @cTable = '{0}'", tableName);

                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, createTempTableSQL);

                return new ServerQueryResult(null,
                    true,
                    "",
                    "Документ удален");
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка удаления первичного документа", e);
            }

            // Reached only after a logged exception. Both messages carry the same fixed text.
            return new ServerQueryResult(null,
                false,
                "Ошибка удаления первичного документа",
                "Ошибка удаления первичного документа");
        }

        #endregion

        #region Под установку аналитических признаков
        /// <summary>
        /// Подготовка временной таблицы
        /// </summary>
        /// <param name="tableName">Имя таблицы</param>
        /// <param name="fields">Имена полей</param>
        /// <param name="values">Столбцы значений, значений - должно быть столько же</param>
        /// <returns></returns>
        private static string PrepareTempTableSql(string tableName, string[] fields, string[][] values)
        {
            // создание скрипта создания этой таблицы
            string fieldNames = "";
            // The table is dropped first if the session already has it, so the script can run
            // again on the same connection. Example: ('#T', {'checked int','NOTE int'},
            // {{'5','1'}}) gives a DROP check, 'CREATE TABLE #T (checked int,NOTE int)' and
            // 'INSERT INTO #T (checked,NOTE) VALUES ('5','1')'.
            string creation = String.Format("IF object_id('tempdb..{0}') is not null DROP TABLE {0}", tableName);
            creation += String.Format(" CREATE TABLE {0} (", tableName);
            foreach (string field in fields)
            {
                // The column name is the first word of each definition, and the type is ignored
                // for the insert list.
                string[] st = field.Trim().Split(' ');
                fieldNames += String.Format("{0},", st[0]);
            } 

            // The full definitions, types included, go into CREATE TABLE.
            creation += String.Format("{0})", String.Join(",", fields));

            // Removes the trailing comma left by the loop above.
            fieldNames = fieldNames.Trim(new Char[] { ',' });
            // Each row becomes one INSERT, and every value is quoted, with null turning into NULL.
            // A row must have as many values as there are fields, or the server rejects the
            // insert. An empty values array creates an empty table, and a null one throws.
            foreach (string[] row in values)
                creation += String.Format(" INSERT INTO {0} ({1}) VALUES ({2})", tableName, fieldNames, String.Join(",", Array.ConvertAll<string, string>(row, QuoteSqlString)));

            return creation;
        }

        private static string PrepareTempTableSql(string tableName, string field, string[] fieldValues)
        {
            // Wraps each value into a one-element row for the general overload. A null fieldValues
            // throws at Length.
            string[] fields = new string[]{field};
            string[][] values = new string[fieldValues.Length][];
            for (int i = 0; i < fieldValues.Length; i++)
                values[i] = new string[]{fieldValues[i]};

            return PrepareTempTableSql(tableName, fields, values);
        }

        /// <summary>
        /// Получение аналитических признаков
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="docCode">Код объекта к которому принадлежат документы</param>
        /// <param name="links">Линки документов которые проверяются</param>
        /// <returns>Результирующий объект c DataSet-ом: 0-й - товарные позиции, 1-й - аналитические признаки, 2-й - значения этих признаков</returns>
        public static ServerQueryResult GetDocsSigns(string connectionString, string docCode, string[] links)
        {
            string strSql = "";
            try
            {
                Logger.Debug(String.Format("Получаем значения аналитических признаков [{0}, {1}]", docCode, SafeConnectionString(connectionString)));

                // Создаем временную таблицу линков
                string tempLinksTableName = "#TEMP_SELECT_ANALITIC";
                // One row per link goes into the temp table that the selection procedures receive
                // by name.
                string tempLinksTableSQL = PrepareTempTableSql(tempLinksTableName, "LINK int", links);

                // Запрашиваем значения аналитических признаков
                strSql = string.Format("{0} IF dbo.obj_class_code('{2}') <> 'DOCUMENT_GZ_CLASS' exec DOC_ANALITIC_SELECT {1}, '{2}' ELSE exec DOC_ANALITIC_SELECT_CREDIT {1}, '{2}'", 
                    tempLinksTableSQL, tempLinksTableName, EscapeSqlString(docCode));
                // Удаляем временную таблицу 
                strSql += String.Format(" DROP TABLE {0}", tempLinksTableName);

                // A single round trip creates and fills the table, then picks
                // DOC_ANALITIC_SELECT_CREDIT for objects of class DOCUMENT_GZ_CLASS or
                // DOC_ANALITIC_SELECT otherwise, passing the table name and code, and finally
                // drops the table.
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strSql);

                return new ServerQueryResult(Utils.SerializeAndCompress(ds), true);
            }
            catch (SqlException se)
            {
                // Severity 16 with state 1 marks a message raised for the user, so the server text
                // is passed as the third argument as well as the fourth. Other SQL errors leave
                // the third argument empty.
                Logger.Error(String.Format("SqlException получения аналитических признаков [{0}]", strSql), se);
                
                // сообщения об ошибках должно идти в специальном формате
                if (se.State == 1 && se.Class == 16)
                    return new ServerQueryResult(null, false, se.Message, se.Message);

                return new ServerQueryResult(null, false, "", se.Message);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения аналитических признаков [{0}]", strSql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
        
        /// <summary>
        /// Сохранение аналитических признаков
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="links">Линки товарных позиций, изменений в которых нет</param>
        /// <param name="checks">Список признаков, изменения в которых сделаны - признак - значения</param>
        /// <returns>Результат операции</returns>
        public static ServerQueryResult SetDocsSigns(string connectionString, string docCode, string[] links, string[][] checks)
        {
            try
            {
                Logger.Debug(String.Format("Сохраняем значения аналитических признаков [{0}, {1}]", docCode, SafeConnectionString(connectionString)));
                
                // Создание временных таблиц
                string tempLinksTableName = "#TEMP_SELECT_LINKS";
                // The links table lists items whose signs are unchanged, as the parameter note
                // states, and the checks table below lists the changes.
                string tempLinksTableSQL = PrepareTempTableSql(tempLinksTableName, "LINK int", links);

                string[] tempFields = {"checked int", "NOTE int"};
                string tempCheckTableName = "#TEMP_SELECT_CHECKS";
                // Each row of checks must hold exactly two values, in the order checked, NOTE.
                string tempCheckTableSQL = PrepareTempTableSql(tempCheckTableName, tempFields, checks);

                string strSql = String.Format("{0} {1} IF dbo.obj_class_code('{3}') <> 'DOCUMENT_GZ_CLASS' "
                    + " exec DOC_ANALITIC_SAVE  {2}, '{3}', {4} ELSE exec DOC_ANALITIC_SAVE_CREDIT  {2}, '{3}', {4}", tempLinksTableSQL,
                    tempCheckTableSQL, tempLinksTableName, EscapeSqlString(docCode), tempCheckTableName);
                
                // Нам не нужно результирующего набора, есть ошибка - кидается исключение
                strSql += String.Format(" DROP TABLE {0} DROP TABLE {1}", tempLinksTableName, tempCheckTableName);

                // The returned DataSet is discarded, and only an exception signals failure.
                SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strSql);

                return new ServerQueryResult(null, true, "", "");
            }
            catch (SqlException se)
            {
                // сообщения об ошибках должно идти в специальном формате
                if (se.State == 1 && se.Class == 16 && se.Message.StartsWith("#MSG#"))
                {
                    // Messages of the form '#MSG#text#' split into '', 'MSG', 'text' and so on, so
                    // messages[2] is the user text. This branch returns without logging.
                    string[] messages = se.Message.Split(new char[] {'#'});
                    return new ServerQueryResult(null, false, messages[2], se.Message);
                }
                
                Logger.Error("Ошибка сохранения аналитических признаков", se);
                return new ServerQueryResult(null, false, "", se.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка сохранения аналитических признаков", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        /// <summary>
        /// Автоматическая простановка и сброс аналитических признаков
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="docLinks">Линки документов на которых ставятся аналитические признаки</param>
        /// <param name="modeUndo">Признак, который указывает на то, что необходимо провести очистку всех ранее установленных со стороны сервера признаков</param>
        /// <returns>Если ok - то без данных</returns>
        public static ServerQueryResult AutoSetDocsSigns(string connectionString, string[] docLinks, bool modeUndo)
        {
			string strSql = "";
            try
            {
                // A null docLinks makes String.Join throw inside the try. The failure is logged
                // with strSql still empty.
                Logger.Debug(String.Format("Проставляем автоматически значения аналитических признаков {0}, {1}", String.Join(",", docLinks), SafeConnectionString(connectionString)));
                
                // Создаем временную таблицу : имя таблицы должно быть зашито в набор хранимых процедур: P_SETAUTO, P_SET_ANALITIC, P_PREPARE_ANALITIC, P_UNDO_ANALITIC
                strSql = PrepareTempTableSql("#TABLE_FOR_AUTOMAT", "LINK int", docLinks);

                // modeUndo selects P_UNDO_ANALITIC; otherwise P_SETAUTO runs with the mode name
                // AUTOMAT_ANALITIC. Neither call takes the table name as a parameter.
                strSql += (modeUndo) ? " exec P_UNDO_ANALITIC " : " exec P_SETAUTO 'AUTOMAT_ANALITIC' ";

                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, strSql);
                
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка автоматической простановки аналитических признаков [{0}]", strSql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        /// <summary>
        /// Вызов полезной хранимки для получения информации о докуметнах
        /// 1 - сброс аналитических признаков
        /// 2 - получение агрегированной информации о количестве и времени создания объектов аналитических признаков
        /// 3 - получить причины браковки
        /// </summary>
        /// <param name="connectionString"> Строка подключения</param>
        /// <param name="links">Линки документов для работы</param>
        /// <param name="mode">Операция производимая хранимкой</param>
        /// <returns>Результат операции</returns>
        private static DataSet WebTempCollection(string connectionString, string[] links, int mode)
        {
            string strSql = "";
            try
            {
                string tableName = "#iia_temp_link_table";
                // mode is inserted as a plain number, and the temp table name is passed in
                // @cTable.
                strSql = PrepareTempTableSql(tableName, "LINK int", links);
                strSql += String.Format(" exec web_temp_collection @nMode = {0}, @cTable = '{1}'", mode, tableName);
                
                // Any exception is logged and turns into null, which callers treat as failure.
                return SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strSql);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка сброса аналитических признаков [{0}]", strSql), e);
            }

            return null;
        }

        /// <summary>
        /// Сброс аналитических признаков
        /// </summary>
        /// <param name="connectionString"> Строка подключения</param>
        /// <param name="docLinks">Линки документов для работы</param>
        /// <returns>Результат операции</returns>
        public static ServerQueryResult ResetDocsSigns(string connectionString, string[] docLinks)
        {
            // String.Join runs outside any try, so a null docLinks throws ArgumentNullException to
            // the caller before any query runs.
            Logger.Debug(String.Format("Сбрасываем значения аналитических признаков {0}, {1}", String.Join(",", docLinks), SafeConnectionString(connectionString)));
            
            // Mode 1 is used here. Only the presence of a DataSet is checked, and its content is
            // ignored.
            if (WebTempCollection(connectionString, docLinks, 1) == null) 
                return new ServerQueryResult(null, false, "", "");
            
            return new ServerQueryResult(null, true, "", "");
        }

        /// <summary>
        /// Получение причин браковки
        /// </summary>
        /// <param name="connectionString"> Строка подключения</param>
        /// <param name="docLinks">Линки документов для работы</param>
        /// <returns>Результат операции - список причин браковки</returns>
        public static ServerQueryResult GetBreakReasons(string connectionString, string[] docLinks)
        {
            Logger.Debug(String.Format("Получаем причины браковки {0}, {1}", String.Join(",", docLinks), SafeConnectionString(connectionString)));
            
            // Mode 3 is used here, and the whole DataSet is serialized.
            DataSet ds = WebTempCollection(connectionString, docLinks, 3);
            if (ds == null) return new ServerQueryResult(null, false, "", "");

            return new ServerQueryResult(Utils.SerializeAndCompress(ds), true, "", "");
        }
        #endregion

        #region  Параметры сообщения на сохранение заявки
        public static ServerQueryResult SetAddAttr(string connectionString, string corrLink)
        {
            try
            {
                // Builds one row with five columns. BOSS and BUH_FIO come from s_corr_app for the
                // given correspondent link, left-trimmed and cut to 254 characters, while ISP_FIO,
                // ISP_DOL and ISP_PHONE come from dbo.get_val settings. corrLink is quoted as a
                // literal in both subqueries.
                string strSql = "select (select left(ltrim(value), 254) from s_corr_app where object=dbo.obj_id('COLUMN_DICT_CORR_FIO_BOSS') and link_up= " 
                    + QuoteSqlString(corrLink) + ") BOSS, (select left(ltrim(value), 254) from s_corr_app where object=dbo.obj_id('COLUMN_DICT_CORR_FIO_BUH') and link_up= " 
                    + QuoteSqlString(corrLink) + ") BUH_FIO, dbo.get_val('NASTR_REPORT_USER_MAKER','CHAR_VALUE',0) ISP_FIO," 
                    + "dbo.get_val('NASTR_REPORT_USER_DOL','CHAR_VALUE',0) ISP_DOL," 
                    + "dbo.get_val('NASTR_REPORT_USER_PHONE','CHAR_VALUE',0) ISP_PHONE";
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strSql);

                // An empty result is still reported as success, but with null data.
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    return new ServerQueryResult(null, true);

                return new ServerQueryResult(Utils.SerializeAndCompress(ds.Tables[0]), true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка получения данных", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        public static ServerQueryResult IsUseSigning(string connectionString)
        {
            try
            {
                DataSet result = SqlHelper.ExecuteDataset(connectionString,
                                                          CommandType.Text, "select dbo.get_val('NASTR_USE_EDS','CASE_VALUE',NULL)");
                // Reads the first cell as text and trims it; the setting is on only if the text
                // starts with '1'. Example: ' 1' gives true, while '0' or DBNull gives false. A
                // result without a row throws, and the method returns a failure without logging.
                string s = result.Tables[0].Rows[0][0].ToString();
                return new ServerQueryResult(s.Trim().StartsWith("1"), true);
            }
            catch (Exception e)
            {
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
        #endregion

        #region Экранирование значений и строки подключения
        /// <summary>
        /// Экранирование значения для вставки внутрь строкового литерала SQL
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            // Doubles each apostrophe so the value can sit inside a quoted literal: O'Neil becomes
            // O''Neil. The caller supplies the quotes, and null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Значение в виде строкового литерала SQL
        /// </summary>
        private static string QuoteSqlString(string value)
        {
            // Returns a complete literal: a'b becomes 'a''b', and null becomes the keyword NULL.
            // Array.ConvertAll also uses it as the converter for temp-table values.
            return value == null ? "NULL" : String.Format("'{0}'", EscapeSqlString(value));
        }

        /// <summary>
        /// Строка подключения без пароля для записи в лог
        /// </summary>
        private static string SafeConnectionString(string connectionString)
        {
            try
            {
                // Parses the string so that only the Password key is masked. An empty password is
                // left as it is.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                if (!String.IsNullOrEmpty(builder.Password))
                    builder.Password = "*****";
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                // A string that cannot be parsed is logged as empty, so building a log line never
                // fails because of it.
                return "";
            }
        }
        #endregion
    }
}
