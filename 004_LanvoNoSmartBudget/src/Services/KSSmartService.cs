using System.Web.Services.Protocols;

namespace KSCommon.Services
{
	// Temporary until the proxy is generated from the service's WSDL.
	public partial class KSSmartService : SoapHttpClientProtocol
	{
	}
}
