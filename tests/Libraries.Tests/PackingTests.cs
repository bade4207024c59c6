/*
 * Round-trips data through the packing helpers: a DataSet through Zipper, a serialized table
 * through KSZipHandler's raw deflate, a folder tree through a password-protected zip package, a
 * single file zipped with CRC checks, and a string array through an ObjectSerializer cache file.
 * Each test instance gets its own temp folder. The constructor creates it, and Dispose, which
 * xUnit calls after every test, deletes it with its contents. The Cyrillic and guillemet text
 * checks that text survives each path.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using LanvoNo.SmartBudget.WelraLor;
using Xunit;

namespace LanvoNo.SmartBudget.Tests
{
    /// <summary>
    /// What the server packs and the client unpacks, and the cache files and packages the client writes.
    /// </summary>
    public class PackingTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the folders of separate tests apart.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "sb-pack-" + Guid.NewGuid().ToString("N"));

        public PackingTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // A recursive delete removes everything the tests wrote.
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// An int column and non-ASCII text let both the column type and the text be checked after
        /// unpacking.
        /// </summary>
        private static DataTable MakeTable()
        {
            DataTable table = new DataTable("navigator");
            table.Columns.Add("link", typeof(int));
            table.Columns.Add("name", typeof(string));
            table.Rows.Add(1, "Платёжные поручения");
            table.Rows.Add(2, "Справочник «Контрагенты»");
            return table;
        }

        [Fact]
        public void DataSetPackedByServerIsReadBackWithSchema()
        {
            DataSet source = new DataSet("data");
            source.Tables.Add(MakeTable());

            byte[] packed = Zipper.Compress(source);
            DataSet unpacked = new DataSet();
            // ReadSchema reads the inline schema, so link keeps the int type checked next.
            unpacked.ReadXml(new MemoryStream(Zipper.Decompress(packed)), XmlReadMode.ReadSchema);

            Assert.Equal(typeof(int), unpacked.Tables["navigator"].Columns["link"].DataType);
            Assert.Equal("Справочник «Контрагенты»", unpacked.Tables["navigator"].Rows[1]["name"]);
        }

        [Fact]
        public void SerializedTableSurvivesRawDeflate()
        {
            // The navigator web method serializes a table and deflates it with KSZipHandler.
            byte[] packed = KSZipHandler.Compress(ObjectSerializer.Serialize(MakeTable()).ToArray());

            // Deserialize needs the target type, and the result is cast back to DataTable.
            DataTable table = (DataTable)ObjectSerializer.Deserialize(KSZipHandler.Decompress(packed), typeof(DataTable));

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("Платёжные поручения", table.Rows[0]["name"]);
        }

        [Fact]
        public void CachePackageKeepsFoldersAndFilesBehindPassword()
        {
            string source = Path.Combine(m_dir, "src");
            Directory.CreateDirectory(Path.Combine(source, "LOCALDOCS"));
            File.WriteAllText(Path.Combine(source, "dates.xml"), "<dates/>");
            File.WriteAllText(Path.Combine(source, "LOCALDOCS", "doc-1.xml"), "Документ", Encoding.UTF8);
            string package = Path.Combine(m_dir, "package.zip");
            string target = Path.Combine(m_dir, "out");

            // The same password must be given to unzip; both calls report success as a bool.
            Assert.True(KSZipHandler.ZipDirectory(source, package, "secret"));
            Assert.True(KSZipHandler.UnZipToDirectory(package, target, "secret"));

            Assert.Equal("<dates/>", File.ReadAllText(Path.Combine(target, "dates.xml")));
            // The nested LOCALDOCS folder and UTF-8 text must come through the package unchanged.
            Assert.Equal("Документ", File.ReadAllText(Path.Combine(target, "LOCALDOCS", "doc-1.xml"), Encoding.UTF8));
        }

        [Fact]
        public void ZippedFileReportsTheCrcOfItsContent()
        {
            string input = Path.Combine(m_dir, "dict_view.xml");
            File.WriteAllText(input, "<dict>Справочник</dict>");
            string zip = Path.Combine(m_dir, "dict_view.zip");
            string output = Path.Combine(m_dir, "copy.xml");

            // Zip returns the CRC-32 of the content it packed.
            long crc = KSZipHandler.Zip(input, zip);
            KSZipHandler.UnZip(zip, output);

            // The CRC must agree three ways: the value Zip returned, the value computed from the
            // source file, and the value stored in the zip.
            Assert.Equal(KSZipHandler.GetUnZippedCRC32(input), crc);
            Assert.Equal(crc, KSZipHandler.GetZippedCRC32(zip));
            Assert.Equal(File.ReadAllText(input), File.ReadAllText(output));
        }

        [Fact]
        public void CacheFileRoundTripsAndMissingFileIsReported()
        {
            string path = Path.Combine(m_dir, "defaultPA.xml");
            // Serialize writes the array to a cache file at that path.
            ObjectSerializer.Serialize(path, new string[] { "40101810", "Лицевой счёт" });

            string[] read = (string[])ObjectSerializer.Deserialize(path, typeof(string[]));

            Assert.Equal("Лицевой счёт", read[1]);
            // A missing file raises a plain Exception, and Assert.Throws matches that exact type,
            // not a subclass.
            Exception missing = Assert.Throws<Exception>(() => ObjectSerializer.Deserialize(Path.Combine(m_dir, "none.xml"), typeof(string[])));
            Assert.Contains("не найден", missing.Message);
        }
    }
}
