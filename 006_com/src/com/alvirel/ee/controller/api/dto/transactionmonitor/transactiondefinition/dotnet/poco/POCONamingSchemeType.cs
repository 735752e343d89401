/*
 * There is only one member, so every POCO naming value, including the default, is this one.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco
{
    internal enum POCONamingSchemeType
    {
        SIMPLE_CLASS_NAME_AND_METHOD_NAME,
    }
}
