using System;
using LanvoNo.SmartBudget.KSCommon;

namespace Client.Tests
{
    /// <summary>
    /// The login fields FormLogin fills in, pointed at the services scripts/services.sh starts
    /// (CLIENT_TEST_APPSERVER / CLIENT_TEST_SQLSERVER point elsewhere on 127.0.0.1).
    /// </summary>
    internal static class TestLogin
    {
        public static void As(string user, string password)
        {
            SmartClientSettings.AppServer = Environment.GetEnvironmentVariable("CLIENT_TEST_APPSERVER") ?? "http://127.0.0.1:1428/KSSmartService/KSSmartService.asmx";
            SmartClientSettings.SqlServer = Environment.GetEnvironmentVariable("CLIENT_TEST_SQLSERVER") ?? "127.0.0.1";
            SmartClientSettings.DataBase = "BUDGET";
            SmartClientSettings.UserName = user;
            SmartClientSettings.Password = password;
        }
    }
}
