/*
 * Declares six SQL statement kinds; QUERY is 0 and CALLABLE is 5.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum SQLStatementType
    {
        QUERY, INSERT, UPDATE, DELETE, DDL, CALLABLE
    }
}
