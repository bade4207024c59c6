using System;
using System.Data;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Схема документа (GetDocumentSchema): свойства объекта (obj), поля (GET_OBJECT_FIELDS: view, edit,
	/// select, property), таблицы значений (DOC_EDIT @nLink=-1) и их схемы. Кэш Schemes\schema_[код].xml
	/// </summary>
	public class DocumentSchema : IManagableObject
	{
		/// <summary>Код схемы первичных документов (сканы)</summary>
		private const string PRIMARY_DOCUMENT_CODE = "DOCUMENT_MODE_PRIMARY_IMAGE";

		private ObjectManagerParams m_managerParams;
		private string m_code;
		private WelraLor.SchemaTransferObject m_transferObject;
		private ObjectProperties m_objectProperties;
		private TableSchemas m_tableSchemas;
		private string m_closeCode;
		private DataSet m_valuesSchema;

		private DocumentSchema()
		{
			m_managerParams = new ObjectManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
			m_managerParams.isDownloadForced = SmartClientSettings.ForceDocumentSchema;
		}

		/// <summary>
		/// Схема объекта; получается менеджером объектов (ObjectManager)
		/// </summary>
		public static DocumentSchema PrepareSchema(string objectCode)
		{
			DocumentSchema schema = new DocumentSchema();
			schema.m_code = objectCode;
			schema.m_managerParams.fileName = System.IO.Path.Combine(Mapper.DirPath("Schemes"), string.Format("schema_{0}.xml", objectCode));
			return schema;
		}

		/// <summary>
		/// Пустая схема (для чтения файла кэша или словаря, заполненного вручную)
		/// </summary>
		public static DocumentSchema GetEmptySchema()
		{
			DocumentSchema schema = new DocumentSchema();
			schema.m_objectProperties = new ObjectProperties(null);
			return schema;
		}

		#region Члены IManagableObject

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public object GetFromFileCache()
		{
			WelraLor.SchemaTransferObject schema = ObjectManager.ReadCache(m_managerParams, typeof(WelraLor.SchemaTransferObject)) as WelraLor.SchemaTransferObject;
			return InitSchema(schema) ? schema : null;
		}

		public object GetFromWebService(KSSmartService service)
		{
			ClientLogger.Debug(string.Format("Получение схемы документа {0} через сервис.", m_code));
			ServerResult result = service.GetDocumentSchema(m_managerParams.connectionString, m_code);
			if (!ObjectManager.CheckServiceResult(m_managerParams, result, "получении схемы документа"))
			{
				return null;
			}
			WelraLor.SchemaTransferObject schema = Utils.UnPackData<WelraLor.SchemaTransferObject>((result as ServerQueryResult).Data as byte[]);
			if (!InitSchema(schema))
			{
				ClientLogger.Error(string.Format("Получена пустая схема документа {0}.", m_code));
				m_managerParams.Result = ServiceWrapper.GetResultObject(null, false,
					"Не удалось получить структуру документа.",
					string.Format("Сервис вернул схему документа {0} без свойств объекта", m_code));
				return null;
			}
			return schema;
		}

		#endregion

		/// <summary>
		/// Свойства объекта должны содержать хотя бы одну строку
		/// </summary>
		private bool InitSchema(WelraLor.SchemaTransferObject schema)
		{
			if (schema == null || schema.ObjectProperties == null || schema.ObjectProperties.Tables.Count == 0
				|| schema.ObjectProperties.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			m_transferObject = schema;
			m_objectProperties = new ObjectProperties(schema.ObjectProperties.Tables[0].Rows[0]);
			m_code = m_objectProperties.Code;
			m_closeCode = m_objectProperties.GetValue("CloseCode");
			m_valuesSchema = schema.DocumentValues;
			m_tableSchemas = new TableSchemas(schema.SchemaTables, schema.DocumentValues);
			return true;
		}

		#region Свойства

		public ObjectProperties ObjectProperties
		{
			get { return m_objectProperties; }
		}

		public TableSchemas TableSchemas
		{
			get { return m_tableSchemas; }
		}

		/// <summary>
		/// Поля объекта: таблицы view, edit, select, property
		/// </summary>
		private DataSet ObjectFields
		{
			get { return m_transferObject == null ? null : m_transferObject.ObjectFields; }
		}

		/// <summary>
		/// Колонка с линком документа (строки списка, справочника)
		/// </summary>
		public string CloseCode
		{
			get { return m_closeCode; }
			set { m_closeCode = value; }
		}

		/// <summary>
		/// Поля редактирования (таблица edit)
		/// </summary>
		public DataTable EditFields
		{
			get { return GetFieldsTable("edit"); }
		}

		/// <summary>
		/// Поля списка (таблица view)
		/// </summary>
		public DataTable ViewFields
		{
			get { return GetFieldsTable("view"); }
		}

		public bool IsPrimaryDocumentSchema
		{
			get { return m_objectProperties != null && string.Equals(m_objectProperties.Code, PRIMARY_DOCUMENT_CODE, StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>
		/// Маска доступа к объекту (видимость инструментов панели)
		/// </summary>
		public int ObjectAccess
		{
			get
			{
				int access;
				if (m_objectProperties == null || !int.TryParse(m_objectProperties.GetValue("ObjectAccess"), out access))
				{
					return 0;
				}
				return access;
			}
		}

		/// <summary>
		/// Текст T-SQL удаления документов (работает с #t_doc_links)
		/// </summary>
		public string RemoveObjectMethodSQL
		{
			get { return m_objectProperties == null ? null : m_objectProperties.GetValue("RemoveObjectMethodSQL"); }
		}

		/// <summary>
		/// Текст T-SQL выборки записей
		/// </summary>
		public string SelectRecordsMethodSQL
		{
			get { return m_objectProperties == null ? null : m_objectProperties.GetValue("SelectRecordsMethodSQL"); }
		}

		/// <summary>
		/// Таблицы значений документа (alias, hdr, ...) - образец для нового документа
		/// </summary>
		public DataSet ValuesSchema
		{
			get { return m_valuesSchema; }
			set { m_valuesSchema = value; }
		}

		#endregion

		private DataTable GetFieldsTable(string name)
		{
			DataSet fields = ObjectFields;
			if (fields == null || !fields.Tables.Contains(name))
			{
				return null;
			}
			return fields.Tables[name];
		}
	}
}
