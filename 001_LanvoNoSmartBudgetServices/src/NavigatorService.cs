/*
 * Loads the navigator tree by running web_navigator with @nMode=1, keeps only the first result
 * table, serializes it with ObjectSerializer and compresses it with KSZipHandler.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Services
{
    public sealed class NavigatorService
    {
        /// <summary>
        /// The private constructor stops instances from being created.
        /// </summary>
        private NavigatorService()
        {
        }

        public static ServerQueryResult GetNavigatorTree(string connectionString)
        {
            try
            {
                string command = "exec web_navigator @nMode=1";
                DataSet ds = SqlHelper.ExecuteDataset(
                        connectionString,
                        CommandType.Text,
                        command);

                // If the procedure returns no result set, Tables[0] throws, and the general catch
                // turns that into a failure result.
                return new ServerQueryResult(KSZipHandler.Compress(ObjectSerializer.Serialize(ds.Tables[0]).ToArray()), true);
            }
            catch (SqlException e)
            {
                Logger.Error("SqlException при получении навигатора новым способом.", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
            catch (Exception e)
            {
                Logger.Error("Ошибка получения навигатора новым способом.", e);
                return new ServerQueryResult(null, false, "", e.Message);
            }
        }
    }
}
