/*
 * Declares seven string match modes, from STARTSWITH at 0 to NOT_EMPTY at 6.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public enum StringMatchType
    {
        STARTSWITH, ENDSWITH, CONTAINS, EQUALS, REGEX, INLIST, NOT_EMPTY
    }

}
