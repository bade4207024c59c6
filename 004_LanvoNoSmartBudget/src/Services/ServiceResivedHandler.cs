/*
 * Signature of ServiceWrapper's ServiceReceived event, which hands over the proxy lookup result.
 */
namespace KSCommon.Services
{
	public delegate void ServiceResivedHandler( ServerGetResult result );
}
