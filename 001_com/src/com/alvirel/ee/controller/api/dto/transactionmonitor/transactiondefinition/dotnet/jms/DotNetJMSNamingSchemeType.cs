/*
 * Declares a single internal naming scheme, so DESTINATION_NAME is both 0 and the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.jms
{
    internal enum DotNetJMSNamingSchemeType
    {
        DESTINATION_NAME
    }

}
