/*
 * Wraps agent metric activity (data sends, registrations, invalid metrics, dropped events) as
 * debug events whose payload depends on the event type string. Each constructor chains to the base
 * (type, object) constructor, and the richer ones also keep a snapshot of registered metric
 * identifiers or of one timeslice. Getters cast the stored payload back according to the type, so
 * a caller must check the event type before choosing a getter. Snapshots copy values when built,
 * so later changes to the source identifiers are not seen.
 */
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.debug.nonboot.events
{
    /// <summary>
    /// A debug event about metric handling whose event object is read back by the type-specific
    /// getters below.
    /// </summary>
    public class AgentDebugMetricEvent : AgentDebugEventBase
    {
        private const long serialVersionUID = -5834119790182267419L;

        /// <summary>
        /// Type strings compared with Equals against getEventType(); only TYPE_REG_INVALID_METRICS
        /// changes which payload getter is allowed.
        /// </summary>
        public static readonly String TYPE_DATA_SENT = "DataSent";
        public static readonly String TYPE_DATA_SEND_FAILURE = "DataSendFailure";
        public static readonly String TYPE_REG = "Reg";
        public static readonly String TYPE_REG_DATA = "RegData";
        public static readonly String TYPE_REG_FAILURE = "RegFailure";
        public static readonly String TYPE_REG_INVALID_METRICS = "RegInvalidMetrics";
        public static readonly String TYPE_DROPPED = "EventsDropped";

        /// <summary>
        /// Set only by the registration constructor; for events built any other way it stays null.
        /// </summary>
        private IList<DebugRawMetricIdentifier> regMetricList;

        public AgentDebugMetricEvent(String type, Object eventObject) : base(type, eventObject)
        {
        }

        /// <summary>
        /// The registered-metrics map becomes the event object, and the identifier list is copied
        /// into debug snapshots.
        /// </summary>
        public AgentDebugMetricEvent(String typeReg, ns<String,String> registeredMetrics, IList<RawMetricIdentifier> metricIDList) :
            this(typeReg, registeredMetrics as Object)
        {
            this.regMetricList = toDebugMetricIdentifiers(metricIDList);
        }

        /// <summary>
        /// Builds a new list in the same order as the input; an empty input gives an empty list,
        /// and a null input fails in the foreach.
        /// </summary>
        private IList<DebugRawMetricIdentifier> toDebugMetricIdentifiers(IList<RawMetricIdentifier> i)
        {
            IList<DebugRawMetricIdentifier> identifiers = new List<DebugRawMetricIdentifier>();
            foreach (RawMetricIdentifier rmid in i)
            {
                identifiers.Add(new DebugRawMetricIdentifier(rmid));
            }
            return identifiers;
        }

        /// <summary>
        /// Besides the event object, stores a wrapped copy of the timeslice in the
        /// metricsForTimeslice field read by getMetricForTimeslice.
        /// </summary>
        public AgentDebugMetricEvent(String typeDataSent, Object eventObj, Timeslice metricsForTimeslice) :
            this(typeDataSent, eventObj)
        {
            this.metricsForTimeslice = wrapTimeslice(metricsForTimeslice);
        }

        private DebugMetricsForTimeslice wrapTimeslice(Timeslice metricsForTimeslice)
        {
            DebugMetricsForTimeslice dmft = new DebugMetricsForTimeslice(metricsForTimeslice);
            return dmft;
        }

        /// <summary>
        /// A frozen copy of a RawMetricIdentifier whose overrides return the values captured at
        /// construction instead of asking the source again.
        /// </summary>
        public class DebugRawMetricIdentifier : RawMetricIdentifier
        {
            private const long serialVersionUID = 1L;

            private Int64 id;

            private NullableClustering clustering;

            /// <summary>
            /// Reads each getter once, so the snapshot keeps id, name, hole type, time rollup and
            /// cluster rollup as they were at this moment.
            /// </summary>
            public DebugRawMetricIdentifier(RawMetricIdentifier rawMetricIdentifier)
            {
                this.id = rawMetricIdentifier.getId();
                this.name = rawMetricIdentifier.getName();
                this.holeType = rawMetricIdentifier.getHoleType();
                this.timeRollupType = rawMetricIdentifier.getTimeRollupType();
                this.clustering.clusterType = rawMetricIdentifier.getClusterRollupType();
            }

            public override MetricHoleHandlingType? getHoleType()
            {
                return this.holeType;
            }

            public override Int64 getId()
            {
                return this.id;
            }

            public override String getName()
            {
                return this.name;
            }

            public override MetricTimeRollupType? getTimeRollupType()
            {
                return this.timeRollupType;
            }

            public override MetricClusterRollupType? getClusterRollupType()
            {
                return this.clustering.clusterType;
            }
        }

        /// <summary>
        /// Allowed for every type except TYPE_REG_INVALID_METRICS, which throws; for other types
        /// the event object is cast to a map, so a payload of another type fails the cast.
        /// </summary>
        public virtual ns<String, RawMetricValue> getMetricData()
        {
            if (!this.getEventType().Equals(AgentDebugMetricEvent.TYPE_REG_INVALID_METRICS))
            {
                return (ns<String, RawMetricValue>)this.getEventObject();
            }
            throw new ArgumentException("Illegal call to get data for event type " + AgentDebugMetricEvent.TYPE_REG_INVALID_METRICS);
        }

        /// <summary>
        /// Returns null unless the event came from the registration constructor.
        /// </summary>
        public virtual IList<DebugRawMetricIdentifier> getRegistrationData()
        {
            return this.regMetricList;
        }

        /// <summary>
        /// The mirror of getMetricData: only TYPE_REG_INVALID_METRICS returns its payload, and any
        /// other type throws.
        /// </summary>
        public virtual no<String> getInvalidMetrics()
        {
            if (this.getEventType().Equals(AgentDebugMetricEvent.TYPE_REG_INVALID_METRICS))
                return (no<String>)this.getEventObject();
            throw new ArgumentException("Illegal call to get data for event type " + AgentDebugMetricEvent.TYPE_REG_INVALID_METRICS);
        }

        public virtual DebugMetricsForTimeslice getMetricForTimeslice()
        {
            return this.metricsForTimeslice;
        }
    }

    /// <summary>
    /// Copies a Timeslice's date and per-metric values into w, so the debug event does not read the
    /// original timeslice later.
    /// </summary>
    public class DebugMetricsForTimeslice
    {
        private AgentDebugLogger.r w = new AgentDebugLogger.r();
        public DebugMetricsForTimeslice(Timeslice timeslice)
        {
            this.w.i = timeslice.Date;
            this.w.j = toNSMRV(timeslice.Data);
        }

        public virtual ns<String, RawMetricValue> getMetrics()
        {
            return this.w.j;
        }

        /// <summary>
        /// Builds a new DateTime each call from the stored value after passing it through vv.jh.
        /// </summary>
        public virtual DateTime getDate()
        {
            return new DateTime(vv.jh(this.w.i));
        }

        /// <summary>
        /// Each entry of SVMArray becomes one pair keyed by its machineIndex.SanitizedName, with
        /// its raw metric value as the value.
        /// </summary>
        private ns<string, RawMetricValue> toNSMRV(MetricValueReader a)
        {
            ns<String, RawMetricValue> r = new nv<String, RawMetricValue>();
            foreach(LongValueMetricWithBase b in a.SVMArray)
            {
                r.t(b.machineIndex.SanitizedName, b.getRawMetricValue());
            }

            return r;
        }
    }
}
