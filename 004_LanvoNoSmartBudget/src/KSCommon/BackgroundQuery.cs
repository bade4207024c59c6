using System.Data;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Выборка с сервера (ExecutePackedDataSet) по тексту SQL
	/// </summary>
	public class BackgroundQuery
	{
		private DataSet m_resultDataSet;

		public BackgroundQuery()
		{
		}

		/// <summary>
		/// Результат последней выборки; null при ошибке
		/// </summary>
		public DataSet ResultDataSet
		{
			get { return m_resultDataSet; }
		}

		public void GetData(string commandText)
		{
			m_resultDataSet = null;
			ServerResult result = Query.GetDataSet(SmartClientSettings.ConnectionString, commandText);
			if (!result.Success)
			{
				ClientLogger.Error(string.Format("Ошибка выполнения выборки [{0}]. {1}", commandText, result.LogMessage));
				return;
			}
			m_resultDataSet = (result as ServerQueryResult).Data as DataSet;
		}
	}
}
