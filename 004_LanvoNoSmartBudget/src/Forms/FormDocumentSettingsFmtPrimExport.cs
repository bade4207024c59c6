/*
 * Turns the eight checkboxes into a "1"/"0" flag array and requires at least one document and one
 * setting to be checked. It then asks for a target file, lets the bound DocPropertyFmtPrim produce
 * the script text, and writes that text to the file.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Выгрузка настроек форматов обмена в файл скрипта. Параметры выгрузки - восемь флагов "1"/"0":
	/// документы 0401003, 0401002, 7700118_N, 7700116, затем форматы отправки, приема, строки и выборки.
	/// </summary>
	public partial class FormDocumentSettingsFmtPrimExport : Form
	{
		private DocPropertyFmtPrim m_property;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="property">Настройка формата строки</param>
		public FormDocumentSettingsFmtPrimExport(DocPropertyFmtPrim property)
		{
			InitializeComponent();
			m_property = property;
		}

		private CheckBox[] ParamChecks
		{
			get
			{
				// Array order is the flag order handed to ExportData: indices 0-3 are the
				// documents and 4-7 the settings, so reordering changes what gets exported.
				return new CheckBox[] { doc0401003Check, doc0401002Check, doc7700118Check, doc7700116Check,
					sendCheck, recvCheck, fmtCheck, selectCheck };
			}
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			CheckBox[] checks = ParamChecks;
			string[] exportParams = new string[checks.Length];
			for (int i = 0; i < checks.Length; i++)
			{
				exportParams[i] = checks[i].Checked ? "1" : "0";
			}
			// E.g. with only 0401002 and row format checked the flags are 0,1,0,0,0,0,1,0 and the
			// check passes; with no setting checked the user is warned and no file dialog opens.
			if (!(checks[0].Checked || checks[1].Checked || checks[2].Checked || checks[3].Checked) ||
				!(checks[4].Checked || checks[5].Checked || checks[6].Checked || checks[7].Checked))
			{
				MessageBox.Show("Отметьте документы и выгружаемые настройки", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if (saveDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			string fileData;
			Cursor = Cursors.WaitCursor;
			ServerResult res;
			try
			{
				res = m_property.ExportData(exportParams, out fileData);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			if (Utils.ShowErrMsg(res, "Ошибка выгрузки настроек. "))
			{
				return;
			}
			// A null result still produces an empty file, written in code page 1251.
			File.WriteAllText(saveDialog.FileName, fileData ?? "", Encoding.GetEncoding(1251));
			MessageBox.Show("Настройки выгружены", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
			DialogResult = DialogResult.OK;
		}
	}
}
