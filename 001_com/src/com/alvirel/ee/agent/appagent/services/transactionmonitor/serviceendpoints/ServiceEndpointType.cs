/*
 * Lists sixteen service endpoint kinds with implicit values 0 to 15, so ASYNC, the first, is what
 * default(ServiceEndpointType) yields.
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
        DOTNET_JMS,
        NODEJS_WEB
    }
}
