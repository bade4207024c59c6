/*
 * Shows FormBreakReasons as a modal dialog for the documents chosen through LINK and LINKS. Before
 * that, it rejects an empty selection and stops if any link is negative.
 */
using System;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Plugin;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;


namespace LanvoNo.SmartBudget.Plugins
{
	[CallParameters("LINK, LINKS")]
	public class ViewBreakReason : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			if (callParameters == null || callParameters.Length != 2)
			{
				MessageBox.Show("Неверные параметры вызова модуля.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			string strLinks = callParameters[1] as string;

			string[] arrStrLinks = null;
			// An empty LINKS is not split, so arrStrLinks stays null and EvalLinks works from the
			// single link.
			if (!Misc.IsStringEmpty(strLinks))
			{
				arrStrLinks = strLinks.Split(',');
			}

			string strLink = callParameters[0] as string;
			string[] links = Utils.EvalLinks(arrStrLinks, strLink);
			if (links == null || links.Length == 0)
			{
				MessageBox.Show("Выберите документы", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return null;
			}

			// Any negative link stops the plugin, and the user is asked to save local documents to
			// the server first.
			if( Utils.HasNegativeLinks(links))
			{
				MessageBox.Show("Предварительно сохраните локальные документы на сервер", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}

			// This filter runs after the negative-link check above and passes its result to the
			// form.
			links = Utils.FilterNegativeLinks(links);

			FormBreakReasons dlg = new FormBreakReasons(links);
			dlg.ShowDialog();
			return null;
		}

		#endregion
	}
}
