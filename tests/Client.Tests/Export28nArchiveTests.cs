using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LanvoNo.SmartBudget.Forms;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The 28n export packs each file it wrote with arj32 (stubs/Shell, Debian's arj) into the folder the user chose.
    /// </summary>
    public class Export28nArchiveTests
    {
        [Fact]
        public void ArjFiles_ArchiveWrittenIntoTheChosenFolder()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "Shell")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "Shell") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            string folder = Path.Combine(Path.GetTempPath(), "out28n_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "T0100016.txt"), "FO2FNS;1");
            // The file's name as bwExport_RunWorkerCompleted joins it to the chosen folder
            Dictionary<string, string> files = new Dictionary<string, string> { { folder + "\\T0100016.txt", "FO2FNS;1" } };

            using (FormExport28n form = new FormExport28n())
            {
                typeof(FormExport28n).GetMethod("ArjFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { files });
            }

            Assert.True(File.Exists(Path.Combine(folder, "T0100016.arj")));
            Directory.Delete(folder, true);
        }
    }
}
