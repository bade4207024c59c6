/*
 * Holds one parameter group: its link and name from a group row, and a selected link that starts
 * equal to its own link and can be replaced by a stored choice. A null row logs an error and
 * leaves the link at 0.
 */
using System;
using System.Data;

namespace Allabex.Reports {
	/// <summary>
	/// Summary description for ReportGroup.
	/// </summary>
	public class ReportsGroup {
		private int m_link;
		private string m_name;
		private string m_group_links;
		private bool m_enabled = true;
		private bool fill = false;
		private int m_group_selected;

		public bool Enabled {
			get { return m_enabled;}
			set { m_enabled = value;}
		}

		public ReportsGroup(DataRow group) {
			if (group == null) {
				Loggers.Logger.Error("Данные по контролу отчета незаполнены!");
                return;
			}
            m_link = Convert.ToInt32(group["link"]);
            m_group_selected = m_link;
            m_name = group["name"].ToString();
            fill = true;
		}

		public void SetSqueryProperty(DataRow group, DataRow[] drr) {
			if (group == null) {
				Loggers.Logger.Error("В варианте данные по контролу отчета незаполнены!");
                return;
			}
			// A non-empty value in the first property row becomes the selection; otherwise the
			// selection resets to the group row's own link.
			if (drr.Length > 0 && drr[0]["value"] != DBNull.Value && drr[0]["value"].ToString()!="") {
				m_group_selected = Convert.ToInt32(drr[0]["value"]);
			} else {
				m_group_selected = Convert.ToInt32(group["link"]);
			}
		}

		public string Name() {
			return m_name;
		}

		public int Link() {
			return m_link;
		}

		public int SelectedLink() {
			return m_group_selected;
		}
	}
}
