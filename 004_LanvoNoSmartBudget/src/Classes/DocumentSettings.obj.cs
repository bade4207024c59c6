/*
 * Loads one document setting's property table from the web service, keeps a per-user index of
 * which properties each user has overridden, and shows the properties as an UltraTree.
 * LoadFromWebService must run first: it fills m_subSettings and then, through InitUserPropDict,
 * m_userProperties. RenderData builds group, property and value nodes, and records each property's
 * value node in m_propertyCollection. EditProperty, ResetProperty and ResetPropertyForAll use that
 * map to refresh the icon, update the user index and invalidate the shared user list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using KSCommon.Services;

using LanvoNo.SmartBudget.Interfaces;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Forms.Properties;

namespace LanvoNo.SmartBudget.Classes
{
	public class DocSetting : IGetAbleObject
	{
		string m_documentCode = "";
		string m_settingCode = "";
		string m_caption = "";
		bool m_allowUsers;
		SettingsManagerParams m_setParams;

		/// <summary>
		/// Data from the service: [0] holds property rows (0 caption, 1 code, 2 type, 3 user list,
		/// 6 document code for limits), and [1] holds group rows (0 caption, 1 node key, 2 property
		/// code).
		/// </summary>
		string[][][] m_subSettings;

		/// <summary>
		/// Maps each property to its value node; the icon is set on that node's parent.
		/// </summary>
		Dictionary<IDocumentProperty, UltraTreeNode> m_propertyCollection;
		/// <summary>
		/// Maps a user id to the ';'-joined codes of the properties that user has overridden.
		/// </summary>
		Dictionary<string, string> m_userProperties = null;
		DocumentSettingsUsers m_users;

		public bool IsCheckup
		{
			// True only when the code starts with the prefix, not when it merely contains it.
			get { return m_settingCode.IndexOf("NASTR_") == 0; }
		}

		public bool IsColumn
		{
			get { return m_settingCode.IndexOf("COLUMN_") == 0; }
		}

		public bool AllowUserSelect
		{
			get { return m_allowUsers; }
		}

		public DocSetting(string docCode, string settCode, string dispText, string allowData)
		{
			m_settingCode = settCode;
			m_caption = dispText;
			// Only the exact string "1" enables user selection.
			m_allowUsers = allowData == "1";
			m_setParams = DocumentSettingsCommon.CreateSettingsManagerParams();
			m_propertyCollection = new Dictionary<IDocumentProperty, UltraTreeNode>();

			m_documentCode = docCode;
		}

		// Заполнить пользователями
		public void SetUsers(DocumentSettingsUsers allUsers)
		{
			m_users = allUsers;
		}

		/// <summary>
		/// Вывод данных на форму
		/// </summary>
		public int RenderData(UltraTree tree)
		{
			// Stays null until a load succeeds, and is set back to null when a load throws.
			if (m_subSettings == null)
			{
				ClientLogger.Debug("Дерево не строим, так как параметры == null");
				return 0;
			}
			
			//если нет настроек - выводим дерево без пользователей
			if (m_subSettings[0][0][0] == "$NONE$")
			{
				ClientLogger.Debug("Дерево не строим, так как параметры не заданы");
				return 2;
			}

			ClientLogger.Debug("Строим дерево параметров");

			UltraTreeNode root = tree.Nodes.Add(m_caption);
			root.Tag = null;
			root.Expanded = true;
			root.Override.NodeAppearance.FontData.Bold = DefaultableBoolean.True;

			// Зачистим коллекцию свойств
			m_propertyCollection.Clear();

			// Предварительно создать папки верхнего уровня
			List<UltraTreeNode> parentNodes = new List<UltraTreeNode>();
			// Group nodes are created before any property, so the Exists check below finds their
			// keys; a repeated key adds only one group.
			foreach (string[] prp in m_subSettings[1])
			{
				if (!root.Nodes.Exists(prp[1]))
				{
					UltraTreeNode tn = root.Nodes.Add(prp[1].ToString(), prp[0].ToString());
					tn.Override.NodeAppearance.ForeColor = System.Drawing.Color.Blue;
					parentNodes.Add(tn);               
				}
			}

			foreach (string[] prp in m_subSettings[0])
			{
				string key = "";
				// A property goes under the first group whose column 2 equals its code, otherwise
				// directly under the root.
				foreach (string[] prpHdr in m_subSettings[1])
				{
					if (prp[1] == prpHdr[2])
					{
						key = prpHdr[1];
						break;
					}
				}
				UltraTreeNode innerNode;
				if (!Misc.IsStringEmpty(key) && root.Nodes.Exists(key))
				{
					UltraTreeNode parantForInner = root.Nodes[key];
					innerNode = parantForInner.Nodes.Add(prp[1].ToString(), prp[0].ToString());
				}
				else
				{
					innerNode = root.Nodes.Add(prp[1].ToString(), prp[0].ToString());
				}
				innerNode.Expanded = true;
				innerNode.Override.NodeAppearance.FontData.Underline = DefaultableBoolean.True;
				innerNode.Tag = null;

				UltraTreeNode utn = new UltraTreeNode();

				IDocumentProperty prop = DocPropertyFactory.CreateProperty(m_settingCode, m_users, prp);
				if (prop != null)
				{
					utn.Tag = prop;
					// A blank or whitespace-only value shows the undefined-state text instead of
					// an empty label.
					if (prop.DisplayValue.Trim() == "")
					{
						utn.Text = DocumentSettingsCommon.GetUndefinedState();
					}
					else
					{
						utn.Text = prop.DisplayValue;
					}

					m_propertyCollection[prop] = utn;

					innerNode.Nodes.Add(utn);

					SetPropertyIcon(innerNode, prop);
				}
				else
				{
					utn.Tag = null;
					utn.Text = "Ошибка создания настройки";
					
					innerNode.Nodes.Add(utn);
				}
			}

			// Hides groups that received no properties instead of removing them.
			foreach (UltraTreeNode node in parentNodes)
			{
				if (!node.HasNodes)
				{
					node.Visible = false;
				}
			}
			return 1;
		}

		// Установить значок для свойства в дереве
		void SetPropertyIcon(UltraTreeNode node, IDocumentProperty property)
		{
			// The "NULL" uid means no single user is selected, so the icon shows the group scope
			// rather than a per-user override.
			if (m_users.CurrentUid == "NULL")
			{
				if (property.AllowResetAll)
				{
					node.Override.NodeAppearance.Image = Resources.user_groups;
				}
				else
				{
					node.Override.NodeAppearance.Image = Resources.user_groups_all;
				}
			}
			else
			{
				if (property.IsUserProperty)
				{
					node.Override.NodeAppearance.Image = Resources.user_a;
				}
				else
				{
					node.Override.NodeAppearance.Image = Resources.user_groups;
				}
			}
		}

		/// <summary>
		/// Редактирование
		/// </summary>
		public bool EditProperty(IDocumentProperty selectedProperty)
		{
			// Вызываем внутренний редактор
			selectedProperty.ShowEditForm();

			// Nothing is refreshed when the editor reports no change.
			if (!selectedProperty.PropertyChanged)
			{
				return false;
			}

			// Корректируем отображение значка
			SetPropertyIcon(selectedProperty);

			// Изменения в свойстве и установлены для текущего пользователя - добавим запись в таблицу
			if (selectedProperty.IsUserProperty)
			{
				// Needs m_userProperties, which is built during a successful load.
				AddUserProperty(m_users.CurrentUid, selectedProperty.PropertyCode);
				m_users.Invalidate();
			}
			return selectedProperty.PropertyChanged;
		}

		/// <summary>
		/// Удаление свойства пользователя
		/// </summary>
		public ServerResult ResetProperty(IDocumentProperty selectedProperty)
		{
			ServerResult result = selectedProperty.ResetUserProperty();
			if (!result.Success)
			{
				ClientLogger.Error("Ошибка на сервисе при сбросе настройки." + result.LogMessage);
				return result;
			}

			// Корректируем отображение значка
			SetPropertyIcon(selectedProperty);

			RemoveUserProperty(m_users.CurrentUid, selectedProperty.PropertyCode);
			m_users.Invalidate();
			// Returns a new success result rather than the one from the reset call.
			return ServiceWrapper.GetResultObject(null, true);
		}

		/// <summary>
		/// Сброс свойства со всеми полями пользователей
		/// </summary>
		public ServerResult ResetPropertyForAll(IDocumentProperty selectedProperty)
		{
			ServerResult result = selectedProperty.ResetAll();
			if (!result.Success)
			{
				return result;
			}

			// Удаляем запись из всех пользователей
			string[] keyArray = new string[m_userProperties.Keys.Count];
			m_userProperties.Keys.CopyTo(keyArray, 0);
			foreach (string uid in keyArray)
			{
				RemoveUserProperty(uid, selectedProperty.PropertyCode);
			}

			m_users.Invalidate();
			return result; 
		}

		// Выставить значок с учетом текущего пользователя
		void SetPropertyIcon(IDocumentProperty property)
		{
			// Throws if the property was not rendered by RenderData, since the lookup uses the
			// indexer.
			UltraTreeNode node = m_propertyCollection[property];

			node = node.Parent;
			SetPropertyIcon(node, property);
		}

		/// <summary>
		/// Добавить привязку пользователя к свойству
		/// </summary>
		void AddUserProperty(string userId, string propCode)
		{
			if (!m_userProperties.ContainsKey(userId))
			{
				m_userProperties.Add(userId, propCode);
			}
			else
			{
				string propVal = m_userProperties[userId];

				// A user mapped to null is left unchanged.
				if (propVal == null)
				{
					return;
				}

				string[] propCodes = propVal.Split(';');
				if (Array.IndexOf(propCodes, propCode) < 0)
				{
					// For example, "A" plus B gives "A;B"; a code that is already present is not
					// added again.
					m_userProperties[userId] = string.Format("{0};{1}", propVal, propCode);
				}
			}
		}

		/// <summary>
		/// Убрать запись о привязке пользователя к настройке
		/// </summary>
		void RemoveUserProperty(string userId, string propCode)
		{
			if (!m_userProperties.ContainsKey(userId))
			{
				return;
			}

			string propVal = m_userProperties[userId];
			if (propVal == null)
			{
				return;
			}
			// A substring pre-check that can only skip work; the exact match comes after the
			// split.
			if (propVal.IndexOf(propCode) < 0)
			{
				return;
			}

			string[] propCodes = propVal.Split(';');

			// Rebuilt with a leading ';', so removing B from "A;B;C" gives ";A;C". Empty segments
			// are dropped, and the entry is deleted once no code remains.
			propVal = "";
			foreach (string code in propCodes)
			{
				if (code != propCode && code != "")
				{
					propVal += string.Format(";{0}", code);
				}
			}

			if (propVal == "")
			{
				m_userProperties.Remove(userId);
			}
			else
			{
				m_userProperties[userId] = propVal;
			}
		}

		// Проходит по всему параметрам, сохраняя коды пользователей, которые привязаны к настройкам
		void InitUserPropDict()
		{
			m_userProperties = new Dictionary<string, string>();
			foreach (string[] prop in m_subSettings[0])
			{
				string v = prop[3];
				// The list starts with a ';', so ";u1;u2" splits into "", "u1", "u2". The loop
				// starts at index 1 and skips the empty head.
				string[] users = v.Split(';');
				if (users.Length > 1)
				{
					// Column 3 is rewritten to the current uid, or to "" if the current user is
					// not in the list.
					prop[3] = "";
					for (int i = 1; i < users.Length; i++)
					{
						AddUserProperty(users[i], prop[1]);
						if (users[i] == m_users.CurrentUid)
						{
							prop[3] = m_users.CurrentUid;
						}
					}
				}
			}
		}

		/// <summary>
		/// Проверка наличия значений у указанного пользователя
		/// </summary>
		public bool HasUserValues(object comboItem)
		{
			string uId = m_users.GetUidByUserName(comboItem as string);
			// False when the index has not been built yet.
			return m_userProperties != null && m_userProperties.ContainsKey(uId);
		}

		#region IGetAbleObject Members

		public SettingsManagerParams ManagerParams
		{
			get
			{
				return m_setParams;
			}
		}

		public ServerResult LoadDirect()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Загрузка параметров свойств
		/// </summary>
		public ServerResult LoadFromWebService()
		{
			ServerQueryResult result;
			try
			{
				ClientLogger.Debug(string.Format("Получаем параметры свойства {0}", m_settingCode));
				
				ServerGetResult serverAndCachingResult = ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!serverAndCachingResult.Success)
				{
					// Returns without setting Data to this, unlike every other path.
					return serverAndCachingResult;
				}

				string[] users = m_users.GetUidArray();
				
				// Sends the current uid and every known uid, so overrides for all users come back
				// in one call.
				result = serverAndCachingResult.Service.GetSettingsProperties(m_setParams.connectionString, m_settingCode, m_users.CurrentUid, users);

				if (result.Success)
				{
					ClientLogger.Debug(string.Format("Параметры для {0} получены", m_settingCode));

					m_subSettings = Utils.UnPackData<string[][][]>(result.Data as byte[]);

					// With no settings, the method returns before the user index is built.
					if (m_subSettings[0][0][0].Equals("$NONE$", StringComparison.CurrentCultureIgnoreCase))
					{
						result.Data = this;
						return result;
					}

					// Проверим лимиты
					foreach (string[] prop in m_subSettings[0])
					{
						// Limit rows carry the owning document code in column 6.
						if (prop[2] == "LIMIT")
						{
							prop[6] = m_documentCode;
						}
					}

					InitUserPropDict();
				}
				else
				{
					ClientLogger.Error(
						string.Format("Ошибка на сервисе при выборке параметров свойств [{0}]. {1}"
						, m_settingCode, result.LogMessage)
						);
				}
			}
			catch (Exception ex)
			{
				ClientLogger.Error(string.Format("Ошибка получения параметров свойств {0} через Web-сервис.", m_settingCode), ex);
				result = ServiceWrapper.GetResultObject(null, ex);
				// Clearing the data makes RenderData return 0 instead of drawing stale rows.
				m_subSettings = null;
			}
			result.Data = this;
			return result;
		}


		#endregion // IGetAbleObject Members
	}
}
