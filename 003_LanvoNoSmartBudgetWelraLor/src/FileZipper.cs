/*
 * Compresses a single file into GZip form and back, and computes a file's SHA-256 digest as Base64
 * text. Zip and Unzip each read their whole source into memory before they write the target. Any
 * exception they hit is rethrown unchanged to the caller. GetHashCode instead shows failures in a
 * message box and returns null.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace LanvoNo.SmartBudget.WelraLor
{
	public static class FileZipper
	{
		public static void Zip(string inputFileName, string zipFileName)
		{
			try
			{
				FileStream inputFile = new FileStream(inputFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				FileStream outputFile = new FileStream(zipFileName, FileMode.Create, FileAccess.Write, FileShare.Write);
				
				// Читаем все содержимое сравниваемого файла
				byte[] inputBytes = new byte[inputFile.Length];
				inputFile.Read(inputBytes, 0, inputBytes.Length);
				inputFile.Close();

				// Записываем содержимое в архивируемый файл
				GZipStream cs = new GZipStream(outputFile, CompressionMode.Compress, false);
	
				// With leaveOpen set to false, closing the GZip stream also closes outputFile, so
				// the later Close on outputFile does nothing further.
				cs.Write(inputBytes, 0, inputBytes.Length);
	
				cs.Close();
				outputFile.Close(); 
			}
			catch
			{
				throw;
			}
		}

		public static void Unzip(string zipFileName, string outputFileName)
		{
			try
			{
				FileStream outputFile = new FileStream(outputFileName, FileMode.Create, FileAccess.Write, FileShare.Write);
				FileStream zipFile = new FileStream(zipFileName, FileMode.Open, FileAccess.Read, FileShare.Read);

				GZipStream cs = new GZipStream(zipFile, CompressionMode.Decompress);
			 
				int BufferSize = 10000;

				byte[] restoredBytes = new byte[BufferSize];
		 
				int curOffset = 0;
				int totalByteCnt = 0;
	 
				while(true)
				{
					int byteCnt = cs.Read(restoredBytes, curOffset, BufferSize);
					
					curOffset += byteCnt;

					totalByteCnt += byteCnt;
							 
					// After each read the buffer is regrown to total + BufferSize, so the next
					// Read at curOffset always has room for BufferSize bytes. For example, a first
					// read of 4000 bytes gives a 14000-byte buffer. A read of 0 marks the end and
					// trims the buffer to exactly totalByteCnt.
					Array.Resize(ref restoredBytes, totalByteCnt + BufferSize);
	 
					if(byteCnt == 0)
					{
						Array.Resize(ref restoredBytes, totalByteCnt);
						break;
					}
				}

				cs.Close();
				zipFile.Close();
				
				outputFile.Write(restoredBytes, 0, restoredBytes.Length);			
				outputFile.Close(); 
			}
			catch
			{
				throw;
			}
		}

        public static string GetHashCode(string fileName)
        {
            try
            {
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                HashAlgorithm sha256 = System.Security.Cryptography.SHA256.Create();

                byte[] hashByte = sha256.ComputeHash(fs);

                fs.Close();

                return Convert.ToBase64String(hashByte);

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ошибка получения хеш-кода файла {0} \r\n {1}", fileName, ex.Message));
                return null;
            }
        }
	}
}
