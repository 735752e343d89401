/*
 * A single naming scheme, so its one value, 0, is also the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.jms
{
    internal enum DotNetJMSNamingSchemeType
    {
        DESTINATION_NAME,
    }
}
