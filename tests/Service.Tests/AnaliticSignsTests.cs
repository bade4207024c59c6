/*
 * Calls the web service's document sign methods for payment orders 1 and 2 and reads the sign
 * states back after each call. States turns the first table of GetDocsSigns into note:checked
 * pairs sorted by note, so one Equal checks every sign. The steps of Signs_LoadSaveRunUndoReset
 * depend on their order, since each starts from the state the last one left, and the test ends
 * with a reset.
 */
using System;
using System.Data;
using KSCommon.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Analytic signs and break reasons of documents (DocumentService) over SOAP against the SQL Server stand-in's seed:
    /// payment orders 1 ("Оплата услуг связи", 1500.50) and 2 (23000).
    /// </summary>
    public class AnaliticSignsTests
    {
        static readonly string[] Links = { "1", "2" };

        /// <summary>
        /// The checked state of each sign of the payment orders for the two documents, by the sign's link
        /// </summary>
        static string States(KSSmartService service)
        {
            DataTable signs = SqlServerStandInTests.Unpack<DataSet>(service.GetDocsSigns(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_PP", Links)).Tables[0];
            // Sorting by note keeps the string stable whatever row order the server returns.
            return string.Join(" ", Array.ConvertAll(signs.Select("", "note"), r => r["note"] + ":" + r["checked"]));
        }

        [Fact]
        public void Signs_LoadSaveRunUndoReset()
        {
            KSSmartService service = WebServiceTests.Service();
            string cs = SqlServerStandInTests.ConnectionString();
            Assert.Equal("2201:0 2202:0 2203:2", States(service));

            // Each pair names a document link and a sign; of the three signs, only 2201's state
            // changes in the read-back.
            Assert.True(service.SetDocsSigns(cs, "DOCUMENTS_PP", Links, new[] { new[] { "1", "2201" }, new[] { "2", "2202" }, new[] { "2", "2203" } }).Success);
            Assert.Equal("2201:1 2202:0 2203:2", States(service));

            // The automatic run with false sets 2202 to 2; the run with true undoes that and
            // leaves the hand-set 2201 alone.
            Assert.True(service.AutoSetDocsSigns(cs, Links, false).Success);
            Assert.Equal("2201:1 2202:2 2203:2", States(service));

            Assert.True(service.AutoSetDocsSigns(cs, Links, true).Success);
            Assert.Equal("2201:1 2202:0 2203:2", States(service));

            // Reset clears every sign, including 2203, which was 2 from the start.
            Assert.True(service.ResetDocsSigns(cs, Links).Success);
            Assert.Equal("2201:0 2202:0 2203:0", States(service));
        }

        [Fact]
        public void SaveSigns_DocumentOfAnotherObject_MessageOfTheServer()
        {
            // The links are payment orders but the object code is DOCUMENTS_ZR, so the server
            // refuses with a user message.
            ServerQueryResult result = WebServiceTests.Service().SetDocsSigns(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_ZR",
                Links, new[] { new[] { "1", "2204" } });

            Assert.False(result.Success);
            Assert.Equal("Документ не найден среди документов DOCUMENTS_ZR", result.UserMessage);
        }

        [Fact]
        public void BreakReasons_OfTwoDocuments_NumberReasonWhoAndWhen()
        {
            DataTable reasons = SqlServerStandInTests.Unpack<DataSet>(
                WebServiceTests.Service().GetBreakReasons(SqlServerStandInTests.ConnectionString(), new[] { "2", "3" })).Tables[0];
            // Document 2 has one reason and document 3 has two, one row per reason.
            Assert.Equal(new object[] { "2", "3", "3" }, Array.ConvertAll(reasons.Select(), r => r["number"]));
            Assert.Equal("Неверный код бюджетной классификации (Бухгалтер, 02.03.2026)", reasons.Rows[1]["text"]);
        }
    }
}
