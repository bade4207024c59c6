/*
 * Builds the parameter controls of one report from a settings DataSet and exposes them as arrays
 * for display. Table 0 holds objects and table 1 holds their properties, linked by link_up. Tables
 * named O or T plus an object link hold each selection's options or tree list, and DictParam holds
 * selection parameters. The constructor picks the SQUERY or QUERY layout, fills the control lists,
 * reads saved variants, and sorts the common, selection and tree lists by orders. ApplyVariant and
 * SetUserValue then overlay stored values, re-sorting a list by link for each BinarySearch and
 * restoring the orders sort afterwards.
 */
using System;
using System.Collections;
using System.Data;

namespace Allabex.Reports
{
	/// <summary>
	/// Сборка параметров отчетов.
	/// </summary>
	public class ReportControls
	{
		/// <summary>
		/// Empty or missing settings return early, leaving every list empty and the layout flag
		/// false.
		/// </summary>
		public ReportControls(DataSet reportSettings, string user, string dateBegin, string dateEnd, string dateCalc)
		{
			m_user = user;
			m_dateBegin = dateBegin;
			m_dateEnd = dateEnd;
			m_dateCalc = dateCalc;

			if (reportSettings == null || reportSettings.Tables.Count == 0 || reportSettings.Tables[0] == null || reportSettings.Tables[0].Rows.Count == 0)
				return;
			
			// The SQUERY layout is chosen when any row of table 0 has class_code SQUERY_CLASS.
			m_type = reportSettings.Tables[0].Select("class_code = 'SQUERY_CLASS'").Length > 0;			
			if (m_type)
				SetSqueryControls(reportSettings);
			else
				SetQueryControls(reportSettings);

			// An absent variants table is skipped, since the indexer yields null for an unknown
			// name.
			if (reportSettings.Tables["variants"] != null)
				foreach(DataRow variantRow in reportSettings.Tables["variants"].Rows)
					m_variants.Add(new ReportVariant(variantRow["link"].ToString(), variantRow["VAR_NAME"].ToString(), variantRow["USER_NAME"].ToString()));

			Sort();
		}

		/// <summary>
		/// Applies only to the SQUERY layout. The first SQUERY_USER_VARIANT row names the variant's
		/// owner, so the set must contain one. The owner's stored values are applied first. When
		/// another user opens the variant, setUserValues then locks what the owner fixed and adds
		/// that user's own selections.
		/// </summary>
		public void ApplyVariant(DataSet variantSettings, string user)
		{
			if (!m_type)
				return;
			DataRow[] row = variantSettings.Tables[0].Select("obj_code='SQUERY_USER_VARIANT'");
			string owner = row[0]["users"].ToString().Trim();
			setOwnerValues(variantSettings, owner);

			if (owner != user)
				setUserValues(variantSettings, user);			
		}

		private void setUserValues(DataSet variantSettings, string user)
		{
			// For a non-owner, common controls with the save flag and selections that already hold
			// selected links become read-only; groups and trees are always disabled.
			foreach (ReportCommonControl control in m_commonControls)
				if (control.Save())
					control.Enabled = false;
				else
					control.Enabled = true;
			foreach (ReportsGroup control in m_groups)
				control.Enabled = false;
			foreach (ReportTree control in m_trees)
				control.Enabled = false;
			foreach (ReportOtbor control in m_otbors)
				if (control.SelectedLinks != "")
					control.Enabled = false;
				else
					control.Enabled = true;

			foreach (DataRow userRow in variantSettings.Tables[0].Rows)
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_USER_OTBOR" && userRow["users"].ToString().Trim() == user)
				{
					// BinarySearch needs the list ordered by the same comparer, so the list is
					// sorted by link just before and back to orders after. The key is a bare
					// ReportOtbor built from link_state, and a link with no match gives a negative
					// index, which makes the list indexer throw.
					m_otbors.Sort(new ReportControlsLinkSorter());
					int controlIndex = m_otbors.BinarySearch(new ReportOtbor(Convert.ToInt32(userRow["link_state"])), new ReportControlsLinkSorter());
					DataRow[] properties = variantSettings.Tables[1].Select(string.Format("link_up={0}",userRow["link"]));
					// Applied only when the row has properties and its O-prefixed option table
					// exists; otherwise the selection keeps the owner's state.
					if (properties.Length != 0 && variantSettings.Tables["O" + userRow["link"]] != null)
						((ReportOtbor)m_otbors[controlIndex]).SetSqueryProperty(userRow, properties, variantSettings.Tables["O" + userRow["link"]]);
					m_otbors.Sort(new ReportControlsOrderSorter());
				}
		}

		private void setOwnerValues(DataSet variantSettings, string user)
		{
			foreach (DataRow userRow in variantSettings.Tables[0].Rows)
			{
				// Rows are handled only when their users column equals the given user, which
				// ApplyVariant passes as the owner.
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_USER_NASTR" && userRow["users"].ToString().Trim() == user)
				{
					m_commonControls.Sort(new ReportControlsLinkSorter());
					int controlIndex = m_commonControls.BinarySearch(new ReportCommonControl(Convert.ToInt32(userRow["link_state"])), new ReportControlsLinkSorter());
					DataRow[] properties = variantSettings.Tables[1].Select(string.Format("link_up={0}",userRow["link"]));
					((ReportCommonControl)m_commonControls[controlIndex]).SetSqueryProperty(properties, true);
					((ReportCommonControl)m_commonControls[controlIndex]).Enabled = true;
					m_commonControls.Sort(new ReportControlsOrderSorter());
				}
				
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_USER_OTBOR" && userRow["users"].ToString().Trim() == user)
				{
					m_otbors.Sort(new ReportControlsLinkSorter());
					int controlIndex = m_otbors.BinarySearch(new ReportOtbor(Convert.ToInt32(userRow["link_state"])), new ReportControlsLinkSorter());
					// Properties stored for this user are preferred; when there are none, all
					// properties of the row are used.
					DataRow[] properties = variantSettings.Tables[1].Select(string.Format("link_up={0} and users={1}", userRow["link"], user));
					if (properties.Length == 0)
						properties = variantSettings.Tables[1].Select(string.Format("link_up={0}",userRow["link"]));
					((ReportOtbor)m_otbors[controlIndex]).SetSqueryProperty(userRow, properties, variantSettings.Tables["O" + userRow["link"]]);
					((ReportOtbor)m_otbors[controlIndex]).Enabled = true;
					m_otbors.Sort(new ReportControlsOrderSorter());
				}
				
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_LINK_USER_GROUP" && userRow["users"].ToString().Trim() == user)
				{
					// Only the first group is updated, so a variant with group rows needs at least
					// one SQUERY_GROUP object.
					DataRow[] properties = variantSettings.Tables[1].Select(string.Format("link_up={0} and prop_code='SQUERY_TREE_LINK'",userRow["link"]));
					((ReportsGroup)m_groups[0]).SetSqueryProperty(userRow, properties);
					((ReportsGroup)m_groups[0]).Enabled = true;
				}
				
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_USER_TREE_LINK" && userRow["users"].ToString().Trim() == user)
				{
					DataRow[] properties = variantSettings.Tables[1].Select(string.Format("link_up={0}",userRow["link"]));
					m_trees.Sort(new ReportControlsLinkSorter());
					// The first property row is passed as the tree's stored choice, so at least
					// one must exist.
					int controlIndex = m_trees.BinarySearch(new ReportTree(Convert.ToInt32(userRow["link_state"])), new ReportControlsLinkSorter());
					((ReportTree)m_trees[controlIndex]).SetSqueryProperty(properties[0]);
					((ReportTree)m_trees[controlIndex]).Enabled = true;
					m_trees.Sort(new ReportControlsOrderSorter());
				}
			}
		}

		/// <summary>
		/// Overlays the current user's saved values on a SQUERY report without changing Enabled.
		/// Common controls are found by the row's own link rather than link_state, and their
		/// properties are filtered to m_user. Tree choices are read from the object row itself.
		/// </summary>
		public void SetUserValue(DataSet reportSettings)
		{
			if (!m_type)
				return;
			foreach (DataRow userRow in reportSettings.Tables[0].Rows)
			{
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_LINK_NASTR")
				{
					m_commonControls.Sort(new ReportControlsLinkSorter());
					int controlIndex = m_commonControls.BinarySearch(new ReportCommonControl(Convert.ToInt32(userRow["link"])), new ReportControlsLinkSorter());
					DataRow[] properties = reportSettings.Tables[1].Select(string.Format("link_up={0} and users={1}", userRow["link"], m_user));
					((ReportCommonControl)m_commonControls[controlIndex]).SetSqueryProperty(properties, true);
					m_commonControls.Sort(new ReportControlsOrderSorter());
				}
				
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_USER_OTBOR" && userRow["users"].ToString().Trim() == m_user)
				{
					m_otbors.Sort(new ReportControlsLinkSorter());
					int controlIndex = m_otbors.BinarySearch(new ReportOtbor(Convert.ToInt32(userRow["link_state"])), new ReportControlsLinkSorter());
					DataRow[] properties = reportSettings.Tables[1].Select(string.Format("link_up={0}",userRow["link"]));
					((ReportOtbor)m_otbors[controlIndex]).SetSqueryProperty(userRow, properties, reportSettings.Tables["O" + userRow["link"]]);
					m_otbors.Sort(new ReportControlsOrderSorter());
				}
				
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_LINK_USER_GROUP" && userRow["users"].ToString().Trim() == m_user)
				{
					DataRow[] properties = reportSettings.Tables[1].Select(string.Format("link_up={0} and prop_code='SQUERY_TREE_LINK'",userRow["link"]));
					((ReportsGroup)m_groups[0]).SetSqueryProperty(userRow, properties);
				}
				
				if (userRow["obj_code"].ToString().Trim().ToUpper() == "SQUERY_USER_TREE_LINK" && userRow["users"].ToString().Trim() == m_user)
				{
					m_trees.Sort(new ReportControlsLinkSorter());
					int controlIndex = m_trees.BinarySearch(new ReportTree(Convert.ToInt32(userRow["link_state"])), new ReportControlsLinkSorter());
					((ReportTree)m_trees[controlIndex]).SetSqueryProperty(userRow);
					m_trees.Sort(new ReportControlsOrderSorter());
				}
			}
		}

		/// <summary>
		/// Сравнивает контролы по порядку
		/// </summary>
		public class ReportControlsOrderSorter : IComparer
		{
			/// <summary>
			/// Dispatches on the runtime type of x and assumes y has the same type; other types,
			/// such as groups, compare as equal. The difference of orders gives the sign: orders 2
			/// and 5 give -3, so x sorts first.
			/// </summary>
			int IComparer.Compare(object x, object y)
			{
				if (x.GetType() == typeof(ReportCommonControl))
					return ((ReportCommonControl)x).Orders() - ((ReportCommonControl)y).Orders();
			
				if (x.GetType() == typeof(ReportOtbor))
					return ((ReportOtbor)x).Orders() - ((ReportOtbor)y).Orders();
			
				if (x.GetType() == typeof(ReportTree))
					return ((ReportTree)x).Orders() - ((ReportTree)y).Orders();
				return 0;
			}

		}

		public class ReportControlsLinkSorter : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				// Works like the order comparer but by link, and is used both to sort and to
				// BinarySearch by link.
				if (x.GetType() == typeof(ReportCommonControl))
					return ((ReportCommonControl)x).Link() - ((ReportCommonControl)y).Link();
			
				if (x.GetType() == typeof(ReportOtbor))
					return ((ReportOtbor)x).Link() - ((ReportOtbor)y).Link();
			
				if (x.GetType() == typeof(ReportTree))
					return ((ReportTree)x).Link() - ((ReportTree)y).Link();
				return 0;
			}

		}

		/// <summary>
		/// Сортирует по порядку
		/// </summary>
		private void Sort()
		{
			m_commonControls.Sort(new ReportControlsOrderSorter());
			m_otbors.Sort(new ReportControlsOrderSorter());
			m_trees.Sort(new ReportControlsOrderSorter());
		}

		/// <summary>
		/// Созается контролы для Query
		/// </summary>
		private void SetQueryControls(DataSet reportSettings)
		{
			// QUERY layout. Only the first QUERY_FILTER row is used, and a selection object is
			// accepted only when its link_self points at that row. With no filter row, no
			// selections are built.
			DataRow[] nastrFilter = reportSettings.Tables[0].Select("obj_code='QUERY_FILTER'");
			foreach(DataRow row in reportSettings.Tables[0].Rows)
			{
				// The class row gives the title, link and code; if several exist, the last one
				// wins.
				if(row["class_code"].ToString().Trim().ToUpper()=="QUERY_CLASS")
				{
					m_title = row["name"].ToString().Trim();
					m_link=Convert.ToInt32(row["link"].ToString().Trim());
					m_code=row["obj_code"].ToString().Trim();
				}

				if(row["obj_code"].ToString().Trim().ToUpper().StartsWith("NASTR_QUERY_"))
				{
					DataRow[] nastrStateProperties = reportSettings.Tables[1].Select(string.Format("link_up={0}", row["link"]));
					m_commonControls.Add(new ReportCommonControl(row, nastrStateProperties, false, m_dateBegin, m_dateEnd, m_dateCalc));
				}
				if (nastrFilter.Length > 0)
					if (row["obj_code"].ToString().Trim().ToUpper().StartsWith("OTBOR_QUERY_") && row["link_self"].ToString() == nastrFilter[0]["link"].ToString())
					{
						DataRow[] nastrOtborProperties = reportSettings.Tables[1].Select(string.Format("link_up={0}", row["link"]));
					
						// DictParam is searched by link as text, and the first match is required.
						DataRow[] nastrOtborParam = reportSettings.Tables["DictParam"].Select(string.Format("link='{0}'", row["link"]));

						m_otbors.Add(new ReportOtbor(row, nastrOtborProperties, false, 
							reportSettings.Tables["O" + row["link"]], nastrOtborParam[0]));

					}
			}
		}
		/// <summary>
		/// Создается контролы для Sequery
		/// </summary>
		private void SetSqueryControls(DataSet reportSettings)
		{
			// Variant settings come from properties: use variant is on only for the text 1, and
			// the active variant keeps the first matching value.
			DataRow[] prop = reportSettings.Tables[1].Select("prop_code='SQUERY_USE_VARIANT'");
			DataRow[] userProp = reportSettings.Tables[1].Select("prop_code='SQUERY_USER_VARIANT'");

			if(prop.Length != 0) m_useVariant = prop[0]["value"].ToString().Trim() == "1";
			if(userProp.Length != 0) m_activeVariant = userProp[0]["value"].ToString().Trim();
			
			foreach(DataRow row in reportSettings.Tables[0].Rows)
			{				
				if(row["class_code"].ToString().Trim().ToUpper()=="SQUERY_CLASS")
				{
					m_title = row["name"].ToString().Trim();
					m_code = row["obj_code"].ToString().Trim();
					m_link=Convert.ToInt32(row["link"].ToString().Trim());
				}
				
				// Both plain and linked parameter objects become common controls in SQUERY mode.
				if(row["obj_code"].ToString().Trim().ToUpper()=="SQUERY_NASTR" || row["obj_code"].ToString().Trim().ToUpper()=="SQUERY_LINK_NASTR")
				{
					DataRow[] nastrStateProperties = reportSettings.Tables[1].Select(string.Format("link_up={0}", row["link"]));
					m_commonControls.Add(new ReportCommonControl(row, nastrStateProperties, true, m_dateBegin, m_dateEnd, m_dateCalc));
				}
				
				if(row["obj_code"].ToString().Trim().ToUpper()=="SQUERY_OTBOR")
				{
					DataRow[] nastrOtborProperties = reportSettings.Tables[1].Select(string.Format("link_up={0}", row["link"]));					
					DataRow[] nastrOtborParam = reportSettings.Tables["DictParam"].Select(string.Format("link='{0}'", row["link"]));
		
					m_otbors.Add(new ReportOtbor(row, nastrOtborProperties, true,
						reportSettings.Tables["O" + row["link"]], nastrOtborParam[0]));
				}
				
				if(row["obj_code"].ToString().Trim().ToUpper()=="SQUERY_GROUP")
					m_groups.Add(new ReportsGroup(row));

				if(row["obj_code"].ToString().Trim().ToUpper()=="SQUERY_LINK_TREE")
				{
					DataRow[] treeProperties = reportSettings.Tables[1].Select(string.Format("link_up={0}", row["link"]));
					// Each tree reads its offered list from the table named T plus its link.
					m_trees.Add(new ReportTree(row, treeProperties, reportSettings.Tables["T" + row["link"]]));
				}
			}
		}

		/// <summary>
		/// Возвращает массив общих параметров
		/// </summary>
		public Array CommonControls()
		{
			// ToArray creates an array typed as the first element's runtime class, so the cast
			// succeeds while the list holds only that class. An empty list returns a zero-length
			// array of Array, not a typed one.
			if(m_commonControls.Count>0)
				return (ReportCommonControl[])m_commonControls.ToArray(System.Type.GetType(m_commonControls[0].GetType().ToString()));
			else
				return new Array[0];
		}
		/// <summary>
		/// Возвращает массив групп параметров
		/// </summary>
		public Array Groups()
		{
			if(m_groups.Count>0)
				return (ReportsGroup[])m_groups.ToArray(System.Type.GetType(m_groups[0].GetType().ToString()));
			else
				return new Array[0];
		}
		/// <summary>
		/// Возвращает массив параметров отбора
		/// </summary>
		public Array Otbors()
		{
			if(m_otbors.Count>0)
				return (ReportOtbor[])m_otbors.ToArray(System.Type.GetType(m_otbors[0].GetType().ToString()));
			else
				return new Array[0];
		}
		/// <summary>
		/// Возвращает параметры отбора в виде дерева
		/// </summary>
		public Array Trees()
		{
			if(m_trees.Count>0)
				return (ReportTree[])m_trees.ToArray(System.Type.GetType(m_trees[0].GetType().ToString()));
			else
				return new Array[0];
		}
		/// <summary>
		/// Возвращает массив вариантов
		/// </summary>
		public Array Variants()
		{
			if(m_variants.Count>0)
				return (ReportVariant[])m_variants.ToArray(System.Type.GetType(m_variants[0].GetType().ToString()));
			else
				return new Array[0];
		}
		/// <summary>
		/// Возвращаем заголовок отчета
		/// </summary>
		public string Title()
		{
			return m_title;
		}
		/// <summary>
		/// Возвращаем линк
		/// </summary>
		public int Link()
		{
			return m_link;
		}

		public bool ReportType()
		{
			return m_type;
		}

		public bool UseVariant()
		{
			return m_useVariant;
		}
		public string getActiveVariant()
		{
			return m_activeVariant;
		}

		public string Code()
		{
			return m_code;
		}
		public void setActiveVariant(string val)
		{
			m_activeVariant = val;
		}

		private int m_link;
		private string m_code;
		/// <summary>
		/// True for the SQUERY layout; overlays are skipped when it is false.
		/// </summary>
		bool m_type;

		private string m_user;
		/// <summary>
		/// Date arguments kept to pass into each common control.
		/// </summary>
		string m_dateBegin;
		string m_dateEnd;
		string m_dateCalc;
		private string m_title="";
		private string m_activeVariant = "";
		private bool m_useVariant = false;
		private ArrayList m_commonControls = new ArrayList();
		private ArrayList m_otbors = new ArrayList();
		private ArrayList m_groups = new ArrayList();
		private ArrayList m_trees = new ArrayList();
		private ArrayList m_variants = new ArrayList();
	}
}
