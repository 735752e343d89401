using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
    /// <summary>
    /// What a backend resolution strategy made of the controller's answer: the resolutions to
    /// apply (null when the answer held none) and the backends the controller deleted.
    /// </summary>
    public class AgentExitInfo
    {
        private readonly ResolvedExitInfo resolvedExitInfo;

        private readonly ADHashSet<long?> backendsToRemove = new ADHashSet<long?>();

        public AgentExitInfo(ResolvedExitInfo resolvedExitInfo)
        {
            this.resolvedExitInfo = resolvedExitInfo;
        }

        public virtual ResolvedExitInfo getResolvedExitInfo()
        {
            return resolvedExitInfo;
        }

        public virtual ADHashSet<long?> getBackendsToRemove()
        {
            return backendsToRemove;
        }
    }
}
