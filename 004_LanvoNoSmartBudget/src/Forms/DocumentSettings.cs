/*
 * Gets a document's settings tree from the web service and draws it into an `UltraTree`.
 * `LoadFromWebService` must run first. It unpacks a list of strings, reads the admin flag and the
 * document name from its header at index 0, and keeps the list. `RenderData` then reads the list
 * from index 1 in groups of four. Each node carries a `DocSetting` in its `Tag`.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Настройки документа: дерево групп настроек объекта, получаемое с сервера (GetDocumentSettings).
	/// </summary>
	public class DocumentSettings : IGetAbleObject
	{
		private string m_docCode;
		private string m_documentName = "";
		private bool m_isAdmin;
		private bool m_useSelectsAsUsers;
		private List<string> m_settingsData;
		private SettingsManagerParams m_setParams;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="docCode">Код документа</param>
		public DocumentSettings(string docCode)
		{
			m_docCode = docCode;
			// The connection string for the service calls comes from these parameters.
			m_setParams = DocumentSettingsCommon.CreateSettingsManagerParams();
		}

		/// <summary>
		/// Название документа
		/// </summary>
		public string DocumentName
		{
			get { return m_documentName; }
		}

		/// <summary>
		/// Текущий пользователь - администратор АРМ
		/// </summary>
		public bool IsAdminCurrentUser
		{
			get { return m_isAdmin; }
		}

		/// <summary>
		/// Вместо пользователей в списке выборки. Список пользователей грузится до настроек,
		/// поэтому признак известен только из кода документа; сервер его не передает.
		/// </summary>
		public bool UseSelectsAsUsers
		{
			get { return m_useSelectsAsUsers; }
		}

		public SettingsManagerParams ManagerParams
		{
			get { return m_setParams; }
		}

		/// <summary>
		/// Вывод дерева настроек. Данные: [0] "признак админа@название", далее четверки
		/// (код, название, код родителя, разрешено).
		/// </summary>
		public bool RenderData(UltraTree tree)
		{
			// At least a header plus one full group of four is required, which is 5 items.
			if (m_settingsData == null || m_settingsData.Count < 5 || tree == null)
			{
				ClientLogger.Error("Дерево настроек не строим: нет данных");
				return false;
			}
			try
			{
				// Existing nodes are cleared, so rendering twice does not duplicate the tree.
				tree.Nodes.Clear();
				Dictionary<string, UltraTreeNode> nodes = new Dictionary<string, UltraTreeNode>();
				// The loop requires a complete group. With 9 items, groups start at indexes 1 and
				// 5. With 8 items, only the group at 1 is read and the trailing partial group is
				// ignored.
				for (int i = 1; i + 3 < m_settingsData.Count; i += 4)
				{
					string code = m_settingsData[i];
					string name = m_settingsData[i + 1];
					string parentCode = m_settingsData[i + 2];
					UltraTreeNode node = new UltraTreeNode(code, name);
					node.Tag = new DocSetting(m_docCode, code, name, m_settingsData[i + 3]);
					// A parent must appear earlier in the list. Otherwise the node becomes a root
					// with the document icon.
					if (nodes.ContainsKey(parentCode))
					{
						nodes[parentCode].Nodes.Add(node);
						node.Override.NodeAppearance.Image = "Document_field.ico";
					}
					else
					{
						tree.Nodes.Add(node);
						node.Override.NodeAppearance.Image = "document.ico";
					}
					node.Expanded = true;
					// Registers the node so later groups can attach to it as children. A repeated
					// code replaces the earlier entry.
					nodes[code] = node;
				}
				return true;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка построения дерева настроек", ex);
				return false;
			}
		}

		public ServerResult LoadDirect()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ServerResult LoadFromWebService()
		{
			try
			{
				ClientLogger.Debug(string.Format("Получаем настройки документа {0}", m_docCode));
				ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!result.Success)
				{
					// A failed lookup of the service is passed back unchanged.
					return result;
				}
				ServerQueryResult queryResult = result.Service.GetDocumentSettings(ManagerParams.connectionString, m_docCode);
				if (queryResult.Success)
				{
					m_settingsData = Utils.UnPackData<List<string>>(queryResult.Data as byte[]);
					// The header is split into at most two parts, so an '@' inside the name is
					// kept. For "TRUE@Name", the admin flag is true and the name is "Name". Any
					// text other than "true" in any case gives false.
					string[] header = m_settingsData[0].Split(new char[] { '@' }, 2);
					m_isAdmin = header[0].Equals("true", StringComparison.InvariantCultureIgnoreCase);
					m_documentName = header.Length > 1 ? header[1] : "";
					// On success the caller gets this loaded object in `Data` instead of the raw
					// bytes.
					queryResult.Data = this;
				}
				else
				{
					ClientLogger.Error(string.Format("Ошибка на сервисе при получении настроек документа. {0}", queryResult.LogMessage));
				}
				return queryResult;
			}
			catch (Exception ex)
			{
				ClientLogger.Error("Ошибка получения настроек документа через Web-сервис", ex);
				// Exceptions are logged and returned as a failed result rather than rethrown.
				return ServiceWrapper.GetResultObject(null, ex);
			}
		}
	}
}
