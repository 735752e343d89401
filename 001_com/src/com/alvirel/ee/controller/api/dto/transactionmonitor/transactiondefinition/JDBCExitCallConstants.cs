/*
 * Declares seven internal JDBC exit call fields, from HOST to MINOR_VERSION.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    internal enum JDBCExitCallConstants
    {
        HOST, PORT, URL, SCHEMA, VENDOR, MAJOR_VERSION, MINOR_VERSION
    }

}
