/*
 * Declares a single internal naming scheme, which is also the default value.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.remoting
{
    internal enum DotNetRemotingNamingSchemeType
    {
        SIMPLE_CLASS_NAME_AND_METHOD_NAME
    }
}
