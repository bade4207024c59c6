/*
 * Runs the report held by the FormNewReport passed as the first parameter by wrapping the form in
 * a ReportClass and calling ExecuteReport. A null or empty array, a null first element or a wrong
 * type shows an error box instead, and null is returned either way.
 */
namespace LanvoNo.SmartBudget.Plugins
{
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using global::KSCommon.Services;
    using LanvoNo.SmartBudget.Forms;
    using LanvoNo.SmartBudget.KSCommon;
    using LanvoNo.SmartBudget.WelraLor;
    using LanvoNo.SmartBudget.Plugin;
	/// <summary>
	/// Плагин печати отчета
	/// </summary>
    [CallParametersAttribute("FORM")]
    public class PrintReport : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if ((callParameters == null) || (callParameters.Length == 0) ||
                (callParameters[0] == null))
            {
                MessageBox.Show("Некорректные параметры вызова модуля печати отчета.", "Ошибка печати отчета.",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            var report = callParameters[0] as FormNewReport;
            if (report == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля печати отчета.", "Ошибка печати отчета.",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // Empty strings fill the other constructor arguments here, whereas PrintDocument
            // passes a report code and "excel" when it draws a new report.
            var rkasu = new ReportClass(report, "", "", "", "");
            rkasu.ExecuteReport();

            
            return null;
        }
    }
}
