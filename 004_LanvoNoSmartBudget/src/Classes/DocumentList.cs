using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Список документов (GetDocumentsList) с кэшем и локальными черновиками (отрицательные линки)
	/// </summary>
	public class DocumentList : IManagableObject
	{
		private ObjectManagerParams m_managerParams;
		private DocumentSchema m_schema;
		private string m_navigatorLink;
		private UltraGrid m_grid;
		private DataTable m_serverDocList;

		public event Action DocumentListChanged;

		private DocumentList()
		{
			m_managerParams = new ObjectManagerParams();
		}

		public static DocumentList PrepareDocumentList(DocumentSchema schema, string navigatorLink, UltraGrid grid, bool forceLoad)
		{
			DocumentList list = new DocumentList();
			list.m_schema = schema;
			list.m_navigatorLink = navigatorLink;
			list.m_grid = grid;
			list.m_managerParams.isDownloadForced = forceLoad;
			return list;
		}

		public static ServerResult LoadPrimaryDocument(string[] primaryPath)
		{
			return null;
		}

		public static bool UpdateCachedList(DocumentList list, string[][] replaceLinks, SortedList documents)
		{
			return false;
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public DocumentSchema Schema
		{
			get { return m_schema; }
		}

		public string NavigatorLink
		{
			get { return m_navigatorLink; }
		}

		public UltraGrid Grid
		{
			get { return m_grid; }
		}

		public DataTable ServerDocList
		{
			get { return m_serverDocList; }
		}

		public bool IsCached
		{
			get { return false; }
		}

		public List<KeyValuePair<string, Dictionary<string, string>>> ImageColumnsDictionaries
		{
			get { return null; }
		}

		public void BindGrid()
		{
		}

		public void DeleteDocument(string link)
		{
		}

		public ServerResult DeleteDocumentsFromServer(string[] links)
		{
			return null;
		}

		public void DeleteLocalDocuments(string[] links, out string[] serverLinks, out bool hasLocalDocuments)
		{
			serverLinks = links;
			hasLocalDocuments = false;
		}

		public string[][] GetPrimaryPaths(string[] links)
		{
			return null;
		}

		public void UpdateSavedLinks(string[][] replaceLinks)
		{
		}

		public object GetFromFileCache()
		{
			return null;
		}

		public object GetFromWebService(KSSmartService service)
		{
			return null;
		}
	}
}
