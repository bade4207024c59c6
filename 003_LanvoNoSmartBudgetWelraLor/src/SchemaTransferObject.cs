/*
 * A container for four separate DataSets behind plain get/set properties, with no copying or
 * checks; each starts as null until it is set. The [Serializable] attribute lets runtime
 * serializers such as BinaryFormatter carry the object together with the DataSets it references.
 */
using System;

using System.Data;

namespace LanvoNo.SmartBudget.WelraLor
{
    /// <summary>
    /// Класс для интеграции схемы и данных между клиентами и сервером.
    /// Класс является бизнес-объектом. Внутри содержит DataTable, которые сериализуются,
    /// Упаковываются и передаются на сервер
    /// </summary>
    [Serializable]
    public class SchemaTransferObject
    {
        #region Поля

        /// <summary>
        /// These fields are read and written only through the matching properties below; nothing
        /// else in the class touches them.
        /// </summary>
        private DataSet m_documentValues;
        private DataSet m_objectProperties;
        private DataSet m_objectFields;
        private DataSet m_schemaTables;

        #endregion

        #region Свойства

        #region DocumentValues

        public DataSet DocumentValues
        {
            get { return m_documentValues; }
            set { m_documentValues = value; }
        }

        #endregion

        #region ObjectProperties

        public DataSet ObjectProperties
        {
            get { return m_objectProperties; }
            set { m_objectProperties = value; }
        }

        #endregion

        #region ObjectFields

        public DataSet ObjectFields
        {
            get { return m_objectFields; }
            set { m_objectFields = value; }
        }

        #endregion

        #region SchemaTables

        public DataSet SchemaTables
        {
            get { return m_schemaTables; }
            set { m_schemaTables = value; }
        }

        #endregion

        #endregion
    }
}
