/*
 * Returns true only for the MATCH or DEFERRED match types; it returns false for every other value,
 * including null.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class TransactionMatchTypeHelper
    {
        public static bool matchRule(TransactionMatchType? type)
        {
            return type == TransactionMatchType.MATCH || type == TransactionMatchType.DEFERRED;
        }
    }
}
