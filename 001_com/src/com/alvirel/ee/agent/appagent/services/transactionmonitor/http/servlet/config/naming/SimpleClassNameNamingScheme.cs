/*
 * Names a request by the simple class name the servlet request reports; the payload is cast
 * directly, so a payload that is not a ServletRequest throws InvalidCastException.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
    public class SimpleClassNameNamingScheme : AServletNamingScheme
    {
        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            return ((ServletRequest)matchPointPayload).getSimpleClassName();
        }
    }
}
