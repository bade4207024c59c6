/*
 * Keeps the link, name and user text of one saved report variant, read from a variants row and
 * exposed through getters.
 */
namespace Allabex.Reports {
	/// <summary>
	/// Summary description for ReportVariant.
	/// </summary>
	public class ReportVariant {
		private string m_link;
		private string m_name;
		private string m_user;

		public ReportVariant(string link, string name, string user) {
			m_link = link;
			m_name = name;
			m_user = user;
		}

		public string Link() {
			return m_link;
		}

		public string Name() {
			return m_name;
		}

		public string User() {
			return m_user;
		}
	}
}
