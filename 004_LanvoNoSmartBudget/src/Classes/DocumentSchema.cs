using System;
using System.Data;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Схема документа (GetDocumentSchema): свойства объекта, поля, таблицы значений и их схемы
	/// </summary>
	public class DocumentSchema : IManagableObject
	{
		private ObjectManagerParams m_managerParams;
		private string m_code;
		private WelraLor.SchemaTransferObject m_transferObject;
		private ObjectProperties m_objectProperties;
		private TableSchemas m_tableSchemas;
		private string m_closeCode;

		private DocumentSchema()
		{
			m_managerParams = new ObjectManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
			m_managerParams.isDownloadForced = SmartClientSettings.ForceDocumentSchema;
		}

		public static DocumentSchema PrepareSchema(string objectCode)
		{
			DocumentSchema schema = new DocumentSchema();
			schema.m_code = objectCode;
			schema.m_managerParams.fileName = string.Format("{0}\\schema_{1}.xml", Mapper.DirPath("Schemes"), objectCode);
			return schema;
		}

		public static DocumentSchema GetEmptySchema()
		{
			return new DocumentSchema();
		}

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public ObjectProperties ObjectProperties
		{
			get { return m_objectProperties; }
		}

		public TableSchemas TableSchemas
		{
			get { return m_tableSchemas; }
		}

		public string CloseCode
		{
			get { return m_closeCode; }
			set { m_closeCode = value; }
		}

		public DataTable EditFields
		{
			get { return null; }
		}

		public bool IsPrimaryDocumentSchema
		{
			get { return false; }
		}

		public int ObjectAccess
		{
			get { return 0; }
		}

		public string RemoveObjectMethodSQL
		{
			get { return null; }
		}

		public string SelectRecordsMethodSQL
		{
			get { return null; }
		}

		public DataSet ValuesSchema
		{
			get { return m_transferObject == null ? null : m_transferObject.DocumentValues; }
			set { }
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
