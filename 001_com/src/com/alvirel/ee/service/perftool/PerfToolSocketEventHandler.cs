/*
 * Generates synthetic network flow groups for call chain segments instead of deriving them from
 * real sockets. When an entry or exit app flow is reported, the handler builds a segment from the
 * NetViz context. The first time a segment is seen, it creates a set number of randomly addressed
 * flow groups, registers each through the base class and records the set in a static map. Entry
 * groups share one destination address and port, while exit groups share one source address. These
 * endpoints, the map and the per-segment count are static, so every instance shares them.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.netviz.socketevents;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.metadata;

namespace com.alvirel.ee.service.perftool
{
    public class PerfToolSocketEventHandler : NetVizSocketEventHandler
    {
        private INetVizCollectorService netVizCollectorService;

        public PerfToolSocketEventHandler(INetVizCollectorService netVizCollectorService, ITransactionMonitor txMonitor, long? applicationId, int totalNumberOfFlowGroupsPerCallChainSegment) : base(netVizCollectorService,txMonitor)
        {
            this.netVizCollectorService = netVizCollectorService;
            // The count is static, so each new instance overwrites it for every existing instance
            // too.
            PerfToolSocketEventHandler.totalNumberOfFlowGroupsPerCallChainSegment = totalNumberOfFlowGroupsPerCallChainSegment;
        }

        protected internal override void registerEntryAppFlow(NetVizContext netVizContext)
        {
            CallChainSegment callChainSegment = getCallChainSegmentFromNetVizContext(netVizContext);
            // The map lookup means groups are created only once per segment; a null segment, from
            // missing component ids, registers nothing.
            if (callChainSegment != null && flowGroupByCallChainSegment.get(callChainSegment) == null)
            {
                registerFlowGroupsForEntryAppFlow(callChainSegment);
            }
        }

        protected internal override void registerExitAppFlow(NetVizContext netVizContext)
        {
            CallChainSegment callChainSegment = createExitCallChainSegment(netVizContext);
            if (callChainSegment != null && flowGroupByCallChainSegment.get(callChainSegment) == null)
            {
                registerFlowGroupsForExitAppFlow(callChainSegment);
            }
        }

        /// <summary>
        /// The empty body means this handler registers no unmapped flow groups for socket events.
        /// </summary>
        protected internal override void registerUnmappedFlowGroupsIfNeeded(SocketEvent socketEvent, bool server)
        {
        }

        private static string getRandomIP()
        {
            // Random is not thread-safe, so every use of the shared generator is serialized on it.
            lock (random)
            {
                return random.Next(256) + "." + random.Next(256) + "." + random.Next(256) + "." + random.Next(256);
            }
        }

        private FlowGroup getFlowGroupForEntryAppFlow(long applicationId)
        {
            return new FlowGroup(getRandomIP(), entryAppFlowDestIp, entryAppFlowDestPort, TCP_PROTOCOL_VALUE, applicationId);
        }

        private void registerFlowGroupsForEntryAppFlow(CallChainSegment callChainSegment)
        {
            int noOfFlows = 0;
            ADHashSet<FlowGroup> flowGroups = new ADHashSet<FlowGroup>();
            // If the count is zero or negative, no groups are made, but an empty set is still
            // stored and the segment counts as handled.
            while (noOfFlows < totalNumberOfFlowGroupsPerCallChainSegment)
            {
                FlowGroup flowGroup = getFlowGroupForEntryAppFlow(callChainSegment.getApplicationId());
                registerFlowGroup(flowGroup, callChainSegment);
                log.Debug("NetViz-Socket-028 : AppFlow for Entry - flowGroup=" + flowGroup + ", callChainSegment=" + callChainSegment);
                noOfFlows++;
                flowGroups.add(flowGroup);
            }

            // Storing the set is what marks the segment as done for the check in the register
            // methods.
            flowGroupByCallChainSegment.put(callChainSegment, flowGroups);
        }

        private FlowGroup getFlowGroupForExitAppFlow(long applicationId)
        {
            string randomIp = getRandomIP();
            // Each exit group gets its own random destination port in the 4000 to 60000 range,
            // unlike entry groups, which share one port.
            long randomPort = PerfToolAgentRequestTaskRunner.getRandomValueBetween(4000, 60000);
            return new FlowGroup(exitAppFlowSrcIp, randomIp, randomPort, TCP_PROTOCOL_VALUE, applicationId);
        }

        private void registerFlowGroupsForExitAppFlow(CallChainSegment callChainSegment)
        {
            int noOfFlows = 0;
            ADHashSet<FlowGroup> flowGroups = new ADHashSet<FlowGroup>();
            while (noOfFlows < totalNumberOfFlowGroupsPerCallChainSegment)
            {
                FlowGroup flowGroup = getFlowGroupForExitAppFlow(callChainSegment.getApplicationId());
                registerFlowGroup(flowGroup, callChainSegment);
                log.Debug("NetViz-Socket-029 : AppFlow for Exit - flowGroup=" + flowGroup + ", callChainSegment=" + callChainSegment);
                noOfFlows++;
                flowGroups.add(flowGroup);
            }

            flowGroupByCallChainSegment.put(callChainSegment, flowGroups);
        }

        private CallChainSegment getCallChainSegmentFromNetVizContext(NetVizContext context)
        {
            CallChainSegment callChainSegment = null;
            // Both component ids are needed; if either is null the caller gets null and skips
            // registration.
            if (context.getFromComponentId() != null && context.getToComponentId() != null)
            {
                callChainSegment = createEntryCallChainSegment(context);
            }

            return callChainSegment;
        }

        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + nameof(PerfToolSocketEventHandler));
        
        /// <summary>
        /// Keys are segments and values are the groups made for them; presence of a key is the
        /// once-per-segment guard.
        /// </summary>
        static ADConcurrentHashMap<CallChainSegment, ADHashSet<FlowGroup>> flowGroupByCallChainSegment = new ADConcurrentHashMap<CallChainSegment, ADHashSet<FlowGroup>>();
        
        /// <summary>
        /// This must stay above the two address fields, since static initializers run in textual
        /// order and getRandomIP locks this field.
        /// </summary>
        private static readonly Random random = new Random();
        private static readonly string entryAppFlowDestIp = getRandomIP();
        /// <summary>
        /// The shared entry destination port is chosen once, when the class is initialized.
        /// </summary>
        private static long entryAppFlowDestPort = PerfToolAgentRequestTaskRunner.getRandomValueBetween(4000, 60000);
        private static readonly string exitAppFlowSrcIp = getRandomIP();
        private static int totalNumberOfFlowGroupsPerCallChainSegment;
    }
}
