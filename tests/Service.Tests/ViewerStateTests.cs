/*
 * Checks the data behind the edit window's viewers and the account state and obligations windows.
 * Query runs any SQL through ExecutePackedDataSet and unpacks the DataSet. PaymentOrderLink uses
 * it to turn a payment order number into its s_doc link. The tests pass that link to
 * GetDocumentValues, the operation tree and the event journal. GetState takes a whole exec
 * statement as text and is wrapped the same way in its own test.
 */
using System;
using System.Data;
using KSCommon.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// The server side of the edit window's viewers (basis, extra attributes, operation tree and journal) and of the
    /// account state / obligations windows (FormState through GetState), over SOAP against the SQL Server stand-in.
    /// </summary>
    public class ViewerStateTests
    {
        static DataSet Query(string sql)
        {
            return SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().ExecutePackedDataSet(SqlServerStandInTests.ConnectionString(), sql));
        }

        static string PaymentOrderLink(string number)
        {
            // Rows[0] throws when no payment order has that number.
            return Query("select link from s_doc where object = dbo.obj_id('DOCUMENTS_PP') and num_doc = '" + number + "'").Tables[0].Rows[0][0].ToString();
        }

        [Fact]
        public void GetDocumentValues_PaymentOrder_BasisLinesAndLinesOperationAndBudgetAccount()
        {
            DataSet values = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetDocumentValues(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_PP", PaymentOrderLink("2")));

            DataTable basis = values.Tables["basis"];
            // Sorted by link, the basis rows of order 2 give its two numbers, the first one a
            // contract.
            Assert.Equal(new object[] { "Д-15/2026", "145" }, Array.ConvertAll(basis.Select("", "link"), r => r["number"]));
            Assert.Equal("Договор", basis.Rows[0]["cbasis"]);
            DataRow line = values.Tables["plat_str"].Rows[0];
            Assert.Equal("102", line["oper"]);
            Assert.Equal("1 302 34 000", line["cdebit"]);
            Assert.Equal(2, line["baccount"]);
            Assert.Equal(2, line["bcorr"]);
        }

        [Fact]
        public void GetObjectFields_ExtraAttributes_ColumnsAndDocumentFieldsInTheHeader()
        {
            DataSet fields = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetObjectFields(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_EXTRA_ATTR_EDIT"));
            DataSet values = SqlServerStandInTests.Unpack<DataSet>(WebServiceTests.Service().GetDocumentValues(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_PP", PaymentOrderLink("1")));

            Assert.Equal(new object[] { "prop", "value" }, Array.ConvertAll(fields.Tables[1].Select(), r => r["FIELD_DATA"]));
            Assert.Equal(4, fields.Tables[2].Rows.Count);
            // Ties the two calls together: each of the four header fields of the extra attributes
            // object must exist as a column of order 1's plat table.
            foreach (DataRow field in fields.Tables[2].Rows)
                Assert.True(values.Tables["plat"].Columns.Contains(field["FIELD_DATA"].ToString()));
            Assert.Equal("46701000", values.Tables["plat"].Rows[0]["oktmo"]);
        }

        [Fact]
        public void OperationRelation_OperationAndItsDocuments_JournalOfTheDocument()
        {
            string link = PaymentOrderLink("2");

            // Operation 102 with 0 is expected to give two rows: the operation at level 0 and, at
            // level 1, order 2 with link_self 1.
            DataTable tree = Query("exec SELECT_OPER_RELATION N'102', 0").Tables[0];
            // Looks up the object id into @NNN within the same batch and passes it as the last
            // argument after the document link.
            DataTable journal = Query("declare @NNN int select @NNN = dbo.obj_id('DOCUMENTS_PP')exec g_adm_sys_events 9, " + link + ", Null, @NNN").Tables[0];

            Assert.Equal(2, tree.Rows.Count);
            Assert.Equal("DICTIONARY_OPER_PROV", tree.Select("LEVELS = 0")[0]["code"]);
            DataRow document = tree.Select("LEVELS = 1")[0];
            Assert.Equal(link, document["link"].ToString());
            Assert.Equal(1, document["link_self"]);
            Assert.Equal(new object[] { "Документ создан", "Документ подписан" }, Array.ConvertAll(journal.Select(), r => r["EVENT"]));
        }

        [Fact]
        public void OperationRelation_UnknownOperation_ErrorWithItsNumber()
        {
            ServerQueryResult result = WebServiceTests.Service().ExecutePackedDataSet(SqlServerStandInTests.ConnectionString(), "exec SELECT_OPER_RELATION N'999', 0");

            Assert.False(result.Success);
            // The server's error for an unknown operation arrives in LogMessage, with Success
            // false.
            Assert.Contains("Операция 999 не найдена", result.LogMessage);
        }

        [Fact]
        public void GetState_AccountStateAndObligations_ComputedPerAccountAndDate()
        {
            KSSmartService service = WebServiceTests.Service();
            Func<string, DataSet> state = sql => SqlServerStandInTests.Unpack<DataSet>(service.GetState(SqlServerStandInTests.ConnectionString(), sql));

            // Account 1 yields three tables: fields, properties and rows.
            DataSet admin = state("exec web_acc_state 1, '20260315'");
            DataTable finance = state("exec web_acc_state 2, '20260315'").Tables[2];
            DataTable financeEarly = state("exec web_acc_state 2, '20260205'").Tables[2];
            DataTable obligations = state("exec web_bo_exec 2").Tables[0];

            Assert.Equal("ACC_STATE_KBK", admin.Tables[1].Select("PROP_CODE = 'OBJECT_CODE'")[0]["VALUE"]);
            Assert.Equal("SUMMA_REST", admin.Tables[0].Rows[4]["FIELD_DATA"]);
            // 2280.75 equals orders 1 and 3 together, as in the registry print.
            Assert.Equal(2280.75m, admin.Tables[2].Compute("SUM(SUMMA_PAY)", ""));
            Assert.Equal(23000m, finance.Select("KBK = '90101040000000000244'")[0]["SUMMA_PAY"]);
            // 23000 is order 2's sum in the EOD file; the earlier date precedes order 2, so the
            // same account and KBK show 0.
            Assert.Equal(0m, financeEarly.Select("KBK = '90101040000000000244'")[0]["SUMMA_PAY"]);
            Assert.Equal(37000m, obligations.Rows[0]["SUMMA_REST"]);
            Assert.Equal("03901000020", obligations.Rows[0]["CACCOUNT"]);
        }

        [Fact]
        public void GetState_UnknownAccount_NotSuccessWithMessage()
        {
            // Account 9 is not in the seed; the failure and its message come back in LogMessage
            // rather than as an exception.
            ServerQueryResult result = WebServiceTests.Service().GetState(SqlServerStandInTests.ConnectionString(), "exec web_acc_state 9, '20260315'");

            Assert.False(result.Success);
            Assert.Contains("Лицевой счет 9 не найден", result.LogMessage);
        }
    }
}
