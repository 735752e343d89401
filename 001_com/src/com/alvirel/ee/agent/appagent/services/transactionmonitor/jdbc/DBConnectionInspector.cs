/*
 * getDbConnectionInspector returns a new DBConnectionInspector on each call, and
 * DEFAULT_MAX_RECURSION_LEVEL is a static field that nothing here assigns.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class DBConnectionInspector
    {
        public static int DEFAULT_MAX_RECURSION_LEVEL;

        public static DBConnectionInspector getDbConnectionInspector()
        {
            return new DBConnectionInspector();
        }

        [JavaNotImplemented]
        public void setMaxRecursionLevel(int maxRecursionLevel)
        {
        }
    }
}
