/*
 * Names a transaction as the simple class name of the invoked object's runtime type, then a dot,
 * then the called method name. Static calls have no invoked object and yield null.
 */
using System.Text;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.naming
{
    public class SimpleClassNameAndMethodNameNamingScheme : INamingScheme
    {
        public virtual string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            MethodExecutionEnvironment invocationData = ((BasicMatchPointPayload)matchPointPayload).getMethodEnv();
            if (invocationData.getInvokedObject() != null)
            {
                StringBuilder token = new StringBuilder();
                // For an instance whose runtime type's simple name is OrderService, invoked
                // through submit, the result is "OrderService.submit". The properties map plays no
                // part.
                return token.Append(ReflectionUtility.getClassSimpleName(invocationData.getInvokedObject().GetType())).Append('.').Append(invocationData.getMethodName()).ToString();
            }
            return null;
        }
    }
}
