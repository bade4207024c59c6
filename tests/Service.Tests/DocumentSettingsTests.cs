/*
 * Checks the document settings calls of the service proxy on seeded data: the settings tree,
 * simple values saved per user or for all, their reset, ticked reference rows and the user list.
 * Value reads a setting back the way the settings window does. BuhConnectionString switches to the
 * buh login so its non-administrator answers can be compared with admin's. Each save is checked
 * through a later read in the same test.
 */
using System.Collections.Generic;
using KSCommon.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Document settings (DocSettingsService) over SOAP against the SQL Server stand-in's seed: the settings tree, users,
    /// simple and reference properties.
    /// </summary>
    public class DocumentSettingsTests
    {
        static string BuhConnectionString()
        {
            // Relies on ConnectionString holding exactly this credentials text; otherwise Replace
            // leaves the string unchanged and the caller stays admin.
            return SqlServerStandInTests.ConnectionString().Replace("User ID=admin;Password=admin", "User ID=buh;Password=buh");
        }

        /// <summary>
        /// The value of a property as the settings window gets it for a user (NULL = the common value)
        /// </summary>
        static string Value(KSSmartService service, string obj, string prop, string uid)
        {
            // Always connects as admin and fetches users NULL, 5 and 6 together; each row of
            // props[0] has the property code at index 1 and the value at index 5.
            string[][][] props = SqlServerStandInTests.Unpack<string[][][]>(service.GetSettingsProperties(SqlServerStandInTests.ConnectionString(), obj, uid, new[] { "NULL", "5", "6" }));
            // A code with no row makes Find return null, so the indexing throws and the test
            // fails.
            return System.Array.Find(props[0], p => p[1] == prop)[5];
        }

        [Fact]
        public void SettingsTree_SimplePropertyForUserAndForAll_ThenReset()
        {
            KSSmartService service = WebServiceTests.Service();
            string cs = SqlServerStandInTests.ConnectionString();
            List<string> tree = SqlServerStandInTests.Unpack<List<string>>(service.GetDocumentSettings(cs, "DOCUMENTS_PP"));
            Assert.Equal(new[] { "True@Платежное поручение", "DOCUMENTS_PP", "Платежное поручение", "", "1",
                "COLUMN_DOC_PP_NUM_DOC", "Номер", "DOCUMENTS_PP", "0" }, tree.GetRange(0, 9).ToArray());

            Assert.True(service.SaveSimpleParamValue(cs, new[] { "DOCUMENTS_PP", "PRINT_COPIES", "5" }, "3").Success);
            // NULL writes the common value; only the part before the first '#' comes back as user
            // 6's value.
            Assert.True(service.SaveSimpleParamValue(cs, new[] { "DOCUMENTS_PP", "SIGN_MODE", "NULL" }, "1#Одна подпись#Две подписи").Success);
            Assert.Equal("3", Value(service, "DOCUMENTS_PP", "PRINT_COPIES", "5"));
            Assert.Equal("2", Value(service, "DOCUMENTS_PP", "PRINT_COPIES", "6"));
            Assert.Equal("1", Value(service, "DOCUMENTS_PP", "SIGN_MODE", "6"));

            string[] reset = SqlServerStandInTests.Unpack<string[]>(service.ResetPropertyValue(cs, new[] { "DOCUMENTS_PP", "PRINT_COPIES", "5" }));
            Assert.Equal("2", reset[5]);
            // Runs after user 5's reset, so no user value of PRINT_COPIES is expected to be left
            // and the call fails.
            ServerQueryResult none = service.ResetPropertyForAll(cs, new[] { "DOCUMENTS_PP", "PRINT_COPIES", "NULL" });
            Assert.False(none.Success);
            Assert.Equal("Отсутствуют пользовательские значения для указанной настройки", none.UserMessage);
        }

        [Fact]
        public void ReferenceProperty_TickedRowsSavedAndReadBack()
        {
            KSSmartService service = WebServiceTests.Service();
            string cs = SqlServerStandInTests.ConnectionString();
            string[] prop = { "NASTR_DEFAULT_PERSONAL_ACCOUNT", "USED_VALUES_02", "REFER", "41", "6" };
            string[][][] data = SqlServerStandInTests.Unpack<string[][][]>(service.GetReferData(cs, prop));
            Assert.Empty(data[2][1]);
            Assert.Equal(new[] { "False", "03901000010", "Администрация муниципального образования", "1" }, data[1][0]);

            Assert.True(service.SaveRefers(cs, prop, "DICTIONARY_PERSONAL_ACCOUNT", new[] { "1", "2" }, new string[0], "Все счета").Success);
            // The fourth argument ticks records and the fifth unticks them: ticking 1 and 2, then
            // unticking 1, leaves only 2 in data[2][1].
            Assert.True(service.SaveRefers(cs, prop, "DICTIONARY_PERSONAL_ACCOUNT", new string[0], new[] { "1" }, "03901000020 Финансовое управление").Success);

            Assert.Equal(new[] { "2" }, SqlServerStandInTests.Unpack<string[][][]>(service.GetReferData(cs, prop))[2][1]);
        }

        [Fact]
        public void Administrator_MayChooseTheCommonValue_OtherUsersMayNot()
        {
            KSSmartService service = WebServiceTests.Service();

            string[][] users = SqlServerStandInTests.Unpack<string[][]>(service.GetUserList(SqlServerStandInTests.ConnectionString(), false));
            Assert.Equal(new[] { "<Общее значение>", "NULL", "True" }, users[0]);
            Assert.Equal(new[] { "admin", "5" }, users[1]);
            // The flag at index 2 of the common-value row follows the login: True for admin and
            // False for buh. This matches the True@ and False@ prefix of the settings tree.
            Assert.Equal("False", SqlServerStandInTests.Unpack<string[][]>(service.GetUserList(BuhConnectionString(), false))[0][2]);
            Assert.StartsWith("False@", SqlServerStandInTests.Unpack<List<string>>(service.GetDocumentSettings(BuhConnectionString(), "DOCUMENTS_PP"))[0]);
        }
    }
}
