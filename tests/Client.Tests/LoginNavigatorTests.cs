/*
 * Checks program start against the running services: the login check, the navigator tree loaded
 * from the server and its cache, the offline offer when SQL goes away after a good login, and the
 * complex's name on first load. Each test logs in through TestLogin first. Some tests delete or
 * write cache files under Mapper.FilePath so that the result has to come from the server, or so
 * that a cache exists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The start of the program against the running services (scripts/services.sh start): the login
    /// check FormLogin runs on OK, and the navigator tree FormNavigator builds from the server.
    /// </summary>
    public class LoginNavigatorTests
    {
        [Theory]
        [InlineData("admin", SqlConnectResult.Success)]
        // FormLogin answers LoginError with "Неверное имя пользователя или пароль" and offers no offline mode.
        [InlineData("wrong", SqlConnectResult.LoginError)]
        public void Login_StandInUser_PasswordChecked(string password, SqlConnectResult expected)
        {
            // Only the password varies. The web service must answer in both cases, and
            // SqlConnectResult alone tells a good login from a bad one.
            TestLogin.As("admin", password);

            LoginResult res = LoginManager.TestConnection();

            Assert.True(res.WebServiceAccessible, res.WebServiceAccessErrorMessage);
            Assert.Equal(expected, res.SqlConnectResult);
        }

        [Fact]
        public void Navigator_IsBuiltFromServerTree()
        {
            TestLogin.As("admin", "admin");
            Assert.Equal(SqlConnectResult.Success, LoginManager.TestConnection().SqlConnectResult);
            // Without the cached tree, the nodes can only come from the server; the last assertion
            // then checks that the cache was written again.
            File.Delete(Mapper.FilePath("navigator.xml"));

            FormNavigator form = new FormNavigator();
            UltraTree tree = (UltraTree)typeof(FormNavigator)
                .GetField("utNavigator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            try
            {
                form.Show();
                Stopwatch watch = Stopwatch.StartNew();
                // The tree fills while the form's messages are processed, so the loop pumps them
                // with DoEvents and gives up after 60 seconds; the assertion below then reports
                // the empty tree.
                while (tree.Nodes.Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }

                Assert.True(tree.Nodes.Count > 0, "навигатор пуст");
                Assert.True(FindText(tree.Nodes, "Документы"), "нет раздела 'Документы'");
                Assert.True(File.Exists(Mapper.FilePath("navigator.xml")), "дерево не сохранено в кэш");
            }
            finally
            {
                // The form asks "Завершить сеанс?" on closing unless the question was already answered.
                typeof(FormNavigator).GetField("m_exitAsked", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                // m_exitAsked is set just before this, so closing does not stop on the session
                // question.
                form.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void Login_SqlServerStoppedAfterGoodLogin_OffersOffline()
        {
            // A forwarder to the SQL stand-in is the SQL server the service reaches; it is stopped after one good login.
            TestLogin.As("admin", "admin");
            string[] server = SmartClientSettings.SqlServer.Split(',');
            int standIn = server.Length > 1 ? int.Parse(server[1]) : 1433;
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // SqlServer is pointed at the forwarder.
            TcpListener forwarder = new TcpListener(IPAddress.Loopback, 0);
            forwarder.Start();
            List<TcpClient> open = new List<TcpClient>();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = forwarder.AcceptTcpClient(), sql = new TcpClient("127.0.0.1", standIn);
                        lock (open) { open.Add(client); open.Add(sql); }
                        new Thread(() => { try { client.GetStream().CopyTo(sql.GetStream()); } catch (Exception) { } }) { IsBackground = true }.Start();
                        new Thread(() => { try { sql.GetStream().CopyTo(client.GetStream()); } catch (Exception) { } }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            SmartClientSettings.SqlServer = "127.0.0.1," + ((IPEndPoint)forwarder.LocalEndpoint).Port;
            string navigator = Mapper.FilePath("navigator.xml");
            try
            {
                Assert.Equal(SqlConnectResult.Success, LoginManager.TestConnection().SqlConnectResult);
                // Stopping the listener refuses new connections, and closing every pair cuts the
                // ones already open, so the next check finds SQL unreachable while the web service
                // still answers.
                forwarder.Stop();
                lock (open) { open.ForEach(c => c.Close()); }
                // A navigator cache is written before the second check, which then expects
                // AllowOffline; it is deleted in finally.
                File.WriteAllText(navigator, "<DataTable />");

                LoginResult res = LoginManager.TestConnection();

                Assert.True(res.WebServiceAccessible, res.WebServiceAccessErrorMessage);
                Assert.Equal(SqlConnectResult.ConnectionError, res.SqlConnectResult);
                Assert.True(res.AllowOffline);
            }
            finally
            {
                File.Delete(navigator);
            }
        }

        [Fact]
        public void ComplexData_FirstLoadFromServer_GivesComplexName()
        {
            // FormMain_Load: the title and SmartClientSettings.ComplexName with an empty cache.
            TestLogin.As("admin", "admin");
            // With the cache file gone and ComplexName cleared, both the title and the setting can
            // only come from the server's data.
            File.Delete(Mapper.FilePath("complexdata.xml"));
            SmartClientSettings.ComplexName = "";

            Assert.NotNull(ObjectManager.PrepareManager(new ComplexData()).GetManagedObject());
            Assert.Equal("Бюджет муниципального образования", ComplexData.Title);
            Assert.Equal(ComplexData.Title, SmartClientSettings.ComplexName);
        }

        /// <summary>
        /// Looks only at the given collection, not at child nodes, so the "Документы" section has
        /// to be a top-level node.
        /// </summary>
        private static bool FindText(TreeNodesCollection nodes, string text)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Text == text)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
