using System.Data;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// The server side of the 28n export for the tax service (FormExport28n): the filter rows it fills and the files
    /// V_EOD_FO2FNS gives for them, over SOAP against the SQL Server stand-in's seed.
    /// </summary>
    public class Export28nTests
    {
        static DataTable Select(string sql)
        {
            return SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().ExecutePackedDataSet(SqlServerStandInTests.ConnectionString(), sql)).Tables[0];
        }

        [Fact]
        public void Fo2Fns_FilePerInspectionOfThePeriod_NarrowedByTheChosenInspection()
        {
            // As FormExport28n: the user's filter row of the tax inspections, then the chosen inspection in it
            Assert.True(WebServiceTests.Service().ExecuteNonQuery(SqlServerStandInTests.ConnectionString(),
                "INSERT INTO object_var (orders,name,object,users) VALUES (2,'ИФНС',dbo.obj_id('SQUERY_OTBOR'),user_id('admin')) "
                + "INSERT object_var_records (link_up,record) SELECT MAX(link), 1801 FROM object_var WHERE name = 'ИФНС'").Success);
            string filter = Select("SELECT MAX(link) AS link FROM object_var WHERE name = 'ИФНС'").Rows[0]["link"].ToString();

            DataTable all = Select("exec V_EOD_FO2FNS 1,'01.01.2026','31.12.2026','0','0','0','0','14.12.2026',1");
            DataTable chosen = Select("exec V_EOD_FO2FNS 1,'01.01.2026','31.12.2026','" + filter + "','0','0','0','14.12.2026',1");

            Assert.Equal(new object[] { "T0100016.txt", "T0100026.txt" }, new object[] { all.Rows[0]["cNameFile"], all.Rows[1]["cNameFile"] });
            Assert.Single(chosen.Rows);
            Assert.Contains("\r\n101;", (string)chosen.Rows[0]["cText"]);
            Assert.Contains("\r\n103;", (string)chosen.Rows[0]["cText"]);
            Assert.DoesNotContain("\r\n102;", (string)chosen.Rows[0]["cText"]);
        }

        [Fact]
        public void FillScript_FailingOnTheServer_IsReportedAsFailed()
        {
            Assert.False(WebServiceTests.Service().ExecuteNonQuery(SqlServerStandInTests.ConnectionString(),
                "INSERT object_var_records (link_up,record) VALUES (1,2,3)").Success);
        }
    }
}
