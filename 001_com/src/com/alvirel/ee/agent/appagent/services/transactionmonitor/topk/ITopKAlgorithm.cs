/*
 * Takes per-exit-call samples through process, and getAndReset returns the accumulated
 * SummaryStats in an ADMap keyed by string.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk
{
    public interface ITopKAlgorithm
    {
        /// <summary>
        /// count and the three time values are int, so each is limited to the int range.
        /// </summary>
        void process(string toComponentId, string exitCallName, string snapshotGuid, int count, int timeTaken, int maxTimeTaken, int minTimeTaken, string detail);

        ADMap<string, SummaryStats> getAndReset();
    }
}
