using System;
using System.IO;
using System.Reflection;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Обертка библиотеки сканера платежных поручений. Библиотека загружается из
	/// SmartClientSettings.ReaderDllPath (по умолчанию ApsReader.dll рядом с программой).
	/// Функции возвращают код ошибки, 0 - успех.
	/// </summary>
	public static class PaymentScanner
	{
		private const string DefaultLibraryName = "ApsReader.dll";
		private const string ReaderTypeName = "ApsReader.Reader";
		private const int ErrLoad = -1;
		private const int ErrNotFound = -2;
		private const int ErrNotLoaded = -3;

		private static Type m_reader;

		/// <summary>
		/// Загрузка и инициализация библиотеки. Нет файла - FileNotFoundException.
		/// </summary>
		public static long LoadLibrary()
		{
			string path = SmartClientSettings.ReaderDllPath;
			if (string.IsNullOrEmpty(path))
			{
				path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultLibraryName);
			}
			path = path.Replace('\\', Path.DirectorySeparatorChar);
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("Не найдена библиотека сканера", path);
			}
			ClientLogger.Debug(string.Format("Загрузка библиотеки сканера [{0}]", path));
			Type reader = Assembly.LoadFrom(path).GetType(ReaderTypeName, true);
			int err = (int)Call(reader, "Open");
			if (err == 0)
			{
				m_reader = reader;
			}
			return err;
		}

		/// <summary>
		/// Выгрузка библиотеки
		/// </summary>
		public static void CloseLibrary()
		{
			if (m_reader != null)
			{
				Call(m_reader, "Close");
				m_reader = null;
			}
		}

		/// <summary>
		/// Версия библиотеки
		/// </summary>
		public static int GetLibVersion(ref string version)
		{
			return CallOut("GetVersion", ref version);
		}

		/// <summary>
		/// Чтение платежного поручения со сканера в виде XML
		/// </summary>
		public static int GetPaymentXMLData(ref string xmlData)
		{
			return CallOut("ReadPaymentXml", ref xmlData);
		}

		/// <summary>
		/// Текст ошибки по коду
		/// </summary>
		public static string GetErrorMessage(int errorCode)
		{
			switch (errorCode)
			{
				case ErrLoad:
					return "Ошибка загрузки библиотеки сканера";
				case ErrNotFound:
					return "Не найдена библиотека сканера";
				case ErrNotLoaded:
					return "Библиотека сканера не загружена";
			}
			if (m_reader == null)
			{
				return errorCode == 0 ? "Выполнено" : string.Format("Ошибка сканера, код {0}", errorCode);
			}
			return (string)Call(m_reader, "GetErrorText", errorCode);
		}

		private static int CallOut(string method, ref string value)
		{
			if (m_reader == null)
			{
				return ErrNotLoaded;
			}
			object[] args = new object[] { null };
			int err = (int)m_reader.GetMethod(method).Invoke(null, args);
			value = args[0] as string;
			return err;
		}

		private static object Call(Type reader, string method, params object[] args)
		{
			return reader.GetMethod(method).Invoke(null, args);
		}
	}
}
