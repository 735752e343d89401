/*
 * Collects socket tuples (a flow group with the source ports seen for it) and server ports from
 * callers, and periodically sends them as protobuf messages through a ZmqWrapper connected to the
 * given channel. Each kind of data uses a pair of maps. Producers write into the store under a
 * lock, and the sender swaps store and stash under the same lock, then converts, sends and clears
 * the stash while new writes go to the other map. The constructor connects and schedules the
 * refresh task, so an instance is live as soon as it is built. stop cancels the task, closes the
 * connection and empties all maps, and start reconnects and reschedules only when not started.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.service.netviz.config.properties;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.processing.jobs;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.netviz.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.netviz.api.dto.metadata;
using System;
using static com.alvirel.ee.service.netviz.util.NetVizAgentCommunicationHelper;
using static System.Convert;

namespace com.alvirel.ee.service.netviz.config.channel
{
    public class NetVizAppAssistManager : INetVizServiceLifeCycleListener
    {
        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizAppAssistManager");
        protected internal INetVizCollectorService netVizService;
        private IAgentScheduledFuture netVizAppAssistRefreshTaskFuture;
        private NetVizAppAssistRefreshTask netVizAppAssistRefreshTask;
        /// <summary>
        /// These two are static, so every instance shares them. Each constructor overwrites them
        /// with its own parsed properties, and start reuses whatever values are current.
        /// </summary>
        private static volatile int appAssistRefreshInterval = ZMQ_TASK_DEFAULT_REFRESH_INTERVAL;
        private static volatile int serverPortRefreshInterval = DEFAULT_ZMQ_SERVER_PORT_REFRESH_INTERVAL;
        private NetVizPropertyReader propertyReader;
        private Utilities util;

        public const int ZMQ_TASK_DEFAULT_REFRESH_INTERVAL = 1;
        public const string PROP_ZMQ_REFRESH_INTERVAL = "netviz.zmq.refresh.interval.seconds";
        private const string PROP_ZMQ_SERVER_PORT_REFRESH_INTERVAL = "netviz.zmq.serverport.refresh.interval.seconds";

        private const int ZMQ_TASK_INITIAL_DELAY = 5;
        private const int ZMQ_TASK_CANCELLATION_WAIT = 2; //wait in seconds

        //The time interval for refreshing the server port info sent to AppAssist
        private const int DEFAULT_ZMQ_SERVER_PORT_REFRESH_INTERVAL = 180;

        private string appAssistChannel;
        private ZmqWrapper zmqWrapper;
        private readonly object serverPortLock = new object();
        private readonly object socketTupleLock = new object();

        // aggregate socket tuples to be sent to netviz agent

        	// sourcePorts set for each tuple <IP, Port>
        private ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>> activeSocketTuplesStore = null;
        /// <summary>
        /// After a swap this holds the previous interval's tuples, keyed by flow group, with the
        /// set of source ports seen for that group.
        /// </summary>
        private ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>> activeSocketTuplesStash = null;

        // locally cache sever ports to be deployed to NetViz
        private ADConcurrentHashMap<int?, ADInteger> serverPortsStore = null;
        /// <summary>
        /// A port is both key and value here, so a port reported many times is kept once, and only
        /// the keys are sent.
        /// </summary>
        private ADConcurrentHashMap<int?, ADInteger> serverPortsStash = null;
        /// <summary>
        /// Set true by scheduling and false by stop; it gates both sending and start.
        /// </summary>
        private bool started = false;
        /// <summary>
        /// This can be 0 at construction; the send methods re-read it and skip sending until it is
        /// nonzero.
        /// </summary>
        private long? nodeId;
        private readonly int? pId;

        /*
         * Constructor
         */
        public NetVizAppAssistManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties, string appAssistChannel)
        {
            this.netVizService = netVizService;
            this.propertyReader = netVizService.getNetVizPropertyReader();
            this.util = new Utilities();
            this.nodeId = netVizService.getTxMonitor().getNodeID();
            this.pId = ToInt32(com.alvirel.ee.util.system.SystemUtils.getVMPID(log));
            this.appAssistChannel = appAssistChannel;
            appAssistRefreshInterval = com.alvirel.ee.util.stringop.StringOperations.safeParseInteger(this.propertyReader.readProperty(PROP_ZMQ_REFRESH_INTERVAL, serviceProperties), ZMQ_TASK_DEFAULT_REFRESH_INTERVAL);

            //The time interval for refreshing the server port info sent to AppAssist
            serverPortRefreshInterval = com.alvirel.ee.util.stringop.StringOperations.safeParseInteger(this.propertyReader.readProperty(PROP_ZMQ_SERVER_PORT_REFRESH_INTERVAL, serviceProperties), DEFAULT_ZMQ_SERVER_PORT_REFRESH_INTERVAL);
            activeSocketTuplesStore = new ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>>();
            activeSocketTuplesStash = new ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>>();
            serverPortsStore = new ADConcurrentHashMap<int?, ADInteger>();
            serverPortsStash = new ADConcurrentHashMap<int?, ADInteger>();

            netVizAppAssistRefreshTask = new NetVizAppAssistRefreshTask(this, NetVizAppAssistManager.appAssistRefreshInterval, NetVizAppAssistManager.serverPortRefreshInterval);

            zmqWrapper = new ZmqWrapper();
            zmqWrapper.connect(appAssistChannel);

            scheduleActiveFlowGroupRefreshTask();         
        }


        /// <summary>
        /// Swapping under socketTupleLock means no addActiveSocketTuples call can be between its
        /// get and put when the references change, so each port lands entirely in one map.
        /// </summary>
        private void switchSocketTupleStoreAndStash()
        {

            lock (socketTupleLock)
            {
                ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>> tmp = this.activeSocketTuplesStore;
                this.activeSocketTuplesStore = this.activeSocketTuplesStash;
                this.activeSocketTuplesStash = tmp;
            }
        }

        private void switchServerPortStoreAndStash()
        {
            lock (serverPortLock)
            {
                ADConcurrentHashMap<int?, ADInteger> tmp = this.serverPortsStore;
                this.serverPortsStore = this.serverPortsStash;
                this.serverPortsStash = tmp;
            }
        }

        /*
		 * Getter and Setters
		 */

        public virtual ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>> getActiveSocketTuplesStore()
        {
            return activeSocketTuplesStore;
        }

        public virtual ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>> getActiveSocketTuplesStash()
        {
            return activeSocketTuplesStash;
        }

        public virtual ADConcurrentHashMap<int?, ADInteger> getServerPortsStore()
        {
            return serverPortsStore;
        }

        public virtual ADConcurrentHashMap<int?, ADInteger> getServerPortsStash()
        {
            return serverPortsStash;
        }


        // get the current cache socket tuples and clear the cache
        public virtual ADConcurrentHashSet<netvizagent.api.configuration.NetVizAgentCommunication.SocketTuple> getActiveSocketTuples()
        {
            // The swap comes first so that later adds go to the other map while this method
            // iterates and clears the stash without holding the lock.
            this.switchSocketTupleStoreAndStash();
            ADConcurrentHashMap<FlowGroup, ADConcurrentHashSet<int?>> activeSocketTuples = this.getActiveSocketTuplesStash();

            ADConcurrentHashSet<netvizagent.api.configuration.NetVizAgentCommunication.SocketTuple> cleanTupleList = new ADConcurrentHashSet<netvizagent.api.configuration.NetVizAgentCommunication.SocketTuple>();
            foreach (FlowGroup flowGroup in activeSocketTuples.Keys) {
                ADConcurrentHashSet<int?> portsSet = activeSocketTuples.get(flowGroup);
                // Each flow group becomes one tuple carrying its source and destination IPs as
                // ints, every collected source port and the destination port.
                netvizagent.api.configuration.NetVizAgentCommunication.SocketTuple cSockTuple 
                    = socketTupleToProto(
                        convertIpToInt(flowGroup.getSrcIP()), 
                        convertIpToInt(flowGroup.getDestIP()), 
                        portsSet, (int)flowGroup.getDestPort());
                cleanTupleList.add(cSockTuple);
            }
            
            //clear the sockettuple cache
            this.getActiveSocketTuplesStash().clear();

            return cleanTupleList;
        }

        // The wrappers maintain a locally cached map of the server ports to send to NetVizBackend
        public virtual void addServerPortInfo(int serverPort)
        {
            // The check outside the lock avoids locking for ports already recorded. If two threads
            // both pass it, the second put just replaces the entry with an equal value.
            if (!serverPortsStore.containsKey((int?)serverPort))
            {
                lock (serverPortLock)
                {
                    serverPortsStore.put(serverPort, new ADInteger(serverPort));
                }
            }
        }

        // Transaction Detection sends the list of active flow groups, as tracked from the snapshots
        public virtual void addActiveSocketTuples(FlowGroup fg, int sourcePort)
        {

            // Invalid groups return before the lock is taken, so they never reach either map.
            if (!util.isValidFlowGroup(fg))
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug($"NetViz: Invalid Flow Group: {fg} not added to socket tuples.");
                }
                return;
            }

            // The lock makes get-or-create plus add atomic against swaps and other adders. Without
            // it, two threads adding the first port of one flow group could each create a set, and
            // one port would be lost.
            lock (socketTupleLock)
            {
                ADConcurrentHashSet<int?> socketTuple = this.getActiveSocketTuplesStore().get(fg);
                if (socketTuple == null)
                {

                    socketTuple = new ADConcurrentHashSet<int?>();
                    socketTuple.add(sourcePort);
                    this.getActiveSocketTuplesStore().put(fg, socketTuple);
                } else
                {
                    socketTuple.add(sourcePort);
                }
            }
        }

        private int convertIpToInt(string ip)
        {
            int result = 0;

            string[] intStrings = com.alvirel.ee.util.stringop.StringRegexOperations.Split(ip, "\\.");

            foreach (string i in intStrings) { 
                result = result << 8;
                result = result | ToInt32(i);
            }

            return result;
        }

        // The main producer function for ZMQ messages. Send a message to AppAssist
        public virtual void sendDataOverZMQ(byte[] data)
        {

            // Sending depends on started, so nothing is sent after stop, when zmqWrapper has been
            // cleaned up and set to null.
            if (started)
            {
                zmqWrapper.send(data);
            }
        }

        public virtual string getAppAssistChannel()
        {
            return appAssistChannel;
        }

        /*
		 * Schedule a task to run on a periodic interval and publish the flow group <9-tuple> info
		 */
        private void scheduleActiveFlowGroupRefreshTask()
        {
            // The task first runs after ZMQ_TASK_INITIAL_DELAY (5) seconds and then every
            // appAssistRefreshInterval seconds. The refresh task keeps the intervals it was given
            // in the constructor.
            netVizAppAssistRefreshTaskFuture = netVizService.getAgentServiceContext().getAgentScheduler().scheduleWithFixedDelay(netVizAppAssistRefreshTask, NetVizAppAssistManager.ZMQ_TASK_INITIAL_DELAY, NetVizAppAssistManager.appAssistRefreshInterval, AgentTimeUnit.SECONDS);
            this.started = true;
            log.Info($"NetVizAppAssistRefreshTask scheduled to run every [{NetVizAppAssistManager.appAssistRefreshInterval}] seconds");
    }

        //called by NetVizAppAssistRefreshTask every netviz.zmq.refresh.interval.seconds
        public virtual void sendSocketTuples()
        {
            ADConcurrentHashSet<netvizagent.api.configuration.NetVizAgentCommunication.SocketTuple> cleanTupleList = getActiveSocketTuples();

            // A node ID of 0 means it is not known yet. It is re-read on every call so that
            // sending begins once the monitor has one.
            if (nodeId == 0L)
            {
                nodeId = this.netVizService.getTxMonitor().getNodeID();
            }

            // getActiveSocketTuples has already drained and cleared the stash, so when the node ID
            // is still 0 this interval's tuples are dropped, not kept.
            if (cleanTupleList.isEmpty() || nodeId == 0L)
            {
                return;
            }

            netvizagent.api.configuration.NetVizAgentCommunication.SocketTupleList socketTupleList = socketTupleListToProto(cleanTupleList);

            if (log.IsDebugEnabled)
            {
                log.Debug("********Cache data Start *********");
                log.Debug(socketTupleList.ToString());
                log.Debug("********Cache data End*********");
            }

            netvizagent.api.configuration.NetVizAgentCommunication.AppChannelMessage appChannelMessage = appChannelMessageToProto(nodeId.Value, pId.Value, socketTupleList);
            byte[] sendDataSock = toByteArray(appChannelMessage);

            sendDataOverZMQ(sendDataSock);
        }

        //called by NetVizAppAssistRefreshTask every netviz.zmq.serverport.refresh.interval.seconds
        public virtual void sendServerPortInfo()
        {
            // This is the same swap-then-read pattern as for socket tuples: new ports go to the
            // fresh store while this stash is sent.
            switchServerPortStoreAndStash();
            ADConcurrentHashMap<int?, ADInteger> serverPorts = getServerPortsStash();

            if (nodeId == 0L)
            {
                nodeId = this.netVizService.getTxMonitor().getNodeID();
            }

            // An early return here does not clear the stash. Those ports become the store at the
            // next swap, producers add to them, and they are sent in a later round.
            if (serverPorts.isEmpty() || nodeId == 0L)
            {
                return;
            }

            netvizagent.api.configuration.NetVizAgentCommunication.ServerPortsList serverPortsList = serverPortsListToProto(serverPorts.Keys);

            netvizagent.api.configuration.NetVizAgentCommunication.AppChannelMessage appChannelMessage = appChannelMessageToProto(nodeId.Value, pId.Value, serverPortsList);
            byte[] sendDataServer = toByteArray(appChannelMessage);
            if (log.IsDebugEnabled)
            {
                log.Debug("**************Sending Server Port***************************");
                log.Debug(appChannelMessage.ToString());
                log.Debug("************************************************************");
            }
            sendDataOverZMQ(sendDataServer);
            // Clearing after the send leaves an empty map to become the next store.
            serverPorts.clear();
        }

        public virtual void stop()
        {
            // The task is cancelled and started cleared before the wrapper is cleaned up, so later
            // send attempts see started as false rather than reaching the null wrapper.
            netVizAppAssistRefreshTaskFuture.cancel(ZMQ_TASK_CANCELLATION_WAIT);
            this.started = false;
            //close the socket and cleanup the wrapper
            zmqWrapper.cleanUp();
            zmqWrapper = null;
            // Anything collected but not yet sent is discarded.
            clearSocketTupleCache();
            log.Info("NetViz: stopped Zmq manager");
        }
        public virtual void clearSocketTupleCache()
        {
            this.getActiveSocketTuplesStore().clear();
            this.getActiveSocketTuplesStash().clear();
            this.getServerPortsStash().clear();
            this.getServerPortsStore().clear();
        }

        /// <summary>
        /// serviceProperties is ignored here. The intervals keep their current static values, and
        /// the refresh task object built in the constructor is scheduled again on a new connection.
        /// </summary>
        public virtual void start(ADMap<string, string> serviceProperties)
        {
            if (!started)
            {
                zmqWrapper = new ZmqWrapper();
                zmqWrapper.connect(appAssistChannel);
                scheduleActiveFlowGroupRefreshTask();
                log.Info("NetViz: started Zmq manager");
            } else
            {
                log.Info("NetViz: ZMQ Manager is active already.");
            }
        }

        /// <summary>
        /// The body is empty, so calling this leaves the manager unchanged; call stop and then
        /// start to restart it.
        /// </summary>
        public virtual void restart(ADMap<string, string> serviceProperties)
        {
        }
    }

}
