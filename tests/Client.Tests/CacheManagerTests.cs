/*
 * Drives the cache manager window through its toolbar in a live session, while a FormDriver is
 * given the replies and collects the message texts that were shown. Each cache test logs in and
 * opens FormSelectTemporary through OpenCacheManager, then reaches the form's private tree and
 * password by reflection. Results are checked on disk after the form is disposed. The cached files
 * sit in the Doclists directory, and the tree nodes are found by using a file's full path as the
 * key.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Infragistics.Win.UltraWinTree;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The cache manager (FormSelectTemporary) opens a cached document read-only in a modal window, deletes and unloads
    /// the marked items by the button part of its segmented "Выполнить", and goes on after a broken package.
    /// </summary>
    public class CacheManagerTests
    {
        [Fact]
        public void CachedDocument_OverMdiMainWindow_OpensAsDialogNotMdiChild()
        {
            // A visible MDI container named FormMain must exist first; without one, IsMdiChild
            // would be false for a trivial reason and the assertion would prove nothing.
            TestLogin.As("buh", "buh");
            using (Form main = new Form { Name = "FormMain", IsMdiContainer = true })
            {
                main.Show();
                // cacheTree_MouseDoubleClick: new FormEdit(document, true).ShowDialog() while the settings dialog
                // disables the main window; an MDI child of it could not be shown modally.
                using (FormEdit form = new FormEdit(new Document(DocumentSchema.PrepareSchema("DOCUMENTS_PP"), "-1", null), true))
                    Assert.False(form.IsMdiChild);
            }
        }

        /// <summary>
        /// Sets SmartClientSettings.Authorized in addition to logging in. The form is shown before
        /// it is returned so its toolbar tools can be clicked, and the caller owns it and disposes
        /// it.
        /// </summary>
        private static FormSelectTemporary OpenCacheManager()
        {
            TestLogin.As("buh", "buh");
            SmartClientSettings.Authorized = true;
            FormSelectTemporary form = new FormSelectTemporary(false);
            form.Show();
            return form;
        }

        /// <summary>
        /// Searches depth-first for the node whose Key equals key, going into a node's children
        /// before moving to its next sibling. Returns null when nothing matches; callers
        /// dereference the result directly, so a missing file fails the test with a
        /// NullReferenceException.
        /// </summary>
        private static UltraTreeNode Node(TreeNodesCollection nodes, string key)
        {
            foreach (UltraTreeNode node in nodes)
            {
                UltraTreeNode found = node.Key == key ? node : Node(node.Nodes, key);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void SegmentedExecute_DeletesMarkedAndUnloadsPasswordPackage()
        {
            // Both files are created in the cache's Doclists directory so that they appear as tree
            // nodes; one is marked for deletion and the other for unloading.
            string deleted = Path.Combine(Mapper.DirPath("Doclists"), "TDEL_list.xml");
            string unloaded = Path.Combine(Mapper.DirPath("Doclists"), "TUNL_list.xml");
            File.WriteAllText(deleted, "<list />");
            File.WriteAllText(unloaded, "<list />");
            string package = Path.Combine(Path.GetTempPath(), "cache_" + Guid.NewGuid().ToString("N") + ".smdz");
            using (FormSelectTemporary form = OpenCacheManager())
            using (FormDriver driver = new FormDriver("Yes", package))
            {
                UltraTree tree = (UltraTree)typeof(FormSelectTemporary).GetField("cacheTree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Node(tree.Nodes, deleted).CheckedState = CheckState.Checked;
                FormDriver.Tool(form, "Отметить для удаления").PerformClick();
                // The first node is unticked before the second is ticked, so the unload mark
                // applies only to TUNL_list.xml.
                Node(tree.Nodes, deleted).CheckedState = CheckState.Unchecked;
                Node(tree.Nodes, unloaded).CheckedState = CheckState.Checked;
                FormDriver.Tool(form, "Отметить для выгрузки").PerformClick();

                ((ToolStripSplitButton)FormDriver.Tool(form, "Выполнить")).PerformButtonClick();

                // Exactly one message is expected, the deletion confirmation, so the unload step
                // must show no message of its own.
                Assert.Equal(new[] { "Вы действительно хотите удалить все выделенные элементы?" }, driver.Messages);
            }
            Assert.False(File.Exists(deleted));
            // The unloaded file stays in the cache, so the test removes it here.
            File.Delete(unloaded);
            string unpacked = package + "_dir";
            // The password is read from the form's private static field so the test does not keep
            // its own copy.
            string password = (string)typeof(FormSelectTemporary).GetField("ZIP_PASSWORD", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.True(KSZipHandler.UnZipToDirectory(package, unpacked, password));
            Assert.True(File.Exists(Path.Combine(unpacked, "description.xml")));
            Assert.True(File.Exists(Path.Combine(unpacked, "User", "Doclists", "TUNL_list.xml")));
            // Checked separately with SharpZipLib, because a successful unzip alone does not show
            // that every file entry is encrypted.
            using (ZipFile zip = new ZipFile(package))
                Assert.All(zip.Cast<ZipEntry>().Where(e => e.IsFile), e => Assert.True(e.IsCrypted, e.Name));
            File.Delete(package);
            Directory.Delete(unpacked, true);
        }

        [Fact]
        public void LoadBrokenPackage_ShowsZipErrorThenUnpackError()
        {
            // A plain text file with the package extension, which cannot be read as a zip archive.
            string broken = Path.Combine(Path.GetTempPath(), "broken_" + Guid.NewGuid().ToString("N") + ".smdz");
            File.WriteAllText(broken, "not a package");
            using (FormSelectTemporary form = OpenCacheManager())
            using (FormDriver driver = new FormDriver(broken, "Yes", "OK", "OK"))
            {
                // KSZipHandler fails in the wait window's background worker; its box must still take the click.
                FormDriver.Tool(form, "Загрузить...").PerformClick();

                // Messages[0] is not checked; the second message must name the broken file, and
                // the third is the summary unpack error.
                Assert.Equal(3, driver.Messages.Count);
                Assert.StartsWith("Ошибка распаковки файла " + broken, driver.Messages[1]);
                Assert.Equal("Ошибка распаковки файлов.", driver.Messages[2]);
                // No FormMessage may stay open afterwards, so both error boxes raised from the
                // background work must have been closed.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FormMessage);
            }
            File.Delete(broken);
        }
    }
}
