using System;
using System.Data;
using Allabex.Loggers;
using Allabex.Reports;

namespace Allabex.Reports
{
    /// <summary>
    /// Класс параметра(ов) отбора типа Отбор
    /// </summary>
    public class ReportOtbor
    {
        #region поля
        
        /// <summary>
        /// ключ в запросе
        /// </summary>
        private int m_link;
        
        /// <summary>
        /// ключ подутсройки в запросе
        /// </summary>
        private int m_otbor_selected;
        
        /// <summary>
        /// наименование параметра
        /// </summary>
        private string m_name;
        
        /// <summary>
        /// порядок параметра
        /// </summary>
        private int m_orders;
       
        /// <summary>
        /// ссылка на себя
        /// </summary>
        private int m_link_self;
        
        /// <summary>
        /// ключ отбора для сквис запроса
        /// </summary>
        private int m_link_state;
        
        /// <summary>
        /// код справочника для параметра
        /// </summary>
        private string m_otbor_dictionary;
       
        /// <summary>
        /// код параметра
        /// </summary>
        private string m_otbor_code;
        
        /// <summary>
        /// строка отбора клиента для кода параметра
        /// </summary>
        private string m_otbor_close_code;
        
        /// <summary>
        /// строка отбора администратора для кода параметра
        /// </summary>
        private string m_otbor_open_code;
        
        /// <summary>
        /// дополнительные параметры для построения отбора
        /// </summary>
        private string m_otbor_parameters;
        
        /// <summary>
        /// значение отобрано ли что-то
        /// </summary>
        private string m_otbor_value;
        
        /// <summary>
        /// отбор обязательный для работы отчета
        /// </summary>
        private bool m_otbor_check;

        /// <summary>
        /// признак того, что объект прошел заполнение в конструкторе
        /// </summary>
        private bool fill = false;

        /// <summary>
        /// список отобранных записей через запятую
        /// </summary>
        private  string m_otbor_links = "";

        /// <summary>
        /// разрешено ли клиенту (заказчику) добавлять в отбор элементы (true -разрешено, false - запрещено)
        /// </summary>
        private bool m_enabled = true;

        /// <summary>
        /// для справочников типа счет, контрагент,лиц-account, если выставлен в 1 значит отбор будет идти по владельцу указанного самим пользователем
        /// </summary>
        private int m_own = -1;

        /// <summary>
        /// Для справочников Account, PersonalAccount, DictionaryCorr , DictionaryBAccount
        /// данный параметр является обязательным для заполнения при отчетах по ним (при генерации ошибки валидации генерить не будем)
        /// </summary>
        private bool m_required = false;
        #endregion

        #region свойства

        /// <summary>
        /// Defaults to true, meaning the client may add elements to the selection.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool Required
        {
            get { return m_required; }
        }

        /// <summary>
        /// -1 means no owner limit; 1 means only entries owned by the user may be chosen.
        /// </summary>
        public int Own
        {
            get { return m_own; }
        }

        #endregion

        #region конструкторы

        /// <summary>
        /// конструктор для отбросов типа Отбор
        /// </summary>
        /// <param name="otbor">данные параметра</param>
        /// <param name="otborProperties">свойства для параметра</param>
        /// <param name="squeryType">отбор для Отбражения типа сквиса</param>
        public ReportOtbor(DataRow otbor, DataRow[] otborProperties, bool squeryType, DataTable links, DataRow dictParam)
        {
            // With no row or no properties the constructor only logs and returns, so fill stays
            // false and every field except the defaults (Enabled true, Own -1, Required false,
            // empty SelectedLinks) is left null or zero.
            if (otbor == null || otborProperties == null || otborProperties.Length == 0)
            {
                Logger.Error("Данные по контролу отчета незаполнены!");
                return;
            }

            m_link = Convert.ToInt32(otbor["link"]);
            m_name = otbor["name"].ToString();
            m_orders = Convert.ToInt32(otbor["orders"]);
            m_link_self = Convert.ToInt32(otbor["link_self"]);

            // Both the selection text and the mandatory flag depend only on how many rows links
            // holds; a null table is treated the same as an empty one.
            if (links != null)
            {
                var sov = string.Format("Отобрано элементов:{0}", links.Rows.Count);

                if (links.Rows.Count == 0)
                    sov = "Не отобрано";

                m_otbor_value = sov;

                m_otbor_check = links.Rows.Count > 0;

                // Records are joined into a comma list, e.g. records 5, 7 and 9 give "5,7,9";
                // TrimEnd removes the trailing comma, and no rows leaves "".
                foreach (DataRow link in links.Rows)
                {
                    m_otbor_links = m_otbor_links + link["record"] + ",";
                }

                m_otbor_links = m_otbor_links.TrimEnd(new char[] {','});
            }
            else
            {
                m_otbor_value = "Не отобрано";
                m_otbor_check = false;
            }
            
            // The property reader must run before the dictionary checks below, because it is what
            // sets m_otbor_dictionary.
            if (squeryType)
            {
                // link_state is read only for a named query; for a plain query it keeps its
                // default of 0.
                m_link_state = Convert.ToInt32(otbor["link_state"]);
                SetSqueryOtborProperty(otborProperties);
            }
            else
            {
                SetQueryOtborProperty(otborProperties);
            }

            //начало функционала запрета отбора значений других владельцев справочников
            string dictionaryCode = (m_otbor_dictionary ?? "").Trim().ToUpper();
            if(dictionaryCode == "DICTIONARY_PERSONAL_ACCOUNT" || dictionaryCode == "DICTIONARY_ACCOUNT" ||
                                                dictionaryCode == "DICTIONARY_CORR")
            {
                m_own = 1;
                m_required = true;
            }

            //setting Required
            if (dictionaryCode == "DICTIONARY_BACCOUNT")
            {
                m_required = true;
            }
            //конец функционала запрета отбора значений других владельцев справочников

            m_otbor_open_code = dictParam["opencode"].ToString();
            m_otbor_close_code = dictParam["closecode"].ToString();

            // Set last, so it is true only when every step above has completed.
            fill = true;
        }

        /// <summary>
        /// Only the key is set; name, code, dictionary and selection stay at their defaults.
        /// </summary>
        public ReportOtbor(int link)
        {
            m_link = link;
        }
        #endregion

        #region методы

        /// <summary>
        /// выставление дополнительных параметров обьекта в зависимости от Squery
        /// </summary>
        /// <param name="otborProperties"></param>
        private void SetQueryOtborProperty(DataRow[] otborProperties)
        {
            // Codes are compared trimmed and upper-cased; if a code repeats, the last row wins.
            foreach (var otborProp in otborProperties)
            {
                if (otborProp["prop_code"].ToString().Trim().ToUpper() == "QUERY_OTBOR_FIELD")
                {
                    m_otbor_parameters = otborProp["value"].ToString();
                }

                if (otborProp["prop_code"].ToString().Trim().ToUpper() == "QUERY_OTBOR_DICTIONARY_CODE")
                {
                    m_otbor_dictionary = otborProp["value"].ToString();
                }
            }

            // The code is built from the order alone, after the loop, e.g. orders 2 gives
            // "otbor2", whatever properties were present.
            m_otbor_code = "otbor" + m_orders;
        }

        /// <summary>
        /// выставление дополнительных параметров обьекта в зависимости от именнованного Squery
        /// </summary>
        /// <param name="otborProperties"></param>
        private void SetSqueryOtborProperty(DataRow[] otborProperties)
        {
            foreach (var otborProp in otborProperties)
            {
                if (otborProp["prop_code"].ToString().Trim().ToUpper() == "SQUERY_KEY")
                {
                    // The "@" is removed and the order appended, e.g. "@acc" with orders 3 gives
                    // "acc3"; without a SQUERY_KEY row the code stays null.
                    m_otbor_code = otborProp["value"].ToString().Replace("@","")+ "" + m_orders;
                }

                if (otborProp["prop_code"].ToString().Trim().ToUpper() == "SQUERY_OTBOR_DICTIONARY")
                {
                    m_otbor_dictionary = otborProp["value"].ToString();
                }

                if (otborProp["prop_code"].ToString().Trim().ToUpper() == "SQUERY_DICT_WHERE")
                {
                    m_otbor_parameters = otborProp["value"].ToString();
                }
            }
        }

        /// <summary>
        /// выставление дополнительных параметров обьекта в зависимости от бизнес-объекта фигурируемого как Squery
        /// </summary>
        /// <param name="otborProperties"></param>
        public void SetSqueryProperty(DataRow otbor, DataRow[] otborProperties, DataTable links)
        {
            // Stores the key of the selected user query row, returned by SelectedUserSquery;
            // m_link is left unchanged.
            m_otbor_selected = Convert.ToInt32(otbor["link"]);

            if (links != null)
            {
                var sov = string.Format("Отобрано элементов:{0}", links.Rows.Count);

                if (links.Rows.Count == 0)
                    sov = "Не отобрано";

                m_otbor_value = sov;

                m_otbor_check = links.Rows.Count > 0;

                // Cleared before joining because this method can run on an object that already
                // holds a selection; otherwise new records would be appended to the old list.
                m_otbor_links = "";
                foreach (DataRow link in links.Rows)
                {
                    m_otbor_links = m_otbor_links + link["record"] + ",";
                }

                m_otbor_links = m_otbor_links.TrimEnd(new char[] { ',' });
            }
            else
            {
                // Resets value, flag and list together so they never describe different
                // selections.
                m_otbor_value = "Не отобрано";
                m_otbor_check = false;
                m_otbor_links = "";
            }
        }
        
        public int Orders()
        {
            return m_orders;
        }

        public int Link()
        {
            return m_link;
        }

        public string Name()
        {
            return m_name;
        }

        public string Code()
        {
            return m_otbor_code;
        }

        public string Value()
        {
            return m_otbor_value;
        }

        /// <summary>
        /// The setter replaces the list without updating Value() or the mandatory flag, so those
        /// still reflect the last table passed in.
        /// </summary>
        public string SelectedLinks
        {
            get { return m_otbor_links; }
            set
            {
                m_otbor_links = value;
            }
        }

        public string DictCode()
        {
            return m_otbor_dictionary;
        }

        public string AddParametrs()
        {
            return m_otbor_parameters ;
        }

        public string CloseCode()
        {
            return m_otbor_close_code;
        }

        public string OpenCode()
        {
            return m_otbor_open_code;
        }

        public int SelectedUserSquery()
        {
            return m_otbor_selected;
        }
        #endregion
    }
}
