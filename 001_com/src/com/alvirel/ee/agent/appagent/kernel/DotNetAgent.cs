using System;
using System.Diagnostics;
using AlviRel.Agent;
using AlviRel.Agent.Communication.IPC;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.kernel
{
    /// <summary>
    /// The running agent's parts, filled once by LifetimeManager at start. The kernel stays in the
    /// private field _kernel, which other plug-ins in the process read by name.
    /// </summary>
    public static class DotNetAgent
    {
        private const string EventLogSource = "AlviRel Agent";
        private static readonly ILogger Log = new LazyLogger("com.alvirel.DotNetAgent");

        private static IAgentKernel _kernel;

        public static IAgentKernel Kernel
        {
            get => _kernel;
            internal set => _kernel = value;
        }

        public static Configuration Configuration { get; internal set; }

        public static HttpCommunicator ControllerCommunicator { get; internal set; }

        internal static IAgentCommunicator Communicator { get; set; }

        public static IAgentServiceManager Services { get; internal set; }

        public static InterceptorFactory InterceptorFactory { get; internal set; }

        /// <summary>
        /// Reports a failure that may have happened before logging works to the Windows event log,
        /// under the source the coordinator creates; where there is no event log it is only logged.
        /// </summary>
        public static void CreateWindowsEvent(Exception e)
        {
            try
            {
                EventLog.WriteEntry(EventLogSource, e.ToString(), EventLogEntryType.Error);
            }
            catch (Exception writeFailure)
            {
                Log.Warn(writeFailure, $"Could not write event for: {e}");
            }
        }
    }
}
