namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Данные узла навигатора (Tag узла дерева): код объекта и признак раздела.
	/// </summary>
	public class TreeLeaf
	{
		private readonly string m_code;
		private readonly bool m_isParent;

		public TreeLeaf( string code, bool isParent )
		{
			m_code = code ?? "";
			m_isParent = isParent;
		}

		/// <summary>
		/// Раздел навигатора (группа), а не объект.
		/// </summary>
		public bool IsParent
		{
			get { return m_isParent; }
		}

		/// <summary>
		/// Код объекта узла.
		/// </summary>
		public override string ToString()
		{
			return m_code;
		}
	}
}
