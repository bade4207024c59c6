/*
 * Shows the basis form for one document as a modal dialog. Exceptions from creating or showing the
 * form are logged and reported instead of propagating, and null is always returned.
 */
using System;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.Plugins
{
	[CallParameters("DOCUMENT")]
	public class ViewBasis : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			if (callParameters == null	|| callParameters.Length != 1 || callParameters[0] == null)
			{
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			// A non-Document object at index 0 becomes null here and is passed to FormBasis as is.
			Document document = callParameters[0] as Document;
			try
			{
				FormBasis basisForm = new FormBasis(document);
				basisForm.ShowDialog();
			}
			catch (System.Exception ex)
			{
				// Logging the exception keeps its details, since the message box shows only a
				// generic text.
				ClientLogger.Error("Ошибка просмотра оснований",ex);
				MessageBox.Show("Ошибка просмотра оснований документа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}

		#endregion
	}
}
