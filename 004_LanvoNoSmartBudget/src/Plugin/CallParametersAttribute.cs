using System;

namespace LanvoNo.SmartBudget.Plugin
{
	/// <summary>
	/// Список имен параметров вызова модуля через запятую, например "CONN_PARAMS, FORM".
	/// </summary>
	[AttributeUsage( AttributeTargets.Class )]
	public class CallParametersAttribute : Attribute
	{
		private string m_methodParams;

		public CallParametersAttribute( string methodParams )
		{
			m_methodParams = methodParams;
		}

		public string methodParams
		{
			get { return m_methodParams; }
		}
	}
}
