/*
 * Exercises the client core's managed objects against live services: schemas, document lists bound
 * to an UltraGrid, local drafts, deletion on the server, dictionaries and the date manager. Most
 * tests log in and load a schema through LoadSchema. BoundGateList then builds a list for a gate
 * code in the order schema, list, BindGrid. ObjectManager.State is static and shared, so the test
 * that changes it restores it in a finally block, and the assembly runs its tests without
 * parallelism.
 */
using System;
using System.Data;
using System.IO;
using Infragistics.Win.UltraWinGrid;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The client core's managed objects against the running services (scripts/services.sh start): a document
    /// list opened from a navigator gate (schema, list, local drafts), work from the local cache, deletion on the
    /// server, and the dictionary update.
    /// </summary>
    public class ClientCoreCacheTests
    {
        /// <summary>
        /// Sets isDownloadForced before asking the manager. The assertion on a non-null managed
        /// object stops a failed load here instead of letting it fail later.
        /// </summary>
        private static DocumentSchema LoadSchema(string code)
        {
            DocumentSchema schema = DocumentSchema.PrepareSchema(code);
            schema.ManagerParams.isDownloadForced = true;
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            return schema;
        }

        /// <summary>
        /// FormDocumentList's chain: schema, list of the gate, BindGrid.
        /// </summary>
        private static DocumentList BoundGateList(UltraGrid grid)
        {
            TestLogin.As("admin", "admin");
            DocumentList list = DocumentList.PrepareDocumentList(LoadSchema("DOCUMENTS_PP"), "100", grid, true);
            Assert.NotNull(ObjectManager.PrepareManager(list).GetManagedObject());
            // Binding comes last, after the managers have loaded both the schema and the list.
            list.BindGrid();
            return list;
        }

        [Fact]
        public void DocumentList_OfGate_ShowsServerRowsAndLocalDrafts()
        {
            UltraGrid grid = new UltraGrid();
            DocumentList list = BoundGateList(grid);
            DocumentSchema schema = list.Schema;

            Assert.True(list.IsCached);
            Assert.True(list.ServerDocList.Rows.Count > 0);
            // Before any draft is added, the grid holds exactly the server rows.
            Assert.Equal(list.ServerDocList.Rows.Count, grid.Rows.Count);
            Assert.Equal("Номер", grid.DisplayLayout.Bands[0].Columns["NUM_DOC"].Header.Caption);
            // LINK stays in the grid as a hidden column; the steps below use it to find rows.
            Assert.True(grid.DisplayLayout.Bands[0].Columns["LINK"].Hidden);

            // A draft saved in LOCALDOCS is listed with its negative link and deleted only locally.
            DataSet draft = schema.ValuesSchema.Copy();
            // The draft starts as a copy of the schema's values DataSet, so its plat row already
            // exists; only the number is set, so the row can be recognised in the grid.
            draft.Tables["plat"].Rows[0]["num_doc"] = "Черновик";
            string link = DocumentList.GetNewLocalLink("DOCUMENTS_PP");
            string path = DocumentList.GetLocalDocumentPath("DOCUMENTS_PP", link);
            // The file is written directly with ObjectSerializer under the path that
            // GetLocalDocumentPath gives for the new link, where RefreshLocalDocuments then picks
            // it up.
            LanvoNo.SmartBudget.WelraLor.ObjectSerializer.Serialize(path, draft);
            list.RefreshLocalDocuments();

            // The link goes into the filter unquoted, as a number, and the first matching row is
            // taken.
            DataRow row = ((DataTable)grid.DataSource).Select("LINK = " + link)[0];
            Assert.Equal("Черновик", row["NUM_DOC"]);

            string[] serverLinks;
            bool hasLocal;
            // The links are split: the draft's file is removed and hasLocal is set, while "1",
            // which has no local file, is handed back in serverLinks for deletion on the server.
            list.DeleteLocalDocuments(new[] { link, "1" }, out serverLinks, out hasLocal);
            Assert.True(hasLocal);
            Assert.Equal(new[] { "1" }, serverLinks);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void HasLocalDocuments_DraftOfServerDocument_KeepsItsServerLink()
        {
            // PrintReestr warns on the server links left after the negative ones are dropped.
            DocumentList list = BoundGateList(new UltraGrid());
            // The links of the server rows numbered 2 and 3 are looked up; only the first of them
            // gets a local draft.
            string link = list.ServerDocList.Select("NUM_DOC = '2'")[0]["LINK"].ToString();
            string other = list.ServerDocList.Select("NUM_DOC = '3'")[0]["LINK"].ToString();
            Document draft = new Document(list.Schema, link, list);
            draft.SaveToLocal(false);
            try
            {
                // A set counts as having local documents if any of its members does: other alone
                // gives false, and adding link makes it true, just as the draft's own Link does.
                Assert.True(Utils.HasLocalDocuments(list.Schema, new[] { other, link }));
                Assert.True(Utils.HasLocalDocuments(list.Schema, new[] { draft.Link }));
                Assert.False(Utils.HasLocalDocuments(list.Schema, new[] { other }));
            }
            finally
            {
                // The draft is removed in finally so it stays out of later tests that read the
                // same cache.
                draft.DeleteFromCache();
            }
        }

        [Fact]
        public void DocumentList_TickAll_LinksAreTheTickedRows()
        {
            // "Отметка -> Отметить все" (GridSelectAll) ticks the list's CHECKED column; LINKS are the ticked rows.
            UltraGrid grid = new UltraGrid();
            DocumentList list = BoundGateList(grid);
            // Nothing is ticked right after binding, so the selected links are an empty string.
            Assert.Equal("", GridUtilities.GetSelectedLinks(list, grid));

            // The plugin receives the grid as the only element of its argument array.
            new LanvoNo.SmartBudget.Plugins.GridSelectAll().Execute(new object[] { grid });
            Assert.Equal(GridUtilities.GetAllLinks(list, grid), GridUtilities.GetSelectedLinks(list, grid));
        }

        [Fact]
        public void OfflineDatabase_TakesObjectsFromCacheOnly()
        {
            TestLogin.As("admin", "admin");
            // The schema is loaded online first so that it is in the cache before the state
            // switch.
            LoadSchema("DOCUMENTS_PP");
            ObjectManager.State = ObjectManagerState.OfflineDatabase;
            try
            {
                DocumentSchema cached = DocumentSchema.PrepareSchema("DOCUMENTS_PP");
                Assert.NotNull(ObjectManager.PrepareManager(cached).GetManagedObject());
                Assert.Equal("Платежное поручение", cached.ObjectProperties.Name);

                // A code that was never loaded has no cached copy, so offline the manager returns
                // null and records a failed Result instead of throwing.
                DocumentSchema absent = DocumentSchema.PrepareSchema("DOCUMENTS_NOT_CACHED");
                Assert.Null(ObjectManager.PrepareManager(absent).GetManagedObject());
                Assert.False(absent.ManagerParams.Result.Success);
            }
            finally
            {
                ObjectManager.State = ObjectManagerState.Online;
            }
        }

        [Fact]
        public void DeleteDocumentsFromServer_RemovesDocumentAndReturnsReport()
        {
            TestLogin.As("admin", "admin");
            BackgroundQuery query = new BackgroundQuery();
            // The insert and the select of max(link) run in one batch, so the new row's link comes
            // back in the result set.
            query.GetData("insert into s_doc (object, num_doc, date_doc, summa, note, users) values (11, 'DEL', '2025-06-01', 1, N'к удалению', 5) select max(link) AS link from s_doc");
            string link = query.ResultDataSet.Tables[0].Rows[0]["link"].ToString();
            // Deletion goes through a list of the DOCUMENTS_ZR schema for gate 101, and its report
            // text carries the count of deleted documents.
            DocumentList list = DocumentList.PrepareDocumentList(LoadSchema("DOCUMENTS_ZR"), "101", new UltraGrid(), true);

            ServerResult result = list.DeleteDocumentsFromServer(new[] { link });

            Assert.True(result.Success, result.LogMessage);
            Assert.Contains("Удалено документов: 1", (string)((ServerQueryResult)result).Data);
            // The table is queried directly to confirm that the row is gone, not merely reported
            // as deleted.
            query.GetData("select count(*) AS n from s_doc where link = " + link);
            Assert.Equal(0, Convert.ToInt32(query.ResultDataSet.Tables[0].Rows[0]["n"]));
        }

        [Fact]
        public void Dictionaries_UpdatedFromServer_AndFilteredToOneRow()
        {
            // FormDictionaryUpdate: list with CRCs, download of a dictionary, then its CRC matches.
            TestLogin.As("admin", "admin");
            ServerResult listResult = Dictionary.GetDictionaryListFromService();
            Assert.True(listResult.Success, listResult.LogMessage);
            // The service list holds one row per dictionary, with CODE and CRC columns.
            DataRow kbk = ((DataTable)((ServerQueryResult)listResult).Data).Select("CODE = 'DICTIONARY_KBK'")[0];

            Dictionary.Cache("DICTIONARY_KBK");
            // Once the dictionary is cached, the local copy's CRC matches the server's, so
            // IsModified returns false.
            Assert.False(Dictionary.IsModified("DICTIONARY_KBK", kbk["CRC"].ToString()));

            // The personal account picker's check: one row found, its values in FieldList order.
            Dictionary accounts = new Dictionary("DICTIONARY_PERSONAL_ACCOUNT");
            accounts.FieldList = new[] { "CACCOUNT", "ACCOUNT" };
            accounts.CustomFilter = "CACCOUNT = '03901000020'";
            Assert.True(accounts.GetDictionary());
            // Filtered is set only after GetDictionary has loaded the rows that CustomFilter
            // selected; State Okay is then expected for the single matching account.
            accounts.Filtered = true;
            Assert.Equal(DictionaryState.Okay, accounts.State);
            accounts.Prepare();
            // Values follow FieldList order, CACCOUNT first and then ACCOUNT.
            Assert.Equal(new[] { "03901000020", "2" }, accounts.Values);
        }

        [Fact]
        public void DateManager_QuarterPeriod_ContainsCurrentDate()
        {
            DateManager dates = DateManager.GetDateManager();
            dates.Current = new DateTime(2026, 5, 17);
            dates.ShowFor = 3;

            // Month five falls in the quarter of months four to six, so with ShowFor 3 the period
            // runs from the first day of that quarter to its last day.
            dates.UpdatePeriodParams(DateManager.BaseDate.CurrentDate);

            Assert.Equal(new DateTime(2026, 4, 1), dates.Begin);
            Assert.Equal(new DateTime(2026, 6, 30), dates.End);
        }
    }
}
