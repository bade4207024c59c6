/*
 * Holds the state of report parameter controls built from settings rows: ReportCommonControl for a
 * single value, and ReportTree for a choice from a list of trees. Each is filled once by its main
 * constructor from an object row and its property rows, matching properties by a trimmed,
 * upper-cased prop_code. SetSqueryProperty can later overlay values stored for a variant or a
 * user. The single-int constructors set only the link, which makes them search keys for binary
 * searches ordered by link.
 */
using System;
using System.Collections;
using System.Data;

namespace Allabex.Reports {
	/// <summary>
	/// Summary description for ReportCommonControl.
	/// </summary>
	public class ReportCommonControl {
		private int m_link;
		private int m_selected_link;
		private string m_name;
		private int m_orders;
		private string m_nastr_type;
		private string m_nastr_code;
		private string m_nastr_control;
		private string m_nastr_source;
		private string m_nastr_value;
		private bool fill = false;
		private bool m_nastr_save = false;
		private bool m_enabled = true;
		private string m_dateBegin;
		private string m_dateEnd;
		private string m_dateCalc;

		public bool Enabled {
			get { return m_enabled;} 
			set { m_enabled = value;}
		}

		/// <summary>
		/// Date arguments without a dot are taken as yyyymmdd and turned into dd.mm.yyyy, the form
		/// CalcValue puts into date boxes. A null date throws here, before the row check. When the
		/// row or its properties are missing, an error is logged and the object stays unfilled with
		/// link 0.
		/// </summary>
		public ReportCommonControl(DataRow control, DataRow[] controlProperties, 
			bool squeryType, string dateBegin, string dateEnd, string dateCalc) {
			m_dateBegin = dateBegin;
			if (m_dateBegin.IndexOf('.') == -1) {
				m_dateBegin = CustomDateTime.ConvertToDMYP(m_dateBegin, CustomDateTime.DF.YMD);
			}
			m_dateEnd = dateEnd;
			if (m_dateEnd.IndexOf('.') == -1) {
				m_dateEnd = CustomDateTime.ConvertToDMYP(m_dateEnd, CustomDateTime.DF.YMD);
			}
			m_dateCalc = dateCalc;
			if (m_dateCalc.IndexOf('.') == -1) {
				m_dateCalc = CustomDateTime.ConvertToDMYP(m_dateCalc, CustomDateTime.DF.YMD);
			}
			if (control == null || controlProperties == null || controlProperties.Length == 0) {
				Loggers.Logger.Error("Данные по контролу отчета незаполнены!");
                return;
			}
			m_link = Convert.ToInt32(control["link"]);
			// The selected link starts as the control's own link and is replaced only when an
			// overlay supplies a non-zero link_up.
			m_selected_link = Convert.ToInt32(control["link"]);
			m_name = control["name"].ToString();
			m_orders = Convert.ToInt32(control["orders"]);

            if (squeryType) {

                SetSqueryProperty(controlProperties, false);
            } else {
                SetQueryProperty(controlProperties);
            }
			// Set only after the first property pass, so that pass always takes a value. Later
			// overlays take a value only when the save flag is on.
			fill = true;
		}

		public ReportCommonControl(int link) {
			m_link = link;
		}

		/// <summary>
		/// Used for the non-SQUERY layout. The value row is turned into a date through CalcValue,
		/// which reads the control type, so a QUERY_NASTR_CONTROL row must come earlier in the
		/// array. The save flag is updated inside the same loop, so it governs only the value rows
		/// after it.
		/// </summary>
		public void SetQueryProperty(DataRow[] controlProperties) {
			foreach (DataRow dr in controlProperties) {
				if (dr["prop_code"].ToString().Trim().ToUpper() == "QUERY_NASTR_SQLPARAM") {
					// Strips every '@' from the parameter name, so @p becomes p.
					m_nastr_code = dr["value"].ToString().Replace("@", "");
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "QUERY_NASTR_SOURCE") {
					m_nastr_source = dr["value"].ToString();
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "QUERY_NASTR_CONTROL") {
					m_nastr_control = dr["value"].ToString();
				}
				if (m_nastr_save || !fill) {
					if (dr["prop_code"].ToString().Trim().ToUpper() == "QUERY_NASTR_VALUE") {
						m_nastr_value = CalcValue(dr["value"].ToString());
					}
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "QUERY_NASTR_SAVE") {
					m_nastr_save = dr["value"].ToString().Trim() == "1" ? true : false;
				}
			}
		}

		/// <summary>
		/// Rewrites only DATEBOX controls, where named placeholders become short date strings. The
		/// placeholders cover the calculation date, today, the period start and end, the start and
		/// end of the calculation month or year, and the previous day. Any other text is returned
		/// unchanged. Parsing goes through Convert.ToDateTime with the current culture, so the
		/// built dd.mm.yyyy strings need a culture that reads the day first.
		/// </summary>
		private string CalcValue(string value) {
			string retValue = value;
			if (m_nastr_control.ToUpper().Trim() == "DATEBOX") {
				if (retValue == "Расчетная дата") {
					retValue = m_dateCalc;
				}

				if (retValue == "Текущая дата") {
					retValue = DateTime.Now.ToShortDateString();
				}

				if (retValue == "Начало периода" || retValue == "Начало расч. периода" || retValue == "Начальная дата") {
					retValue = m_dateBegin;
				}

				if (retValue == "Конец периода" || retValue == "Конец расч. периода" || retValue == "Конечная дата") {
					retValue = m_dateEnd;
				}

				if (retValue == "Начало расч. месяца") {
					retValue = m_dateCalc;
                    // Builds the first day of the calculation date's month, so month 3 and year y
                    // give 01.3.y, which is then re-parsed and formatted.
                    retValue = Convert.ToDateTime(String.Format("01.{0}.{1}", Convert.ToDateTime(retValue).Month, Convert.ToDateTime(retValue).Year)).ToShortDateString();
				}

				if (retValue == "Конец расч. месяца") {
					retValue = m_dateCalc;
					string month = Convert.ToDateTime(retValue).Month.ToString();
				    string year = Convert.ToDateTime(retValue).Year.ToString();
                    DateTime dt = DateTime.Now;
                    // The month arrives as text without padding, so the cases are 1 to 12. Months
                    // with 31 days, 30 days and February are picked by listing.
                    switch (month) {
                        case "1":
                        case "3":
                        case "5":
                        case "7":
                        case "8":
                        case "10":
                        case "12":
                            dt = Convert.ToDateTime("31." + month + "." + year);
                            break;
                        case "4":
                        case "6":
                        case "9":
                        case "11":
                            dt = Convert.ToDateTime("30." + month + "." + year);
                            break;
                        case "2":
                            // A year divisible by 4 divides to a whole number, equal to its
                            // rounded value, and gets 29; other years get 28.
                            if (Convert.ToInt32(year) / 4d == Math.Round(Convert.ToInt32(year) / 4d)) {
                                dt = Convert.ToDateTime("29." + month + "." + year);
                            } else {
                                dt = Convert.ToDateTime("28." + month + "." + year);
                            }
                            break;
                    }
					retValue = dt.ToShortDateString();
				}

				if (retValue == "Начало года") {
					retValue = m_dateCalc;
                    retValue = Convert.ToDateTime(String.Format("01.01.{0}", Convert.ToDateTime(retValue).Year)).ToShortDateString();
				}

				if (retValue == "Конец года") {
					retValue = m_dateCalc;
                    retValue = Convert.ToDateTime(String.Format("31.12.{0}", Convert.ToDateTime(retValue).Year)).ToShortDateString();
				}

				if (retValue == "Предыдущий день") {
					retValue = Convert.ToDateTime(m_dateCalc).AddDays(-1).ToShortDateString();
				}
			}
			return retValue;
		}

		/// <summary>
		/// SQUERY overlay. A value row counts only when its users column is null or userValue is
		/// true. The first counted row fills tempValue, and a later one replaces it only when it
		/// carries a non-zero users value, so a user's own row wins over the shared default. That
		/// row's link_up then becomes the selected link, and an empty result keeps the previous
		/// value.
		/// </summary>
		public void SetSqueryProperty(DataRow[] controlProperties, bool userValue) {
			string tempValue = "";
			int nastr_link_up = 0;
			foreach (DataRow dr in controlProperties) {
				if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_FIELD_SQLTYPE") {
					m_nastr_type = dr["value"].ToString();
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_NASTR_SOURCE") {
					m_nastr_source = dr["value"].ToString();
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_NASTR_CODE") {
					m_nastr_code = dr["value"].ToString().Replace("@", "");
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_NASTR_OBJECT") {
					m_nastr_control = dr["value"].ToString();
				}
				if (m_nastr_save || !fill) {
					if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_NASTR_VALUE" 
						&& (dr["users"] == DBNull.Value || userValue)) {
						// && binds before ||, so the test is an empty tempValue, or a users value
						// that is present and not 0.
						if (tempValue == "" || dr["users"] != DBNull.Value && dr["users"].ToString().Trim() != "0") {
							tempValue = CalcValue(dr["value"].ToString());
							nastr_link_up = Convert.ToInt32(dr["link_up"]);
						}
					}
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_NASTR_SAVE") {
					m_nastr_save = dr["value"].ToString().Trim() == "1" ? true : false;
				}
			}
			if (tempValue != "") {
				m_nastr_value = tempValue;
			}
			if (nastr_link_up != 0) {
				m_selected_link = nastr_link_up;
			}
		}

		public int Orders() {
			return m_orders;
		}

		public int Link() {
			return m_link;
		}

		public int SelectedLink() {
			return m_selected_link;
		}

		public string Name() {
			return m_name;
		}

		public string ControlType() {
			return m_nastr_control;
		}

		public string Code() {
			return m_nastr_code;
		}

		public string Value {
			get { return m_nastr_value;}
			set { m_nastr_value = value;}
		}

		public string Source() {
			return m_nastr_source;
		}

		public bool Save() {
			return m_nastr_save;
		}
	}

    /// <summary>
    /// Параметры контрола дерева
    /// </summary>
	public class ReportTree {
		private int m_link;
		private int m_link_for_save;
		private string m_name;
		private int m_orders;
		private int m_link_self; // Справочник
		private int m_link_state; // Состояние
        private bool fill = false;
		private ArrayList m_userTrees = new ArrayList();
		private string m_tree_select;
		private string m_tree_code;
		private bool m_enabled = true;
		private string[] m_tree_list_names;
		private string[] m_tree_list_links;
		private int m_tree_selected;
		private string m_tree_selected_name;

		public bool Enabled {
			get { return m_enabled;} 
			set { m_enabled = value;}
		}

        /// <summary>
        /// Конструктор
        /// Формирует начальные данные
        /// </summary>
		public ReportTree(DataRow tree, DataRow[] treeProperties, DataTable userTrees) {
			if (tree == null || treeProperties == null || treeProperties.Length == 0) {
				Loggers.Logger.Error("Данные по контролу отчета незаполнены!");
                return;
			}
            m_link = Convert.ToInt32(tree["link"]);
            m_tree_selected = m_link;
            m_name = tree["name"].ToString();
            m_tree_selected_name = m_name;
            m_orders = Convert.ToInt32(tree["orders"]);
            m_link_self = Convert.ToInt32(tree["link_self"]);
            m_link_state = Convert.ToInt32(tree["link_state"]);


			foreach (DataRow dr in treeProperties) {
				if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_KEY") {
					// The code is the key without '@' followed by the orders number, so key @k
					// with orders 3 gives k3.
					m_tree_code = dr["value"].ToString().Replace("@", "") + m_orders;
				}
				if (dr["prop_code"].ToString().Trim().ToUpper() == "SQUERY_TREE_SELECT_RECORDS") {
					m_tree_select = dr["value"].ToString();
				}
			}
            m_tree_list_names = new String[userTrees.Rows.Count];
            m_tree_list_links = new String[userTrees.Rows.Count];
			for (int i = 0; i < userTrees.Rows.Count; i++) {
				m_tree_list_names[i] = userTrees.Rows[i]["name"].ToString();
				m_tree_list_links[i] = userTrees.Rows[i]["link"].ToString();
			}
			fill = true;
		}

		public ReportTree(int link) {
			m_link = link;
		}

		/// <summary>
		/// Overlays a stored choice: a non-empty value becomes the selected link, link_up becomes
		/// LinkForSave, and the selected name is looked up by comparing link texts. The old name is
		/// kept when nothing matches. An empty value keeps the current selection, but link_up is
		/// always read, and a null there throws.
		/// </summary>
		public void SetSqueryProperty(DataRow tree) {
			if (tree == null) {
				Loggers.Logger.Error("В варианте данные по контролу отчета незаполнены!");
                return;
			}
            if (tree["value"] != DBNull.Value && tree["value"].ToString()!="") {
                m_tree_selected = Convert.ToInt32(tree["value"]);
            }
            m_link_for_save = Convert.ToInt32(tree["link_up"]);
			for (int i=0; i < m_tree_list_links.Length; i++) {
				if (m_tree_list_links[i] == m_tree_selected.ToString()) {
					m_tree_selected_name = m_tree_list_names[i];
				}
			}
		}

		public int Orders() {
			return m_orders;
		}

		public int Link() {
			return m_link;
		}

		public string Name() {
			return m_name;
		}

		public string Code() {
			return m_tree_code;
		}

		public int SelectedLink {
			get { return m_tree_selected;}
			set { m_tree_selected = value;}
		}

		public string SelectedName {
			get { return m_tree_selected_name;}
			set { m_tree_selected_name = value;}
		}

		public string[] ListNames() {
			return m_tree_list_names;
		}

		public string[] ListLinks() {
			return m_tree_list_links;
		}

		public int LinkForSave {
			get { return m_link_for_save;}
			set { m_link_for_save = value;}
		}
	}
}
