/*
 * Holds the arguments of a report data request, which is stored in the Tag of the report run
 * button. The constructor stores the strings as given. It converts the tree and group byte arrays
 * once into comma-separated decimal text. All values are then exposed through read-only
 * properties.
 */
namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Аргументы запроса данных отчета, хранятся в Tag кнопки выполнения отчета.
	/// </summary>
	public class ReportArg
	{
		private string m_userName;
		private string m_connectionString;
		private string m_repCode;
		private string m_links;
		private string m_pathTempl;
		private string m_pathDbf;
		/// <summary>
		/// The tree bytes as decimal text, or null when no tree was given.
		/// </summary>
		private string m_tree;
		private string m_currTree;
		/// <summary>
		/// The group bytes as decimal text. It is null when the short constructor was used, since
		/// that constructor passes a null group.
		/// </summary>
		private string m_currGroup;
		private string m_gateLink;

		/// <summary>
		/// Конструктор без группировки
		/// </summary>
		public ReportArg(string userName, string connectionString, string repCode, string links, string pathTempl,
			string pathDbf, byte[] tree, string currTree, string gateLink)
			: this(userName, connectionString, repCode, links, pathTempl, pathDbf, tree, currTree, null, gateLink)
		{
		}

		/// <summary>
		/// Конструктор с деревом и группировкой (сжатые таблицы)
		/// </summary>
		public ReportArg(string userName, string connectionString, string repCode, string links, string pathTempl,
			string pathDbf, byte[] tree, string currTree, byte[] group, string gateLink)
		{
			m_userName = userName;
			m_connectionString = connectionString;
			m_repCode = repCode;
			m_links = links;
			m_pathTempl = pathTempl;
			m_pathDbf = pathDbf;
			m_tree = BytesToString(tree);
			m_currTree = currTree;
			m_currGroup = BytesToString(group);
			m_gateLink = gateLink;
		}

		/// <summary>
		/// Сервер принимает сжатые таблицы строкой байтов через запятую ("31,139,8,...").
		/// </summary>
		private static string BytesToString(byte[] data)
		{
			// Null is kept as null rather than becoming an empty string. An empty array gives ""
			// through `string.Join`.
			if (data == null)
			{
				return null;
			}
			string[] bytes = new string[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				// Each byte becomes its decimal value from 0 to 255. For example, `{31, 139, 8}`
				// gives "31,139,8".
				bytes[i] = data[i].ToString();
			}
			return string.Join(",", bytes);
		}

		public string userName { get { return m_userName; } }
		public string connectionString { get { return m_connectionString; } }
		public string repCode { get { return m_repCode; } }
		public string links { get { return m_links; } }
		public string pathTempl { get { return m_pathTempl; } }
		public string pathDbf { get { return m_pathDbf; } }
		public string tree { get { return m_tree; } }
		public string currTree { get { return m_currTree; } }
		public string currGroup { get { return m_currGroup; } }
		public string gateLink { get { return m_gateLink; } }
	}
}
