/*
 * Loads and saves per-user report settings kept in three generic tables: object_var holds objects
 * linked through link_self, link_state and users, object_var_values holds property values keyed by
 * link_up, and object_var_records holds record lists keyed by link_up. GetReportSettings resolves
 * the report from the gate table and repairs the user's personal filter with FixOtbors. It then
 * makes sure a variant exists and packs objects, variants, tree tables, filter record tables,
 * dictionary open/close codes and the user row into one compressed DataSet. SaveReportSettings
 * runs the other way: saveVariant stores the chosen variant, then saveNastrs parses eleven client
 * strings and writes filter records, tree selections and control values. GetReportVariant and
 * GetGroup return compressed DataSets for one variant and for a grouping tree, and every method is
 * static.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Services;
using Allabex.Reports;
using Microsoft.ApplicationBlocks.Data;

/// <summary>
/// Сводное описание для NewReportService
/// </summary>
public class NewReportService
{
    /// <summary>
    /// Sets the shared logger configuration path to log.config resolved in the current web
    /// request's directory, so the class must be constructed while HttpContext.Current is
    /// available, otherwise the Server access fails with a NullReferenceException.
    /// </summary>
    public NewReportService()
    {
        Allabex.Loggers.Logger.configPath = System.Web.HttpContext.Current.Server.MapPath("log.config");
    }
    /// <summary>
    /// The link argument is passed to both helpers as the report number, and the variant is stored
    /// before the control values; a null variant skips both steps, so nastrValues are then ignored
    /// entirely.
    /// </summary>
    public static void SaveReportSettings(string connectionString,string variant,string link,string user,
        Allabex.Reports.ReportControls rc,string[] nastrValues)
    {
        if(variant!=null)
        {
            saveVariant(variant, user, link, connectionString);
            saveNastrs(link, connectionString, user, rc, nastrValues);
        }
    }
    /// <summary>
    /// Загружаем настройки отчета
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="gateLink"></param>
    /// <param name="variant1"></param>
    /// <param name="user1"></param>
    /// <returns></returns>
    public static ServerQueryResult GetReportSettings(string connectionString, string gateLink, string variant1, string user1,string squeryCode)
    {
        // Reads the report number as object_var of the gate row; repNum stays null when no gate
        // row or a NULL value is found, and it is spliced into later queries as text.
        object repObj = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                 "select object_var from gate where link=@link", new SqlParameter("@link", (object)gateLink ?? DBNull.Value));
        string repNum = repObj != null && repObj != DBNull.Value ? repObj.ToString() : null;
        string variant = variant1;
        // Turns the login name into the s_users uid; user holds the uid used in every later query,
        // while user1 keeps the login for the "user" table at the end.
        object userUid = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
            "SELECT top 1 uid from s_users where loginame=@login", new SqlParameter("@login", (object)user1 ?? ""));
        string user = userUid != null && userUid != DBNull.Value ? userUid.ToString() : null;

        // Finds the class code of the object behind the object_var whose CODE equals squeryCode,
        // going from object_var.object to s_objects.code.
        object tableObj = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
            "SELECT top 1 code from s_objects where link=(select top 1 object FROM OBJECT_VAR WHERE CODE=@code)",
            new SqlParameter("@code", (object)squeryCode ?? ""));
        string tableObjCode = tableObj != null && tableObj != DBNull.Value ? tableObj.ToString() : null;
        // The SQUERY_ prefix of the class code selects the SQUERY tables and procedures, and only
        // when the lookup finds nothing is squeryCode's own prefix tested; for example a class
        // code SQUERY_REPORT gives true, and a missing lookup with squeryCode "SQUERY_X" also
        // gives true.
        bool isSquery = tableObjCode != null ? tableObjCode.StartsWith("SQUERY_") : squeryCode.StartsWith("SQUERY_");
        
        // Runs before the objects are loaded so that the user's personal filter already exists and
        // matches the standard filter list when the stored procedure reads it.
        FixOtbors(isSquery, repNum, user, connectionString);

        DataSet ds = GetVariantList(repNum, connectionString);
        
        // The SQUERY_USER_VARIANT_USE flag is a property value of the report object; a missing row
        // is treated as "0", so variants are then never created automatically.
        string allowCreateVariant = SqlCommon.GetScalar(connectionString,
            string.Format("select value from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_USE_VARIANT')", 
            repNum));
        if (allowCreateVariant == null) allowCreateVariant = "0";
        // A first variant is created only when the report has none and the flag is "1"; the list
        // is reloaded so the new variant shows up in the variants table sent to the client.
        if (ds.Tables[0].Rows.Count == 0 && allowCreateVariant == "1")
        {
            variant = createVariant(repNum, user, connectionString);
            ds = GetVariantList(repNum, connectionString);
        }

        //получаем пользовательский вариант если есть
        string personalVariantLink = SqlCommon.GetScalar(connectionString,
            string.Format("select value from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_USER_VARIANT') and users={1}", 
            repNum, user));

        // Reads the per-user bit NASTR_REPORT_EDIT_VARIANT through get_val_1; only the string "1"
        // enables creating a personal variant below.
        string editVariantSetting = SqlCommon.GetScalar(connectionString, string.Format("exec get_val_1 'NASTR_REPORT_EDIT_VARIANT', 'BIT_VALUE',{0}", user));

        // The count stays "0" when there is no stored personal variant link, so a missing link and
        // a link whose object_var row no longer exists are handled the same way by the check
        // below.
        string personalVariantCount = "0";
        if (personalVariantLink != null)
            personalVariantCount = SqlCommon.GetScalar(connectionString,
                string.Format("select count(*) from object_var where link={0}", personalVariantLink));

        //если нет личного варианта, но есть признак переключения на другой вариант
        if (variant == null || variant == "null" || variant == "")
        {
            // Reached only when the caller sent no variant (null, the literal "null" or an empty
            // string) and the user has no valid personal variant.
            if (personalVariantLink == null || personalVariantCount == "0")
            {
                if (allowCreateVariant == "1" && editVariantSetting == "1")
                {
                    // Searches the variant list for a variant owned by this user; the loop does
                    // not stop, so if several match, the last row in USER_NAME, VAR_NAME order
                    // wins.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["users"] != DBNull.Value)
                            if (dr["users"].ToString().Trim() == user)
                            {
                                variant = dr["link"].ToString();
                            }
                    }
                    // When the user owns no variant, one is created and the list reloaded; the
                    // returned link becomes the chosen variant.
                    if (variant == null || variant == "null" || variant == "")
                    {
                        //то создаем его
                        variant = createVariant(repNum, user, connectionString);

                        ds = GetVariantList(repNum, connectionString);
                    }
                }
            }
        }
        // Exec_m_get_squery_objects fills every result set of the procedure; Tables[0] becomes
        // "obj" and Tables[1] is later searched for property rows with link_up, prop_code and
        // value columns.
        DataSet myDS = new DataSet();
        Exec_m_get_squery_objects(user, myDS, repNum, isSquery, connectionString);
        
        // The variants table is copied because a DataTable can belong to only one DataSet, and
        // Tables.Add throws for a table still owned by ds.
        myDS.Tables.Add(ds.Tables[0].Copy());
        // Each object of class SQUERY_LINK_TREE gets its own table of tree nodes below.
        DataRow[] drr = myDS.Tables[0].Select("obj_code='SQUERY_LINK_TREE'");
        // Global setting NASTR_TREE_GROUP_RELATION; any value other than "0" (after trimming)
        // switches to the query that limits child nodes to the user's group from sysusers.
        object treeGroupRelation = SqlHelper.ExecuteScalar(connectionString,
                                          CommandType.Text,
                                          "select dbo.get_val('NASTR_TREE_GROUP_RELATION', 'BIT_VALUE', 0)");
        foreach (DataRow r in drr)
        {
            // Default tree query: the object that the tree row's link_state points to, plus every
            // object whose link_self is that same object.
            string sarr =
                string.Format(
                    "SELECT LINK, NAME,object,link_state FROM OBJECT_VAR WHERE LINK=(SELECT LINK_STATE FROM OBJECT_VAR WHERE LINK={0}) OR LINK_SELF=(SELECT LINK_STATE FROM OBJECT_VAR WHERE LINK={0})",
                    r["link"]);

            if (treeGroupRelation != null && treeGroupRelation != DBNull.Value &&
                treeGroupRelation.ToString().Trim() != "0")
            {
                // Group-restricted form: the tree object itself, plus children of its state object
                // whose users column equals the gid of this user in sysusers.
                sarr =
                    string.Format(
                        "SELECT LINK, NAME,object,link_state FROM OBJECT_VAR ov WHERE (LINK= {0} OR (LINK_SELF=(SELECT LINK_STATE FROM OBJECT_VAR WHERE LINK={0}))and users=(select gid from sysusers where uid={1}))",
                        r["link"],
                        user);
            }
            DataSet tds = SqlHelper.ExecuteDataset(connectionString,
                                                   CommandType.Text,
                                                   sarr);


            // The client finds a tree's nodes by name, e.g. tree object link 512 gives table
            // "T512".
            tds.Tables[0].TableName = "T" + r["link"];
            myDS.Tables.Add(tds.Tables[0].Copy());
        }


        // DictParam gets one untyped row per filter, holding the filter link and the dictionary's
        // CLOSE_CODE and OPEN_CODE values.
        myDS.Tables.Add("DictParam");
        myDS.Tables["DictParam"].Columns.Add("link");
        myDS.Tables["DictParam"].Columns.Add("closecode");
        myDS.Tables["DictParam"].Columns.Add("opencode");


        // Filter objects are SQUERY_OTBOR or SQUERY_USER_OTBOR for SQUERY reports, and any class
        // starting with OTBOR_QUERY_ otherwise.
        if (isSquery)
            drr = myDS.Tables[0].Select("obj_code='SQUERY_OTBOR' or obj_code='SQUERY_USER_OTBOR'");
        else
            drr = myDS.Tables[0].Select("obj_code like 'OTBOR_QUERY_%'");

        foreach (DataRow r in drr)
        {
            string sarr;

            // The filter's stored records go into a table named "O" plus the filter link, e.g.
            // filter 640 gives "O640".
            sarr = string.Format("SELECT * FROM OBJECT_VAR_RECORDS WHERE LINK_UP={0}", r["link"]);
            DataSet tds = SqlHelper.ExecuteDataset(connectionString,
                                                   CommandType.Text,
                                                   sarr);


            tds.Tables[0].TableName = "O" + r["link"];
            myDS.Tables.Add(tds.Tables[0].Copy());

            // Array order matches the DictParam columns link, closecode, opencode.
            object[] objs = new object[3];
            objs[0] = r["link"];

            DataRow[] arrRows;

            // The dictionary code is the filter's SQUERY_OTBOR_DICTIONARY property for SQUERY
            // reports and QUERY_OTBOR_DICTIONARY_CODE otherwise, read from the property table
            // Tables[1].
            if (isSquery)
                arrRows = myDS.Tables[1].Select(string.Format("link_up={0} and prop_code='SQUERY_OTBOR_DICTIONARY'",
                                                              r["link"])); //В записям данного отбора задано свойство "конкретный справочник"
            else
                arrRows = myDS.Tables[1].Select(string.Format("link_up={0} and prop_code='QUERY_OTBOR_DICTIONARY_CODE'",
                                                              r["link"]));

            // If no dictionary property row exists, DictCode stays empty and both get_val lookups
            // still run with that code.
            string DictCode = "";
            if (arrRows.Length > 0) DictCode = arrRows[0]["value"].ToString();

            // A SELECT of a scalar function always yields one row, and a NULL result arrives as
            // DBNull.Value, whose ToString gives an empty string instead of throwing.
            string closecode =
                SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                        string.Format("select dbo.get_val('{0}','CLOSE_CODE',null)", DictCode)).
                    ToString();
            string opencode =
                SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                        string.Format("select dbo.get_val('{0}','OPEN_CODE',null)", DictCode)).ToString(); ;

            objs[1] = closecode;
            objs[2] = opencode;

            myDS.Tables["DictParam"].Rows.Add(objs);
        }


        // The "user" table carries one row: the uid in link and the login name in name.
        myDS.Tables.Add("user");
        myDS.Tables["user"].Columns.Add("link");
        myDS.Tables["user"].Columns.Add("name");
        DataRowCollection drc = myDS.Tables["user"].Rows;
        {
            object[] objs = new object[2];
            objs[0] = user;
            objs[1] = user1;
            drc.Add(objs);

            if (myDS != null)
            {
                // Utils.SerializeAndCompress packs every table added above into the byte array
                // carried by the success result.
                byte[] serializedException = Utils.SerializeAndCompress(myDS);
                return new ServerQueryResult(serializedException, true);                
            }
            else
            {
                string exception = "Ошибка получения настроек отчета ";
                if (myDS == null)
                {
                    exception += ". Датасет пуст";
                }
                else
                {
                    exception += ". Получено таблиц:" + myDS.Tables.Count + "(";
                    foreach (DataTable dt in myDS.Tables)
                    {
                        exception += dt.TableName + ",";
                    }
                    exception = exception.Substring(0, exception.Length - 1) + ")";
                }
                Logger.Error(string.Format("{0} {1} {2}", exception, connectionString, string.Format("exec ISV_get_squery_variants {0},null,{1}",repNum,variant)));
                return new ServerQueryResult(null, false, "", exception);
            }
        }
    }

    /// <summary>
    /// Loads one variant through ISV_get_squery_variants, then adds record tables for the filters,
    /// preferring the variant owner's filter records and falling back to the current user's own
    /// copy of the same standard filter.
    /// </summary>
    public static ServerQueryResult GetReportVariant(string connectionString, string link,string variant, string user)
    {
        DataSet dsr = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                                                  "exec ISV_get_squery_variants @link,null,@variant",
                                                  new SqlParameter("@link", (object)link ?? DBNull.Value),
                                                  new SqlParameter("@variant", (object)variant ?? DBNull.Value));
//запрос варианта отчета
        DataRow[] drr = dsr.Tables[0].Select("obj_code='SQUERY_USER_VARIANT'");
        // Expects at least one SQUERY_USER_VARIANT row; its users value is the variant owner,
        // whose filters are taken as the base list.
        string userVar = drr[0]["users"].ToString();
        DataRow[] userOtbor = dsr.Tables[0].Select("obj_code='SQUERY_USER_OTBOR' and users=" + userVar);
        // The current user's own filter copies; when there are none, the else branch creates them
        // first.
        DataRow[] currentUserOtbor = dsr.Tables[0].Select("obj_code='SQUERY_USER_OTBOR' and users=" + user);
        if (currentUserOtbor.Length > 0)
        {
            // For each owner filter with records, those records are added as "O" plus the owner
            // filter link.
            foreach (DataRow r in userOtbor)
            {
                string sarr;
                sarr = string.Format("SELECT * FROM OBJECT_VAR_RECORDS WHERE LINK_UP={0}", r["link"]);
 //проверка пользовательского фильтра по данным
                DataSet tds = SqlHelper.ExecuteDataset(connectionString,
                                                      CommandType.Text,
                                                      sarr);
                
            //если данных нет
                if (tds.Tables[0].Rows.Count == 0)
                {
                    // An empty owner filter is replaced by the current user's filter pointing at
                    // the same standard filter through link_state; for example owner filter 700
                    // and user filter 810 both with link_state 300 give table "O810".
                    foreach (DataRow ur in currentUserOtbor)
                    {
                        if (ur["link_state"].ToString()==r["link_state"].ToString())
                        {
                            sarr = string.Format("SELECT * FROM OBJECT_VAR_RECORDS WHERE LINK_UP={0}", ur["link"]);
                            tds = SqlHelper.ExecuteDataset(connectionString,
                                                      CommandType.Text,
                                                      sarr);
                            tds.Tables[0].TableName = "O" + ur["link"];
                            dsr.Tables.Add(tds.Tables[0].Copy());
                        }
                    }
                }
            
                else
            {
                tds.Tables[0].TableName = "O" + r["link"];
                dsr.Tables.Add(tds.Tables[0].Copy());
            }
            }
        }
        else
        {
            // Creates the user's SQUERY_USER_OTBOR copies under this variant from the report's
            // standard filters, then reloads the variant so the new rows appear in
            // currentUserOtbor.
            createUserOtborsForVariants(user, connectionString, link, variant);

            dsr = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                                                  "exec ISV_get_squery_variants @link,null,@variant",
                                                  new SqlParameter("@link", (object)link ?? DBNull.Value),
                                                  new SqlParameter("@variant", (object)variant ?? DBNull.Value));
//запрос варианта отчета
            userOtbor = dsr.Tables[0].Select("obj_code='SQUERY_USER_OTBOR' and users=" + userVar);
            // userVar still holds the owner read from the first call; the loop below repeats the
            // same owner-first, user-fallback rule.
            currentUserOtbor = dsr.Tables[0].Select("obj_code='SQUERY_USER_OTBOR' and users=" + user);
            foreach (DataRow r in userOtbor)
            {
                string sarr;
                sarr = string.Format("SELECT * FROM OBJECT_VAR_RECORDS WHERE LINK_UP={0}", r["link"]);
 //проверка пользовательского фильтра по данным
                DataSet tds = SqlHelper.ExecuteDataset(connectionString,
                                                      CommandType.Text,
                                                      sarr);
                
            //если данных нет
                if (tds.Tables[0].Rows.Count == 0)
                {
                   foreach (DataRow ur in currentUserOtbor)
                    {
                        if (ur["link_state"].ToString()==r["link_state"].ToString())
                        {
                            sarr = string.Format("SELECT * FROM OBJECT_VAR_RECORDS WHERE LINK_UP={0}", ur["link"]);
                            tds = SqlHelper.ExecuteDataset(connectionString,
                                                      CommandType.Text,
                                                      sarr);
                            tds.Tables[0].TableName = "O" + ur["link"];
                            dsr.Tables.Add(tds.Tables[0].Copy());
                        }
                    }
                }
            
                else
            {
                tds.Tables[0].TableName = "O" + r["link"];
                dsr.Tables.Add(tds.Tables[0].Copy());
            }
            }
        }


        
        // Success needs at least two tables in dsr, which is the procedure output plus any added
        // "O" tables.
        if (dsr != null && dsr.Tables.Count >= 2)
            {
                byte[] serializedException = Utils.SerializeAndCompress(dsr);
                return new ServerQueryResult(serializedException, true);                
            }
            else
            {
                string exception = "Ошибка получения варианта отчета ";
                if (dsr == null)
                {
                    exception += ". Датасет пуст";
                }
                else
                {
                    // The message lists the table count and names, e.g. a single table named Table
                    // gives "1(Table)" once the trailing comma is cut off below.
                    exception += ". Получено таблиц:" + dsr.Tables.Count + "(";
                    foreach (DataTable dt in dsr.Tables)
                    {
                        exception += dt.TableName + ",";
                    }
                    exception = exception.Substring(0, exception.Length - 1) + ")";
                }
                // Logs the message together with the procedure call text that reproduces the
                // request.
                Logger.Error(string.Format("{0} {1} {2}", exception, connectionString, string.Format("exec ISV_get_squery_variants {0},null,{1}",link,variant)));
                return new ServerQueryResult(null, false, "", exception);
            }
    }

    /// <summary>
    /// Обработка и сохранение значений из контроллов на клиенте
    /// </summary>
    /// <param name="repNum">ссылка на отчет</param>
    /// <param name="connectionString"></param>
    /// <param name="user"></param>
    /// <param name="rc"></param>
    /// <param name="nastrValues">Массив с настройками от клиента</param>
    static void saveNastrs(string repNum, string connectionString, string user,
    Allabex.Reports.ReportControls rc, string[] nastrValues)
    {
        // Any array whose length differs from eleven is ignored without saving anything; the
        // positions below are fixed.
        if (nastrValues.Length != 11) return;
        string checkedStr = nastrValues[0];
        string dicts = nastrValues[1];
        string links = nastrValues[2];
        string _otbor = nastrValues[3];
        string trees = nastrValues[4];
        string treesList = nastrValues[5];
        string params1 = nastrValues[6];
        string DE = nastrValues[7];
        string controls = nastrValues[8];
        string paramName = nastrValues[9];
        string paramValue = nastrValues[10];
        
        string checkedStr1 = checkedStr;
        string dicts1 = dicts;
        // Control codes arriving as "Datex..." are rewritten to "Date_..." before they are matched
        // against report control codes.
        if (dicts1 != null) dicts1 = dicts1.Replace("Datex", "Date_");
        string dicts1Temp;
        string links1 = links;
        string params2 = ""; string params3 = "";
        string trees1 = trees;
        string treesList1 = treesList;

        // Trailing commas are dropped so that the later Split(',') does not yield an empty
        // selection.
        if (params1 != null) params1 = params1.TrimEnd(',');

        if ((paramName == null)) paramName = "";
        if ((paramValue == null)) paramValue = "";
        //первым делом определяем значения записей отборов.
        if (paramName != "" && paramValue != "")
        {
            // Entries at the same index in the three arrays describe one filter; for example
            // paramName "5,6$$", paramValue "DICT_A^x|15$DICT_B|22$" and trees "a=100$b=200" give
            // saveOtbors1("DICT_A","100","5,6","15") and saveOtbors1("DICT_B","200","","22").
            string[] checkedStrs = paramName.Substring(0, paramName.Length - 1).Split('$');
            string[] dicts_ = paramValue.TrimEnd('$').Split('$');
            string[] params_ = trees1.Split('$');
            for (int i = 0; i < dicts_.Length; i++)
            {

                if (dicts_[i] != "")
                {
                    string[] dicts1_ = dicts_[i].Split('|');
                    // params3 collects one value per filter, the filter link when records are
                    // given and "0" otherwise; the example above gives "15,0" after the trim
                    // below.
                    if (checkedStrs[i]!="") params3 = params3 + dicts1_[1] + ",";
                    else params3 += "0,";
                    // Without a second '|' part the filter link is passed as null, and saveOtbors1
                    // then writes nothing.
                    if (dicts1_.Length>1)
                    {
                        // The dictionary code is taken before any '^', and the value after the
                        // first '=' of the matching trees entry.
                        saveOtbors1(dicts1_[0].Split('^')[0],
                                    params_[i].Split('=')[1],
                                    checkedStrs[i],
                                    dicts1_[1],
                                    connectionString,
                                    user);
                    }
                    else
                    {
                        saveOtbors1(dicts1_[0].Split('^')[0],
                                    params_[i].Split('=')[1],
                                    checkedStrs[i],
                                    null,
                                    connectionString,
                                    user);
                    }
                }
            }
        }

        params3 = params3.TrimEnd(',');

        if (links1 != null)
        {
            // Each item is split at its last underscore into "prefix*suffix", e.g. "REP_CTRL_12$"
            // becomes "REP_CTRL*12", producing code*value pairs like the other sources.
            string[] param_5 = links1.TrimEnd('$').Split('$');
            foreach (string s in param_5)
            {
                if (s != null && s != "")
                {
                    string paramLnk = s.Substring(0, s.LastIndexOf('_')),
                           PnameTr = s.Substring(s.LastIndexOf('_') + 1);
                    params2 +=
                        paramLnk + "*" + PnameTr + "$";
                }
            }
            params2 = params2.TrimEnd('$');
        }

        if (checkedStr1 == null) checkedStr1 = "";
        if (dicts1 == null) dicts1 = "";
        if (params2 == null) params2 = "";
        if (params3 == null) params3 = "";
        if (params1 == null) params1 = "";
        if (DE == null) DE = "";
        ReportControls rcc = rc;
        // Without report controls the method ends here, after the filter records have already been
        // written.
        if (rcc == null) return;

        if (params1 != "")
        {
            // Selected links and names are matched to rcc.Trees() by position, e.g. "10,20" with
            // "North|South" sets tree 0 to 10/North and tree 1 to 20/South; only enabled trees are
            // written.
            string[] ddds = params1.Trim('$').Split(',');
            string[] nals = treesList1.Trim('$').Split('|');
            for (int i = 0; i < ddds.Length; i++)
            {
                ReportTree rt = rcc.Trees().GetValue(i) as ReportTree;
                rt.SelectedLink=Convert.ToInt32(ddds[i]);
                rt.SelectedName=nals[i];
                if (rt.Enabled)
                    saveTree(rt, connectionString);
            }
        }
        
        // dicts1Temp is a '$'-separated list of code*value pairs; checkedStr1 and dicts1 are
        // joined with no separator added, and DE turns "a=1,b=2" into "a*1$b*2".
        if (params2 != "")
        {
            dicts1Temp =
                (checkedStr1 + dicts1 + params2 + '$' + DE.Replace('=', '*').Replace(',', '$')).TrimEnd('$');
        }
        else
        {
            dicts1Temp =
                (checkedStr1 + dicts1 + DE.Replace('=', '*').Replace(',', '$')).TrimEnd('$');
        }

        if (rcc != null)
        {
            // Every control is checked against every pair; codes match case-insensitively, and
            // only controls whose Save() is true take a value.
            foreach (ReportCommonControl rccc in rcc.CommonControls())
            {
                foreach (string s in dicts1Temp.Split('$'))
                {
                    if (rccc.Code().ToLower() == s.Split('*')[0].ToLower() && rccc.Save())
                    {
                        string PValue = s.Split('*')[1];
                        // Checkbox values are stored as one of two fixed labels: "true" (any case)
                        // gives the first, anything else the second.
                        if (rccc.ControlType().ToUpper().Trim() == "CHECKBOX")
                        {
                            if (PValue.ToLower().Trim() == "true") PValue = "Вкл."; else PValue = "Выкл.";
                        }
                        // Option groups send a zero-based index and combo boxes a one-based index
                        // into the comma-separated Source, so with Source "Day,Month,Year" and
                        // value "2" an option group stores "Year" and a combo box "Month".
                        if (rccc.ControlType().ToUpper().Trim() == "OPTIONGROUP")
                        {
                            string[] dddd = rccc.Source().Split(',');
                            PValue = dddd[Convert.ToInt32(PValue)];
                        }
                        if (rccc.ControlType().ToUpper().Trim() == "COMBOBOX")
                        {
                            string[] dddd = rccc.Source().Split(',');
                            PValue = dddd[Convert.ToInt32(PValue) - 1];
                        }
                        // The value is written against the control's SelectedLink for this user,
                        // and only for enabled controls.
                        if (rccc.Enabled) saveControl(rccc.SelectedLink(), PValue, user, connectionString);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Сохраняем записи отборов
    /// </summary>
    /// <param name="dict">код словаря</param>
    /// <param name="val">код отбора</param>
    /// <param name="links">ссылки записей отборов</param>
    /// <param name="otbor"></param>
    /// <param name="connectionString"></param>
    /// <param name="user"></param>
    public static void saveOtbors1(string dict, string val, string links, string otbor, string connectionString, string user)
    {
        // A null filter link leaves the filter untouched.
        if (otbor != null)
        {
            // Follows the chain user filter, its link_self parent, that parent's object class, and
            // reads the class code; codes without the SQUERY_ prefix select the QUERY_ property
            // names below.
            string s = SqlHelper.ExecuteScalar(connectionString, CommandType.Text, "select code from s_objects where link=(select object from object_var where link=(select link_self from object_var where link=@otbor))", new SqlParameter("@otbor", otbor)).ToString();
            bool isQuery = !s.StartsWith("SQUERY_");
            string filter_1 = "";
            int z = 0;
            string useroth = otbor;
            // The record list is replaced, not merged: all records are deleted first and each
            // comma-separated link is added again, so an empty links string leaves the filter
            // empty.
            clearOVR(useroth, connectionString);
            if (links != "")
            {
                string[] param_12 = links.Split(',');
                for (int i = 0; i < param_12.Length; i++)
                {
                    z++;
                    addOVR(useroth, param_12[i], connectionString);
                }
            }
            // The check flag becomes "1" when at least one record was added, or always for
            // DICTIONARY_PERSONAL_ACCOUNT; otherwise it is written as an empty string.
            if (z > 0 || dict.ToUpper().Trim() == "DICTIONARY_PERSONAL_ACCOUNT") filter_1 = "1";

            if (isQuery)
            {

                int count1 = 0;
                // Each property is updated if a row exists for this filter, otherwise inserted
                // with the user as owner; the value and check properties follow the same pattern.
                count1 = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                    string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='QUERY_OTBOR_VALUE')", useroth, val)));
                if (count1 > 0)
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                        string.Format("update object_var_values set value=@val where link_up={0} and property=(select link from s_objects where code='QUERY_OTBOR_VALUE')", useroth),
                        new SqlParameter("@val", (object)val ?? ""));
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                        string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='QUERY_OTBOR_VALUE'),@val,{1}", useroth, user),
                        new SqlParameter("@val", (object)val ?? ""));
                }

                count1 = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                     string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='QUERY_OTBOR_CHECK')", useroth, val)));
                if (count1 > 0)
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                                            string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select top 1 link from s_objects where code='QUERY_OTBOR_CHECK')", useroth, filter_1));
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                                              string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='QUERY_OTBOR_CHECK'),'{1}',{2}", useroth, filter_1, user));
                }
            }
            else
            {
                int count1 = 0;
                // The same update-or-insert pair, using the SQUERY_OTBOR_VALUE and
                // SQUERY_OTBOR_CHECK properties.
                count1 = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                    string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_VALUE')", useroth, val)));
                if (count1 > 0)
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                        string.Format("update object_var_values set value=@val where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_VALUE')", useroth),
                        new SqlParameter("@val", (object)val ?? ""));
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                        string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='SQUERY_OTBOR_VALUE'),@val,{1}", useroth, user),
                        new SqlParameter("@val", (object)val ?? ""));
                }

                count1 = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                     string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_CHECK')", useroth, val)));
                if (count1 > 0)
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                                            string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_CHECK')", useroth, filter_1));
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                                              string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='SQUERY_OTBOR_CHECK'),'{1}',{2}", useroth, filter_1, user));
                }
            }
        }
    }
    /// <summary>
    /// Обновляем включения/исключения значений отборов
    /// </summary>
    /// <param name="link"></param>
    /// <param name="val"></param>
    /// <param name="user"></param>
    /// <param name="connectionString"></param>
    public static void saveControl(int link, string val, string user, string connectionString)
    {
        // Writes the SQUERY_NASTR_VALUE property of one control for one user, updating the
        // existing row when the count is not "0" and inserting one otherwise.
        string count = SqlCommon.GetScalar(connectionString, string.Format("select count(*) from object_var_values where link_up={0} and users={1} and property=(select link from s_objects where code='SQUERY_NASTR_VALUE')", link, user));
        if (count == "0")
        {
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                       string.Format("insert into object_var_values(link_up,users,value, property) select {0},{1},@val,(select link from s_objects where code='SQUERY_NASTR_VALUE')", link, user),
                       new SqlParameter("@val", (object)val ?? ""));
        }
        else
        {
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("update object_var_values set value=@val where link_up={0} and users={1} and property=(select link from s_objects where code='SQUERY_NASTR_VALUE')", link, user),
                       new SqlParameter("@val", (object)val ?? ""));
        }
    }
    /// <summary>
    /// очищает запись отбора
    /// </summary>
    /// <param name="link"></param>
    /// <param name="connectionString"></param>
    public static void clearOVR(string link, string connectionString)
    {
        // Removes every record of one filter; callers pair it with addOVR to rewrite a record
        // list.
        SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, "delete from object_var_records where link_up=@link",
            new SqlParameter("@link", (object)link ?? DBNull.Value));
    }

    /// <summary>
    /// добавляет запись в отбор
    /// </summary>
    /// <param name="link"></param>
    /// <param name="rec"></param>
    /// <param name="connectionString"></param>
    public static void addOVR(string link, string rec, string connectionString)
    {
        // Adds one record link to a filter's record list; duplicates are not checked here.
        SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, "insert into object_var_records (LINK_UP,RECORD) values (@link,@rec)",
            new SqlParameter("@link", (object)link ?? DBNull.Value), new SqlParameter("@rec", (object)rec ?? DBNull.Value));
    }
    
    /// <summary>
    /// Создает пользовательские варианты отборов
    /// </summary>
    /// <param name="repNum"></param>
    /// <param name="user"></param>
    /// <param name="connectionString"></param>
    private static void createUserOtborsForVariants(string user, string connectionString, string repNum,
                                           string variant)
    {
        // For each standard SQUERY_OTBOR filter of the report, in name order, it creates a
        // SQUERY_USER_OTBOR child of the variant owned by the user, with link_state pointing back
        // to the standard filter.
        string userFilter = user;
        DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
        string.Format("select * from object_var where link_self={0} and object=(select link from s_objects where code='SQUERY_OTBOR') order by name",
        repNum));
        string userOtbor = SqlHelper.ExecuteScalar(connectionString, CommandType.Text, "select link from s_objects where code='SQUERY_USER_OTBOR'").ToString();
        string otborFilter = SqlHelper.ExecuteScalar(connectionString, CommandType.Text, "select link from s_objects where code='SQUERY_OTBOR_CHECK'").ToString();
        string otborValue = SqlHelper.ExecuteScalar(connectionString, CommandType.Text, "select link from s_objects where code='SQUERY_OTBOR_VALUE'").ToString();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format(
                                                                             "insert into object_var (object,name,orders,users,link_self,link_state)values({0},'{1}',{2},{3},{4},{5})",
                                                                             userOtbor, dr["name"], dr["orders"], userFilter, variant, dr["link"]));
            // ExecuteScalar returns the first column of the first row, so this read-back relies on
            // that column of object_var being the new object's link.
            string itemLink =
                SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                        string.Format(
                                            "select * from object_var where link_self={0} and link_state={1} and users={2}",
                                            variant, dr["link"], userFilter)).ToString();
            // Each new copy starts with empty check and value properties owned by the user.
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var_values (link_up,property,value,users)values({0},{1},'',{2})",
                                 itemLink, otborFilter, userFilter));
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var_values (link_up,property,value,users)values({0},{1},'',{2})",
                                     itemLink, otborValue, userFilter));
            // The standard filter's records are copied into the new filter after clearing any
            // records already under that link.
            DataSet ds1 = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var_records where link_up={0}", dr["link"]));
            clearOVR(itemLink, connectionString);
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                addOVR(itemLink, dr1["record"].ToString(), connectionString);
            }
        }
    }
    /// <summary>
    /// Загружаем общие настройки отчета
    /// </summary>
    /// <param name="user"></param>
    /// <param name="myDS"></param>
    /// <param name="repNum"></param>
    /// <param name="isSquery"></param>
    /// <param name="connectionString"></param>
    private static void Exec_m_get_squery_objects(string user, DataSet myDS, string repNum, bool isSquery, string connectionString)
    {
        // Fills the caller's DataSet with every result set of the object procedure,
        // m_get_squery_objects for SQUERY reports and M_GET_QUERY_OBJ_PROP otherwise, with repNum
        // and user passed as text.
        SqlDataAdapter sda = new SqlDataAdapter();
        SqlCommand sc = new SqlCommand();
        sc.Connection = new SqlConnection(connectionString);
#pragma warning disable 612,618
        sc.CommandTimeout = NorveVia.Lib.cmdTimeout;
#pragma warning restore 612,618
        if (isSquery) sc.CommandText = "exec m_get_squery_objects " + repNum + "," + user;
        else sc.CommandText = "exec M_GET_QUERY_OBJ_PROP " + repNum + "," + user;
        sc.CommandType = CommandType.Text;
        // The connection is opened here and closed only after Fill returns, so an exception during
        // Fill skips the Close call.
        sc.Connection.Open();
        sda.SelectCommand = sc;
        sda.Fill(myDS);
        // GetReportSettings relies on positions: Tables[0] holds objects with obj_code and link,
        // and Tables[1] holds property rows.
        myDS.Tables[0].TableName = "obj";
        sc.Connection.Close();
    }

    /// <summary>
    /// Варианты отчета с именами их пользователей: таблица "variants"
    /// </summary>
    private static DataSet GetVariantList(string repNum, string connectionString)
    {
        // Collects the report's SQUERY_USER_VARIANT objects into #T_SPISOK, first dropping any
        // copy left on the connection, and labels each with "name (login)" cut to 254 characters,
        // e.g. "Admin (adm)".
        DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                    string.Format("IF NOT OBJECT_ID('tempdb..#T_SPISOK') IS NULL DROP TABLE #T_SPISOK " +
"SELECT CONVERT(INT,OV.LINK) AS LINK,LEFT(OV.NAME,254) AS VAR_NAME,OV.USERS,CONVERT(VARCHAR(254),NULL) AS USER_NAME INTO #T_SPISOK FROM OBJECT_VAR OV WHERE OV.OBJECT=(select dbo.obj_id('SQUERY_USER_VARIANT')) AND OV.LINK_SELF="+repNum+ " " +
"UPDATE #T_SPISOK SET USER_NAME=LEFT(LTRIM(RTRIM(ISNULL(U.NAME,'')+' ('+ISNULL(S.NAME,'')+')')),254) FROM #T_SPISOK T,S_USERS U,SYSUSERS S WHERE T.USERS=U.UID AND T.USERS=S.UID " +
"SELECT * FROM #T_SPISOK ORDER BY USER_NAME,VAR_NAME DROP TABLE #T_SPISOK",repNum));
        ds.Tables[0].TableName = "variants";
        return ds;
    }

    /// <summary>
    /// Создаем новый вариант отчета
    /// </summary>
    /// <param name="repNum"></param>
    /// <param name="user"></param>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    private static string createVariant(string repNum, string user, string connectionString)
    {
        // IsvSqueryCreateVariant returns the new variant link in @resVar, and the trailing select
        // turns it into the scalar result.
        return SqlCommon.GetScalar(connectionString, string.Format("declare @resVar int exec IsvSqueryCreateVariant 1,{0},{1},null,null,@resVar output select @resVar", repNum, user));
    }
    /// <summary>
    /// Проверяем настройки отборов
    /// Если отборов не существует, создаем стандартные в соответствии с описанием запроса
    /// Затем проверяем индивидуальные настройки отборов
    /// Если индивидуальных отборов не существует, создаем идентичные стандартным, но с привязкой к пользователю
    /// Если индивидуальные отборы есть - проверяем соответствие списка отборов.
    /// Если отборы не совпадают, удаляем индивидуальные отборы и заново их создаем на основе стандартных.
    /// </summary>
    /// <param name="isSquery"></param>
    /// <param name="repNum"></param>
    /// <param name="user"></param>
    /// <param name="connectionString"></param>
    private static void FixOtbors(bool isSquery, string repNum, string user, string connectionString)
    {
        // Checks the user's newest personal filter (highest orders); while it differs from the
        // standard list it is deleted and the next newest one is checked, and if none is left a
        // fresh copy is created.
        if (!isSquery)
        {
            object userFilter = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                                  string.Format(
                                                      "select top 1 link from object_var where link_self={1} and object = (select link from s_objects where code like 'QUERY_OTBORS')and users={0} order by orders desc",
                                                      user, repNum));

            bool M_GENFILTER1 = true;
            // The loop ends because each pass either deletes the current filter or clears the flag
            // when a matching one is found.
            while ((userFilter != null) & M_GENFILTER1)
            {
                if (!UFequalSF(userFilter.ToString(), connectionString, repNum))
                {
                    deleteUF(userFilter.ToString(), connectionString);
                }
                else
                {
                    M_GENFILTER1 = false;
                }
                if (M_GENFILTER1)
                    userFilter = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                                    string.Format(
                                                        "select top 1 link from object_var where link_self={1} and object = (select link from s_objects where code like 'QUERY_OTBORS')and users={0} order by orders desc",
                                                        user, repNum));
            }
            if (userFilter == null)
            {
                userFilter = createUserFilter(user, connectionString, repNum);
            }
        }
        else
        {
            // The SQUERY branch follows the same rules with SQUERY_FILTER objects and the SQUERY
            // comparison, deletion and creation helpers.
            object userFilter = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                      string.Format(
                                          "select top 1 link from object_var where link_self={1} and object=(select link from s_objects where code='SQUERY_FILTER') and users={0} order by orders desc",
                                          user, repNum));
            bool M_GENFILTER1 = true;
            while ((userFilter != null) & M_GENFILTER1)
            {
                if (!UFequalSF1(userFilter.ToString(), connectionString, repNum))
                {
                    deleteUF1(userFilter.ToString(), connectionString);
                }
                else
                {
                    M_GENFILTER1 = false;
                }
                if (M_GENFILTER1)
                    userFilter = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                      string.Format(
                                          "select top 1 link from object_var where link_self={1} and object=(select link from s_objects where code='SQUERY_FILTER') and users={0} order by orders desc",
                                          user, repNum));
            }
            if (userFilter == null)
            {
                userFilter = createUserFilter1(user, connectionString, repNum);
            }
        }
    }
    /// <summary>
    /// создает пользовательский фильтр, если его нету
    /// </summary>
    /// <param name="user"></param>
    /// <returns></returns>
    private static string createUserFilter1(string user, string connectionString, string repNum)
    {
        // Creates an SQUERY_FILTER object with orders 1 owned by the user under the report, then
        // reads its link back as the newest one owned by this user.
        string userFilter = user;
        string link = SqlHelper.ExecuteScalar(connectionString, CommandType.Text, "select link from s_objects where code='SQUERY_FILTER'").ToString();
        SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format(
                                                                            "insert into object_var (object,name,orders,users,link_self)values({0},'Пользовательский фильтр',1,{2},{1})",
                                                                            link, repNum, userFilter));
        string targetLink = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                      string.Format(
                                          "select top 1 link from object_var where link_self={0} and object=(select link from s_objects where code='SQUERY_FILTER') and users={1} order by orders desc",
                                          repNum, userFilter)).ToString();
        // Each standard SQUERY_OTBOR gets a SQUERY_USER_OTBOR copy under the new filter, with
        // empty check and value properties and the same records.
        DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                                              string.Format(
                                                  "select * from object_var where link_self={0} and object=(select link from s_objects where code='SQUERY_OTBOR') order by name", repNum));
        string userOtbor = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                                   "select link from s_objects where code='SQUERY_USER_OTBOR'").
            ToString();
        string otborFilter = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                                     "select link from s_objects where code='SQUERY_OTBOR_CHECK'").ToString();
        string otborValue = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                                     "select link from s_objects where code='SQUERY_OTBOR_VALUE'").ToString();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format(
                                                                             "insert into object_var (object,name,orders,users,link_self,link_state)values({0},'{1}',{2},{3},{4},{5})",
                                                                             userOtbor, dr["name"], dr["orders"], user, targetLink, dr["link"]));
            // The read-back matches on parent and link_state only and, through ExecuteScalar,
            // takes the first column of the first row.
            string itemLink =
                SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                        string.Format(
                                            "select * from object_var where link_self={0} and link_state={1}",
                                            targetLink, dr["link"])).ToString();
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var_values (link_up,property,value,users)values({0},{1},'',{2})",
                                 itemLink, otborFilter, user));
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format("insert into object_var_values (link_up,property,value,users)values({0},{1},'',{2})",
                                     itemLink, otborValue, user));
            DataSet ds1 = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var_records where link_up={0}", dr["link"]));
            clearOVR(itemLink, connectionString);
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                addOVR(itemLink, dr1["record"].ToString(), connectionString);
            }
        }
        // Returns the new filter link.
        return targetLink;
    }


    /// <summary>
    /// Удаляет пользовательский фильтр
    /// </summary>
    /// <param name="link"></param>
    private static void deleteUF1(string link, string connectionString)
    {
        // Puts the link into #TEMP and passes the table name to M_DEL_STEP, which deletes from
        // OBJECT_VAR by LINK; ExecuteScalar is used even though no value is read.
        SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                string.Format(
                                    "create table #TEMP (link int) insert into #TEMP (link)values({0})  EXECUTE M_DEL_STEP 'OBJECT_VAR','LINK','#TEMP' DROP TABLE #TEMP",
                                    link));
    }
    /// <summary>
    /// Проверяет список отборов в варианте и отборах пользователя
    /// </summary>
    /// <param name="link"></param>
    /// <returns></returns>
    private static bool UFequalSF1(string link, string connectionString, string repNum)
    {
        // Both lists are ordered by name and compared by position: counts must match and the i-th
        // user filter's link_state must equal the i-th standard filter's link; for example
        // standard links 301, 302 against user link_states 301, 305 give false.
        bool res = true;
        DataSet squeryFilters = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                                                         string.Format(
                                                             "select * from object_var where link_self={0} and object=(select link from s_objects where code='SQUERY_OTBOR') order by name", repNum));
        DataSet userFilters = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                                                       string.Format(
                                                           "select * from object_var where link_self={0} order by name", link));
        if (userFilters.Tables[0].Rows.Count != squeryFilters.Tables[0].Rows.Count)
        {
            res = false;
        }
        else
        {

            for (int i = 0; i < userFilters.Tables[0].Rows.Count; i++)
            {
                if (userFilters.Tables[0].Rows[i]["link_state"].ToString().Trim() !=
                    squeryFilters.Tables[0].Rows[i]["link"].ToString().Trim())
                {
                    res = false;
                }
            }
        }
        return res;
    }
    /// <summary>
    /// Удаляет пользовательский фильтр
    /// </summary>
    /// <param name="userFilterLink"></param>
    private static void deleteUF(string userFilterLink, string connectionString)
    {
        // Same deletion through M_DEL_STEP, used for non-SQUERY filters.
        SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                                string.Format(
                                    "create table #TEMP (link int) insert into #TEMP (link)values({0})  EXECUTE M_DEL_STEP 'OBJECT_VAR','LINK','#TEMP' DROP TABLE #TEMP",
                                    userFilterLink));
    }


    /// <summary>
    ///  Проверяет список отборов в фильтре запроса и фильтре пользователя
    /// </summary>
    /// <param name="userFilterLink"></param>
    /// <param name="connectionString"></param>
    private static bool UFequalSF(string userFilterLink, string connectionString, string repNum)
    {
        // The standard list is the set of children of the report's QUERY_FILTER object; the
        // subquery expects exactly one such object.
        bool res = true;
        DataSet squeryFilters = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                                                         string.Format(
                                                             "select * from object_var where link_self=(select link from object_var where link_self={0} and object = (select link from s_objects where code like 'QUERY_FILTER')) order by object",
                                                             repNum));
        DataSet userFilters = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                                                       string.Format(
                                                           "select * from object_var where link_self={0} order by object",
                                                           userFilterLink));
        // Lists of different length differ; otherwise both are ordered by object class and
        // compared position by position on the object column only, so names and orders are not
        // compared.
        if (userFilters.Tables[0].Rows.Count != squeryFilters.Tables[0].Rows.Count)
        {
            res = false;
        }
        else
        {

            for (int i = 0; i < userFilters.Tables[0].Rows.Count; i++)
            {
                if (userFilters.Tables[0].Rows[i]["object"].ToString() != squeryFilters.Tables[0].Rows[i]["object"].ToString())
                {
                    res = false;
                }
            }
        }
        return res;
    }
    /// <summary>
    /// создает пользовательский фильтр, если его нету
    /// </summary>
    /// <param name="user"></param>
    /// <returns></returns>
    private static string createUserFilter(string user, string connectionString, string repNum)
    {
        // Creates a QUERY_OTBORS object owned by the user under the report, then copies every
        // child of the report's QUERY_FILTER object into it with the same object, name and orders.
        string userFilter = user;
        string link = SqlCommon.GetScalar(connectionString, "select link from s_objects where code='QUERY_OTBORS'").ToString();
        string targetLink = SqlCommon.GetScalar(connectionString, string.Format("select link from object_var where object=(select link from s_objects where code='QUERY_FILTER') and link_self={0}", repNum)).ToString();
        SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format(
                                                                             "insert into object_var (object,name,orders,users,link_self)values({0},'Пользовательский фильтр',1,{2},{1})",
                                                                             link, repNum, userFilter));
        string userFL = SqlCommon.GetScalar(connectionString, string.Format("select link from object_var where object=(select link from s_objects where code='QUERY_OTBORS') and link_self={0} and users={1}",
                                                                            repNum, userFilter)).ToString();
        DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var where link_self={0}", targetLink));
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, string.Format(
                                                                              "insert into object_var (object,name,orders,users,link_self)values({0},'{1}',{2},{3},{4})",
                                                                              dr["object"], dr["name"], dr["orders"], userFilter, userFL));
            // The copy is found again by matching all inserted columns, so two children with equal
            // object, name and orders would resolve to the same row.
            string userFLRecord =
                SqlCommon.GetScalar(connectionString, string.Format(
                                "select link from object_var where object={0} and name='{1}' and orders={2} and users={3} and link_self={4}"
                                , dr["object"], dr["name"], dr["orders"], userFilter, userFL)).ToString();
            DataSet ds1 = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, string.Format("select * from object_var_values where link_up={0}", dr["link"]));
            foreach (DataRow dr1 in ds1.Tables[0].Rows)
            {
                // Property values are copied without an owner, with single quotes doubled so the
                // text stays inside the SQL literal.
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                                          string.Format(
                                              "insert into object_var_values (link_up,property,value)values({0},{1},'{2}')",
                                              userFLRecord, dr1["property"], dr1["value"].ToString().Replace("'", "''")));
            }
            // Clears any records under the new copy; records of the standard children are not
            // copied.
            clearOVR(userFLRecord, connectionString);
        }
        return userFL; 
    }
    /// <summary>
    /// обновление настроек отчета
    /// </summary>
    /// <param name="variant"></param>
    /// <param name="user"></param>
    /// <param name="repNum"></param>
    /// <param name="connectionString"></param>
    static void saveVariant(string variant,string user,string repNum, string connectionString)
    {

        // Update-or-insert of the SQUERY_USER_VARIANT value for this report and user, with every
        // value passed as a parameter.
        DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text,
                       "select value from object_var_values where link_up =@repNum and property=(select top 1 link from s_objects where code='SQUERY_USER_VARIANT') and users=@user",
                       new SqlParameter("@repNum", (object)repNum ?? DBNull.Value), new SqlParameter("@user", (object)user ?? DBNull.Value));
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                       "update object_var_values set value=@variant where link_up =@repNum and property=(select top 1 link from s_objects where code='SQUERY_USER_VARIANT') and users=@user",
                       new SqlParameter("@repNum", (object)repNum ?? DBNull.Value), new SqlParameter("@user", (object)user ?? DBNull.Value),
                       new SqlParameter("@variant", (object)variant ?? ""));
        else
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                       "insert into object_var_values(link_up,property,users,value) select top 1 @repNum, link,@user,@variant from s_objects where code='SQUERY_USER_VARIANT'",
                       new SqlParameter("@repNum", (object)repNum ?? DBNull.Value), new SqlParameter("@user", (object)user ?? DBNull.Value),
                       new SqlParameter("@variant", (object)variant ?? ""));
    }
    /// <summary>
    /// Writes the selected tree link into every object_var_values row under the tree's LinkForSave,
    /// whatever their property.
    /// </summary>
    static void saveTree(Allabex.Reports.ReportTree rt, string connectionString)
    {
        SqlCommon.ExecNonQuery(connectionString,
                               string.Format("update object_var_values set value='{0}' where link_up={1}",
                                             rt.SelectedLink, rt.LinkForSave));
    }

    /// <summary>
    /// загружает список для построения дерева детализации
    /// </summary>
    /// <param name="lnk">ссылка-the_link из таблицы gate</param>
    /// <param name="repNum">ссылка-the_object_title</param>
    /// <param name="parent">ссылка дерева, вариант или отбор</param>                
    /// <returns>таблица записей справочника Имен</returns>
    public static ServerQueryResult GetGroup(object lnk, string repNum, string parent, string conString)
    {
        DataSet myDS = new DataSet();

        // With a null or DBNull link, no table is added and an empty DataSet is returned.
        if (lnk != null && lnk != DBNull.Value)
        {
            string tLnk = lnk.ToString();
            DataSet ds1;

            ds1 = new DataSet();
            // Each grouping row gives FIELD (the largest SQUERY_FIELD_CODE value of the referenced
            // object), orders, name and checked, ordered by orders.
            ds1 = SqlHelper.ExecuteDataset(conString, CommandType.Text,
"select (select convert(varchar(20),max(value)) from object_var_values where link_up=ov.link and property=dbo.PROP_ID('SQUERY_FIELD_CODE')) as FIELD, \tovt.orders, convert(varchar(254),ovt.name) as name, ovt.checked from object_var_tree ovt, object_var ov where ovt.record=ov.link and ovt.link_up=@link order by ovt.orders",
                new SqlParameter("@link", tLnk));
            ds1.Tables[0].TableName = "GroupTable";
            // When the link has no grouping rows of its own, those of parent are used instead, so
            // a variant or filter falls back to its parent tree.
            if (ds1.Tables[0].Rows.Count == 0)
            {
                ds1 = SqlHelper.ExecuteDataset(conString, CommandType.Text,
                          "select (select convert(varchar(20),max(value)) from object_var_values where link_up=ov.link and property=dbo.PROP_ID('SQUERY_FIELD_CODE')) as FIELD, \tovt.orders, convert(varchar(254),ovt.name) as name, ovt.checked from object_var_tree ovt, object_var ov where ovt.record=ov.link and ovt.link_up=@link order by ovt.orders",
                      new SqlParameter("@link", (object)parent ?? DBNull.Value));
            }
            // A copy is added because the table still belongs to ds1.
            myDS.Tables.Add(ds1.Tables[0].Copy());
        }
        
        if (myDS != null)
        {
            // Serializes the DataSet, which holds one table or none, into the success result.
            byte[] serializedException = Utils.SerializeAndCompress(myDS);
            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(serializedException, true);
        }
        else
        {
            string exception = "Ошибка получения группировки отчета ";
            Logger.Error(string.Format("select (select convert(varchar(20),max(value)) from object_var_values where link_up=ov.link and property=dbo.PROP_ID('SQUERY_FIELD_CODE')) as FIELD, \tovt.orders, convert(varchar(254),ovt.name) as name, ovt.checked from object_var_tree ovt, object_var ov where ovt.record=ov.link and ovt.link_up={0} order by ovt.orders", lnk));

            return new LanvoNo.SmartBudget.WelraLor.ServerQueryResult(null, false, "", exception);
        }
    }
}
