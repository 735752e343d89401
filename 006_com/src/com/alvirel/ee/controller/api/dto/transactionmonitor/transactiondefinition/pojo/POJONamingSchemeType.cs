/*
 * A POJO name is either the fully qualified or the simple class name.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{
    internal enum POJONamingSchemeType
    {
        FULLY_QUALIFIED_CLASS_NAME,
        SIMPLE_CLASS_NAME
    }
}
