using System;
using System.Net;
using System.Net.Sockets;
using KSCommon.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Web methods called over SOAP through the running host (scripts/webservice.sh start, 127.0.0.1:1428).
    /// </summary>
    public class WebServiceTests
    {
        /// <summary>
        /// The service's address: setting SMARTBUDGET_SERVICE_URL, by default the host of scripts/webservice.sh
        /// </summary>
        internal static KSSmartService Service()
        {
            KSSmartService service = new KSSmartService();
            service.Url = Environment.GetEnvironmentVariable("SMARTBUDGET_SERVICE_URL") ?? "http://127.0.0.1:1428/KSSmartService/KSSmartService.asmx";
            return service;
        }

        /// <summary>
        /// A 127.0.0.1 port nothing listens on: taken from the system, then released.
        /// </summary>
        internal static int ClosedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void TestSqlConnection_NoSqlServerOnPort_IsConnectionErrorNotLoginError()
        {
            KSSmartService service = Service();
            string cs = string.Format("Data Source=127.0.0.1,{0};Initial Catalog=SMARTBUDGET;User ID=user;Password=pass;Connect Timeout=5", ClosedPort());

            SqlConnectResultTransferObject result = service.TestSqlConnection(cs);

            Assert.Equal(SqlConnectResult.ConnectionError, result.Result);
            Assert.False(string.IsNullOrEmpty(result.ErrorMessage));
        }
    }
}
