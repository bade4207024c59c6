/*
 * Turns a simple document setting, held as a string array, into display text and saves or resets
 * it through a web service. In the array, index 2 holds the type tag, index 5 the stored value,
 * and entries after index 5 are option texts for the CASE and MCASE types. CalcPropertyValue
 * builds m_propValue from that array, and GenerateSaveString packs it back into the string sent on
 * save. Every service call reuses the three parameters fixed in the constructor; a successful
 * reset replaces the array with the server's copy.
 */
using System;
using System.Windows.Forms;

using KSCommon.Services;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Forms;

namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Класс описывающий простые настройки
    /// </summary>
    public class DocPropertySimple : DocPropertyBase,ISetAbleObject
    {
        private DocumentSettingsUsers m_users = null;
        /// <summary>
        /// Built once in the constructor, so a later change to the user's CurrentUid or to
        /// PropertyDescription[1] does not reach the service calls.
        /// </summary>
        private string[] m_callParams = null;
        private string m_settingCode = "";
        /// <summary>
        /// Index of the last fixed slot in the description; options start right after it, at index
        /// 6.
        /// </summary>
        private const int m_baseLength = 5;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DocPropertySimple(string settCode, DocumentSettingsUsers usersObj, string[] propDesc) : base(propDesc)
        {
            ClientLogger.Debug("Создаем экземпляр класса простой настройки");

            m_settingCode = settCode;
            m_users = usersObj;

            // PropertyDescription needs at least two elements and usersObj must not be null, or
            // construction throws here.
            m_callParams = new string[3] { m_settingCode, PropertyDescription[1], m_users.CurrentUid };
        }

        /// <summary>
        /// Функция расчета значения свойства документа
        /// </summary>
        protected override void CalcPropertyValue()
        {
            // With no description, m_propValue keeps its previous value.
            if (PropertyDescription == null)
            {
                return;
            }

            // Index 2 is the type tag that picks how index 5 is read.
            switch (PropertyDescription[2])
            {
                case "NUMERIC":
                case "DATETIME":
                case "DIRPATH":
                case "SMALLINT":
                case "INT":
                case "VARCHAR":
                    // Plain types show the stored value unchanged.
                    m_propValue = PropertyDescription[5];
                    break;
                case "BIT":
                    // Only the exact strings "1" and "0" map to yes or no; any other value keeps
                    // this text.
                    m_propValue = "Не определено";
                    if (PropertyDescription[5] == "1")
                    {
                        m_propValue = "Да";
                    }
                    if (PropertyDescription[5] == "0")
                    {
                        m_propValue = "Нет";
                    }
                    break;
                case "CASE":
                    try
                    {
                        // The stored value is a 1-based option number, so "2" reads index 7. A
                        // non-number or an index past the end lands in the catch and gives the
                        // undefined-state text.
                        m_propValue = PropertyDescription[int.Parse(PropertyDescription[5]) + m_baseLength];
                    }
                    catch (Exception castEx)
                    {
                        m_propValue = DocumentSettingsCommon.GetUndefinedState();
                        ClientLogger.Error("Ошибка получения значения CASE", castEx);
                    }
                    break;
                case "MCASE":
                    int nmask;
                    // A mask that fails to parse is treated as 0, which selects no options.
                    if (!int.TryParse(PropertyDescription[5], out nmask))
                    {
                        ClientLogger.Error("Ошибка формата битовой маски MCASE, для выделенных полей. Берем значение == 0");
                        nmask = 0;
                    }
                    m_propValue = "";
                    // Loops once per option: with 9 elements there are options at 6, 7 and 8, so i
                    // runs 0 to 2.
                    for (int i = 0; i < PropertyDescription.Length - m_baseLength - 1; i++)
                    {
                        // Bit i selects the option at index 6 + i. For example, mask 5 (bits 0 and
                        // 2) gives the options at 6 and 8, each followed by a newline.
                        if ((nmask & (1 << i)) > 0)
                        {
                            m_propValue += string.Format("{0}\n", PropertyDescription[m_baseLength + i + 1]);
                        }
                    }
                    break;
                default:
                    m_propValue = "НЕИЗВЕСТНЫЙ ЭЛЕМЕНТ!!!";
                    break;
            }

            // Covers an empty value, an empty MCASE selection and whitespace alike.
            if (m_propValue.Trim() == "")
            {
                m_propValue = DocumentSettingsCommon.GetUndefinedState();
            }
        }

        /// <summary>
        /// НЕ РЕАЛИЗОВАННАЯ ФУНКЦИЯ
        /// </summary>
        public override ServerResult ResetUserPropertyDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Сброс пользовательского простого свойства через Web-сервис
        /// </summary>
        public override ServerResult ResetUserPropertyWithWebService()
        {
            ClientLogger.Debug("Сбрасываем значение простой настройки через Web сервис");
            try
            {
                // Получить адрес сервиса и создать обертку
                ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
                // If the service cannot be obtained, its failed result goes straight back to the
                // caller and nothing else changes.
                if (!result.Success)
                {
                    return result;
                }

                // Вызвать функцию сервиса SQL Server
                ServerQueryResult queryResult = result.Service.ResetPropertyValue(
                    ManagerParams.connectionString,
                    m_callParams);
                if (queryResult.Success)
                {
                    // Извлечь данные
                    PropertyDescription = Utils.UnPackData<string[]>(queryResult.Data as Byte[]);

                    // The unpacked array replaces the raw bytes in Data, so callers get the same
                    // string[] now held in PropertyDescription.
                    queryResult.Data = PropertyDescription;
                }
                else
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при сбросе настройки. {0}", queryResult.LogMessage));
                }

                return queryResult;
            }
            catch (Exception getEx)
            {
                ClientLogger.Error("Ошибка сброса простой настройки через WEB-сервис", getEx);
                // Any exception is logged and returned as a result object rather than thrown.
                return ServiceWrapper.GetResultObject(null, getEx);
            }
        }
        
        /// <summary>
        /// Заглушка, сброс всех значений простых настроек для всех пользователей - НЕ РЕАЛИЗОВАННАЯ ФУНКЦИЯ
        /// </summary>
        public override ServerResult ResetAllPropertyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }
        
        /// <summary>
        /// Сброс значений простой настройки для всех пользователей
        /// </summary>
        public override ServerResult ResetAllPropertyWithWebService()
        {
            ClientLogger.Debug("Сбрасываем простой настройки для всех пользователей через Web сервис");

            try
            {
                // Получить адрес сервиса и создать обертку
                ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
                if (!result.Success)
                {
                    return result;
                }

                // Вызвать функцию сервиса SQL Server
                ServerQueryResult queryResult = result.Service.ResetPropertyForAll(ManagerParams.connectionString, m_callParams);

                if (queryResult.Success)
                {

                    // Извлечь данные
                    PropertyDescription = Utils.UnPackData<string[]>(queryResult.Data as Byte[]);

                    // As in the single-user reset, the caller receives the unpacked array instead
                    // of the raw bytes.
                    queryResult.Data = PropertyDescription;
                }
                else
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при сбросе всех свойств. {0}", queryResult.LogMessage));
                }

                return queryResult;
            }
            catch (Exception getEx)
            {
                ClientLogger.Error("Ошибка сброса простой настройки для всех через WEB-сервис", getEx);
                return ServiceWrapper.GetResultObject(null, getEx);
            }
        }

        /// <summary>
        /// Отображает форму изменения простой настройки
        /// </summary>
        public override void ShowEditForm()
        {
            // Cleared first so a change from an earlier edit is not reported after a dialog that
            // changed nothing.
            m_dataHasChanged = false;

            ClientLogger.Debug("Открываем форму редактирования простой настройки");
            FormDocumentSettingsSimple frm = new FormDocumentSettingsSimple(this);
            frm.ShowDialog();

            // Read after the modal dialog has closed; the flag reflects only this session.
            m_dataHasChanged = frm.DataChanged;
        }

        /// <summary>
        /// Оформление строки в нужный формат
        /// </summary>
        private string GenerateSaveString()
        {
            string str = "";

            // An unknown type tag falls through the switch and yields an empty string.
            switch (PropertyDescription[2])
            {
                case "CASE":
                case "MCASE":
                    str = PropertyDescription[5];
                    // The value is followed by each option prefixed with '#'. For example, value
                    // "1" with options A and B gives "1#A#B".
                    for (int i = m_baseLength + 1; i < PropertyDescription.Length; i++)
                    {
                        str += string.Format("#{0}", PropertyDescription[i]);
                    }
                    break;
                case "NUMERIC":
                case "DATETIME":
                case "DIRPATH":
                case "BIT":
                case "SMALLINT":
                case "INT":
                case "VARCHAR":
                    str = PropertyDescription[5];
                    break;
            }

            return str;
        }

        /// <summary>
        /// Функция сохранения значения простой настройки напрямую в базу данных
        /// </summary>
        public ServerResult SaveDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Сохраняем значение простой настройки через Web-сервис
        /// </summary>
        public ServerResult SaveToWebService()
        {
            ClientLogger.Debug("Сохраняем простую настройку через Web сервис");

            try
            {
                // Оформить строку для сохранения
                string str = GenerateSaveString();

                // Получить адрес сервиса и создать обертку
                ServerGetResult result = ServiceWrapper.GetService(ManagerParams.connectionString);
                // The save string is already built, so a failure here leaves the description
                // untouched.
                if (!result.Success)
                {
                    return result;
                }

                // Вызвать функцию сервиса SQL Server
                ServerQueryResult queryResult = result.Service.SaveSimpleParamValue(
                    ManagerParams.connectionString,
                    m_callParams,
                    str);
                if (queryResult.Success)
                {
                    // On success, index 3 takes the current user id unless that id is the literal
                    // "NULL".
                    if (m_users.CurrentUid != "NULL")
                    {
                        PropertyDescription[3] = m_users.CurrentUid;
                    }
                    PropertyDescription = PropertyDescription;
                    // The caller receives the local description array, not server data.
                    queryResult.Data = PropertyDescription;
                }
                else
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при сохранении настройки. {0}", queryResult.LogMessage));
                }

                return queryResult;
            }
            catch (Exception getEx)
            {
                ClientLogger.Error("Ошибка сохранения простого значения через Web-сервис", getEx);
                // Failures are logged and wrapped in a result object, so callers check Success
                // rather than catch.
                return ServiceWrapper.GetResultObject(null, getEx);
            }
        }
    }
}
