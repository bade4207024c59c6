// Client proxy of KSSmartService for the tests: output of Mono's wsdl tool
// (wsdl -namespace:Service.Tests.Proxy http://127.0.0.1:1428/KSSmartService/KSSmartService.asmx?wsdl),
// cut down to the web methods the tests call and the types they return.
namespace Service.Tests.Proxy {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;

    [System.Web.Services.WebServiceBindingAttribute(Name="KSSmartServiceSoap", Namespace="http://www.services.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ServerResult))]
    public partial class KSSmartService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public KSSmartService() {
            this.Url = "http://127.0.0.1:1428/KSSmartService/KSSmartService.asmx";
        }
        

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/TestSqlConnection", RequestNamespace="http://www.services.example/", ResponseNamespace="http://www.services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SqlConnectResultTransferObject TestSqlConnection(string connectionString) {
            object[] results = this.Invoke("TestSqlConnection", new object[] {
                        connectionString});
            return ((SqlConnectResultTransferObject)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.services.example/ExecutePackedDataSet", RequestNamespace="http://www.services.example/", ResponseNamespace="http://www.services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServerQueryResult ExecutePackedDataSet(string connectionString, string commanText) {
            object[] results = this.Invoke("ExecutePackedDataSet", new object[] {
                        connectionString,
                        commanText});
            return ((ServerQueryResult)(results[0]));
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.services.example/")]
    public partial class ServerQueryResult : ServerResult {
        
        private object dataField;
        
        public object Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.services.example/")]
    public partial class SqlConnectResultTransferObject {
        
        private SqlConnectResult resultField;
        
        private string errorMessageField;
        
        public SqlConnectResult Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.services.example/")]
    public enum SqlConnectResult {
        
        Success,
        
        LoginError,
        
        ConnectionError,
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ServerQueryResult))]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.services.example/")]
    public partial class ServerResult {
        
        private bool successField;
        
        private string logMessageField;
        
        private string userMessageField;
        
        public bool Success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
        
        public string LogMessage {
            get {
                return this.logMessageField;
            }
            set {
                this.logMessageField = value;
            }
        }
        
        public string UserMessage {
            get {
                return this.userMessageField;
            }
            set {
                this.userMessageField = value;
            }
        }
    }
}
