/*
 * Builds reference-dictionary files for a web client in a per-user temp folder and reports their
 * checksums. GetDictionaryList asks the database which dictionaries exist and fetches each one in
 * a view (access 1) and an edit (access 2) variant. It writes each variant as XML plus a zip copy,
 * stores the view CRC in the list, and returns the list serialized and compressed.
 * PrepareDictionary rebuilds the files for a single dictionary, with its query chosen by
 * BuildGetDictionaryCommand. DictionaryGetter does the raw reads for both paths and turns every
 * failure into null, so callers only have to test for null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;

using ICSharpCode.SharpZipLib.Zip;

using LanvoNo.SmartBudget.WelraLor;

using log4net;

using Microsoft.ApplicationBlocks.Data;

namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Only static members; the private constructor keeps anyone from making an instance.
    /// </summary>
    public sealed class DictionaryService
    {
        private DictionaryService() { }

        /// <summary>
        /// Runs the stored procedure in 'getlist' mode and returns its first table, or null if
        /// there is no table or the query throws; errors are logged and never rethrown.
        /// </summary>
        private static DataTable GetDictionaries(string connectionString)
        {
            DataTable result = null;
            string commandString = "SMART_DICTIONARY_UPDATE @cMode = 'getlist'";
            try
            {
                DataSet dictionaryList = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,commandString);
                result = ((dictionaryList == null) || (dictionaryList.Tables.Count == 0)) ? null : dictionaryList.Tables[0];
            }
            catch(SqlException sqlEx)
            {
                Logger.Error(string.Format("Ошибка при получении списка справочников для обновления [{0}].", commandString), sqlEx);
            }
            catch(Exception ex)
            {
                Logger.Error(string.Format("Ошибка при получении списка справочников для обновления [{0}].", commandString), ex);
            }
            return result;
        }

        /// <summary>
        /// Returns a failed result with null data when the temp folder can't be made or the list
        /// can't be read. Otherwise it returns success with the compressed list table, even if some
        /// dictionaries failed and were skipped.
        /// </summary>
        public static ServerQueryResult/*<DataTable>*/ GetDictionaryList(string connectionString)
        {
            // Folder is <MapPath("temp")>\dicts\<user name from the connection string>, so each
            // database user gets separate files and two users never overwrite each other's
            // dictionaries.
            string dictsDirectoryPath = HttpContext.Current.Server.MapPath("temp") +
                                            "\\" +
                                            "dicts\\" +
                                            Utils.GetUserName(connectionString);
                try
                {
                    if (!Directory.Exists(dictsDirectoryPath))
                    {
                        Directory.CreateDirectory(dictsDirectoryPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Ошибка при создании временной папки для хранения справочников, возвращаем null в качестве результатов.", ex);
                    return new ServerQueryResult(null, false);
                }

            StringBuilder strBld = new StringBuilder(10000);

                Logger.Debug("Получение списка справочников для обновления");
                DataTable dictionaries = GetDictionaries(connectionString);
                if (dictionaries == null)
                {
                    Logger.Debug("Полученный список справочников для обновления пуст, возвращаем null. ");
                    return new ServerQueryResult (null, false) ;
                }
                Logger.Debug(string.Format("Получили список из {0} справочников для обновления, добавим колонку CRC.", dictionaries.Rows.Count));
                // Added to the fetched table, not the database, so the CRC travels back to the
                // client in the returned list; rows whose view fetch fails keep an empty CRC.
                dictionaries.Columns.Add("CRC");

                foreach (DataRow dict in dictionaries.Rows)
                {
                    // A DBNull code or name becomes null through the as cast; the code is then
                    // sent as an empty string in the parameter below.
                    string dictCode = dict["CODE"] as string;
                    string dictName = dict["NAME"] as string;
                    // 1n

                    try
                    {
                        #region Acces == 1 (только чтение)
                        string strCmd1n = "SMART_DICTIONARY_UPDATE @cMode = 'getdict', @cObj = @cObj, @nAccess = 1";
                        DataSet dict1n = DictionaryGetter(connectionString, strCmd1n,
                                                          new SqlParameter("@cObj", (object)dictCode ?? string.Empty));

                        // A failed view fetch skips the edit fetch too, so this dictionary gets
                        // neither file pair and no CRC.
                        if ((dict1n == null) || (dict1n.Tables.Count == 0))
                        {
                            Logger.Debug(string.Format("Справочник {0} @nAccess = 1 получить не удалось получаем следующий",
                                                       dictCode));
                            continue;
                        }

                        // The file names come from the dictionary code: code X gives X_view.xml
                        // and X_view.zip in the user folder, and the same for the _edit pair
                        // below.
                        ObjectSerializer.Serialize(dictsDirectoryPath + "\\" +  dictCode + "_view.xml", dict1n);
                        KSZipHandler.Zip(dictsDirectoryPath + "\\" + dictCode + "_view.xml", dictsDirectoryPath + "\\" + dictCode + "_view.zip");
                        // The checksum is taken over the uncompressed XML, not the zip, so it
                        // tracks the dictionary content written just above.
                        long crc1n = KSZipHandler.GetUnZippedCRC32(dictsDirectoryPath + "\\" + dictCode + "_view.xml");
                        dict["CRC"] = crc1n;
                        strBld.AppendFormat("{0}${1}${2}#", dictCode, dictName, crc1n);
                        #endregion
                        #region Acces == 2 (редактирование)
                        string strCmd2n = "SMART_DICTIONARY_UPDATE @cMode = 'getdict', @cObj = @cObj, @nAccess = 2";
                        DataSet dict2n = DictionaryGetter(connectionString, strCmd2n,
                                                          new SqlParameter("@cObj", (object)dictCode ?? string.Empty));

                        // When only the edit fetch fails, the view files and CRC written above
                        // stay in place and only the edit pair is missing.
                        if ((dict2n == null) || (dict2n.Tables.Count == 0))
                        {
                            Logger.Debug(string.Format("Справочник {0} @nAccess = 2 получить не удалось получаем следующий",
                                                       dictCode));
                            continue;
                        }


                        ObjectSerializer.Serialize(dictsDirectoryPath + "\\" + dictCode + "_edit.xml", dict2n);
                        KSZipHandler.Zip(dictsDirectoryPath + "\\" + dictCode + "_edit.xml", dictsDirectoryPath + "\\" + dictCode + "_edit.zip");
                        #endregion
                    }
                    catch (SqlException sqlEx)
                    {
                        Logger.Error("Ошибка при обработке справочника", sqlEx);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Ошибка при обработке справочника", ex);
                    }

                }

            // Any exception while serializing, compressing or decompressing the list lands in the
            // catch below and turns the whole call into a failure.
            try
            {
                Logger.Debug("Упаковываем список справочников");
                dictionaries.WriteXml(dictsDirectoryPath + "\\test.xml");
                MemoryStream sourceObj = ObjectSerializer.Serialize(dictionaries);
                byte[] compressed = LanvoNo.SmartBudget.WelraLor.KSZipHandler.Compress(sourceObj.ToArray());
                byte[] decompressed = LanvoNo.SmartBudget.WelraLor.KSZipHandler.Decompress(compressed);
                ObjectSerializer.Deserialize(decompressed, typeof(DataTable));
                return new ServerQueryResult(Utils.SerializeAndCompress(dictionaries), true);
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка упаковки/распаковки справочников", ex);
                return new ServerQueryResult(null, false); ;
            }
        }

        /// <summary>
        /// Reads every result set the command returns into its own table of a new DataSet and
        /// returns it, or null on any error. The command text is run as given, with the optional
        /// parameters attached.
        /// </summary>
        private static DataSet DictionaryGetter(string connectionString, string commandString, params SqlParameter[] parameters)
        {
            Logger.Debug(string.Format("Получаем справочник [{0}].", commandString));
            DataSet result;
            SqlConnection sqlConn = null;
                try
                {
                    sqlConn = new SqlConnection(connectionString);
                    sqlConn.Open();
                    SqlCommand sqlComm = new SqlCommand(commandString, sqlConn);
                    // Uses the shared timeout from SqlHelper so these reads behave like the other
                    // queries that go through it.
                    sqlComm.CommandTimeout = SqlHelper.SqlCommandTimeout;
                    if (parameters != null)
                        sqlComm.Parameters.AddRange(parameters);
                    SqlDataReader reader = sqlComm.ExecuteReader();
                    if (reader == null)
                    {
                        Logger.Error(string.Format("Не удалось получить справочник по запросу [{0}]. reader == null",commandString));
                        return null;
                    }

                    result = new DataSet();
                    DataTable data;
                    // Taken before loading because Load moves the reader past the first result
                    // set; the schema therefore describes only the first set.
                    DataTable schema = reader.GetSchemaTable(); //таблицу схемы данных
                    // DataTable.Load advances to the next result set and closes the reader after
                    // the last one, so this loop adds one table per result set and then stops.
                    do
                    {
                        data = new DataTable();
                        data.Load(reader);
                        result.Tables.Add(data);
                    } while (!reader.IsClosed);
                    if (schema != null)
                    {
                        schema.TableName = "schemaTable";
                        // Appended after the data tables under a fixed name, so the data tables
                        // keep indexes 0..n-1 and the schema is last.
                        result.Tables.Add(schema);
                    }
                    sqlConn.Close();
                }
                catch (SqlException ex)
                {
                    Logger.Error("Ошибка получения справочника.", ex);
                    return null;
                }
                catch (ThreadAbortException ex)
                {
                    Logger.Error("ThreadAbortException при получении справочника", ex);
                    // ResetAbort cancels the pending abort so the thread goes on and the method
                    // can return null instead of the abort spreading further.
                    Thread.ResetAbort();
                    return null;
                }
                catch (Exception ex)
                {
                    Logger.Error("Ошибка получения справочника", ex);
                    return null;
                }
                finally
                {
                    // The success path closes the connection itself; this covers the paths where
                    // an exception left it open.
                    if ((sqlConn != null) && (sqlConn.State != ConnectionState.Closed))
                        sqlConn.Close();
                }

            if ((result != null) && (result.Tables.Count != 0))
            {
                Logger.Debug("Справочник получен.");
            }
            else
            {
                Logger.Debug("Справочник получен но пуст.");
                return null;
            }
            

            return result;
        }

        /// <summary>
        /// Builds a two-column code/value table with one row for each of the four MSG_SEL_* codes,
        /// reading each value through get_val_1 for the given object.
        /// </summary>
        private static DataTable GetSelectsTable(string connectionString, string objectCode)
        {
            string[] selects =
            { "MSG_SEL_NONE", "MSG_SEL_ONE", "MSG_SEL_SOME", "MSG_SEL_ALL" };
            DataTable data = new DataTable("selects");
            data.Columns.Add("code", typeof (string));
            data.Columns.Add("value", typeof (string));

            foreach (string selectCode in selects)
            {
                // The row is added before the query, so a failed lookup still leaves a row with
                // its code and a null value rather than dropping the row.
                DataRow row = data.Rows.Add();
                try
                {
                    row["code"] = selectCode;
                    DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, "execute get_val_1 @objectCode, @selectCode, null ",
                                                          new SqlParameter("@objectCode", (object)objectCode ?? string.Empty),
                                                          new SqlParameter("@selectCode", selectCode));
                    // Throws if the query returns no table or no row; the catch then logs it and
                    // moves on to the next code.
                    row["value"] = ds.Tables[0].Rows[0]["value"];
                }
                catch(Exception ex)
                {
                    Logger.Error(string.Format("Ошибка выборки {0} из {1}",selectCode,objectCode),ex);
                }
            }

            return data;
        }

        /// <summary>
        /// Rebuilds the view and edit files for one dictionary and returns success with null data;
        /// the client reads the files, not the result. Errors come back as a failed result, with a
        /// message for folder-permission problems and for exceptions thrown during the fetch.
        /// </summary>
        public static ServerQueryResult/*<DataTable>*/ PrepareDictionary(string connectionString, string dictionaryCode)
        {
            string dictsDirectoryPath = HttpContext.Current.Server.MapPath("temp") +
                                            "\\" +
                                            "dicts\\" +
                                            Utils.GetUserName(connectionString);
            try
            {
                if (!Directory.Exists(dictsDirectoryPath))
                {
                    Directory.CreateDirectory(dictsDirectoryPath);
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                Logger.Error("Ошибка при создании временной папки для хранения справочников.", uae);
                return new ServerQueryResult(null, false, "Не заданы права доступа к временной папке.", "Не заданы права доступа к временной папке." + uae.Message);
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка при создании временной папки для хранения справочников.", ex);
                return new ServerQueryResult(null, false);
            }

            string dictFilePath_1n = dictsDirectoryPath + "\\" + dictionaryCode + "_view.xml";
            string dictFilePath_1n_zip = dictsDirectoryPath + "\\" + dictionaryCode + "_view.zip";
            string[] dictFileParhsToDel = {dictFilePath_1n, dictFilePath_1n_zip};

            foreach (string p in dictFileParhsToDel)
            {
                // The code goes straight into the file names, so a code with ".." or a rooted path
                // could resolve outside the user folder; such a code is rejected before anything
                // is deleted.
                if (!IsInsideDirectory(dictsDirectoryPath, p))
                {
                    Logger.Error(string.Format("Недопустимый код справочника [{0}]", dictionaryCode));
                    return new ServerQueryResult(null, false);
                }
            }

            // Old files are deleted before fetching, so a fetch that fails below leaves no stale
            // view files behind; delete errors are only logged.
            foreach (string p in dictFileParhsToDel)
            {
                try
                {
                    if (File.Exists(p))
                    {
                        File.Delete(p);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(string.Format("Ошибка при удалении файла со старым справочником [{0}]", p), ex);
                }
            }

            try
            {
                // Five codes get their own query; any other code uses the standard access-1 query.
                // The @cObj parameter is passed either way, though the special queries don't use
                // it.
                string strCmd1n = BuildGetDictionaryCommand(dictionaryCode);
                DataSet dict1n = DictionaryGetter(connectionString, strCmd1n,
                                                  new SqlParameter("@cObj", (object)dictionaryCode ?? string.Empty));
                if (dict1n == null)
                {
                    return new ServerQueryResult(null, false);
                }

                DataTable selectsTable = GetSelectsTable(connectionString,dictionaryCode);
                // The selects table is added after the dictionary tables, so it follows the
                // schemaTable in the saved DataSet.
                if (selectsTable != null && dict1n != null) dict1n.Tables.Add(selectsTable);
                
                if (dict1n != null)
                {
                    ObjectSerializer.Serialize(dictFilePath_1n, dict1n);
                    KSZipHandler.Zip(dictFilePath_1n, dictFilePath_1n_zip);
                }
                
                string dictFilePath_2n = dictsDirectoryPath + "\\" + dictionaryCode + "_edit.xml";
                string dictFilePath_2n_zip = dictsDirectoryPath + "\\" + dictionaryCode + "_edit.zip";
                string[] dictFilaPathsToDel_2n = {dictFilePath_2n, dictFilePath_2n_zip};

                foreach (string p in dictFilaPathsToDel_2n)
                {
                    try
                    {
                        if (File.Exists(p))
                        {
                            File.Delete(p);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(string.Format("Ошибка при удалении файла со старым справочником [{0}]", p), ex);
                    }
                }

                #region Acces == 2 (редактирование)
                string strCmd2n = "SMART_DICTIONARY_UPDATE @cMode = 'getdict', @cObj = @cObj, @nAccess = 2";
                // A failed edit fetch only leaves the edit files missing; the method still reports
                // success below.
                DataSet dict2n = DictionaryGetter(connectionString, strCmd2n,
                                                  new SqlParameter("@cObj", (object)dictionaryCode ?? string.Empty));

                if (dict2n != null)
                {
                    ObjectSerializer.Serialize(dictFilePath_2n, dict2n);
                    KSZipHandler.Zip(dictFilePath_2n, dictFilePath_2n_zip);
                }

                #endregion


                return new ServerQueryResult(null, true);
                
            }
            catch (Exception ex)
            {
                // The user-facing message is empty here and only the exception text is passed on.
                return new ServerQueryResult(null, false, "", ex.Message);
            }
        }

        /// <summary>
        /// Returns true only if filePath, once made absolute, starts with the directory path; any
        /// exception from an invalid path returns false.
        /// </summary>
        private static bool IsInsideDirectory(string directoryPath, string filePath)
        {
            try
            {
                string basePath = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(filePath);
                // Case is ignored because Windows paths are case-insensitive, so differently cased
                // spellings of the same folder still match.
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the five special dictionary codes to fixed query text; the doubled quotes inside
        /// are SQL escapes for quotes within string literals passed to the procedures. Any other
        /// code, including null, falls through to the standard access-1 query.
        /// </summary>
        private static string BuildGetDictionaryCommand(string dictionaryCode)
        {
            switch (dictionaryCode)
            {
                case "28n_baccount":
                    {
                        return "select_dict_baccount 0,0,'','','','','exists(select 1 from t_acc_dict where object=(select dbo.obj_id(''REFERENCE_ACC_SORT'')) and account=a.link and account_dict in ((select link from s_account where object=(select dbo.obj_id(''DICTIONARY_ACCOUNT_SORT'')) and account=''INCOME_ACCOUNT_REG''),(select link from s_account where object=(select dbo.obj_id(''DICTIONARY_ACCOUNT_SORT'')) and account=''INCOME_EXPEND_ACC'')))'";
                    }
                case "28n_ate":
                    {
                        return "SELECT_DICT_ATE 0, 0, NULL, '', '', '', '', ''";
                    }
                case "28n_imns":
                    {
                        return "SELECT_DICT_CORR 0, 0, NULL, '', 'csono=ISNULL((SELECT TOP 1 convert(varchar(4),ltrim(value)) FROM s_corr_app WHERE link_up=c.link AND object=(select.dbo.obj_id(''COLUMN_DICT_IMNS_SONO''))),''0000'')', '', '', '', '''IMNS'''";
                    }
                case "DICTIONARY_SETTINGS_LOGICAL":
                    {
                        return "SELECT NULL AS CHECKED, CODE, dbo.OBJ_NAME(LINK) AS NAME FROM dbo.OBJ_CLASS_ID_M('AUTO_OPERATOR_CLASS')";
                    }
                case "DICTIONARY_FMTQUERY":
                    {
                        return "declare @objCode int select @objCode = dbo.obj_id('SQUERY_USER') select NULL AS CHECKED, NAME, CODE from object_var where object = @objCode and code like 'SYS_%' order by name";
                    }
            }
            // если не найден в switch то стандартные запросы

            return "SMART_DICTIONARY_UPDATE @cMode = 'getdict', @cObj = @cObj, @nAccess = 1";

        }
    }
}
