/*
 * Collects agent debug events and delivers them to one registered AgentDebugger, and counts how
 * many listeners of each named kind are attached so other code can test a static flag before
 * building an event. getInstance creates the single instance lazily, and its constructor schedules
 * run on the agent global scheduler every five seconds, starting after five seconds. onEvent hands
 * synchronous events straight to the debugger and queues the rest, and run drains that queue on
 * the scheduler thread. addEventListener and removeEventListener change a per-name count under a
 * lock and recompute the matching flags, which the send methods check first. initLogger and
 * registerListener must be called before the methods that log or dispatch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.alvirel.ee.agent.debug.api;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.debug.nonboot.events;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.debug
{
    public class AgentDebugEventSender : IAgentRunnable, IAgentDebugEventSender, com.alvirel.ee.agent.debug.spi.IAgentDebugEventSenderBase
    {
        public const string DEBUGGER_IMPL = "alvirel.agent.debugger";
        /// <summary>
        /// These flags are written only by resetBooleans. They are volatile so other threads read
        /// the latest value without taking that lock.
        /// </summary>
        public static volatile bool hasTransactionEventListeners;
        public static volatile bool hasSnapshotListeners;
        public static volatile bool hasDiagSessionListeners;
        public static volatile bool hasEventListeners;
        public static volatile bool hasAgentListeners;
        public static volatile bool hasConfigChannelListeners;
        public static volatile bool hasBTChannelListeners;
        public static volatile bool hasTransformationListeners;
        public static volatile bool hasMetricListeners;
        public static volatile bool hasLogListeners;
        public static volatile bool hasTransientChannelListeners;
        public static volatile bool hasTSSListeners;

        /// <summary>
        /// The unlocked first check in getInstance reads this field, so it is volatile to make an
        /// assigned instance visible to other threads.
        /// </summary>
        private static volatile AgentDebugEventSender _self;

        /// <summary>
        /// Maps each listener name to its current count. Names that resetBooleans rejects are
        /// removed again, so only known names stay. A count can go below zero when removals
        /// outnumber additions.
        /// </summary>
        private ADConcurrentHashMap<String, ADLong> listeners = new ADConcurrentHashMap<String, ADLong>();

        private ADConcurrentLinkedQueue<AgentDebugEvent> queue = new ADConcurrentLinkedQueue<AgentDebugEvent>();

        /// <summary>
        /// Receives every dispatched event, so registerListener must be called before any event
        /// reaches dispatchEvent.
        /// </summary>
        private AgentDebugger eventListener;

        private AlviRel.Log.ILogger logger;

        protected internal AgentDebugEventSender()
        {
            // Runs this instance's run method every 5 seconds after a first delay of 5 seconds, so
            // an asynchronous event waits in the queue until the next tick.
            com.alvirel.ee.agent.configuration.impl.AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(this, 5L, 5L, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);
        }

        public static void initLogger(AlviRel.Log.ILogger logger)
        {
            getInstance().logger = logger;
        }

        public static AgentDebugEventSender getInstance()
        {
            // Double-checked locking: the first test skips the lock once the instance exists. The
            // second test stops two threads that both saw null from each building an instance, and
            // each instance would schedule its own run.
            if (_self == null)
            {
        #pragma warning disable AD1008 // the warning is a lock on a Type
                lock (typeof(AgentDebugEventSender))
        #pragma warning restore AD1008 // the warning is a lock on a Type
                {
                    if (_self == null)
                    {
                        _self = new AgentDebugEventSender();
                    }
                }
            }
            return _self;
        }

        /// <summary>
        /// Synchronous events run on the caller's thread and return the debugger's reply. Any other
        /// event is queued and the caller gets null, so a caller that needs a reply must send a
        /// synchronous event.
        /// </summary>
        public virtual AgentDebugEvent onEvent(AgentDebugEvent @event)
        {
            if (@event.isSync())
            {
                return dispatchEvent(@event);
            }
            else
            {
                queue.offer(@event);
                return null;
            }
        }

        public virtual void run()
        {
            try
            {
                // Exceptions are printed and swallowed here, so none reaches the scheduler. The
                // event that failed has already been taken off the queue, and later events stay
                // queued for the next tick.
                dispatchEvents();
            }
            catch (Exception e)
            {
                com.alvirel.ee.util.exceptionop.ExceptionOperations.printStackTrace(e);
            }
        }

        private void dispatchEvents()
        {
            // Keeps draining until the queue is empty, including events added while it drains.
            while (!queue.isEmpty())
            {
                AgentDebugEvent @event = queue.remove();
                dispatchEvent(@event);
            }
        }

        private AgentDebugEvent dispatchEvent(AgentDebugEvent @event)
        {
            return this.eventListener.onEvent(@event);
        }

        public virtual void addEventListener(String listenerName)
        {
            logger.Info($"Adding listener {listenerName}");
            // Adds one to the count for the name. For an unknown name, resetBooleans throws
            // ArgumentException, so the count line below is not logged.
            resetBooleans(listenerName, 1);
            logger.Info($"Listener count for {listenerName} = {listeners.get(listenerName)}");
        }

        public virtual void removeEventListener(String listenerName)
        {
            logger.Info($"Removing listener {listenerName}");
            // Subtracts one. Removing a name that was never added records 0, while removing from a
            // stored 0 records -1.
            resetBooleans(listenerName, -1);
            logger.Info($"Listener count for {listenerName} = {listeners.get(listenerName)}");
        }

        /// <summary>
        /// Synchronized locks on this instance, so reading, updating and storing a count happen as
        /// one step. Without it, two concurrent adds could both read 1 and both store 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void resetBooleans(String name, int diff)
        {
            System.Nullable<long> numListener = null;
            ADLong adLong = listeners.get(name);
            if (adLong != null)
            {
                numListener = adLong.get();
            }

            // First use of a name: the count starts at 0 for a removal and at 1 for an addition,
            // whatever the size of diff.
            if (numListener == null)
            {
                if (diff < 0)
                {
                    numListener = 0L;
                    listeners.put(name, new ADLong(numListener));
                }
                else
                {
                    numListener = 1L;
                    listeners.put(name, new ADLong(numListener));
                }
            }
            else
            {
                System.Nullable<long>  tmp = numListener;
                System.Nullable<long> value;
                if(tmp == null)
                {
                    System.Nullable<long> lVal = null;
                    value = lVal;
                }
                else
                {
                    // Example: a count of 2 with diff -1 becomes 1, so the flag stays true. A
                    // second removal gives 0 and clears the flag.
                    value = tmp + diff;
                }
                numListener = value;
                listeners.put(name, new ADLong(numListener));
            }
            // reset the booleans
            if (name.Equals("transaction_listener"))
            {
                // Each flag is recomputed from the new count, so it turns on with the first
                // listener and off once the count is 0 or below.
                hasTransactionEventListeners = numListener > 0;

            }
            else if (name.Equals("snapshot_listener"))
            {
                hasSnapshotListeners = numListener > 0;
                // One name drives two flags: snapshot listeners also switch on diagnostic session
                // listening.
                hasDiagSessionListeners = numListener > 0;
            }
            else if (name.Equals("metric_listener"))
            {
                hasMetricListeners = numListener > 0;

            }
            else if (name.Equals("log_listener"))
            {
                hasLogListeners = numListener > 0;

            }
            else if (name.Equals("agent_listener"))
            {
                hasAgentListeners = numListener > 0;

            }
            else if (name.Equals("backend_listener"))
            {
                //NOOP

            }
            else if (name.Equals("event_listener"))
            {
                hasEventListeners = numListener > 0;

            }
            else if (name.Equals("config_listener"))
            {
                hasConfigChannelListeners = numListener > 0;

            }
            else if (name.Equals("bt_channel_listener"))
            {
                hasBTChannelListeners = numListener > 0;

            }
            else if (name.Equals("transformation_listener"))
            {
                hasTransformationListeners = numListener > 0;
            }
            else if (name.Equals("transient_listener"))
            {
                hasTransientChannelListeners = numListener > 0;
            }
            else if (name.Equals("tss_listener"))
            {
                hasTSSListeners = numListener > 0;
            }
            else
            {
                // The unknown name was stored above, so it is removed again before the throw.
                // backend_listener, by contrast, stays counted although it sets no flag.
                listeners.remove(name);
                throw new System.ArgumentException("Invalid listener name [" + name + "]");
            }
        }

        public virtual void registerListener(AgentDebugger eventListener)
        {
            this.eventListener = eventListener;
        }

        public virtual void sendMetricRegistrationFailedEvent(IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> unregisteredMetrics)
        {
            try
            {
                // The flag check skips building the map when no metric listener is attached. Any
                // exception while building or sending is logged and does not reach the caller.
                if (hasMetricListeners)
                {
                    ADMap<String, com.alvirel.ee.controller.api.dto.RawMetricData> metricMap = new ADHashMap<String, com.alvirel.ee.controller.api.dto.RawMetricData>();
                    foreach (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData metric in unregisteredMetrics)
                    {
                        // Keyed by metric name, so when two metrics share a name only the later
                        // one is kept.
                        metricMap.put(metric.getMetricIdentifier().getName(), metric.toDTO());
                    }
                    getInstance().onEvent(new AgentDebugMetricEvent("metric_registration_failure", (object)metricMap));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, com.alvirel.ee.util.exceptionop.ExceptionOperations.getMessage(e));
            }
        }

        public virtual void sendInvalidMetricsEvent(ADHashSet<String> invalidMetrics)
        {
            try
            {
                if (hasMetricListeners)
                {
                    getInstance().onEvent(new AgentDebugMetricEvent("metric_registration_invalid", (object)invalidMetrics));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, com.alvirel.ee.util.exceptionop.ExceptionOperations.getMessage(e));
            }
        }

        public virtual void sendRegisteredMetricsEvent(ADMap<String, String> registeredMetrics, IList<com.alvirel.ee.controller.api.dto.RawMetricIdentifier> metricIDList)
        {
            try
            {
                if (hasMetricListeners)
                {
                    getInstance().onEvent(new AgentDebugMetricEvent("metric_registration_data", registeredMetrics, metricIDList));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, com.alvirel.ee.util.exceptionop.ExceptionOperations.getMessage(e));
            }
        }

        public virtual void sendMetricRegistrationEvent(IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> registeredMetrics)
        {
            try
            {
                if (hasMetricListeners)
                {
                    ADMap<String, com.alvirel.ee.controller.api.dto.RawMetricValue> metricMap = new ADHashMap<String, com.alvirel.ee.controller.api.dto.RawMetricValue>();
                    foreach (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData metric in registeredMetrics)
                    {
                        // Metrics whose identifier id is 0 are left out. For the others, only the
                        // metric value is sent, not the whole DTO.
                        if (metric.getMetricIdentifier().getId() != 0)
                        {
                            com.alvirel.ee.controller.api.dto.RawMetricData data = metric.toDTO();
                            metricMap.put(metric.getMetricIdentifier().getName(), data.getMetricValue());
                        }
                    }
                    getInstance().onEvent(new AgentDebugMetricEvent("metric_registration", (object)metricMap));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, com.alvirel.ee.util.exceptionop.ExceptionOperations.getMessage(e));
            }
        }

        public virtual void sendMetricDebugEventDropped(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice removed)
        {
            try
            {
                if (hasMetricListeners)
                {
                    getInstance().onEvent(new AgentDebugMetricEvent("metric_dropped", (object)convertMetrics(removed)));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, com.alvirel.ee.util.exceptionop.ExceptionOperations.getMessage(e));
            }
        }

        public virtual void sendMetricSendFailureEvent(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice metrics)
        {
            try
            {
                if (hasMetricListeners)
                {
                    getInstance().onEvent(new AgentDebugMetricEvent("metric_data_send_failed", (object)convertMetrics(metrics)));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, com.alvirel.ee.util.exceptionop.ExceptionOperations.getMessage(e));
            }
        }

        public virtual void sendMetricSendEvent(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice metrics)
        {
            try
            {
                if (hasMetricListeners)
                {
                    getInstance().onEvent(new AgentDebugMetricEvent("metric_data_sent", (object)convertMetrics(metrics), metrics));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, com.alvirel.ee.util.exceptionop.ExceptionOperations.getMessage(e));
            }
        }

        private static ADHashMap<String, Object> convertMetrics(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice metrics)
        {
            ADHashMap<String, Object> result = new ADHashMap<String, Object>();
            // Registered metrics are written first and unregistered ones second, so when a name
            // appears in both lists the unregistered value wins.
            foreach (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData m in metrics.getMetrics().getRegisteredMetrics())
            {
                result.put(m.getMetricIdentifier().getName(), m.getMetricValue());
            }
            foreach (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData m in metrics.getMetrics().getUnregisteredMetrics())
            {
                result.put(m.getMetricIdentifier().getName(), m.getMetricValue());
            }
            return result;
        }

        /// <summary>
        /// Removes every registered debug listener.
        /// </summary>
        public virtual void cleanupAllListeners()
        {
            // removeEventListener is called once per counted listener, so every count ends at 0
            // and every flag is cleared. The names themselves stay in the map.
            ADIterator<string> listenerItr = listeners.keySetIterator();
            while(listenerItr.hasNext())
            {
                String listenerName = listenerItr.next();
                // A count of 0 or below runs the loop zero times and leaves that entry unchanged.
                long numListeners = listeners.get(listenerName).get().Value;
                for (long i = 0; i < numListeners; i++)
                {
                    this.removeEventListener(listenerName);
                }
            }
            logger.Info("All debug listeners removed");
        }

        public virtual void sendLogEvent(String type, Object message, Exception t)
        {
            // Unlike the metric senders, this method has no try/catch, so an exception while
            // building or dispatching the event reaches the caller.
            if (hasLogListeners)
            {
                onEvent(new AgentDebugLogEvent(type, message, t));
            }
        }

        public virtual bool hasTransformationListener()
        {
            return hasTransformationListeners;
        }
    }
}
