/*
 * Signs the documents selected in a document list. Execute checks five call parameters, resolves
 * the target links from the comma-separated selection and the current link, and refuses an empty
 * result or negative links. It then opens FormCrypto modally with the links and the schema code.
 * After the dialog, a signing outcome reloads the calling list form from the server, while no
 * signing clears the grid selection.
 */
using System;
using System.Windows.Forms;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;

namespace LanvoNo.SmartBudget.Plugins
{
    /// <summary>
    /// Плагин подписания документов.
    /// </summary>
    [CallParametersAttribute("DOC_SCHEMA, LINK, LINKS, DOC_LIST, FORM")]
    public class SignDocumentList : IPluginInterface
    {
        /// <summary>
        /// Вызывается плагином.
        /// </summary>
        /// <param name="callParameters">Массив объектов: 
        /// 0) schema - схема документа 
        /// 1) link - ссылка выделенного документа в навигаторе или в списке документов. 
        /// 2) links - ссылки выделенных документов.
        /// 3) объект списка документов
        /// 4) объект формы списка документов
        /// </param>
        /// <returns>Объект результата работы плагина</returns>
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 5)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            DocumentSchema schema = callParameters[0] as DocumentSchema;
            if (schema == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            

            string linksAttr = callParameters[2] as string;

            string[] linksArr = null;

            // An empty selection string leaves linksArr null, and Utils.EvalLinks then gets the
            // current link together with that null array.
            if (!Misc.IsStringEmpty(linksAttr))
            {
                linksArr = linksAttr.Split(',');
            }

            string currentLink = callParameters[1] as string;


            string[] links = Utils.EvalLinks(linksArr, currentLink);

            if (links == null || links.Length == 0)
            {
                MessageBox.Show("Выберите документы для подписи", "Внимание",
                  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }

            if (Utils.HasNegativeLinks(links))
            {
                MessageBox.Show("Предварительно сохраните локальные документы на сервер", "Внимание",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            DocumentList docList = callParameters[3] as DocumentList;
            if (docList == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            FormCrypto crypto;

            // For primary-document schemas, DocumentList.GetPrimaryPaths supplies a jagged array
            // that goes to FormCrypto along with the code and links. Other schemas use the
            // constructor that takes only the links and the code.
            if (schema.IsPrimaryDocumentSchema)
            {
                string[][] pathArray = docList.GetPrimaryPaths(links);
                crypto = new FormCrypto(schema.ObjectProperties.Code, links, pathArray);
            }
            else
            {
                crypto = new FormCrypto(links, schema.ObjectProperties.Code);
            }

            crypto.ShowDialog();

            // HasSigned is read after ShowDialog returns, so the choice between reloading and
            // deselecting follows what happened in the dialog.
            if (crypto.HasSigned)
            {
                // The fifth slot may hold something other than a FormDocumentList, in which case
                // the cast gives null and no reload happens.
                FormDocumentList form = callParameters[4] as FormDocumentList;
                if (form != null)
                    form.LoadDocumentListFromServer();
            }
            else
            {
                // Without a signature, the rows selected in docList.Grid are unselected through
                // GridUtilities.
                GridUtilities.UnSelectAll(docList.Grid);
            }

            return null;
        }
    }
}
