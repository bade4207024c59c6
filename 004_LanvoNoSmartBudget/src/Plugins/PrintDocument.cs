/*
 * Prints either grid lines or a single server document, depending on the code passed in.
 * Parameters come in the fixed order code, link, grid, form, links; the comma-separated links
 * string is split and evaluated against link by Utils.EvalLinks. Codes starting with "dictionary"
 * print to Excel through the FormDocumentList in slot 3; any other code needs a saved link, a
 * service connection and the document type from the server, which picks between FormReport and a
 * ReportClass drawn on a FormNewReport. After printing, the grid's selection is cleared, and every
 * path returns null.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using global::KSCommon.Services;
    using LanvoNo.SmartBudget.Forms;
    using LanvoNo.SmartBudget.KSCommon;
    using LanvoNo.SmartBudget.WelraLor;
    using ServerResult = global::KSCommon.Services.ServerResult;
    using ServerQueryResult = global::KSCommon.Services.ServerQueryResult;
    using LanvoNo.SmartBudget.Plugin;

	/// <summary>
	/// Плагин печати документов
	/// </summary>
    [CallParametersAttribute("CODE, LINK, GRID, FORM, LINKS")]
    public class PrintDocument : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            // Exactly five parameters are required, one for each name in the CallParameters
            // attribute; this failure is logged as well as shown.
            if ((callParameters == null) || (callParameters.Length != 5))
            {
                ClientLogger.Error("Неверное число параметров плагина печати");
                MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            string code = callParameters[0] as string;
            if (Misc.IsStringEmpty(code))
            {
                MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            string link = callParameters[1] as string;
            // An empty or non-string links parameter gives null; otherwise "a,b" becomes {"a",
            // "b"} with no trimming, so "a, b" keeps the space in " b".
            string[] links = !Misc.IsStringEmpty(callParameters[4] as string) ? (callParameters[4] as string).Split(',') : null;
            string[] linksEvaled = Utils.EvalLinks(links, link);
            // The prefix test ignores case, so "Dictionary" and "DICTIONARY" both take this
            // branch.
            if (code.StartsWith("dictionary", StringComparison.InvariantCultureIgnoreCase))
            {
                ClientLogger.Debug("Печатаем записи грида");
                // With no evaluated links nothing is printed and no message is shown, and the
                // branch still returns before any server work.
                if (linksEvaled != null && linksEvaled.Length > 0)
                {
                    FormDocumentList fdl = callParameters[3] as FormDocumentList;
                    if (fdl == null)
                    {
                        MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
                    // The selection is cleared only after PrintLinesToExcel reports success, so a
                    // failed print leaves the ticked rows as they were.
                    if (!fdl.PrintLinesToExcel(linksEvaled))
                    {
                        MessageBox.Show("Ошибка печати", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        Classes.GridUtilities.UnSelectAll(callParameters[2] as Infragistics.Win.UltraWinGrid.UltraGrid);
                    }
                }
                return null;
            }
            // All of the server path runs inside this try, so a network failure or any other
            // exception ends in a logged error box.
            try
            {
                if (Misc.IsStringEmpty(link))
                {
                    MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                // A leading minus marks a local document, and the warning asks for it to be saved
                // to the server before printing.
                if (link.StartsWith("-"))
                {
                    ClientLogger.Warn(string.Format("Попытка напечатать локальный документ {0}", link));
                    MessageBox.Show("Для печати, документ необходимо сохранить на сервер.", "Внимание",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                UltraGrid grid = callParameters[2] as UltraGrid;
                if (grid == null)
                {
                    MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                // A service wrapper is fetched for each print; when Utils.ShowErrMsg returns true,
                // the plugin stops.
                ServerGetResult res = global::KSCommon.Services.ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (Utils.ShowErrMsg(res, "Ошибка печати документа. "))
                {
                    return null;
                }
                // A failed GetDocType result is shown first and then logged with its LogMessage.
                ServerResult sres = res.Service.GetDocType(code, SmartClientSettings.ConnectionString);
                if ((Utils.ShowErrMsg(sres, "Ошибка печати документа. ")))
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении типа документа.{0}", sres.LogMessage));
                    return null;
                }
                // A null Data array selects FormReport, built from the evaluated links joined by
                // commas, so {"12", "15"} becomes "12,15"; otherwise slot 0 holds the report code
                // and slot 2 is passed on to ReportClass.
                string[] docTypeParams = (sres as ServerQueryResult).Data as string[];
                if (docTypeParams == null)
                {
                    FormReport fr = new FormReport(string.Join(",", linksEvaled), "", code);
                    // The dialog opens only when FormReport sets correct during construction.
                    if (fr.correct)
                        fr.ShowDialog();
                }
                else
                {
                    if (docTypeParams[0] == null)
                    {
                        ClientLogger.Error("Не удалось получить код отчета соответствующего документу:" + code);
                        MessageBox.Show("Не удалось получить код отчета соответствующего документу");
                        return null;
                    }
                    FormNewReport form = new FormNewReport();
                    // ReportClass gets the literal "null", slot 0, slot 2 and "excel"; slot 1 is
                    // not read, and the toolbar and controls are built before Draw.
                    ReportClass report = new ReportClass(form, "null", docTypeParams[0], docTypeParams[2], "excel");
                    report.getToolBar();
                    report.getReportControls();
                    report.Draw();                   
                }
                // Reached after either report path, so the selection is cleared even when
                // FormReport was not correct and no dialog was shown.
                Classes.GridUtilities.UnSelectAll(grid);
            }
            catch (System.Net.WebException wex)
            {
                // WebException is caught before the general handler so that the message can
                // include the text from ServiceWrapper.GetWebExceptionMessage.
                ClientLogger.Error("Ошибка при печати документа", wex);
                MessageBox.Show(string.Format("Ошибка печати документа. {0}", 
                    global::KSCommon.Services.ServiceWrapper.GetWebExceptionMessage(wex)), "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при печати документа", ex);
                MessageBox.Show("Ошибка печати документа.", "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
    }
}
