/*
 * Holds three strings passed once to the constructor and exposes them through read-only
 * properties.
 */
namespace LanvoNo.SmartBudget.Classes
{
	public class DataCoordinates : LanvoNo.SmartBudget.Interfaces.IDataCoordinates
	{
		private string m_alias;
		public string Alias { get { return m_alias;} }
		private string m_fieldKey;
		public string FieldKey { get { return m_fieldKey;} }
		private string m_fieldData;
		public string FieldData { get { return m_fieldData;} }

		/// <summary>
		/// Arguments come in data, key, alias order, unlike the property declaration order.
		/// </summary>
		public DataCoordinates(string fieldData, string fieldKey, string alias)
		{
			m_fieldData = fieldData;
			m_fieldKey = fieldKey;
			m_alias = alias;
		}



	}
}
