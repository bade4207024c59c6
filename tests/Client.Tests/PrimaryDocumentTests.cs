/*
 * Covers the scans attached to payment orders. The first test saves a file as a local record,
 * sends it to the server with compression on, lists its path and fetches it back byte for byte;
 * the second checks that viewing the scans of a local draft shows a box and returns null. Schema
 * logs in as buh and requires the schema's manager to load before any document is built.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Plugins;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Primary documents (scans) of a payment order: a file attached as a local record, transferred to the server
    /// (AddPrimaryDocument + SAVE_DOC), listed (SET_GET_PRIMARY_IMAGE) and fetched back (GetPrimaryDocument); viewing
    /// the scans of a local draft is refused.
    /// </summary>
    public class PrimaryDocumentTests
    {
        private static DocumentSchema Schema(string code)
        {
            TestLogin.As("buh", "buh");
            DocumentSchema schema = DocumentSchema.PrepareSchema(code);
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            return schema;
        }

        [Fact]
        public void AttachedFile_TransferredCompressed_ComesBackEqual()
        {
            DocumentSchema schema = Schema("DOCUMENT_MODE_PRIMARY_IMAGE");
            // ViewPrimaryDocument: the scans' list of payment order 1
            DocumentList list = DocumentList.PrepareDocumentList(schema, "1", new UltraGrid(), true);
            string file = Path.Combine(Path.GetTempPath(), "primary_test.png");
            // Nine bytes including 0 and 255, so any byte changed on the way through compression
            // and transfer shows up in the comparison at the end.
            byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3, 0, 255 };
            File.WriteAllBytes(file, bytes);

            // AddMultiPrimary: a local record per file
            Document draft = new Document(schema, "0", list);
            draft.SetValueToHdrTable("filename", file);
            draft.SetValueToHdrTable("date", DateTime.Now);
            draft.SaveToLocal(false);
            // Saved locally, the record gets a link that starts with "-", and that link is used to
            // load it back from the cache.
            Assert.StartsWith("-", draft.Link);

            // FormTransferDocumets: the record from the cache to the server
            Document cached = new Document(schema, draft.Link, list);
            cached.LoadFromCache();
            bool compress = SmartClientSettings.CompressPrimary;
            // The setting is saved first and restored in finally, so later tests see the value
            // they started with.
            SmartClientSettings.CompressPrimary = true;
            SaveDocumentResult result = cached.SaveToServer();
            // The cache entry and the temporary file are gone before the fetch, so the bytes
            // compared below can only have come from the server.
            cached.DeleteFromCache();
            File.Delete(file);
            Assert.False(string.IsNullOrEmpty(result.Link), result.ErrorText);
            try
            {
                Assert.NotNull(ObjectManager.PrepareManager(list).GetManagedObject());
                // GetPrimaryPaths gives one path array per link; its first element has to keep the
                // attached file's name.
                string[] path = list.GetPrimaryPaths(new[] { result.Link })[0];
                Assert.EndsWith("primary_test.png", path[0]);
                ServerQueryResult loaded = (ServerQueryResult)DocumentList.LoadPrimaryDocument(path);
                Assert.True(loaded.Success, loaded.LogMessage);
                Assert.Equal(bytes, File.ReadAllBytes((string)loaded.Data));
            }
            finally
            {
                SmartClientSettings.CompressPrimary = compress;
                list.DeleteDocumentsFromServer(new[] { result.Link });
            }
        }

        [Fact]
        public void ViewPrimaryDocument_LocalDraft_Refused()
        {
            DocumentSchema schema = Schema("DOCUMENTS_PP");
            Document draft = new Document(schema, null, null);
            draft.SaveToLocal(false);
            string caption = null;
            Timer timer = new Timer { Interval = 100 };
            // Every 100 ms the timer records the caption of the first modal form it finds and
            // closes it, so Execute is not left waiting on the box.
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Modal)
                    {
                        caption = form.Text;
                        form.Close();
                        return;
                    }
            };
            timer.Start();
            try
            {
                Assert.Null(new ViewPrimaryDocument().Execute(new object[] { schema, draft.Link, null }));
            }
            finally
            {
                timer.Dispose();
                draft.DeleteFromCache();
            }
            Assert.Equal("Внимание", caption);
            // Nothing is left open once the box is closed and Execute has returned.
            Assert.Equal(0, Application.OpenForms.Count);
        }
    }
}
