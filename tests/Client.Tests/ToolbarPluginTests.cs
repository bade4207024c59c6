/*
 * Runs client code that needs the application server or its absence. A document list toolbar is
 * fetched, built into an UltraToolbarsManager under a rights mask, and cached to a file. The
 * operation tree form's private toolbar setup is invoked by reflection. A plugin call string is
 * split and resolved by name, and the login check runs against a port where nothing listens.
 * TestLogin.As sets static SmartClientSettings, so each test sets the login it needs before its
 * calls.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Infragistics.Win.UltraWinToolbars;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Plugins;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The client core between the server and the plugins: a list's toolbar from the server (GET_DOC_MENU), a tool's
    /// call string resolved to a plugin of the program, and the login check when the web service does not answer.
    /// </summary>
    public class ToolbarPluginTests
    {
        [Fact]
        public void DocumentListToolbar_FromServer_DisablesToolsWithoutRights()
        {
            // FormDocumentList: PrepareToolBarManager(code, false, gate link), then BuildToolBar(utm, schema.ObjectAccess).
            TestLogin.As("admin", "admin");
            ToolBarManager manager = ToolBarManager.PrepareToolBarManager("DOCUMENTS_PP", true, "100");
            // PrepareManager followed by GetManagedObject loads the toolbar description; the
            // assert stops the test early if nothing came back.
            Assert.NotNull(ObjectManager.PrepareManager(manager).GetManagedObject());
            UltraToolbarsManager utm = new UltraToolbarsManager(new Container());
            utm.Toolbars.Add(new UltraToolbar("utbDocumentsList"));

            // Rights 1|2|4: no right 8 to delete.
            manager.BuildToolBar(utm, 7);

            // The tool's Tag keeps the plugin call string that a click would resolve, in the form
            // the plugin test below parses.
            Assert.Equal("SmartBudget.NewDocument(DOC_SCHEMA,DOC_LIST)", utm.Tools["DOC_NEW"].Tag);
            Assert.True(utm.Tools["DOC_NEW"].SharedProps.Enabled);
            Assert.False(utm.Tools["DOC_DELETE"].SharedProps.Enabled);
            Assert.Equal(6, ((PopupMenuTool)utm.Tools["DOC_MARK"]).Tools.Count);
            // BuildToolBar also saves the panel to the cache file named by ManagerParams.fileName.
            Assert.True(File.Exists(manager.ManagerParams.fileName), "панель не сохранена в кэш");
        }

        [Fact]
        public void OperationTreeToolbar_ToolKeyInOtherCase_IsFound()
        {
            // InitToolbar asks for "newlistButton"; the designer's key is "newListButton".
            using (FormOperationTree form = new FormOperationTree("1"))
            {
                // InitToolbar is private, so it is invoked by reflection, and the utm field is
                // read the same way to reach the built tools.
                typeof(FormOperationTree).GetMethod("InitToolbar", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                UltraToolbarsManager utm = (UltraToolbarsManager)typeof(FormOperationTree).GetField("utm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

                // The tool is found under the designer's key and ends up disabled, so the lookup
                // matched despite the different case.
                Assert.False(utm.Tools["newListButton"].SharedProps.Enabled);
            }
        }

        [Fact]
        public void ToolCallString_ResolvesToPluginIgnoringCase()
        {
            // The navigator's own refresh button is tagged "Smartbudget.GetServerDocumentsList" (lower-case b).
            string name;
            // ExtractPluginArguments returns the comma-separated arguments inside the parentheses
            // and passes the plugin name out.
            string[] arguments = Utils.ExtractPluginArguments("Smartbudget.GetServerDocumentsList(FORM)", out name);

            Assert.IsType<GetServerDocumentsList>(AssemblyHandler.GetPluginInterface(name));
            Assert.Equal(new[] { "FORM" }, arguments);
            // An unknown plugin name yields null rather than an exception.
            Assert.Null(AssemblyHandler.GetPluginInterface("SmartBudget.NoSuchPlugin"));
        }

        [Fact]
        public void Login_ServiceNotAnswering_OffersOfflineOnlyWithCachedNavigator()
        {
            TestLogin.As("offline_check", "admin");
            // Binding to port 0 lets the OS pick a free port; stopping the listener at once leaves
            // a port where nothing answers.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            SmartClientSettings.AppServer = string.Format("http://127.0.0.1:{0}/KSSmartService/KSSmartService.asmx", port);
            // Mapper.FilePath gives the local navigator cache path; deleting the file first makes
            // the first check run without a cache.
            string navigator = Mapper.FilePath("navigator.xml");
            File.Delete(navigator);
            try
            {
                LoginResult withoutCache = LoginManager.TestConnection();
                // A minimal table in the cache file is enough for the second check to offer
                // offline work.
                File.WriteAllText(navigator, "<DataTable />");
                LoginResult withCache = LoginManager.TestConnection();

                Assert.False(withoutCache.WebServiceAccessible);
                Assert.False(string.IsNullOrEmpty(withoutCache.WebServiceAccessErrorMessage));
                Assert.False(withoutCache.AllowOffline);
                Assert.True(withCache.AllowOffline);
            }
            finally
            {
                // The cache file is removed even when an assert fails, so later runs start without
                // it.
                File.Delete(navigator);
            }
        }
    }
}
