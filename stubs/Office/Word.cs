// Stand-in for Microsoft.Office.Interop.Word: only the members the project calls. Opening a
// document checks that the file exists and reports it.
using System;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public class ApplicationClass
    {
        private Documents m_documents = new Documents();

        public bool Visible { get; set; }

        public Documents Documents
        {
            get { return m_documents; }
        }
    }

    public class Documents
    {
        /// <summary>
        /// Returns the file name rather than a Document, and ignores every argument but FileName.
        /// </summary>
        public object Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string fileName = FileName as string;
            if (fileName == null || !File.Exists(fileName))
            {
                throw new FileNotFoundException("Файл не найден", fileName);
            }
            HostReport.Say("Word", "открыт файл " + Path.GetFullPath(fileName));
            return fileName;
        }
    }
}
