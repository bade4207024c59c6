/*
 * Tests of the settings, automation and report windows, run against live services. Each test but
 * the last first points the client's settings at them through TestLogin.As. The tests reach
 * private fields, methods and handlers of the forms through reflection and drive them directly.
 * When a step opens a modal box or picker, a Windows timer acts as the user, since it keeps
 * ticking in the modal message loop. FormDriver answers message boxes with the captions given and
 * records their texts for the asserts. Tests that write to the server either store under a user id
 * of their own or delete the rows they inserted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The settings window's default personal account from the server, the automation window's saves, the report
    /// window's query code and filters, and the report window a deletion shows over the main window.
    /// </summary>
    public class SettingsReportTests
    {
        [Fact]
        public void DefaultPersonalAccount_LoadedFromServer_ShowsTheUsersAccount()
        {
            TestLogin.As("admin", "admin");
            // FormSettings' DefaultPersonalAccount (internal): loaded through the web service.
            Type type = typeof(FormSettings).Assembly.GetType("LanvoNo.SmartBudget.Classes.DefaultPersonalAccount");
            // The type is internal, so it is made by reflection; the true argument lets Activator
            // use a non-public parameterless constructor.
            IManagableObject account = (IManagableObject)Activator.CreateInstance(type, true);
            // Set before PrepareManager so the manager is asked to download the value from the
            // server.
            account.ManagerParams.isDownloadForced = true;

            Assert.NotNull(ObjectManager.PrepareManager(account).GetManagedObject());
            // Account is read by reflection because the type is internal to the client assembly.
            Assert.Equal("03901000010", type.GetProperty("Account").GetValue(account));
        }

        [Fact]
        public void PrintFormatCondition_SavedThroughTheServiceAndReadBack_IsTheConditionTheWindowShows()
        {
            TestLogin.As("admin", "admin");
            // A field of the payment order's print format with the condition "Сумма >= 1000" (field SUMMA), stored for a
            // user id of its own (the service tests read the seed's formats of users 5 and 6)
            UltraTreeNode condition = new UltraTreeNode("1", "Сумма >= 1000");
            // BuildLeafFormat reads the node's Tag: its first element is the kind of leaf and its
            // second is the field name.
            condition.Tag = new[] { "CONDITION", "SUMMA" };
            string leaf = new DocPropertyFmtPrim("DOCUMENTS_PP", null, new string[6]).BuildLeafFormat(condition);
            KSSmartService service = ServiceWrapper.GetService(SmartClientSettings.ConnectionString).Service;

            Assert.True(service.SetFmtData(SmartClientSettings.ConnectionString, "DOCUMENTS_PP", "NASTR_FMT_PLAT",
                new[] { "Номер документа\nСумма платежа", "$#1######2##2###$#3######2##2###$", "$" + leaf + "#$#$" }, "7").Success);
            // GetFmtData returns packed bytes that unpack to tables of rows of strings; only the
            // first table is kept.
            string[][] rows = Utils.UnPackData<string[][][]>((byte[])service.GetFmtData(SmartClientSettings.ConnectionString, "DOCUMENTS_PP", "NASTR_FMT_PLAT", "7").Data)[0];

            // The third row must hold the condition with the field name SUMMA in place of the
            // caption "Сумма", and the kind CONDITION.
            Assert.Equal(new[] { "0", "SUMMA >= 1000", "CONDITION" }, rows[2].Take(3));
        }

        [Fact]
        public void PeriodCombo_AfterSecondLoad_ListsEachItemOnce()
        {
            TestLogin.As("admin", "admin");
            using (FormSettings form = new FormSettings())
            {
                UltraComboEditor combo = (UltraComboEditor)Field(form, "uceShowFor");
                form.Show();
                // Pumps messages until the server's periods fill the combo, giving up after a
                // minute as FormDriver.WaitFor does.
                Stopwatch watch = Stopwatch.StartNew();
                while (combo.Items.Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                // "Обновить с сервера" ends in DateRecieved again.
                object dates = Field(form, "m_userDate");
                // Passes the very m_userDate object the first load used, with null as the second
                // argument, so the same data arrives twice.
                typeof(FormSettings).GetMethod("DateRecieved", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new[] { dates, null });

                // After the second load the count must still be 4, not 8, so no item is listed
                // twice.
                Assert.Equal(4, combo.Items.Count);
            }
        }

        [Fact]
        public void SettingsOk_TimeoutNotANumber_AppliesNoSettingAndKeepsTheWindowOpen()
        {
            TestLogin.As("admin", "admin");
            // Kept so the assert can show that the typed server address was never applied.
            string appServer = SmartClientSettings.AppServer;
            using (FormSettings form = new FormSettings())
            using (FormDriver user = new FormDriver("OK"))
            {
                form.Show();
                ((UltraTextEditor)Field(form, "uteAppServer")).Text = "http://127.0.0.1:1429/KSSmartService/KSSmartService.asmx";
                ((UltraTextEditor)Field(form, "uteSqlTimeout")).Text = "";
                ((Button)Field(form, "ubOK")).PerformClick();

                // The validation of the empty timeout runs before any setting is stored, so
                // AppServer keeps its old value.
                Assert.Equal(appServer, SmartClientSettings.AppServer);
                Assert.Equal(new[] { "Таймаут задается целым числом секунд." }, user.Messages);
                // DialogResult.None means ubOK did not close the window.
                Assert.Equal(DialogResult.None, form.DialogResult);
            }
        }

        [Fact]
        public void SettingsCopyLog_NoLogFolder_ReportsTheErrorInItsMessage()
        {
            TestLogin.As("admin", "admin");
            string logs = Path.Combine(Application.StartupPath, "LOGS");
            using (FormSettings form = new FormSettings())
            using (FormDriver user = new FormDriver("OK"))
            {
                form.Show();
                // "Копировать лог ..." on the logging tab
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = (Infragistics.Win.UltraWinTabControl.UltraTabControl)Field(form, "utcSettings");
                // Index 2 is the third tab, which holds the logging controls.
                tabs.SelectedTab = tabs.Tabs[2];
                bool hadLogs = Directory.Exists(logs);
                // The LOGS folder is moved aside so the copy finds nothing to copy, and the
                // finally block moves it back even if the click throws.
                if (hadLogs)
                    Directory.Move(logs, logs + ".kept");
                try
                {
                    ((Button)Field(form, "logCopyButton")).PerformClick();
                }
                finally
                {
                    if (hadLogs)
                        Directory.Move(logs + ".kept", logs);
                }

                // Assert.Single also checks that exactly one message box was shown.
                Assert.StartsWith("Ошибка копирования файла.", Assert.Single(user.Messages));
            }
        }

        [Fact]
        public void Report_RunFromItsWindow_KeepsTheQueryCodeItsSettingsOpenWith()
        {
            TestLogin.As("admin", "admin");
            // Opened as the navigator opens a report, then "Сформировать" (PrintReport) hands ReportClass no code
            FormNewReport report = new FormNewReport();
            // The string "null" and the query code are given as when the navigator opens the
            // report.
            new ReportClass(report, "null", "102", "SQUERY_USER", "excel");
            // The second construction passes empty strings, and m_squeryCode must keep the code
            // from the first.
            new ReportClass(report, "", "", "", "");

            Assert.Equal("SQUERY_USER", typeof(FormNewReport).GetField("m_squeryCode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(report));
        }

        [Fact]
        public void ReportFilter_PickCancelled_KeepsTheSelectionItWasGiven()
        {
            TestLogin.As("admin", "admin");
            FormNewReport report = new FormNewReport();
            ReportClass opened = new ReportClass(report, "null", "102", "SQUERY_USER", "excel");
            // getReportControls builds the report's controls and Draw puts them on the form, so
            // the tree and the kbk3 editor exist before they are looked up.
            opened.getReportControls();
            report.Draw((Allabex.Reports.ReportControls)typeof(ReportClass).GetField("rc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(opened));
            // The user clicks the filters' node of the report's tree
            UltraTree tree = (UltraTree)report.Controls.Find("uwTree", true)[0];
            tree.ActiveNode = tree.Nodes["Otbor"];
            // The handler is invoked by reflection with the node already active, as a mouse click
            // on it would do.
            typeof(FormNewReport).GetMethod("uwTree_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(report, new object[] { tree, EventArgs.Empty });
            EditorButton pick = ((UltraTextEditor)report.Controls.Find("kbk3", true)[0]).ButtonsRight[0];
            OtborArg filter = (OtborArg)pick.Tag;
            // The KBK filter holds one item; its picker is opened and cancelled
            filter.OtborArr = "2";
            // The timer is started just before the click because the picker is modal, so the click
            // returns only once the timer has cancelled it.
            System.Windows.Forms.Timer cancel = FormDriver.PickerCanceller();
            try
            {
                cancel.Start();
                // EditorButton's PerformClick is not public, so it is invoked by reflection.
                typeof(EditorButton).GetMethod("PerformClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pick, null);

                Assert.Equal("2", filter.OtborArr);
            }
            finally
            {
                // Disposing the timer keeps it from cancelling pickers that later tests open.
                cancel.Dispose();
                report.Dispose();
            }
        }

        [Fact]
        public void Automaton_TwoDeletedTopDownThenSavedTwice_NumbersTheRestInTheOrderShown()
        {
            TestLogin.As("admin", "admin");
            string cs = SmartClientSettings.ConnectionString;
            KSSmartService service = ServiceWrapper.GetService(cs).Service;
            // Reads the server's data afresh on each call, so it can be used both before and after
            // the edit.
            Func<string[][][]> automatonData = () => Utils.UnPackData<string[][][]>((byte[])service.GetOperationData(cs, "DOCUMENTS_PP", "AUTOMAT_OPERATION").Data);
            string[][][] before = automatonData();
            string[] head = before[0][0];
            // Counts the seed's rows of kind OPERATION; the four new operations take the numbers
            // after them, for example 11 to 14 when the seed has 10.
            int seed = before[2].Count(r => r[2] == "OPERATION");
            // Four operations of its own after the seed's; the user deletes the first of them and then the one that
            // was second, then saves twice
            string[] own = Enumerable.Range(seed + 1, 4).Select(i => (string)service.InsertOperation(cs, head[2], head[3], new[] { i.ToString(), "3" }).Data).ToArray();
            DocPropertyOper automaton = new DocPropertyOper("DOCUMENTS_PP", new DocumentSettingsUsers(), new[] { null, "AUTOMAT_OPERATION", "OPERATION", null, null, "" });
            System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 100 };
            // ShowEditForm is still running while this tick fires, so the timer acts as the user
            // and closes the window itself.
            user.Tick += delegate
            {
                Form window = Application.OpenForms.OfType<FormDocumentSettingsOper>().FirstOrDefault(f => f.Visible);
                if (window == null)
                    return;
                // Stopped on the first visible window so the steps run only once.
                user.Stop();
                UltraTree tree = (UltraTree)window.Controls.Find("operTree", true)[0];
                for (int i = 0; i < 2; i++)
                {
                    // Index seed is the first new node; once it is deleted the next one moves up
                    // into the same index, so two passes delete own[0] and then own[1].
                    tree.ActiveNode = tree.Nodes[seed];
                    FormDriver.Tool(window, "Удалить").PerformClick();
                }
                // Saving a second time must not change the numbers the first save gave.
                FormDriver.Tool(window, "Сохранить").PerformClick();
                FormDriver.Tool(window, "Сохранить").PerformClick();
                window.Close();
            };
            // Answers the first two message boxes with "Yes".
            using (new FormDriver("Yes", "Yes"))
            {
                user.Start();
                automaton.ShowEditForm();
                user.Dispose();
            }
            string[][] left = automatonData()[2].Where(r => own.Contains(r[0])).ToArray();

            Assert.Equal(new[] { own[2], own[3] }, left.Select(r => r[0]));
            // The two remaining operations must be renumbered in order, so with 10 seed rows they
            // read "11 - 3 …" and "12 - 3 …".
            Assert.Equal(new[] { seed + 1, seed + 2 }.Select(i => i + " - 3 Восстановление кассового расхода"), left.Select(r => r[1]));
            // Each row is removed through the service with its id and the number before the first
            // space of its caption.
            foreach (string[] op in left.AsEnumerable().Reverse())
                service.DeleteOperation(cs, head[2], head[3], new[] { op[0], op[1].Split(' ')[0] });
        }

        private static object Field(FormSettings form, string name)
        {
            return typeof(FormSettings).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void DeletionReport_OverMdiMainWindow_IsAStandaloneWindow()
        {
            // An MDI container named FormMain is shown so that FormPrint is created while such a
            // main window is open.
            using (Form main = new Form { Name = "FormMain", IsMdiContainer = true })
            {
                main.Show();
                // FormDocumentList.DeleteDocumentsComplete: the report's caption is set before ShowDialog.
                using (FormPrint report = new FormPrint("<html><body>Удалено документов: 1</body></html>"))
                {
                    report.Text = "Отчет";
                    // IsMdiChild false means the report opens as a window of its own, not inside
                    // the main window.
                    Assert.False(report.IsMdiChild);
                }
            }
        }
    }
}
