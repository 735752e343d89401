/*
 * Names a transaction after the simple class name of the invoked object's runtime type, without
 * the namespace that the fully qualified scheme keeps. A static call has no invoked object and
 * returns null, and the properties map is ignored.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.naming
{
    public class SimpleClassNameNamingScheme : INamingScheme
    {
        public virtual string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            MethodExecutionEnvironment invocationData = ((BasicMatchPointPayload)matchPointPayload).getMethodEnv();
            if (invocationData.getInvokedObject() != null)
            {
                return ReflectionUtility.getClassSimpleName(invocationData.getInvokedObject().GetType());
            }
            return null;
        }
    }
}
