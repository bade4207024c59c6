/*
 * Reads a windows-1251 text file into one buffer and derives an integer format code from its first
 * line. Derived parsers build SQL from that buffer through the two abstract script properties. All
 * of this work happens in the constructor, so a parser either holds a ready buffer and code or is
 * never created.
 */
using System;
using System.IO;
using System.Text;

namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Базовый класс разбора файла: читает файл и определяет версию его формата
    /// </summary>
    public abstract class AbstractParser : LanvoNo.SmartBudget.Interfaces.IParser
    {
        /// <summary>
        /// Path as given by the caller; the existence check and the reader both use it.
        /// </summary>
        protected readonly string m_fileName;
        /// <summary>
        /// Format code picked from the first line: 8, 12, 1, 2 or the fallback 6.
        /// </summary>
        protected readonly int m_minFinVersion;
        /// <summary>
        /// File text after normalisation: line breaks survive only directly before records starting
        /// with "PP", which include PPST records.
        /// </summary>
        protected readonly string m_buffer;

        public abstract string SqlScriptCreate { get; }

        public abstract string SqlScriptInsert { get; }

        public AbstractParser(string fileName)
        {
            // A name made only of spaces is rejected here too, because it is trimmed before the
            // check.
            if (string.IsNullOrEmpty(fileName.Trim()))
                throw new ArgumentNullException("fileName", "Имя файла не инициализировано или пустое");

            m_fileName = fileName;
            if (!File.Exists(m_fileName))
                throw new FileNotFoundException("Файл не найден, возможно он был удален или перемещен.", m_fileName);

            using (StreamReader reader = new StreamReader(m_fileName, Encoding.GetEncoding("windows-1251")))
            {
                m_buffer = reader.ReadToEnd();
                // переносы строк остаются только перед записями PP
                m_buffer = m_buffer.Replace("\r\nPP", "#PP#");
                m_buffer = m_buffer.Replace("\r\n", "");
                m_buffer = m_buffer.Replace("#PP#", "\r\nPP");
            }

            // версия формата определяется по первой строке
            string firstLine;
            // The first line is everything before the first PP record, so a header split over
            // several lines is joined here.
            using (StringReader sr = new StringReader(m_buffer))
            {
                firstLine = sr.ReadLine();
            }

            // Order matters: the first marker found wins, and a line with none of them gets 6.
            if (firstLine.IndexOf("|2005.08|") != -1)
                m_minFinVersion = 8;
            else if (firstLine.IndexOf("|2005.12|") != -1 || firstLine.IndexOf("|2007.07|") != -1)
                m_minFinVersion = 12;
            else if (firstLine.IndexOf("MFRF|2005.01") != -1)
                m_minFinVersion = 1;
            else if (firstLine.IndexOf("MFRF|2005.02") != -1)
                m_minFinVersion = 2;
            else
                m_minFinVersion = 6;
        }
    }
}
