using System;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The settings window's default personal account from the server, and the report window a deletion shows over
    /// the main window.
    /// </summary>
    public class SettingsReportTests
    {
        [Fact]
        public void DefaultPersonalAccount_LoadedFromServer_ShowsTheUsersAccount()
        {
            TestLogin.As("admin", "admin");
            // FormSettings' DefaultPersonalAccount (internal): loaded through the web service.
            Type type = typeof(FormSettings).Assembly.GetType("LanvoNo.SmartBudget.Classes.DefaultPersonalAccount");
            IManagableObject account = (IManagableObject)Activator.CreateInstance(type, true);
            account.ManagerParams.isDownloadForced = true;

            Assert.NotNull(ObjectManager.PrepareManager(account).GetManagedObject());
            Assert.Equal("03901000010", type.GetProperty("Account").GetValue(account));
        }

        [Fact]
        public void DeletionReport_OverMdiMainWindow_IsAStandaloneWindow()
        {
            using (Form main = new Form { Name = "FormMain", IsMdiContainer = true })
            {
                main.Show();
                // FormDocumentList.DeleteDocumentsComplete: the report's caption is set before ShowDialog.
                using (FormPrint report = new FormPrint("<html><body>Удалено документов: 1</body></html>"))
                {
                    report.Text = "Отчет";
                    Assert.False(report.IsMdiChild);
                }
            }
        }
    }
}
