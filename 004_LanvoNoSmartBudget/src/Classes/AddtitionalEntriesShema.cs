/*
 * Loads the schema of extra document attributes as a DataSet and keeps it in m_fields, either by
 * deserializing a local cache file or by asking the service for the fields of the
 * DOCUMENTS_EXTRA_ATTR_EDIT object. The constructor fills the manager parameters once: the
 * connection string, the cache file path in the SCHEMES directory and the forced-download flag
 * from settings. Both loaders write m_fields, and ColumnsFields and RowsFields read its tables 1
 * and 2. If either loader gets a null or table-less set, it clears m_fields and returns null.
 * Cache errors are logged and swallowed, while service errors are logged and rethrown.
 */
using System;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;
using System.Data;

namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Менеджер схемы дополнительных реквизитов документов
    /// </summary>
    class AddtitionalEntriesShema : IManagableObject
    {
        ///<summary> Код объекта</summary>
        const string m_objCode = "DOCUMENTS_EXTRA_ATTR_EDIT";

        ///<summary> Набор полей для заполнения</summary>
        private DataSet m_fields;

        /// <summary>Параметры менеджера объекта</summary>
        private ObjectManagerParams m_managerParams;

        /// <summary>Параметры менеджера объекта</summary>
        public ObjectManagerParams ManagerParams
        {
            get { return m_managerParams; }
        }

        /// <summary>Колонки для редактирования</summary>
        public DataTable ColumnsFields
        {
            get
            {
                // Table 0 is never exposed here. A set with one table gives null, because Count 1
                // <= 1.
                if(m_fields == null || m_fields.Tables.Count <= 1)
                {
                    return null;
                }
                return m_fields.Tables[1];
            }
        }
        /// <summary>Строки для редактирования</summary>
        public DataTable RowsFields
        {
            get
            {
                // A set with exactly two tables still returns a table from ColumnsFields but gives
                // null here.
                if(m_fields == null || m_fields.Tables.Count <= 2)
                {
                    return null;
                }
                return m_fields.Tables[2];
            }
        }


        /// <summary>
        /// Конструктор
        /// </summary>
        public AddtitionalEntriesShema()
        {
            // Основные параметры менеджера схемы
            m_managerParams = new ObjectManagerParams();
            m_managerParams.connectionString = SmartClientSettings.ConnectionString;
            // The path is built with a backslash separator, for example "<SCHEMES
            // dir>\schema_additional_entries.xml".
            m_managerParams.fileName = string.Format(@"{0}\schema_additional_entries.xml", Mapper.DirPath("SCHEMES"));
            m_managerParams.isDownloadForced = SmartClientSettings.ForceDocumentSchema;
        }


        /// <summary>
        /// Получение полей из локального файла кеша
        /// </summary>
        public object GetFromFileCache()
        {
            // Пытаемся загрузить схему из файла
            ClientLogger.Debug(String.Format(
                "Пытаемся загрузить схему доп реквизитов из кэша [{0}].", m_managerParams.fileName));
            try
            {
                // The "as" cast yields null when the file holds something other than a DataSet, so
                // that case goes to the empty branch below.
                m_fields = WelraLor.ObjectSerializer.Deserialize(m_managerParams.fileName, typeof(DataSet)) as DataSet;

                if(m_fields == null || m_fields.Tables.Count == 0)
                {
                    ClientLogger.Debug("Схема пуста, возвращаем null.");
                    // Clearing the field makes ColumnsFields and RowsFields return null instead of
                    // tables from the empty set.
                    m_fields = null;
                    return null;
                }

                ClientLogger.Debug("Схема загружена из кэша.");
                return m_fields;
            }
            catch(Exception e)
            {
                ClientLogger.Error(String.Format(
                    "Ошибка при загрузке схемы доп реквизитов из кэша, возвращаем null [{0}].", m_managerParams.fileName), e);
                // If Deserialize throws, the assignment never happens, so m_fields keeps whatever
                // it held before this call.
                return null;
            }
        }

        /// <summary>
        /// Получение полей через сервис
        /// </summary>
        public object GetFromWebService(KSSmartService service)
        {
            ClientLogger.Debug("Пытаемся загрузить схему доп реквизитов через сервис.");
            try
            {
                ServerResult serverRes;
                serverRes = service.GetObjectFields(m_managerParams.connectionString, m_objCode);
                // A failed service result is returned as null without changing m_fields.
                if(!serverRes.Success)
                {
                    ClientLogger.Error("Ошибка на сервисе при получении схемы доп. реквизитов. " + serverRes.LogMessage);
                    return null;
                }

                // The result is cast to ServerQueryResult and its Data to byte[] with "as". If
                // either is of another type, the call gets null, and UnPackData then either
                // throws, which reaches the catch below, or returns null, which goes to the empty
                // branch.
                m_fields = KSCommon.Utils.UnPackData<DataSet>(((serverRes as ServerQueryResult).Data as byte[]));
                if(m_fields == null || m_fields.Tables.Count == 0)
                {
                    ClientLogger.Debug("Схема пуста, возвращаем null.");
                    m_fields = null;
                    return null;
                }

                ClientLogger.Debug(String.Format(
                    "Схема доп реквизитов загружена через сервис."));
                return m_fields;
            }
            catch(Exception e)
            {
                ClientLogger.Error("Exception при закачке схемы доп реквизитов.", e);
                // Unlike the cache loader, this loader propagates the exception to the caller
                // after logging it.
                throw;
            }
        }
    }
}
