/*
 * Checks the registry print and the EOD file of chosen payment orders through the service proxy.
 * Links turns document numbers into s_doc links with a direct parameterised query, and those links
 * are passed to the service. FileValue picks named entries out of the NAME/DATA table that
 * GetEodFileTxt returns. The file's bytes are decoded as windows-1251 before comparing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using KSCommon.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// The registry print (CreateReestrReport: web_eod_save_sample_2_repxml + Settings/ppregistry.xslt) and the EOD file
    /// (GetEodFileTxt: web_eod_form_text) of chosen payment orders, over SOAP against the stand-in's seed.
    /// </summary>
    public class RegistryEodTests
    {
        /// <summary>
        /// Links of the seed's documents of an object by their numbers
        /// </summary>
        private static string[] Links(string objectCode, params string[] numbers)
        {
            using (SqlConnection connection = new SqlConnection(SqlServerStandInTests.ConnectionString()))
            {
                connection.Open();
                string[] links = new string[numbers.Length];
                for (int i = 0; i < numbers.Length; i++)
                {
                    // One parameterised command per number; ExecuteScalar yields null when no
                    // document matches, so ToString throws and the test fails.
                    SqlCommand command = new SqlCommand("select link from s_doc where object = dbo.obj_id(@code) and num_doc = @num", connection);
                    command.Parameters.AddWithValue("@code", objectCode);
                    command.Parameters.AddWithValue("@num", numbers[i]);
                    links[i] = command.ExecuteScalar().ToString();
                }
                return links;
            }
        }

        private static object FileValue(DataTable metafile, string name)
        {
            // The name goes into a DataTable filter expression between quotes, and [0] throws when
            // no entry has that name.
            return metafile.Select("NAME = '" + name + "'")[0]["DATA"];
        }

        [Fact]
        public void CreateReestrReport_TwoOrders_HtmlListsThemAndTheirTotal()
        {
            string html = SqlServerStandInTests.Unpack<string>(
                WebServiceTests.Service().CreateReestrReport(SqlServerStandInTests.ConnectionString(), Links("DOCUMENTS_PP", "1", "3")));

            Assert.Contains("Оплата услуг связи", html);
            Assert.Contains("Командировочные расходы", html);
            Assert.DoesNotContain("Оплата по договору поставки", html);
            Assert.Contains("03.02.2026", html);
            // Orders 1 and 3 together: order 1 is 1500.50 in the EOD file test below, so order 3
            // makes up the remaining 780.25.
            Assert.Contains("2280.75", html);
            Assert.Contains("Две тысячи двести восемьдесят рублей 75 копеек", html);
        }

        [Fact]
        public void GetEodFileTxt_TwoOrders_FileHoldsThemUnderServerName()
        {
            DataTable metafile = SqlServerStandInTests.Unpack<DataTable>(
                WebServiceTests.Service().GetEodFileTxt(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_PP", string.Join(",", Links("DOCUMENTS_PP", "2", "1"))));

            Assert.Equal("PP260315.txt", FileValue(metafile, "FILENAME"));
            string text = Encoding.GetEncoding("windows-1251").GetString((byte[])FileValue(metafile, "BYTES"));
            Assert.Equal("ПОСЫЛКА|DOCUMENTS_PP|2\n1|03.02.2026|1500.50|Оплата услуг связи\n2|10.02.2026|23000.00|Оплата по договору поставки\n", text);
        }

        [Fact]
        public void GetEodFileTxt_NoDocumentOfTheObject_FileNameCarriesErrorAndNoBytes()
        {
            DataTable metafile = SqlServerStandInTests.Unpack<DataTable>(
                WebServiceTests.Service().GetEodFileTxt(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_PP", Links("DOCUMENTS_ZR", "1")[0]));

            Assert.Equal("Документы DOCUMENTS_PP для выгрузки не найдены", FileValue(metafile, "FILENAME"));
            Assert.Equal(DBNull.Value, FileValue(metafile, "BYTES"));
        }
    }
}
