using System;
using System.Xml.Serialization;

namespace KSCommon.Services
{
	/// <summary>
	/// Результат вызова метода web-сервиса с данными.
	/// </summary>
	[Serializable]
	[XmlType( Namespace = "http://www.services.example/" )]
	public class ServerQueryResult : ServerResult
	{
		private object m_data;

		public object Data
		{
			get { return m_data; }
			set { m_data = value; }
		}
	}
}
