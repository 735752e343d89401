/*
 * Provides a static boot logger and a LogWarning helper that forwards a message and an exception
 * to it. A static field initializer creates the logger, so it exists before LogWarning first runs.
 */
using System;
using AlviRel.Agent;
using System.Management;
using AlviRel.Coordinator.MachineAgent;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom;
using AlviRel.Agent.Conf;
using AlviRel.Utils;
using com.alvirel.ee.agent.appagent.kernel.config;

namespace com.alvirel.ee.agent.appagent.kernel.bootimpl
{
    public class BaseMethodInterceptorDelegatorHelper
    {
        /// <summary>
        /// Passes both arguments straight to warn on the shared logger, with no checks on message
        /// or exception.
        /// </summary>
        static internal void LogWarning(string message, Exception exception)
        {
            s_bootLogger.warn(message, exception);
        }

        public BaseMethodInterceptorDelegatorHelper()
        {
        }

        /// <summary>
        /// Created once when the type initializes: a log4j-style logger whose name comes from a
        /// lookup call at run time.
        /// </summary>
        static internal com.alvirel.ee.agent.appagent.entrypoint.bciengine.IAgentBootLogger s_bootLogger = new com.alvirel.ee.agent.util.log4j.RalbevelLog4JLogger(com.alvirel.util.org.apache.log4j.dd.rr(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(1L, 7, 1859162052)));
    }
}
