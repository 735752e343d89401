/*
 * Declares a class whose only member is an empty parameterless constructor, so an instance carries
 * no state and adds no behavior beyond object.
 */
using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.retransformation;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation
{
    public class AsyncRuleHelper
    {

        public AsyncRuleHelper() {
        }
    }
}
