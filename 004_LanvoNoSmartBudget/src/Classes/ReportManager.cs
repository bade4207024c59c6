/*
 * Fetches a report's DataSet either from a serialized cache file or from the web service, using
 * one ObjectManagerParams given when the instance is created. GetFromWebService checks how many
 * operation arguments there are and picks one of two requests. The report-data request reads
 * fourteen positional arguments, and the settings request reads the connection string plus three.
 * Both service requests log a failed call and return null, return null on an empty payload, and
 * otherwise unpack the bytes into a DataSet. GetFromFileCache and GetFromWebService also keep
 * their result in dsReport.
 */
using System;
using System.Data;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using KSCommon.Services;


namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Вспомогательный класс писателя-читателя конструктора репрупорта
    /// </summary>
    public sealed class ReportManager : IManagableObject
    {
        /// <summary>
        /// Переменная, содержащая DataSet для данных отчета
        /// </summary>
        private DataSet dsReport;
        /// <summary>
        /// Переменная, содержащая параметры получения отчета
        /// </summary>
        private ObjectManagerParams m_objectManagerParams;


        /// <summary>
        /// Конструктор очищает данные класса
        /// </summary>
        private ReportManager()
        {

        }

        /// <summary>
        /// Компоновка класса происходит по шаблону "Экземпляр класса"
        /// </summary>
        /// <param name="objectManagerParams">Параметры соединения</param>
        /// <returns>Начальное создание класса</returns>
        public static ReportManager GetReportManager(ObjectManagerParams objectManagerParams)
        {
            // The constructor is private, so this factory is the only way to get an instance, and
            // each instance carries the parameters it was created with.
            ReportManager res = new ReportManager();
            res.m_objectManagerParams = objectManagerParams;
            return res;
        }

        #region IObjectManager Members

        /// <summary>
        /// взятие данных с кеша
        /// </summary>
        /// <returns>взятые данные</returns>
        public Object GetFromFileCache()
        {
            // The cache file is deserialized as a DataSet. The as-cast gives null when the stored
            // object is not a DataSet, and that null is both kept in dsReport and returned.
            dsReport = ObjectSerializer.Deserialize(m_objectManagerParams.fileName, typeof(DataSet)) as DataSet;
            return dsReport;
        }


        /// <summary>
        /// Получение данных с веб-сервиса
        /// </summary>
        /// <returns></returns>
        public DataSet GetFromWebServiceReportData(KSSmartService service)
        {
            // Report data gets twenty times the configured service timeout, four times what the
            // settings request gets. For example, a setting of 30000 becomes 600000 here and
            // 150000 there.
            service.Timeout = SmartClientSettings.ServiceTimeout * 20;
            // Arguments are passed strictly by position, so the array must hold at least fourteen
            // entries, as the one built by ReportClass.createParams does. Fewer entries throw
            // IndexOutOfRangeException.
            ServerResult res = service.GetReportData(
                m_objectManagerParams.operationArguments[0],
                m_objectManagerParams.operationArguments[1],
                m_objectManagerParams.operationArguments[2],
                m_objectManagerParams.operationArguments[3],
                m_objectManagerParams.operationArguments[4],
                m_objectManagerParams.operationArguments[5],
                m_objectManagerParams.operationArguments[6],
                m_objectManagerParams.operationArguments[7],
                m_objectManagerParams.operationArguments[8],
                m_objectManagerParams.operationArguments[9],
                m_objectManagerParams.operationArguments[10],
                m_objectManagerParams.operationArguments[11],
                m_objectManagerParams.operationArguments[12],
                m_objectManagerParams.operationArguments[13]
            );
            // A failed server result is logged with its LogMessage and returned as null, so
            // callers see the same null as for an empty report.
            if (!res.Success)
            {
                ClientLogger.Error("Ошибка на сервисе при получении отчета. " + res.LogMessage);
                return null;
            }
            Byte[] bData = (res as ServerQueryResult).Data as Byte[];
            // A missing or zero-length payload also yields null rather than an empty DataSet.
            if (bData == null || bData.Length == 0)
            {
                return null;
            }
            else
            {
                return Utils.UnPackData<DataSet>(bData);
            }
        }

        /// <summary>
        /// Получение данных с веб-сервиса
        /// </summary>
        /// <returns></returns>
        public DataSet GetFromWebServiceReportSettings(KSSmartService service)
        {
            service.Timeout = SmartClientSettings.ServiceTimeout * 5;
            // The connection string goes first and only argument entries 0 to 2 are read, so an
            // array of three is enough here.
            ServerResult res = service.GetReportSettings(m_objectManagerParams.connectionString,
                m_objectManagerParams.operationArguments[0],
                m_objectManagerParams.operationArguments[1],
                m_objectManagerParams.operationArguments[2]
            );
            if (!res.Success)
            {
                ClientLogger.Error("Ошибка на сервисе при получении отчета. " + res.LogMessage);
                return null;
            }
            Byte[] bData = (res as ServerQueryResult).Data as Byte[];
            if (bData == null || bData.Length == 0)
            {
                return null;
            }
            else
            {
                return Utils.UnPackData<DataSet>(bData);
            }
        }

        /// <summary>
        /// взятие данных с web-сервиса
        /// </summary>
        /// <returns>взятые данные</returns>
        public Object GetFromWebService(KSSmartService service)
        {
            // Arrays longer than three entries go to the report-data request (createParams builds
            // fourteen), and anything shorter goes to settings. An array of exactly three
            // therefore takes the settings branch.
            if (m_objectManagerParams.operationArguments.Length > 3) // 13 Эт кривая и явно сомнительно работающая проверка, но сдесь что-то поменять авторы отчета не дают:(
            {
                dsReport = GetFromWebServiceReportData(service);
                return dsReport;
            }
            else//получение настроек
            {
                dsReport = GetFromWebServiceReportSettings(service);
                return dsReport;
            }
        }

        /// <summary>
        /// Возвращение параметров соединения
        /// </summary>
        public ObjectManagerParams ManagerParams
        {
            get
            {
                return m_objectManagerParams;
            }
        }

        #endregion
    }
}
