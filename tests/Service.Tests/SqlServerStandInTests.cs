/*
 * Holds the connection and unpacking helpers every test class here uses. It also checks schema,
 * document list, version, period, query access, extra attributes and the filter selections of
 * reports. ConnectionString builds the admin login to the BUDGET catalog. Unpack turns a
 * ServerQueryResult into a typed value by asserting success, decompressing Data and deserializing
 * it. Calls whose Data is not a packed object read Data directly.
 */
using System;
using System.Data;
using KSCommon.Services;
using ObjectSerializer = LanvoNo.SmartBudget.WelraLor.ObjectSerializer;
using SchemaTransferObject = LanvoNo.SmartBudget.WelraLor.SchemaTransferObject;
using Zipper = LanvoNo.SmartBudget.WelraLor.Zipper;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Web methods that run T-SQL, called over SOAP through the running host against the SQL Server stand-in
    /// (scripts/services.sh start: stubs/SqlServer on 127.0.0.1:1433, port SQLSTANDIN_PORT) and its seed data.
    /// </summary>
    public class SqlServerStandInTests
    {
        internal static string ConnectionString()
        {
            // With SQLSTANDIN_PORT unset or empty the default port is used; set to 1500 it appends
            // ',1500' to the data source, the SqlClient host,port form.
            string port = Environment.GetEnvironmentVariable("SQLSTANDIN_PORT");
            return string.Format("Data Source=127.0.0.1{0};Initial Catalog=BUDGET;User ID=admin;Password=admin;Connect Timeout=10",
                string.IsNullOrEmpty(port) ? "" : "," + port);
        }

        internal static T Unpack<T>(ServerQueryResult result)
        {
            // A failed call stops the test here with the server's user message as the failure
            // text, before Data is touched.
            Assert.True(result.Success, result.UserMessage);
            // Data must be the compressed bytes of a serialized T; a different payload fails on
            // the cast or in deserialization.
            return (T)ObjectSerializer.Deserialize(Zipper.Decompress((byte[])result.Data), typeof(T));
        }

        [Fact]
        public void GetDocumentSchema_PaymentOrder_PropertiesFieldsTemplateRowAndColumnTypes()
        {
            SchemaTransferObject schema = Unpack<SchemaTransferObject>(WebServiceTests.Service().GetDocumentSchema(ConnectionString(), "DOCUMENTS_PP"));

            Assert.Equal("DOCUMENTS_PP", schema.ObjectProperties.Tables["ObjectProperties"].Rows[0]["CODE"]);
            Assert.Equal(5, schema.ObjectFields.Tables["view"].Rows.Count);
            Assert.Equal("TITLE", schema.ObjectFields.Tables["property"].Rows[0]["PROP_CODE"]);
            DataRow template = schema.DocumentValues.Tables["plat"].Rows[0];
            Assert.Equal(-1, template["link"]);
            Assert.Equal(new DateTime(2026, 3, 15), template["date_doc"]);
            DataRow summa = schema.SchemaTables.Tables["1"].Select("ColumnName = 'summa'")[0];
            Assert.Equal("money", summa["DataTypeName"]);
        }

        [Fact]
        public void GetDocumentsList_Gate_DocumentsOfItsObjectInThePeriod()
        {
            DataTable list = Unpack<DataTable>(WebServiceTests.Service().GetDocumentsList(ConnectionString(), "100"));

            // Sorting by LINK gives numbers 1, 2, 3, while Rows[1] below is taken in the order the
            // server returned.
            Assert.Equal(new object[] { "1", "2", "3" }, Array.ConvertAll(list.Select("", "LINK"), r => r["NUM_DOC"]));
            Assert.Equal(23000m, list.Rows[1]["SUMMA"]);
        }

        [Fact]
        public void GetBksVersion_ReleaseNumberOfTheProjectSetting()
        {
            ServerQueryResult result = WebServiceTests.Service().GetBksVersion(ConnectionString());

            Assert.Equal("7.12.3", result.Data);
        }

        [Fact]
        public void GetDates_PeriodOfTheSettingsAsJson()
        {
            ServerQueryResult result = WebServiceTests.Service().GetDates(ConnectionString());

            // GetDates returns zipped UTF-16 JSON instead of a serialized object, so it is
            // decompressed and decoded by hand.
            string json = System.Text.Encoding.Unicode.GetString(Zipper.Decompress((byte[])result.Data));
            Assert.Equal("{\"current\":\"20260315\",\"begin\":\"20260101\",\"end\":\"20261231\",\"cded\":1,\"list\":1}", json);
        }

        [Fact]
        public void GetUserSqueryAccess_OwnQueryOnlyForItsOwner()
        {
            KSSmartService service = WebServiceTests.Service();

            // Query 103 belongs to admin, so buh is refused it, while query 102 is open to buh;
            // the query comes first and the user name last.
            Assert.True(service.GetUserSqueryAccess("103", ConnectionString(), "admin").Success);
            Assert.False(service.GetUserSqueryAccess("103", ConnectionString(), "buh").Success);
            Assert.True(service.GetUserSqueryAccess("102", ConnectionString(), "buh").Success);
        }

        [Fact]
        public void SetAddAttr_Correspondent_SignersFromItsCardAndExecutorFromTheSettings()
        {
            // Correspondent 1502 yields one row: signers come from its card, and the executor's
            // name, post and phone come from the settings.
            DataTable attributes = Unpack<DataTable>(WebServiceTests.Service().SetAddAttr(ConnectionString(), "1502"));

            DataRow row = attributes.Rows[0];
            Assert.Equal("Сидоров Олег Викторович", row["BOSS"]);
            Assert.Equal("Орлова Мария Андреевна", row["BUH_FIO"]);
            Assert.Equal("Иванова Наталья Петровна", row["ISP_FIO"]);
            Assert.Equal("Главный специалист", row["ISP_DOL"]);
            Assert.Equal("(3452) 12-34-56", row["ISP_PHONE"]);
        }

        /// <summary>ChangeUserOtbors ties the user's filters to the selections by an assigning SELECT in the filters' ORDER BY.</summary>
        [Fact]
        public void NewReport_TwoFilters_ReopenedEachKeepsItsOwnSelection()
        {
            // Called only for its effect on the server; its result is discarded.
            WebServiceTests.Service().GetNewReportSettings(ConnectionString(), "102", "null", "admin", "SQUERY_USER");
            // Filters are ordered account then KBK, so acc2=1 should leave record 1 under the
            // first and kbk3=2,3 records 2 and 3 under the second.
            ReportTests.ReportData("102", "date_rest=15.03.2026;", "acc2=1;kbk3=2,3;", "null");
            DataSet settings = Unpack<DataSet>(WebServiceTests.Service().GetNewReportSettings(ConnectionString(), "102", "null", "admin", "SQUERY_USER"));

            DataRow[] filters = settings.Tables["obj"].Select("obj_code = 'SQUERY_OTBOR'", "orders");
            // For a filter, finds admin's user filter row whose link_state is the filter link,
            // then lists the records of table O plus that row's link, sorted.
            Func<DataRow, object[]> records = filter => Array.ConvertAll(settings.Tables["O" + settings.Tables["obj"].Select(
                "obj_code = 'SQUERY_USER_OTBOR' and users = 5 and link_state = " + filter["link"])[0]["link"]].Select("", "record"), r => r["record"]);
            Assert.Equal(new object[] { 1 }, records(filters[0]));
            Assert.Equal(new object[] { 2, 3 }, records(filters[1]));
        }
    }
}
