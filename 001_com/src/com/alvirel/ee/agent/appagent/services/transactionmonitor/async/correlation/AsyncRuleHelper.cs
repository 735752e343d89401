using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.instrumentation;
using com.alvirel.ee.agent.appagent.kernel.nonboot.configuration.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.normalmonitor.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.typematch.descriptions;
using com.alvirel.ee.agent.appagent.services.message.correlation.util;
using com.alvirel.ee.agent.appagent.services.retransformation;
using com.alvirel.ee.agent.appagent.services.retransformation.instrrule;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instr;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.tracers.spi;
using com.alvirel.ee.agent.appagent.transactionmonitor.mgmt;
using com.alvirel.ee.agent.commonservices.settings;
using com.alvirel.ee.agent.commonservices.snapshot;
using com.alvirel.ee.agent.interceptors.exithandlers;
using com.alvirel.ee.agent.util.config;
using com.alvirel.ee.agent.util.config.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation
{
    /// <summary>
    /// Helper handed to AsyncCorrelationDelegate; it holds no state and has only an empty
    /// constructor.
    /// </summary>
    public class AsyncRuleHelper
    {

        public AsyncRuleHelper() {
        }
    }
}
