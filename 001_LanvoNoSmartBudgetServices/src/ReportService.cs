/*
 * Answers report requests against a SQL Server database and wraps each outcome in a
 * WelraLor.ServerQueryResult. GetReportSettings is the main path: it resolves the report from a
 * gate link and calls NormOtbors, which keeps one per-user filter copy that still matches the
 * report's template, deleting stale copies and cloning a fresh one when none remains. It then runs
 * a settings stored procedure and appends tables through AddConst, GetOVR, AddTree and AddGroup
 * before serializing and compressing the set. Reports whose class code starts with SQUERY_ and the
 * other QUERY reports each use their own class codes and paired helpers. Other entry points zip
 * templates or modules for download, decide how a document prints, and render an HTML register
 * through an XSLT.
 */
namespace LanvoNo.SmartBudget.Services
{
    using Microsoft.ApplicationBlocks.Data;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Xml;
    using System.Xml.Xsl;

    
    /// <summary>
    /// Holds no fields; every method is static and takes the connection string or paths on each
    /// call, so no state is kept between calls.
    /// </summary>
    public class ReportService
	{
        /// <summary>
        /// Grants access when the query's object_var row has an empty users value or that value
        /// equals the database user id of userName, compared as exact strings. The first payload
        /// element is always null. code goes through ToSqlNumber, so a non-numeric code throws, and
        /// nothing here catches it.
        /// </summary>
        public static WelraLor.ServerQueryResult GetUserSqueryAccess(string code, string connectionString, string userName)
        {
            // Two-step lookup: gate link to its object_var, then that row's users column, which is
            // the owner's user id.
            string queryOwner = SqlCommon.GetScalar(connectionString, string.Format("select users from object_var where link=(select object_var from gate where link={0})", ToSqlNumber(code)));
            string queryUser = SqlCommon.GetScalar(connectionString, string.Format("select user_id('{0}')", EscapeSql(userName)));
            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, queryOwner == "" || queryOwner == queryUser); ;
        }

	    /// <summary>
	    /// Decides whether a document prints directly or through a report. The payload is null for
	    /// drafts and for methods not starting with m_print_sq(. It is a two-element array with a
	    /// null first slot when no report code can be read. Otherwise it is [gate link, report
	    /// name, class code]. Any exception becomes a failed result carrying its message.
	    /// </summary>
	    public static LanvoNo.SmartBudget.WelraLor.ServerQueryResult GetDocType(string docCode, string connectionString)
		{
            Logger.Debug("Получение типа документа - печатать через отчет или напрямую");
            try
            {
                // Any code containing DOCUMENTS_T counts as a draft and skips every database
                // lookup.
                if (docCode.IndexOf("DOCUMENTS_T")>-1)
                {
                    Logger.Debug("Черновик - печатать напрямую");
                    return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, true, "Черновик - печатать напрямую", "Черновик - печатать напрямую");
                }

                string[] result = null;
                // The value is a call text such as m_print_sq(...), which is parsed below to find
                // the report code.
                string op = SqlCommon.GetUserObjectPropertyValue(connectionString, docCode, "PRINT_OBJECT_METHOD");


                // Surrounding spaces and letter case are ignored, so " M_PRINT_SQ(1,2)" also takes
                // the report path.
                if (op.Trim().ToLower().StartsWith("m_print_sq("))
                {
                    Logger.Debug("Печатать через отчет. Получаем линк на отчет и его название");
                    // The next lines drop the first and last character of p. For p = (12,"REP"),
                    // par becomes 12,"REP". A p of two characters or fewer leaves par empty.
                    string p = KSService.Lib.Comm.grabFunc(op, "", '(', ')', "");
                    string par = "";
                    if (p.Length > 2)
                        par = p.Substring(1, p.Length - 2);

                    string reportCode = "";
                    if (par != "")
                    {
                        // The report code is the second comma-separated argument with spaces and
                        // double quotes trimmed. For 12, "REP" it is REP. A single argument leaves
                        // reportCode empty.
                        string[] mas = par.Split(',');
                        if (mas.Length > 1)
                        {
                            reportCode = mas[1].Trim().Trim('\"');
                        }
                    }

                    if (reportCode != "")
                    {
                        // Three lookups keyed by the report code: the gate whose object_var is the
                        // report's variant, that gate's name, and the s_objects code of the
                        // variant's object class.
                        string reportLink = SqlCommon.GetScalar(connectionString, string.Format("select link from gate where object_var=(select link from object_var where code='{0}')", EscapeSql(reportCode)));
                        string reportName = SqlCommon.GetScalar(connectionString, string.Format("select name from gate where object_var=(select link from object_var where code='{0}')", EscapeSql(reportCode)));
                        string repClass = SqlCommon.GetScalar(connectionString, string.Format("select code from s_objects where link=(select object from object_var where link=(select object_var from gate where link={0}))", reportLink));
                        result = new string[3];
                        result[0] = reportLink;
                        result[1] = reportName;
                        result[2] = repClass;
                    }
                    else
                    {
                        // A length of two with a null first slot marks an m_print_sq method whose
                        // report code could not be read; the second slot stays null.
                        result = new string[2];
                        result[0] = null;
                    }
                }

                Logger.Debug("Завершение получение типа документа");
                // Methods other than m_print_sq reach this line with result still null, and the
                // call still succeeds.
                return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(result, true);
            }
            catch (Exception ex)
            {
                Logger.Error("Ошибка получения типа документа. ", ex);
                return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", ex.Message);
            }
		}

        /// <summary>
        /// Zips pathRep\templName into pathOut\templName.zip for download, creating pathOut if it
        /// is missing. Fails when pathRep does not exist or KSZipHandler.Zip returns -1. Exceptions
        /// become a failed result with their message.
        /// </summary>
        public static LanvoNo.SmartBudget.WelraLor.ServerQueryResult PrepareTemplate(string templName
            , string pathRep
            , string pathOut)
        {
            Logger.Debug("Архивация шаблона для скачивания");
            bool result = true;
            long arch = 0;
            try
            {
                // Parts are joined with a literal backslash, which assumes Windows-style paths.
                string tmp = pathRep + "\\" + templName;
                string tmp1 = pathOut + "\\" + templName + ".zip";
                if (!Directory.Exists(pathOut))
                    Directory.CreateDirectory(pathOut);
                // An existing zip is reused as is and counts as success, so a template changed
                // after its first archive is not re-zipped here.
                if (!File.Exists(tmp1))
                {
                    if (Directory.Exists(pathRep))
                        arch = WelraLor.KSZipHandler.Zip(tmp, tmp1);
                    else
                        result = false;
                    // arch stays 0 when the zip already existed or pathRep is missing, so only a
                    // -1 from Zip logs the template-not-found error.
                    if (arch == -1)
                    {
                        result = false;
                        Logger.Error("Шаблон не найден.Путь:" + tmp);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при архивации шаблона", e);
                return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", e.Message);
            }
            Logger.Debug("Завершение архивации шаблона для скачивания");
            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, result);
        }

        /// <summary>
        /// Zips the whole MODULES folder under pathRep into pathOut\MODULES.zip. Unlike
        /// PrepareTemplate, the success flag is the payload, and the result's second argument is
        /// true even when pathRep is missing. Exceptions still produce a failed result with the
        /// message.
        /// </summary>
        public static LanvoNo.SmartBudget.WelraLor.ServerQueryResult PrepareModules(string pathRep
            , string pathOut)
        {
            Logger.Debug("Архивация модулей для скачивания");
            bool result = true;
            ICSharpCode.SharpZipLib.Zip.FastZip mz = new ICSharpCode.SharpZipLib.Zip.FastZip();
            // Without this, folders holding no files would be absent from the archive.
            mz.CreateEmptyDirectories = true;

            try
            {
                string tmp = pathRep + "\\MODULES";
                string tmp1 = pathOut + "\\MODULES.zip";
                if (!Directory.Exists(pathOut))
                    Directory.CreateDirectory(pathOut);
                if (!File.Exists(tmp1))
                {
                    if (Directory.Exists(pathRep))
                    {
                        // FastZip arguments: target zip file, source folder, recurse = true, and
                        // an empty file filter.
                        mz.CreateZip(tmp1, tmp, true, "");
                    }
                    else
                    {
                        Logger.Error("Модули не найдены.Путь:" + tmp);
                        result = false;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при архивации шаблона", e);
                return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", e.Message);
            }
            Logger.Debug("Завершение архивации модулей для скачивания");
            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(result, true);
        }

        /// <summary>
        /// Builds the settings DataSet a client needs for a report's parameter form and returns it
        /// serialized and compressed. It succeeds with a null payload when the gate has no class
        /// code or no report variant is found. It fails when fewer than four tables result or when
        /// any exception escapes.
        /// </summary>
        public static LanvoNo.SmartBudget.WelraLor.ServerQueryResult GetReportSettings(string connectionString
            , string gateLink
            , string repName
            , string user)
        {
            Logger.Debug("Получение настроек отчета");
            byte[] arrDataSet = null;
            string execute = "";
            try
            {
                // gateLink must be numeric, since ToSqlNumber throws otherwise and the outer catch
                // turns that into a failed result.
                object codeRep = SqlCommon.GetScalar(connectionString, string.Format("select code from s_objects where link=(select object from gate where link={0})", ToSqlNumber(gateLink)));
                if (codeRep != null && codeRep.ToString().Trim() != string.Empty)
                {
                    // Looks first for a variant of the report class whose name equals repName;
                    // when none matches, it falls back to the variant the gate itself points to.
                    object repNum = SqlCommon.GetScalar(connectionString, string.Format("select * from object_var where object =(select link from s_objects where code='{0}')and name='{1}'", EscapeSql(codeRep.ToString()), EscapeSql(repName)));
                    if (repNum == null)
                        repNum = SqlCommon.GetScalar(connectionString, string.Format("select object_var from gate where link={0}", ToSqlNumber(gateLink)));
                    if (repNum != null && repNum.ToString().Trim() != string.Empty)
                    {
                        // The SQUERY_ prefix picks both the settings procedure and the filter
                        // family used in NormOtbors, AddConst and GetOVR.
                        bool sq = codeRep.ToString().StartsWith("SQUERY_");
                        if (sq)
                            execute = string.Format("exec m_get_squery_objects {0},{1}", repNum, GetUserId(user, connectionString));
                        else
                            execute = string.Format("execute M_GET_QUERY_OBJ_PROP {0},{1}", repNum, GetUserId(user, connectionString));

                        // Runs before the settings procedure executes, so stale per-user filter
                        // copies have already been deleted or replaced.
                        NormOtbors(sq, connectionString, user, repNum.ToString());

                        DataSet incomingDataSet = new DataSet();
                        // A failing procedure is only logged and the set stays empty. The later
                        // steps expect the procedure's columns and then throw, and the outer catch
                        // returns a failed result.
                        try
                        {
                            incomingDataSet = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, execute);
                        }
                        catch (SqlException ex)
                        {
                            Logger.Error(ex);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }


                        // Order matters here. AddConst and the other helpers append after the
                        // procedure's tables, so Tables[0] in GetOVR and in the Select calls below
                        // is still the procedure's first table.
                        incomingDataSet = AddConst(connectionString, incomingDataSet, repNum.ToString(), user);

                        incomingDataSet = GetOVR(incomingDataSet, sq, connectionString);

                        // A settings row with code SQUERY_LINK_TREE carries the tree's link in
                        // link_state; only the first such row is used.
                        DataRow[] rowTree = incomingDataSet.Tables[0].Select("OBJ_CODE='SQUERY_LINK_TREE'"); // Tree
                        if (rowTree.Length > 0)
                            incomingDataSet = AddTree(connectionString, incomingDataSet, repNum.ToString(), user, rowTree[0]["link_state"]);

                        // A SQUERY_GROUP row's own link is the parent of the grouping entries read
                        // by AddGroup.
                        DataRow[] rowGroup = incomingDataSet.Tables[0].Select("obj_code='SQUERY_GROUP'");
                        if (rowGroup.Length > 0)
                            incomingDataSet = AddGroup(connectionString, incomingDataSet, rowGroup[0]["link"]);

                        // At least four tables are required. const and OVR are always added, so
                        // the other two must come from the procedure, the tree step or the group
                        // step.
                        if (incomingDataSet != null && incomingDataSet.Tables.Count >= 4)
                        {
                            arrDataSet = Utils.SerializeAndCompress(incomingDataSet);
                        }
                        else
                        {

                            string errMes = "Ошибка получения параметров отчета " + repName;
                            if (incomingDataSet == null)
                                errMes += ". Датасет пуст";
                            else
                            {
                                // Produces text such as "...Получено таблиц:3(Table,const,OVR)";
                                // the Substring replaces the last comma with the closing bracket.
                                errMes += ". Получено таблиц:" + incomingDataSet.Tables.Count + "(";
                                foreach (DataTable dt in incomingDataSet.Tables)
                                    errMes += dt.TableName + ",";
                                errMes = errMes.Substring(0, errMes.Length - 1) + ")";
                            }

                            Logger.Error(string.Format("{0} {1}",
                                                       errMes,
                                                       execute));
                            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", errMes);
                        }
                    }
                }
            }
            catch (SqlException se)
            {
                Logger.Error(execute, se);
                return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", se.Message);
            }
            catch (Exception ex)
            {
                Logger.Error(execute, ex);
                return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", ex.Message);
            }
            Logger.Debug("Завершение получения настроек отчета");
            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(arrDataSet, true);
        }

        /// <summary>
        /// Appends GroupTable, the object_var_tree entries under lnk sorted by orders. Each entry
        /// has a field code taken as the max SQUERY_FIELD_CODE value cut to varchar(20), its order,
        /// its name cut to 254 characters, and its checked flag. A null or DBNull lnk leaves the
        /// set unchanged. The same DataSet instance is returned.
        /// </summary>
        private static DataSet AddGroup(string conString
            , DataSet ds
            , object lnk)
        {
            DataSet result = ds;
            if (lnk != null && lnk != DBNull.Value)
            {
                string l = lnk.ToString();
                DataSet incomingDataSet = new DataSet();
                incomingDataSet = SqlHelper.ExecuteDataset(conString, CommandType.Text
                    , string.Format(@"select (select convert(varchar(20),max(value)) from object_var_values where link_up=ov.link and property=dbo.PROP_ID('SQUERY_FIELD_CODE')) as FIELD, 
	ovt.orders, convert(varchar(254),ovt.name) as name, ovt.checked from object_var_tree ovt, object_var ov where ovt.record=ov.link and ovt.link_up={0} order by ovt.orders", l));
                incomingDataSet.Tables[0].TableName = "GroupTable";
                // Copy is needed because a DataTable can belong to only one DataSet, and adding
                // the original would throw.
                result.Tables.Add(incomingDataSet.Tables[0].Copy());
            }
            return result;
        }

        /// <summary>
        /// Deletes every object_var_records row under link with a parameterised command on its own
        /// connection. Clone routines call it before their AddOVR loop, so the copied record list
        /// replaces any rows already under that link.
        /// </summary>
        public static void ClearOVR (string link, string connectionString)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandTimeout = SqlHelper.SqlCommandTimeout;
            cmd.Connection = new SqlConnection(connectionString);
            cmd.CommandText = "delete from object_var_records where link_up=@link";
            cmd.Parameters.AddWithValue("@link", link);
            cmd.CommandType = CommandType.Text;
            cmd.Connection.Open();
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();
        }

        /// <summary>
        /// Inserts one (LINK_UP, RECORD) pair, opening a separate connection each time; callers run
        /// it once per copied record.
        /// </summary>
        public static void AddOVR(string link, string rec, string connectionString)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandTimeout = SqlHelper.SqlCommandTimeout;
            cmd.Connection = new SqlConnection(connectionString);
            cmd.CommandText = "insert into object_var_records (LINK_UP,RECORD) values (@link,@rec)";
            cmd.Parameters.AddWithValue("@link", link);
            cmd.Parameters.AddWithValue("@rec", rec);
            cmd.CommandType = CommandType.Text;
            cmd.Connection.Open();
            cmd.ExecuteNonQuery();
            cmd.Connection.Close();
        }

        /// <summary>
        /// Keeps exactly one usable per-user filter copy for report repNum. It repeatedly takes the
        /// user's copy with the highest orders and keeps it if it matches the template and
        /// InvalidUF is false; otherwise it deletes it and fetches the next. The loop ends at the
        /// first good copy or when none remain. In the second case a fresh copy is cloned.
        /// </summary>
        private static void NormOtbors(bool isSquery, string connectionString, string user, string repNum)
        {
            if (!isSquery) //Stat = QUERY_OTBORS
            {
                object ot = SqlCommon.GetScalar(connectionString, string.Format("select top 1 link from object_var where link_self={1} and object = (select link from s_objects where code like 'QUERY_OTBORS')and users={0} order by orders desc",
                                                                       GetUserId(user, connectionString), repNum));
                bool flag = true;
                while (ot != null & flag)
                {
                    // A copy survives only when the structure check passes and InvalidUF returns
                    // false; every other combination deletes it.
                    if (!(UFequalSF(ot.ToString(), connectionString, repNum) && !InvalidUF(ot.ToString(), connectionString, repNum))) //отбор не равен фильтру 
                    {
                        DeleteUF(ot.ToString(), connectionString); //удаление пользовательсекого фильтра
                    }
                    else
                        flag = false;
                    // Re-querying after each delete walks down through older copies, because the
                    // deleted row no longer ranks first.
                    if (flag)
                        ot = SqlCommon.GetScalar(connectionString, string.Format("select top 1 link from object_var where link_self={1} and object = (select link from s_objects where code like 'QUERY_OTBORS')and users={0} order by orders desc",
                                                                           GetUserId(user, connectionString), repNum));
                }
                if (ot == null)
                {
                    CreateUserFilter(user, connectionString, repNum); //создание пользовательского фильтра
                }
            }
            else //Stat=SQUERY_USER_OTBOR
            {
                // The same walk for SQUERY reports, using SQUERY_FILTER rows with UFequalSF1,
                // DeleteUF1 and CreateUserFilter1.
                object ot = SqlCommon.GetScalar(connectionString, string.Format("select top 1 link from object_var where link_self={1} and object=(select link from s_objects where code='SQUERY_FILTER') and users={0} order by orders desc", GetUserId(user, connectionString), repNum));
                bool flag = true;
                while (ot != null & flag)
                {
                    if (!(UFequalSF1(ot.ToString(), connectionString, repNum) && !InvalidUF(ot.ToString(), connectionString, repNum))) //отбор не равен фильтру
                    {
                        DeleteUF1(ot.ToString(), connectionString); //удаление пользовательсекого фильтра
                    }
                    else
                        flag = false;
                    if (flag)
                        ot = SqlCommon.GetScalar(connectionString, string.Format("select top 1 link from object_var where link_self={1} and object=(select link from s_objects where code='SQUERY_FILTER') and users={0} order by orders desc",
                                                                            GetUserId(user, connectionString), repNum));
                }
                if (ot == null)
                {
                    CreateUserFilter1(user, connectionString, repNum); //создание пользовательского фильтра
                }
            }
        }

        /// <summary>
        /// Marks a user copy invalid when any child object_var row has exactly one
        /// object_var_values row. Children with zero values, or two or more, pass. Once true, the
        /// result stays true for the rest of the loop.
        /// </summary>
        private static bool InvalidUF(string link, string connectionString, string repNum)
        {
            bool result = false;
            DataSet dsUF = new DataSet();
            dsUF = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format(@"select * from object_var where link_self={0} order by name", link));
            DataSet dsTemp;
            foreach (DataRow dr in dsUF.Tables[0].Rows)
            {
                dsTemp = new DataSet();
                dsTemp = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format(@"select * from object_var_values where link_up={0}", dr["link"].ToString()));
                if (dsTemp.Tables[0].Rows.Count == 1)
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// Clones an SQUERY report's filter for the user. It inserts a SQUERY_FILTER row named
        /// Пользовательский фильтр with orders 1 and reads its link back. For each SQUERY_OTBOR
        /// child of the report, it inserts a SQUERY_USER_OTBOR row whose link_state points at the
        /// source child, adds empty SQUERY_OTBOR_CHECK and SQUERY_OTBOR_VALUE values, and copies
        /// the source's records. Returns the new filter link.
        /// </summary>
        private static string CreateUserFilter1(string user, string connectionString, string repNum)
        {
            string userId = GetUserId(user, connectionString);
            string thCode = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_FILTER'").ToString();
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var (object,name,orders,users,link_self)values({0},'Пользовательский фильтр',1,{2},{1})", thCode, repNum, userId));

            // The new row is read back with the same highest-orders query that NormOtbors uses to
            // find a user's copy.
            string userFilterLink = SqlCommon.GetScalar(connectionString, string.Format("select top 1 link from object_var where link_self={0} and object=(select link from s_objects where code='SQUERY_FILTER') and users={1} order by orders desc", repNum, userId)).ToString();

            DataSet otbors = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var where link_self={0} and object=(select link from s_objects where code='SQUERY_OTBOR') order by name", repNum));
            string th1Code = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_USER_OTBOR'").ToString();
            string pCode = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_OTBOR_CHECK'").ToString();
            string pCode1 = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_OTBOR_VALUE'").ToString();
            foreach (DataRow dr in otbors.Tables[0].Rows)
            {
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var (object,name,orders,users,link_self,link_state)values({0},'{1}',{2},{3},{4},{5})", th1Code, EscapeSql(dr["name"].ToString()), dr["orders"].ToString(), userId, userFilterLink, dr["link"].ToString()));
                // Finds the new user row by its parent filter and its link_state, which is the
                // source child's link.
                string userOtbor = SqlCommon.GetScalar(connectionString, string.Format("select * from object_var where link_self={0} and link_state={1}", userFilterLink, dr["link"].ToString())).ToString();

                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var_values (link_up,property,value,users)values({0},{1},'',{2})", userOtbor, pCode, userId));
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var_values (link_up,property,value,users)values({0},{1},'',{2})", userOtbor, pCode1, userId));

                DataSet otborRecords = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var_records where link_up={0}", dr["link"].ToString()));
                // Clearing first keeps the copy's records equal to the source's, even if rows
                // already sat under that link.
                ClearOVR(userOtbor, connectionString);
                foreach (DataRow dr1 in otborRecords.Tables[0].Rows)
                {
                    AddOVR(userOtbor, dr1["record"].ToString(), connectionString);
                }

            }
            return userFilterLink;
        }

        /// <summary>
        /// Puts the single link into a session temp table and passes the table's name to M_DEL_STEP
        /// with OBJECT_VAR and LINK. The batch runs through GetScalar, and its result is ignored.
        /// </summary>
        private static void DeleteUF1(string link, string connectionString)
        {
            //удаление Пользовательского фильтра + объекта + отборов + users_otbors + prop_values + records
            SqlCommon.GetScalar(connectionString, string.Format("create table #TEMP (link int) insert into #TEMP (link)values({0})  EXECUTE M_DEL_STEP 'OBJECT_VAR','LINK','#TEMP' DROP TABLE #TEMP", link));
        }
        /// <summary>
        /// Structural match for SQUERY copies. The user filter must have as many children as the
        /// report has SQUERY_OTBOR rows, and, pairing both lists in name order, each child's
        /// link_state must equal its partner's link. For example, otbors A(10) and B(11) match
        /// children A(link_state 10) and B(link_state 11); swapping those link_states fails. Values
        /// are not compared.
        /// </summary>
        private static bool UFequalSF1(string link, string connectionString, string repNum)
        {
            bool result = true;
            DataSet Otbors = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var where link_self={0} and object=(select link from s_objects where code='SQUERY_OTBOR') order by name", repNum));
            DataSet UserOtbors = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var where link_self={0} order by name", link));
            if (UserOtbors.Tables[0].Rows.Count != Otbors.Tables[0].Rows.Count)
            {
                result = false;
            }
            else
            {
                for (int i = 0; i < UserOtbors.Tables[0].Rows.Count; i++)
                {
                    if (UserOtbors.Tables[0].Rows[i]["link_state"].ToString().Trim() != Otbors.Tables[0].Rows[i]["link"].ToString().Trim())//если не равны записи в ОВ в разных записях имени пользователя
                        result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// The same temp-table call to M_DEL_STEP as DeleteUF1, used for QUERY copies.
        /// </summary>
        private static void DeleteUF(string userFilterLink, string connectionString)
        {
            //удаление Пользовательского фильтра + объекта + отборов + users_otbors + prop_values + records
            SqlCommon.GetScalar(connectionString, string.Format("create table #TEMP (link int) insert into #TEMP (link)values({0})  EXECUTE M_DEL_STEP 'OBJECT_VAR','LINK','#TEMP' DROP TABLE #TEMP", userFilterLink));
        }
        /// <summary>
        /// Structural match for QUERY copies. The children of the report's QUERY_FILTER row and
        /// those of the user copy must be equal in count and, ordered by object, have the same
        /// object class row by row. For example, template classes (5,7) against copy classes (5,8)
        /// fail. Names, orders and values are not compared.
        /// </summary>
        private static bool UFequalSF(string userFilterLink, string connectionString, string repNum)
        {
            bool result = true;
            DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                string.Format("select * from object_var where link_self=(select link from object_var where link_self={0} and object = (select link from s_objects where code like 'QUERY_FILTER')) order by object", repNum));
            DataSet ds1 = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                string.Format("select * from object_var where link_self={0} order by object", userFilterLink));
            if (ds1.Tables[0].Rows.Count != ds.Tables[0].Rows.Count)
            {
                result = false;
            }
            else
            {
                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                {
                    if (ds1.Tables[0].Rows[i]["object"].ToString() != ds.Tables[0].Rows[i]["object"].ToString())
                        result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Clones a QUERY report's QUERY_FILTER for the user. It inserts a QUERY_OTBORS row and
        /// reads it back by report and user. Then it copies every child of the template with its
        /// object, name and orders, all of that child's object_var_values, and its record list.
        /// Returns the new QUERY_OTBORS link.
        /// </summary>
        private static string CreateUserFilter(string user, string connectionString, string repNum)
        {
            string userId = GetUserId(user, connectionString);
            string thCode = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='QUERY_OTBORS'").ToString();
            // The template filter's link is read before the user row is inserted; its children are
            // the rows being cloned.
            string userFilterLink = SqlCommon.GetScalar(connectionString, string.Format("select link from object_var where object=(select link from s_objects where code='QUERY_FILTER') and link_self={0}", repNum)).ToString();
            DataSet ds;
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var (object,name,orders,users,link_self)values({0},'Пользовательский фильтр',1,{2},{1})", thCode, repNum, userId));
            string userOtbor = SqlCommon.GetScalar(connectionString, string.Format("select link from object_var where object=(select link from s_objects where code='QUERY_OTBORS') and link_self={0} and users={1}", repNum, userId)).ToString();

            ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var where link_self={0}", userFilterLink));
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var (object,name,orders,users,link_self)values({0},'{1}',{2},{3},{4})", dr["object"].ToString(), EscapeSql(dr["name"].ToString()), dr["orders"].ToString(), userId, userOtbor));
                // The new child's link is read back by matching every column that was just
                // inserted.
                string pro = SqlCommon.GetScalar(connectionString, string.Format("select link from object_var where object={0} and name='{1}' and orders={2} and users={3} and link_self={4}", dr["object"].ToString(), EscapeSql(dr["name"].ToString()), dr["orders"].ToString(), userId, userOtbor)).ToString();

                DataSet ds2 = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var_values where link_up={0}", dr["link"].ToString()));
                foreach (DataRow dr2 in ds2.Tables[0].Rows)
                {
                    // Values are copied without a users column, unlike the SQUERY clone. Only
                    // value has its quotes doubled; property is spliced in as it was read.
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var_values (link_up,property,value)values({0},{1},'{2}')", pro, dr2["property"].ToString(), dr2["value"].ToString().Replace("'", "''")));
                }
                ds2 = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var_records where link_up={0}", dr["link"].ToString()));
                ClearOVR(pro, connectionString);
                foreach (DataRow dr1 in ds2.Tables[0].Rows)
                {
                    AddOVR(pro, dr1["record"].ToString(), connectionString);
                }
            }
            return userOtbor;
        }

        /// <summary>
        /// Adds tree data to the settings. TreeSelectedItems holds the object_var_tree rows of the
        /// tree's node. TreePossibleItems comes from the SQL stored under
        /// SQUERY_TREE_SELECT_RECORDS, or an empty GetMask table is added when that text is
        /// getmask. A one-row TreeCaption is also added. A null tree only logs an error and returns
        /// the set unchanged.
        /// </summary>
        private static DataSet AddTree(string connectionString
            , DataSet incomingDataSet
            , string link
            , string user
            , object tree)
        {
           
            DataSet result = incomingDataSet;
            if (tree != null)
            {
                string link_tree = tree.ToString();
                string link_obj = SqlCommon.GetScalar(connectionString, string.Format("select link from object_var where link_self={0}", link_tree));
                DataSet incomingDataSetTree = new DataSet();
                // When no object_var sits under the tree link, the tree link itself is used as the
                // parent for the selected tree rows.
                if (link_obj == null) link_obj = link_tree;
                incomingDataSetTree = SqlHelper.ExecuteDataset(connectionString, CommandType.Text
                    , string.Format("select * from object_var_tree where link_up={0}", link_obj));
                incomingDataSetTree.Tables[0].TableName = "TreeSelectedItems";
                result.Tables.Add(incomingDataSetTree.Tables[0].Copy());

                string tree_caption = SqlCommon.GetScalar(connectionString, string.Format(
                    @"select object_var_values.value from object_var_values,s_objects where object_var_values.link_up = {0} 
                    and object_var_values.property=s_objects.link and s_objects.code='SQUERY_TREE_CAPTION'", link_tree));

                string SQLSelect = SqlCommon.GetScalar(connectionString, string.Format(
                    @"select object_var_values.value from object_var_values,s_objects where object_var_values.link_up = {0} 
                    and object_var_values.property=s_objects.link and s_objects.code='SQUERY_TREE_SELECT_RECORDS'", link_tree));

                // Case and surrounding spaces are ignored, so "GetMask " also takes the
                // marker-table branch instead of running the stored text as SQL.
                if (SQLSelect.ToLower().Trim() != "getmask")
                {
                    DataSet incomingDataSetTreePossibleItems = new DataSet();
                    try
                    {
                        incomingDataSetTreePossibleItems = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, SQLSelect);
                    }
                    catch (SqlException ex)
                    {
                        Logger.Error(ex);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                    incomingDataSetTreePossibleItems.Tables[0].TableName = "TreePossibleItems";
                    result.Tables.Add(incomingDataSetTreePossibleItems.Tables[0].Copy());
                }
                else result.Tables.Add("GetMask");
                // TreeCaption holds one row with the caption text, the node link used for
                // TreeSelectedItems, and a Record value.
                result.Tables.Add("TreeCaption");
                result.Tables["TreeCaption"].Columns.Add("Value");
                result.Tables["TreeCaption"].Columns.Add("CurrTreeLink");
                result.Tables["TreeCaption"].Columns.Add("Record");
                result.Tables["TreeCaption"].Rows.Add(new object[] { });
                result.Tables["TreeCaption"].Rows[0]["Value"] = tree_caption;
                result.Tables["TreeCaption"].Rows[0]["CurrTreeLink"] = link_obj;
                // Record takes the first possible item's Record when that table exists, has rows
                // and the value is not DBNull; otherwise it is 0. In the GetMask branch
                // TreePossibleItems does not exist, so the indexer yields null and Record is 0.
                if (result.Tables["TreePossibleItems"] != null && result.Tables["TreePossibleItems"].Rows.Count > 0 && result.Tables["TreePossibleItems"].Rows[0]["Record"] != DBNull.Value)
                {
                    result.Tables["TreeCaption"].Rows[0]["Record"] = result.Tables["TreePossibleItems"].Rows[0]["Record"];
                }
                else result.Tables["TreeCaption"].Rows[0]["Record"] = 0;
            }
            else
                Logger.Error("Ссылка на дерево=NULL");
            return result;
        }

        /// <summary>
        /// Appends a one-row const table. It holds the s_objects links of four setting property
        /// classes, the report class code, the user id, the filter class link and the variant link.
        /// The class code comes from the variant's object, and the method throws when it cannot be
        /// read. Failed property lookups are only logged and leave those columns empty.
        /// </summary>
        private static DataSet AddConst(string connectionString
            , DataSet incomingDataSet
            , string link
            , string user)
        {
            DataSet result = incomingDataSet;
            object objRepName = null;
            string codeRepName = string.Format(
                    @"select code from s_objects where link=(select object from object_var where link={0})", link);
            try
            {
               objRepName = SqlCommon.GetScalar(connectionString, codeRepName);
            }
            catch (SqlException ex)
            {
                Logger.Error(codeRepName, ex);
            }
            catch (Exception ex)
            {
                Logger.Error(codeRepName, ex);
            }

            string nameRep = "";
            // A failed class-code lookup is only logged above, so it arrives here as null and
            // becomes this exception, which GetReportSettings reports as a failed result.
            if (objRepName != null)
            {
                nameRep = objRepName.ToString();
            }
            else
            {
                string mes = "Код отчета пуст!";
                Logger.Error(mes);
                Exception ex = new Exception(mes);
                throw ex;
            }
            // The SQUERY_ prefix on the class code chooses the SQUERY_NASTR_* property classes and
            // SQUERY_FILTER instead of the QUERY_NASTR_* ones and QUERY_OTBORS.
            bool sq = nameRep.StartsWith("SQUERY_");
            string pNastrPar = "";
            string pNastrCap = "";
            string pNastrTr = "";
            string pNastrSrc = "";
            string stCode = "";
            string sqUser = "";
            try
            {
                sqUser = GetUserId(user, connectionString);
                if (sq)
                {
                    pNastrPar = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_NASTR_CODE'").ToString();
                    pNastrCap = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_NASTR_VALUE'").ToString();
                    pNastrTr = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_NASTR_OBJECT'").ToString();
                    pNastrSrc = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_NASTR_SOURCE'").ToString();
                    stCode = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='SQUERY_FILTER'").ToString();
                }
                else
                {
                    pNastrPar = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='QUERY_NASTR_SQLPARAM'").ToString();
                    pNastrCap = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='QUERY_NASTR_CAPTION'").ToString();
                    pNastrTr = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='QUERY_NASTR_CONTROL'").ToString();
                    pNastrSrc = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='QUERY_NASTR_SOURCE'").ToString();
                    stCode = SqlCommon.GetScalar(connectionString, "select link from s_objects where code like 'QUERY_OTBORS'").ToString();
                }

            }
            catch (SqlException se)
            {
                Logger.Error("Запрос на получение линков prop_name,prop_data,prop_type,prop_source", se);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // Columns are added without a type, so they default to string and every value is
            // stored as text.
            result.Tables.Add("const");
            result.Tables["const"].Columns.Add("prop_name");
            result.Tables["const"].Columns.Add("prop_data");
            result.Tables["const"].Columns.Add("prop_type");
            result.Tables["const"].Columns.Add("prop_source");
            result.Tables["const"].Columns.Add("nameRep");
            result.Tables["const"].Columns.Add("userId");
            result.Tables["const"].Columns.Add("userFilter");
            result.Tables["const"].Columns.Add("linkRep");

            result.Tables["const"].Rows.Add(new object[] { pNastrPar, pNastrCap, pNastrTr, pNastrSrc, nameRep, sqUser, stCode, link });
            return result;
        }

        /// <summary>
        /// Passes every argument unchanged to reportData.GetReportData and returns its result as
        /// is.
        /// </summary>
        public static LanvoNo.SmartBudget.WelraLor.ServerQueryResult GetReportData(string userName
            , string connectionString
            , string repCode
            , string links
            , string pathTempl
            , string pathDbf
            , string nastr
            , string otbors
            , string repName
            , string tree
            , string currTree
            , string currGroup
            , string gateLink, string variant)
        {
            return reportData.GetReportData(userName, connectionString, repCode,
                links, pathTempl, pathDbf, nastr,
               otbors, repName, tree, currTree, currGroup, gateLink, variant);
        }

        /// <summary>
        /// Gathers the links of the user's filter rows from the first settings table: obj_code
        /// SQUERY_USER_OTBOR for SQUERY reports, or any code starting with OTBOR_QUERY_ otherwise.
        /// It appends their object_var_records as table OVR. Links 7 and 9, for example, give
        /// "link_up in (7,9)" once the trailing comma is cut.
        /// </summary>
        private static DataSet GetOVR(DataSet ds, bool isSquery, string connectionString)
        {
            DataSet result = ds;
            DataSet incomingDataSet = new DataSet("temp");
            string link = "";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if ((isSquery && dr["obj_code"].ToString().Trim() == "SQUERY_USER_OTBOR") || (!isSquery && dr["obj_code"].ToString().Trim().StartsWith("OTBOR_QUERY_")))
                {
                    link = link + dr["link"].ToString().Trim() + ",";
                }
            }
            if (link.Length > 0)
            {
                link = link.Substring(0, link.Length - 1);
                incomingDataSet = SqlHelper.ExecuteDataset(connectionString, CommandType.Text
                    , string.Format("select * from object_var_records where link_up in ({0})", link));
            }
            else
            {
                // With no matching rows, a top 0 query still yields a table with the right columns
                // and no rows, so OVR is always present.
                incomingDataSet = SqlHelper.ExecuteDataset(connectionString, CommandType.Text
                    , "select top 0 * from object_var_records");
            }
            incomingDataSet.Tables[0].TableName = "OVR";
            result.Tables.Add(incomingDataSet.Tables[0].Copy());
            return result;
        }

        /// <summary>
        /// Asks SQL Server's user_id() for the database user id of userName, with quotes doubled,
        /// and returns it as text.
        /// </summary>
        public static string GetUserId(string userName, string connectionString)
        {
            return SqlCommon.GetScalar(connectionString, string.Format(@"select user_id('{0}')", EscapeSql(userName))).ToString();
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL literal; null passes
        /// through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses as a 64-bit integer with invariant culture and prints it back, so " 042 " becomes
        /// 42. Anything non-numeric or out of range throws FormatException or OverflowException.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        
        /// <summary>
        /// Builds an HTML register for the given documents. It loads their links into a session
        /// temp table, runs web_eod_save_sample_2_repxml with that table's name to get XML,
        /// transforms the XML with the stylesheet at xsltPath, and returns the HTML serialized and
        /// compressed. Any exception yields a failed result with its message.
        /// </summary>
        public static LanvoNo.SmartBudget.WelraLor.ServerQueryResult CreateReestrReport(string connectionString, string[] docLinks, string xsltPath)
        {
            string reestr = null;
            SqlConnection conn = null;
            try
            {
                Logger.Debug(string.Format("Получаем реестр документов для печати links={0}", string.Join(",", docLinks)));
                conn = new SqlConnection(connectionString);
                // One connection is held open across both commands because a #temp table exists
                // only within its session; finally closes it.
                conn.Open();

                string tblName = "#tmpLinks";
                // Drops a table of the same name left in this session before creating it again.
                string tl = string.Format(@"if object_id( 'tempdb..{0}') is not null drop table {0} create table {0} (link int) ", tblName);
                foreach (string dl in docLinks)
                    tl += string.Format("insert #tmpLinks (link) values({0}) ", int.Parse(dl));
                SqlCommand cmd = new SqlCommand(tl, conn);
                cmd.CommandTimeout = SqlHelper.SqlCommandTimeout;
                cmd.ExecuteNonQuery();

                cmd = new SqlCommand();
                cmd.CommandTimeout = SqlHelper.SqlCommandTimeout;
                cmd.CommandText = "web_eod_save_sample_2_repxml";
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@cTableLink", SqlDbType.VarChar, 100));
                cmd.Parameters["@cTableLink"].Direction = ParameterDirection.Input;
                cmd.Parameters["@cTableLink"].Value = tblName;

                XmlReader  reader = cmd.ExecuteXmlReader();
                XmlDocument inputDoc = new XmlDocument();
                inputDoc.Load(reader);
                XslTransform docTransform = new XslTransform();
                docTransform.Load(xsltPath);
                
                XsltArgumentList argsList = new XsltArgumentList();
                StringBuilder stringBuilder = new StringBuilder();
                StringWriter textWriter = new StringWriter(stringBuilder);
                HtmlTextWriter htmlWriter = new HtmlTextWriter(textWriter);
                KSService.Lib.Comm cmt = new KSService.Lib.Comm();
                // Registers a KSService.Lib.Comm instance under urn:my-functions, so the
                // stylesheet can call its methods as extension functions.
                argsList.AddExtensionObject("urn:my-functions", cmt);
                // The output goes through HtmlTextWriter into stringBuilder, which is read right
                // after the transform.
                docTransform.Transform(inputDoc, argsList, htmlWriter, null);
                
                reestr = stringBuilder.ToString();
                reader.Close();
                htmlWriter.Close();

            }
            catch (Exception e)
            {
                Logger.Error("Ошибка создания реестра", e);
                return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", e.Message);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            // reestr holds the HTML text; every error path has already returned before this line.
            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(Utils.SerializeAndCompress(reestr), true);
        }
	}
}
