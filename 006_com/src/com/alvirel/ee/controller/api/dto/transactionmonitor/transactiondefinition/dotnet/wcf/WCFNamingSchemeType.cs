/*
 * A single WCF scheme, with value 0, which is also the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf
{
    internal enum WCFNamingSchemeType
    {
        SERVICE_NAME_AND_OPERATION_NAME,
    }
}
