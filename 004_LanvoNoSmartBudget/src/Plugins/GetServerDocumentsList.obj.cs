/*
 * A plugin declaring DOC_SCHEMA, DOC_LIST and NAVIGATOR call parameters, whose Execute ignores
 * them and returns null.
 */
using System.Data.SqlClient;

using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Plugins
{
	[CallParameters("DOC_SCHEMA,DOC_LIST,NAVIGATOR")]
	public class GetServerDocumentsList_NOTUSED : IPluginInterface
	{
		#region IPluginInterface Members

		public object Execute(object[] callParameters)
		{
			return null;
		}

		#endregion
	}
}
