/*
 * Drives the web service's document-settings methods for the payment-order automaton and print
 * format, reading results back after each change. Automaton unpacks GetOperationData into three
 * string tables: 0 is the header, 1 the fields as name and value, and 2 the tree rows. In a tree
 * row, column 0 is the link, 1 the caption, 2 the kind and 3 the parent link; Under picks a node's
 * children by that parent link. The automaton test chains its steps on links returned by earlier
 * ones and deletes what it created at the end, so its order matters.
 */
using System;
using System.Data;
using System.Linq;
using KSCommon.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Document settings (DocSettingsService) over SOAP against the SQL Server stand-in's seed: the payment
    /// order's automaton of operations and its print format.
    /// </summary>
    public class DocumentAutomationTests
    {
        static string[][][] Automaton(KSSmartService service, string doc)
        {
            return SqlServerStandInTests.Unpack<string[][][]>(service.GetOperationData(SqlServerStandInTests.ConnectionString(), doc, "AUTOMAT_OPERATION"));
        }

        static string[][] Under(string[][][] automaton, string link)
        {
            // A node with no children gives an empty array, which the deletion check relies on.
            return automaton[2].Where(r => r[3] == link).ToArray();
        }

        [Fact]
        public void Automaton_OperationWithFunctionAndCondition_ChangedGeneratedExportedImportedDeleted()
        {
            KSSmartService service = WebServiceTests.Service();
            string cs = SqlServerStandInTests.ConnectionString();
            string[][][] data = Automaton(service, "DOCUMENTS_PP");
            string[] head = data[0][0];
            Assert.Equal("Автомат операций для Платежное поручение", head[6]);
            string summa = Array.Find(data[1], f => f[0] == "Сумма")[1];
            // The new operation gets one past the count of existing operations, so it goes last;
            // with 2 operations its order is "3".
            string order = (data[2].Count(r => r[2] == "OPERATION") + 1).ToString();

            // The second item is the operation code; the caption read back below starts with the
            // order and this code.
            string op = (string)service.InsertOperation(cs, head[2], head[3], new[] { order, "3" }).Data;
            // The condition is created under the operation; the OR function then takes it in, and
            // UpdateCondition moves it under the function and changes it to less than 100.
            string cond = (string)service.InsertCondition(cs, new[] { "Числовое значение", ">", "NULL", "500", summa }, null, op).Data;
            string func = (string)service.InsertFunction(cs, "OR", op, new[] { "AUTO_EXPR", cond, summa }).Data;
            Assert.True(service.UpdateFunction(cs, func, "NOT", op).Success);
            Assert.True(service.UpdateCondition(cs, cond, new[] { "Числовое значение", "<", "NULL", "100", summa }, null, func).Success);
            data = Automaton(service, "DOCUMENTS_PP");
            Assert.Equal(order + " - 3 Восстановление кассового расхода", Array.Find(data[2], r => r[0] == op)[1]);
            // Columns 1 and 2 of the function row hold its caption and kind after the change to
            // NOT.
            Assert.Equal(new[] { "НЕ", "AUTO_OPERATOR_NOT" }, Under(data, op).Single().Skip(1).Take(2));
            Assert.Equal("Сумма < 100", Under(data, func).Single()[1]);

            // the generated automaton gives each document the operation of the first rule it meets
            Assert.True(service.GenerateAutomat(cs, "AUTOMAT_OPER", "DOCUMENTS_PP").Success);
            // Two documents picked by amount are run through the generated
            // AUTOMAT_OPER_DOCUMENTS_PP into #r, and the distinct results are ordered by amount.
            DataTable opers = SqlServerStandInTests.Unpack<DataSet>(service.ExecutePackedDataSet(cs,
                "create table #TABLE_FOR_AUTOMAT (LINK int) insert #TABLE_FOR_AUTOMAT select link from s_doc where summa in (780.25, 23000) "
                + "create table #r (LINK int, OPER int) insert #r exec AUTOMAT_OPER_DOCUMENTS_PP "
                + "select distinct d.summa, r.OPER from #r r join s_doc d on d.link = r.LINK order by d.summa")).Tables[0];
            // Ordered by amount, the smaller document gets operation 1 and the 23000 one gets
            // operation 2.
            Assert.Equal(new[] { "1", "2" }, opers.Rows.Cast<DataRow>().Select(r => r["OPER"].ToString()));

            // exported and loaded into the spending request twice: the second load replaces the first
            string script = SqlServerStandInTests.Unpack<string>(service.ExportAutomat(cs, "AUTOMAT_OPER", "DOCUMENTS_PP", new[] { op }, false));
            Assert.Contains("#object_var", script);
            // The count before importing is kept to check the cleanup at the end.
            int before = Automaton(service, "DOCUMENTS_ZR")[2].Count(r => r[2] == "OPERATION");
            Assert.True(service.ImportAutomat(cs, "AUTOMAT_OPER", "DOCUMENTS_ZR", script, false).Success);
            Assert.True(service.ImportAutomat(cs, "AUTOMAT_OPER", "DOCUMENTS_ZR", script, true).Success);
            string[][][] zr = Automaton(service, "DOCUMENTS_ZR");
            // Single fails if the second import left a copy beside the first.
            string[] zrOp = zr[2].Single(r => r[2] == "OPERATION");
            // In the spending request the operation is numbered 1, whatever its order was in the
            // payment order.
            Assert.Equal("1 - 3 Восстановление кассового расхода", zrOp[1]);
            // Two levels down: the operation, its function, then the condition under it.
            Assert.Equal("Сумма < 100", Under(zr, Under(zr, zrOp[0]).Single()[0]).Single()[1]);
            Assert.Contains("Восстановление кассового расхода", SqlServerStandInTests.Unpack<string>(service.ExportAutomat(cs, "AUTOMAT_OPER", "DOCUMENTS_PP", null, true)));

            // Deleting the condition leaves the function with no children.
            Assert.True(service.DeleteOperationItem(cs, cond).Success);
            Assert.Empty(Under(Automaton(service, "DOCUMENTS_PP"), func));
            // DeleteOperation takes the operation's link and its order number.
            Assert.True(service.DeleteOperation(cs, "AUTOMAT_OPER", "DOCUMENTS_ZR", new[] { zrOp[0], "1" }).Success);
            Assert.True(service.DeleteOperation(cs, "AUTOMAT_OPER", "DOCUMENTS_PP", new[] { op, order }).Success);
            Assert.DoesNotContain(Automaton(service, "DOCUMENTS_PP")[2], r => r[0] == op || r[0] == func);
            // The spending request is back to the operation count it had before the imports.
            Assert.Equal(before, Automaton(service, "DOCUMENTS_ZR")[2].Count(r => r[2] == "OPERATION"));
        }

        [Fact]
        public void ExportAutomat_TwoTickedOperations_BothInTheScript()
        {
            KSSmartService service = WebServiceTests.Service();
            // Captions have the form "order - code name", as checked in the test above.
            string[][] operations = Automaton(service, "DOCUMENTS_PP")[2].Where(r => r[2] == "OPERATION").Take(2).ToArray();

            ServerQueryResult export = service.ExportAutomat(SqlServerStandInTests.ConnectionString(), "AUTOMAT_OPER", "DOCUMENTS_PP", operations.Select(r => r[0]).ToArray(), false);

            Assert.True(export.Success, export.LogMessage);
            string script = SqlServerStandInTests.Unpack<string>(export);
            // Split into at most four parts, "1 - 3 Восстановление кассового расхода" gives the
            // operation name as part 3, and that name must appear in the script.
            Assert.All(operations, r => Assert.Contains(r[1].Split(new[] { ' ' }, 4)[3], script));
        }

        [Fact]
        public void Automaton_PropertyNamingNoAutomaton_CannotBeDetermined()
        {
            // DOCUMENTS_ZR has no automaton for the AUTOMAT_RASH property, so the server sends a
            // user message instead of data.
            ServerQueryResult result = WebServiceTests.Service().GetOperationData(SqlServerStandInTests.ConnectionString(), "DOCUMENTS_ZR", "AUTOMAT_RASH");
            Assert.False(result.Success);
            Assert.Equal("Не удалось определить автомат", result.UserMessage);
            // Generating for a document code with no settings fails as well.
            Assert.False(WebServiceTests.Service().GenerateAutomat(SqlServerStandInTests.ConnectionString(), "AUTOMAT_OPER", "DOCUMENTS_NONE").Success);
        }

        [Fact]
        public void PrintFormat_ReadChangedForUserGivenQueryAndExported()
        {
            KSSmartService service = WebServiceTests.Service();
            string cs = SqlServerStandInTests.ConnectionString();
            // The last argument selects whose settings are read: "6" here and "5" for the change
            // below. fmt[0] holds the printed fields with the caption in column 1 and the format
            // in column 3, fmt[1] lists fields as caption, column and dictionary, and fmt[2] holds
            // the selected query.
            string[][][] fmt = SqlServerStandInTests.Unpack<string[][][]>(service.GetFmtData(cs, "DOCUMENTS_PP", "NASTR_FMT_PLAT", "6"));
            Assert.Equal(new[] { "Номер документа", "Сумма платежа" }, fmt[0].Select(r => r[1]));
            Assert.Equal("#3######2##2###", fmt[0][1][3]);
            Assert.Equal(new[] { "КБК", "kbk", "DICTIONARY_KBK" }, fmt[1].Last());
            Assert.Equal("", fmt[2][0][0]);

            // Captions are separated by newlines and formats by $, one format per caption, so
            // three captions need three formats between four $ signs.
            Assert.True(service.SetFmtData(cs, "DOCUMENTS_PP", "NASTR_FMT_PLAT",
                new[] { "Номер\nСумма\nНазначение", "$#1######2##2###$#3######2##2###$#4######2##2###$", "$#$#$#$" }, "5").Success);
            Assert.True(service.SaveFmtPrimQueryId(cs, "DOCUMENTS_PP", "SYS_REST", "5").Success);
            fmt = SqlServerStandInTests.Unpack<string[][][]>(service.GetFmtData(cs, "DOCUMENTS_PP", "NASTR_FMT_PLAT", "5"));
            Assert.Equal(new[] { "Номер", "Сумма", "Назначение" }, fmt[0].Select(r => r[1]));
            Assert.Equal("#4######2##2###", fmt[0][2][3]);
            Assert.Equal("SYS_REST", fmt[2][0][0]);
            // User 6 still has two fields, so the change applied to user 5 only.
            Assert.Equal(2, SqlServerStandInTests.Unpack<string[][][]>(service.GetFmtData(cs, "DOCUMENTS_PP", "NASTR_FMT_PLAT", "6"))[0].Length);

            // The eight flags choose what goes into the export; with none set, the export fails,
            // as the last assert checks.
            string export = SqlServerStandInTests.Unpack<string>(service.ExportFmtPrim(cs, new[] { "1", "0", "0", "1", "0", "0", "1", "1" }));
            Assert.Contains("execute set_val 'DOCUMENTS_7700116','NASTR_FMT_PRIM',NULL,'$#1######2##2###$#3######2##2###$' ", export);
            Assert.Contains("execute set_val 'DOCUMENTS_0401003','NASTR_FMT_SELECT',NULL,'SYS_REST' ", export);
            // With these flags, DOCUMENTS_0401002 and the NASTR_SEND setting stay out of the
            // script.
            Assert.DoesNotContain("DOCUMENTS_0401002", export);
            Assert.DoesNotContain("NASTR_SEND", export);
            Assert.False(service.ExportFmtPrim(cs, new[] { "0", "0", "0", "0", "0", "0", "0", "0" }).Success);
        }
    }
}
