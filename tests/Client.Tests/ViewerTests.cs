/*
 * Works against the live services as the buh user with the payment-order schema. One test loads an
 * existing document and looks up its lines' account in the account dictionary. Another saves a new
 * document with lines and basis rows and reads it back. A third drives the basis form to delete a
 * row from a sorted grid. Each test prepares the schema through ObjectManager first, because
 * Document and DocumentList are built from it.
 */
using System;
using System.Data;
using System.Linq;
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
    /// The budget-account card of the edit window (FormBudgetMode) and the viewers' data saved with the document, against
    /// the running services.
    /// </summary>
    public class ViewerTests
    {
        [Fact]
        public void BudgetMode_AccountOfTheLines_OneRowOfTheAccountDictionaryWithItsHolder()
        {
            TestLogin.As("buh", "buh");
            DocumentSchema schema = DocumentSchema.PrepareSchema("DOCUMENTS_PP");
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            DocumentList list = DocumentList.PrepareDocumentList(schema, "100", new UltraGrid(), true);
            Assert.NotNull(ObjectManager.PrepareManager(list).GetManagedObject());
            // Document number 2 is found in the gate 100 list by NUM_DOC and opened by its LINK.
            Document document = new Document(schema, list.ServerDocList.Select("NUM_DOC = '2'")[0]["LINK"].ToString(), null);
            Assert.True(document.Load().Success);

            // ViewBudgetMode(ACCOUNT, 2): baccount of the lines' table (number 2), then the card's account control filtered by it
            Dictionary accounts = new Dictionary("DICTIONARY_ACCOUNT");
            // Values comes back in FieldList order, as the final assert shows, and only
            // CustomFilter with Filtered set narrows it to the account's row.
            accounts.FieldList = new string[] { "CACCOUNT", "BCORR", "CORR_NAME" };
            accounts.CustomFilter = "BACCOUNT=" + document.Data.Values.Tables[2].Rows[0]["baccount"];
            accounts.Filtered = true;
            Assert.True(accounts.GetDictionary());
            Assert.Equal(DictionaryState.Okay, accounts.State);
            accounts.Prepare();

            Assert.Equal(new string[] { "40204810000000000102", "2", "Финансовое управление" }, accounts.Values);
        }

        [Fact]
        public void SaveToServer_BasisLinesOperationAndExtraAttributes_ReadBack()
        {
            TestLogin.As("buh", "buh");
            DocumentSchema schema = DocumentSchema.PrepareSchema("DOCUMENTS_PP");
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            // With no link the document starts as new; SaveToServer hands back the link the server
            // gave it.
            Document document = new Document(schema, null, null);
            Assert.True(document.Load().Success);
            document.SetValueToHdrTable("num_doc", "T-VIEWER");
            document.SetValueToHdrTable("summa", "300");
            // Out of the lists' period: tests running at the same time see the seed's documents only.
            document.SetValueToHdrTable("date_doc", new DateTime(2025, 12, 31));
            document.SetValueToHdrTable("oktmo", "46701000");
            // Values are given by column position, so any change to the plat_str columns shifts
            // them.
            document.Data.Values.Tables["plat_str"].Rows.Add(null, null, "90101040000000000244", 300m, 3, null, "103");
            document.Data.Values.Tables["basis"].Rows.Add(null, null, "77", new DateTime(2025, 12, 30), "Акт");

            SaveDocumentResult result = document.SaveToServer();
            // ErrorText is the assert message, so a failed save shows the server's reason.
            Assert.False(string.IsNullOrEmpty(result.Link), result.ErrorText);
            try
            {
                Document saved = new Document(schema, result.Link, null);
                Assert.True(saved.Load().Success);
                Assert.Equal("46701000", saved.Data.HeaderTable.Rows[0]["oktmo"]);
                DataRow line = saved.Data.Values.Tables["plat_str"].Rows[0];
                Assert.Equal("103", line["oper"]);
                Assert.Equal(1, line["bcorr"]);
                Assert.Equal("Акт", saved.Data.Values.Tables["basis"].Rows[0]["cbasis"]);
            }
            finally
            {
                // The delete goes through a fresh gate 100 list in finally, so no document is left
                // behind even if an assert failed.
                DocumentList.PrepareDocumentList(schema, "100", new UltraGrid(), false).DeleteDocument(result.Link);
            }
        }

        [Fact]
        public void Basis_SortedGridRowDeleted_ThatRowGoesAndCancelBringsItBack()
        {
            TestLogin.As("buh", "buh");
            DocumentSchema schema = DocumentSchema.PrepareSchema("DOCUMENTS_PP");
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            Document document = new Document(schema, null, null);
            Assert.True(document.Load().Success);
            DataTable basis = document.Data.Values.Tables["basis"];
            // Three basis rows differing only in cbasis, so a sort on that column reorders them.
            foreach (string kind in new[] { "Акт", "Договор", "Счет" })
                basis.Rows.Add(null, null, "1", new DateTime(2025, 12, 30), kind);
            using (FormBasis form = new FormBasis(document))
            {
                form.Show();
                UltraGrid grid = (UltraGrid)form.Controls.Find("basisGrid", true)[0];
                // A descending sort makes grid row 0 the last-added kind rather than the table's
                // first row, so the delete has to map the grid row back to its own data row.
                grid.DisplayLayout.Bands[0].Columns["cbasis"].SortIndicator = SortIndicator.Descending;
                grid.ActiveRow = grid.Rows[0];
                // FormDriver.Tool finds the toolbar tool by its caption.
                FormDriver.Tool(form, "Удалить").PerformClick();

                // Only current rows are read, to see which kind was removed.
                Assert.Equal(new object[] { "Акт", "Договор" }, basis.Select("", "", DataViewRowState.CurrentRows).Select(r => r["cbasis"]));
                ((Button)form.Controls.Find("cancelButton", true)[0]).PerformClick();
                // Cancel undoes the deletion in the document's own table, not only in the grid.
                Assert.Equal(3, basis.Rows.Count);
            }
        }
    }
}
