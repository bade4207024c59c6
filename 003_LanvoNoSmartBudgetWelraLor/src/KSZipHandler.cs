/*
 * Wraps SharpZipLib for three jobs: packing one file or a whole directory tree into a zip archive
 * and back, reading CRC-32 values from a plain file or from an archive, and deflating or inflating
 * byte arrays in memory. Directory archiving runs through the recursive AddZippedDirToStream, and
 * extraction checks every entry path with GetEntryPath before it writes anything. Most methods
 * turn blank or missing inputs into a neutral return value. They show caught errors to the user
 * through ShowError, which hands the box to the UI thread when needed. The class holds no state
 * and is used only through its static methods.
 */
using System;

using System.IO;

using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.WelraLor
{
    public sealed class KSZipHandler
    {
        #region Конструкторы

        #region KSZipHandler()

        /// <summary>
        /// Private, so the class cannot be instantiated; every member is static.
        /// </summary>
        private KSZipHandler()
        {
        }

        #endregion

        #endregion

        #region Статические методы

        /// <summary>
        /// Shows the error box on the thread of the program's windows (these helpers run in background
        /// workers too), over the window opened last.
        /// </summary>
        private static void ShowError(string text)
        {
            // With no open windows, owner stays null and the box is shown from whatever thread
            // called, with no owner window.
            Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
            if (owner != null && owner.InvokeRequired)
                owner.Invoke(new MethodInvoker(delegate { MessageBox.Show(owner, text); }));
            else
                MessageBox.Show(text);
        }

        #region GetUnZippedCrc32()

        /// <summary>
        /// Returns the CRC-32 of a file's full contents. This is the same value Zip returns and
        /// stores in its entry, so the two can be compared. A blank or missing name, or a caught
        /// IO, security or access error, gives 0.
        /// </summary>
        public static long GetUnZippedCRC32(string inputFileName)
        {
            if ((inputFileName == null) || (inputFileName.Trim() == String.Empty) ||
                !File.Exists(inputFileName))
            {
                return 0;
            }

            try
            {
                FileStream fileStream = File.OpenRead(inputFileName);

                if (fileStream == null)
                {
                    return 0;
                }

                // The whole file is read into one buffer, so memory use equals the file size.
                byte[] fileBuffer = new byte[fileStream.Length];

                fileStream.Read(fileBuffer, 0, fileBuffer.Length);
                fileStream.Close();

                Crc32 crc32 = new Crc32();

                crc32.Reset();
                crc32.Update(fileBuffer);

                return crc32.Value;
            }
            catch (IOException ex)
            {
                ShowError(String.Format("Ошибка открытия файла {0} \r\n {1} ", inputFileName, ex.Message));
            }
            catch (System.Security.SecurityException ex)
            {
                ShowError(String.Format("Ошибка открытия файла {0} \r\n {1} ", inputFileName, ex.Message));
            }
            catch (System.UnauthorizedAccessException ex)
            {
                ShowError(String.Format("Ошибка открытия файла {0} \r\n {1} ", inputFileName, ex.Message));
            }

            return 0;
        }

        #endregion

        #region GetZippedCRC32()

        /// <summary>
        /// Reads the CRC stored in the archive's entry headers rather than recomputing it from the
        /// data. Returns 0 for a blank or missing name, for an archive with no entries, or for a
        /// caught IO, security, access or zip error.
        /// </summary>
        public static long GetZippedCRC32(string zipFileName)
        {
            if ((zipFileName == null) || (zipFileName.Trim() == String.Empty) ||
                !File.Exists(zipFileName))
            {
                return 0;
            }

            FileStream fileReader = null;

            try
            {
                fileReader = File.OpenRead(zipFileName);

                if (fileReader == null)
                {
                    return 0;
                }

                ZipInputStream zipInputStream = new ZipInputStream(fileReader);

                if (zipInputStream == null)
                {
                    return 0;
                }

                ZipEntry zipEntity;

                Int64 crc = 0;

                // Each entry overwrites crc, so the result is the last entry's CRC. An archive
                // written by Zip holds one entry, so for it this is the input file's CRC-32.
                while ((zipEntity = zipInputStream.GetNextEntry()) != null)
                {
                    crc = zipEntity.Crc;
                }

                return crc;
            }
            catch (IOException ex)
            {
                ShowError(String.Format("Ошибка открытия файла {0} \r\n {1} ", zipFileName, ex.Message));
            }
            catch (System.Security.SecurityException ex)
            {
                ShowError(String.Format("Ошибка открытия файла {0} \r\n {1} ", zipFileName, ex.Message));
            }
            catch (System.UnauthorizedAccessException ex)
            {
                ShowError(String.Format("Ошибка открытия файла {0} \r\n {1} ", zipFileName, ex.Message));
            }
            catch (ZipException ex)
            {
                ShowError(String.Format("Ошибка открытия файла {0} \r\n {1} ", zipFileName, ex.Message));
            }
            finally
            {
                // fileReader is closed here on every path, including the early returns and the
                // handled errors.
                if (fileReader != null)
                {
                    fileReader.Close();
                }
            }

            return 0;
        }

        #endregion

        #region AddZippedDirToStream()

        /// <summary>
        /// Writes dirPath and everything under it into the archive, naming each entry by its path
        /// relative to basePath. The relative name is made by cutting basePath's length off the
        /// front, so an ArgumentException is thrown when dirPath does not start with basePath.
        /// </summary>
        private static void AddZippedDirToStream(string basePath, string dirPath, ZipOutputStream zipOutputStream)
        {
            if (!dirPath.StartsWith(basePath))
            {
                throw new ArgumentException("Путь к сжимаемому каталогу должен быть в basePath", "dirPath");
            }

            // basePath - корневой каталог, выступает как раздедитель относительных путей для zip 
            // dirPath - сжимаемый каталог, может являться подкаталогом для basePath
            // путь к файлу - это dirPath минус basePath
            string entityName = dirPath.Substring(basePath.Length);

            ZipEntry zipEntity;

            // The root passed in by ZipDirectory gives an empty relative name, so it gets no entry
            // of its own. For example, with basePath root and dirPath root\sub the name is \sub,
            // stored as sub\ with the trailing separator that marks a directory.
            if (!String.IsNullOrEmpty(entityName.Trim()))
            {
                // Создаем каталог только если имя его не пустое - 
                // пустое имя у корневого сжимаемого каталога
                zipEntity = new ZipEntry(String.Format("{0}\\", entityName.Trim('\\')));

                zipEntity.DateTime = DateTime.Now;
                // Directory entries carry no data, so their size is set to zero before the header
                // is written.
                zipEntity.Size = 0;

                zipOutputStream.PutNextEntry(zipEntity);
            }

            // Создаем подкаталоги
            string[] subDirs = Directory.GetDirectories(dirPath);

            // Subdirectories are recursed into before this directory's files are added, so entries
            // appear depth-first.
            foreach (string subDir in subDirs)
            {
                AddZippedDirToStream(basePath, subDir, zipOutputStream);
            }

            // Сохраняем файлы в каркатоге
            string[] files = Directory.GetFiles(dirPath);

            foreach (string file in files)
            {
                FileStream fileStream = File.OpenRead(file);

                try
                {
                    byte[] fileBuffer = new byte[fileStream.Length];

                    fileStream.Read(fileBuffer, 0, fileBuffer.Length);

                    // Leading separators are trimmed so that names are relative; for example,
                    // root\sub\a.txt becomes sub\a.txt.
                    string entryName = file.Substring(basePath.Length);

                    zipEntity = new ZipEntry(entryName.Trim('\\'));

                    zipEntity.DateTime = DateTime.Now;
                    zipEntity.Size = fileStream.Length;

                    fileStream.Close();

                    zipOutputStream.PutNextEntry(zipEntity);

                    zipOutputStream.Write(fileBuffer, 0, fileBuffer.Length);
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Dispose();
                    }
                }
            }
        }

        #endregion

        #region ZipDirectory()

        /// <summary>
        /// Zips the contents of dirPath into zipFileName, replacing any existing file, and returns
        /// true on success. It returns false without creating the archive when either argument is
        /// blank or the directory is missing. It also returns false after any exception, whose
        /// message is shown through ShowError.
        /// </summary>
        public static bool ZipDirectory(string dirPath, string zipFileName, string password)
        {
            if ((dirPath == null) || (dirPath.Trim() == String.Empty) || !Directory.Exists(dirPath) ||
                (zipFileName == null) || (zipFileName.Trim() == String.Empty))
            {
                return false;
            }

            try
            {
                using (ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(zipFileName)))
                {
                    // A null, empty or whitespace-only password leaves the archive's password
                    // unset; any other value is set as its password.
                    if (!String.IsNullOrEmpty(password) && !String.IsNullOrEmpty(password.Trim()))
                    {
                        zipOutputStream.Password = password;
                    }

                    // Compression level 6 on SharpZipLib's scale of 0 to 9.
                    zipOutputStream.SetLevel(6);

                    // Сам каталог включать в архив не надо - только содержимое
                    AddZippedDirToStream(dirPath, dirPath, zipOutputStream);

                    // Finish writes the central directory that ends the archive before the stream
                    // is closed.
                    zipOutputStream.Finish();
                    zipOutputStream.Close();
                }
            }
            catch (Exception ex)
            {
                ShowError(String.Format("Ошибка сжатия каталога {0}, {1}  \r\n {2} ", dirPath, zipFileName, ex.Message));

                return false;
            }

            return true;
        }

        #endregion

        #region UnZipToDirectory()

        /// <summary>
        /// Extracts every entry of zipFileName under dirPath, creating that directory if needed,
        /// and returns true on success. Blank arguments or a missing archive return false at once.
        /// Any exception, including an entry that GetEntryPath rejects, is shown through ShowError
        /// and returns false, and whatever was already extracted stays in place.
        /// </summary>
        public static bool UnZipToDirectory(string zipFileName, string dirPath, string password)
        {
            if ((dirPath == null) || (dirPath.Trim() == String.Empty) ||
                (zipFileName == null) || (zipFileName.Trim() == String.Empty) || !File.Exists(zipFileName))
            {
                return false;
            }

            try
            {
                using (ZipInputStream zipInputStream = new ZipInputStream(File.Open(zipFileName, FileMode.Open, FileAccess.Read)))
                {
                    // Same rule as in ZipDirectory: the password is set only when it has non-blank
                    // text.
                    if (!String.IsNullOrEmpty(password) && !String.IsNullOrEmpty(password.Trim()))
                    {
                        zipInputStream.Password = password;
                    }

                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }

                    ZipEntry zipEntity;

                    while ((zipEntity = zipInputStream.GetNextEntry()) != null)
                    {
                        // Directory entries are the names AddZippedDirToStream writes with a
                        // trailing separator.
                        if (zipEntity.IsDirectory)
                        {
                            // The target is built from the entry name under dirPath and passed
                            // through GetEntryPath, which throws if the resolved path lies outside
                            // dirPath.
                            string directoryName = GetEntryPath(dirPath.Trim('\\'),
                                Path.Combine(dirPath.Trim('\\'), zipEntity.Name.Trim('\\')));

                            if (!Directory.Exists(directoryName))
                            {
                                Directory.CreateDirectory(directoryName);
                            }
                        }
                        else
                        {
                            string fileName = GetEntryPath(dirPath.Trim('\\'),
                                Path.Combine(dirPath.Trim('\\'), zipEntity.Name));

                            // Parent directories are created here as well, because a file entry
                            // may arrive without a separate directory entry for its folder.
                            if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                            }

                            using (FileStream stream = File.Create(fileName))
                            {
                                int size = 2048;

                                byte[] data = new byte[size];

                                while (true)
                                {
                                    // Read returns 0 at the end of the current entry, not the end
                                    // of the whole archive. That ends this copy loop before
                                    // GetNextEntry moves on to the next entry.
                                    size = zipInputStream.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        stream.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                stream.Close();
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                ShowError(String.Format("Ошибка распаковки файла {0}, {1}  \r\n {2} ", zipFileName, dirPath, ex.Message));
                return false;
            }
        }

        #endregion

        #region GetEntryPath()

        /// <summary>
        /// Returns entryPath unchanged when its full, normalised form lies at or under rootPath,
        /// and throws ZipException otherwise. Both sides get one trailing separator before the
        /// case-insensitive prefix test, so a sibling such as out2 is not taken as inside out: out\
        /// is not a prefix of out2\x\. A path equal to the root itself passes.
        /// </summary>
        private static string GetEntryPath(string rootPath, string entryPath)
        {
            string fullRoot = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(entryPath);

            if (!(fullPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new ZipException(String.Format("Элемент архива {0} находится вне каталога распаковки", entryPath));
            }

            return entryPath;
        }

        #endregion

        #region Zip()

        /// <summary>
        /// Zips one file into zipFileName as a single entry and returns the input's CRC-32, which
        /// is computed here and also written into the entry. Returns -1 for blank or missing
        /// arguments, and after a caught IO, security or access error, which is shown in a message
        /// box on the calling thread. Other exceptions propagate to the caller.
        /// </summary>
        public static long Zip(string inputFileName, string zipFileName)
        {
            long outputCrc = -1;

            if ((inputFileName == null) || (inputFileName.Trim() == String.Empty) ||
                !File.Exists(inputFileName) ||
                (zipFileName == null) || (zipFileName.Trim() == String.Empty))
            {
                return outputCrc;
            }

            try
            {
                using (ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(zipFileName)))
                {
                    if (zipOutputStream == null)
                    {
                        return outputCrc;
                    }

                    zipOutputStream.SetLevel(6);

                    FileStream fileStream = File.OpenRead(inputFileName);

                    try
                    {
                        if (fileStream == null)
                        {
                            return outputCrc;
                        }

                        byte[] fileBuffer = new byte[fileStream.Length];

                        fileStream.Read(fileBuffer, 0, fileBuffer.Length);


                        // The entry is named by inputFileName exactly as passed, so a full path is
                        // stored in the archive as the entry name.
                        ZipEntry zipEntry = new ZipEntry(inputFileName);

                        zipEntry.DateTime = DateTime.Now;
                        zipEntry.Size = fileStream.Length;
                        fileStream.Close();

                        Crc32 crc32 = new Crc32();
                        crc32.Reset();
                        crc32.Update(fileBuffer);

                        // добавляем значение контрольной суммы
                        zipEntry.Crc = crc32.Value;
                        // контрольная сумма сжатого файла - это контрольная сумма несжатого файла
                        outputCrc = crc32.Value;

                        // Crc and Size are set before PutNextEntry so that they go into the entry
                        // header.
                        zipOutputStream.PutNextEntry(zipEntry);
                        zipOutputStream.Write(fileBuffer, 0, fileBuffer.Length);
                        zipOutputStream.Finish();
                        zipOutputStream.Close();
                    }
                    finally
                    {
                        if (fileStream != null)
                        {
                            fileStream.Dispose();
                        }
                    }
                }
            }
            catch (System.IO.IOException ex)
            {
                MessageBox.Show(String.Format("Ошибка работы с файлами {0}, {1}  \r\n {2} ", inputFileName, zipFileName, ex.Message));
            }
            catch (System.Security.SecurityException ex)
            {
                MessageBox.Show(String.Format("Ошибка работы с файлами {0}, {1}  \r\n {2} ", inputFileName, zipFileName, ex.Message));
            }
            catch (System.UnauthorizedAccessException ex)
            {
                MessageBox.Show(String.Format("Ошибка работы с файлами {0}, {1}  \r\n {2} ", inputFileName, zipFileName, ex.Message));
            }

            return outputCrc;
        }
        #endregion

        #region UnZip()

        /// <summary>
        /// Writes the data of every entry in zipFileName to one output file, dropping a trailing
        /// .zip from outputFileName; for example, data.xml.zip becomes data.xml. Blank or missing
        /// arguments return silently. There is no error handling here, so any exception reaches the
        /// caller.
        /// </summary>
        public static void UnZip(string zipFileName, string outputFileName)
        {
            if ((zipFileName == null) || (zipFileName.Trim() == String.Empty) ||
                !File.Exists(zipFileName) ||
                (outputFileName == null) || (outputFileName.Trim() == String.Empty))
            {
                return;
            }

            using (ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(zipFileName)))
            {
                while (zipInputStream.GetNextEntry() != null)
                {
                    // File.Create truncates the target for each entry, so in an archive with
                    // several entries only the last entry's data remains.
                    using (FileStream outputStream = File.Create(
                        outputFileName.EndsWith(".zip") ? outputFileName.Substring(0, outputFileName.Length - 4) : outputFileName))
                    {
                        int size = 2048;

                        byte[] data = new byte[size];

                        while (true)
                        {
                            size = zipInputStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                outputStream.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }

                        outputStream.Close();
                    }
                }
            }
        }

        #endregion

        #region Compress()

        /// <summary>
        /// Deflates a byte array in memory at the best compression level through a 131072-byte
        /// buffer; Decompress reverses it.
        /// </summary>
        public static byte[] Compress(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream();

            Stream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(ms,
                new ICSharpCode.SharpZipLib.Zip.Compression.Deflater(ICSharpCode.SharpZipLib.Zip.Compression.Deflater.BEST_COMPRESSION),
                131072);
            //Writes compressed data to the memory stream.

            s.Write(bytes, 0, bytes.Length);
            // Closing the deflater stream flushes its last compressed block into ms, and
            // ms.ToArray still works after ms is closed.
            s.Close();

            return ms.ToArray();
        }

        #endregion

        #region Decompress()

        /// <summary>
        /// Inflates the whole input in 4096-byte reads until Read returns 0 or less, then returns
        /// the collected bytes.
        /// </summary>
        public static byte[] Decompress(byte[] bytes)
        {
            Stream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(new MemoryStream(bytes));

            MemoryStream resultStream = new MemoryStream();

            //Writes the read bytes to the memory stream.

            int byteCount = 0;
            byte[] buffer = new byte[4096];

            while (true)
            {
                int read = s.Read(buffer, 0, buffer.Length);
                // Если конец потока, то выходим.
                if (read <= 0)
                {
                    break;
                }
                byteCount += read;
                // Записываем данные из кеша в поток.
                resultStream.Write(buffer, 0, read);
            }

            s.Close();

            return resultStream.ToArray();
        }

        #endregion

        #endregion
    }
}
