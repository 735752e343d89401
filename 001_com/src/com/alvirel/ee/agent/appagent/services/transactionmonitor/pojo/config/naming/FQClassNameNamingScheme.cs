/*
 * Names a transaction after the fully qualified name of the invoked object's runtime type, so a
 * subclass instance is named after the subclass. Static calls carry no invoked object and get
 * null. The properties map is not read, and a payload that is not a BasicMatchPointPayload fails
 * the cast.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.naming
{
    public class FQClassNameNamingScheme : INamingScheme
    {
        public virtual string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            MethodExecutionEnvironment invocationData = ((BasicMatchPointPayload)matchPointPayload).getMethodEnv();
            if (invocationData.getInvokedObject() != null)
            {
                return ReflectionUtilityCommon.getName(invocationData.getInvokedObject().GetType());
            }
            return null;
        }
    }
}
