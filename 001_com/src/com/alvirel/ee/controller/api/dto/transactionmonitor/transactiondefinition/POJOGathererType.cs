/*
 * Declares four public gatherer kinds: CLASS_METHOD, METHOD, CLOSURE and FILE.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{

    public enum POJOGathererType
    {
        CLASS_METHOD, METHOD, CLOSURE, FILE
    }

}
