/*
 * Calls static Comm helpers directly: settings substituted into a template-name expression with
 * its nested ЕСЛИ branch chosen, amounts written in words or digits, and a bracketed argument list
 * cut out of a print call.
 */
using System.Data;
using KSService.Lib;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Report-printing helpers of the service (template name expression, amounts, print method call).
    /// </summary>
    public class CommTests
    {
        [Fact]
        public void TemplateName_SettingsSubstitutedAndNestedEsliChosen()
        {
            DataTable nastr = new DataTable("c_nastr");
            nastr.Columns.Add("Nastr");
            nastr.Columns.Add("Value");
            nastr.Rows.Add("Budget_Level", "2");

            // With Budget_Level 2, the first test 2=1 fails and the nested lower-case one, 2=2,
            // holds, so both spellings get substituted.
            string t = Comm.replParam("ЕСЛИ([Budget_Level]=\"1\",\"rep_mun.xls\",ЕСЛИ([budget_level]=\"2\",\"rep_reg.xls\",\"rep.xls\"))", nastr);

            // The chosen branch keeps its quotes.
            Assert.Equal("\"rep_reg.xls\"", Comm.rekEsli(t, ','));
        }

        [Fact]
        public void Summa_InWordsWithPaddedKopecks_AndWholeAmountInDigits()
        {
            Assert.Equal("Одна тысяча двести пятьдесят один рубль 05 копеек", Comm.summaprop1(1251.05, true, true, false));
            Assert.Equal("Два миллиона рублей 0 копеек", Comm.summaprop1(2000000, true, false, false));
            Assert.Equal("1000=", Comm.summaprop1(1000, false, false, false));
            Assert.Equal("-12-30", Comm.summaprop1(-12.3, false, false, true));
        }

        [Fact]
        public void GrabFunc_PrintMethodArgumentsWithBrackets()
        {
            // Brackets inside the quoted name do not close the match, and only the first call's
            // arguments are taken.
            Assert.Equal("(1,\"REP_PP(2)\",2)", Comm.grabFunc("m_print_sq(1,\"REP_PP(2)\",2) + x(3)", "", '(', ')', ""));
            // With no bracket the result is an empty string.
            Assert.Equal("", Comm.grabFunc("m_print_sq", "", '(', ')', ""));
        }
    }
}
