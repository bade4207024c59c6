/*
 * Checks report settings, report data with filters and variants, template and module packaging,
 * and the two server paths for printing a document. ReportData calls GetReportData as admin on
 * SQUERY_USER with these inputs: a gate, a settings string of name=value; pairs, a filter string
 * of code=records; pairs, and a variant link or the text null. It returns the unpacked DataSet
 * with its data, c_nastr and rekv tables, and another test class reuses it.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using KSCommon.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Reports and queries (settings, variants, data, templates) and the two server paths of printing a document,
    /// over SOAP against the SQL Server stand-in's seed.
    /// </summary>
    public class ReportTests
    {
        internal static DataSet ReportData(string gate, string nastr, string otbors, string variant)
        {
            return SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetReportData("admin", SqlServerStandInTests.ConnectionString(), "SQUERY_USER", "", "", "",
                nastr, otbors, "", null, "", null, gate, variant));
        }

        [Fact]
        public void NewReport_SettingsWithControlsAndFilters_DataFollowsTheFilterValue()
        {
            DataSet settings = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetNewReportSettings(SqlServerStandInTests.ConnectionString(), "102", "null", "admin", "SQUERY_USER"));

            Assert.Equal("SQUERY_CLASS", settings.Tables["obj"].Select("obj_code = 'SQUERY_USER'")[0]["class_code"]);
            Assert.Single(settings.Tables["obj"].Select("obj_code = 'SQUERY_NASTR'"));
            // Sorted by orders, the two filters come out as the account filter then the KBK
            // filter; their links key the DictParam rows counted below.
            DataRow[] filters = settings.Tables["obj"].Select("obj_code = 'SQUERY_OTBOR'", "orders");
            Assert.Equal(new object[] { "Лицевой счет", "КБК" }, Array.ConvertAll(filters, r => r["name"]));
            Assert.Equal(2, settings.Tables["obj"].Select("obj_code = 'SQUERY_USER_OTBOR' and users = 5").Length);
            Assert.Equal(2, settings.Tables["DictParam"].Select("link = '" + filters[0]["link"] + "' or link = '" + filters[1]["link"] + "'").Length);

            DataSet telecom = ReportData("102", "date_rest=15.03.2026;", "acc2=1;kbk3=2;", "null");
            // The two calls differ only in kbk3, so the kbk of the first data row follows the
            // chosen record, 2 or 1.
            DataSet travel = ReportData("102", "date_rest=15.03.2026;", "acc2=1;kbk3=1;", "null");

            Assert.Equal("90101040000000000244", telecom.Tables["data"].Rows[0]["kbk"]);
            Assert.Equal(118499.5m, telecom.Tables["data"].Rows[0]["summa"]);
            Assert.Equal("90101040000000000112", travel.Tables["data"].Rows[0]["kbk"]);
            Assert.Equal("rest.xls", travel.Tables["c_nastr"].Select("Nastr = 'templName'")[0]["Value"]);
            Assert.Equal(1, travel.Tables["rekv"].Rows.Count);
        }

        [Fact]
        public void NewReport_WithVariants_FirstOpenMakesTheUsersVariantThatKeepsTheFilterValues()
        {
            DataSet settings = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetNewReportSettings(SqlServerStandInTests.ConnectionString(), "103", "null", "admin", "SQUERY_USER"));
            DataRow variant = settings.Tables["variants"].Rows[0];
            // Opening settings for gate 103 is expected to have made a variant owned by admin,
            // user 5.
            Assert.Equal(5, variant["USERS"]);

            string report = settings.Tables["obj"].Select("class_code = 'SQUERY_CLASS'")[0]["link"].ToString();
            // Read before the data call only to find the link of the user filter row; the DataSet
            // is read again after the call.
            DataSet kept = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetNewReportVariant(SqlServerStandInTests.ConnectionString(), report, variant["LINK"].ToString(), "5"));
            DataRow filter = kept.Tables[0].Select("obj_code = 'SQUERY_USER_OTBOR'")[0];
            // Running the report under the variant with kbk3=1 is what stores record 1 in the
            // variant's filter table, named O plus the filter link.
            DataSet data = ReportData("103", "date_beg=01.01.2026;date_end=31.12.2026;", "kbk3=1;", variant["LINK"].ToString());
            kept = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetNewReportVariant(SqlServerStandInTests.ConnectionString(), report, variant["LINK"].ToString(), "5"));

            Assert.Equal("3", data.Tables["data"].Rows[0]["num_doc"]);
            Assert.Equal(1, kept.Tables["O" + filter["link"]].Rows[0]["record"]);
        }

        [Fact]
        public void NewReport_PeriodDatesAreDayFirst_OnlyTheDocumentsOfThePeriod()
        {
            // Dates are given day.month.year; with kbk3 left empty only the period decides, giving
            // orders 2 and 3.
            DataSet data = ReportData("103", "date_beg=05.02.2026;date_end=01.03.2026;", "kbk3=;", "null");

            Assert.Equal(new object[] { "2", "3" }, Array.ConvertAll(data.Tables["data"].Select(), r => r["num_doc"]));
        }

        [Fact]
        public void NewReport_UnknownVariant_Fails()
        {
            // An unknown variant is expected to raise through the proxy call rather than come back
            // as an unsuccessful result.
            Assert.ThrowsAny<Exception>(() => WebServiceTests.Service().GetNewReportVariant(SqlServerStandInTests.ConnectionString(), "2", "-1", "5"));
        }

        [Fact]
        public void PrepareTemplateAndModules_ShippedFilesZippedForDownload_MissingTemplateFails()
        {
            KSSmartService service = WebServiceTests.Service();
            string dir = service.Url.Substring(0, service.Url.LastIndexOf("/")) + "/TEMP/OUT/";
            // A fresh GUID in the name keeps repeated runs from sharing the local zip.
            string local = Path.Combine(Path.GetTempPath(), "modules_" + Guid.NewGuid().ToString("N") + ".zip");

            Assert.True(service.PrepareModules().Success);
            Assert.True(service.PrepareTemplate("rest.xls").Success);
            Assert.False(service.PrepareTemplate("none.xls").Success);
            new WebClient().DownloadFile(dir + "modules.zip", local);

            Assert.True(new FileInfo(local).Length > 0);
            File.Delete(local);
        }

        [Fact]
        public void GetDocType_PaymentOrderPrintsThroughItsQuery_SpendingRequestByItsOwnSelect()
        {
            // The object code comes first and the connection string second here, unlike
            // GetDocumentsList.
            ServerQueryResult pp = WebServiceTests.Service().GetDocType("DOCUMENTS_PP", SqlServerStandInTests.ConnectionString());
            ServerQueryResult zr = WebServiceTests.Service().GetDocType("DOCUMENTS_ZR", SqlServerStandInTests.ConnectionString());
            DataTable requests = SqlServerStandInTests.Unpack<DataTable>(WebServiceTests.Service().GetDocumentsList(SqlServerStandInTests.ConnectionString(), "101"));
            string link = requests.Select("NUM_DOC = '1'")[0]["LINK"].ToString();
            // A spending request prints through GetReportData with the document's object and link
            // in place of a query and a null gate; c_nastr then names its template.
            DataSet print = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetReportData("admin", SqlServerStandInTests.ConnectionString(), "DOCUMENTS_ZR", link, "", "",
                "", "", "", null, null, null, null, "null"));

            Assert.Equal(new[] { "1700", "Реестр платежных поручений", "SQUERY_USER" }, (string[])pp.Data);
            Assert.True(zr.Success);
            // A successful call with null Data marks an object printed by its own select; for
            // DOCUMENTS_PP Data is a three-string array ending with the query object code.
            Assert.Null(zr.Data);
            Assert.Equal("1", print.Tables["data"].Rows[0]["num_doc"]);
            Assert.Equal("zr.xls", print.Tables["c_nastr"].Select("Nastr = 'templName'")[0]["Value"]);
        }
    }
}
