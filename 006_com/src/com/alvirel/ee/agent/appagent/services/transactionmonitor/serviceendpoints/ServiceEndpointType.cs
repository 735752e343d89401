/*
 * Lists service endpoint kinds, covering servlet, EJB, JMS and web service entries alongside .NET
 * ones such as WCF and remoting.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
	public enum ServiceEndpointType
	{
		ASYNC,
		CUSTOM_CORRELATION,
		SERVLET,
		STRUTS_ACTION,
		SPRING_BEAN,
		EJB,
		POJO,
		JMS,
		WEB_SERVICE,
		ASP_DOTNET,
		ASP_DOTNET_WEB_SERVICE,
		DOTNET_REMOTING,
		WCF,
		POCO,
		DOTNET_JMS
	}
}
