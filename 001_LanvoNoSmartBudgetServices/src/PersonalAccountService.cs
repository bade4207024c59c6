/*
 * Reads and stores the current user's default personal account. GetDefaultAccount runs one batch
 * of two queries, one for the stored default and one for the user's accounts, and returns a string
 * array: slots 0 and 1 hold the default and its CACCOUNT text, followed by every account.
 * SetDefaultAccount finds the user's UID, loads the new and old values into the temp tables
 * #TMP_INS_LINKS and #TMP_DEL_LINKS, and calls SET_TFD in the same batch so the procedure can see
 * them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Collections.Generic;
using LanvoNo.SmartBudget.WelraLor;


namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Summary description for PersonalAccountService
    /// </summary>
    public static class PersonalAccountService
    {
        public static ServerQueryResult GetDefaultAccount(string connectionString)
        {
            try
            {
                List<string> valuesList = new List<string>();
                string Script =
                    @"select * from dbo.get_val_rec_user('NASTR_DEFAULT_PERSONAL_ACCOUNT','USED_VALUES_02', 0) " +
                    "select * from corr_user_data()";

                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, Script);
                // The first two slots are reserved and stay empty strings when no default is
                // stored, so callers can always read positions 0 and 1.
                valuesList.Add("");
                valuesList.Add("");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    valuesList[0] = ds.Tables[0].Rows[0][0].ToString();
                    // The stored default is placed unquoted in the filter, so a value of 5 gives
                    // "ACCOUNT = 5".
                    DataRow[] rows = ds.Tables[1].Select(string.Format("ACCOUNT = {0}", valuesList[0]));
                    if (rows.Length > 0 && rows[0]["CACCOUNT"] != DBNull.Value)
                    {
                        valuesList[1] = rows[0]["CACCOUNT"].ToString();
                    }
                }
                // Every account is appended, including the default. For a default of 5 and
                // accounts 5 and 8, the result is ["5", its CACCOUNT, "5", "8"].
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    valuesList.Add(row["account"].ToString());
                }
                return new ServerQueryResult(valuesList.ToArray(), true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка получения лицевого счета по умолчанию", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }

        public static ServerQueryResult SetDefaultAccount(string connectionString, string oldValue, string newValue)
        {
            try
            {
                DataSet users = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, @"g_admin_users_groups @nFlagCode = 7");
                // The user is matched by NAME. If no row matches, userRows[0] below throws, and
                // the catch returns a failure result.
                DataRow[] userRows = users.Tables[0].Select(string.Format("NAME='{0}'", Utils.GetUserName(connectionString)));

                List<SqlParameter> parameters = new List<SqlParameter>();

                string Script = "create table #TMP_INS_LINKS (record int)";

                // Each value is inserted only when it is non-empty, and it is passed as a
                // parameter. With an empty old value and a new value of 12, only #TMP_INS_LINKS
                // receives a row.
                if (!Misc.IsStringEmpty(newValue))
                {
                    Script += "  insert into #TMP_INS_LINKS (record)values(@newValue)";
                    parameters.Add(new SqlParameter("@newValue", newValue));
                }

                Script += "create table #TMP_DEL_LINKS (record int)";

                if (!Misc.IsStringEmpty(oldValue))
                {
                    Script += "  insert into #TMP_DEL_LINKS (record)values(@oldValue)";
                    parameters.Add(new SqlParameter("@oldValue", oldValue));
                }

                // The UID is concatenated into the text. All statements run as one batch, so the
                // temp tables are visible to SET_TFD.
                Script += @" execute SET_TFD 'NASTR_DEFAULT_PERSONAL_ACCOUNT', 'USED_VALUES_02','DICTIONARY_PERSONAL_ACCOUNT', @nUser =" + userRows[0]["UID"];

                SqlHelper.ExecuteNonQuery(connectionString, CommandType.Text, Script, parameters.ToArray());

                return new ServerQueryResult(null, true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при сохранении лицевого счета по умолчанию", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
    }
}
