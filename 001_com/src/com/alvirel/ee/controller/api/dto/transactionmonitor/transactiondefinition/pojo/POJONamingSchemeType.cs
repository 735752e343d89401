/*
 * Declares two internal POJO naming schemes, with FULLY_QUALIFIED_CLASS_NAME as the default.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{

    internal enum POJONamingSchemeType
    {
        FULLY_QUALIFIED_CLASS_NAME, SIMPLE_CLASS_NAME
    }

}
