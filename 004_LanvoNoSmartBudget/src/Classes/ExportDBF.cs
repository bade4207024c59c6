using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Выгрузка данных отчета в dBase-файлы c_&lt;таблица&gt;.dbf для генератора отчетов в Excel
	/// и запись файла настроек v_report.ini. Файлы пишутся напрямую (dBase III, кодовая страница 1251),
	/// без драйвера FoxPro.
	/// </summary>
	public class ExportDBF
	{
		private static string m_pathTempl = "";
		private DataSet ds;
		private DataSet ds0;

		/// <summary>
		/// Каталог шаблонов отчетов и генератора отчетов
		/// </summary>
		public static string pathTempl
		{
			get { return m_pathTempl; }
			set { m_pathTempl = value; }
		}

		/// <summary>
		/// Каталог выгружаемых dbf-файлов (в профиле пользователя)
		/// </summary>
		public static string pathDbf
		{
			get
			{
				string path = Path.Combine(Mapper.BasePath, "DBF");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="user">Пользователь</param>
		/// <param name="rep">Код отчета</param>
		/// <param name="mode">Режим</param>
		/// <param name="ds_1">Данные отчета (таблицы data, data1, ...)</param>
		/// <param name="ds1_1">Прочие таблицы отчета (настройки)</param>
		/// <param name="group">Группировка</param>
		public ExportDBF(string user, string rep, string mode, DataSet ds_1, DataSet ds1_1, string group)
		{
			ds = ds_1;
			ds0 = ds1_1;
		}

		/// <summary>
		/// Пишет каждую таблицу обоих наборов в pathDbf как c_&lt;имя&gt;.dbf (имя, уже начинающееся
		/// с "c_", не дополняется).
		/// </summary>
		public void export()
		{
			foreach (DataSet set in new DataSet[] { ds, ds0 })
			{
				if (set == null)
				{
					continue;
				}
				foreach (DataTable dt in set.Tables)
				{
					string name = dt.TableName.ToLower().StartsWith("c_") ? dt.TableName : "c_" + dt.TableName;
					ClientLogger.Debug(string.Format("Выгрузка таблицы {0} в dbf", name));
					WriteDbf(dt, Path.Combine(pathDbf, name + ".dbf"));
				}
			}
		}

		/// <summary>
		/// Файл настроек генератора отчетов: каталог шаблонов, имя шаблона, каталог данных и запрос данных
		/// в ячейках A2..D2.
		/// </summary>
		public void generateIni(string template, string pathTempl, string pathDbf)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[Cells]");
			sb.AppendLine(string.Format("A2={0}", pathTempl));
			sb.AppendLine(string.Format("B2={0}", template));
			sb.AppendLine(string.Format("C2={0}", pathDbf));
			// Запрос данных всегда к c_data.dbf, как в серверной выгрузке.
			sb.AppendLine(string.Format("D2={0}", "select * from c_data.dbf"));
			File.WriteAllText(Path.Combine(pathDbf, "v_report.ini"), sb.ToString(), Encoding.Default);
		}

		#region Запись dbf

		private class DbfField
		{
			public string Name;
			public char Type;
			public int Length;
			public int Decimals;
			public DataColumn Column;
		}

		/// <summary>
		/// Типы колонок как в серверной выгрузке: целые - N(11), строки - C(по длине данных, до 254),
		/// decimal и дробные - N(20,4), bool - L, даты - D; Guid не выгружается.
		/// </summary>
		private static List<DbfField> BuildFields(DataTable dt)
		{
			List<DbfField> fields = new List<DbfField>();
			List<string> names = new List<string>();
			foreach (DataColumn col in dt.Columns)
			{
				if (col.DataType == typeof(Guid))
				{
					continue;
				}
				DbfField f = new DbfField();
				f.Column = col;
				string name = col.ColumnName.ToUpper();
				name = name.Length > 10 ? name.Substring(0, 10) : name;
				// Имена длиннее 10 символов обрезаются; совпавшие получают номер в конце.
				for (int i = 1; names.Contains(name); i++)
				{
					string suffix = i.ToString();
					name = (name.Length + suffix.Length > 10 ? name.Substring(0, 10 - suffix.Length) : name) + suffix;
				}
				names.Add(name);
				f.Name = name;
				if (col.DataType == typeof(int) || col.DataType == typeof(long) || col.DataType == typeof(short) || col.DataType == typeof(byte))
				{
					f.Type = 'N'; f.Length = 11; f.Decimals = 0;
				}
				else if (col.DataType == typeof(decimal) || col.DataType == typeof(double) || col.DataType == typeof(float))
				{
					f.Type = 'N'; f.Length = 20; f.Decimals = 4;
				}
				else if (col.DataType == typeof(bool))
				{
					f.Type = 'L'; f.Length = 1;
				}
				else if (col.DataType == typeof(DateTime))
				{
					f.Type = 'D'; f.Length = 8;
				}
				else
				{
					int len = 1;
					foreach (DataRow dr in dt.Rows)
					{
						len = Math.Max(len, dr[col].ToString().Length);
					}
					f.Type = 'C'; f.Length = Math.Min(len, 254);
				}
				fields.Add(f);
			}
			return fields;
		}

		private static string FieldValue(DbfField f, object value)
		{
			if (value == null || value == DBNull.Value)
			{
				return f.Type == 'L' ? "?" : "";
			}
			switch (f.Type)
			{
				case 'N':
					return Convert.ToDecimal(value).ToString("F" + f.Decimals, CultureInfo.InvariantCulture);
				case 'L':
					return Convert.ToBoolean(value) ? "T" : "F";
				case 'D':
					return Convert.ToDateTime(value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				default:
					return value.ToString();
			}
		}

		private static void WriteDbf(DataTable dt, string fileName)
		{
			Encoding enc = Encoding.GetEncoding(1251);
			List<DbfField> fields = BuildFields(dt);
			int recordLength = 1;
			foreach (DbfField f in fields)
			{
				recordLength += f.Length;
			}
			using (BinaryWriter w = new BinaryWriter(File.Create(fileName)))
			{
				DateTime now = DateTime.Now;
				w.Write((byte)0x03);
				w.Write((byte)(now.Year - 1900));
				w.Write((byte)now.Month);
				w.Write((byte)now.Day);
				w.Write(dt.Rows.Count);
				w.Write((short)(32 + 32 * fields.Count + 1));
				w.Write((short)recordLength);
				w.Write(new byte[17]);
				w.Write((byte)0xC9); // кодовая страница 1251
				w.Write(new byte[2]);
				foreach (DbfField f in fields)
				{
					byte[] name = new byte[11];
					Encoding.ASCII.GetBytes(f.Name, 0, f.Name.Length, name, 0);
					w.Write(name);
					w.Write((byte)f.Type);
					w.Write(new byte[4]);
					w.Write((byte)f.Length);
					w.Write((byte)f.Decimals);
					w.Write(new byte[14]);
				}
				w.Write((byte)0x0D);
				foreach (DataRow dr in dt.Rows)
				{
					w.Write((byte)' ');
					foreach (DbfField f in fields)
					{
						string text = FieldValue(f, dr[f.Column]);
						// Числа выравниваются вправо, остальное - влево, лишнее обрезается.
						text = f.Type == 'N' ? text.PadLeft(f.Length) : text.PadRight(f.Length);
						byte[] bytes = enc.GetBytes(text);
						w.Write(bytes, 0, Math.Min(bytes.Length, f.Length));
						if (bytes.Length < f.Length)
						{
							w.Write(new byte[f.Length - bytes.Length]);
						}
					}
				}
				w.Write((byte)0x1A);
			}
		}

		#endregion
	}
}
