/*
 * Declares four public POJO match modes, from MATCHES_CLASS to HAS_CLASS_ANNOTATION.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{
    public enum POJOMatchType
    {
        MATCHES_CLASS, IMPLEMENTS_INTERFACE, INHERITS_FROM_CLASS, HAS_CLASS_ANNOTATION
    }

}
