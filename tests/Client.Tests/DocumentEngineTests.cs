/*
 * Runs the document engine against the live services and the seed data. Each test first gets a
 * schema through Schema, which logs in as buh, then builds or loads Document objects and checks
 * their header and line tables. The tests save to the local cache, transfer to the server and read
 * back, and most delete what they create in finally blocks so later runs see the seed's documents
 * again. The window tests show a FormEdit and pump the message loop until a toolbar tool with a
 * given caption exists. They then click tools and check the tables that the plugins behind those
 * tools changed.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Plugins;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The document engine against the running services: a new payment order saved as a local draft and transferred
    /// to the server (DOC_CONTROL, SAVE_DOC), the server's control rejecting a document, a copy of a server document,
    /// and the document window with its in-document plugins.
    /// </summary>
    public class DocumentEngineTests
    {
        private static DocumentSchema PaymentOrderSchema()
        {
            // The payment-order schema that most tests here use; it goes through Schema, so the
            // login happens as a side effect.
            return Schema("DOCUMENTS_PP");
        }

        private static DocumentSchema Schema(string code)
        {
            // The login comes first, so PrepareSchema and PrepareManager below run under the buh
            // user.
            TestLogin.As("buh", "buh");
            DocumentSchema schema = DocumentSchema.PrepareSchema(code);
            // If the schema yields no managed object, the test fails here rather than later inside
            // a document call.
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            return schema;
        }

        private static Document NewPaymentOrder(DocumentSchema schema, string number, string summa)
        {
            // A null link makes a new document, and Load must succeed before any header value is
            // set.
            Document document = new Document(schema, null, null);
            Assert.True(document.Load().Success);
            document.SetValueToHdrTable("num_doc", number);
            document.SetValueToHdrTable("summa", summa);
            // Out of the lists' period: tests running at the same time see the seed's documents only.
            document.SetValueToHdrTable("date_doc", new DateTime(2025, 12, 31));
            // Adds exactly one line to the first grid, so a read-back count of 1 proves the line
            // survived the transfer.
            document.Controls.DocumentGridsList[0].DataSource.Rows.Add(null, null, "90101040000000000244", 300m);
            return document;
        }

        [Fact]
        public void NewDocument_SavedLocallyAndTransferred_IsReadBackFromServer()
        {
            DocumentSchema schema = PaymentOrderSchema();
            Document draft = NewPaymentOrder(schema, "T-1", "300");
            draft.SaveToLocal(false);
            // A link starting with "-" is what SaveToLocal gives a draft that exists only in the
            // cache and not yet on the server.
            Assert.StartsWith("-", draft.Link);

            // FormTransferDocumets: the draft from the cache, SaveToServer, the cache copy deleted.
            Document cached = new Document(schema, draft.Link, null);
            Assert.True(cached.IsCached);
            cached.LoadFromCache();
            SaveDocumentResult result = cached.SaveToServer();
            Assert.False(string.IsNullOrEmpty(result.Link), result.ErrorText);
            // State 1 here means the control passed; the rejected case below gets State 3 and no
            // link.
            Assert.Equal(1, result.ControlDocumentResult.State);
            cached.DeleteFromCache();
            // After DeleteFromCache the same link no longer resolves to a cached copy.
            Assert.False(cached.IsCached);

            // Everything after the transfer runs in try, so the server document is deleted even
            // when a read-back check fails.
            try
            {
                Document saved = new Document(schema, result.Link, null);
                Assert.True(saved.Load().Success);
                Assert.Equal("T-1", saved.Number);
                Assert.Equal(1, saved.Controls.DocumentGridsList[0].DataSource.Rows.Count);
                Assert.Equal(300m, saved.Data.HeaderTable.Rows[0]["summa"]);
            }
            finally
            {
                // Deletes by the server link from the transfer result through a document list, so
                // the server keeps only its seed documents.
                DocumentList.PrepareDocumentList(schema, "100", new UltraGrid(), false).DeleteDocument(result.Link);
            }
        }

        [Fact]
        public void DeleteLocalDocuments_ServerDocumentWithLocalVersion_LocalVersionGoesServerLinkStays()
        {
            DocumentSchema schema = PaymentOrderSchema();
            // Link "2" is a seed server document; SaveToLocal gives it a local version next to the
            // server one.
            Document version = new Document(schema, "2", null);
            version.SaveToLocal(false);
            Assert.True(version.IsCached);

            string[] serverLinks;
            bool hasLocal;
            // The call removes local versions among the given links, reports in hasLocal whether
            // any existed, and passes back the links that remain on the server.
            DocumentList.PrepareDocumentList(schema, "100", new UltraGrid(), false).DeleteLocalDocuments(new[] { "2" }, out serverLinks, out hasLocal);

            Assert.True(hasLocal);
            Assert.False(version.IsCached);
            Assert.Equal(new[] { "2" }, serverLinks);
        }

        [Fact]
        public void SaveToServer_DocumentWithoutNumber_RejectedByControl()
        {
            // An empty number makes the server control reject the document, so no link comes back
            // and nothing needs deleting.
            SaveDocumentResult result = NewPaymentOrder(PaymentOrderSchema(), "", "300").SaveToServer();

            Assert.True(string.IsNullOrEmpty(result.Link));
            Assert.Equal("Не прошел контроль", result.ErrorText);
            Assert.Equal(3, result.ControlDocumentResult.State);
            Assert.Contains("Не указан номер документа", result.ControlDocumentResult.Html);
        }

        [Fact]
        public void CopyAsync_ServerDocument_BecomesNewDocumentWithoutLinks()
        {
            Document document = new Document(PaymentOrderSchema(), "1", null);
            // Starts as Canceled, so Completed at the end can only come from the Copied handler.
            OperationResult copied = OperationResult.Canceled;
            ManualResetEvent done = new ManualResetEvent(false);
            document.Copied += delegate(object sender, OperationResult result) { copied = result; done.Set(); };

            // CopyAsync returns false here, and the outcome arrives later through the Copied
            // event.
            Assert.False(document.CopyAsync());
            // Waits up to 300 × 100 ms, about 30 s, pumping window messages between waits so work
            // posted to the UI thread can run and raise Copied.
            for (int i = 0; i < 300 && !done.WaitOne(100); i++)
                Application.DoEvents();

            Assert.Equal(OperationResult.Completed, copied);
            Assert.True(document.IsNewDocument);
            // The copy drops the server link (DBNull) but keeps the number "1" of the document it
            // came from.
            Assert.Equal(DBNull.Value, document.Data.HeaderTable.Rows[0]["link"]);
            Assert.Equal("1", document.Number);
        }

        /// <summary>
        /// The item of a tool on the window's toolbar (null until the toolbar has come)
        /// </summary>
        private static ToolStripItem FindTool(Control parent, string caption)
        {
            // Searches depth first through all nested controls and returns the first ToolStrip
            // item whose text equals the caption exactly.
            foreach (Control control in parent.Controls)
            {
                ToolStrip strip = control as ToolStrip;
                if (strip != null)
                    foreach (ToolStripItem item in strip.Items)
                        if (item.Text == caption)
                            return item;
                ToolStripItem found = FindTool(control, caption);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Shows the window and waits until its document is drawn and its toolbar has the tool caption
        /// </summary>
        private static ToolStripItem WaitForTool(FormEdit form, string caption)
        {
            ToolStripItem tool = null;
            // Polls every 50 ms, up to 300 times or about 15 s, pumping messages so the form can
            // load its document and build the toolbar.
            for (int i = 0; i < 300 && tool == null; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
                tool = FindTool(form, caption);
            }
            Assert.NotNull(tool);
            return tool;
        }

        [Fact]
        public void NewChildNodeDocument_ChildOfPaymentOrder_ParentLinkReachesSavedRow()
        {
            DocumentSchema schema = PaymentOrderSchema();
            // The command opens a new FormEdit for a child of document "2"; the test takes it as
            // the last form in OpenForms.
            new NewChildNodeDocument().Execute(new object[] { schema, null, "2" });
            FormEdit form = (FormEdit)Application.OpenForms[Application.OpenForms.Count - 1];
            string link = null;
            try
            {
                WaitForTool(form, "Сохранить");
                Document child = (Document)form.Document;
                // link_up holds the parent link 2 that was passed to the command, before anything
                // is saved.
                Assert.Equal(2, child.Data.HeaderTable.Rows[0]["link_up"]);
                child.SetValueToHdrTable("num_doc", "T-CHILD");
                child.SetValueToHdrTable("summa", "300");
                child.SetValueToHdrTable("date_doc", new DateTime(2025, 12, 31));
                // SaveToLocal puts the child in the cache; then it is transferred the same way as
                // in the first test.
                Assert.True(form.SaveToLocal());

                Document cached = new Document(schema, child.Link, null);
                cached.LoadFromCache();
                link = cached.SaveToServer().Link;
                cached.DeleteFromCache();
                Assert.False(string.IsNullOrEmpty(link));

                Document saved = new Document(schema, link, null);
                Assert.True(saved.Load().Success);
                Assert.Equal(2, saved.Data.HeaderTable.Rows[0]["link_up"]);
            }
            finally
            {
                form.Close();
                // link stays null unless the transfer returned one, so a failed save deletes
                // nothing on the server.
                if (link != null)
                    DocumentList.PrepareDocumentList(schema, "100", new UltraGrid(), false).DeleteDocument(link);
            }
        }

        [Fact]
        public void SpendingRequestTools_Correspondent_InnFromItsDictionaryRowAndSignersFromTheServer()
        {
            Document request = new Document(Schema("DOCUMENTS_ZR"), null, null);
            Assert.True(request.Load().Success);
            // The correspondent 1502 is set first, because both plugin calls below read
            // column_doc_zr_corr.
            request.Controls["column_doc_zr_corr"].Value = 1502;

            // "ИНН получателя" = BindDictDS(DICTIONARY_CORR, zr, CORR_INN, INN, LINK={column_doc_zr_corr}),
            // "Подписи получателя" = SetAddAttr(column_doc_zr_corr, zr)
            new BindDictDS().Execute(new object[] { request, new string[] { "DICTIONARY_CORR", "zr", "CORR_INN", "INN", "LINK={column_doc_zr_corr}" } });
            new SetAddAttr().Execute(new object[] { request, new string[] { "column_doc_zr_corr", "zr" } });

            DataRow header = request.Data.HeaderTable.Rows[0];
            // The INN and the two signer names are the seed's values for correspondent 1502, so
            // they show that both lookups reached the server data.
            Assert.Equal("7203654321", header["corr_inn"]);
            Assert.Equal("Сидоров Олег Викторович", header["boss"]);
            Assert.Equal("Иванова Наталья Петровна", header["isp_fio"]);
        }

        [Fact]
        public void NoticeTools_CandidateLinesOfTheCorrespondentMovedIntoTheNotice()
        {
            FormEdit form = new FormEdit(Schema("DOCUMENTS_UT"), (DocumentList)null);
            form.Show();
            try
            {
                ToolStripItem candidates = WaitForTool(form, "Строки получателя");
                // The correspondent is set before the click, because the candidate query depends
                // on it.
                form.Document.Controls["column_doc_ut_corr"].Value = 1501;

                // BindGrid: the lines of the correspondent's payment orders (seed orders 1 and 3)
                candidates.PerformClick();
                WGrid source = (WGrid)form.Document.Controls["grid_doc_ut_cand"];
                WGrid lines = (WGrid)form.Document.Controls["grid_doc_ut_str"];
                Assert.Equal(2, source.DataSource.Rows.Count);
                // Two candidate lines summing 2280.75 come from the correspondent's seed orders 1
                // and 3.
                Assert.Equal(2280.75m, (decimal)source.DataSource.Compute("sum(summa)", ""));

                // MoveCandidates: the current candidate line goes into the notice's own lines
                UltraGrid grid = (UltraGrid)source.ThisControl;
                // The second row is made current and its KBK is kept, because MoveCandidates moves
                // the current line.
                grid.ActiveRow = grid.Rows[1];
                string kbk = grid.Rows[1].Cells["kbk"].Value.ToString();
                FindTool(form, "Включить строки").PerformClick();
                // Select() without a filter leaves out deleted rows, so this counts the candidates
                // still shown, even if the moved row is only marked deleted.
                Assert.Equal(1, source.DataSource.Select().Length);
                Assert.Equal(1, lines.DataSource.Rows.Count);
                Assert.Equal(kbk, lines.DataSource.Rows[0]["kbk"]);

                // BindGrid with a text field quoted in its query: the apostrophe of the value stays text
                form.Document.Controls["column_doc_ut_note"].Value = "Счет ООО Д'Арт";
                // The field value is put inside a quoted SQL literal; the check below expects the
                // apostrophe to come back as text rather than end the literal.
                new BindGrid().Execute(new object[] { form, new[] { "grid_doc_ut_cand", "select '{column_doc_ut_note}' as kbk" } });
                Assert.Equal("Счет ООО Д'Арт", source.DataSource.Rows[0]["kbk"]);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DelLine_LineWhoseCellIsInEdit_OtherLinesKeepTheirValues()
        {
            FormEdit form = new FormEdit(PaymentOrderSchema(), "2", null);
            form.Show();
            try
            {
                WaitForTool(form, "Удалить строку");
                WGrid lines = form.Document.Controls.DocumentGridsList[0];
                // A second line is added, so exactly one line should remain once the edited one is
                // deleted.
                lines.DataSource.Rows.Add(null, 2, "90101040000000000852", 100m);
                // The grid's first child control is a DataGridView, used here to put a cell into
                // edit mode the way a user would.
                DataGridView view = (DataGridView)((UltraGrid)lines.ThisControl).Controls[0];
                Application.DoEvents();

                // The user clicks into the first line's KBK, types, then deletes that line with the tool
                view.CurrentCell = view[0, 0];
                view.BeginEdit(true);
                view.EditingControl.Text = "90101040000000000112";
                view.NotifyCurrentCellDirty(true);
                FindTool(form, "Удалить строку").PerformClick();

                DataRow[] left = lines.DataSource.Select();
                Assert.Single(left);
                // The line that remains is the added one, with its KBK unchanged by the text typed
                // into the deleted line.
                Assert.Equal("90101040000000000852", left[0]["kbk"]);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void DictionaryField_UnknownTextTypedAndItsPickCancelled_ShowsTheTextOfItsValueAgain()
        {
            FormEdit form = new FormEdit(PaymentOrderSchema(), "1", null);
            form.Show();
            // The timer cancels the dictionary picker that opens when the field is left with
            // unknown text; it is started only just before focus moves.
            System.Windows.Forms.Timer cancel = FormDriver.PickerCanceller();
            try
            {
                WaitForTool(form, "Сохранить");
                WWebTextBox corr = (WWebTextBox)form.Document.Controls["column_doc_pp_corr"];
                Assert.Equal(1501, corr.Value);
                string text = corr.Text;
                TextBox box = corr.ThisControl.Controls.OfType<TextBox>().First();

                // The user types a name the dictionary lacks and leaves the field; its picker is cancelled
                form.ActiveControl = box;
                box.Text = "Нет такого получателя";
                cancel.Start();
                // Moving focus to the number field is what leaves the dictionary field and brings
                // up the picker.
                form.ActiveControl = form.Document.Controls["COLUMN_DOC_PP_NUM_DOC"].ThisControl;

                // After the cancel, both the control's text and its inner TextBox show the name of
                // 1501 again, and the value is unchanged.
                Assert.Equal(text, corr.Text);
                Assert.Equal(text, box.Text);
                Assert.Equal(1501, corr.Value);
            }
            finally
            {
                cancel.Dispose();
                form.Close();
            }
        }

        [Fact]
        public void FormEdit_ServerDocument_ToolsCallPluginsWithDocumentAndForm()
        {
            FormEdit form = new FormEdit(PaymentOrderSchema(), "2", null);
            form.Show();
            try
            {
                ToolStripItem addLine = null;
                // The same wait as WaitForTool, done inline: up to 300 polls 50 ms apart for the
                // "Добавить строку" tool.
                for (int i = 0; i < 300 && addLine == null; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                    addLine = FindTool(form, "Добавить строку");
                }
                Assert.Equal("2", form.Document.Controls["COLUMN_DOC_PP_NUM_DOC"].Text);

                // "Добавить строку" = SmartBudget.AddLine(DOCUMENT), "Сохранить" = SmartBudget.SaveDocument(FORM)
                DataTable lines = form.Document.Controls.DocumentGridsList[0].DataSource;
                int count = lines.Rows.Count;
                addLine.PerformClick();
                Assert.Equal(count + 1, lines.Rows.Count);
                // The new line gets link_up 2, the link of the open document.
                Assert.Equal(2, lines.Rows[count]["link_up"]);
                FindTool(form, "Сохранить").PerformClick();
                // The save tool stores the document in the local cache, so the cached copy is
                // deleted right after to leave the cache as it was.
                Assert.True(form.Document.IsCached);
                ((Document)form.Document).DeleteFromCache();
            }
            finally
            {
                form.Close();
            }
        }
    }
}
