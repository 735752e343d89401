/*
 * There is one member, value 0, so an unset remoting scheme still reads as it.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.remoting
{
    internal enum DotNetRemotingNamingSchemeType
    {
        SIMPLE_CLASS_NAME_AND_METHOD_NAME,
    }
}
