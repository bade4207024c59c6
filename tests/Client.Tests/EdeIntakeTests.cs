/*
 * Turns hand-made payment order records into scripts and runs the service's two intake calls on
 * them, checking the list, the saved documents and the protocol. Order builds one record, Script
 * writes the records to a temporary file and joins the schema's table script with the parser's
 * create and insert scripts, and Save appends the table of links the save call reads.
 * PaymentOrderSchema logs in, so it runs before Script. Only the first test accepts documents and
 * deletes them afterwards by their number prefix.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Interfaces;
using LanvoNo.SmartBudget.KSCommon;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Electronic intake as FormEDE does it: the schema's and the parser's script of a .PP file go to
    /// EDEGetDocumentList (CONVERT_ALIAS_FROM_EOD) and, with the ticked links in #smartedelinks, to EDESaveDocuments
    /// (DOC_CONTROL with @cTableEodLinks), which accepts them into the database with a protocol.
    /// </summary>
    public class EdeIntakeTests
    {
        /// <summary>
        /// Unset fields stay null, and string.Join writes them as empty, so every record has 42
        /// fields whatever is filled in. The sum goes both into the record (fourth field) and at
        /// the end of its PPST line.
        /// </summary>
        private static string Order(string number, string summa, string recipientInn = "")
        {
            // 42 fields of the PP record: number, date, payment type, sum, ..., recipient's INN (19th) and name (21st),
            // purpose (32nd); then its PPST line.
            string[] fields = new string[42];
            fields[0] = number;
            fields[1] = "30.12.2025";
            fields[3] = summa;
            fields[8] = "Администрация";
            fields[18] = recipientInn;
            fields[20] = "Получатель " + recipientInn;
            fields[31] = "Оплата " + number;
            // The PPST line's first five values are what the first test reads back as the kbk:
            // 901, 0104, 0000000, 000 and 244 joined give 90101040000000000244.
            return string.Format("PP|{0}|\r\nPPST|901|0104|0000000|000|244||||||||{1}||\r\n", string.Join("|", fields), summa);
        }

        private static string Script(DocumentSchema schema, params string[] orders)
        {
            string file = Path.Combine(Path.GetTempPath(), "client-tests-ede.PP1");
            File.WriteAllText(file, "FK|2007.07|Smart-Бюджет|7.12.3||\r\n" + string.Concat(orders), Encoding.GetEncoding("windows-1251"));
            try
            {
                IParser parser = ParserBuilder.GetParser(file);
                // Both parser scripts are read here, inside the try, before finally deletes the
                // file. The schema's tables come first, and the three scripts are joined with
                // newlines.
                return string.Format("{0}{3}{1}{3}{2}", schema.TableSchemas.SqlScriptCreate, parser.SqlScriptCreate, parser.SqlScriptInsert, Environment.NewLine);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The save call gets the listed script again plus #smartedelinks, with one row per link
        /// passed; with no links, the table is created empty.
        /// </summary>
        private static ServerQueryResult Save(KSSmartService service, string script, params int[] links)
        {
            StringBuilder sb = new StringBuilder(script + Environment.NewLine + "create table #smartedelinks (link int)" + Environment.NewLine);
            foreach (int link in links)
                sb.AppendFormat("insert #smartedelinks select {0}{1}", link, Environment.NewLine);
            return service.EDESaveDocuments(SmartClientSettings.ConnectionString, sb.ToString(), "DOCUMENTS_PP");
        }

        /// <summary>
        /// Logs in as buh before preparing the schema, and fails the test at once if the schema's
        /// manager gives no object.
        /// </summary>
        private static DocumentSchema PaymentOrderSchema()
        {
            TestLogin.As("buh", "buh");
            DocumentSchema schema = DocumentSchema.PrepareSchema("DOCUMENTS_PP");
            Assert.NotNull(ObjectManager.PrepareManager(schema).GetManagedObject());
            return schema;
        }

        private static KSSmartService Service()
        {
            ServerGetResult result = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
            Assert.True(result.Success);
            return result.Service;
        }

        [Fact]
        public void PaymentOrderFile_ListedThenSaved_GivesTwoDocumentsAndProtocol()
        {
            DocumentSchema schema = PaymentOrderSchema();
            KSSmartService service = Service();
            // The format's sums are kopecks
            string script = Script(schema, Order("EDE-1", "12345", "7202123456"), Order("EDE-2", "30000", "7700000001"));
            try
            {
                ServerQueryResult list = service.EDEGetDocumentList(SmartClientSettings.ConnectionString, script, "DOCUMENTS_PP");
                Assert.True(list.Success, list.LogMessage);
                // The list comes back packed: a DataSet whose first table has link as its first
                // column and one row per order, in file order (EDE-2 second).
                DataTable orders = Utils.UnPackData<DataSet>((byte[])list.Data).Tables[0];
                Assert.Equal(2, orders.Rows.Count);
                Assert.Equal("link", orders.Columns[0].ColumnName);
                Assert.Equal("EDE-2", orders.Rows[1]["Номер"]);

                // Links 1 and 2 are passed for the two listed orders; the protocol text in Data
                // counts the accepted ones.
                ServerQueryResult saved = Save(service, script, 1, 2);
                Assert.True(saved.Success, saved.LogMessage);
                Assert.Contains("Принято документов: 2 из 2", (string)saved.Data);

                DataTable docs = Utils.UnPackData<DataSet>((byte[])service.ExecutePackedDataSet(SmartClientSettings.ConnectionString,
                    "select d.num_doc, d.summa, s.kbk, d.corr, d.corr_name, d.corr_inn from s_doc d join s_doc_str s on s.link_up = d.link where d.num_doc like 'EDE-%' order by d.num_doc").Data).Tables[0];
                Assert.Equal(2, docs.Rows.Count);
                // 12345 kopecks are stored as 123.45. The rows are sorted by num_doc, so EDE-1
                // comes first.
                Assert.Equal(123.45m, docs.Rows[0]["summa"]);
                Assert.Equal("90101040000000000244", docs.Rows[1]["kbk"]);
                // The recipient with its INN; the correspondent where the INN is a known one (s_corr 1501)
                Assert.Equal(new object[] { 1501, "Получатель 7202123456", "7202123456" }, new[] { docs.Rows[0]["corr"], docs.Rows[0]["corr_name"], docs.Rows[0]["corr_inn"] });
                Assert.Equal(new object[] { DBNull.Value, "Получатель 7700000001", "7700000001" }, new[] { docs.Rows[1]["corr"], docs.Rows[1]["corr_name"], docs.Rows[1]["corr_inn"] });
            }
            finally
            {
                // Lines are deleted before their headers (link_up points at s_doc.link). This runs
                // even after a failed assertion, so a rerun finds no EDE- documents left.
                service.ExecuteNonQuery(SmartClientSettings.ConnectionString, "delete s_doc_str where link_up in (select link from s_doc where num_doc like 'EDE-%') delete s_doc where num_doc like 'EDE-%'");
            }
        }

        [Fact]
        public void OrderWithoutNumber_NotAccepted_ProtocolTellsWhy()
        {
            string script = Script(PaymentOrderSchema(), Order("", "100"));
            ServerQueryResult saved = Save(Service(), script, 1);

            // A save with no accepted document fails as a whole: the reason is in LogMessage and
            // the per-document protocol is in Data.
            Assert.False(saved.Success);
            Assert.Equal("Нет ни одного принятого документа", saved.LogMessage);
            Assert.Contains("Не принят: Не указан номер документа", (string)saved.Data);
        }
    }
}
