/*
 * Holds two plugins for edit and list forms. MoveCandidates reads two grid codes from its
 * arguments, looks both up as WGrid among the edit form document's controls, and hands them to
 * GridUtilities.MoveCandidates. A bad argument or a failed lookup is both logged and shown.
 * EDELoadDocument asks the user for one file and opens FormEDE on it with the document schema and
 * the calling list form, without waiting for that window to close.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using LanvoNo.SmartBudget.Classes; 
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Plugin;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;

namespace LanvoNo.SmartBudget.Plugins
{
    #region MoveCandidates

    /// <summary>
    /// The attribute names match the slots read below: the FormEdit at index 0, and at index 1 a
    /// two-string array with the source and destination grid codes.
    /// </summary>
    [CallParametersAttribute("FORM, ARGS")]
    public class MoveCandidates : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 2)
            {
                ClientLogger.Error("Некорректные параметры вызовы модуля (callParameters == null || callParameters.Length != 2)");
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            FormEdit form = callParameters[0] as FormEdit;
            if (form == null)
            {
                ClientLogger.Error("Некорректные параметры вызовы модуля - не получена форма редактирования");
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            
            string[] arguments = callParameters[1] as string[];
            if (arguments == null ||  arguments.Length != 2)
            {
                ClientLogger.Error("Некорректные аргументы вызова модуля (arguments == null && arguments.Length != 2)"); 
                MessageBox.Show("Некорректные аргументы вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            // The string[] is passed as the params object[] of String.Format, so {0} and {1} take
            // arguments[0] and arguments[1]. The length check above makes sure both indexes exist.
            ClientLogger.Debug(String.Format("Аргументы вызова: sourceGrid [{0}], destinationGrid [{1}].", arguments));

            WGrid srcGrid = form.Document.Controls[arguments[0]] as WGrid;
            WGrid dstGrid = form.Document.Controls[arguments[1]] as WGrid;

            if (srcGrid == null || dstGrid == null)
            {
                ClientLogger.Error(String.Format("Один из гридов [{0}, {1}] отсутсвует на форме", arguments));
                MessageBox.Show("Неверно заданы аргументы вызова модуля. Обратитесь к разарботчикам.",
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            // The grid named by the first argument is passed as the source and the grid named by
            // the second as the destination.
            GridUtilities.MoveCandidates(srcGrid, dstGrid);

            return null;
        }
    }

    #endregion

    [CallParametersAttribute("DOC_SCHEMA, FORM")]
    public class EDELoadDocument : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 2)
            {
                ClientLogger.Error("Некорректные параметры вызовы модуля (callParameters == null || callParameters.Length == 2)");
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            DocumentSchema documentSchema = callParameters[0] as DocumentSchema;

            if (documentSchema == null)
            {
                ClientLogger.Error("documentSchema == null");
                MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Multiselect = false; 
            // Nothing happens when the dialog result is anything other than OK, such as Cancel.
            DialogResult result = fileDlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                string filePath = fileDlg.FileName;

                // The FORM slot is cast with as, so FormEDE receives null when the caller is not a
                // FormDocumentList.
                FormEDE edeForm = new FormEDE(filePath, documentSchema, callParameters[1] as FormDocumentList);
                // Show is modeless, so Execute returns null right away while the EDE window stays
                // open.
                edeForm.Show();
            }

            return null;
        }
    }
}
