/*
 * Declares four public SQL parameter kinds, INTEGER through BOOLEAN.
 */
namespace com.alvirel.ee.controller.api.dto
{
    public enum SQLParameterType
    {
        INTEGER, FLOAT, STRING, BOOLEAN
    }
}
