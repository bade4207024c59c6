/*
 * Turns a DataSet, DataTable, MemoryStream or byte array into deflate-compressed bytes, and
 * inflates them back. The table overloads write XML with the schema into memory. Each overload
 * then hands off to the next until Compress(byte[]) does the work. Null input at any table or
 * stream stage yields null, and Decompress is the matching reverse step.
 */
using System;
using System.IO;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace LanvoNo.SmartBudget.WelraLor
{
    public sealed class Zipper
    {
        #region Статические методы

        #region Compress()

        public static byte[] Compress(DataSet sourceDataSet)
        {
            if (sourceDataSet == null)
            {
                return null;
            }

            using (MemoryStream inputMemoryStream = new MemoryStream())
            {
                // WriteSchema stores the table structure along with the data, so the XML can be
                // read back into a DataSet with its columns and types.
                sourceDataSet.WriteXml(inputMemoryStream, XmlWriteMode.WriteSchema);

                return Compress(inputMemoryStream);
            }
        }

        public static byte[] Compress(DataTable sourceDataTable)
        {
            if (sourceDataTable == null)
            {
                return null;
            }

            using (MemoryStream inputMemoryStream = new MemoryStream())
            {
                sourceDataTable.WriteXml(inputMemoryStream, XmlWriteMode.WriteSchema);
                return Compress(inputMemoryStream);
            }
        }

        public static byte[] Compress(MemoryStream sourceStream)
        {
            if (sourceStream == null)
            {
                return null;
            }

            // ToArray copies the stream's whole contents, regardless of its current Position.
            return Compress(sourceStream.ToArray());
        }

        public static byte[] Compress(byte[] bytes)
        {
            MemoryStream ms = new MemoryStream();

            // The buffer is 131072 * 10 = 1310720 bytes, ten times the one in
            // KSZipHandler.Compress; both use the same deflater setup.
            Stream s = new DeflaterOutputStream(ms,
                new Deflater(Deflater.BEST_COMPRESSION),
                131072 * 10);

            s.Write(bytes, 0, bytes.Length);
            s.Close();

            return ms.ToArray();
        }
        #endregion

        #region Decompress()

        /// <summary>
        /// Reads 4096 bytes at a time until Read returns 0 or less, then returns everything
        /// collected.
        /// </summary>
        public static byte[] Decompress(byte[] bytes)
        {
            Stream s = new InflaterInputStream(new MemoryStream(bytes));

            MemoryStream resultStream = new MemoryStream();

            //Writes the read bytes to the memory stream.

            int byteCount = 0;
            byte[] buffer = new byte[4096];

            while (true)
            {
                int read = s.Read(buffer, 0, buffer.Length);
                // Если конец потока, то выходим.
                if (read <= 0)
                    break;
                byteCount += read;
                // Записываем данные из кеша в поток.
                resultStream.Write(buffer, 0, read);
            }

            s.Close();

            return resultStream.ToArray();
        }
        #endregion

        #region ReadAllBytesFromStream()

        /// <summary>
        /// Reads until Read returns 0 and returns the total count. Once destinationBuffer is full,
        /// the next Read asks for 0 bytes and gets 0, which ends the loop, so data beyond the
        /// buffer's length is not read.
        /// </summary>
        private static int ReadAllBytesFromStream(Stream sourceStream, byte[] destinationBuffer)
        {
            if (sourceStream == null)
            {
                throw new Exception("Попытка упаковки неинициализированного потока");
            }

            int offset = 0;
            int totalCount = 0;
            while (true)
            {
                int bytesRead = sourceStream.Read(destinationBuffer, offset, destinationBuffer.Length - offset);
                if (bytesRead == 0)
                {
                    break;
                }
                offset += bytesRead;
                totalCount += bytesRead;
            }
            return totalCount;
        }

        #endregion

        #endregion
    }
}
