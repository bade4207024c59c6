/*
 * Shows the primary image of the selected document. Execute checks for three call parameters, a
 * DocumentSchema and a non-empty current link. For a primary-document schema it asks the calling
 * FormDocumentList to show that link. Otherwise it loads the Document and, unless it is cached or
 * new, opens a separate FormDocumentList in DOCUMENT_MODE_PRIMARY_IMAGE mode for the link.
 */
using System.Windows.Forms;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.Forms;


namespace LanvoNo.SmartBudget.Plugins
{
    [CallParametersAttribute("DOC_SCHEMA, LINK, FORM")]
    public class ViewPrimaryDocument : IPluginInterface
    {
        /// <summary>
        /// Вызывается плагином.
        /// </summary>
        /// <param name="callParameters">Массив объектов: 
        /// 0) схема документа
        /// 1) текущая ссылка
        /// 2) объект формы</param>
        /// <returns>Объект результата работы плагина</returns>
       
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 3)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            DocumentSchema docSchema = callParameters[0] as DocumentSchema;
            if (docSchema == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

             string link = callParameters[1] as string;
            if (Misc.IsStringEmpty(link))
            {
                MessageBox.Show("Выделите документ для просмотра первичного образа", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }

            if (docSchema.IsPrimaryDocumentSchema)
            {
                FormDocumentList form = callParameters[2] as FormDocumentList;
                form.ShowPrimaryDocument(link);
                return null;
            }

            // The Document is built without a DocumentList only so its IsCached and IsNewDocument
            // flags can be read, and a document of either kind is refused with a warning.
            Document doc = new Document(docSchema, link, (DocumentList)null);
            if (doc.IsCached || doc.IsNewDocument)
            {
                MessageBox.Show("Для работы с первичными документами необходимо сохранить документ на сервер",
                    "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return null;
            }        
            
            FormDocumentList docForm = new FormDocumentList("DOCUMENT_MODE_PRIMARY_IMAGE", link);
            // The list window opens modeless, and Execute returns null at once.
            docForm.Show();
            return null;
        }
    }
}
