/*
 * Declares a single internal naming scheme, which is also the default value.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf
{
    internal enum WCFNamingSchemeType
    {
        SERVICE_NAME_AND_OPERATION_NAME
    }
}
