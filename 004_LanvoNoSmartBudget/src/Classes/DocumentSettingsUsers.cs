/*
 * Loads a user list from the web service into a name-to-UID dictionary and binds it to a ComboBox.
 * LoadUsers passes this object, as an IGetAbleObject, to SettingsManager.LoadSettingsObject, and
 * LoadFromWebService is the variant that fills m_usersList. Init must then be called with a combo
 * box, because ComboIndexChanged, Invalidate and SelectCurrentUser all use the stored
 * m_usersCombo. The current selection is kept by user name in m_currentUser and turned into a UID
 * on demand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LanvoNo.SmartBudget.KSCommon;

using KSCommon.Services;
using LanvoNo.SmartBudget.Classes;


namespace LanvoNo.SmartBudget.Classes
{
    // Класс для организации работы списка пользователей

    public class DocumentSettingsUsers : IGetAbleObject
    {
        /// <summary>
        /// Set only after the list has been filled; a later failed load does not clear it.
        /// </summary>
        private bool m_loaded;
        private string m_currentUser = "";       // имя текущего выбранного пользователя

        /// <summary>
        /// Keys are user names, shown in the combo box; values are UIDs. Names must be unique,
        /// since Dictionary.Add rejects duplicates.
        /// </summary>
        private Dictionary<string, string> m_usersList;

        private SettingsManagerParams m_setParams;         // параметры для менеджера настроек  

        private ComboBox m_usersCombo;             // комбо-бокс со списком пользователей

        /// <summary>
        /// Forwarded unchanged to GetUserList; LoadUsers sets it before loading so that
        /// LoadFromWebService can read it.
        /// </summary>
        private bool m_getSelects;


        public bool Loaded
        {
            get { return m_loaded; }
        }


        // конструктор
        public DocumentSettingsUsers()
        {
            // создаем список пользователей
            m_usersList = new Dictionary<string, string>();

            // готовим параметры для менеджера настроек
            m_setParams = DocumentSettingsCommon.CreateSettingsManagerParams();
        }

        public ServerResult LoadUsers(bool getSelectsAsUsers)
        {
            m_getSelects = getSelectsAsUsers;

            try
            {
                // получаем список пользователей
                ServerResult res;

                ClientLogger.Debug("Получаем список пользователей.");

                res = SettingsManager.LoadSettingsObject(this);

                if (!res.Success)
                {
                  ClientLogger.Error("Ошибка на сервисе при получении списка пользователей." + res.LogMessage);
                  
                }

                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка получения списка пользователей.", e);

                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        // метод вызывается при изменении пользователя в комбо-боксе
        public void ComboIndexChanged()
        {
            // Requires Init to have run and an item to be selected; a SelectedIndex of -1 makes
            // the indexer throw.
            m_currentUser = m_usersCombo.Items[m_usersCombo.SelectedIndex].ToString();
        }

        // функция возвращает UID текущего выбранного пользователя 
        public string CurrentUid
        {
            get
            {
                // With no selection this returns the literal text "NULL", not a null reference. A
                // stored name that is missing from a reloaded list throws KeyNotFoundException.
                if (m_currentUser != "")
                {
                    return (m_usersList[m_currentUser].ToString());

                }
                return "NULL";
            }
        }

        // заполнение выпадающего списка (комбобокса) списком пользователей и автоматический выбор пользователя
        public void Init(ComboBox combo)
        {
            m_usersCombo = combo;
            m_usersCombo.Items.Clear();

            foreach (var item in m_usersList)
            {
                m_usersCombo.Items.Add(item.Key.ToString());
            }
            
            // The first user is preselected so CurrentUid has a value right after Init; with an
            // empty list m_currentUser keeps its earlier value.
            if (combo.Items.Count > 0)
            {
                
                m_usersCombo.SelectedIndex = 0;
                m_currentUser = m_usersCombo.Items[m_usersCombo.SelectedIndex].ToString();
            }
        }

        // возвращает массив идентификаторов пользователей
        public string[] GetUidArray()
        {
            string[] uidArray = new string[m_usersList.Count];

            int index = 0;

            // Enumerates the same dictionary Init uses for the combo items, so for an unchanged
            // list the UIDs come in the same order as the names.
            foreach (var item in m_usersList)
            {
                uidArray[index] = item.Value.ToString();
                index++;
            }


            return uidArray;
        }

        // возвращает идентификатор пользователя по его имени
        public string GetUidByUserName(string userName)
        {
            if(m_usersList.ContainsKey(userName))
            {
                return m_usersList[userName];
            }

            // Unknown names give null here, unlike the "NULL" text from CurrentUid.
            return null;
        }

        // перерисовывает combo-бокс
        public void Invalidate()
        {
            m_usersCombo.Invalidate();
        }

        // выбирает текущего пользователя
        public void SelectCurrentUser()
        {
            // Matches the logged-in user name from SmartClientSettings; if that name is not in the
            // combo, the selection stays as it was.
            int idx = m_usersCombo.Items.IndexOf(SmartClientSettings.UserName);
            if (idx >= 0)
                m_usersCombo.SelectedIndex = idx;
        }

        #region - Методы заполнения структуры -

        // функция загрузки списка пользователей 
        // напрямую из базы
        public ServerResult LoadDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        // функция загрузки списка пользователей 
        // с помощью Web-сервиса
        public ServerResult LoadFromWebService()
        {
            try
            {
                ServerGetResult service = ServiceWrapper.GetService(ManagerParams.connectionString);

                if (!service.Success)
                {
                    return service;
                }

                ServerQueryResult res = service.Service.GetUserList(ManagerParams.connectionString, m_getSelects);
                if (!res.Success)
                {
                  ClientLogger.Error(string.Format("Ошибка на сервисе при получении списка пользователей. {0}", res.LogMessage));
                  return res;
                }

                // The service returns a packed array of [name, uid] pairs.
                string[][] values = Utils.UnPackData<string[][]>(res.Data as byte[]);

                if (values == null)
                {
                    ClientLogger.Error("Список пользователей == null.");

                    res.Success = false;
                    res.LogMessage = "Список пользователей == null.";
                    res.UserMessage = "Не определен список пользователей.";
                    res.Data = null;

                    return res;
                }

                // The list is cleared only after a non-null reply arrives, so earlier failures
                // leave the previous list intact. A duplicate name, or a row with fewer than two
                // entries, throws inside the loop; the catch turns this into an error result,
                // leaving the list partly filled.
                m_usersList.Clear();

                foreach (string[] val in values)
                {
                    m_usersList.Add(val[0], val[1]);
                }

                m_loaded = res.Success;

                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка получения списка пользователей", e);

                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        public SettingsManagerParams ManagerParams
        {
            get { return m_setParams; }
        }

        #endregion - Методы заполнения структуры -
    }
}
