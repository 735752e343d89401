/*
 * There is only one member, so default(ASPDotNetWebServiceNamingSchemeType) equals it.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.webservices
{
    internal enum ASPDotNetWebServiceNamingSchemeType
    {
        SERVICE_NAME_AND_OPERATION_NAME,
    }
}
