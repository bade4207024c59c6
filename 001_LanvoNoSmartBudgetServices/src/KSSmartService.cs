/*
 * Publishes the business application's operations as an ASMX SOAP service that conforms to WS-I
 * Basic Profile 1.1. Each web method forwards its arguments to a static method of a service class
 * such as DocumentService, ReportService or DocSettingsService and returns that result unchanged,
 * so the behaviour lives in those classes. The class keeps no state of its own: most calls carry
 * the database connection string from the client, and server folders are resolved here with
 * Server.MapPath before forwarding. No MessageName is set, so each SOAP operation is named after
 * its method, and renaming or reordering parameters changes the published contract.
 */
using System;
using System.Web;
using System.Web.Services;
using LanvoNo.SmartBudget.WelraLor.SmartConfigurator;
using ServerQueryResult = LanvoNo.SmartBudget.WelraLor.ServerQueryResult;

namespace LanvoNo.SmartBudget.Services
{
    /// <summary>
    /// Функции Веб-сервиса бизнес-приложения
    /// </summary>
    [WebService(Namespace = "http://www.services.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class KSSmartService : System.Web.Services.WebService
    {
        #region Публичные функции

        /// <summary>
        /// Обновление базы по ComPropChange
        /// </summary>
        [WebMethod]
        public ServerQueryResult ExecuteNonQuery(string connectionString, string command)
        {
            // Forwards to SqlCommon.ExecNonQuery: the text runs as one batch, an empty command
            // succeeds without a database call, and errors return as a failed result that carries
            // the exception message rather than as a SOAP fault.
            return SqlCommon.ExecNonQuery(connectionString, command);
        }

        /// <summary>
        /// The result payload is the DataSet that SqlCommon.ExecutePackedDataSet serializes and
        /// compresses; a null DataSet or any error gives a failed result with the message.
        /// </summary>
        [WebMethod]
        public ServerQueryResult ExecutePackedDataSet(string connectionString, string commanText)
        {
            return SqlCommon.ExecutePackedDataSet(connectionString, commanText);
        }

        /// <summary>
        /// Hands both arguments, in the same order, to StateService.GetState.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetState(string connectionString, string command)
        {
            return StateService.GetState(connectionString, command);
        }

        /// <summary>
        /// Unlike most methods here, this returns DocumentService's SaveDocumentResult rather than
        /// a ServerQueryResult; passSoftControl is passed on untouched.
        /// </summary>
        [WebMethod]
        public SaveDocumentResult SaveDocument(string connectionString, string objCode, string scripts, bool passSoftControl)
        {
            return DocumentService.SaveDocument(connectionString, objCode, scripts, passSoftControl);
        }

        /// <summary>
        /// Removes one document by link; DeleteDocuments below takes an array of links with the
        /// same objLink and deleteMethod.
        /// </summary>
        [WebMethod]
        public ServerQueryResult DeleteDocument(string connectionString, string objLink, string link, string deleteMethod)
        {
            return DocumentService.DeleteDocument(connectionString, objLink, link, deleteMethod);
        }

        /// <summary>
        /// Array counterpart of DeleteDocument; the array arrives as the client sent it, so an
        /// empty or null array is handled, if at all, in DocumentService.
        /// </summary>
        [WebMethod]
        public ServerQueryResult DeleteDocuments(string connectionString, string objLink, string[] links, string deleteMethod)
        {
            return DocumentService.DeleteDocuments(connectionString, objLink, links, deleteMethod);
        }

        /// <summary>
        /// Forwards the service path and link unchanged to DocumentService.GetPrimaryDocumentsList.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetPrimaryDocumentsList(string connectionString, string servicePath, string link)
        {
            return DocumentService.GetPrimaryDocumentsList(connectionString, servicePath, link);
        }

        /// <summary>
        /// useCompression is only passed through; DocumentService.GetPrimaryDocument decides
        /// whether the returned payload is compressed.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetPrimaryDocument(string connectionString, string docPath, bool useCompression)
        {
            return DocumentService.GetPrimaryDocument(connectionString, docPath, useCompression);
        }

        /// <summary>
        /// The file bytes arrive base64-encoded in the SOAP message and are forwarded with the
        /// client's file name and its usedCompression flag.
        /// </summary>
        [WebMethod]
        public ServerQueryResult AddPrimaryDocument(string connectionString, Byte[] bytes, string fileName, bool usedCompression)
        {
            return DocumentService.AddPrimaryDocument(connectionString, bytes, fileName, usedCompression);
        }

        /// <summary>
        /// links is a single string here, unlike the string arrays that other methods take.
        /// </summary>
        [WebMethod]
        public ServerQueryResult RemovePrimaryDocuments(string connectionString, string servicePath, string docLink, string links)
        {
            return DocumentService.RemovePrimaryDocuments(connectionString, servicePath, docLink, links);
        }

        /// <summary>
        /// Доступ к выборкам
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetUserSqueryAccess(string code, string connectionString, string userName)
        {
            // The code comes before the connection string, matching the parameter order of
            // ReportService.GetUserSqueryAccess.
            return ReportService.GetUserSqueryAccess(code, connectionString, userName);
        }

        /// <summary>
        /// The Obsolete attribute only raises compiler warnings for C# code that calls this method
        /// directly; the operation stays published, and the attribute's message names
        /// LoginManager.TestConnection as the client entry point.
        /// </summary>
        [System.Obsolete("Метод сервиса напрямую не использовать, с клиента LoginManager.TestConnection")]
        [WebMethod]
        public string TestConnection(string connectionString, bool testDBCOnnection)
        {
            return AuthorizationService.TestConnection(connectionString, testDBCOnnection);
        }

        /// <summary>
        /// Returns AuthorizationService's SqlConnectResultTransferObject instead of a
        /// ServerQueryResult.
        /// </summary>
        [WebMethod]
        public SqlConnectResultTransferObject TestSqlConnection(string connectionString)
        {
            return AuthorizationService.TestSqlConnection(connectionString);
        }

        /// <summary>
        /// Takes no connection string; the NEW_REP and TEMP/OUT folders are mapped to physical
        /// paths relative to the requested service before ReportService.PrepareModules runs.
        /// </summary>
        [WebMethod]
        public ServerQueryResult PrepareModules()
        {
            return ReportService.PrepareModules(Server.MapPath("NEW_REP"), Server.MapPath("TEMP/OUT"));
        }

        /// <summary>
        /// Maps the same two folders as PrepareModules and adds the template name from the client.
        /// </summary>
        [WebMethod]
        public ServerQueryResult PrepareTemplate(string templName)
        {
            return ReportService.PrepareTemplate(templName, Server.MapPath("NEW_REP"), Server.MapPath("TEMP/OUT"));
        }

        /// <summary>
        /// Reads the navigator tree through NavigatorService, using the database that the client's
        /// connection string names.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetNavigatorTree(string connectionString)
        {
            return NavigatorService.GetNavigatorTree(connectionString);
        }

        /// <summary>
        /// Calls ToolbarService.GetToolBar, spelled with a capital B, and passes code, both
        /// visibility values and nLink in order.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetToolbar(string connectionString, string code, string visibility1, string visibility2, string nLink)
        {
            return ToolbarService.GetToolBar(connectionString, code, visibility1, visibility2, nLink);
        }

        /// <summary>
        /// Goes to ReportService, whereas GetNewReportSettings, GetGroup and GetNewReportVariant go
        /// to NewReportService.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetReportSettings(string connectionString, string gateLink, string repName, string user)
        {
            return ReportService.GetReportSettings(connectionString, gateLink, repName, user);
        }

        /// <summary>
        /// Получение новой сборки устройства setup
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetNewReportSettings(string connectionString, string link, string variant, string user, string repCode)
        {
            // Maps to NewReportService.GetReportSettings, a method name that ReportService also
            // has, so check the class when tracing a call.
            return NewReportService.GetReportSettings(connectionString, link, variant, user, repCode);
        }

        /// <summary>
        /// The connection string moves from first to last place: NewReportService.GetGroup takes
        /// link, repNum and parent first.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetGroup(string connectionString, string link, string repNum, string parent)
        {
            return NewReportService.GetGroup(link, repNum, parent, connectionString);
        }

        /// <summary>
        /// Maps to NewReportService.GetReportVariant with the same four arguments in order.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetNewReportVariant(string connectionString, string link, string variant, string user)
        {
            return NewReportService.GetReportVariant(connectionString, link, variant, user);
        }

        /// <summary>
        /// All fourteen arguments go to ReportService.GetReportData in the same order, with
        /// userName first rather than the connection string.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetReportData(
            string userName,
            string connectionString,
            string repCode,
            string links,
            string pathTempl,
            string pathDbf,
            string nastr,
            string otbors,
            string repName,
            string tree,
            string currTree,
            string currGroup,
            string gateLink,
            string variant)
        {
            return ReportService.GetReportData(
                userName,
                connectionString,
                repCode,
                links,
                pathTempl,
                pathDbf,
                nastr,
                otbors,
                repName,
                tree,
                currTree,
                currGroup,
                gateLink,
                variant);
        }

        /// <summary>
        /// Published as GetDates but calls DateTimeService.GetDateTime; SetDateTime below writes
        /// through the same service.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetDates(string connectionString)
        {
            return DateTimeService.GetDateTime(connectionString);
        }

        /// <summary>
        /// Получение метаданных объекта (объект, макс. размер файла, перечень типов)
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetDocumentSchema(string connectionString, string objectCode)
        {
            // Calls DocumentService.GetSchema, whose name differs from this operation's.
            return DocumentService.GetSchema(connectionString, objectCode);
        }

        /// <summary>
        /// Takes the same arguments as GetDocumentSchema and forwards them to
        /// DocumentService.GetObjectFields.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetObjectFields(string connectionString, string objectCode)
        {
            return DocumentService.GetObjectFields(connectionString, objectCode);
        }

        /// <summary>
        /// Получение информации по полям БДК
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetBKFields(string connectionString)
        {
            // Needs only the connection string; no object code is passed.
            return DocumentService.GetBKFields(connectionString);
        }

        /// <summary>
        /// docCode comes before the connection string, as in GetUserSqueryAccess.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetDocType(string docCode, string connectionString)
        {
            return ReportService.GetDocType(docCode, connectionString);
        }

        /// <summary>
        /// Lists dictionaries through DictionaryService; PrepareDictionary below works on a single
        /// dictionary code.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetDictionaryList(string connectionString)
        {
            return DictionaryService.GetDictionaryList(connectionString);
        }

        /// <summary>
        /// selectRecordsMethodSql is forwarded exactly as received to
        /// DocumentService.GetDocumentsList.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetDocumentsList(string connectionString, string selectRecordsMethodSql)
        {
            return DocumentService.GetDocumentsList(connectionString, selectRecordsMethodSql);
        }

        /// <summary>
        /// Reads one document's values by its code and link.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetDocumentValues(string connectionString, string documentCode, string documentLink)
        {
            return DocumentService.GetDocumentValues(connectionString, documentCode, documentLink);
        }

        /// <summary>
        /// dateTime travels as a string; DateTimeService.SetDateTime does any parsing.
        /// </summary>
        [WebMethod]
        public ServerQueryResult SetDateTime(string connectionString, string dateTime)
        {
            return DateTimeService.SetDateTime(connectionString, dateTime);
        }

        [WebMethod]
        public ServerQueryResult PrepareDictionary(string connectionString, string dictionaryCode)
        {
            return DictionaryService.PrepareDictionary(connectionString, dictionaryCode);
        }

        /// <summary>
        /// Reads the settings through CryptoService.GetCryptoSettings with only the connection
        /// string.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetCryptoSettings(string connectionString)
        {
            return CryptoService.GetCryptoSettings(connectionString);
        }

        /// <summary>
        /// GetEodFileTxt and GetEodFileDbf call the same EDEService.GetFile and differ only in the
        /// last argument, 1 here and 2 in the next method.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetEodFileTxt(string connectionString, string docCode, string stringLinks)
        {
            return EDEService.GetFile(connectionString, docCode, stringLinks, 1);
        }

        /// <summary>
        /// Passes 2 where GetEodFileTxt passes 1.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetEodFileDbf(string connectionString, string docCode, string stringLinks)
        {
            return EDEService.GetFile(connectionString, docCode, stringLinks, 2);
        }

        /// <summary>
        /// Reads the format through EDEService.GetEDEFormat with only the connection string.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetEDEFormat(string connectionString)
        {
            return EDEService.GetEDEFormat(connectionString);
        }

        /// <summary>
        /// EDEGetDocumentList and EDESaveDocuments take the same three arguments, and the script
        /// text is forwarded unchanged.
        /// </summary>
        [WebMethod]
        public ServerQueryResult EDEGetDocumentList(string connectionString, string script, string objectCode)
        {
            return EDEService.EDEGetDocumentList(connectionString, script, objectCode);
        }

        [WebMethod]
        public ServerQueryResult EDESaveDocuments(string connectionString, string script, string objectCode)
        {
            return EDEService.EDESaveDocuments(connectionString, script, objectCode);
        }

        /// <summary>
        /// Maps to CryptoService.GetSignatures with the array of document links.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetSignaturesInfo(string connectionString, string documentCode, string[] documentLinks)
        {
            return CryptoService.GetSignatures(connectionString, documentCode, documentLinks);
        }

        /// <summary>
        /// links and signatures are passed as two separate arrays; CryptoService.SetSignatures
        /// matches them up and returns a SignDocumentsResult.
        /// </summary>
        [WebMethod]
        public SignDocumentsResult SetSignatures(string connectionString, string documentCode, string[] links, string[] signatures)
        {
            return CryptoService.SetSignatures(connectionString, documentCode, links, signatures);
        }

        /// <summary>
        /// Интеграция SmartConfigurator
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetDocumentSettings(string connectionString, string docCode)
        {
            // This method and every one after it down to ExportFmtPrim delegate to
            // DocSettingsService, often under a different method name.
            return DocSettingsService.GetDocumentSettings(connectionString, docCode);
        }

        [WebMethod]
        public ServerQueryResult GetUserList(string connectionString, bool getSelects)
        {
            // getSelects is forwarded as the client sent it to DocSettingsService.GetUserList.
            return DocSettingsService.GetUserList(connectionString, getSelects);
        }

        /// <summary>
        /// Maps to DocSettingsService.GetSubPropArr; allUid goes on as one array beside the single
        /// uid.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetSettingsProperties(string connectionString, string docCode, string uid, string[] allUid)
        {
            return DocSettingsService.GetSubPropArr(connectionString, docCode, uid, allUid);
        }

        /// <summary>
        /// Maps to DocSettingsService.SaveParamValue; parametres is forwarded as received.
        /// </summary>
        [WebMethod]
        public ServerQueryResult SaveSimpleParamValue(string connectionString, string[] parametres, string propValue)
        {
            return DocSettingsService.SaveParamValue(connectionString, parametres, propValue);
        }

        /// <summary>
        /// Forwards the parametres array to DocSettingsService.GetReferData.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetReferData(string connectionString, string[] parametres)
        {
            return DocSettingsService.GetReferData(connectionString, parametres);
        }

        /// <summary>
        /// Forwards all six arguments in order; strValues and checkedList stay separate arrays.
        /// </summary>
        [WebMethod]
        public ServerQueryResult SaveRefers(string connectionString, string[] parametres, string dictName, string[] strValues, string[] checkedList, string displayValue)
        {
            return DocSettingsService.SaveRefers(connectionString, parametres, dictName, strValues, checkedList, displayValue);
        }

        /// <summary>
        /// Maps to DocSettingsService.GetPropertyValue.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetPropertyDisplayValue(string connectionString, string[] parameters)
        {
            return DocSettingsService.GetPropertyValue(connectionString, parameters);
        }

        /// <summary>
        /// Maps to DocSettingsService.ResetProperty, while ResetPropertyForAll below maps to
        /// ResetSubPropValueAll; both take the same arguments.
        /// </summary>
        [WebMethod]
        public ServerQueryResult ResetPropertyValue(string connString, string[] parametres)
        {
            return DocSettingsService.ResetProperty(connString, parametres);
        }

        [WebMethod]
        public ServerQueryResult ResetPropertyForAll(string connString, string[] parametres)
        {
            return DocSettingsService.ResetSubPropValueAll(connString, parametres);
        }

        /// <summary>
        /// Maps to DocSettingsService.GetOperData.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetOperationData(string connectionString, string docCode, string propCode)
        {
            return DocSettingsService.GetOperData(connectionString, docCode, propCode);
        }

        /// <summary>
        /// Maps to DocSettingsService.GetOperConditionValue; both arrays are forwarded unchanged.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetOperationValue(string connectionString, string[] callParams, string[] condValue)
        {
            return DocSettingsService.GetOperConditionValue(connectionString, callParams, condValue);
        }

        /// <summary>
        /// opData must hold at least two items, which become separate arguments; a shorter array
        /// throws IndexOutOfRangeException and a null one NullReferenceException, and ASMX returns
        /// either as a SOAP fault.
        /// </summary>
        [WebMethod]
        public ServerQueryResult DeleteOperation(string connectionString, string automatName, string docCode, string[] opData)
        {
            return DocSettingsService.OperDelete(connectionString, automatName, docCode, opData[0], opData[1]);
        }

        /// <summary>
        /// Maps to DocSettingsService.ItemCascadeDelete with only the item link.
        /// </summary>
        [WebMethod]
        public ServerQueryResult DeleteOperationItem(string connectionString, string iLink)
        {
            return DocSettingsService.ItemCascadeDelete(connectionString, iLink);
        }

        /// <summary>
        /// opParams has the same two-item requirement as opData in DeleteOperation; only its first
        /// two items are used.
        /// </summary>
        [WebMethod]
        public ServerQueryResult InsertOperation(string connectionString, string autoId, string docId, string[] opParams)
        {
            return DocSettingsService.InsertOperation(connectionString, autoId, docId, opParams[0], opParams[1]);
        }

        /// <summary>
        /// Maps to DocSettingsService.GetConditionCheckedCodes.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetConditionChecks(string connectionString, string docCode, string automatName, string link)
        {
            return DocSettingsService.GetConditionCheckedCodes(connectionString, docCode, automatName, link);
        }

        /// <summary>
        /// Maps to FuncInsert; UpdateFunction below takes an oid instead of the childObjects array.
        /// </summary>
        [WebMethod]
        public ServerQueryResult InsertFunction(string connectionString, string funcType, string parentLink, string[] childObjects)
        {
            return DocSettingsService.FuncInsert(connectionString, funcType, parentLink, childObjects);
        }

        /// <summary>
        /// Maps to DocSettingsService.FuncUpdate, with the oid placed before funcType.
        /// </summary>
        [WebMethod]
        public ServerQueryResult UpdateFunction(string connectionString, string oid, string funcType, string parentLink)
        {
            return DocSettingsService.FuncUpdate(connectionString, oid, funcType, parentLink);
        }

        /// <summary>
        /// Maps to CondInsert; UpdateCondition below adds the oid as its second argument.
        /// </summary>
        [WebMethod]
        public ServerQueryResult InsertCondition(string connectionString, string[] condValues, string[] checks, string parentLink)
        {
            return DocSettingsService.CondInsert(connectionString, condValues, checks, parentLink);
        }

        /// <summary>
        /// Maps to DocSettingsService.CondUpdate with all five arguments in order.
        /// </summary>
        [WebMethod]
        public ServerQueryResult UpdateCondition(string connectionString, string oid, string[] condValues, string[] checks, string parentLink)
        {
            return DocSettingsService.CondUpdate(connectionString, oid, condValues, checks, parentLink);
        }

        // Экспорт - импорт документной автоматики
        [WebMethod]
        public ServerQueryResult GenerateAutomat(string connectionString, string automatName, string documentCode)
        {
            // Maps to DocSettingsService.GenerateAutomatSql.
            return DocSettingsService.GenerateAutomatSql(connectionString, automatName, documentCode);
        }

        /// <summary>
        /// Maps to DocSettingsService.ExportOperations; both operLinks and allExport are forwarded,
        /// and the export decides how they combine.
        /// </summary>
        [WebMethod]
        public ServerQueryResult ExportAutomat(string connectionString, string automatName, string documentCode, string[] operLinks, bool allExport)
        {
            return DocSettingsService.ExportOperations(connectionString, automatName, documentCode, operLinks, allExport);
        }

        /// <summary>
        /// Maps to DocSettingsService.ImportOperations; importData is the whole import payload as
        /// one string, and replace is forwarded as sent.
        /// </summary>
        [WebMethod]
        public ServerQueryResult ImportAutomat(string connectionString, string automatName, string documentCode, string importData, bool replace)
        {
            return DocSettingsService.ImportOperations(connectionString, automatName, documentCode, importData, replace);
        }

        /// <summary>
        /// userId comes last and is forwarded to DocSettingsService.GetFmtData.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetFmtData(string connectionString, string docCode, string propCode, string userId)
        {
            return DocSettingsService.GetFmtData(connectionString, docCode, propCode, userId);
        }

        /// <summary>
        /// Maps to DocSettingsService.SetFmtQueryId.
        /// </summary>
        [WebMethod]
        public ServerQueryResult SaveFmtPrimQueryId(string connectionString, string docCode, string queryId, string userId)
        {
            return DocSettingsService.SetFmtQueryId(connectionString, docCode, queryId, userId);
        }

        /// <summary>
        /// fmtData needs at least three items, which become three positional arguments of
        /// SaveFmtPrim before userId.
        /// </summary>
        [WebMethod]
        public ServerQueryResult SetFmtData(string connectionString, string docCode, string propCode, string[] fmtData, string userId)
        {
            return DocSettingsService.SaveFmtPrim(connectionString, docCode, propCode, fmtData[0], fmtData[1], fmtData[2], userId);
        }

        /// <summary>
        /// Forwards the exportParams array unchanged to DocSettingsService.ExportFmtPrim.
        /// </summary>
        [WebMethod]
        public ServerQueryResult ExportFmtPrim(string connectionString, string[] exportParams)
        {
            return DocSettingsService.ExportFmtPrim(connectionString, exportParams);
        }

        // Подписи документов, запрет
        [WebMethod]
        public ServerQueryResult GetDocsSigns(string connectionString, string docCode, string[] links)
        {
            // These signing methods go to DocumentService, unlike the CryptoService signature
            // methods above.
            return DocumentService.GetDocsSigns(connectionString, docCode, links);
        }

        /// <summary>
        /// checks is a jagged array, an array of string arrays, forwarded as is.
        /// </summary>
        [WebMethod]
        public ServerQueryResult SetDocsSigns(string connectionString, string docCode, string[] links, string[][] checks)
        {
            return DocumentService.SetDocsSigns(connectionString, docCode, links, checks);
        }

        /// <summary>
        /// modeUndo is forwarded as the client sent it to DocumentService.AutoSetDocsSigns.
        /// </summary>
        [WebMethod]
        public ServerQueryResult AutoSetDocsSigns(string connectionString, string[] links, bool modeUndo)
        {
            return DocumentService.AutoSetDocsSigns(connectionString, links, modeUndo);
        }

        /// <summary>
        /// Forwards the links array to DocumentService.ResetDocsSigns.
        /// </summary>
        [WebMethod]
        public ServerQueryResult ResetDocsSigns(string connectionString, string[] links)
        {
            return DocumentService.ResetDocsSigns(connectionString, links);
        }

        /// <summary>
        /// Forwards the links array to DocumentService.GetBreakReasons.
        /// </summary>
        [WebMethod]
        public ServerQueryResult GetBreakReasons(string connectionString, string[] links)
        {
            return DocumentService.GetBreakReasons(connectionString, links);
        }

        [WebMethod]
        public ServerQueryResult CreateReestrReport(string connectionString, string[] links)
        {
            // The stylesheet path is built here by mapping the Settings folder and appending
            // \ppregistry.xslt.
            return ReportService.CreateReestrReport(connectionString, links, Server.MapPath(@"Settings") + @"\ppregistry.xslt");
        }

        [WebMethod]
        public ServerQueryResult GetDefaultAccount(string connectionString)
        {
            return PersonalAccountService.GetDefaultAccount(connectionString);
        }
        /// <summary>
        /// SetDefaultAccount takes both the old and the new account, while GetDefaultAccount above
        /// needs only the connection string.
        /// </summary>
        [WebMethod]
        public ServerQueryResult SetDefaultAccount(string connectionString, string oldAccount, string newAccount)
        {
            return PersonalAccountService.SetDefaultAccount(connectionString, oldAccount, newAccount);
        }

        [WebMethod]
        public ServerQueryResult GetBksVersion(string connectionString)
        {
            // Answered by Utils.GetBksVersion with the VALUE cell of the first row, or with a
            // failed result when no table or row comes back.
            return Utils.GetBksVersion(connectionString);
        }

        [WebMethod]
        public ServerQueryResult SetAddAttr(string connectionString, string corrLink)
        {
            // Forwards corrLink to DocumentService.SetAddAttr.
            return DocumentService.SetAddAttr(connectionString, corrLink);
        }

        [WebMethod]
        public ServerQueryResult IsUseSigning(string connectionString)
        {
            // Answered by DocumentService.IsUseSigning using only the connection string.
            return DocumentService.IsUseSigning(connectionString);
        }

        #endregion
    }
}
