/*
 * Holds the collections that make up one exit-call resolution result: sets and maps keyed by
 * ExitCallInfo or by an ADLong exit id, plus a flag. The constructor creates each collection once,
 * and the getters hand out those same instances, so callers fill and read them in place.
 */
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution
{
    public sealed class ResolvedExitInfo
    {
        private readonly ADHashSet<ExitCallInfo> previouslyUnresolvedExitCallInfoSet;

        private readonly ADMap<ExitCallInfo, AExitComponent> resolvedExitCallVsExitComponent;

        private readonly ADMap<ExitCallInfo, AExitComponent> resolvedExitCallVsExitComponentToBeUnresolved;
        private readonly ADMap<ADLong, ExitTracker> exitIdVsExitTracker;
        private readonly ADHashSet<long?> selfBackendResolutions;
        /// <summary>
        /// Defaults to false until setUseSelfBackendResolutions is called, and nothing in this
        /// class reads it to change what the getters return.
        /// </summary>
        private bool useSelfBackendResolutions;

        /// <summary>
        /// Every collection starts empty and, being readonly, is never null or replaced afterwards.
        /// </summary>
        public ResolvedExitInfo()
        {
            previouslyUnresolvedExitCallInfoSet = new ADHashSet<ExitCallInfo>();
            resolvedExitCallVsExitComponent = new ADHashMap<ExitCallInfo, AExitComponent>();
            exitIdVsExitTracker = new ADHashMap<ADLong, ExitTracker>();
            selfBackendResolutions = new ADHashSet<long?>();
            resolvedExitCallVsExitComponentToBeUnresolved = new ADHashMap<ExitCallInfo, AExitComponent>();
        }

        /// <summary>
        /// Returns the live map rather than a copy, so entries one caller adds are visible to every
        /// other holder of this object.
        /// </summary>
        public ADMap<ADLong, ExitTracker> getExitIdVsExitTracker()
        {
            return exitIdVsExitTracker;
        }

        public ADMap<ExitCallInfo, AExitComponent> getResolvedExitCallVsExitComponent()
        {
            return resolvedExitCallVsExitComponent;
        }

        public ADMap<ExitCallInfo, AExitComponent> getResolvedExitCallVsExitComponentToBeUnresolved()
        {
            return resolvedExitCallVsExitComponentToBeUnresolved;
        }
        public ADHashSet<ExitCallInfo> getPreviouslyUnresolvedExitCallInfoSet()
        {
            return previouslyUnresolvedExitCallInfoSet;
        }

        public ADHashSet<long?> getSelfBackendResolutions()
        {
            return selfBackendResolutions;
        }

        public bool isUseSelfBackendResolutions()
        {
            return useSelfBackendResolutions;
        }

        public void setUseSelfBackendResolutions(bool useSelfBackendResolutions)
        {
            this.useSelfBackendResolutions = useSelfBackendResolutions;
        }
    }
}
