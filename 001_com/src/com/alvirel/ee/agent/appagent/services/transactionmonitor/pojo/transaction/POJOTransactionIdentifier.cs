/*
 * Extracts one split value for a transaction name. A new CustomObjectExtractor built from the
 * operation type and operation string reads from the call's invoked object, class, method and
 * arguments. The result's ToString is returned, or null when nothing is extracted.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.transaction
{
    public class POJOTransactionIdentifier
    {
        public static string getNameForMatchingPayload(MethodExecutionEnvironment methodEnv, int operationType, string operation, string definitionName)
        {
            object identifier = new CustomObjectExtractor(operationType, operation).extractValue(methodEnv.getInvokedObject(),
                    methodEnv.getClassName(), methodEnv.getMethodName(), methodEnv.getParamValues(), definitionName);
            if (identifier != null)
            {
                return identifier.ToString();
            }
            return null;
        }
    }
}
