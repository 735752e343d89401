/*
 * Declares a property-change listener tied to the "enable-call-trace" key; its constructor accepts
 * a scheduled executor and an enable flag, and none of its three members acts on its arguments.
 */
using com.alvirel.ee.agent.commonservices;
using System;
using com.alvirel.ee.util.spi;
using AlviRel.Common.Translation;


namespace com.alvirel.ee.agent.util.calltracer
{
    public class CallTraceService : IPropertyChangeListener
    {
        //property keys
        public const String ENABLE_CALL_TRACE = "enable-call-trace";

        [JavaNotImplemented]
        public CallTraceService(IAgentScheduledExecutorService iAgentScheduledExecutorService, bool enable)
        {

        }

        /// <summary>
        /// Receives a property name and its new value; the body ignores both, so changing
        /// ENABLE_CALL_TRACE has no effect here.
        /// </summary>
        [JavaNotImplemented]
        public void propertyChanged(String propertyName, String newPropertyValue)
        {
            
        }

        [JavaNotImplemented]
        public void run()
        {
            
        }
    }
}
