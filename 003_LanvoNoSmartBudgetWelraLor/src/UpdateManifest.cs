/*
 * A struct of four parallel arrays, one slot per file, which Inc and Clear keep at the same
 * length, plus a critical flag. Because it is a struct, calls made on a copy leave the original's
 * arrays untouched.
 */
using System;

using System.Xml.Serialization;

namespace LanvoNo.SmartBudget.WelraLor
{
    /// <summary>
    /// Манифест для обновления. Содержит список всех файлов в каталоге обновления вместе с их версией
    /// И контрольной суммой при распаковке
    /// </summary>
    public struct UpdateManifest
    {
        #region Поля

        public string   []fileName;
        public string   []fileVersion;
        public string   []fileCrc;
        public string   []zippedFileCrc;
        public bool      critical;

        #endregion

        #region Методы

        #region Inc()

        /// <summary>
        /// Grows all four arrays by one and returns the new length, so the new slot sits at the
        /// return value minus 1. For example, null arrays give 1 and length 3 gives 4. The new size
        /// is taken from fileName alone.
        /// </summary>
        public int Inc()
        {
            int index;

            if (fileName == null)
            {
                index = 1;
            }
            else
            {
                index = fileName.Length + 1;
            }

            Array.Resize<string>(ref fileName, index);
            Array.Resize<string>(ref fileVersion, index);
            Array.Resize<string>(ref fileCrc, index);
            Array.Resize<string>(ref zippedFileCrc, index);

            return index;
        }

        #endregion

        #region Clear()

        /// <summary>
        /// Leaves empty arrays, not null, so a later Inc counts from a length of 0.
        /// </summary>
        public void Clear()
        {
            Array.Resize<string>(ref fileName, 0);
            Array.Resize<string>(ref fileVersion, 0);
            Array.Resize<string>(ref fileCrc, 0);
            Array.Resize<string>(ref zippedFileCrc, 0);
        }

        #endregion

        #endregion
    }
}
