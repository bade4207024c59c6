using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The start of the program against the running services (scripts/services.sh start): the login
    /// check FormLogin runs on OK, and the navigator tree FormNavigator builds from the server.
    /// </summary>
    public class LoginNavigatorTests
    {
        [Theory]
        [InlineData("admin", SqlConnectResult.Success)]
        // FormLogin answers LoginError with "Неверное имя пользователя или пароль" and offers no offline mode.
        [InlineData("wrong", SqlConnectResult.LoginError)]
        public void Login_StandInUser_PasswordChecked(string password, SqlConnectResult expected)
        {
            TestLogin.As("admin", password);

            LoginResult res = LoginManager.TestConnection();

            Assert.True(res.WebServiceAccessible, res.WebServiceAccessErrorMessage);
            Assert.Equal(expected, res.SqlConnectResult);
        }

        [Fact]
        public void Navigator_IsBuiltFromServerTree()
        {
            TestLogin.As("admin", "admin");
            Assert.Equal(SqlConnectResult.Success, LoginManager.TestConnection().SqlConnectResult);
            File.Delete(Mapper.FilePath("navigator.xml"));

            FormNavigator form = new FormNavigator();
            UltraTree tree = (UltraTree)typeof(FormNavigator)
                .GetField("utNavigator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            try
            {
                form.Show();
                Stopwatch watch = Stopwatch.StartNew();
                while (tree.Nodes.Count == 0 && watch.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }

                Assert.True(tree.Nodes.Count > 0, "навигатор пуст");
                Assert.True(FindText(tree.Nodes, "Документы"), "нет раздела 'Документы'");
                Assert.True(File.Exists(Mapper.FilePath("navigator.xml")), "дерево не сохранено в кэш");
            }
            finally
            {
                // The form asks "Завершить сеанс?" on closing unless the question was already answered.
                typeof(FormNavigator).GetField("m_exitAsked", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                form.Close();
                form.Dispose();
            }
        }

        private static bool FindText(TreeNodesCollection nodes, string text)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Text == text)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
