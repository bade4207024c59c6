/*
 * Fetches a document menu by running GET_DOC_MENU with a code and two visibility values. When a
 * link is given, it first looks up that gate row's object_var and passes it as an extra argument.
 * The resulting DataSet is returned serialized and compressed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Summary description for ToolbarService
    /// </summary>
    public sealed class ToolbarService
    {
        private ToolbarService()
        {
        }

        public static ServerQueryResult GetToolBar(string connectionString, string code,
                                string visibility1, string visibility2, string nLink)
        {
            Logger.Debug("Debug = false");
            string script = "GET_DOC_MENU @code , @visibility1, @visibility2";
            if (!Misc.IsStringEmpty(nLink))
            {
                // With an nLink of 42, the batch reads object_var from the gate row where link =
                // 42 and then runs "exec GET_DOC_MENU @code , @visibility1, @visibility2,
                // @nLinkObjVar". If no row matches, the variable stays NULL.
                script = string.Format(@"DECLARE @nLinkObjVar varchar(max) SELECT @nLinkObjVar = object_var " +
                                        " FROM gate WHERE link = @nLink exec {0}, @nLinkObjVar", script);
            }
            // A null code is sent as an empty string, while the other null values are sent as
            // DBNull. @nLink is always added, even when the script does not use it.
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@code", (object)code ?? string.Empty),
                new SqlParameter("@visibility1", (object)visibility1 ?? DBNull.Value),
                new SqlParameter("@visibility2", (object)visibility2 ?? DBNull.Value),
                new SqlParameter("@nLink", (object)nLink ?? DBNull.Value)
            };
            Logger.Debug(string.Format("Запрос тулбара [{0}]", script));
            try
            {
                var ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, script, parameters);
                return new ServerQueryResult(Utils.SerializeAndCompress(ds), true);
            }
            catch (SqlException e)
            {
                // This Error overload logs only the exception message, without a caller prefix or
                // stack trace.
                Logger.Error(e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
    }
}
