/*
 * Assembles the data behind a printed report or document and returns it to the client compressed
 * inside a WelraLor.ServerQueryResult. GetReportData drives the chain: it builds a settings table
 * (GetNastr, then GetRekv), stores the hierarchy tree and grouping that the client sends as
 * comma-separated compressed bytes, and remaps some document codes. It then fetches data either
 * for selected documents or for a report with user filters, resolves the print template name and
 * appends the settings tables to the result. Document data comes from a SQL template run over a
 * temp table of record ids, or from a budget procedure, and may be reshaped by AddOtherDate into a
 * fixed 38-column layout. Report data comes from an M_EXEC_SQUERY or m_exec_query call built from
 * positional parameter lists. Two thread-static fields carry state between steps: SaveGroup leaves
 * the grouping in group, and GetData leaves the report object link in link for GetTemplName, so
 * GetData must run first.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using KSService.Lib;
using Microsoft.ApplicationBlocks.Data;

namespace LanvoNo.SmartBudget.Services
{
   /// <summary>
   /// Sealed, with a private constructor, so the class is used only through its static members;
   /// per-request state lives only in the two thread-static fields below.
   /// </summary>
   public sealed class reportData
   {
       // Каждый запрос веб-сервиса выполняется в своем потоке: группировка и ссылка отчета у него свои
       [ThreadStatic]
       private static DataTable group;
       [ThreadStatic]
       private static string link;

       private reportData()
       {
       }


       #region Получение данных отчета
       /// <summary>
       /// Получение данных отчета
       /// </summary>
       /// <param name="repCode">Код отчета</param>
       /// <param name="otbors">Строка вида [Код отбора=значение отбора;]</param>
       /// <param name="nastr">Строка вида [Код настройки=значение настройки;]</param>
       public static WelraLor.ServerQueryResult GetReportData(string userName, string connectionString, string repCode, 
                        string links, string pathTempl, string pathDbf, string nastr,
                        string otbors, string repName, string tree, string currTree, string currGroup, string gateLink, string variant)
       {
           // Returns a success result holding the compressed DataSet. It returns a failure with
           // the text Данные не получены when GetData yields null, and a failure carrying the
           // exception message for any exception thrown along the way.
           Logger.Debug("Начало получения данных отчета");
           byte[] queryResult;
           try
           {
              // Built from repCode as passed, before the remapping below. Budget_Level and cFooter
              // therefore come from the caller's code, while data retrieval and the template
              // lookup use the mapped code.
              DataSet ds1 = GetNastr(connectionString, repCode, nastr, currTree);
              // Adds the rekv table after c_nastr, so c_nastr stays at index 0, which the
              // templName row below depends on.
              GetRekv(connectionString, ref ds1);

              // сохраняем иерархическое дерево на сервере
              if (tree != null && tree != "")
              {
                  // Runs before GetData, so anything that reads object_var_tree during data
                  // retrieval sees the tree just sent, not an older one.
                  SaveTree(tree, connectionString, currTree);
              }

              // сохраняем группу на сервере
              if (currGroup != null)
              {
                  // Must run before the group table is appended below, because that step reads the
                  // thread-static group that this call assigns.
                  SaveGroup(connectionString, currGroup);
              }

              // временный хак для бюджетной росписи
              switch (repCode)
              {
                 // Each listed code is replaced by its paired code for every step after this
                 // point: GetData, AddOtherDate and GetTemplName. Codes not listed pass through
                 // unchanged.
                 case "DOCUMENTS_7700022":
                 repCode = "DOCUMENTS_0520713";
                break;

                 case "DOCUMENTS_T7700022":
                 repCode = "DOCUMENTS_T0520713";
                break;

                 case "DOCUMENTS_7700261":
                 repCode = "DOCUMENTS_7700262";
                break;

                 case "DOCUMENTS_T7700261":
                 repCode = "DOCUMENTS_T7700262";
                break;

                 case "DOCUMENTS_BR_DEF":
                 repCode = "DOCUMENTS_BR_DEF_I";
                break;

                 case "DOCUMENTS_TBR_DEF":
                 repCode = "DOCUMENTS_TBR_DEF_I";
                break;

                 case "DOCUMENTS_7700248":
                 repCode = "DOCUMENTS_0520714";
                break;

                 case "DOCUMENTS_T7700248":
                 repCode = "DOCUMENTS_T0520714";
                break;
              }

              // A non-empty links value selects the document path; otherwise the report path runs
              // with otbors, nastr, gateLink and variant.
              DataSet ds = GetData(connectionString, repCode, links, nastr, otbors, userName, currTree, gateLink, variant);
              
              // если группировка есть, то добавляем таблицу с группировкой в выборку
              if (currGroup != null && ds != null)
              {
                 // The group table takes the next free index name. With data and data1 already
                 // present, Count becomes 3 and the group is renamed data2. The table must not
                 // already belong to another DataSet; SaveGroup assigns a newly built or copied
                 // table on each call.
                 ds.Tables.Add(group);
                 ds.Tables[group.TableName].TableName = "data" + (ds.Tables.Count - 1);
              }
              // The group step's condition already excludes a null ds, so the call ends here
              // before any template lookup.
              if (ds == null)
              {
                  Logger.Debug("Окончание получения данных отчета, данные не получены");
                  return new WelraLor.ServerQueryResult(null, false, "", "Данные не получены");
              }
              // The result may be null when no template is configured, or an empty string when
              // document links were given but neither template setting is filled. Either value is
              // stored as the templName value.
              string templName = GetTemplName(connectionString, repCode, links, repName, ds1);

              // Добавляем ещё одну таблицу настроек - о том какой в настройках шаблон, это используется при печати
              object[] o1 = new object[3];
              // Row layout follows c_nastr: setting code, value, caption.
              o1[0] = "templName"; // Код настройки - имя шаблона
              o1[1] = templName;
              o1[2] = "Имя шаблона"; // Описание значения
              // Tables[0] is c_nastr because GetNastr creates it before GetRekv adds rekv.
              ds1.Tables[0].Rows.Add(o1);

              // Добавляем таблицы настроек
              foreach (DataTable item in ds1.Tables)
              {
                  // Copy is required because a DataTable can belong to only one DataSet and these
                  // tables still belong to ds1. The settings tables end up after the data and
                  // group tables in the result.
                  ds.Tables.Add(item.Copy());
              }

              // Сжимаем и отправляем клиенту
              byte[] s = Utils.SerializeAndCompress(ds);

              Logger.Debug("Окончание получения данных отчета, результат получен");

              return new WelraLor.ServerQueryResult(s, true);
           }
           catch (System.Exception ex)
           {
              // Exceptions from any step land here, including failed parsing of the byte strings,
              // gate link or record ids. The client then receives no data, only the message.
              Logger.Error("Ощибка сжатия данных", ex);
              return new WelraLor.ServerQueryResult(null, false, "", ex.Message);
           }
       }
       #endregion

       #region GetTemplName
       /// <summary>
       /// Получение имени шаблона отчета
       /// </summary>
       /// <param name="repCode">код отчета</param>
       /// <param name="links">линки</param>
       /// <param name="repName">имя отчета</param>
       /// <param name="ds1">таблица с настройками</param>
       private static string GetTemplName(string connectionString, string repCode, string links, string repName, DataSet ds1)
       {
           // Resolution order is NASTR_XL_USER_SHABLON first, then NASTR_XL_SHABLON. Only when no
           // document links were given does it fall back to the report's SQUERY_REPORT or
           // QUERY_REPORT value under the thread-static link. It returns null on a missing or
           // too-short value, and an empty string when links are present but nothing is
           // configured.
           Logger.Debug("Начало получения шаблона отчета");
           string nastr_templ = SqlCommon.GetUserObjectPropertyValue(connectionString, repCode, "NASTR_XL_USER_SHABLON");
           if (nastr_templ == "")
           {
              nastr_templ = SqlCommon.GetUserObjectPropertyValue(connectionString, repCode, "NASTR_XL_SHABLON");
           }

           string templ = "";
         
           if (nastr_templ == "")
           {
               Logger.Debug("Настройка NASTR_XL_SHABLON пуста");
              if (links == null || links == "")
              {
                Logger.Debug("Получаем имя шаблона из настроек отчета");
                 // {0} and {2} are the ids of the two report properties and {1} is the link left
                 // by GetData, so this branch relies on GetData having run earlier in the same
                 // request.
                 string str = string.Format("select value from object_var_values where (property={0}or property={2})and link_up={1}",
                                             GetObjId(connectionString, "SQUERY_REPORT"), link, GetObjId(connectionString, "QUERY_REPORT"));

                 nastr_templ = SqlCommon.GetScalar(connectionString, str);

                 if (nastr_templ.Trim() == "")
                 {
                     Logger.Error(string.Format("Не указано имя шаблона печати объекта:{0}({1}).Печать невозможна", repCode, repName));
                     return null;
                 }

                 // The raw value is passed through Comm.replParam with the c_nastr table, and that
                 // result through Comm.rekEsli with a comma separator, before the length check.
                 string t = Comm.replParam(nastr_templ, ds1.Tables[0]);

                 templ = Comm.rekEsli(t, ',');

                 // A value shorter than three characters would leave nothing once its first and
                 // last characters are removed.
                 if (templ.Length < 3)
                 {
                     Logger.Error(string.Format("Некорректное имя шаблона печати объекта:{0}({1}). Получено следующее имя:{2}",
                                                 repCode, repName, templ));
                    return null;
                 }

                 // Removes exactly one character from each end, so a 7-character result keeps its
                 // middle 5.
                 templ = templ.Substring(1, templ.Length - 2);
              }
              else
              {
               // templ stays empty on this branch, so the caller receives an empty string rather
               // than null.
               Logger.Error("Не указан шаблон печати документа:" + repCode + "(" + repName + ")");
              }
           }
           else
           {
              // Removes every leading [ and trailing ], so [report.xlt] becomes report.xlt.
              templ = nastr_templ.TrimEnd(']').TrimStart('[');
           }
           Logger.Debug("Окончание получения шаблона отчета");
           return templ;
       }
       #endregion

       #region Работа с группировкой
       /// <summary>
       /// Сохранение таблицы с группировкой на сервере
       /// </summary>
       /// <param name="currGroup">Таблица с группировкой</param>
       /// <param name="connectionString">Строка соединения</param>
       private static void SaveGroup(string connectionString, string currGroup)
	   {
          // currGroup arrives as decimal byte values separated by commas, so 12,0,255 becomes
          // three bytes. Convert.ToByte throws on any part that is non-numeric or outside 0–255,
          // and that exception ends the request in GetReportData's catch.
          Logger.Debug("Сохранение таблицы с группировкой на сервер");
          string[] bytes = currGroup.Split(',');
          byte[] d = new byte[bytes.Length];

          for (int i = 0; i < bytes.Length; i++)
          {
              d[i] = Convert.ToByte(bytes[i]);
          }

          // The bytes are decompressed first and then deserialized; a result that is not a
          // DataTable becomes null through the as cast.
          d = WelraLor.Zipper.Decompress(d);

          DataTable dt = WelraLor.ObjectSerializer.Deserialize(d, typeof(DataTable)) as DataTable;

          if (dt == null)
          {
              Logger.Error("Ошибка при десериализации таблицы с группировкой");
              // Clears the thread-static field so that no table left by an earlier request on this
              // thread is used.
              group = null;
              return;
          }

          // A link_up column means the grouping is stored on the server. The client's checked and
          // orders values are written back and the table is reloaded from the database. Without
          // that column the client's table is used exactly as sent.
          if (dt.Columns["link_up"] != null)
          {
              foreach (DataRow item in dt.Rows)
              {
                  // Each row is matched by name and link_up; a row with no match changes nothing.
                  string str = "update object_var_tree set checked=@checked,orders=@orders where name=@name and link_up=@link_up";

                  SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, str,
                      new SqlParameter("@checked", item["checked"]), new SqlParameter("@orders", item["orders"]),
                      new SqlParameter("@name", item["name"].ToString()), new SqlParameter("@link_up", item["link_up"]));
              }

              // Reloads the grouping ordered by orders. FIELD is the largest SQUERY_FIELD_CODE
              // value of each field, converted to varchar(20), and name is converted to
              // varchar(254).
              string strComm =
@"select (select convert(varchar(20),max(value)) from object_var_values where link_up=ov.link and property=dbo.PROP_ID('SQUERY_FIELD_CODE')) as FIELD, 
	ovt.orders, convert(varchar(254),ovt.name) as name, ovt.checked from object_var_tree ovt, object_var ov where ovt.record=ov.link and ovt.link_up=@link_up order by ovt.orders";

              // Uses the first row's link_up for the whole table, so all rows are expected to
              // share one. Copy detaches the table from the helper's DataSet so GetReportData can
              // add it to the result.
              group = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, strComm,
                  new SqlParameter("@link_up", dt.Rows[0]["link_up"])).Tables[0].Copy();
          }
          else
          {
              group = dt;
          }

          Logger.Debug("Завершение сохранения таблицы с группировкой на сервер");
       }
       #endregion

       #region Работа с иерархическим деревом
       /// <summary>
       /// Сохранение таблицы с иерархическим деревом на сервере
       /// </summary>
       /// <param name="tree">таблица с иерархическим деревом</param>
       /// <param name="conString">строка соединения</param>
       private static void SaveTree(string tree, string conString, string currTree)
       {
          // Replaces the stored tree for currTree. It deletes every object_var_tree row under that
          // link_up, then inserts each root node and its direct children, linking each child to
          // the server link of its newly inserted root. Only these two levels are inserted.
          Logger.Debug("Сохранение таблицы с иерархическим деревом на сервер");
          string[] bytes = tree.Split(',');
          byte[] d = new byte[bytes.Length];

          for (int i = 0; i < bytes.Length; i++)
          {
              d[i] = Convert.ToByte(bytes[i]);
          }

          d = WelraLor.Zipper.Decompress(d);

          DataTable dt = WelraLor.ObjectSerializer.Deserialize(d, typeof(DataTable)) as DataTable;
          string strComm = "delete from object_var_tree where link_up=@link_up";
          // The delete runs before the null and empty checks, so a failed or empty tree still
          // removes the stored one. A null currTree or the text null becomes DBNull through
          // TreeValue.
          SqlHelper.ExecuteNonQuery(conString, CommandType.Text, strComm, new SqlParameter("@link_up", TreeValue(currTree)));

          if (dt == null)
          {
              Logger.Error("Ошибка при десериализации таблицы с иерархическим деревом");
              return;
          }

          if (dt.Rows.Count < 1)
          {
              Logger.Debug("Tаблица с иерархическим деревом пуста");
              return;
          }

          // выбираем все корневые ноды
          DataRow[] rows = dt.Select("link_self is null");

          foreach (DataRow item in rows)
          {
              // Missing values become the text null. The same strings drive both TreeParams, which
              // maps null back to DBNull, and the is null choices in the lookup query below.
              string checked1 = item["checked"] != DBNull.Value ? item["checked"].ToString() : "null";
              string name = item["name"] != DBNull.Value ? item["name"].ToString() : "null";
              string record = item["record"] != DBNull.Value ? item["record"].ToString() : "null";
              string link_self = item["link_self"] != DBNull.Value ? item["link_self"].ToString() : "null";
              // Every node inserted here gets currTree as link_up, tying it to the tree that was
              // just cleared.
              string link_up = currTree != null ? currTree : "null";
              string orders = item["orders"] != DBNull.Value ? item["orders"].ToString() : "null";

              Logger.Debug("Сохраняем узел дерева на сервер");
              strComm = "insert into object_var_tree(checked,name,record,link_self,link_up,orders)values(@checked,@name,@record,@link_self,@link_up,@orders)";
              SqlHelper.ExecuteNonQuery(conString, CommandType.Text, strComm,
                  TreeParams(checked1, name, record, link_self, link_up, orders));

              Logger.Debug("Получаем линк сохраненного узла");
              // The inserted root is found again by matching all of its values, because the insert
              // returns no key. Columns holding null use is null, since = NULL never matches in
              // SQL. For example, checked 1 with everything else empty gives checked=@checked and
              // name is null and so on. If several rows match, ExecuteScalar returns the link of
              // the first row read.
              strComm = "select link from object_var_tree where checked{0} and name{1} and record{2} and link_up{3} and link_self{4} and orders{5}";
              strComm = string.Format(strComm, checked1 != "null" ? "=@checked" : " is null",
                  name != "null" ? "=@name" : " is null", record != "null" ? "=@record" : " is null",
                  link_up != "null" ? "=@link_up" : " is null", link_self != "null" ? "=@link_self" : " is null",
                  orders != "null" ? "=@orders" : " is null");
              object savedLink = SqlHelper.ExecuteScalar(conString, CommandType.Text, strComm,
                  TreeParams(checked1, name, record, link_self, link_up, orders));
              // From here link_self holds the server link of this root, or null if it was not
              // found, and every child below reuses it.
              link_self = savedLink != null && savedLink != DBNull.Value ? savedLink.ToString() : null;

              // выбираем, относящиеся к корневой ноде подноды
              DataRow[] subRows = dt.Select("link_self=" + item["link"]);

              foreach (DataRow subItem in subRows)
              {
                  checked1 = subItem["checked"] != DBNull.Value ? subItem["checked"].ToString() : "null";
                  name = subItem["name"] != DBNull.Value ? subItem["name"].ToString() : "null";
                  record = subItem["record"] != DBNull.Value ? subItem["record"].ToString() : "null";
                  // When the root was not found, the null becomes the text null and then DBNull,
                  // so the child is stored without a parent.
                  link_self = link_self != null ? link_self : "null";
                  link_up = currTree != null ? currTree : "null";
                  orders = subItem["orders"] != DBNull.Value ? subItem["orders"].ToString() : "null";
                  Logger.Debug("Сохраняем подузлы сохраненного узла");
                  strComm = "insert into object_var_tree(checked,name,record,link_self,link_up,orders)values(@checked,@name,@record,@link_self,@link_up,@orders)";
                  SqlHelper.ExecuteNonQuery(conString, CommandType.Text, strComm,
                      TreeParams(checked1, name, record, link_self, link_up, orders));
              }
          }

          Logger.Debug("Завершение сохранения таблицы с иерархическим деревом на сервер");
       }

       private static object TreeValue(string value)
       {
          // Both a null reference and the literal text null map to DBNull; any other string,
          // including an empty one, is sent as it is.
          return value != null && value != "null" ? (object)value : DBNull.Value;
       }

       private static SqlParameter[] TreeParams(string checked1, string name, string record, string link_self, string link_up, string orders)
       {
          // The same parameter set serves both the insert and the lookup query that SaveTree
          // builds, so these names must stay in step with both statements.
          return new SqlParameter[]
          {
              new SqlParameter("@checked", TreeValue(checked1)),
              new SqlParameter("@name", name),
              new SqlParameter("@record", TreeValue(record)),
              new SqlParameter("@link_self", TreeValue(link_self)),
              new SqlParameter("@link_up", TreeValue(link_up)),
              new SqlParameter("@orders", TreeValue(orders))
          };
       }
       #endregion

       #region Работа с таблицей настроек
       /// <summary>
       /// Получение таблицы с настройками
       /// </summary>
       private static DataSet GetNastr(string connectionString, string nameRep, string nastr, string currTree)
       {
           // Builds DataSet nastr with one table, c_nastr, holding three string columns. It adds
           // 17 fixed rows, then one row per code=value pair from nastr and currTree. Captions are
           // null throughout; GetReportData later adds the templName row with a caption.
           Logger.Debug("Создание таблицы с настройками отчета");
           DataSet ds1 = new DataSet("nastr");
           ds1.Tables.Add("c_nastr");

           DataColumn col1 = new DataColumn();
           col1.DataType = System.Type.GetType("System.String");
           col1.ColumnName = "Nastr";
           ds1.Tables["c_nastr"].Columns.Add(col1);

           DataColumn col2 = new DataColumn();
           col2.DataType = System.Type.GetType("System.String");
           col2.ColumnName = "Value";
           ds1.Tables["c_nastr"].Columns.Add(col2);

           DataColumn col3 = new DataColumn();
           col3.DataType = System.Type.GetType("System.String");
           col3.ColumnName = "Caption";
           ds1.Tables["c_nastr"].Columns.Add(col3);

           // One array is reused for every row. Rows.Add copies its values into a new row, so
           // later changes to o1 do not alter rows already added.
           object[] o1 = new object[3];
           o1[0] = "User_FIO";
           // The first 13 rows pass the setting code as the second argument and CHAR_VALUE or
           // DATE_VALUE as the third. Budget_Level and cFooter instead pass the report code and
           // then the setting code.
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_USER_MAKER", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Zam_Boss_FIO";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_ZAM_BOSS_NAME", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Zam_Chef_FIO";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_ZAM_CHEF_DEP_NAME", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Zam_Buh_FIO";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_ZAM_BUH_NAME", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "User_Dol";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_USER_DOL", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "User_Phone";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_USER_PHONE", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Rash_Date";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_RASH_DATE", "DATE_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Chef_FIO";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_CHEF_DEP_NAME", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Boss_FIO";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_BOSS_NAME", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Buh_FIO";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_BUH_NAME", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Chef_Dol";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_CHEF_DEP_DOL", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Buh_Dol";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_BUH_DOL", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Struct_Podraz";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, "NASTR_REPORT_STRUCT_PODRAZ", "CHAR_VALUE");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Today2";
           // Both date rows take DateTime.Now. Using the flag order seen in
           // AddDataToAdditionalFields (long year, month word), Today2 asks for both flags and
           // Today for neither.
           o1[1] = Comm.dateprop1(DateTime.Now, true, true);
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Today";
           o1[1] = Comm.dateprop1(DateTime.Now, false, false);
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "Budget_Level";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, nameRep, "NASTR_PRINT_LEVEL_BUDGET");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           o1[0] = "cFooter";
           o1[1] = SqlCommon.GetUserObjectPropertyValue(connectionString, nameRep, "NASTR_XL_FOOTER");
           o1[2] = null;
           ds1.Tables["c_nastr"].Rows.Add(o1);

           // C# string concatenation treats null as empty, so a null nastr and a null currTree
           // give an empty string and no extra rows. For example, A=1; plus B=2; gives A=1;B=2;,
           // which adds rows (A,1) and (B,2) once the trailing ; is trimmed. Each part must
           // contain =, or nastr1[1] throws; any text after a second = is dropped.
           nastr += currTree;
           if (nastr.Length > 0)
           {
               foreach (string item in nastr.TrimEnd(';').Split(';'))
               {
                   string[] nastr1 = item.Split('=');
                   o1[0] = nastr1[0];
                   o1[1] = nastr1[1];
                   o1[2] = null;
                   ds1.Tables["c_nastr"].Rows.Add(o1);
               }
           }
           Logger.Debug("Завершение создания таблицы с настройками отчета");
           return ds1;
       }
       #endregion

       #region Получения данных документа или отчета
       /// <summary>
       /// Получения данных документа или отчета
       /// </summary>
       private static DataSet GetData(string connectionString, string docCode, string print,
                                      string nastr, string otbors, string user, string curTree, 
                                      string gateLink, string variant)
       {
           // Returns null only on the report path, when GetDS fails. The document paths either
           // return a set or throw.
           DataSet ds = null;

           if (print != null && print != "")
           {
              Logger.Debug("Получение данных документа");
              switch (docCode)
              {
                 case "DOCUMENTS_7700248":
                    ds = BrGetData(print, docCode, connectionString);
                    break;

                 case "DOCUMENTS_T7700248":
                    ds = TBrGetData(print, docCode, connectionString);
                    break;

                 default:
                    ds = StandartGetData(print, docCode, connectionString);
                    break;
              }
              
           }
           else
           {
              Logger.Debug("Получение данных отчета");
              // Trims one trailing ; from otbors and nastr before they are split positionally
              // below and in CreateQueryString.
              NormalizeParams(ref otbors, ref nastr);

              string ot1 = string.Empty, userOtbors = string.Empty;

              // Turns gateLink (passed by ref) into the report's object_var link, fills ot1 with
              // the chosen filter set and userOtbors with the user filter links. Failures inside
              // the filter part are logged there and leave these values unchanged.
              SaveOtbors(connectionString, ref ot1, otbors, ref gateLink, user, docCode, ref userOtbors, variant);

              // Stored in the thread-static field so GetTemplName can find the report's template
              // property later in this request.
              link = gateLink;

              // For squery codes, ot1 is rebuilt as a positional list with one entry per otbors
              // part: the matching user filter link when that part has values, otherwise 0. For
              // example, otbors A=5,6;B= with userOtbors 101,102 gives 101,0. userOtbors needs at
              // least as many entries as otbors has parts.
              if (docCode.ToLower().StartsWith("squery"))
              {
                  ot1 = "";
                  string[] splat = otbors.Split(';');
                  string[] valsplit = userOtbors.Split(',');
                  for (int h = 0; h < splat.Length; h++)
                  {
                      string item = splat[h];
                      string[] item1 = item.Split('=');
                      if (item1.Length > 1 && item1[1] != "")
                          ot1 = ot1 + valsplit[h] + ",";
                      else
                          ot1 = ot1 + "0" + ",";
                  }
                  ot1 = ot1.TrimEnd(',');
              }
              // Создаем строку запроса для получения данных
              string strComm = CreateQueryString(docCode, nastr, ot1, curTree, link);

              // Получаем датасет с данными
              ds = GetDS(connectionString, strComm);
              if (ds == null)
              {
                  Logger.Debug("Данные отчета не получены");
                  return null;
              }
              foreach (DataTable item in ds.Tables)
              {
                  // SqlDataAdapter names result tables Table, Table1 and so on; each name is
                  // passed to Comm.replaceCsIS with table and data.
                  item.TableName = Comm.replaceCsIS(item.TableName, "table", "data");
              }
           }

           Logger.Debug("Завершение получения данных отчета или документа");

           return ds;
       }

       /// <summary>
       /// Сохранение отборов
       /// </summary>
       /// <param name="connectionString">Строка соединения</param>
       /// <param name="otbors">отборы</param>
       /// <param name="link">ссылка на объект</param>
       /// <param name="user">имя пользователя</param>
       /// <param name="code">код объекта</param>
       private static void SaveOtbors(string connectionString, ref string ot1, string otbors,
                                    ref string link, string user, string code, ref string userOtbors, string variant)
       {
          // long.Parse runs outside the try, so a non-numeric gate link throws up to
          // GetReportData. The scalar result then replaces link with the gate's object_var value.
          Logger.Debug("Сохранение отборов");
          link = SqlCommon.GetScalar(connectionString, string.Format("select object_var from gate where link={0}",
                                          long.Parse(link)));

          try
          {
             // Only the text null, not a null reference, selects the user's most recent filter
             // set; any other value is used as the filter set link directly.
             if (variant == "null")
             {
                ot1 = GetLastUserOtborLink(connectionString, link, user);
             }
             else
                ot1 = variant;

             // If this throws, userOtbors stays as the caller passed it (empty) and ot1 keeps
             // whatever was already assigned.
             userOtbors = ChangeUserOtbors(ot1, otbors, connectionString, user);
          }
          catch (System.Exception e)
          {
             Logger.Error("Ошибка при сохранении отборов", e);
          }

          // Removes one trailing comma from the filter set link, if present.
          if(ot1 != null && ot1.EndsWith(",") && ot1.Length > 0)
          {
              ot1 = ot1.Substring(0,ot1.Length - 1);
          }
          Logger.Debug("Завершение сохранения отборов");
       }
       #endregion

       #region NormalizeParams
       /// <summary>
       /// Нормализация отборов и настроек. Если они заканчиваются на ';', убираем его.
       /// </summary>
       private static void NormalizeParams(ref string otbors, ref string nastr)
       {
          // Removes one trailing ; only when the string is longer than one character. A=1; becomes
          // A=1 and A=1;; becomes A=1;, while a lone ; is kept as it is.
          Logger.Debug("Нормализация отборов");
          if (otbors != null && otbors.EndsWith(";") && otbors.Length > 1)
          {
              otbors = otbors.Substring(0, otbors.Length - 1);
          }

          Logger.Debug("Нормализация настроек");
          if (nastr != null && nastr.EndsWith(";") && nastr.Length > 1)
          {
              nastr = nastr.Substring(0, nastr.Length - 1);
          }
          Logger.Debug("Завешение нормализации отборов и настроек");
       }
       #endregion

       #region Получение данных бюджетной росписи
       /// <summary>
       /// Получение черновика бюджетной росписи
       /// </summary>
       private static DataSet TBrGetData(string print, string doc_code, string connectionString)
       {
          // Only the first id in print is used, so 15,27 reads document 15. Result tables are
          // named data, data1, data2 in order. The data table then gains izm, obj_n, cvariant,
          // st_n and summa3; cvariant and st_n stay null.
          Logger.Debug(string.Format("Получение данных черновика бюджетной росписи:{0}", doc_code));
          string[] s = print.Split(',');
          DataSet res;
          // long.Parse rejects a non-numeric id before the command text is built; doc_code is
          // placed inside quotes as given.
          string strComm = string.Format("SELECT_DOC_7700022 2,{0}, '', '', '','','','{1}'", long.Parse(s[0]), doc_code);
          res = GetDS(connectionString, strComm);
          for (int i = 0; i < res.Tables.Count; i++)
          {
              if (i > 0)
                  res.Tables[i].TableName = "data" + i;
              else
                  res.Tables[i].TableName = "data";
          }

          // Columns added without a type are strings; izm is Int32 and summa3 is Decimal.
          res.Tables[0].Columns.Add("izm", System.Type.GetType("System.Int32"));
          res.Tables[0].Columns.Add("obj_n");
          res.Tables[0].Columns.Add("cvariant");
          res.Tables[0].Columns.Add("st_n");

          res.Tables[0].Columns.Add("summa3", System.Type.GetType("System.Decimal"));

          foreach (DataRow item in res.Tables[0].Rows)
          {
              item["izm"] = 0;
              item["obj_n"] = "Бюдж-ая роспись(расх)";
              // The Decimal column takes its value from summa for each row.
              item["summa3"] = item["summa"];
          }

          // GetData calls this method only for DOCUMENTS_T7700248, which is not among
          // AddOtherDate's cases, so that call returns the set unchanged.
          res = AddOtherDate(connectionString, doc_code, res);

          Logger.Debug(string.Format("Завершение получения данных черновика бюджетной росписи:{0}", doc_code));
          return res;
       }

       /// <summary>
       /// Получение данных бюджетной росписи
       /// </summary>
       private static DataSet BrGetData(string print, string doc_code, string connectionString)
       {
          // Same flow as TBrGetData, reading only the first id in print. Here summa is copied into
          // ss and kv_1 to kv_4 into s_1 to s_4, all Decimal columns.
          Logger.Debug(string.Format("Получение данных бюджетной росписи:{0}", doc_code));
          string[] s = print.Split(',');
          DataSet res;
          string strComm = string.Format("SELECT_DOC_7700022 2,{0}, '', '', '','','','{1}'", long.Parse(s[0]), doc_code);
          res = GetDS(connectionString, strComm);
          for (int i = 0; i < res.Tables.Count; i++)
          {
              if (i > 0)
                  res.Tables[i].TableName = "data" + i;
              else
                  res.Tables[i].TableName = "data";
          }

          res.Tables[0].Columns.Add("izm", System.Type.GetType("System.Int32"));
          res.Tables[0].Columns.Add("obj_n");
          res.Tables[0].Columns.Add("cvariant");
          res.Tables[0].Columns.Add("st_n");
          res.Tables[0].Columns.Add("ss", System.Type.GetType("System.Decimal"));
          res.Tables[0].Columns.Add("s_1", System.Type.GetType("System.Decimal"));
          res.Tables[0].Columns.Add("s_2", System.Type.GetType("System.Decimal"));
          res.Tables[0].Columns.Add("s_3", System.Type.GetType("System.Decimal"));
          res.Tables[0].Columns.Add("s_4", System.Type.GetType("System.Decimal"));

          foreach (DataRow item in res.Tables[0].Rows)
          {
              item["izm"] = 0;
              item["obj_n"] = "Бюдж-ая роспись(расх)";
              item["ss"] = item["summa"];

              item["s_1"] = item["kv_1"];
              item["s_2"] = item["kv_2"];
              item["s_3"] = item["kv_3"];
              item["s_4"] = item["kv_4"];
          }
          // DOCUMENTS_7700248 is not among AddOtherDate's cases either, so this returns res
          // unchanged.
          res = AddOtherDate(connectionString, doc_code, res);
          Logger.Debug(string.Format("Завершение получения данных бюджетной росписи:{0}", doc_code));
          return res;
       }
       #endregion

       #region Получение данных документа стандартным образом
       /// <summary>
       /// Получение данных документа стандартным образом
       /// </summary>
       private static DataSet StandartGetData(string print, string doc_code, string connectionString)
       {
          // Runs the code's PRINT_SELECT_RECORDS_SQL inside a single batch. The batch first loads
          // the chosen record ids into the session temp table #temp_link, keeping their order in
          // REC_ORDER, and drops the table at the end.
          Logger.Debug(string.Format("Получение данных документа:{0}", doc_code));
          DataSet dataSet;
          string strComm = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "PRINT_SELECT_RECORDS_SQL");

          string[] recs = print.Split(',');

          string tempTable = "#temp_link";
          string insertRecords = "";
          int a = 0;
          foreach (string item in recs)
          {
             a++;
             // REC_ORDER starts at 1 and follows the order of ids in print, so 15,27 gives (15,1)
             // and (27,2). long.Parse throws on a non-numeric id, and because the link column is
             // int, ids outside the int range fail in SQL.
             insertRecords += string.Format("INSERT INTO {0} (link,REC_ORDER) VALUES({1},{2})\r\n", tempTable, long.Parse(item), a);
          }
          // The template refers to the temp table through the [m.TempTable] placeholder, which
          // must match the name created below.
          strComm = strComm.Replace("[m.TempTable]", tempTable);

          // Text starting with create, declare, or select followed by a space runs as it is;
          // anything else is treated as a procedure call and gets exec in front. The test uses the
          // trimmed, lower-cased text.
          if (!strComm.Trim().ToLower().StartsWith("create") && !strComm.Trim().ToLower().StartsWith("declare") && !strComm.Trim().ToLower().StartsWith("select "))
             strComm = "exec " + strComm;

          // The final batch is the CREATE TABLE, then the inserts, then the template, then the
          // DROP TABLE, so the template sees the ids within the same session.
          strComm = string.Format("CREATE TABLE {0}(link int, REC_ORDER int)\r\n{1}{2}\r\n DROP TABLE {0}", tempTable, insertRecords, strComm);
          // Every double quote in the whole batch, template included, becomes two single quotes.
          strComm = strComm.Replace("\"", "''");

          dataSet = GetDS(connectionString, strComm);
          foreach (DataTable item in dataSet.Tables)
          {
              item.TableName = Comm.replaceCsIS(item.TableName, "table", "data");
          }
          // For the six payment codes listed in AddOtherDate, the set is replaced by that method's
          // fixed data table.
          dataSet = AddOtherDate(connectionString, doc_code, dataSet);
          Logger.Debug(string.Format("Завершение получение данных документа:{0}", doc_code));
          return dataSet;
       }
       #endregion

       #region Методы для получения данных отчета или документа
       /// <summary>
       /// Создание строки запроса для получения данных
       /// </summary>
       private static string CreateQueryString(string code, string nastr, string ot1, string currTree, string link)
       {
           // Builds the call text that GetDS runs. Settings values form a comma list ordered by
           // setting code. squery_ codes call M_EXEC_SQUERY with settings, filters and tree
           // values; other codes call m_exec_query with the settings and one numeric filter link.
           Logger.Debug(string.Format("Создание строки запроса для получения данных отчета:{0}", code));
           string query;
           string isNastr = "";
           if (nastr != null && nastr.Length > 0)
           {
               ArrayList alNastr = new ArrayList();

               // Parts are sorted as whole code=value strings with the default comparer, so values
               // follow code order rather than the order the client sent: b=2;a=1 gives 1,2.
               foreach (string item in nastr.Split(';'))
               {
                   alNastr.Add(item);
               }
               alNastr.Sort();
               foreach (object item in alNastr)
               {
                   string[] nastr1 = item.ToString().Split('=');
                   // Codes containing date in any case go through ConvDate and are wrapped in
                   // doubled quotes, because the whole list is later placed inside one quoted SQL
                   // literal.
                   if (nastr1[0].ToLower().IndexOf("date") > -1)
                      isNastr = isNastr + "''" + EscapeLiteral(ConvDate(nastr1[1])) + "'',";
                   else isNastr = isNastr + EscapeLiteral(nastr1[1]) + ",";
               }
               // Removes the comma left after the last value.
               if (isNastr != null && isNastr.EndsWith(",") && isNastr.Length > 0)
               {
                   isNastr = isNastr.Substring(0, isNastr.Length - 1);
               }
           }

           if (code.ToLower().StartsWith("squery_"))
           {
               // Новое конструктор
               Logger.Debug("Тип отчета - новый");
               // Null parts become empty strings so the joins below can test for emptiness.
               isNastr = isNastr ?? "";
               ot1 = EscapeLiteral(ot1 ?? "");
               currTree = currTree ?? "";
               string isQuery = isNastr;
               // Parts are joined with commas, skipping empty ones. Settings 1,2, ot1 101,0 and
               // tree X=7; give 1,2,101,0,7. With no settings, the list starts at ot1.
               isQuery += isQuery != "" ? ("," + ot1) : ot1;
               if (currTree != "")
               {
                   currTree = currTree.TrimEnd(';');
                   string[] ssTree = currTree.Split(';');
                   currTree = "";
                   foreach (string item in ssTree)
                   {
                       // Only the text between the first and second = of each tree part is kept; a
                       // part without = throws.
                       currTree = currTree + EscapeLiteral(item.Split('=')[1]) + ',';
                   }

                   currTree = currTree.TrimEnd(',');
               }
               isQuery += isQuery != "" ? ("," + currTree) : currTree;

               if (isQuery.EndsWith(",") && isQuery.Length > 0)
               {
                   isQuery = isQuery.Substring(0, isQuery.Length - 1);
               }

               // ot1 and the tree values are passed again as separate arguments after two empty
               // strings.
               query = string.Format("EXECUTE M_EXEC_SQUERY {0},'{1}','','','{2}','{3}'", link, isQuery, ot1, currTree);
           }
           else
           {
               // Старый конструктор
               Logger.Debug("Тип отчета - старый");
               // The old call takes a single numeric filter link, parsed with long.Parse and sent
               // both inside the list and as the last argument. With no settings and ot1 5, the
               // list reads ,5. Without a filter, the last argument is 0.
               if (ot1 != null && ot1 != "")
                  query = string.Format("m_exec_query {0},'{1},{2}','','',{2}", link, isNastr, long.Parse(ot1));
               else
                  query = string.Format("m_exec_query {0},'{1}','','',0", link, isNastr);
           }

           Logger.Debug(string.Format("Завершение создания строки запроса для получения данных отчета:{0}.Получена строка {1}", code, query));
           return query;
       }

       private static string EscapeLiteral(string value)
       {
           // Doubles single quotes so the value stays inside the quoted literal of the generated
           // call; the value must not be null.
           return value.Replace("'", "''");
       }

       private static string ChangeUserOtbors(string ot1, string otbors, string connectionString, string user)
       {
          // Collects the user's SQUERY_USER_OTBOR objects under filter set ot1 as a comma list,
          // ordered by the orders of their SQUERY_OTBOR states. long.Parse throws when ot1 is not
          // numeric, and SaveOtbors catches that.
          Logger.Debug("Сохранение отборов");
          string userOtbors = SqlCommon.GetScalar(connectionString,
              string.Format(
              @"declare @str varchar(8000) set @str='' select @str = @str + convert(varchar(10), ov.link) +',' from object_var ov,
(select * from object_var where link_self=(select link_self from object_var where link={0}) and object=(select link from s_objects where code='SQUERY_OTBOR'))
 ov1
 where ov.link_self={0} and ov.users={1} and ov.object=(select link from s_objects where code='SQUERY_USER_OTBOR') and ov1.link=ov.link_state
 order by ov1.orders select @str",
                  long.Parse(ot1), ReportService.GetUserId(user, connectionString)));

           // Removes the trailing comma that the SQL concatenation leaves.
           if (userOtbors.Length > 0 && userOtbors.EndsWith(","))
           {
               userOtbors = userOtbors.Substring(0, userOtbors.Length - 1);
           }

           string[] valsplit = userOtbors.Split(',');
           string[] splat = otbors.Split(';');
           // Filters are paired with otbors parts by position, so the client must send the parts
           // in the same orders sequence. When the counts differ, nothing is written, but the list
           // is still returned and used by GetData.
           if (valsplit.Length == splat.Length)
           {
               int h = 0;
               foreach (string item in valsplit)
               {
                   if (h != valsplit.Length)
                   {
                       string isCheck = "";
                       int allwal = 0;

                       // Old values are cleared before the new ones are added, so each call
                       // replaces a filter's contents instead of merging into them.
                       ReportService.ClearOVR(item, connectionString);

                       string item1 = splat[h];
                       string[] item2 = item1.Split('=');
                       // Each part must contain =; a part such as B= yields an empty value and
                       // leaves that filter cleared.
                       string item0 = item2[1];
                       if (item0.Length > 0)
                       {
                           string[] vals = item0.Split(',');
                           allwal = vals.Length;
                           foreach (string itemVal in vals)
                           {
                               ReportService.AddOVR(item, itemVal, connectionString);
                           }
                       }
                       else
                       {
                           valsplit[h] = "0";
                       }

                       // A part with values 5,6 gives count 2, so the value is Отобрано
                       // элементов:2 and the check is 1. An empty part gives Не отобрано and an
                       // empty check.
                       if (allwal > 0)
                           isCheck = "1";

                       string value = string.Format("Отобрано элементов:{0}", allwal);
                       if (allwal == 0)
                           value = "Не отобрано";

                       // Only existing property rows are updated; this method creates none.
                       string str = string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select link from s_objects where code='QUERY_OTBOR_VALUE')",
                          item, value);
                       SqlCommon.ExecNonQuery(connectionString, str);

                       str = string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select link from s_objects where code='QUERY_OTBOR_CHECK')",
                          item, isCheck);
                       SqlCommon.ExecNonQuery(connectionString, str);
                       h++;
                   }
               }
           }
           Logger.Debug("Завершение сохранения отборов");
           return userOtbors;
       }

       private static void saveOtbors1(string links, string otbor, string connectionString, string user)
       {
          // Rewrites one filter's values from links and stores its summary. The object code of the
          // filter's parent decides between the QUERY_OTBOR_* and SQUERY_OTBOR_* property codes.
          // Each property row is updated when one exists, or inserted with users set to user
          // otherwise. A null otbor does nothing.
          if (otbor != null)
          {
              SqlConnection con = new SqlConnection(connectionString);
              string code;

              code = SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                  string.Format("select code from s_objects where link=(select object from object_var where link=(select link_self from object_var where link={0}))",
              otbor)).ToString();

              // isQuery is true when the code does not start with SQUERY_, which selects the
              // QUERY_OTBOR_* property names.
              bool isQuery = (!code.StartsWith("SQUERY_"));

              string isCheck = "";
              int allwal = 0;

              string otb = otbor;

              ReportService.ClearOVR(otb, connectionString);

              // An empty links string leaves the filter cleared, with count 0 and the text Не
              // отобрано.
              if (links != "")
              {
                  string[] vals = links.Split(',');
                  for (int j = 0; j < vals.Length; j++)
                  {
                      allwal++;
                      ReportService.AddOVR(otb, vals[j], connectionString);
                  }
              }

              string objCode = "";
              if (allwal > 0 || objCode == "DICTIONARY_PERSONAL_ACCOUNT")
              {
                  isCheck = "1";
              }

              string value = string.Format("Отобрано элементов:{0}", allwal);
              if (allwal == 0)
              {
                  value = "Не отобрано";
              }

              if (isQuery)
              {
                  // Counts existing rows for the property first, so each property is updated in
                  // place or inserted once.
                  int i = 0;
                  i = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                      string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='QUERY_OTBOR_VALUE')",
                   otb, value)));

                  if (i != 0)
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select link from s_objects where code='QUERY_OTBOR_VALUE')",
                          otb, value));
                  }
                  else
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='QUERY_OTBOR_VALUE'),'{1}',{2}",
                          otb, value, user));
                  }

                  i = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                      string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='QUERY_OTBOR_CHECK')",
                   otb, value)));

                  if (i != 0)
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select top 1 link from s_objects where code='QUERY_OTBOR_CHECK')",
                          otb, isCheck));
                  }
                  else
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='QUERY_OTBOR_CHECK'),'{1}',{2}",
                          otb, value, user));
                  }

              }
              else
              {
                  // Same update-or-insert sequence as above, using the SQUERY_OTBOR_* codes.
                  int i = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                      string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_VALUE')",
                   otb, value)));

                  if (i != 0)
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_VALUE')",
                          otb, value));
                  }
                  else
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='SQUERY_OTBOR_VALUE'),'{1}',{2}",
                          otb, value, user));
                  }

                  i = Convert.ToInt32(SqlHelper.ExecuteScalar(connectionString, CommandType.Text,
                      string.Format("select count(*) from object_var_values where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_CHECK')",
                   otb, value)));

                  if (i != 0)
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("update object_var_values set value='{1}' where link_up={0} and property=(select top 1 link from s_objects where code='SQUERY_OTBOR_CHECK')",
                          otb, isCheck));
                  }
                  else
                  {
                      SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text,
                          string.Format("insert into object_var_values(link_up,property,value,users) select {0},(select top 1 link from s_objects where code='SQUERY_OTBOR_CHECK'),'{1}',{2}",
                          otb, value, user));
                  }
              }
          }
       }

       /// <summary>
       /// Конвертация даты из формата dd.mm.yyyy в формат yyyymmdd
       /// </summary>
       /// <param name="date">Строка в формате dd.mm.yyyy</param>
       private static string ConvDate(string date)
       {
          // Parses with Convert.ToDateTime under the current culture and joins the year with a
          // two-digit month and day, with no separators; month 3 and day 9 become 03 and 09.
          // Unparseable input is logged and returned unchanged, so the caller still passes it on.
          Logger.Debug("Конвертация даты из формата DD.MM.YYYY в формат YYYY.MM.DD");
          string res;
          try
          {
                DateTime dt = Convert.ToDateTime(date);
                string year = dt.Year.ToString();
                string month = dt.Month.ToString();
                if (month.Length == 1) { month = "0" + month; }
                string day = dt.Day.ToString();
                if (day.Length == 1) { day = "0" + day; }
                Logger.Debug("Успешное завершение конвертации даты из формата DD.MM.YYYY в формат YYYY.MM.DD");
                res = year + month + day;
            }
          catch (System.Exception e)
          {
             Logger.Error(string.Format("Невозможно преобразовать строку {0} в фокс дату", date), e);
             res = date;
          }

          return res;
       }

       /// <summary>
       /// Возвращает линк на таблицу с последними значениями пользовательских отборов
       /// </summary>
       private static string GetLastUserOtborLink(string connectionString, string repNum, string user)
       {
          // Picks the user's filter set under the report (repNum is matched as link_self) whose
          // type is QUERY_OTBORS or SQUERY_FILTER, taking the one with the highest orders. {0} is
          // the user id and {1} the report link.
          Logger.Debug("Получение линка на последний пользовательский отбор");
          return SqlCommon.GetScalar(connectionString,
              string.Format(
@"select top 1 link from object_var where link_self={1} and (object = (select link from s_objects where code like 'QUERY_OTBORS') or object=(select link from s_objects where code like 'SQUERY_FILTER'))and users={0} order by orders desc",
                 ReportService.GetUserId(user, connectionString), repNum));
       }

       #endregion

       #region Методы, которые дополняют выборку
       /// <summary>
       /// Получение дополнительных данных, отсутствующих в основной выборке
       /// </summary>
       private static DataSet AddOtherDate(string connectionString, string doc_code, DataSet ds)
       {
           // For the six listed payment codes, the result is rebuilt into one fixed data table;
           // all other codes get ds back unchanged.
           Logger.Debug("Получение дополнительных данных, отсутствующих в основной выборке");
           DataSet res = new DataSet("ds");

           switch (doc_code)
           {
               case "DOCUMENTS_0401002":
               case "DOCUMENTS_T0401002":
               case "DOCUMENTS_7700126":
               case "DOCUMENTS_T7700126":
               case "DOCUMENTS_T7700116":
               case "DOCUMENTS_7700116":
                   // res gets the fixed data table before the emptiness check; if every table is
                   // empty, res is discarded and ds is returned.
                   AddResTablesField(res, doc_code);
                   bool isEmpty = true;
                   bool isRows = false; // Указывает на то, что был добавлена одна таблица и больше ничего добавлять не надо
                   int tableCounter = 0;
                   // Проверяем - там есть вообще строки?
                   foreach (DataTable item in ds.Tables)
                   {
                       // Empty tables lose the data name (data becomes table, data1 becomes
                       // table1), freeing it. The first non-empty table after position one is
                       // renamed data so AddDataToAdditionalFields can find it. For example, data
                       // with 0 rows and data1 with 3 rows become table and data.
                       tableCounter++;
                       if (item.Rows.Count < 1)
                           item.TableName = item.TableName.Replace("data", "table");
                       else
                       {
                           isEmpty = false;
                           if (!isRows && tableCounter > 1)
                               item.TableName = "data";
                           isRows = true;
                       }
                   }
                   // ds is returned with the renamed tables.
                   if (isEmpty)
                       return ds;

                   // On this path res holds only the rebuilt data table; the other tables of ds
                   // are not carried over.
                   AddDataToAdditionalFields(res, doc_code, ds, connectionString);
                   break;
               default: res = ds; break;
           }
           Logger.Debug("Завершение получения дополнительных данных, отсутствующих в основной выборке");
           return res;
       }

       /// <summary>
       /// Заполнение дополнительных полей, отсутствующих в основной выборке
       /// </summary>
       /// <param name="res">выходная таблица</param>
       /// <param name="doc_code">код отчета</param>
       /// <param name="ds">таблица с данными</param>
       private static void AddDataToAdditionalFields(DataSet res, string doc_code, DataSet ds, string connectionString)
       {
           Logger.Debug("Заполнение дополнительных полей, отсутствующих в основной выборке");
           // One slot per column that AddResTablesField creates, matched by position only. Both
           // branches assign every slot on each row, so reusing the array carries no value from
           // one row to the next.
           object[] o1 = new object[38];
           #region AddDataToAdditionalFields

           try
           {
               // The settings are read once, before the loop, and apply to every row.
               string nastr_line_pl = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_LINE_PL");

               string nastr_code_pl = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_CODE_PL");

               string nastr_value_pl = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_VALUE_PL");

               string nastr_view_pl = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_VIEW_PL");

               string nastr_time_pl = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_TIME_PL");

               // The operation sort code is the S_NOTE code linked through the NASTR_OPER_SORT
               // record; a null or empty result defaults to 01 inside the loop.
               string nastr_oper_sort = SqlCommon.GetScalar(connectionString,
                   string.Format("SELECT TOP 1 SN.CODE FROM S_NOTE SN, dbo.get_val_rec('{0}', 'NASTR_OPER_SORT') RR WHERE RR.RECORD = SN.LINK", doc_code.Trim()));

               string nastrMonthWord = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_MONTH_WORD");

               string nastr_long_year = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_LONG_YEAR");

               string nastr_pad_kop = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_PAD_KOP");

               string nastr_sum_sign = SqlCommon.GetUserObjectPropertyValue(connectionString, doc_code, "NASTR_SUM_SIGN");

               // Reads ds.Tables["data"], which AddOtherDate made the first non-empty table. Any
               // exception, such as a missing column or an unparseable date, stops the loop. Rows
               // already added stay in res and the error is only logged.
               foreach (DataRow item in ds.Tables["data"].Rows)
               {
                   o1[0] = item["link"];
                   o1[1] = item["number"];
                   // Each flag is true only when its setting equals 1.
                   o1[2] = Comm.dateprop1(Convert.ToDateTime(item["date"]), Convert.ToBoolean(nastr_long_year=="1"), Convert.ToBoolean(nastrMonthWord == "1"));
                   double itemSumm = Convert.ToDouble(item["summa"].ToString());
                   // Because values go by position, this text fills summa_prop. The second
                   // summaprop1 result fills summa, the raw amount lands in orders and the
                   // constant 1 in rec_order.
                   o1[3] = Comm.summaprop1(itemSumm, true, Convert.ToBoolean(nastr_pad_kop == "1"), Convert.ToBoolean(nastr_sum_sign == "1"));
                   
                   o1[4] = Comm.summaprop1(itemSumm, false, false, Convert.ToBoolean(nastr_sum_sign == "1"));
                   o1[5] = item["summa"];
                   o1[6] = "1";
                   // | evaluates both sides, and DBNull.ToString() returns an empty string, so
                   // this is a blank check that cannot throw. A blank LINE_PL falls back to
                   // NASTR_LINE_PL.
                   if (item["LINE_PL"] == DBNull.Value | item["LINE_PL"].ToString().Trim() == "")
                       o1[7] = nastr_line_pl;
                   else
                       o1[7] = item["LINE_PL"];

                   if (nastr_code_pl == null)
                       nastr_code_pl = "";
                   o1[8] = nastr_code_pl;

                   if (nastr_value_pl == null)
                       nastr_value_pl = "";
                   o1[9] = nastr_value_pl;

                   // A VIEW_PL that is DBNull, blank or 0 falls back to NASTR_VIEW_PL.
                   if (item["VIEW_PL"] == DBNull.Value | item["VIEW_PL"].ToString().Trim() == "" | item["VIEW_PL"].ToString().Trim() == "0")
                       o1[10] = nastr_view_pl;
                   else
                       o1[10] = item["VIEW_PL"];

                   o1[11] = nastr_time_pl;
                   // Assigns the setting variable itself, so the default stays in place for all
                   // later rows.
                   if (nastr_oper_sort == null | nastr_oper_sort == "")
                       nastr_oper_sort = "01";
                   o1[12] = nastr_oper_sort;

                   // The 7700126 pair reads counterparty and bank fields under different source
                   // names and leaves the payment detail slots empty.
                   if (doc_code == "DOCUMENTS_7700126" || doc_code == "DOCUMENTS_T7700126")
                   {
                       o1[13] = item["caccount2l"];
                       o1[14] = item["corr2_inn"];
                       o1[15] = item["corr2l_inn"];
                       // cppu2
                       o1[16] = DBNull.Value;
                       o1[17] = item["corr2_name"];
                       // ccorr2
                       o1[19] = DBNull.Value;
                       o1[20] = item["corr2l_n"];
                       o1[21] = item["bank2_bic"];
                       o1[22] = item["bank2_ks"];
                       o1[23] = item["bank2_n"];
                       o1[24] = item["bank2_city"];
                       // ks2
                       o1[25] = DBNull.Value;
                       // bank_n2
                       o1[26] = DBNull.Value;

                       // date_ibank
                       o1[28] = DBNull.Value;
                       // date_acpt
                       o1[29] = DBNull.Value;
                       // paystatus
                       o1[30] = DBNull.Value;
                       // paycincome
                       o1[31] = DBNull.Value;
                       //paycate
                       o1[32] = DBNull.Value;
                       // payreason
                       o1[33] = DBNull.Value;
                       // payperiod
                       o1[34] = DBNull.Value;
                       // payincnumb
                       o1[35] = DBNull.Value;
                       // payincdate
                       o1[36] = DBNull.Value;
                       // payinctype
                       o1[37] = DBNull.Value;
                   }
                   else
                   {
                       o1[13] = item["caccount1"];
                       o1[14] = item["ccorr1"];
                       o1[15] = item["cppu1"];

                       o1[16] = item["cppu2"];
                       o1[17] = item["corr_n1"];
                       o1[19] = item["ccorr2"];
                       o1[20] = item["corr_n2"];
                       o1[21] = item["bic1"];
                       o1[22] = item["ks1"];
                       o1[23] = item["bank_n1"];
                       o1[24] = item["bic2"];
                       o1[25] = item["ks2"];
                       o1[26] = item["bank_n2"];
                       
                       o1[28] = item["date_ibank"];
                       o1[29] = item["date_acpt"];
                       o1[30] = item["paystatus"];
                       o1[31] = item["paycincome"];
                       o1[32] = item["paycate"];
                       o1[33] = item["payreason"];
                       o1[34] = item["payperiod"];
                       o1[35] = item["payincnumb"];
                       o1[36] = item["payincdate"];
                       o1[37] = item["payinctype"];
                   }

                   // These two slots are filled from the same source columns in both layouts.
                   o1[18] = item["caccount2"];
                   o1[27] = item["note1"];

                   res.Tables["data"].Rows.Add(o1);
               }
           }
           catch (System.Exception e)
           {
               Logger.Error("При заполнении дополнительных полей, отсутствующих в основной выборке, произошло исключение", e);
           }
           #endregion
           Logger.Debug("Завершение заполнения дополнительных полей, отсутствующих в основной выборке");
       }

       /// <summary>
       /// Добавление дополнительных полей
       /// </summary>
       private static void AddResTablesField(DataSet res, string doc_code)
       {
           // Columns added without a type are strings. Both layouts add 38 columns in the same
           // positions and differ only in some names, and AddDataToAdditionalFields fills them in
           // exactly this order.
           Logger.Debug("Добавление дополнительных полей, отсутствующих в основной выборке");
           res.Tables.Add("data");

           // link and rec_order are Int32 and orders is Decimal; values assigned to these columns
           // must convert to those types.
           res.Tables["data"].Columns.Add("link", System.Type.GetType("System.Int32"));
           res.Tables["data"].Columns.Add("number");
           res.Tables["data"].Columns.Add("date");
           res.Tables["data"].Columns.Add("summa_prop");
           res.Tables["data"].Columns.Add("summa");
           res.Tables["data"].Columns.Add("orders", System.Type.GetType("System.Decimal"));
           res.Tables["data"].Columns.Add("rec_order", System.Type.GetType("System.Int32"));
           res.Tables["data"].Columns.Add("line_pl");
           res.Tables["data"].Columns.Add("code_pl");
           res.Tables["data"].Columns.Add("value_pl");
           res.Tables["data"].Columns.Add("view_pl");
           res.Tables["data"].Columns.Add("time_pl");
           res.Tables["data"].Columns.Add("view_op");

           if (doc_code == "DOCUMENTS_7700126" || doc_code == "DOCUMENTS_T7700126")
           {
               res.Tables["data"].Columns.Add("caccount2l");
               res.Tables["data"].Columns.Add("corr2_inn");
               res.Tables["data"].Columns.Add("corr2l_inn");
           }
           else
           {
               res.Tables["data"].Columns.Add("caccount1");
               res.Tables["data"].Columns.Add("ccorr1");
               res.Tables["data"].Columns.Add("cppu1");
           }

           res.Tables["data"].Columns.Add("cppu2");
           
           if (doc_code == "DOCUMENTS_7700126" || doc_code == "DOCUMENTS_T7700126")
           {
               res.Tables["data"].Columns.Add("corr2_name");
           }

           else
           {
               res.Tables["data"].Columns.Add("corr_n1");
           }

           res.Tables["data"].Columns.Add("caccount2");
           
           res.Tables["data"].Columns.Add("ccorr2");
           
           if (doc_code == "DOCUMENTS_7700126" || doc_code == "DOCUMENTS_T7700126")
           {
               res.Tables["data"].Columns.Add("corr2l_n");
           }

           else
           {
               res.Tables["data"].Columns.Add("corr_n2");
           }
           if (doc_code == "DOCUMENTS_7700126" || doc_code == "DOCUMENTS_T7700126")
           {
               res.Tables["data"].Columns.Add("bank2_bic");
               res.Tables["data"].Columns.Add("bank2_ks");
               res.Tables["data"].Columns.Add("bank2_n");
               res.Tables["data"].Columns.Add("bank2_city");
               res.Tables["data"].Columns.Add("ks2");
               res.Tables["data"].Columns.Add("bank_n2");
           }
           else
           {
               res.Tables["data"].Columns.Add("bic1");
               res.Tables["data"].Columns.Add("ks1");
               res.Tables["data"].Columns.Add("bank_n1");
               res.Tables["data"].Columns.Add("bic2");
               res.Tables["data"].Columns.Add("ks2");
               res.Tables["data"].Columns.Add("bank_n2");
           }

           // Slot 27 fills this column from note1.
           res.Tables["data"].Columns.Add("primech");
           
           // Only these two date columns are typed as DateTime.
           res.Tables["data"].Columns.Add("date_ibank", System.Type.GetType("System.DateTime"));
           res.Tables["data"].Columns.Add("date_acpt", System.Type.GetType("System.DateTime"));
           res.Tables["data"].Columns.Add("paystatus");
           res.Tables["data"].Columns.Add("paycincome");
           res.Tables["data"].Columns.Add("paycate");
           res.Tables["data"].Columns.Add("payreason");
           res.Tables["data"].Columns.Add("payperiod");
           res.Tables["data"].Columns.Add("payincnumb");
           res.Tables["data"].Columns.Add("payincdate");
           res.Tables["data"].Columns.Add("payinctype");
           Logger.Debug("Завершение добавления дополнительных полей, отсутствующих в основной выборке");
       }
       #endregion

       /// <summary>
       /// Получение реквизитов
       /// </summary>
       public static void GetRekv(string connectionString, ref DataSet ds1)
       {
          // Errors are logged and not rethrown, leaving ds1 without a rekv table. Copy is needed
          // because the fetched table still belongs to dsRekv.
          Logger.Debug("Получение реквизитов");
          try
          {
             DataSet dsRekv = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, "exec G_EOD_PREPARE_TABLES 6,0");
             dsRekv.Tables[0].TableName = "rekv";
             ds1.Tables.Add(dsRekv.Tables[0].Copy());
          }
          catch (SqlException e)
          {
             Logger.Error("Ошибка при выполнении GetRekv", e);
          }
          catch (System.Exception e)
          {
             Logger.Error(e);
          }
          Logger.Debug("Завершение получения реквизитов");
       }

       /// <summary>
       /// Получение линка на двойной объект
       /// </summary>
       public static string GetObjId(string connectionString, string objCode)
       {
           // Returns the scalar result as text; objCode is placed inside quotes as given.
           return SqlCommon.GetScalar(connectionString, string.Format("select dbo.obj_id('{0}')", objCode));
       }

       /// <summary>
       /// Получение датасета
       /// </summary>
       public static DataSet GetDS(string connectionString, string strComm)
       {
          // Any SQL or other error is logged and turned into a null result. The report path checks
          // for null; the document paths use the result directly.
          Logger.Debug("Получение датасета");
          DataSet dataSet = new DataSet();
          try
          {
             // The whole connection string is lower-cased. A connect timeout of exactly 1, with no
             // digit after it, becomes 1000000: connect timeout=1; is changed, connect timeout=15
             // is not.
             using (SqlConnection con = new SqlConnection(System.Text.RegularExpressions.Regex.Replace(connectionString.ToLower(), "connect timeout=1(?!\\d)", "connect timeout=1000000")))
             {
                con.Open();
                SqlDataAdapter sda = new SqlDataAdapter(strComm, con);
                // Filled rows keep the Added state instead of being accepted.
                sda.AcceptChangesDuringFill = false;
                // CommandTimeout is in seconds.
                sda.SelectCommand.CommandTimeout = 1000000;
                // Fill names the result tables Table, Table1 and so on; the using block closes the
                // connection afterwards.
                sda.Fill(dataSet);
             }
          }
          catch (SqlException e)
          {
              Logger.Error(string.Format("Ошибка при получении датасета на основе следующих параметров:строка запроса:{0}", strComm), e);
              dataSet = null;
          }
          catch (System.Exception e)
          {
              Logger.Error(e);
              dataSet = null;
          }
          Logger.Debug("Завершение получения датасета");
          return dataSet;
       }
   }
}
