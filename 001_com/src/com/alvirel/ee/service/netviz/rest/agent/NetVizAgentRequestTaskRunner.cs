/*
 * Runs each NetViz agent request as a task on a scheduled executor and blocks the caller until the
 * task finishes or the connector's async request timeout runs out. Each public method asks the
 * AgentCallableFactory for a callable by one of its constants and schedules it with zero delay. It
 * then hands the future to a typed nested action, whose getWithHandlers waits on it. When the wait
 * is interrupted, times out, or fails with a cause other than NetVizAgentException, the action
 * returns a fallback value chosen by the public method. A NetVizAgentException cause is rethrown
 * to the caller instead. The connector is held in a static field that every action reads its
 * timeout from, so the runner constructed most recently sets the timeout for all instances.
 */
using AlviRel.Log;
using System;
using System.Collections.Generic;
using System.Threading;

namespace com.alvirel.ee.service.netviz.rest.agent
{
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

    using com.alvirel.ee.util.csspecific.collections;
    using IAgentCallable = com.alvirel.ee.util.csspecific.threads.IAgentCallable;
    using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
    using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
    using IAgentScheduledFuture = com.alvirel.ee.util.spi.IAgentScheduledFuture;

    using FlowGroupMetricsDTO = com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics;
    using HostMetricsDTO = com.alvirel.ee.service.netviz.dto.metrics.HostMetrics;
    using EventsDTO = com.alvirel.ee.service.netviz.dto.metrics.Events;
    using NetVizAgentInfoResponse = com.alvirel.ee.service.netviz.dto.NetVizAgentInfoResponse;
    using NetVizMetadataConfiguration = com.alvirel.ee.service.netviz.dto.NetVizMetadataConfiguration;
    using NetVizMetadataResponse = com.alvirel.ee.service.netviz.dto.NetVizMetadataResponse;
    using LogUtils = com.alvirel.ee.service.netviz.logging.LogUtils;
    using INetVizCollectorService = com.alvirel.ee.service.netviz.service.INetVizCollectorService;
    using ExecutionException = com.alvirel.ee.service.netviz.util.ExecutionException;
    using NetvizMetric = netvizagent.api.configuration.NetVizAgentCommunication.NetvizMetric;

    using NetVizAgentConfigAction = com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction;
    using NetVizAgentConfigActionStatus = com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionStatus;
    using NetVizIPMetadataDTO = com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata;


    /// <summary>
    /// Wrapper class for Netviz Agent API requests
    /// </summary>
    public class NetVizAgentRequestTaskRunner : INetVizAgentRequest
    {
        /// <summary>
        /// Static, so the nested action classes can use it too; every wait failure they handle is
        /// logged through it with its NetViz-Rest code.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizAgentRequestTaskRunner");

        /// <summary>
        /// Built by the constructor and replaced by setNetvizAgentRequest, which also passes the
        /// new value to the factory so that both refer to the same request.
        /// </summary>
        internal NetVizAgentRequest netvizAgentRequest;

        /// <summary>
        /// Every request in this class is scheduled on this executor with a delay of zero
        /// milliseconds, and the calling thread then blocks on the returned future.
        /// </summary>
        internal readonly IAgentScheduledExecutorService executor;

        /// <summary>
        /// Turns a request-kind constant and its arguments into an IAgentCallable; each public
        /// method passes a different constant and argument list.
        /// </summary>
        internal AgentCallableFactory agentCallableFactory;

        /// <summary>
        /// Static, so the nested action classes can read the async request timeout without holding
        /// a reference to a runner. It is null until the first runner is constructed, and each
        /// later constructor overwrites it.
        /// </summary>
        internal static NetVizAgentConnector netVizAgentConnector = null;

        public NetVizAgentRequestTaskRunner(IAgentScheduledExecutorService executor, NetVizAgentConnector netVizAgentConnector, INetVizCollectorService netVizCollectorService)
        {
            this.netvizAgentRequest = new NetVizAgentRequest(netVizAgentConnector, netVizCollectorService);
            // The factory is given the request built on the line above, so the request has to be
            // created first.
            this.agentCallableFactory = new AgentCallableFactory(this.netvizAgentRequest);
            this.executor = executor;
            // This overwrites the connector stored by any earlier runner, so from now on every
            // action in every instance waits with this connector's timeout.
            NetVizAgentRequestTaskRunner.netVizAgentConnector = netVizAgentConnector;
        }

        /// <summary>
        /// Gets the flow group metrics on demand from the netviz agent
        /// Using the executor to run it.
        /// </summary>
        /// <param name="appNodePid">The pid of the Node for which the metrics need to be collected</param>
        public virtual ICollection<FlowGroupMetricsDTO> getFlowGroupMetrics(string appNodePid, long applicationId, long nodeId)
        {
            // The empty list is the fallback. The action returns it when the wait is interrupted
            // or times out, or when the task fails with a cause other than NetVizAgentException.
            // This variable is passed in as that fallback and then overwritten.
            ICollection<FlowGroupMetricsDTO> getReturnValue = CollectionHelper.emptySerializableList<FlowGroupMetricsDTO>();

            // The FLOWGROUP_METRICS callable gets the node pid, application id and node id exactly
            // as the caller passed them.
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.FLOWGROUP_METRICS, appNodePid, applicationId, nodeId);
            // A zero-millisecond delay lets the task start as soon as the executor can run it. All
            // of the waiting happens afterwards, in getWithHandlers.
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            // This blocks the calling thread for at most the connector's async timeout. The result
            // is either the task's collection or the empty fallback, unless the task failed with a
            // NetVizAgentException, which propagates from here.
            getReturnValue = (new FlowGroupMetricsAction("getFlowGroupMetrics", agentScheduledFuture, getReturnValue)).getWithHandlers();

            return getReturnValue;
        }

        /// <summary>
        /// Gets the flow group metrics on demand from the netviz agent
        /// Using the executor to run it.
        /// </summary>
        /// <param name="appNodePid">The pid of the Node for which the metrics need to be collected</param>
        public virtual ICollection<FlowGroupMetricsDTO> getFlowGroupMetricsV2(string appNodePid, long applicationId, long nodeId, bool isAppContext)
        {
            
            // As in getFlowGroupMetrics, an empty list is returned when the wait fails, rather
            // than null.
            ICollection<FlowGroupMetricsDTO> getReturnValue = CollectionHelper.emptySerializableList<FlowGroupMetricsDTO>();

            // The same as the first flow group request, but the V2 constant is used and
            // isAppContext is added as a fifth argument.
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.FLOWGROUP_METRICSV2, appNodePid, applicationId, nodeId, isAppContext);
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            // FlowGroupMetricsV2Action handles failures exactly as FlowGroupMetricsAction does;
            // only its name in the log messages differs.
            getReturnValue = (new FlowGroupMetricsV2Action("getFlowGroupMetricsV2", agentScheduledFuture, getReturnValue)).getWithHandlers();

            return getReturnValue;
        }

        /// <summary>
        /// Gets the host metrics on demand from the netviz agent
        /// Using the executor to run it.
        /// </summary>
        /// <returns>HostMetricsDTO</returns>
        public virtual HostMetricsDTO getHostMetrics()
        {

            // The fallback is a HostMetrics object holding an empty metric list, so callers get a
            // non-null object even when the wait fails.
            HostMetricsDTO getReturnValue = new HostMetricsDTO(CollectionHelper.emptySerializableList<NetvizMetric>());

            // The HOST_METRICS callable takes no arguments beyond its constant.
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.HOST_METRICS);
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            getReturnValue = (new HostMetricsAction("getHostMetrics", agentScheduledFuture, getReturnValue)).getWithHandlers();
            return getReturnValue;
        }

        /// <summary>
        /// Get the Agent Info
        /// </summary>
        /// <param name="timestamp"> Timestamp passed to the agent info request</param>
        /// <returns>  NetVizAgentInfoResponse</returns>
        public virtual NetVizAgentInfoResponse getAgentInfo(long? timestamp)
        {

            // The fallback is null, so a caller must be ready for null after an interrupt, a
            // timeout or a failure that is not a NetVizAgentException.
            NetVizAgentInfoResponse getReturnValue = null;

            // The timestamp is nullable and is passed to the callable as it is, null included.
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.NETVIZ_AGENT, timestamp);
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            getReturnValue = (new NetVizAgentInfoResponseAction("getAgentInfo", agentScheduledFuture, getReturnValue)).getWithHandlers();

            return getReturnValue;
        }

        /// <summary>
        /// Configures the Netviz Agent using the new object
        /// </summary>
        /// <param name="agentConfigAction"> agentConfigAction dictating the action</param>
        /// <param name="appNodePid"> Node pid for which the config needs to be sent to Agent</param>
        /// <returns> the result of the config action</returns>
        public virtual NetVizAgentConfigActionStatus configureAgent(NetVizAgentConfigAction agentConfigAction, string appNodePid)
        {

            // The fallback is null, so a failed or timed-out configuration returns no status
            // rather than a default status.
            NetVizAgentConfigActionStatus getReturnValue = null;

            // The configuration action and the node pid are passed to the callable in that order.
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.NETVIZ_AGENT_CONFIG_ACTION_STATUS, agentConfigAction, appNodePid);
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            getReturnValue = (new NetVizAgentConfigActionStatusAction("configureAgent", agentScheduledFuture, getReturnValue)).getWithHandlers();

            return getReturnValue;
        }

        /// <summary>
        /// Gets the netviz events at the specified time
        /// </summary>
        /// <param name="eventTimestampInSecs"> Timestamp for the request for netviz events </param>
        /// <returns> Returns the netviz events at the specified time </returns>
        public virtual ICollection<EventsDTO> getNetVizEvents(string appNodePid, long eventTimestampInSecs)
        {

            // The fallback is a new, empty List created on every call.
            ICollection<EventsDTO> getReturnValue = new List<EventsDTO>();

            // The seconds timestamp is passed to the callable as a string; for example, 1234
            // becomes "1234".
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.NETVIZ_EVENTS, appNodePid, Convert.ToString(eventTimestampInSecs));
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            getReturnValue = (new NetVizEventsAction("getNetVizEvents", agentScheduledFuture, getReturnValue)).getWithHandlers();

            return getReturnValue;
        }

        /// <summary>
        /// Asks the agent for the status of each configuration action id in the given set and
        /// returns a map keyed by action id. The map is empty when the wait fails.
        /// </summary>
        public virtual ADMap<long?, NetVizAgentConfigActionStatus> getNetVizConfigStatus(ADConcurrentSet<long?> inProgressConfigActionIds)
        {

            // The fallback is a new, empty map, so callers never get null from a handled failure.
            ADHashMap<long?, NetVizAgentConfigActionStatus> getReturnValue = new ADHashMap<long?, NetVizAgentConfigActionStatus>();

            // The concurrent set of in-progress ids is handed to the callable as its only argument
            // after the constant.
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.NETVIZ_CONFIG_STATUS, inProgressConfigActionIds);
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            getReturnValue = (new NetVizConfigStatusAction("getNetVizConfigStatus", agentScheduledFuture, getReturnValue)).getWithHandlers();

            return getReturnValue;
        }

        /// <summary>
        /// Sends metadata configuration for a node to the agent and returns its response, or null
        /// when the wait fails. All six arguments are forwarded to the callable in the order of the
        /// parameters.
        /// </summary>
        public virtual NetVizMetadataResponse configureMetadata(long lastModifiedTimestamp, string appNodePid,
            NetVizMetadataConfiguration metadataConfiguration, ICollection<NetVizIPMetadataDTO> ipMetadataFilterSet, long componentId, long appId)
        {

            // Null is the fallback for an interrupt, a timeout or a failure that is not a
            // NetVizAgentException.
            NetVizMetadataResponse getReturnValue = null;

            // The argument order here has to match what the factory's NETVIZ_METADATA_RESPONSE
            // callable expects.
            IAgentCallable agentCallable = this.agentCallableFactory.getType(this.agentCallableFactory.NETVIZ_METADATA_RESPONSE, lastModifiedTimestamp, appNodePid, metadataConfiguration, ipMetadataFilterSet, componentId, appId);
            IAgentScheduledFuture agentScheduledFuture = this.executor.schedule(agentCallable, 0, AgentTimeUnit.MILLISECONDS);
            getReturnValue = (new NetVizMetadataResponseAction("configureMetadata", agentScheduledFuture, getReturnValue)).getWithHandlers();

            return getReturnValue;
        }

        /// <summary>
        /// Replaces the request both here and in the factory, so that the two fields keep referring
        /// to the same request.
        /// </summary>
        public virtual void setNetvizAgentRequest(NetVizAgentRequest netvizAgentRequest)
        {
            this.netvizAgentRequest = netvizAgentRequest;
            this.agentCallableFactory.setNetvizAgentRequest(netvizAgentRequest);
        }


        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class NetVizMetadataResponseAction
        {
            /// <summary>
            /// Holds one scheduled future together with the value to return if waiting on that
            /// future fails.
            /// </summary>
            internal NetVizMetadataResponseAction(string name, IAgentScheduledFuture futureTask, NetVizMetadataResponse defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            /// <summary>
            /// Used only in log messages, to name the public method that scheduled the task.
            /// </summary>
            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            /// <summary>
            /// Returned by getWithHandlers after a handled failure; for configureMetadata this is
            /// null.
            /// </summary>
            private readonly NetVizMetadataResponse defaultGetValue;

            /// <summary>
            /// Waits on the future and splits failures into two kinds. Interrupts, timeouts and
            /// non-agent failures are logged as warnings and give the fallback. A
            /// NetVizAgentException cause is rethrown. Exceptions of any other type, such as an
            /// InvalidCastException from the cast in get, are not caught and reach the caller.
            /// </summary>
            public virtual NetVizMetadataResponse getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    // The interrupt is logged with code 036 and not rethrown, so control falls
                    // through to return the fallback.
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    // A timeout is logged with code 038, and the fallback is returned.
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    // ExecutionException wraps the failure from inside the task, so the handler
                    // looks at its InnerException.
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        // The unwrapped agent exception is thrown, so the caller sees a
                        // NetVizAgentException rather than the ExecutionException wrapper. It is
                        // logged at Debug level, unlike the warnings for the cases that are
                        // swallowed.
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        // Any other cause is logged as a warning with code 037 and swallowed.
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }
                }
                // Reached only after one of the three handled catch blocks, because a successful
                // get returns from inside the try.
                return this.defaultGetValue;
            }

            public virtual NetVizMetadataResponse get()
            {
                // Blocks for up to the connector's async request timeout. The cast requires the
                // task to have produced a NetVizMetadataResponse.
                return (NetVizMetadataResponse)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }
        }

        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class FlowGroupMetricsAction
        {
            /// <summary>
            /// Same pattern as the metadata action, with an empty flow group list as the fallback.
            /// </summary>
            internal FlowGroupMetricsAction(string name, IAgentScheduledFuture futureTask, ICollection<FlowGroupMetricsDTO> defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            private readonly ICollection<FlowGroupMetricsDTO> defaultGetValue;

            /// <summary>
            /// Same handling as in the metadata action: codes 036 and 038 for interrupts and
            /// timeouts, code 037 for task failures, and a NetVizAgentException cause rethrown.
            /// </summary>
            public virtual ICollection<FlowGroupMetricsDTO> getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        // Only agent exceptions escape, which lets callers of getFlowGroupMetrics
                        // tell an agent error apart from an empty result.
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }

                }
                // This is the empty list created by getFlowGroupMetrics.
                return this.defaultGetValue;
            }

            public virtual ICollection<FlowGroupMetricsDTO> get()
            {
                // The task's result must be castable to a collection of FlowGroupMetrics, or the
                // cast throws an exception that getWithHandlers does not catch.
                return (ICollection<FlowGroupMetricsDTO>)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }
        }

        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class FlowGroupMetricsV2Action
        {
            /// <summary>
            /// Kept separate from FlowGroupMetricsAction even though its fields and handling are
            /// the same, so that V2 requests are named separately in the logs.
            /// </summary>
            internal FlowGroupMetricsV2Action(string name, IAgentScheduledFuture futureTask, ICollection<FlowGroupMetricsDTO> defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            private readonly ICollection<FlowGroupMetricsDTO> defaultGetValue;

            /// <summary>
            /// Returns the V2 task's list, or the empty fallback after an interrupt, a timeout or a
            /// failure that is not a NetVizAgentException.
            /// </summary>
            public virtual ICollection<FlowGroupMetricsDTO> getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }
                }
                // This is the empty list created by getFlowGroupMetricsV2.
                return this.defaultGetValue;
            }

            public virtual ICollection<FlowGroupMetricsDTO> get()
            {
                return (ICollection<FlowGroupMetricsDTO>)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }
        }
        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class HostMetricsAction
        {
            /// <summary>
            /// The fallback here is a HostMetrics object with no metrics, not null.
            /// </summary>
            internal HostMetricsAction(string name, IAgentScheduledFuture futureTask, HostMetricsDTO defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            private readonly HostMetricsDTO defaultGetValue;

            /// <summary>
            /// Follows the shared failure rules: 036 for an interrupt, 038 for a timeout, 037 for a
            /// task failure, with agent exceptions rethrown.
            /// </summary>
            public virtual HostMetricsDTO getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }
                }
                // Returns the empty HostMetrics created by getHostMetrics.
                return this.defaultGetValue;
            }

            public virtual HostMetricsDTO get()
            {
                // Reads the same static connector as the other actions, so every action uses one
                // timeout.
                return (HostMetricsDTO)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }
        }

        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class NetVizAgentInfoResponseAction
        {
            /// <summary>
            /// Its fallback from getAgentInfo is null.
            /// </summary>
            internal NetVizAgentInfoResponseAction(string name, IAgentScheduledFuture futureTask, NetVizAgentInfoResponse defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            private readonly NetVizAgentInfoResponse defaultGetValue;

            /// <summary>
            /// Returns the agent info, or null after a handled failure, so callers must check for
            /// null.
            /// </summary>
            public virtual NetVizAgentInfoResponse getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }
                }
                // This is null, passed in by getAgentInfo.
                return this.defaultGetValue;
            }

            public virtual NetVizAgentInfoResponse get()
            {
                return (NetVizAgentInfoResponse)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }
        }

        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class NetVizAgentConfigActionStatusAction
        {
            /// <summary>
            /// Its fallback from configureAgent is null.
            /// </summary>
            internal NetVizAgentConfigActionStatusAction(string name, IAgentScheduledFuture futureTask, NetVizAgentConfigActionStatus defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            private readonly NetVizAgentConfigActionStatus defaultGetValue;

            /// <summary>
            /// A NetVizAgentException thrown while applying the configuration reaches the caller of
            /// configureAgent. Other failures produce null.
            /// </summary>
            public virtual NetVizAgentConfigActionStatus getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }
                }
                // This is null, passed in by configureAgent.
                return this.defaultGetValue;
            }

            public virtual NetVizAgentConfigActionStatus get()
            {
                return (NetVizAgentConfigActionStatus)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }

        }

        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class NetVizEventsAction
        {
            /// <summary>
            /// Its fallback from getNetVizEvents is a new, empty list.
            /// </summary>
            internal NetVizEventsAction(string name, IAgentScheduledFuture futureTask, ICollection<EventsDTO> defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            private readonly ICollection<EventsDTO> defaultGetValue;

            /// <summary>
            /// Returns the events, or the empty list after an interrupt, a timeout or a failure
            /// that is not a NetVizAgentException.
            /// </summary>
            public virtual ICollection<EventsDTO> getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }
                }
                return this.defaultGetValue;
            }

            public virtual ICollection<EventsDTO> get()
            {
                // The task's result must be a collection of Events for the cast to succeed.
                return (ICollection<EventsDTO>)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }

        }

        /// <summary>
        /// An action that will execute an async get and will time out after the connector's async request timeout.
        /// </summary>
        private class NetVizConfigStatusAction
        {
            /// <summary>
            /// The fallback is the empty map created by getNetVizConfigStatus.
            /// </summary>
            internal NetVizConfigStatusAction(string name, IAgentScheduledFuture futureTask, ADHashMap<long?, NetVizAgentConfigActionStatus> defaultValue)
            {
                this.name = name;
                this.futureTask = futureTask;
                this.defaultGetValue = defaultValue;
            }

            private readonly string name;
            private readonly IAgentScheduledFuture futureTask;
            private readonly ADHashMap<long?, NetVizAgentConfigActionStatus> defaultGetValue;

            /// <summary>
            /// Returns the status map, or the empty map after a handled failure, so a status poll
            /// that fails looks the same as one with no statuses.
            /// </summary>
            public virtual ADHashMap<long?, NetVizAgentConfigActionStatus> getWithHandlers()
            {
                try
                {
                    return this.get();
                }
                catch (ThreadInterruptedException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (TimeoutException e)
                {
                    logger.Warn(string.Format("NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}", this.name, e.Message));
                }
                catch (ExecutionException e)
                {
                    Exception cause = e.InnerException;
                    if (cause is NetVizAgentException)
                    {
                        logger.Debug(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                        throw (NetVizAgentException)cause;
                    }
                    else
                    {
                        logger.Warn(string.Format("NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}", this.name, cause.Message));
                    }
                }
                return this.defaultGetValue;
            }

            public virtual ADHashMap<long?, NetVizAgentConfigActionStatus> get()
            {
                // The task's result must be an ADHashMap from action id to status, or the cast
                // throws an exception that getWithHandlers does not catch.
                return (ADHashMap<long?, NetVizAgentConfigActionStatus>)futureTask.get(netVizAgentConnector.getAsyncRequestTimeout());
            }

        }
    }
}
