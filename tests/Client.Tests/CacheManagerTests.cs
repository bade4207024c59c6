using System.Windows.Forms;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The cache manager (FormSelectTemporary) opens a cached document read-only in a modal window.
    /// </summary>
    public class CacheManagerTests
    {
        [Fact]
        public void CachedDocument_OverMdiMainWindow_OpensAsDialogNotMdiChild()
        {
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
    }
}
