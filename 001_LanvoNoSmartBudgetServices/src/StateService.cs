/*
 * Runs a caller-supplied SQL text and returns all of its result tables serialized and compressed,
 * or a failure result carrying the exception message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Summary description for StateService
    /// </summary>
    public class StateService
    {
        public static WelraLor.ServerQueryResult GetState(string connectionString, string command)
        {
            try
            {
                DataSet ds = SqlHelper.ExecuteDataset(connectionString, CommandType.Text, command);

                if (ds == null || ds.Tables.Count == 0)
                {
                    // When no tables come back, this returns null instead of a failure result, so
                    // callers must check for null as well as the success flag.
                    return null;
                }
                return new WelraLor.ServerQueryResult(Utils.SerializeAndCompress(ds), true);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка при получении информации режимов", e);
                return new WelraLor.ServerQueryResult(null, false, "", e.Message);
            }
        }
    }
}
