/*
 * Loads the navigator table from the file cache or the web service into m_tree and builds an
 * UltraTree from it, one node per distinct LINK. The loaders and BuildTree share only m_tree, so
 * the tree reflects whichever load stored last, and a manager with nothing loaded yields an empty
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinTree;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Дерево навигатора: таблица web_navigator (LINK - ссылка шлюза, LINK_UP - ссылка
	/// родительского узла, NAME, CODE - код объекта, IS_GROUP - раздел), из кэша или с сервера.
	/// </summary>
	public class TreeManager : IManagableObject
	{
		private readonly ObjectManagerParams m_managerParams;
		private DataTable m_tree;

		private TreeManager( ObjectManagerParams managerParams )
		{
			m_managerParams = managerParams;
		}

		public static TreeManager GetTreeManager( ObjectManagerParams managerParams )
		{
			return new TreeManager( managerParams );
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public object GetFromFileCache()
		{
			m_tree = ObjectManager.ReadCache( m_managerParams, typeof( DataTable ) ) as DataTable;
			return m_tree;
		}

		public object GetFromWebService( KSSmartService service )
		{
			ClientLogger.Debug( "Получение навигатора через Web-сервис." );
			ServerQueryResult result = service.GetNavigatorTree( m_managerParams.connectionString );
			if(!ObjectManager.CheckServiceResult( m_managerParams, result, "получении навигатора" ))
				return null;
			m_tree = Utils.UnPackData<DataTable>( result.Data as byte[] );
			return m_tree;
		}

		/// <summary>
		/// Заполняет дерево узлами навигатора: ключ узла - ссылка шлюза, Tag - TreeLeaf.
		/// </summary>
		public void BuildTree( UltraTree tree )
		{
			// Existing nodes are cleared first, so when no data is loaded the tree ends up empty.
			tree.Nodes.Clear();
			if(m_tree == null)
				return;

			// Nodes added so far, keyed by link; this is how each row finds its parent.
			Dictionary<string, UltraTreeNode> nodes = new Dictionary<string, UltraTreeNode>();
			foreach(DataRow row in m_tree.Rows)
			{
				string link = Convert.ToString( row["LINK"] );
				string parentLink = Convert.ToString( row["LINK_UP"] );
				// Rows without a link are dropped, and for a repeated link only the first row is
				// used.
				if(String.IsNullOrEmpty( link ) || nodes.ContainsKey( link ))
					continue;

				UltraTreeNode parent;
				// A parent is found only if its row came earlier. An empty, unknown or later
				// LINK_UP makes the node a root.
				UltraTreeNode node = nodes.TryGetValue( parentLink, out parent )
					? parent.Nodes.Add( link, Convert.ToString( row["NAME"] ) )
					: tree.Nodes.Add( link, Convert.ToString( row["NAME"] ) );
				bool isGroup = row["IS_GROUP"] != DBNull.Value && Convert.ToInt32( row["IS_GROUP"] ) != 0;
				node.Tag = new TreeLeaf( Convert.ToString( row["CODE"] ).Trim(), isGroup );
				nodes.Add( link, node );
			}
		}
	}
}
