/*
 * Writes sample scanner files in windows-1251 to the temp folder and lets ParserBuilder.GetParser
 * choose a parser from the file. It then checks single fields in the first line of the parser's
 * SqlScriptInsert. Values are cut out after " select " and split on ", ", so index 0 is link and
 * each later index is that field's column position. Each test deletes its file in finally, whether
 * or not the asserts pass.
 */
using System.IO;
using System.Text;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Interfaces;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Scanner input: the PPA text FormScannerInput writes (EdeData.GetEdeStr, windows-1251) is read
    /// back by the parser ParserBuilder picks for it, field by field into the payment-order columns.
    /// </summary>
    public class ScannedOrderParserTests
    {
        [Fact]
        public void ScannedOrder_ParsesIntoPaymentOrderColumns()
        {
            EdeData data = new EdeData();
            data.Number = "15";
            data.Summa = "250.50";
            data.PayerName = "ООО \"Ромашка\"";
            data.PaymentDestination = "Оплата по счету 7 за О'Нил";
            data.Kbk = "18210102010011000110";
            string file = Path.Combine(Path.GetTempPath(), "client-tests-scan.PPA");
            File.WriteAllText(file, data.GetEdeStr(), Encoding.GetEncoding("windows-1251"));
            try
            {
                IParser parser = ParserBuilder.GetParser(file);

                Assert.IsType<PaymentOrderParser>(parser);
                // The script holds one statement per line: the first inserts into #PP and the
                // second into #PPST, as the asserts check.
                string[] lines = parser.SqlScriptInsert.Split('\n');
                Assert.StartsWith("insert #PP (link,NUM_ZVK,", lines[0]);
                // link, then NUM_ZVK, ..., SUM_ZVK (4th field), NAME_PAY (9th), PURPOSE (32nd), KBK (35th).
                string[] values = lines[0].Substring(lines[0].IndexOf(" select ") + 8).Split(new[] { ", " }, System.StringSplitOptions.None);
                Assert.Equal("'15'", values[1]);
                Assert.Equal("'250.50'", values[4]);
                Assert.Equal("'ООО \"Ромашка\"'", values[9]);
                // The apostrophe in the purpose comes back doubled, which keeps the value a valid
                // SQL string literal.
                Assert.Equal("'Оплата по счету 7 за О''Нил'", values[32]);
                Assert.Equal("'18210102010011000110'", values[35]);
                Assert.StartsWith("insert #PPST (link,link_up,", lines[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MoneyOrders_FieldEndingInPP_StaysInItsColumn()
        {
            // 47 distinct placeholders f0 to f46 make any column shift show up as a wrong fN next
            // to the checked value.
            string[] fields = new string[47];
            for (int i = 0; i < fields.Length; i++)
                fields[i] = "f" + i;
            // This name ends in the same letters as the record's PP tag.
            fields[8] = "ООО TOPP";
            string file = Path.Combine(Path.GetTempPath(), "client-tests-orders.ZS");
            // A ZS header line, then one PP record; every field is followed by a pipe, and lines
            // end in CRLF.
            File.WriteAllText(file, "ZS|2005.12|\r\nPP|" + string.Join("|", fields) + "|\r\n", Encoding.GetEncoding("windows-1251"));
            try
            {
                string line = ParserBuilder.GetParser(file).SqlScriptInsert.Split('\n')[0];
                string[] values = line.Substring(line.IndexOf(" select ") + 8).Split(new[] { ", " }, System.StringSplitOptions.None);
                // link, then NAME_PAY (9th) and NUM_LS_PAY after it.
                Assert.Equal("'ООО TOPP'", values[9]);
                // f9 in the next column shows the name was not split at its trailing PP and the
                // following columns stayed in place.
                Assert.Equal("'f9'", values[10]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
