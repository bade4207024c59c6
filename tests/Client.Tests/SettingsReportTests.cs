using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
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
        public void PeriodCombo_AfterSecondLoad_ListsEachItemOnce()
        {
            TestLogin.As("admin", "admin");
            using (FormSettings form = new FormSettings())
            {
                UltraComboEditor combo = (UltraComboEditor)Field(form, "uceShowFor");
                form.Show();
                Stopwatch watch = Stopwatch.StartNew();
                while (combo.Items.Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                // "Обновить с сервера" ends in DateRecieved again.
                object dates = Field(form, "m_userDate");
                typeof(FormSettings).GetMethod("DateRecieved", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new[] { dates, null });

                Assert.Equal(4, combo.Items.Count);
            }
        }

        private static object Field(FormSettings form, string name)
        {
            return typeof(FormSettings).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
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
