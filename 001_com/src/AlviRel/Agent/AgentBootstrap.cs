/*
 * Starts the agent: the instance and static methods both ignore the profiler and assembly paths
 * and pass the API handle and runtime id to LifetimeManager.StartTrigger.
 */
using AlviRel.Common;
using AlviRel.Log;

namespace AlviRel.Agent
{
    [UsedVia(UsedViaType.Profiler, "Agent bootstrap", Reference = typeof(AgentBootstrap))]
    public class AgentBootstrap
    {
        public void Start(nint api, int clrId, string profilerPath, string agentAssemblyPath)
        {
            LifetimeManager.StartTrigger(api, (uint)clrId, true);
        }

        public static void StartStatic(nint api, int clrId, string profilerPath, string agentAssemblyPath)
        {
            LifetimeManager.StartTrigger(api, (uint)clrId, true);
        }
    }
}
