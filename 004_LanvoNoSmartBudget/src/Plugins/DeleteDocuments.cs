using System;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Plugins
{
	/// <summary>
	/// Удаление документов
	/// </summary>
	[CallParameters("DOC_SCHEMA, LINK, LINKS, DOC_LIST, FORM")]
	public class DeleteDocuments : IPluginInterface
	{
		#region public methods

		/// <summary>
		/// Удаление документов
		/// (если какой-либо документ связан, то удаляются
		/// и связанные с ним документы)
		/// </summary>
		/// <param name="callParameters">Параметры вызова плагина, 
		/// 1-ый - схема документа, 
		/// 2-ой - ссылка на удаляемый документ, 
		/// 3-ий - список ссылок на удаляемые документы
		/// 4-ый - список документов,
		/// 5-ый - форма со списком документов</param>
		/// <returns>Возвращает null</returns>
		public object Execute(object[] callParameters)
		{
			// Exactly five arguments are required, in the order given in the attribute.
			if (callParameters == null|| callParameters.Length != 5)
			{
				MessageBox.Show("Неверные параметры вызова модуля.",
					"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			// Проверка схемы документа на корректность
			DocumentSchema documentSchema = callParameters[0] as DocumentSchema;
			if (documentSchema == null)
			{
                LanvoNo.SmartBudget.KSCommon.ClientLogger.Error("Передана не инициализированная схема документа");
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

		    string[] hierarchyLinks = null;
			string hierarchyParams = callParameters[2] as string;
            // The LINKS argument is a comma-separated string. An empty one leaves hierarchyLinks
            // null.
            if(!Misc.IsStringEmpty( hierarchyParams ))
            {
                hierarchyLinks = hierarchyParams.Split(',');
            }

            string nonHierarchyLink = callParameters[1] as string;
            
            // The single link and the link list are combined into one set of links. A null result
            // means nothing is selected.
            string[] linksToDelete = LanvoNo.SmartBudget.KSCommon.Utils.EvalLinks(hierarchyLinks, nonHierarchyLink);

			if (linksToDelete == null)
			{
				MessageBox.Show("Выберите документы для удаления", "Внимание", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}

			// The form is not null-checked, so a wrong fifth argument throws a
			// NullReferenceException here.
			FormDocumentList documentListForm = callParameters[4] as FormDocumentList;
			documentListForm.DeleteDocuments(linksToDelete);
			return null;
		}

		#endregion
	}
}
