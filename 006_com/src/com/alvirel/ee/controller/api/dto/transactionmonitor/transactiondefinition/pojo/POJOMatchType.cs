/*
 * Four class tests: exact class, implemented interface, inherited class or class annotation.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{
    public enum POJOMatchType
    {
        MATCHES_CLASS,
        IMPLEMENTS_INTERFACE,
        INHERITS_FROM_CLASS,
        HAS_CLASS_ANNOTATION,
    }
}
