using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using LanvoNo.SmartBudget.WelraLor;
using Microsoft.ApplicationBlocks.Data;


namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Holds no instance state: every member is static, and each call builds its own SQL text and
    /// hands it to SqlHelper with the caller's connection string, so methods can be called in any
    /// order except where one relies on rows another has written.
    /// </summary>
    public sealed class DocSettingsService
    {
        // Определяет является ли текущий пользователь системным администратором
        // поскольку эту проверку требуется делать с большой частотой, необходимо вынести ее в отдельный метод
        private static bool IsSysAdmin(string connString)
        {
            // IsSysAdmin and IsArmAdmin fetch the same user list; this one reads the ADM_SYS
            // column and counts any positive value as true, while IsArmAdmin requires ADM_ARM to
            // be exactly 1.
            string sql = "g_admin_users_groups @nFlagCode=1";
            try
            {
                Logger.Debug(@"Определяем. Является ли пользователь системным администратором");

                // The name is resolved inside the try, so a failure here also ends in the false
                // fallback, unlike IsArmAdmin, which resolves it outside the try and lets such an
                // error reach its caller.
                string currentUserName = Utils.GetUserName(connString);
                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);

                // Filtering happens in memory with DataTable.Select on the NAME column, so the
                // whole user list is read from the server on every check.
                DataRow[] dr = ds.Tables[0].Select(String.Format("NAME='{0}'", currentUserName));
                // When no row matches, dr[0] throws, the catch logs it and the method returns
                // false, so an unknown user is treated as not being a system administrator rather
                // than as an error.
                return (int.Parse(dr[0]["ADM_SYS"].ToString()) > 0);
            }
            catch (Exception e)
            {
                // The exception is logged with the procedure call and swallowed; callers cannot
                // tell a database failure from a user who simply lacks the right.
                Logger.Error(String.Format("Ошибка определения прав пользователя как системного администратора [{0}]", sql), e);
            }
            // Reached only after a caught exception, since a successful lookup returns from inside
            // the try.
            return false;
        }

        // Определяет является ли текущий пользователь администратором АРМ
        // поскольку эту проверку требуется делать с большой частотой, необходимо вынести ее в отдельный метод
        private static bool IsArmAdmin(string connString)
        {
            // Called outside the try: an exception from Utils.GetUserName propagates to the caller
            // instead of turning into false.
            string namePolz = Utils.GetUserName(connString);
            string strSql = "g_admin_users_groups @nFlagCode=1";
            try
            {
                Logger.Debug(@"Определяем. Является ли пользователь администратором АРМ");

                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, strSql);

                // Из результата выбираем того пользователя, от которого идет запрос на сервер.
                strSql = string.Format("NAME='{0}'", namePolz);
                // strSql now holds the filter text, so a failure from this point on is logged with
                // the filter rather than with the procedure call.
                DataRow[] dr = ds.Tables[0].Select(strSql);

                // With no matching row the method falls through to the final false without
                // throwing; an ADM_ARM value that is not numeric makes int.Parse throw, which also
                // ends in false.
                if (dr.Length > 0)
                    return (int.Parse(dr[0]["ADM_ARM"].ToString()) == 1);
            }
            catch (Exception e)
            {
                // Logged and swallowed, so callers such as GetUserList and GetSubPropArr see a
                // failed check as a plain false.
                Logger.Error(String.Format("Ошибка определения прав администратора для текущего пользователя. [{0}]", strSql), e);
            }
            return false;
        }

        // добавление всех узлов дерева параметров, при которых выполняются условия LINK_SELF=link
        // используется для создания массива узлов дерева настроек по родительскому объекту
        private static void AddSubTree(string connString, List<string> treeArray, DataTable DT, string link, string parentCode)
        {
            // Selects the rows whose LINK_SELF equals the given link, that is the direct children
            // of the node with that LINK; the link is put into the filter unquoted, so it must be
            // numeric text. The walk expects a tree, since a row leading back to an ancestor would
            // recurse without end.
            DataRow[] childNodes = DT.Select(String.Format("LINK_SELF={0}", link));
            string sql;
            // Children are visited in the order DataTable.Select returns them, and each child's
            // whole subtree is appended before the next sibling, so a parent always precedes its
            // descendants in the flat list.
            foreach (DataRow drNode in childNodes)
            {
                String nodeCode = drNode["CODE"].ToString();
                // Each node appends exactly four strings in a fixed order: its CODE, its NAME, the
                // parent's code and the access flag computed below, so after the header entry
                // written by GetDocumentSettings the list reads in groups of four.
                treeArray.Add(nodeCode);
                treeArray.Add(drNode["NAME"].ToString());
                treeArray.Add(parentCode);
                // One extra round trip per node: the node's property values are fetched with the
                // same call GetDocumentSettings uses for the root, so the flag is computed the
                // same way at every level.
                sql = String.Format("exec admin_Obj_Prop_Value 0,'{0}','',NULL,1", nodeCode);
                DataSet dsProp = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);
                // The flag is "0" when every property row has ALLOW equal to 2 and "1" otherwise;
                // an empty result counts as all rows matching (0 equals 0), so a node without
                // properties also gets "0".
                if (dsProp.Tables[0].Rows.Count == dsProp.Tables[0].Select("ALLOW=2").Length)
                {
                    treeArray.Add("0");
                }
                else
                    treeArray.Add("1");

                // запоминаем настройки для этого узла
                AddSubTree(connString, treeArray, DT, drNode["LINK"].ToString(), nodeCode);
            }

        }

        // получает данные настроек переданного документа
        public static ServerQueryResult GetDocumentSettings(string connString, string docCode)
        {
            Logger.Debug(String.Format("Запрос свойств документа [{0}]", connString));

            string sql = "";
            try
            {
                // Three statements go in one batch, so the DataSet holds three tables in this
                // order: Tables[0] with the document name from dbo.obj_name, Tables[1] with the
                // ordered object list that forms the settings tree, Tables[2] with the document's
                // own property values.
                sql = String.Format("select dbo.obj_name('{0}')", docCode);

                sql += String.Format(" exec admin_Object_List_Order @CodeObject={0}", docCode);
                sql += String.Format(" exec admin_Obj_Prop_Value 0,'{0}','',NULL,1", docCode);

                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);

                var dictVals = new List<string>();


                // Both reads take Rows[0]: the first row of Tables[1] is taken as the root of the
                // tree, and an empty name or list throws here, which the catch turns into a failed
                // result.
                string docName = ds.Tables[0].Rows[0][0].ToString();
                string prmCode = ds.Tables[1].Rows[0]["CODE"].ToString();

                // The header entry packs two values separated by '@': the ARM-administrator flag
                // as bool text and the document name, for example "False@X" for a
                // non-administrator and a document named X.
                dictVals.Add(String.Format("{0}@{1}", IsArmAdmin(connString), docName));
                dictVals.Add(prmCode);
                dictVals.Add(ds.Tables[1].Rows[0]["NAME"].ToString());
                // The root has no parent, so its parent-code slot is an empty string, while every
                // node added by AddSubTree carries its parent's code there.
                dictVals.Add("");
                // Same ALLOW rule as in AddSubTree, applied to Tables[2]: "0" only when all
                // property rows, or none at all, have ALLOW equal to 2.
                if (ds.Tables[2].Rows.Count == ds.Tables[2].Select("ALLOW=2").Length)
                {
                    dictVals.Add("0");
                }
                else
                    dictVals.Add("1");
                // Appends the descendants of the root, starting from the root row's LINK. A root
                // with two children gives the header, then root code, name, "", flag, then for
                // each child its code, name, the root code and its flag, each child followed at
                // once by its own subtree.
                AddSubTree(connString, dictVals, ds.Tables[1], ds.Tables[1].Rows[0]["LINK"].ToString(), prmCode);

                return new ServerQueryResult(Utils.SerializeAndCompress(dictVals), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения свойств документа.[{0}]", sql), e);
                // On failure the data is null, the success flag false and the exception message
                // travels in the last argument; most other public methods return this same shape.
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // получает список доступных пользователей
        public static ServerQueryResult GetUserList(string connString, bool getSelects)
        {
            // Общее свойство для всех пользователей
            string global = "<Общее значение>";

            string sql = "";
            try
            {
                // The flag code passed to g_admin_users_groups is 8 when getSelects is set and 7
                // otherwise; both result sets are read through the same NAME and UID columns
                // below.
                if (getSelects)
                    sql = "g_admin_users_groups @nFlagCode = 8";
                else
                    sql = "g_admin_users_groups @nFlagCode = 7";
                Logger.Debug(@"Получение списка всех пользователей");

                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);

                // A second round trip: IsArmAdmin re-reads the user list and resolves the current
                // user, and its answer travels to the client inside the first row.
                bool isArmAdmin = IsArmAdmin(connString);

                // The array is one longer than the result because slot 0 is the pseudo-user for
                // the common value; with two users returned, userList has three rows. Row 0 has
                // three strings (label, the text "NULL" in place of a uid, the admin flag), the
                // others two (name, uid).
                string[][] userList = new string[ds.Tables[0].Rows.Count + 1][];
                // The uid text "NULL" is the marker that GetSubPropArr, GetPropertyValue and
                // SaveRefers test for to mean the common setting; where it is not tested, as in
                // SaveParamValue, it lands in the SQL text as an SQL NULL.
                userList[0] = new string[] { global, "NULL", isArmAdmin.ToString() };
                for (int i = 1; i < userList.Length; i++)
                {
                    userList[i] = new string[2];
                    userList[i][0] = ds.Tables[0].Rows[i - 1]["NAME"].ToString();
                    userList[i][1] = ds.Tables[0].Rows[i - 1]["UID"].ToString();
                }
                return new ServerQueryResult(Utils.SerializeAndCompress(userList), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения списка пользователей.[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Получение свойств из записи таблицы
        private static string[] GetSubPropData(DataRow dr)
        {
            // Defaults to one empty value so that a row with an empty VALUE still yields one value
            // cell.
            string[] propValues = { "" };
            int baseStrLen = 5;
            string propValue = dr["VALUE"].ToString();
            string dataType = dr["DATA_TYPE"].ToString();
            // For the five reference-like data types the dictionary name from OBJ_DICT is appended
            // as one more '#'-separated part, so it ends up as the last value cell of the row.
            if (dataType == "REFER_02" || dataType == "REFER_01" || dataType == "SINGLE_REFER" ||
                dataType == "REFER" || dataType == "LIMIT")
            {
                propValue += String.Format("#{0}", dr["OBJ_DICT"]);
            }

            if (!String.IsNullOrEmpty(propValue))
            {
                // Splitting on '#' turns a stored value into separate cells; for example VALUE
                // "12#15" of type REFER with OBJ_DICT "D" becomes "12#15#D" and splits into three
                // parts, so baseStrLen is 3.
                propValues = propValue.Split('#');
                baseStrLen = propValues.Length;
            }
            else
                baseStrLen = 1;
            // Создаем заголовок строки
            string[] subPropData = new string[baseStrLen + 5];
            // Fixed header of five cells: [0] NAME, [1] CODE, [2] data type, [3] USERS, [4] a flag
            // that is "1" only when ALLOW is "4"; value parts follow from index 5. In the REFER
            // example above the array has 8 cells, and an empty non-reference value gives 6 cells
            // ending with an empty string.
            subPropData[0] = dr["NAME"].ToString();
            subPropData[1] = dr["CODE"].ToString();
            subPropData[2] = dataType;
            subPropData[3] = dr["USERS"].ToString();
            if (dr["ALLOW"].ToString() == "4")
                subPropData[4] = "1";
            else
                subPropData[4] = "0";
            // Copies the split value parts after the header, one per cell, in their stored order.
            for (int i = 5; i < baseStrLen + 5; ++i)
                subPropData[i] = propValues[i - 5].ToString();
            return subPropData;
        }

        // Функция получает значение настройки для выбранного пользователя, а также получает
        // значения настроек для всех пользователей кроме того, для которого производится отбор.
        public static ServerQueryResult GetSubPropArr(string connString, string docCode, string ownerUid, string[] allUid)
        {
            string sql = "";
            try
            {
                // propItem and ownerUid hold the same uid; the text "NULL" selects the common
                // setting, anything else must parse as an integer below.
                var propItem = ownerUid;
                // для определения, настройка текущего пользователя или общесистемная
                string firstCode = "";
                // счетчик настроек текущего пользователя
                int count = 0;
                // @Adm becomes 1 only when the caller is an ARM administrator asking for the
                // common value; every other combination passes 0.
                int adm = 0;
                Logger.Debug(String.Format("Получение списка параметров настройки docCode={0}, ownerUid={1}.", docCode, ownerUid));
                // если пользователь администратор АРМ, и запрашивается для общесистемная 
                // настройка (Общее значение)=> получаем настройку без учета пользователей
                if (IsArmAdmin(connString) && ownerUid == "NULL")
                    adm = 1;
                // Builds the parameter list first and prefixes the procedure name afterwards. With
                // docCode 42, adm 0 and ownerUid "7" the first statement reads
                // admin_Obj_Prop_Value @LinkClass = 0,@CodeObject=42,@Adm=0,@User_id=7.
                sql = String.Format("@LinkClass = 0,@CodeObject={0},@Adm={1}", docCode, adm);
                // When a real uid is given, int.Parse rejects non-numeric text with an exception,
                // which ends in a failed result before any query runs.
                if (propItem != "NULL")
                    sql += String.Format(",@User_id={0}", int.Parse(propItem));

                sql = String.Format("admin_Obj_Prop_Value {0} ", sql);
                // A second statement in the same batch adds Tables[1], the reference groups for
                // the document, which become the second part of the reply.
                sql += String.Format("exec get_val_nastr_groups '{0}'", docCode);
                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);

                // count tracks the number of entries in subPropList: it is decremented to point at
                // the last entry when a row is merged and incremented again after every row, so
                // after each iteration count equals subPropList.Count.
                count = 0;
                var subPropList = new List<string[]>();
                // Rows of one property are merged only when they are adjacent, so the result is
                // expected to return rows with the same CODE next to each other; a repeated CODE
                // further away starts a new entry.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var subPropData = GetSubPropData(dr);
                    string code = subPropData[1];
                    // A new CODE starts an entry holding that row's data; firstCode remembers the
                    // previous row's CODE for this comparison.
                    if (code != firstCode)
                    {
                        subPropList.Add(subPropData);
                    }
                    else
                    {
                        string ownerUidSP = subPropData[3];
                        // A repeated CODE appends the row's USERS to the last entry's user list
                        // after a ';'. For rows (A, USERS "") then (A, USERS "7"), the entry for A
                        // ends with USERS ";7".
                        subPropList[--count][3] += String.Format(";{0}", ownerUidSP);
                        // When the repeated row belongs to the requested user, its values replace
                        // those of the entry so that user's own value is shown, while the
                        // accumulated user list is kept in cell 3.
                        if (ownerUidSP == ownerUid)
                        {
                            // Необходимо выделить пользователей для данной записи и перенести
                            // пользователей в заголовок записи
                            var propStr = new List<string>();
                            propStr.AddRange(subPropData);
                            // Keeping only the first five cells and re-adding the row's value
                            // cells yields a copy of the row's data in which only cell 3 differs:
                            // it takes the merged user list of the existing entry.
                            propStr.RemoveRange(5, propStr.Count - 5);
                            propStr[3] = subPropList[count][3];
                            for (var i = 5; i < subPropData.Length; ++i)
                                propStr.Add(subPropData[i]);
                            subPropList[count] = propStr.ToArray();
                        }
                    }
                    ++count;
                    firstCode = code;
                }
                // запрос данных по всем значениям Refer
                var referDefaults = new string[ds.Tables[1].Rows.Count][];
                // Each reference group becomes a triple of its name, code and option columns, in
                // the order get_val_nastr_groups returns them.
                for (var i = 0; i < ds.Tables[1].Rows.Count; ++i)
                {
                    referDefaults[i] = new string[3];
                    referDefaults[i][0] = ds.Tables[1].Rows[i]["name"].ToString();
                    referDefaults[i][1] = ds.Tables[1].Rows[i]["code"].ToString();
                    referDefaults[i][2] = ds.Tables[1].Rows[i]["option"].ToString();
                }


                // значение для одного из пользователей
                string[][][] onelineArray = new string[2][][];
                // count is zero only when Tables[0] had no rows at all, because every row either
                // adds an entry or merges into one; then the reply is a placeholder whose only
                // part holds one row with the single cell "$NONE$", an outer array of length 1
                // instead of 2.
                if (count > 0)
                {
                    // The normal reply has two parts: [0] the merged property rows in the
                    // GetSubPropData layout, [1] the reference groups.
                    onelineArray[0] = subPropList.ToArray();
                    onelineArray[1] = referDefaults;
                }
                else
                {
                    // для данного пользователя значений нет, замещаем массив заглушкой
                    onelineArray = new string[][][] { new[] { new[] { "$NONE$" } } };
                }

                return new ServerQueryResult(Utils.SerializeAndCompress(onelineArray), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения списка параметров.[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // функция установки значения свойства
        public static ServerQueryResult SaveParamValue(string connString, string[] parametres, string propValue)
        {
            string sql = "";
            try
            {
                // parametres carries the document code at [0], the property code at [1] and the
                // uid at [2]; a shorter array throws and ends in the catch.
                Logger.Debug(String.Format("Сохранение списка параметров документа {0}, propCode={1}, uid={2}", parametres[0], parametres[1], parametres[2]));
                // Only the value has its single quotes doubled, so a value like it's becomes it''s
                // in the SQL text and is stored as typed; the uid goes in unquoted, so the text
                // "NULL" reaches the procedure as an SQL NULL for the common setting.
                sql = String.Format("g_adm_change_property '{0}','{1}','{2}',{3}",
                    parametres[0], parametres[1], propValue.Replace("'", "''"), parametres[2]);
                SqlHelper.ExecuteNonQuery(connString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка сохранения данных.[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        

        // Получение строк формата для данного словаря
        public static string[] GetSelectFormats(string connString, string dictName)
        {
            // Four slots for the MSG_SEL_NONE, MSG_SEL_ONE, MSG_SEL_SOME and MSG_SEL_ALL values of
            // the dictionary, filled in that order from the four result tables.
            var formatsArray = new string[4];
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Получение форматов MSG_.... словаря {0}", dictName));
                // Four get_val_1 calls in one batch give four result tables; table i fills slot i,
                // so the order of these statements fixes the meaning of each slot.
                sql = String.Format("execute get_val_1 '{0}', 'MSG_SEL_NONE',null ", dictName);
                sql += String.Format("execute get_val_1 '{0}', 'MSG_SEL_ONE',null ", dictName);
                sql += String.Format("execute get_val_1 '{0}', 'MSG_SEL_SOME',null ", dictName);
                sql += String.Format("execute get_val_1 '{0}', 'MSG_SEL_ALL',null ", dictName);
                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);
                // The loop runs over however many tables came back; if there are fewer than four,
                // the remaining slots stay null, and an empty table throws on Rows[0] and sends
                // the method to the catch.
                for (int i = 0; i < ds.Tables.Count; ++i)
                {
                    formatsArray[i] = ds.Tables[i].Rows[0][0].ToString();
                }
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения формата строки [{0}]", sql), e);
                // Unlike the public methods that return ServerQueryResult, this one signals
                // failure with a null array; GetReferData stores whatever comes back, null
                // included, as part [3] of its reply.
                formatsArray = null;
            }
            return formatsArray;
        }

        // Функция возвращает некую матрицу, подготовленную к выдаче на клиента
        public static ServerQueryResult GetReferData(string connString, string[] parametres)
        {
            string sql = "";
            try
            {
                // parametres layout as read here: [0] and [1] identify the setting whose marked
                // records are read, [2] is the data type, [3] an object id (or, for LIMIT, the
                // dictionary code itself) and [4] the uid text placed unquoted into the SQL.
                string dictType = parametres[2];
                // refer2Type marks the LIMIT type, compared without regard to case; it changes
                // where the dictionary code comes from and how the checked state of a row is
                // found.
                bool refer2Type = dictType.Equals("LIMIT", StringComparison.InvariantCultureIgnoreCase);

                Logger.Debug(String.Format("Получение данных для типа Refer {0},{1}",
                                           parametres[0], parametres[1]));
                sql = String.Format("select dbo.obj_code({0})", parametres[3]);
                var propDataArr = new string[4][][];
                // Получаем корневой код для словаря.
                string dictCode;
                // For every type except LIMIT the id in parametres[3] is turned into the
                // dictionary's code with dbo.obj_code; for LIMIT parametres[3] is already that
                // code and no query is needed.
                if (!refer2Type)
                {
                    var dsObj = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);
                    dictCode = dsObj.Tables[0].Rows[0][0].ToString();
                }
                else
                    dictCode = parametres[3];
                // Какие колонки показывать и параметры свойства.
                sql = String.Format("select dbo.get_val('{0}','CLOSE_CODE',{1})", dictCode, parametres[4]);
                // The batch yields Tables[0], the dictionary's CLOSE_CODE value for the user, used
                // below as the name of the key column, and Tables[1], the dictionary's field
                // descriptions.
                sql += String.Format(" exec GET_OBJECT_FIELDS '{0}'", dictCode);

                var dsFields = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);

                // strTitle is a column name, not display text: it picks the column whose value
                // identifies a dictionary row in the CHECKED and HIDDEN cells.
                string strTitle = dsFields.Tables[0].Rows[0][0].ToString();

                var titleColumns = new List<string[]>();

                // запомнить номера полей, для которых указан признак отображения
                for (int i = 0; i < dsFields.Tables[1].Rows.Count; i++)
                {
                    // FIELD_DATA names the result column for this field and is lower-cased, so the
                    // "checked" test below matches any casing; fields with a blank FIELD_DATA are
                    // skipped.
                    string fieldData = dsFields.Tables[1].Rows[i]["FIELD_DATA"].ToString().ToLower();
                    if (fieldData.Trim() == "") continue;
                    // Only fields whose VISIBLE value has bit 8 set become columns; VISIBLE 12
                    // qualifies (12 & 8 = 8) while 4 does not. A non-numeric VISIBLE throws and
                    // fails the whole request.
                    int flag = int.Parse(dsFields.Tables[1].Rows[i]["VISIBLE"].ToString());
                    if ((flag & 8) > 0)
                    {
                        // Each column is a triple: result column name, title and a kind that is
                        // empty for ordinary columns and "CHECKED" for the check-mark column,
                        // whose cells are computed rather than copied.
                        var referArr = new[] { fieldData, dsFields.Tables[1].Rows[i]["TITLE"].ToString(), "" };
                        if (fieldData == "checked")
                            referArr[2] = "CHECKED";
                        titleColumns.Add(referArr);
                    }
                }
                // Without any visible column the method logs and returns null instead of a failed
                // ServerQueryResult, so callers must be ready for a null reply.
                if (titleColumns.Count == 0)
                {
                    Logger.Error(@"Ошибка. GET_OBJECT_FIELDS Не вернул ни одной колонки для отображения.");
                    return null;
                }
                else
                {
                    // A trailing HIDDEN column named "#@#" with the data type as its title is
                    // always added; its cells carry each row's key value.
                    var referArr = new[] { "#@#", dictType, "HIDDEN" };
                    titleColumns.Add(referArr);
                    propDataArr[0] = titleColumns.ToArray();
                }
                // В каких записях установлена метка
                sql =
                    String.Format("select record from dbo.get_val_rec_user('{0}', '{1}',{2})", parametres[0], parametres[1], parametres[4]);
                // Reads the records already marked for this setting and user; for non-LIMIT types
                // their codes decide the check marks below.
                var marker = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);
                int checkedCount = 1;
                // Part [2] has two rows: [0] starts with the dictionary code, and [1] is set at
                // the end to the list of marked codes.
                propDataArr[2] = new string[2][];
                propDataArr[2][0] = new string[checkedCount + marker.Tables[0].Rows.Count];
                propDataArr[2][0][0] = dictCode;
                // Part [3] wraps the four selection message formats from GetSelectFormats as a
                // single row, or null if they could not be read.
                propDataArr[3] = new[] { GetSelectFormats(connString, dictCode) };
                var markerCodes = new List<string>();
                // Marked codes are sorted so BinarySearch can test membership later; Sort and
                // BinarySearch both use the default string comparer, so they agree on the order.
                // For LIMIT the list starts empty and fills during the row scan instead.
                if (!refer2Type && marker.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < marker.Tables[0].Rows.Count; i++)
                    {
                        markerCodes.Add(marker.Tables[0].Rows[i][0].ToString());
                    }
                    markerCodes.Sort();
                }
                // The row source depends on the data type: REFER_02 lists notes with a computed
                // CHECKED column, LIMIT calls G_OTBOR_SHOW for the uid, and every other type reads
                // the dictionary through SMART_DICTIONARY_UPDATE 'getDict'.
                switch (dictType)
                {
                    case "REFER_02":
                        // For REFER_02 the batch fills temp table #bbb with the records get_tfd
                        // returns for the dictionary and setting, left-joins S_NOTE rows of a
                        // fixed object list plus the dictionary to it so CHECKED and OLD_CHECKED
                        // are 1 exactly where a note's LINK is in #bbb, sorts by the note text and
                        // drops #bbb; the leading existence check clears a copy left in the
                        // session.
                        sql =
                            String.Format("if object_id('tempdb..#bbb') is not null drop table #bbb create table #bbb (record int) insert #bbb(record) execute get_tfd '{0}','{1}','','sys', @nUser = 0" +
                                    "SELECT [MARKER]=0,[CHECKED]=CASE WHEN B.RECORD IS NULL THEN 0 ELSE 1 END," +
                                    "[OLD_CHECKED]=CASE WHEN B.RECORD IS NULL THEN 0 ELSE 1 END,0 AS DEL, " +
                                    "SN.LINK AS NOTE, SN.CODE AS CODE, SN.VALUE AS CNOTE FROM S_NOTE SN left join  #BBB B ON(SN.LINK=B.RECORD)" +
                                    " WHERE SN.OBJECT in (select link from dbo.obj_id_m('SYS_STAT_ORDERS, SYS_STAT_EODEVENTS, SYS_STAT_EODDOCSTATUS, {0}'))" +
                                    " ORDER BY CNOTE" +
                                    " DROP TABLE #BBB",
                                      dictCode, parametres[1]);
                        break;
                    case "LIMIT":
                        sql = String.Format("EXECUTE G_OTBOR_SHOW {0},'{1}'", parametres[4], dictCode);
                        break;
                    default:
                        sql = String.Format("SMART_DICTIONARY_UPDATE 'getDict', '{0}'", dictCode);
                        break;
                }

                // marker is reused: from here on it holds the rows to display, not the marked
                // records.
                marker = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);

                // One row of cells per result row and one cell per entry of titleColumns, so cells
                // line up with part [0], the trailing HIDDEN column included.
                var columns = new string[marker.Tables[0].Rows.Count][];
                for (var i = 0; i < marker.Tables[0].Rows.Count; ++i)
                {
                    var dr = marker.Tables[0].Rows[i];
                    // массив значений для строки
                    columns[i] = new string[titleColumns.Count];
                    for (int j = 0; j < titleColumns.Count; j++)
                    {
                        var title = titleColumns[j];
                        // Ordinary columns copy the field named in title[0]; DataRow lookup by
                        // column name falls back to a case-insensitive match, which lets the
                        // lower-cased FIELD_DATA find the column.
                        if (title[2] == "")
                        {
                            columns[i][j] = dr[title[0]].ToString();
                        }
                        else
                        {
                            if (title[2] == "CHECKED")
                            {
                                // currValue is the row's key, taken from the CLOSE_CODE column.
                                string currValue = dr[strTitle].ToString();
                                if (refer2Type)
                                {
                                    // For LIMIT the row source already says whether the row is
                                    // checked; checked keys are collected into markerCodes, so the
                                    // final list of marked codes comes from this scan. A row with
                                    // CHECKED 1 gives "True" and adds its key.
                                    var needMark = (int.Parse(dr["CHECKED"].ToString()));
                                    if (needMark > 0)
                                        markerCodes.Add(currValue);
                                    columns[i][j] = needMark > 0 ? "True" : "False";
                                }
                                else
                                {
                                    // For other types a row is checked when its key is among the
                                    // sorted marked codes; a non-negative BinarySearch result
                                    // means it was found.
                                    var index = markerCodes.BinarySearch(currValue);
                                    columns[i][j] = (index >= 0) ? "True" : "False";
                                }
                            }
                            // The HIDDEN column repeats the key so the client gets it next to the
                            // visible cells.
                            if (title[2] == "HIDDEN")
                            {
                                columns[i][j] = dr[strTitle].ToString();
                            }
                        }
                    }
                }
                // Completes the reply: [0] column descriptions, [1] row cells, [2] the
                // dictionary-code row and the marked codes, [3] selection formats.
                propDataArr[1] = columns;
                propDataArr[2][1] = markerCodes.ToArray();
                return new ServerQueryResult(Utils.SerializeAndCompress(propDataArr), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка запроса данных Refer.[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
        // Сохраняем данные для типа Refer
        public static ServerQueryResult SaveRefers(string connString, string[] parametres, string dictName,
            string[] strValues, string[] checkedList, string displayValue)
        {
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Сохранение данных для типа Refer {0},{1}",
                                           parametres[0], parametres[1]));

                // LIMIT keeps links in a LINK column, every other type in a record column; the
                // name is used for both temp tables so the procedure called later finds the column
                // it reads.
                string fCode = parametres[2] != "LIMIT" ? "record" : "LINK";
                //Добавление
                sql = String.Format("create table #TMP_INS_LINKS ({0} int) ", fCode);
                for (int i = 0; i < strValues.Length; i++)
                {
                    sql += String.Format(" insert into #TMP_INS_LINKS ({0}) values('{1}')", fCode, strValues[i].Replace("'", "''"));
                }
                // Удаление
                sql += String.Format(" create table #TMP_DEL_LINKS ({0} int) ", fCode);
                for (var i = 0; i < checkedList.Length; ++i)
                {
                    sql += String.Format(" insert into #TMP_DEL_LINKS ({0}) values('{1}')", fCode, checkedList[i].Replace("'", "''"));
                }
                // For every type except LIMIT, SET_TFD receives the setting, the dictionary name
                // and @nUser, where the uid text "NULL" becomes 0; then the display value is
                // stored with g_adm_change_property without a uid argument.
                if (parametres[2] != "LIMIT")
                {
                    sql += String.Format(" execute SET_TFD '{0}', '{1}','{2}'", parametres[0], parametres[1], dictName);

                    if (parametres[4] != "NULL")
                    {
                        sql += String.Format(", @nUser ={0}", parametres[4]);
                    }
                    else
                        sql += ", @nUser=0";
                    sql +=
                        String.Format(" execute g_adm_change_property '{0}','{1}','{2}'", parametres[0], parametres[1],
                                      displayValue.Replace("'", "''"));
                }
                else
                {
                    // For LIMIT, G_OTBOR_SET takes the uid and dictionary name, the temp tables
                    // are dropped explicitly, and the display value is stored with the uid as the
                    // fourth argument.
                    sql += String.Format("exec G_OTBOR_SET {0},'{1}' ", parametres[4], dictName);
                    sql +=
                        "if object_id('tempdb..#TMP_INS_LINKS') is not null drop table #TMP_INS_LINKS " +
                        "if object_id('tempdb..#TMP_DEL_LINKS') is not null drop table #TMP_DEL_LINKS ";
                    sql +=
                        String.Format(" execute g_adm_change_property '{0}','{1}','{2}',{3}", parametres[0], parametres[1],
                                      displayValue.Replace("'", "''"), parametres[4]);
                }
                // Everything runs as one batch on one command, which is what lets the procedures
                // see the temp tables created at its start.
                SqlHelper.ExecuteNonQuery(connString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка сохранения данных.[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Получить текущее значение свойства
        public static ServerQueryResult GetPropertyValue(string connectionString, string[] parametres)
        {
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Получение текущего значения для типа Refer {0},{1}",
                                           parametres[0], parametres[1]));
                // Reads with @Adm=1; @User_id is added only for a real uid, so the text "NULL" in
                // parametres[4] asks for the common value. Unlike GetReferData, parametres[0] and
                // [1] go into the SQL unquoted.
                sql = String.Format("exec admin_Obj_Prop_Value @LinkClass=0,@CodeObject={0},@CodeProperty={1},@Adm=1",
                                    parametres[0], parametres[1]);
                if (parametres[4] != "NULL")
                {
                    sql += String.Format(",@User_id = {0}", parametres[4]);
                }
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                // The first row's VALUE goes back as a raw string, not through
                // Utils.SerializeAndCompress; an empty result throws on Rows[0] and fails the
                // request.
                return new ServerQueryResult(ds.Tables[0].Rows[0]["VALUE"].ToString(), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка запроса значения Refer.[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Сбрасывает пользовательскую настройку свойства к значению общесистемной настройки 
        // и возвращает значение копии общесистемной настройки
        public static ServerQueryResult ResetProperty(string connString, string[] parametres)
        {
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Сброс пользовательской настройки {0},{1}", parametres[0], parametres[1]));
                // Here the uid is parametres[2], not [4] as in GetPropertyValue and SaveRefers; it
                // is inserted unquoted, so it must be a number or the text NULL.
                sql = String.Format("g_adm_reset_property '{0}','{1}',{2}",
                    parametres[0], parametres[1], parametres[2]);
                // The reset runs first as its own command, then the value is re-read for the same
                // user with @Adm=1, so the reply reflects the state after the reset.
                SqlHelper.ExecuteNonQuery(connString, CommandType.Text, sql);
                sql = String.Format("admin_Obj_Prop_Value @LinkClass=0,@CodeObject='{0}',@CodeProperty='{1}',@User_id={2},@Adm=1",
                    parametres[0], parametres[1], parametres[2]);
                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);
                // The reply is one row in the GetSubPropData layout, the same row shape
                // GetSubPropArr sends, so the client can swap it in for the edited row.
                return new ServerQueryResult(Utils.SerializeAndCompress(GetSubPropData(ds.Tables[0].Rows[0])), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка сброса настройки для пользователя.[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Сбрасывает всем пользователям пользовательские настройки свойства нужно применять осторожно!
        public static ServerQueryResult ResetSubPropValueAll(string connString, string[] parametres)
        {
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Сброс настройки для всех пользователей {0},{1}", parametres[0], parametres[1]));
                // Loads every property value of the object across users, then keeps only the rows
                // whose CODE equals parametres[1] with an in-memory filter.
                sql = String.Format("exec admin_Obj_Prop_Value @LinkClass=0,@CodeObject={0},@Adm=1", parametres[0]);
                DataSet ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);

                DataRow[] drProps = ds.Tables[0].Select(String.Format("CODE='{0}'", parametres[1]));
                // есть ли хотя бы одна настройка для какого-либо пользователя
                sql = "";
                foreach (DataRow drProp in drProps)
                {
                    // Each row with a non-empty USERS adds an exec g_adm_reset_property for that
                    // user, so three users with their own values give three statements in one
                    // batch.
                    string userId = drProp["USERS"].ToString();
                    // если нашли настройку для пользователя, то формируем запрос на сброс настройки
                    if (userId != "")
                        sql += String.Format(" exec g_adm_reset_property '{0}','{1}',{2}",
                        parametres[0], parametres[1], userId);
                }
                // проверка признака того, что есть настройка
                if (WelraLor.Misc.IsStringEmpty(sql))
                {
                    // No user had an own value, so nothing is executed; the failed result carries
                    // the same message in both text slots.
                    string errMessage = "Отсутствуют пользовательские значения для указанной настройки";
                    return new ServerQueryResult(null, false, errMessage, errMessage);

                }
                SqlHelper.ExecuteNonQuery(connString, CommandType.Text, sql);

                // After the resets the common value is re-read with @User_id=NULL and returned as
                // one GetSubPropData row.
                sql = String.Format(" exec admin_Obj_Prop_Value @LinkClass=0,@CodeObject='{0}',@CodeProperty='{1}',@User_id=NULL,@Adm=1",
                    parametres[0], parametres[1]);
                ds = SqlHelper.ExecuteDataset(connString, CommandType.Text, sql);
                return new ServerQueryResult(Utils.SerializeAndCompress(GetSubPropData(ds.Tables[0].Rows[0])), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка сброса значения настройки для всех пользователей [{0}]", sql),
                             e);
                // Unlike most other methods, both message slots are empty here, so the exception
                // text reaches only the log.
                return new ServerQueryResult(null, false, "", "");
            }
        }

        // Определить переменные для автомата
        private static string[] DefineAutomatVars(string propCode)
        {
            // Slot [0] is a short key found in propCode, [1] the automaton name AUTOMAT_ plus the
            // key, [2] the field-class name AUTO_FIELD_ plus the key.
            string[] automatVars = new string[3];
            automatVars[0] = "";
            // The tests run in sequence and each match overwrites the previous one, so the last
            // listed key found in propCode wins: a code containing both DOC and SAVE yields SAVE.
            // With no match the key stays empty, which GetOperData reports as an unknown
            // automaton.
            if (propCode.IndexOf("OPERATION") >= 0)
                automatVars[0] = "OPER";
            if (propCode.IndexOf("SPLIT") >= 0)
                automatVars[0] = "SPLIT";
            if (propCode.IndexOf("DOC") >= 0)
                automatVars[0] = "DOC";
            if (propCode.IndexOf("ANALITIC") >= 0)
                automatVars[0] = "ANALITIC";
            if (propCode.IndexOf("NKBK") >= 0)
                automatVars[0] = "NKBK";
            if (propCode.IndexOf("SAVE") >= 0)
                automatVars[0] = "SAVE";
            if (propCode.IndexOf("USER") >= 0)
                automatVars[0] = "USER";
            if (propCode.IndexOf("CONTROL") >= 0)
                automatVars[0] = "CONTROL";
            if (propCode.IndexOf("CHECK") >= 0)
                automatVars[0] = "CHECK";
            // Помимо общих частей названия автомата имеет часть с полем автомата
            automatVars[1] = String.Format("AUTOMAT_{0}", automatVars[0]);
            automatVars[2] = String.Format("AUTO_FIELD_{0}", automatVars[0]);
            return automatVars;
        }

        // добавление всех узлов дерева параметров, при которых выполняются условия LINK_SELF=link
        private static void AddSubTree(DataSet conditionDS, DataSet automatDS, List<string[]> treeArr, DataTable DT, string link)
        {
            // A missing node table ends the walk quietly, leaving only the operation rows already
            // added.
            if (DT == null) return;

            // Children are the rows whose LINK_SELF equals the parent's link; for a top-level call
            // the parent is an operation's LINK.
            DataRow[] childNodes = DT.Select(String.Format("LINK_SELF={0}", link));
            for (int i = 0; i < childNodes.Length; i++)
            {
                // Each tree row has seven cells: [0] own LINK, [1] display text, [2] node type,
                // [3] parent link, [4] and [5] source type and source of a condition's field, [6]
                // an empty string. Rows go in depth-first order, each node followed by its whole
                // subtree.
                string[] treeLeaf = new string[7];
                treeLeaf[0] = childNodes[i]["LINK"].ToString();
                treeLeaf[3] = link;
                SetTreeLeafParams(conditionDS, automatDS, treeLeaf, childNodes[i]);
                treeArr.Add(treeLeaf);
                AddSubTree(conditionDS, automatDS, treeArr, DT, childNodes[i]["LINK"].ToString());
            }
        }

        private static void SetTreeLeafParams(DataSet conditionDS, DataSet automatDS,
            string[] treeLeaf, DataRow dr)
        {
            var nodeType = dr["CODE"].ToString();
            // Operator nodes get a Russian label (НЕ, ИЛИ, И) and their code as type; an AUTO_EXPR
            // node gets condition text; any other code leaves cells [1] and [2] null.
            switch (nodeType)
            {
                case "AUTO_OPERATOR_NOT":
                    treeLeaf[1] = "НЕ";
                    treeLeaf[2] = nodeType;
                    break;
                case "AUTO_OPERATOR_OR":
                    treeLeaf[1] = "ИЛИ";
                    treeLeaf[2] = nodeType;
                    break;
                case "AUTO_OPERATOR_AND":
                    treeLeaf[1] = "И";
                    treeLeaf[2] = nodeType;
                    break;
                case "AUTO_EXPR":
                    try
                    {
                        // сформировать данные для условия
                        string[] cnd = GetConditionParams(conditionDS, automatDS, dr);
                        // Builds the display text "field operator value" from the trimmed parts,
                        // for example "A > 100"; for the IS NULL operators the value part is empty
                        // and the operator text carries the word Пусто.
                        treeLeaf[1] = String.Format("{0} {1} {2}", cnd[0].Trim(), cnd[1].Trim(), cnd[2].Trim());
                        treeLeaf[2] = nodeType;
                        treeLeaf[4] = cnd[3];
                        treeLeaf[5] = cnd[4];
                    }
                    catch (SqlException e)
                    {
                        // Only SqlException is handled here; other exceptions, such as a missing
                        // property row indexing an empty array in GetConditionParams, propagate
                        // and fail the whole GetOperData call. When handled, cell [1] gets a
                        // marker text and cell [2] stays null.
                        Logger.Error("Поле не найдено", e);
                        treeLeaf[1] = "<!!ПОЛЕ НЕ НАЙДЕНО!!>";
                    }
                    break;
            }
            // Cell [6] is set to an empty string whatever the node type.
            treeLeaf[6] = "";
        }

        // Получение параметров условия как строки вида наименование оператор значение
        // conditionDS - параметры условия
        // automatDS	- данные автомата
        // dr			- на какую запись смотрим
        private static string[] GetConditionParams(DataSet conditionDS, DataSet automatDS, DataRow dr)
        {
            // Five parts: [0] field name, [1] operator text, [2] value text, [3] the field's
            // source type, [4] the field's source or "NULL".
            var expr = new string[5];

            // наименование поля
            DataRow[] dr1 = conditionDS.Tables[0].Select(String.Format("LINK={0}", dr["LINK_STATE"]));
            // The field is the row of conditionDS.Tables[0] whose LINK equals the node's
            // LINK_STATE; in GetOperData that table is the automaton's field list, so a condition
            // on a field missing from the list throws here.
            expr[0] = dr1[0]["NAME"].ToString();
            // The operator is a property of the condition node itself (LINK_UP equals its LINK),
            // while source type and source below are properties of the field (LINK_UP equals
            // LINK_STATE).
            dr1 = automatDS.Tables[2].Select(String.Format("LINK_UP={0} and prop_code='AUTO_EXPR_OPERATOR'", dr["LINK"]));
            string oper = dr1[0]["prop_value"].ToString();
            string linkStr = String.Format("LINK_UP={0}", dr["LINK_STATE"]);
            dr1 = automatDS.Tables[2].Select(String.Format("{0} AND prop_code='AUTO_FIELD_SOURCE_TYPE'", linkStr));

            string exprTypePos = dr1[0]["prop_value"].ToString();
            expr[3] = exprTypePos;
            dr1 = automatDS.Tables[2].Select(String.Format("{0} AND prop_code='AUTO_FIELD_SOURCE'", linkStr));

            // A field without an AUTO_FIELD_SOURCE property gets the text "NULL", the same
            // placeholder GetOperData puts in its field list.
            string exprTypeSrc = "NULL";
            if (dr1.Length > 0)
                exprTypeSrc = dr1[0]["prop_value"].ToString();
            expr[4] = exprTypeSrc;

            // выбор оператора
            if (!(oper != "IS NULL" && oper != "IS NOT NULL"))
            {
                // The double negation above means oper is IS NULL or IS NOT NULL. These are shown
                // as "= Пусто" and "= Не пусто" with no value, the reverse of the mapping
                // CondInsert and CondUpdate apply when saving.
                if (oper == "IS NULL") expr[1] = " = Пусто";
                if (oper == "IS NOT NULL") expr[1] = " = Не пусто";
                expr[2] = "";
                return expr;
            }
            expr[1] = oper;
            // формирование значения
            dr1 = automatDS.Tables[2].Select(String.Format("LINK_UP={0} and prop_code='AUTO_EXPR_VALUE'", dr["LINK"]));
            // The stored value is used as is, except for a field whose source type is "Список
            // значений": then the value is a 1-based position in the comma-separated source, so
            // source "A,B,C" with value "2" displays "B". A non-numeric or out-of-range position
            // throws.
            string value = dr1[0]["prop_value"].ToString();
            if (exprTypePos != "Список значений")
            {
                // expr[2] starts as null, and concatenating null with a string yields just the
                // string, so this assigns the value.
                expr[2] += value;
            }
            else
            {
                string[] valueArr = exprTypeSrc.Split(',');
                expr[2] = valueArr[int.Parse(value) - 1];
            }
            return expr;
        }

        // Получить данные узла дерева автомата
        public static ServerQueryResult GetOperData(string connectionString, string docCode, string propCode)
        {
            Logger.Debug(String.Format("Получение дерева операций {0}, {1}", docCode, propCode));

            // The reply has three parts: [0] a single header row of nine cells, [1] the
            // automaton's fields, [2] the flat tree of operations and their condition nodes.
            string[][][] autoData = new string[3][][];
            string sql = "";
            try
            {
                // считываем параметры для заполнения полей автомата
                // определить код автомата и код поля автомата
                var automatVars = DefineAutomatVars(propCode);
                if (automatVars[0] == "")
                {
                    return new ServerQueryResult(null, false, "Не удалось определить автомат", String.Format("Не удалось определить автомат для {0}", propCode));
                }
                var automatName = automatVars[1];
                var automatFieldName = automatVars[2];
                autoData[0] = new string[1][];
                autoData[0][0] = new string[9];
                // Header cells filled below: [0] automaton name, [1] the dictionary's MSG_SEL_ONE
                // value, [2] automaton object id, [3] document object id, [4] dictionary name, [5]
                // system-administrator flag, [6] form caption, [7] the column that shows operation
                // names, [8] the dictionary's key column.
                autoData[0][0][0] = automatName;
                // проверяем, что автомат с данным именем вообще есть
                sql = String.Format("SELECT COUNT(*) AS CNT FROM dbo.OBJ_CLASS_ID_M('AUTOMAT_CLASS') WHERE CODE='{0}'", automatName);
                // Counts automatons of class AUTOMAT_CLASS with this code; a count of zero makes
                // the method log and return null rather than a failed ServerQueryResult.
                var ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                var automatCount = int.Parse(ds.Tables[0].Rows[0]["CNT"].ToString());
                // если автомат не определен, то выходим
                if (automatCount == 0)
                {
                    Logger.Error(String.Format("Не найден автомат {0}", automatName));
                    return null;
                }
                // определяем объект - источник автомата
                sql = String.Format("select dbo.obj_id('{0}') as Id select dbo.obj_id('{1}') as Id select dbo.get_val('{0}','AUTOMAT_DICTIONARY',null) as NAME " +
                     "execute g_admin_users_groups 6,null", automatName, docCode);
                // The batch returns the automaton id, the document id and the AUTOMAT_DICTIONARY
                // value as its first three tables, read by position below.
                ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                // идентификатор сущности
                autoData[0][0][2] = ds.Tables[0].Rows[0]["Id"].ToString();
                // идентификатор объекта источника
                var sourceObjId = ds.Tables[1].Rows[0]["Id"].ToString();
                autoData[0][0][3] = sourceObjId;
                // наименование словаря
                var dictName = ds.Tables[2].Rows[0]["NAME"].ToString();
                autoData[0][0][4] = dictName;
                // параметры автомата
                sql = String.Format(" exec get_val_1 '{0}', 'MSG_SEL_ONE',NULL", dictName);
                ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                autoData[0][0][1] = ds.Tables[0].Rows[0]["VALUE"].ToString();

                // узнаем, является ли текущий пользователь администратором
                autoData[0][0][5] = IsSysAdmin(connectionString).ToString();
                // для формы
                sql = String.Format("SELECT dbo.OBJ_NAME({0})as NAME " +
                     " SELECT dbo.OBJ_NAME({1}) as NAME",
                    autoData[0][0][2], sourceObjId);
                ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                // The caption joins the two object names read back from the ids, in the form
                // "automaton name для document name".
                autoData[0][0][6] = String.Format("{0} для {1}", ds.Tables[0].Rows[0]["NAME"], ds.Tables[1].Rows[0]["NAME"]);

                // параметры заполнения формы
                sql = String.Format("execute p_get_automat_objects '{0}','{1}'", automatName, docCode);

                // dsPrm holds the automaton's stored objects and is read by position: Tables[0]
                // operations (LINK, OPER, ORDERS), Tables[1] tree nodes (LINK, LINK_SELF, CODE,
                // LINK_STATE), Tables[2] node properties (link_up, prop_code, prop_value).
                DataSet dsPrm = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                sql = String.Format("execute get_val_1 '{0}', 'MSG_SEL_ONE',null  execute get_val_1 '{0}', 'CLOSE_CODE',null ", dictName);

                ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                var selFormat = ds.Tables[0].Rows[0][0].ToString();
                // The MSG_SEL_ONE text is cut at commas and parentheses and the second piece is
                // taken when there is one; for "F(NAME)" the pieces are "F", "NAME" and "", so the
                // column is NAME, and text without separators is used whole. The result serves as
                // a column name of the dictionary rows.
                var selFmt = selFormat.Split((",()".ToCharArray()));
                selFormat = selFmt.Length < 2 ? selFmt[0] : selFmt[1];
                autoData[0][0][7] = selFormat;
                // CLOSE_CODE names the dictionary column that holds operation codes; operations
                // are matched to dictionary rows through it.
                var dictCodeCol = ds.Tables[1].Rows[0][0].ToString();
                autoData[0][0][8] = dictCodeCol;
                // для словаря правил используется отдельная процедура
                if (dictName.Equals("DICTIONARY_RULES"))
                {
                    sql = @"exec SELECT_DICT_RULES ''";
                }
                else
                    sql = String.Format("SMART_DICTIONARY_UPDATE 'getDict', {0}", dictName);
                DataSet dsRows = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);

                // список полей из автомата
                sql = String.Format("SELECT DISTINCT CONVERT(VARCHAR(70),NAME) AS NAME, OV.LINK " +
                    " FROM OBJECT_VAR OV, T_Obj_Var TOV" +
                    " WHERE OV.OBJECT=dbo.OBJ_ID('{0}')" +
                    " AND TOV.OBJECT=dbo.OBJ_ID('{1}')" +
                    " AND OV.LINK=TOV.OBJECT_VAR" +
                    " ORDER BY NAME", automatFieldName, docCode);
                // Lists the distinct fields of the automaton's field class that are linked to this
                // document through T_Obj_Var, names cut to 70 characters and sorted by name.
                DataSet dsItems = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);

                // Each field row holds name, LINK, source type and source; the last two come from
                // the properties in dsPrm.Tables[2].
                autoData[1] = new string[dsItems.Tables[0].Rows.Count][];
                for (int i = 0; i < dsItems.Tables[0].Rows.Count; ++i)
                {
                    autoData[1][i] = new string[4];
                    autoData[1][i][0] = dsItems.Tables[0].Rows[i]["NAME"].ToString();
                    autoData[1][i][1] = dsItems.Tables[0].Rows[i]["LINK"].ToString();
                    // определяем параметры для условия (автозапуск)
                    string condition = String.Format("link_up='{0}' AND (prop_code='AUTO_FIELD_SOURCE_TYPE' OR prop_code='AUTO_FIELD_SOURCE')", autoData[1][i][1]);
                    try
                    {
                        // Sorting prop_code descending puts AUTO_FIELD_SOURCE_TYPE before
                        // AUTO_FIELD_SOURCE, since the longer code with the same prefix sorts
                        // higher, so cell [2] gets the type and cell [3] the source, or "NULL"
                        // when only the type exists.
                        DataRow[] drCondition = dsPrm.Tables[2].Select(condition, "prop_code DESC");
                        autoData[1][i][2] = drCondition[0]["prop_value"].ToString();
                        if (drCondition.Length > 1)
                        {
                            autoData[1][i][3] = drCondition[1]["prop_value"].ToString();
                        }
                        else
                            autoData[1][i][3] = "NULL";
                    }
                    catch (Exception ex)
                    {
                        // A field without these properties throws on drCondition[0]; the error is
                        // logged, the field keeps null in cells [2] and [3], and the loop goes on
                        // with the next field.
                        Logger.Error(String.Format(@"Ошибка получения типа элемента[{0}]", condition), ex);
                    }
                }
                // вывод элементов подчиненных автомату
                sql = "ORDERS ASC";
                var automatList = new List<string[]>();
                DataRow[] dr = dsPrm.Tables[0].Select("", sql);
                // The loop bound uses the table's row count, which equals dr.Length because the
                // empty filter selects every row.
                for (int i = 0; i < dsPrm.Tables[0].Rows.Count; i++)
                {
                    var operation = new string[7];

                    operation[0] = dr[i]["LINK"].ToString();

                    // код операции и ее отображение из словаря
                    var operCode = dr[i]["OPER"].ToString();
                    // The operation code is compared unquoted with the key column, so it must be
                    // numeric text; an operation whose code is not in the dictionary throws on
                    // dictRows[0] and fails the whole request.
                    DataRow[] dictRows = dsRows.Tables[0].Select(String.Format("{0}={1}", dictCodeCol, operCode));
                    // Display text is the order, the code and the dictionary's display column,
                    // e.g. "3 - 12 " followed by that column's value for code 12.
                    operation[1] = String.Format("{0} - {1} {2}", dr[i]["ORDERS"], operCode, dictRows[0][selFormat]);
                    operation[2] = "OPERATION";
                    // A null parent link marks a top-level operation; AddSubTree fills cell [3] of
                    // every node beneath it with its parent's link.
                    operation[3] = null;
                    operation[6] = "";
                    automatList.Add(operation);
                    // The operation's condition subtree is appended right after it, so the flat
                    // list reads operation, its nodes depth first, then the next operation.
                    AddSubTree(dsItems, dsPrm, automatList, dsPrm.Tables[1], operation[0]);
                }
                autoData[2] = automatList.ToArray();
                return new ServerQueryResult(Utils.SerializeAndCompress(autoData), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка построения дерева операций [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Получить детальное значение для условия
        public static ServerQueryResult GetOperConditionValue(string connectionString, string[] callParams, string[] condValue)
        {
            string cond = "";
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Получение отображаемого значения условия по параметрам [{0}],[{1}]",
                                           string.Join(";", callParams), string.Join(";", condValue)));
                // condValue holds column/value pairs, turned into a DataTable filter such as A='1'
                // AND B='2'. The AND is added while i is below length minus 3, which is after
                // every pair but the last: for four entries only after i = 0. An odd length reads
                // past the end and fails the request.
                for (int i = 0; i < condValue.Length; i += 2)
                {
                    cond += String.Format("{0}='{1}'", condValue[i], condValue[i + 1]);
                    if (i < condValue.Length - 3)
                        cond += " AND ";
                }
                // callParams[0] names the dictionary; [1] and [2] name the two columns returned
                // from the first matching row, and a filter that matches nothing throws on dr[0].
                sql = String.Format("SMART_DICTIONARY_UPDATE 'getDict', {0}", callParams[0]);
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                DataRow[] dr = ds.Tables[0].Select(cond);
                var setValues = new[] { dr[0][callParams[1]].ToString(), dr[0][callParams[2]].ToString() };
                return new ServerQueryResult(Utils.SerializeAndCompress(setValues), true);
            }
            catch (Exception e)
            {
                // The log shows the filter text rather than the SQL command.
                Logger.Error(String.Format("Ошибка получения отображаемого значения условия [{0}]", cond), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // получение тега Code в записях для указанного автомата, чтобы обозначить пооперационно,
        // какие записи отмечены в удаете Используется для частичного экспорта операций. Человек сам отмечает, какие
        // операции удаете экспортировать, остальные остаются незадействованными.
        public static ServerQueryResult GetConditionCheckedCodes(string connectionString, string docCode, string automatName, string link)
        {
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Получаем список выделенных элементов для указанного  условия [{0}, {1}, {2}]", docCode, automatName, link));
                
                // заполнение параметров автомата
                sql = String.Format("execute p_get_automat_objects '{0}','{1}'", automatName, docCode);
                // Only Tables[3] of p_get_automat_objects is read, whose LINK_UP and RECORD
                // columns match those CondInsert and CondUpdate write into Object_Var_Records.
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                
                // поиск условия, по которому запрашивается список
                sql = String.Format("LINK_UP='{0}'", link);
                // The link is quoted in the filter; the RECORD values of all matching rows come
                // back in table order, and a condition without records yields an empty array.
                DataRow[] dr = ds.Tables[3].Select(sql);


                // формирование списка CODEов
                var fields = new string[dr.Length];
                for (int i = 0; i < dr.Length; i++)
                {
                    fields[i] = dr[i]["RECORD"].ToString();
                }
                return new ServerQueryResult(Utils.SerializeAndCompress(fields), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения списка выбранных элементов [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }


        // Рекурсивное удаление всех уровней узлов параметра автомата
        public static ServerQueryResult ItemCascadeDelete(string connectionString, string itemLink)
        {
            // Children are found by LINK_SELF, the parent link that FuncInsert and CondInsert set,
            // so the walk reaches operators and conditions beneath the item.
            string sql = String.Format("SELECT * FROM OBJECT_VAR WHERE LINK_SELF={0}", itemLink);
            Logger.Debug(String.Format("Каскадное удаление элемента операции link={0}", itemLink));
            try
            {
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                // разбор вложенных элементов операции
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Children are deleted first, depth first, before the item itself; the first
                    // failing child stops the walk and its result is returned, leaving earlier
                    // deletions in place.
                    var childResult = ItemCascadeDelete(connectionString, dr["LINK"].ToString());
                    if (!childResult.Success)
                        return childResult;
                }

                // The item's link goes into temp table #T_Del that m_del_step reads, so the fill,
                // the call and the drop stay in one batch; the leading existence check drops a
                // #T_Del left in the session. The item's rows in Object_Var_Records are removed in
                // the same batch.
                sql = String.Format("IF object_id('tempdb..#T_Del') is not null " +
                                         "DROP TABLE #T_Del " +
                                         "select {0}", itemLink) + " as Link into #T_Del" +
                      " execute m_del_step 'object_var','link', '#T_Del'" +
                      " Drop Table #T_Del";

                sql += String.Format(" delete from Object_Var_Records where Link_up={0}", itemLink);
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка каскадного удаления данных [{0}]", sql), e);
                // A nested failure is handed up unchanged by each parent, so this prefix appears
                // once in the message.
                return new ServerQueryResult(null, false, "", "Ошибка каскадного удаления данных. " + e.Message);
            }
        }

        // Удаление операции из таблицы
        public static ServerQueryResult OperDelete(string connectionString, string automatName, string docCode, string opLink, string opOrder)
        {
            string sql = "";
            try
            {
                Logger.Debug(String.Format("Каскадное удаление операции link={0}", opLink));
                // The operation and everything under it are removed first; a failure returns that
                // result unchanged and skips the renumbering.
                var result = ItemCascadeDelete(connectionString, opLink);
                if (!result.Success)
                {
                    return result;
                }
                // заполнение параметров автомата
                sql = String.Format("execute p_get_automat_objects '{0}','{1}'", automatName, docCode);
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                // поиск условия, по которому запрашивается список
                DataRow[] drArr = ds.Tables[0].Select(String.Format("ORDERS>'{0}'", opOrder));
                // A non-numeric opOrder throws here, after the subtree has already been deleted.
                int tmpOrd = int.Parse(opOrder);
                for (int i = 0; i < drArr.Length; i++)
                {
                    sql +=
                        String.Format(" UPDATE OBJECT_VAR SET  ORDERS={0} WHERE LINK={1}", (tmpOrd + i), drArr[i]["LINK"]);
                }
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка удаления операции из таблицы [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
        
        // Вставка данных операции в таблицу
        public static ServerQueryResult InsertOperation(string connectionString, string autoId, string docId, string opOrder, string opCode)
        {
            Logger.Debug(String.Format("Вставка новой операции №{0}", opOrder));
            // The insert is expected to produce a result set whose first row carries the new LINK,
            // which is why it runs through ExecuteDataset.
            string sql = String.Format("INSERT OBJECT_VAR (OBJECT,ORDERS,CODE) VALUES ({0},{1},'')", autoId, opOrder);
            try
            {
                // 1. Вставка записи в автомат
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                var operationLink = ds.Tables[0].Rows[0]["LINK"].ToString();
                // вставка последующих записей
                sql = String.Format("INSERT Object_Var_Records (LINK_UP, RECORD) VALUES ({0}, '{1}')", operationLink, opCode);
                // The operation code becomes its record in Object_Var_Records, and T_OBJ_VAR ties
                // the operation to the document, the same link GetOperData joins on when listing
                // fields.
                sql += String.Format(" INSERT T_OBJ_VAR (OBJECT_VAR, OBJECT) VALUES ({0}, {1})", operationLink, docId);

                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                // The new LINK is returned as plain text in the data slot, for the client to use
                // as the node's id.
                return new ServerQueryResult(operationLink, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка вставки операции [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Вставка новой функции
        // funcName     - название операции
        // parentCode   - код родительского объекта, к которому привязывается операция
        // childObjects - массив вида [code, Link самого объекта, Link объекта, которому подчиняется]
        public static ServerQueryResult FuncInsert(string connectionString, string funcType, string parentLink, string[] childObjects)
        {
            Logger.Debug(String.Format("Вставка новой функции parentLink = {0}", parentLink));

            // funcType is the operator word, so the object is AUTO_OPERATOR_ plus it, e.g.
            // AUTO_OPERATOR_AND for "AND", matching the node codes SetTreeLeafParams labels.
            string sql = String.Format("INSERT OBJECT_VAR (OBJECT, NAME, CODE, LINK_STATE)" +
                                       " VALUES ( dbo.OBJ_ID('AUTO_OPERATOR_{0}'),'{0}','', NULL)", funcType);
            try
            {
                // 1. Вставка записи по операции
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                // As in InsertOperation, the insert's first result row gives the new node's LINK.
                var oid = ds.Tables[0].Rows[0]["LINK"].ToString();
                // вставка последующих записей
                sql = String.Format("INSERT OBJECT_VAR_VALUES (LINK_UP, PROPERTY, VALUE) VALUES ({0}, dbo.PROP_ID('AUTO_OPERATOR_CODE'), '{1}')", oid, funcType);
                // The follow-up update attaches the new node under parentLink through LINK_SELF
                // and clears LINK_STATE, which only condition nodes use.
                sql += String.Format(" UPDATE OBJECT_VAR SET" +
                                     "  OBJECT=dbo.OBJ_ID('AUTO_OPERATOR_{0}')," +
                                     "  NAME='{0}'," +
                                     "  LINK_SELF={1}," +
                                     "  LINK_STATE=NULL WHERE LINK={2}", funcType, parentLink, oid);
                //масив детей
                //[code, Link объекта, Link объекта, которому подчиняется]
                for (int i = 0; i < childObjects.Length; i += 3)
                {
                    // childObjects is read in triples of code, own link and field link; a length
                    // that is not a multiple of three reads past the end. Children whose code
                    // contains AUTO_OPERATOR_ are re-parented as operators, the rest as
                    // conditions.
                    if ((childObjects[i]).IndexOf("AUTO_OPERATOR_") >= 0)
                    {
                        // The third '_' part of the code gives the operator word:
                        // "AUTO_OPERATOR_OR" splits into AUTO, OPERATOR and OR. This overwrites
                        // funcType, which the statements for the new node have already used.
                        funcType = childObjects[i].Split('_')[2];
                        // Moves the child operator under the new node and keeps its object, name
                        // and stored AUTO_OPERATOR_CODE in step with its code.
                        sql += String.Format(" UPDATE OBJECT_VAR SET" +
                                             "  OBJECT=dbo.OBJ_ID('AUTO_OPERATOR_{0}')," +
                                             "  NAME='{0}'," +
                                             "  LINK_SELF={1}," +
                                             "  LINK_STATE=NULL WHERE LINK={2}", funcType, oid, childObjects[i + 1]);
                        sql += String.Format(" UPDATE OBJECT_VAR_VALUES SET" +
                                         "  VALUE='{0}' WHERE LINK_UP={1} AND PROPERTY=dbo.PROP_ID('AUTO_OPERATOR_CODE') " +
                                         " AND PROPERTY<>dbo.PROP_ID('AUTO_FIELD_CODE')", funcType, childObjects[i + 1]);
                    }
                    else
                        sql += String.Format(" UPDATE OBJECT_VAR SET" +
                                             "  OBJECT=dbo.OBJ_ID('AUTO_EXPR')," +
                                             "  NAME='Условие'," +
                                             "  LINK_SELF={0}," +
                                             "  LINK_STATE={1} WHERE LINK={2}", oid, childObjects[i + 2], childObjects[i + 1]);
                }

                // All property writes and re-parenting run as one batch after the node exists, and
                // the node's LINK is returned.
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(oid, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка вставки функции [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Обновление данных по функции

        public static ServerQueryResult FuncUpdate(string connectionString, string oid, string funcType, string parentLink)
        {
            Logger.Debug(String.Format("Обновление функции object_id={0}", oid));
            // Sets the node's operator object and name from funcType and moves it under
            // parentLink; the second statement keeps its AUTO_OPERATOR_CODE value equal to
            // funcType, as FuncInsert stores it.
            string sql = String.Format(" UPDATE OBJECT_VAR SET" +
                                       "  OBJECT=dbo.OBJ_ID('AUTO_OPERATOR_{0}')," +
                                       "  NAME='{0}'," +
                                       "  LINK_SELF={1}," +
                                       "  LINK_STATE=NULL WHERE LINK={2}", funcType, parentLink, oid);
            sql += String.Format(" UPDATE OBJECT_VAR_VALUES SET" +
                                 "  VALUE='{0}' WHERE LINK_UP={1} AND PROPERTY=dbo.PROP_ID('AUTO_OPERATOR_CODE') " +
                                 "  AND PROPERTY<>dbo.PROP_ID('AUTO_FIELD_CODE')", funcType, oid);

            try
            {
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка обновления функции [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Вставка условия condValues		-значения полей условия
        // checks			-выбранные значения величин
        // parentLink		-объект, в который вставляется условие
        public static ServerQueryResult CondInsert(string connectionString, string[] condValues, string[] checks, string parentLink)
        {
            Logger.Debug(String.Format("Вставка условия parentLink = {0}", parentLink));
            string sql = "";
            try
            {
                // condValues layout: [0] source type, [1] operator, [2] source, [3] value, [4]
                // field link. The display operators "= Пусто" and "= Не пусто" are turned back
                // into IS NULL and IS NOT NULL and the value is cleared; the array is changed in
                // place, so the caller sees the converted values.
                if (condValues[1] == "= Пусто")
                {
                    condValues[1] = "IS NULL";
                    condValues[3] = "";
                }
                if (condValues[1] == "= Не пусто")
                {
                    condValues[1] = "IS NOT NULL";
                    condValues[3] = "";
                }
                // Вставка записи операции
                sql = String.Format("INSERT OBJECT_VAR (OBJECT, NAME, CODE, LINK_STATE) VALUES ( dbo.OBJ_ID('AUTO_EXPR'), 'Условие', '', {0})",
                    condValues[4]);
                // The new condition node's LINK is read from the insert's first result row;
                // LINK_STATE points at the field the condition tests.
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                var oid = ds.Tables[0].Rows[0]["LINK"].ToString();
                // вставка последующих записей
                string[] propList = {"AUTO_FIELD_SOURCE_TYPE", "AUTO_EXPR_OPERATOR", "AUTO_FIELD_SOURCE", "AUTO_EXPR_VALUE"};
                // заполнение свойств условия
                sql = "";
                // propList and condValues[0..3] are aligned by index, so each property gets the
                // value at the same position; only these values have their quotes doubled.
                for (int i = 0; i < propList.Length; ++i)
                {
                    sql += String.Format(" INSERT OBJECT_VAR_VALUES (LINK_UP, PROPERTY, VALUE) VALUES ({0}, dbo.PROP_ID('{1}'), '{2}')", oid, propList[i], condValues[i].Replace("'", "''"));
                }
                // The condition is then attached under parentLink, the operator or operation it
                // belongs to.
                sql += String.Format(" UPDATE OBJECT_VAR SET" +
                                    "  OBJECT=dbo.OBJ_ID('AUTO_EXPR')," +
                                    "  NAME='Условие'," +
                                    "  LINK_SELF={0}," +
                                    "  LINK_STATE={1} WHERE LINK={2}", parentLink, condValues[4], oid);
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);

                // заполнение для запяти Object_Var_Records для установленных меток на форме
                sql = "";
                // Checked values become Object_Var_Records rows under the condition in a third
                // command, skipped for null or empty checks; each value is inserted unquoted, so
                // it must be numeric.
                if (checks != null && checks.Length > 0)
                {
                    for (int i = 0; i < checks.Length; i++)
                    {
                        sql += String.Format(" INSERT Object_Var_Records (LINK_UP, RECORD) VALUES ({0}, {1})", oid, checks[i]);
                    }
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                }
                return new ServerQueryResult(oid, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка вставки функции [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
        // Обновление данных условия oid		-идентификатор узла
        // condValues		-значения полей условия
        // checks			-выбранные значения величин
        // parentLink		-объект, в который вставляется условие
        public static ServerQueryResult CondUpdate(string connectionString, string oid, string[] condValues, string[] checks, string parentLink)
        {
            Logger.Debug(String.Format("Обновление условия object_id = {0}", oid));
            // удаляем записи, находящиеся в Object_Var_Records для конкретного Link_up = object_id
            string sql = String.Format("delete from Object_Var_Records where Link_up={0}", oid);
            try
            {
                // Same display-to-SQL mapping as in CondInsert. The delete of the existing records
                // prepared above runs first, so the records are replaced by the new checks rather
                // than merged with them.
                if (condValues[1] == "= Пусто")
                {
                    condValues[1] = "IS NULL";
                    condValues[3] = "";
                }
                if (condValues[1] == "= Не пусто")
                {
                    condValues[1] = "IS NOT NULL";
                    condValues[3] = "";
                }
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                // вставка записей для checks [] seleted
                sql = "";
                // With null checks the old records are only deleted; an empty array also sends
                // nothing further.
                if (checks != null)
                {
                    for (int i = 0; i < checks.Length; i++)
                    {
                        sql += String.Format(" INSERT Object_Var_Records (LINK_UP, RECORD) VALUES ({0}, {1})", oid, checks[i]);
                    }
                    if (checks.Length > 0)
                        SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                }

                // обновление параметровразличных полей
                string[] propList = { "AUTO_FIELD_SOURCE_TYPE", "AUTO_EXPR_OPERATOR", "AUTO_FIELD_SOURCE", "AUTO_EXPR_VALUE" };
                sql = "";
                // Updates the four existing property rows by position; a property row that does
                // not exist is not created, as an UPDATE with no matching row changes nothing.
                for (int i = 0; i < propList.Length; ++i)
                {
                    sql += String.Format(" UPDATE OBJECT_VAR_VALUES SET" +
                "  VALUE='{0}' WHERE LINK_UP={1} " +
                " AND PROPERTY=dbo.PROP_ID('{2}')", condValues[i].Replace("'", "''"), oid, propList[i]);
                }
                // The final statement re-attaches the node under parentLink and sets LINK_STATE to
                // the field link in condValues[4].
                sql += String.Format(" UPDATE OBJECT_VAR SET" +
                "  OBJECT=dbo.OBJ_ID('AUTO_EXPR')," +
                "  NAME='Условие'," +
                "  LINK_SELF={0}," +
                "  LINK_STATE={1} WHERE LINK={2}", parentLink, condValues[4], oid);
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка обновления условия [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Генерация sql-кода
        public static ServerQueryResult GenerateAutomatSql(string connectionString, string automatName, string documentCode)
        {
            Logger.Debug(String.Format("генерация автомата {0} для документа {1}", automatName, documentCode));
            // Creates the automaton's SQL from its stored definition for the document and then
            // runs GRANT_PERM 'p', both in one batch.
            string sql = String.Format("EXEC P_CREATE_AUTOMAT '{0}','{1}' EXEC GRANT_PERM 'p'", automatName, documentCode);
            try
            {
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка генерации автомата [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }





        // описатель таблицы для архивации
        class TableDescription {
            /// <summary>
            /// tableName is the temp-table name used in the generated script; tableFields lists SQL
            /// types by column position, not by name.
            /// </summary>
            public string tableName;
            public string[] tableFields;

            public TableDescription(string name, string[] fields) {
                tableName = name;
                tableFields = fields;
            }
        } 

        /// <summary>
        /// Turns one exported DataTable into script text that recreates it as a temp table and
        /// refills it; ImportOperations runs this text with the GO lines blanked out.
        /// </summary>
        private static string GenerateTableSql(DataTable table, string tableName, string[] dataTypes)
        {
            // Each table section starts by dropping an existing temp table of that name, followed
            // by a GO line; ImportOperations replaces each \r\nGO\r\n with blank lines so the
            // whole script runs as one batch.
            string sql = String.Format(" \r\n IF object_id('tempdb..#{0}') is not null \r\n\tDROP TABLE #{1}\r\nGO\r\n\r\n",
                tableName, tableName);

            string columns = "";
            sql += String.Format(" CREATE TABLE #{0}(", tableName);
            // The column count normally follows the DataTable, so dataTypes must have at least
            // that many entries; for s_users it follows dataTypes instead, so result columns
            // beyond the nine listed types are left out.
            int columnsNum = table.Columns.Count;
            if (tableName == "s_users")
                columnsNum = dataTypes.Length;
            for (int i = 0; i < columnsNum; i++)
            {
                // Column names come from the DataTable and types from dataTypes at the same
                // position, so the first column of object_var is declared int.
                sql += String.Format("{0} {1}, ", table.Columns[i].ColumnName, dataTypes[i]);


                columns += table.Columns[i].ColumnName;
                if (i < columnsNum - 1)
                    columns += ", ";
            }

            // Для таблицы users_groups нужно добавить данные USERS_N и GROUPS_N
            if (tableName == "users_groups")
            {
                // users_groups gets two extra int columns, filled with 0 in every row below.
                sql += " USERS_N int, GROUPS_N int,";
                columns += ", USERS_N, GROUPS_N";
            }

            // Every table gets an ORD identity column that is not in the INSERT column list, so
            // the server numbers the rows as they are inserted.
            sql += "ORD int IDENTITY)\r\n";
            // An empty table produces only the CREATE TABLE, with no INSERT.
            if (table.Rows.Count > 0)
                sql += String.Format(" INSERT #{0}({1})\r\n", tableName, columns);
            // Rows are written as SELECT lists joined with UNION into a single INSERT ... SELECT
            // statement.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                sql += " SELECT ";
                for (int j = 0; j < columnsNum; j++)
                {
                    // узнаем, какое поле у нас NULL а какое нет
                    string current;
                    // DBNull becomes NULL; other values are converted with the invariant culture
                    // so decimals use a dot.
                    if (table.Rows[i][j].GetType().ToString() != "System.DBNull")
                        current = Convert.ToString(table.Rows[i].ItemArray[j], CultureInfo.InvariantCulture);
                    else
                        current = "NULL";
                    // Strings are quoted with their quotes doubled, dates written as 'yyyyMMdd
                    // HH:mm:ss.fff', and everything else left unquoted; a row (5, "it's", DBNull)
                    // becomes SELECT 5, 'it''s', NULL.
                    if (table.Rows[i][j].GetType().ToString() == "System.String")
                        sql += String.Format("'{0}'", current.Replace("'", "''"));
                    else if (table.Rows[i][j] is DateTime)
                        sql += String.Format(CultureInfo.InvariantCulture, "'{0:yyyyMMdd HH:mm:ss.fff}'", table.Rows[i][j]);
                    else
                        sql += current;
                    if (j < columnsNum - 1)
                        sql += ", ";
                }
                if (tableName == "users_groups")
                    sql += ", 0, 0";
                sql += "\r\n ";
                // UNION is added after every row but the last, so the statement ends with the
                // final SELECT.
                if (i < table.Rows.Count - 1)
                    sql += " UNION";
            }
            return sql;
        }

        // Экспортирует операции из одного класса автомата всех, 
        // как одну операцию
        public static ServerQueryResult ExportOperations(string connectionString, string automatName, string documentCode, string[] operLinks, bool allExport)
        {
            Logger.Debug(String.Format("Экспорт операций автомата {0} для документа {1}", automatName, documentCode));
            string sql = "";
            try
            {
                // Name of the temp table that passes the chosen operation links to
                // P_EXPORT_AUTOMAT.
                var tmpTable = "C_TEMP_EXPORT_OPERATIONS";
                DataSet ds;
                if (!allExport)
                {
                    // For a partial export the temp table is recreated and filled with the
                    // selected links, each row tagged with OBJECT_VAR as its SQL_TABLE.
                    sql = String.Format("IF object_id('tempdb..#{0}') is not null DROP TABLE #{0} create table #{0}(LINK int, SQL_TABLE varchar(45)) ", tmpTable);
                    // With more than one link the inserts are placed inside an N'...' literal
                    // given to sp_prepare and then run through sp_execute, so their quotes are
                    // written doubled; a single link is inserted directly with plain quotes.
                    if (operLinks.Length > 1)
                        sql += " set nocount on declare @P1 int, @cStr varchar(100) set @P1 = Null exec sp_prepare @P1 output, Null, N'";
                    foreach (string link in operLinks)
                    {
                        // The third format argument switches between doubled and single quotes
                        // around OBJECT_VAR to fit whichever of the two forms is being built.
                        sql += String.Format(" INSERT INTO #{0}(LINK, SQL_TABLE) VALUES ({1}, {2}OBJECT_VAR{2}) \n", tmpTable, link, operLinks.Length > 1 ? "''" : "'");
                    }
                    if (operLinks.Length > 1)
                        sql += "', 1 set @cStr = 'sp_execute ' + str(@P1) execute (@cStr) ";
                    // P_EXPORT_AUTOMAT gets an empty document code and the temp-table name here;
                    // the drop runs as a separate command afterwards.
                    sql += String.Format(" EXECUTE P_EXPORT_AUTOMAT '{0}','','#{1}'", automatName, tmpTable);
                    ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                    sql = String.Format("IF object_id('tempdb..#{0}') is not null DROP TABLE #{0}", tmpTable);
                    SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                }
                else
                {
                    // A full export passes the document code and no temp table.
                    sql = String.Format("EXECUTE P_EXPORT_AUTOMAT '{0}','{1}',''", automatName, documentCode);
                    ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                }
                // The order of these descriptors must match the order of the tables
                // P_EXPORT_AUTOMAT returns, since ds.Tables[i] is paired with tableNames[i]; a
                // result with fewer tables throws and fails the export. Each type list gives
                // column types by position for GenerateTableSql.
                var tableNames = new TableDescription[] {
                    new TableDescription("object_var", 
                        new string[]{"int","varchar(30)","varchar(254)","int","int","int"}),
                    new TableDescription("object_var_values", new string[]{"int","varchar(30)","varchar(7900)"}),
                    new TableDescription("object_var_records", new string[]{"int","int","varchar(45)","varchar(30)"}),
                    new TableDescription("s_oper", new string[]{"int","varchar(20)","varchar(80)","varchar(50)","varchar(30)"}),
                    new TableDescription("t_oper_dict", new string[]{"int","int","varchar(30)"}),
                    new TableDescription("t_oper", new string[]{"int","int","int"}),
                    new TableDescription("s_prov", new string[]{"int","varchar(20)","varchar(80)","int","int","varchar(30)","varchar(50)"}),
                    new TableDescription("s_subcont", new string[]{"int","int","varchar(20)","varchar(250)","int","int","int","int","int","int","int","int","int","tinyint"}),
                    new TableDescription("s_subsh", new string[]{"int","varchar(6)","varchar(4)","varchar(20)","varchar(250)","smallint"}),
                    new TableDescription("s_sh", new string[]{"int","varchar(2)","varchar(60)"}),
                    new TableDescription("s_kbk", new string[]{"int","varchar(20)","varchar(30)"}),
                    new TableDescription("s_kbk_app", new string[]{"int","varchar(50)","varchar(2000)"}),
                    new TableDescription("s_corr", new string[]{"int","varchar(7)","varchar(13)","varchar(45)","varchar(250)","varchar(30)","int","int","bigint"}),
                    new TableDescription("t_corr_dict", new string[]{"int","int","varchar(30)"}),
                    new TableDescription("s_corr_cpp", new string[]{"int","int","int","int","varchar(9)","int","varchar(30)"}),
                    new TableDescription("s_corr_app", new string[]{"int","varchar(7900)","int","varchar(30)"}),
                    new TableDescription("t_corr_acc", new string[]{"int","int","smallint"}),
                    new TableDescription("s_account", new string[]{"int","varchar(20)","varchar(60)","varchar(20)","int","int","smallint","varchar(30)","bigint"}),
                    new TableDescription("t_acc_dict", new string[]{"int","int","varchar(30)"}),
                    new TableDescription("s_account_app", new string[]{"int","varchar(7900)","varchar(30)"}),
                    new TableDescription("s_bank", new string[]{"int","varchar(20)","varchar(100)","varchar(9)","varchar(20)","varchar(100)","smallint","smallint","varchar(8)"}),
                    new TableDescription("t_bank_dict", new string[]{"int","int","varchar(30)"}),
                    new TableDescription("s_bank_app", new string[]{"int","varchar(4000)","varchar(30)"}),
                    new TableDescription("s_note", new string[]{"int","varchar(50)","varchar(254)","varchar(30)"}),
                    new TableDescription("s_split", new string[]{"int","varchar(10)","varchar(100)","datetime","datetime","varchar(30)"}),
                    new TableDescription("s_split_budjet", new string[]{"int","money","int"}),
                    new TableDescription("t_kbk", new string[]{"int","int","varchar(30)"}),
                    new TableDescription("s_obj", new string[]{"int","varchar(30)"}),
                    new TableDescription("t_prov_dict", new string[]{"int","int","varchar(30)"}),
                    new TableDescription("t_obj_var", new string[]{"int","varchar(30)"}),
                    new TableDescription("s_users", new string[]{"int","bigint","bigint","bigint","bigint","varchar(250)","varchar(256)","varchar(50)","int"}),
                    new TableDescription("users_groups", new string[]{"int","int","int","int"}),
                    new TableDescription("proj_ver", new string[]{"varchar(100)"}) };
                string querySql = "";
                // Concatenates one script section per table in descriptor order; the whole script
                // goes back as one string.
                for (var i = 0; i < tableNames.Length; ++i)
                {
                    querySql += GenerateTableSql(ds.Tables[i], tableNames[i].tableName, tableNames[i].tableFields);
                }
                return new ServerQueryResult(Utils.SerializeAndCompress(querySql), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка экспорта операции [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // выполняет импорт автомата
        // автомат представляет собой набор файлов, каждый файл содержит 
        // данные по конкретной таблице, этот набор запихиваем в строковую переменную, которую
        // внутри разбиваем на таблицы, создаем временные таблицу и запись в которую вставляем,
        // если режим отражается как первый, то все данные в таблице wath.. удаляется
        public static ServerQueryResult ImportOperations(string connectionString, string automatName, string documentCode, string importData, bool replace)
        {
            Logger.Debug(String.Format("Импорт автомата {0} для документа {1}", automatName, documentCode));
            string sql = "";
            try
            {
                // заменить в исходных данных \r\nGO\r\n на \r\n   \r\n чтобы сервер понял, что это
                // разделитель и создал только один запрос
                string strData = importData.Replace("\r\nGO\r\n", "\r\n   \r\n");
                // сформировать данные по числу автоматов
                sql = String.Format("EXECUTE P_IMPORT_AUTOMAT {0},{1}", automatName, documentCode);
                // replace adds a third argument of 1; the automaton name and document code are
                // placed without quotes.
                if (replace)
                    sql += ",1";
                // The import call comes after the script, so the temp tables the script creates
                // exist when P_IMPORT_AUTOMAT runs.
                sql = String.Format("{0} {1}", strData, sql);
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка импорта автомата [{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Вставка фрагмента условия автомата в дерево автомата
        // treeList		список данных для привязки к элементу дерева
        // parentIndex	индекс родительского узла для фрагмента условия
        // fieldData	поля, которые можно выбирать в условии
        // condition	сам фрагмент условия
        private static void FmtConditionAdd(List<string[]> treeList, int parentIndex, DataSet fieldData, string condition)
        {
            // The first character of the fragment is skipped and the text up to the next '#' is
            // the head, either an operator word or a comparison; a fragment with no further '#'
            // adds nothing.
            var conditionSubStr = condition.Substring(1);
            int pos = conditionSubStr.IndexOf("#");
            if (pos < 0) return;
            // The head is trimmed of the 0x7F character at both ends before it is compared or
            // split.
            string fragmentOperator = conditionSubStr.Substring(0, pos).Trim(new[] { '\x7F' });
            var fragmentCondition = conditionSubStr.Substring(pos);
            // A head of NO, AND or OR makes an operator node; its children are parsed from the
            // rest of the fragment with the node's own position in treeList as their parent index.
            if (fragmentOperator == "NO" || fragmentOperator == "AND" || fragmentOperator == "OR")
            {
                // The last character is dropped from the remainder, which is then cut at each
                // "##": the piece up to and including "##" is one child, and the next piece starts
                // at the second '#'. For "#X##Y#" the children are "#X##" and "#Y#".
                fragmentCondition = fragmentCondition.Substring(0, fragmentCondition.Length - 1);
                int index = treeList.Count;
                // Node layout for this tree: [0] parent index as text, [1] display text, [2] node
                // kind, [3] an empty slot.
                var operatorElem = new[]{
					parentIndex.ToString(),
					fragmentOperator,
					"OPERATION",
					""};
                treeList.Add(operatorElem);
                var subCondition = new List<string>();
                int index1;
                while ((index1 = fragmentCondition.IndexOf("##")) > 0)
                {
                    subCondition.Add(fragmentCondition.Substring(0, index1 + 2));
                    fragmentCondition = fragmentCondition.Substring(index1 + 1);
                }
                subCondition.Add(fragmentCondition);
                foreach (string subFrag in subCondition)
                {
                    FmtConditionAdd(treeList, index, fieldData, subFrag);
                }
            }
            else
            {
                // Two-character operators are tried first because the greedy (.*) of the
                // one-character pattern would cut "A<=1" into "A<", "=" and "1".
                var compareRegex = new Regex("^(.*)(<=|>=|<>)(.*)$");
                string[] comparsionStruct;
                if (compareRegex.IsMatch(fragmentOperator))
                {
                    // Splitting on a whole-string match with three groups returns an empty string,
                    // the three captured parts and another empty string, so indices 1 to 3 hold
                    // left side, operator and right side. A head with no operator gives a
                    // one-element array, and index 1 then throws.
                    comparsionStruct = compareRegex.Split(fragmentOperator);
                }
                else
                {
                    compareRegex = new Regex("^(.*)(<|=|>)(.*)$");
                    comparsionStruct = compareRegex.Split(fragmentOperator);
                }
                for (int i = 0; i < comparsionStruct.Length; i++)
                {
                    comparsionStruct[i] = comparsionStruct[i].Trim(new[] { '\x7F' });
                }
                // A comparison becomes a CONDITION node under parentIndex; the head "A=1" gives
                // the text "A = 1".
                var fieldCond = new[] { parentIndex.ToString(), String.Format("{0} {1} {2}", comparsionStruct[1], comparsionStruct[2], comparsionStruct[3]), "CONDITION", "" };
                treeList.Add(fieldCond);
                // Text left after the comparison is parsed as a further sibling under the same
                // parent, until only "#" remains.
                if (fragmentCondition != "#")
                    FmtConditionAdd(treeList, parentIndex, fieldData, fragmentCondition);
            }
        }

        // Получить строку формата
        public static ServerQueryResult GetFmtData(string connectionString, string docCode, string propCode, string userId)
        {
            Logger.Debug(String.Format("Получение формата строки из документа {0} свойства {1} Id пользователя {2}",
                docCode, propCode, userId));
            // The first value is the format text itself, read for docCode, propCode and userId;
            // userId is placed unquoted, so it must be a number or NULL.
            string sql = String.Format("select dbo.get_val('{0}', '{1}',{2}) AS VALUE",
                docCode, propCode, userId);
            var fmtTree = new List<string[]>();
            string[] genCondition;
            var propDataArr = new string[3][][];
            try
            {
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                // Работаем сначала с функциями формата.
                string funcCondition = ds.Tables[0].Rows[0]["VALUE"].ToString();
                // Сначала получаем массив из функций
                var funcRegex = new Regex("\r\n");
                // Each non-empty CRLF-separated line becomes a FIELDNAME node with an empty parent
                // and a null fourth cell; these nodes take the first positions of fmtTree.
                var funcsArray = funcRegex.Split(funcCondition);
                // Далее добавляем его в дерево формата
                foreach (var str in funcsArray)
                {
                    if (!String.IsNullOrEmpty(str))
                        fmtTree.Add(new[] { "", str, "FIELDNAME", null });
                }
                // Далее работаем с условием
                string propName = String.Format("{0}_{1}", propCode.Split('_')[0], propCode.Split('_')[1]);
                // propCode is expected to have at least three '_' parts. The first two form
                // propName and the third selects the suffixes: for "NASTR_SEND_FMT" the reads are
                // NASTR_SEND_FLD and NASTR_SEND_STR, for "NASTR_FMT_PRIM" they are NASTR_FMT_FIELD
                // and NASTR_FMT_PRIM. SaveFmtPrim writes the same pairs.
                sql = String.Format("select dbo.get_val('{0}', '{1}", docCode, propName);
                if (propCode.Split('_')[2] == "FMT")
                    sql += String.Format("_FLD', {0})AS VALUE", userId);
                else
                    sql += String.Format("_FIELD', {0})AS VALUE", userId);
                sql += String.Format(" select dbo.get_val('{0}', '{1}", docCode, propName);
                if (propCode.Split('_')[2] == "FMT")
                    sql += String.Format("_STR', {0}) AS VALUE", userId);
                else
                    sql += String.Format("_PRIM', {0})AS VALUE", userId);
                // The batch yields Tables[0] the condition text, Tables[1] the value formats,
                // Tables[2] the first part's _FMT_SELECT value, which for NASTR codes is what
                // SetFmtQueryId stores, and Tables[3] the list entries from R_EDIT_USLOV.
                sql += String.Format(" select dbo.get_val('{0}', '{1}_FMT_SELECT', {2}) AS VALUE",
                                     docCode, propCode.Split('_')[0], userId);
                sql += String.Format(" EXECUTE R_EDIT_USLOV '{0}'", docCode);
                ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, sql);
                string valCondition = ds.Tables[0].Rows[0]["VALUE"].ToString();
                // Text of one character or less is ignored; otherwise the first and last
                // characters are stripped and the rest split on '$', one part per format line.
                if (valCondition.Length > 1)
                {
                    valCondition = valCondition.Substring(1, valCondition.Length - 2);
                    genCondition = valCondition.Split('$');
                    for (int i = 0; i < genCondition.Length; ++i)
                    {
                        // Part i is parsed with parent index i, which refers to the i-th entry
                        // already in fmtTree, that is the i-th FIELDNAME line; a part that is just
                        // "#" adds nothing.
                        if (genCondition[i] != "#")
                            FmtConditionAdd(fmtTree, i, ds, genCondition[i]);
                    }
                }
                // Value formats are stripped and split the same way and stored in cell [3] of the
                // first entries, one per line; more formats than tree entries would index past the
                // end.
                string valueFormat = ds.Tables[1].Rows[0]["VALUE"].ToString();
                if (valueFormat.Length > 1)
                {
                    valueFormat = valueFormat.Substring(1, valueFormat.Length - 2);
                    var valueFormatList = valueFormat.Split('$');
                    if(fmtTree.Count > 0)
                    {
                        for (int i = 0; i < valueFormatList.Length; ++i)
                        {
                            fmtTree[i][3] = valueFormatList[i];
                        }
                    }
                }
                propDataArr[0] = fmtTree.ToArray();
                // Данные для списка
                propDataArr[1] = new string[ds.Tables[3].Rows.Count][];
                // Each list entry holds name, code and the text between the first pair of double
                // quotes in EXE, left empty when EXE has none; for EXE text x "DD.MM" y the third
                // cell is DD.MM.
                for (int i = 0; i < ds.Tables[3].Rows.Count; ++i)
                {
                    propDataArr[1][i] = new[]{ds.Tables[3].Rows[i]["NAME"].ToString(),
                        ds.Tables[3].Rows[i]["CODE"].ToString(), ""};
                    // Достаем только формат для комбобокса
                    var codeFragment = ds.Tables[3].Rows[i]["EXE"].ToString();
                    funcsArray = codeFragment.Split('\"');
                    if(funcsArray.Length > 1)
                        propDataArr[1][i][2] = funcsArray[1];
                }
                // Part [2] is a single cell with the current FMT_SELECT value; the reply parts are
                // [0] the tree, [1] the list entries, [2] that value.
                propDataArr[2] = new[] { new[] { ds.Tables[2].Rows[0]["VALUE"].ToString() } };
                return new ServerQueryResult(Utils.SerializeAndCompress(propDataArr), true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка получения формата строки[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Сохранить Id запроса, в котором хранится список для ComboBox]
        public static ServerQueryResult SetFmtQueryId(string connectionString, string docCode, string queryId, string userId)
        {
            // Stores the query id under NASTR_FMT_SELECT for the document and user, the value
            // GetFmtData reads back for codes starting with NASTR.
            string sql = String.Format("g_adm_change_property '{0}','NASTR_FMT_SELECT','{1}',{2}", docCode, queryId, userId);
            try
            {
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка сохранения идентификатора запроса[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        // Сохранить формат строки
        // docCode			код документа
        // propCode			наименование настройки
        // displayStr		форматная строка
        // fieldFormatStr	формат поля
        // treeFormatStr	формат дерева для построения запроса на сервере
        // userId			код пользователя
        public static ServerQueryResult SaveFmtPrim(string connectionString, string docCode, string propCode, string displayStr,
            string fieldFormatStr, string treeFormatStr, string userId)
        {
            string sql = "";
            try
            {
                // Property names are derived from propCode exactly as in GetFmtData, so the three
                // values land where that method reads them.
                string[] shortProp = propCode.Split('_');
                var propName = String.Format("{0}_{1}", shortProp[0], shortProp[1]);
                // Splitting on '\n' and joining with "\r\n" turns bare line feeds into CRLF, so
                // "a\nb" becomes "a\r\nb", which matches the CRLF split GetFmtData applies when
                // reading.
                string[] displayString = displayStr.Split('\n');
                displayStr = string.Join("\r\n", displayString);
                // treeFormatStr is written to the _FLD or _FIELD property (the condition text),
                // fieldFormatStr to _STR or _PRIM (the value formats) and displayStr to propCode
                // itself, all in one batch with userId unquoted.
                sql = String.Format("exec g_adm_change_property '{0}', '{1}", docCode, propName);
                if (shortProp[2] == "FMT")
                    sql += "_FLD','";
                else
                    sql += "_FIELD','";
                sql += String.Format("{0}',{1} exec g_adm_change_property '{2}', '{3}",
                treeFormatStr.Replace("'", "''"), userId, docCode, propName);
                if (shortProp[2] == "FMT")
                    sql += "_STR','";
                else
                    sql += "_PRIM','";
                sql += String.Format("{0}',{1} exec g_adm_change_property '{2}','{3}','{4}',{5}",
                    fieldFormatStr.Replace("'", "''"), userId, docCode, propCode, displayStr.Replace("'", "''"), userId);
                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, sql);
                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Ошибка сохранения формата строки[{0}]", sql), e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        /// <summary>
        /// Builds a text script of set_val calls that reproduce the chosen format settings of the
        /// selected documents: flags 0 to 3 pick the documents and flags 4 to 7 the property groups
        /// NASTR_SEND_*, NASTR_RECV_*, NASTR_FMT_* and NASTR_FMT_SELECT.
        /// </summary>
        public static ServerQueryResult ExportFmtPrim(string connectionString, string[] exportParams)
        {
            string sql = "";
            string setSql = "";
            string returnVal = "";
            try
            {
                // sql holds a '@'-terminated list of document codes, not SQL; the trailing '@'
                // leaves an empty last element, which the loop skips by stopping at Length - 1.
                if (exportParams[0] == "1")
                    sql += "DOCUMENTS_0401003@";
                if (exportParams[1] == "1")
                    sql += "DOCUMENTS_0401002@";
                if (exportParams[2] == "1")
                    sql += "DOCUMENTS_7700118_N@";
                if (exportParams[3] == "1")
                    sql += "DOCUMENTS_7700116@";
                string[] propCodeArr = sql.Split('@');
                for (var i = 0; i < propCodeArr.Length - 1; ++i)
                {
                    // Each selected group adds SELECTs that yield the text of an execute set_val
                    // statement with the setting's current common value, its quotes doubled by
                    // replace so the emitted statement keeps valid quoting; all groups and
                    // documents are chained with union.
                    if (exportParams[4] == "1")
                    {
                        if (!String.IsNullOrEmpty(setSql))
                            setSql += " union ";
                        setSql += String.Format("select 'execute set_val ''{0}'',''NASTR_SEND_FMT'',NULL,'''+replace(dbo.get_val('{0}','NASTR_SEND_FMT',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_SEND_FLD'',NULL,'''+replace(dbo.get_val('{0}','NASTR_SEND_FLD',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_SEND_STR'',NULL,'''+replace(dbo.get_val('{0}','NASTR_SEND_STR',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_SEND_EXP'',NULL,'''+replace(dbo.get_val('{0}','NASTR_SEND_EXP',NULL),'''','''''')+''' '", propCodeArr[i]);
                    }
                    if (exportParams[5] == "1")
                    {
                        if (!String.IsNullOrEmpty(setSql))
                            setSql += " union ";
                        setSql += String.Format("select 'execute set_val ''{0}'',''NASTR_RECV_STR'',NULL,'''+replace(dbo.get_val('{0}','NASTR_RECV_STR',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_RECV_FLD'',NULL,'''+replace(dbo.get_val('{0}','NASTR_RECV_FLD',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_RECV_FMT'',NULL,'''+replace(dbo.get_val('{0}','NASTR_RECV_FMT',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_RECV_EXP'',NULL,'''+replace(dbo.get_val('{0}','NASTR_RECV_EXP',NULL),'''','''''')+''' '", propCodeArr[i]);
                    }
                    if (exportParams[6] == "1")
                    {
                        if (!String.IsNullOrEmpty(setSql))
                            setSql += " union ";
                        setSql += String.Format("select 'execute set_val ''{0}'',''NASTR_FMT_PRIM'',NULL,'''+replace(dbo.get_val('{0}','NASTR_FMT_PRIM',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_FMT_FIELD'',NULL,'''+replace(dbo.get_val('{0}','NASTR_FMT_FIELD',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_FMT_PLAT'',NULL,'''+replace(dbo.get_val('{0}','NASTR_FMT_PLAT',NULL),'''','''''')+''' 'union select 'execute set_val ''{0}'',''NASTR_FMT_EXP'',NULL,'''+replace(dbo.get_val('{0}','NASTR_FMT_EXP',NULL),'''','''''')+''' '", propCodeArr[i]);
                    }
                    if (exportParams[7] == "1")
                    {
                        if (!String.IsNullOrEmpty(setSql))
                            setSql += " union ";
                        setSql += String.Format("select 'execute set_val ''{0}'',''NASTR_FMT_SELECT'',NULL,'''+replace(dbo.get_val('{0}','NASTR_FMT_SELECT',NULL),'''','''''')+''' '", propCodeArr[i]);
                    }
                }
                // Each result row is one statement, appended with a trailing newline in the order
                // the union returns them.
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, setSql);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    returnVal += String.Format("{0}\n", dr[0]);
                }
                return new ServerQueryResult(Utils.SerializeAndCompress(returnVal), true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка экспорта формата строки", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
    }
}
