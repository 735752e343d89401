/*
 * Two ASP.NET naming schemes, with URI (0) as the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp
{
    internal enum ASPDotNetNamingSchemeType
    {
        URI,
        ControllerAction,
    }
}
