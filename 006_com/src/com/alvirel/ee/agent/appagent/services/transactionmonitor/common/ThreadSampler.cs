/*
 * Wraps a thread to be sampled, together with a string and a logger that are stored on a
 * per-instance site-info object. The begin and end hooks and the static recordSample take no
 * action here.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util;
using com.alvirel.ee.util.cache;
using com.alvirel.util.org.apache.log4j;
using System;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ThreadSampler
    {
        private System.Threading.Thread sampledThread;
        private AlviRel.Coordinator.Conf.IisManager.SiteInfo.r siteInfo = new AlviRel.Coordinator.Conf.IisManager.SiteInfo.r();

        /// <summary>
        /// The thread is kept in sampledThread, while p and logger are written into the ann and c
        /// fields of this instance's own siteInfo, so samplers never share them.
        /// </summary>
        public ThreadSampler(System.Threading.Thread thread, string p, dd logger)
        {
            sampledThread = thread;
            siteInfo.ann = p as String;
            siteInfo.c = logger as dd;
        }
        
        /// <summary>
        /// Static and empty, so calling it from any thread has no effect.
        /// </summary>
        internal static void recordSample(string name)
        {
        }
        /// <summary>
        /// Both begin and end are virtual with empty bodies, so a subclass that overrides one has
        /// no base behaviour to call.
        /// </summary>
        internal virtual void begin()
        {
        }
        
        internal virtual void end()
        {
        }
        /// <summary>
        /// Groups a method definition with its metric definitions. enabled defaults to false, so a
        /// new entry stays off until it is set.
        /// </summary>
        internal sealed class InfoPointEntry {
            internal com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition methodDefinition;
            internal com.alvirel.ee.controller.api.dto.InfoPointMetricDefinition[] metricDefinitions;
            internal bool enabled;
            internal InfoPointEntry() { }
        }
    }
}
