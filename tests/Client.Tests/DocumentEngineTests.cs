using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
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
            TestLogin.As("buh", "buh");
            DocumentSchema schema = DocumentSchema.PrepareSchema("DOCUMENTS_PP");
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            return schema;
        }

        private static Document NewPaymentOrder(DocumentSchema schema, string number, string summa)
        {
            Document document = new Document(schema, null, null);
            Assert.True(document.Load().Success);
            document.SetValueToHdrTable("num_doc", number);
            document.SetValueToHdrTable("summa", summa);
            // Out of the lists' period: tests running at the same time see the seed's documents only.
            document.SetValueToHdrTable("date_doc", new DateTime(2025, 12, 31));
            document.Controls.DocumentGridsList[0].DataSource.Rows.Add(null, null, "90101040000000000244", 300m);
            return document;
        }

        [Fact]
        public void NewDocument_SavedLocallyAndTransferred_IsReadBackFromServer()
        {
            DocumentSchema schema = PaymentOrderSchema();
            Document draft = NewPaymentOrder(schema, "T-1", "300");
            draft.SaveToLocal(false);
            Assert.StartsWith("-", draft.Link);

            // FormTransferDocumets: the draft from the cache, SaveToServer, the cache copy deleted.
            Document cached = new Document(schema, draft.Link, null);
            Assert.True(cached.IsCached);
            cached.LoadFromCache();
            SaveDocumentResult result = cached.SaveToServer();
            Assert.False(string.IsNullOrEmpty(result.Link), result.ErrorText);
            Assert.Equal(1, result.ControlDocumentResult.State);
            cached.DeleteFromCache();
            Assert.False(cached.IsCached);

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
                DocumentList.PrepareDocumentList(schema, "100", new UltraGrid(), false).DeleteDocument(result.Link);
            }
        }

        [Fact]
        public void SaveToServer_DocumentWithoutNumber_RejectedByControl()
        {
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
            OperationResult copied = OperationResult.Canceled;
            ManualResetEvent done = new ManualResetEvent(false);
            document.Copied += delegate(object sender, OperationResult result) { copied = result; done.Set(); };

            Assert.False(document.CopyAsync());
            for (int i = 0; i < 300 && !done.WaitOne(100); i++)
                Application.DoEvents();

            Assert.Equal(OperationResult.Completed, copied);
            Assert.True(document.IsNewDocument);
            Assert.Equal(DBNull.Value, document.Data.HeaderTable.Rows[0]["link"]);
            Assert.Equal("1", document.Number);
        }

        /// <summary>
        /// The item of a tool on the window's toolbar (null until the toolbar has come)
        /// </summary>
        private static ToolStripItem FindTool(Control parent, string caption)
        {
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

        [Fact]
        public void FormEdit_ServerDocument_ToolsCallPluginsWithDocumentAndForm()
        {
            FormEdit form = new FormEdit(PaymentOrderSchema(), "2", null);
            form.Show();
            try
            {
                ToolStripItem addLine = null;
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
                Assert.Equal(2, lines.Rows[count]["link_up"]);
                FindTool(form, "Сохранить").PerformClick();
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
