/*
 * Sends selected local documents to the server and then brings the document list up to date.
 * Execute checks six call parameters and a DocumentSchema, works out the links to send from the
 * selection and the current link, and runs FormTransferDocumets modally over the DocumentList.
 * When documents were saved, SmartClientSettings.RefreshDocumentList chooses between a full server
 * reload of the list form and an update of the cached list with the replaced links. Exceptions in
 * that work are only logged, and null is returned.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Плагин для передачи документов на сервер.
    /// </summary>
    [CallParametersAttribute("DOC_SCHEMA, LINK, LINKS, GRID, FORM, DOC_LIST")]
    public class TransferToServer : IPluginInterface
    {
        /// <summary>
        /// Вызывается плагином.
        /// </summary>
        /// <param name="callParameters">Массив объектов: 
        /// 0) schema схема документа
        /// 1) address - ссылка на текущей записи
        /// 2) links - ссылки отмеченных записей
        /// 3) объект Грид
        /// 4) (nullable) объект форма списка документов - если документы сохранялись с этой формы - то список обновится
        /// 5) объект списка документов</param>
        /// <returns>Объект результата работы плагина</returns>
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 6)
            {
                MessageBox.Show("Некорректный вызов модуля.",
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            DocumentSchema schema = callParameters[0] as DocumentSchema;
            if (schema == null)
            {
                MessageBox.Show("Некорректный вызов модуля.",
                    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            try
            {
                string linksAttr = callParameters[2] as string;
                string[] linksArr = null;

                if (!Misc.IsStringEmpty(linksAttr))
                {
                    linksArr = linksAttr.Split(',');
                }
                string currentLink = callParameters[1] as string;

                string[] links = Utils.EvalLinks(linksArr, currentLink);
                // Only a null result stops here, and a non-null links array goes on to the
                // transfer form.
                if (links == null)
                {
                    MessageBox.Show("Выберите документы для сохранения", "Внимание", 
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return null;
                }
                
                // The GRID slot must be an UltraGrid for the call to go on.
                UltraGrid linkedGrid = callParameters[3] as UltraGrid;
                if (linkedGrid == null)
                {
                    MessageBox.Show("Некорректный вызов модуля.",
                        "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                DocumentList docList = callParameters[5] as DocumentList;

                FormTransferDocumets transfer = new FormTransferDocumets(docList, schema, links);
                transfer.ShowDialog();

                //Требуется обновить список документов
                if (transfer.HasSavedDocuments)
                {
                    FormDocumentList list = callParameters[4] as FormDocumentList;
                    // With server refresh on, a missing list form is an error and ends the call.
                    // With it off, the list form is optional.
                    if (SmartClientSettings.RefreshDocumentList)
                    {
                        if (list == null)
                        {
                            MessageBox.Show("Ошибка обновления списка документов",
                                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return null;
                        }
                        list.LoadDocumentListFromServer();
                    }
                    else
                    {
                        // UpdateCachedList gets the replaced links and the saved documents. When
                        // it returns true, the open list form, if any, redraws from the cache.
                        // When it returns false, the DocumentList, if present, only has its saved
                        // links replaced through UpdateSavedLinks.
                        if (DocumentList.UpdateCachedList(docList, transfer.ReplaceLinks.ToArray(), transfer.Documents))
                        {
                            if (list != null)
                            {
                                list.LoadDocumentListFromCache();
                            }
                        }
                        else if (docList != null)
                        {
                            docList.UpdateSavedLinks(transfer.ReplaceLinks.ToArray());
                        }
                    }
                }                
            }
            catch (Exception e)
            {
                // No message box is shown here, so a failure inside the try block shows up only in
                // the log.
                ClientLogger.Error("Ошибка плагина сохранения документов на сервер", e);
            }
            return null;
        }
    }
}
