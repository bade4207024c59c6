/*
 * Signs two payment orders through the web service, checks the signature info before and after,
 * and switches the signing setting. GetSignaturesInfo returns a DataSet: its second table lists
 * the documents to sign and its first holds the stored signatures. PaymentOrderLinks maps document
 * numbers to links through the gate 100 list.
 */
using System;
using System.Data;
using KSCommon.Services;
using SqlCommon = LanvoNo.SmartBudget.Services.SqlCommon;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Signing documents over SOAP: the signature info FormCrypto loads, storing signatures, the signing setting.
    /// </summary>
    public class CryptoServiceTests
    {
        /// <summary>
        /// Links of the server payment orders with these numbers (gate 100), in the order given
        /// </summary>
        static string[] PaymentOrderLinks(params string[] numbers)
        {
            DataTable list = SqlServerStandInTests.Unpack<DataTable>(WebServiceTests.Service().GetDocumentsList(SqlServerStandInTests.ConnectionString(), "100"));
            // The NUM_DOC filter is built by concatenation, and a number with no matching document
            // throws at [0].
            return Array.ConvertAll(numbers, n => list.Select("NUM_DOC = '" + n + "'")[0]["LINK"].ToString());
        }

        [Fact]
        public void SetSignatures_TwoPaymentOrders_StoredAndListedAgain()
        {
            KSSmartService service = WebServiceTests.Service();
            string cs = SqlServerStandInTests.ConnectionString();
            string[] links = PaymentOrderLinks("1", "2");

            // The documents to sign come back in the order of the links given.
            DataTable toSign = SqlServerStandInTests.Unpack<DataSet>(service.GetSignaturesInfo(cs, "DOCUMENTS_PP", links)).Tables[1];
            Assert.Equal(links, Array.ConvertAll(toSign.Select(), r => r["link"].ToString()));
            Assert.Contains("№ 2 от 10.02.2026", toSign.Rows[1]["text"].ToString());

            // Fresh GUIDs make each run's signatures unique, so the read-back cannot match an
            // earlier run's.
            string[] signatures = { "SIGN-1-" + Guid.NewGuid(), "SIGN-2-" + Guid.NewGuid() };
            SignDocumentsResult result = service.SetSignatures(cs, "DOCUMENTS_PP", links, signatures);
            Assert.True(result.Success, result.ErrorMessage);
            Assert.Contains("Подписано документов: 2", result.Html);
            Assert.Contains("№ 1 от 03.02.2026", result.Html);

            DataTable stored = SqlServerStandInTests.Unpack<DataSet>(service.GetSignaturesInfo(cs, "DOCUMENTS_PP", links)).Tables[0];
            // Stored signatures come back in link order, under Russian column names.
            Assert.Equal(signatures, Array.ConvertAll(stored.Select(), r => r["Подпись"].ToString()));
            Assert.Equal("Администратор", stored.Rows[1]["Подписал"]);
        }

        [Fact]
        public void IsUseSigning_SettingOff_SigningDisabled()
        {
            KSSmartService service = WebServiceTests.Service();
            string cs = SqlServerStandInTests.ConnectionString();
            Assert.True((bool)service.IsUseSigning(cs).Data);
            try
            {
                // Setting CASE_VALUE of NASTR_USE_EDS to 0 switches signing off directly in the
                // database.
                Assert.True(SqlCommon.SetObjectPropertyValue(cs, "NASTR_USE_EDS", "CASE_VALUE", "0"));
                ServerQueryResult result = service.IsUseSigning(cs);

                Assert.True(result.Success);
                Assert.False((bool)result.Data);
            }
            finally
            {
                // Restored in finally, so tests that expect signing on still see it.
                SqlCommon.SetObjectPropertyValue(cs, "NASTR_USE_EDS", "CASE_VALUE", "1");
            }
        }
    }
}
