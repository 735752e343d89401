using System;
using System.Diagnostics;
using AlviRel.Agent;
using AlviRel.Agent.Communication.IPC;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.kernel
{
    /// <summary>
    /// The running agent's parts, filled once by LifetimeManager at start. Each part whose type
    /// needs much of the agent stands in a file of its own (DotNetAgent.Kernel.cs,
    /// .Configuration.cs, .Services.cs).
    /// </summary>
    public static partial class DotNetAgent
    {
        private const string EventLogSource = "AlviRel Agent";
        private static readonly ILogger Log = new LazyLogger("com.alvirel.DotNetAgent");

        public static HttpCommunicator ControllerCommunicator { get; internal set; }

        internal static IAgentCommunicator Communicator { get; set; }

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
