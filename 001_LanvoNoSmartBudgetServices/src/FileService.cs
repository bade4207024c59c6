/*
 * Reads and writes whole files as byte arrays, joining a directory and a file name with one
 * backslash after trimming spaces and slashes at the joint. Both methods log failures through
 * Logger and return null instead of throwing, so callers must test the result. A saved file gets a
 * fresh GUID prefix, and the returned name is what LoadFromPathFile later needs together with the
 * same directory.
 */
using System;
using System.IO;
using System.Web;

namespace LanvoNo.SmartBudget.Services
{
    public sealed class FileService
    {
        #region Свойства 

        public static string DefaultSaveDirectory
        {
            get
            {
                // Requires a current HTTP request, because HttpContext.Current is null outside
                // one; the mapped uploads folder gets a trailing backslash.
                return HttpContext.Current.Server.MapPath("uploads") + @"\";
            }
        }

        #endregion

        #region Методы - члены 

        public static byte[] LoadFromPathFile(string path, string fileName)
        {
            string fullPath = "";
            FileStream file = null;

            try
            {
                // Example: path "C:\data\ " and fileName "/a.txt" lose the trimmed characters and
                // join as C:\data\a.txt.
                char[] trimedChars = { ' ', '/', '\\' };
                fullPath = String.Format(@"{0}\{1}", path.TrimEnd(trimedChars), 
                                                     fileName.TrimStart(trimedChars));
                file = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read);

                var finfo = new FileInfo(fullPath);
                var bytes = new byte[finfo.Length];
                file.Read(bytes, 0, bytes.Length);
                return bytes;
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("Ошибка открытия файла {0}", fullPath), ex);
            }
            finally
            {
                if(file != null)
                {
                    file.Close();    
                }
            }
            // Reached only after an exception was logged; the finally block has already closed the
            // stream.
            return null;
        }

        /// <summary>
        /// Сохраняет присланный файл по указанному пути
        /// </summary>
        public static string SaveAtPathFile(byte[] bytes, string path, string fileName)
        {
            // The GUID's 36-character text goes straight before the name with no separator, so
            // FileMode.CreateNew does not collide with an earlier upload of the same name.
            string newFileName = Guid.NewGuid() + fileName;

            char[] trimedChars = { ' ', '/', '\\' };
            string fullPath = path.TrimEnd(trimedChars) + @"\" + newFileName.TrimStart(trimedChars);
            // The returned value is only the generated name; the directory is not part of it.
            string newDocPath = String.Format(@"{0}", newFileName);

            FileStream file = null;
            try
            {
                file = new FileStream(fullPath, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                file.Write(bytes, 0, bytes.Length);
                // Closing here flushes the data before success is logged; the second Close in
                // finally is harmless for FileStream.
                file.Close();
                Logger.Debug(String.Format("Сохранили файл {0} по пути {1}", fileName, fullPath));
                return newDocPath;
            }
            catch (Exception ex)
            {
                Logger.Error(String.Format("Ошибка при записи файла {0}", fullPath), ex);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
            return null;
        }

        #endregion
    }
}
