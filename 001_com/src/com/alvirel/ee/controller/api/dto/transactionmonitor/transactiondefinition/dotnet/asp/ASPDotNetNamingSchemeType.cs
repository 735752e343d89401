/*
 * Declares two internal ASP.NET naming schemes, URI and ControllerAction.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp
{
    internal enum ASPDotNetNamingSchemeType
    {
        URI, ControllerAction
    }
}
