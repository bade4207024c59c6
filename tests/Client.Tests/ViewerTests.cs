using System.Data;
using Infragistics.Win.UltraWinGrid;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The budget-account card of the edit window (FormBudgetMode) against the running services.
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
            Document document = new Document(schema, list.ServerDocList.Select("NUM_DOC = '2'")[0]["LINK"].ToString(), null);
            Assert.True(document.Load().Success);

            // ViewBudgetMode(ACCOUNT, 2): baccount of the lines' table (number 2), then the card's account control filtered by it
            Dictionary accounts = new Dictionary("DICTIONARY_ACCOUNT");
            accounts.FieldList = new string[] { "CACCOUNT", "BCORR", "CORR_NAME" };
            accounts.CustomFilter = "BACCOUNT=" + document.Data.Values.Tables[2].Rows[0]["baccount"];
            accounts.Filtered = true;
            Assert.True(accounts.GetDictionary());
            Assert.Equal(DictionaryState.Okay, accounts.State);
            accounts.Prepare();

            Assert.Equal(new string[] { "40204810000000000102", "2", "Финансовое управление" }, accounts.Values);
        }
    }
}
