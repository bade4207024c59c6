/*
 * Creates one primary document per file picked in a dialog and adds each to the given document
 * list. After the parameter check, FormMultiPrimary is shown. Only on OK is a schema chosen: the
 * list's own schema, or a prepared primary-image schema that is fetched with a progress message.
 * Each file name then becomes a new document whose header gets the file name, the dialog comment
 * and the current time before it is saved locally and appended to the list. Exceptions are logged
 * and swallowed.
 */
using System;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParameters("DOC_LIST")]
    public class AddMultiPrimary : IPluginInterface
    {
        #region IPluginInterface Members

        public object Execute(object[] callParameters)
        {
            try
            {
                if (callParameters == null || callParameters.Length != 1)
                {
                    MessageBox.Show("Некорректные параметры вызова модуля.", "Ошибка вызова модуля.", 
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return null;
                }

                FormMultiPrimary form = new FormMultiPrimary();
                // Cancelling the dialog leaves the list untouched.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    DocumentList documents = callParameters[0] as DocumentList;
                    DocumentSchema schema;
                    // A list that already uses a primary document schema reuses it, so no extra
                    // schema fetch happens.
                    if (documents.Schema.IsPrimaryDocumentSchema)
                        schema = documents.Schema;
                    else
                    {
                        schema = DocumentSchema.PrepareSchema("DOCUMENT_MODE_PRIMARY_IMAGE");
                        ObjectManager manager = ObjectManager.PrepareManager(schema);
                        if (manager != null)
                        {
                            manager.ManagedObject.ManagerParams.ProgressMessage = "Получение схемы документа";
                            manager.GetManagedWithProgress();
                        }
                    }
                    foreach (string fn in form.FileNames)
                    {
                        Document doc = new Document(schema, "0", documents);
                        doc.SetValueToHdrTable("filename", fn);
                        doc.SetValueToHdrTable("note", form.Comment);
                        doc.SetValueToHdrTable("date", DateTime.Now);
                        // Saving comes before AddDocumentToList, so a document is stored locally
                        // before it appears in the list. An exception at either step jumps to the
                        // outer catch, and the remaining files are not processed.
                        doc.SaveToLocal(false);
                        doc.AddDocumentToList();
                    }
                }
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка добавления первичных документов", e);
            }
            return null;
        }

        #endregion
    }
}
