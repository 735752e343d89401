/*
 * Represents metric-related agent debug events: an event type string and an event object go to the
 * base class, and the event can also keep its own copies of metric registration identifiers or of
 * one timeslice of metric values. The two extra constructors first chain to the two-argument
 * constructor, then convert their input into the nested DebugRawMetricIdentifier list or a
 * DebugMetricsForTimeslice. getMetricData and getInvalidMetrics read the same base event object
 * and cast it to different types, choosing by whether the event type is TYPE_REG_INVALID_METRICS,
 * so exactly one of the two throws for any given event.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.debug.nonboot.events
{
	public class AgentDebugMetricEvent : com.alvirel.ee.agent.debug.events.AgentDebugEventBase
	{
		private const long serialVersionUID = -5834119790182267419L;
		/// <summary>
		/// Event type names compared against getEventType(); only TYPE_REG_INVALID_METRICS changes
		/// behaviour inside this class.
		/// </summary>
		public const string TYPE_DATA_SENT = "metric_data_sent";
		public const string TYPE_DATA_SEND_FAILURE = "metric_data_send_failed";
		public const string TYPE_REG = "metric_registration";
		public const string TYPE_REG_DATA = "metric_registration_data";
		public const string TYPE_REG_FAILURE = "metric_registration_failure";
		public const string TYPE_REG_INVALID_METRICS = "metric_registration_invalid";

		public const string TYPE_DROPPED = "metric_dropped";
		/// <summary>
		/// Set only by the registration constructor; null for events built any other way.
		/// </summary>
		private IList<DebugRawMetricIdentifier> registrationData;
		/// <summary>
		/// Set only by the timeslice constructor; null for events built any other way.
		/// </summary>
		private DebugMetricsForTimeslice metricData;

		public AgentDebugMetricEvent(string type, object eventObject) : base(type, eventObject)
		{
		}


		/// <summary>
		/// registeredMetrics becomes the base event object, and the identifier list is copied into
		/// debug identifiers.
		/// </summary>
		public AgentDebugMetricEvent(string typeReg, ADMap<string, string> registeredMetrics, IList<RawMetricIdentifier> metricIDList) : this(typeReg, registeredMetrics)
		{
			this.registrationData = convert(metricIDList);
		}

		/// <summary>
		/// Builds a new list with one debug copy per identifier, in input order; an empty list
		/// gives an empty list, and a null list throws at the foreach.
		/// </summary>
		private IList<DebugRawMetricIdentifier> convert(IList<RawMetricIdentifier> metricIDList)
		{
			IList<DebugRawMetricIdentifier> result = new List<DebugRawMetricIdentifier>();
			foreach (RawMetricIdentifier rawMetricIdentifier in metricIDList)
			{
				result.Add(new DebugRawMetricIdentifier(rawMetricIdentifier));
			}
			return result;
		}


		/// <summary>
		/// eventObj goes to the base class unchanged, and the timeslice is turned into a
		/// DebugMetricsForTimeslice snapshot.
		/// </summary>
		public AgentDebugMetricEvent(string typeDataSent, object eventObj, MetricsForTimeslice metricsForTimeslice) : this(typeDataSent, eventObj)
		{
			this.metricData = convert(metricsForTimeslice);
		}

		private DebugMetricsForTimeslice convert(MetricsForTimeslice timeslice)
		{
			return new DebugMetricsForTimeslice(timeslice);
		}

		/// <summary>
		/// Allowed for every event type except TYPE_REG_INVALID_METRICS, which throws
		/// ArgumentException; a null event object casts to null, and any other object type throws
		/// InvalidCastException.
		/// </summary>
		public virtual ADMap<string, RawMetricValue> getMetricData()
		{
			if (!getEventType().Equals(TYPE_REG_INVALID_METRICS))
			{
				return (ADMap<string, RawMetricValue>) getEventObject();
			}
			else
			{
				throw new System.ArgumentException("event is of type metric_registration_invalid");
			}
		}

		public virtual IList<DebugRawMetricIdentifier> getRegistrationData()
		{
			return registrationData;
		}

		/// <summary>
		/// Allowed only for TYPE_REG_INVALID_METRICS, where the event object is expected to be the
		/// set of invalid metric names; every other type throws ArgumentException.
		/// </summary>
		public virtual ADHashSet<string> getInvalidMetrics()
		{
			if (getEventType().Equals(TYPE_REG_INVALID_METRICS))
			{
				return (ADHashSet<string>) getEventObject();
			}
			else
			{
				throw new System.ArgumentException("event is of type metric_registration_invalid");
			}
		}

		public virtual DebugMetricsForTimeslice getMetricForTimeslice()
		{
			return metricData;
		}


		/// <summary>
		/// Holds the id, name and three rollup/hole settings read from the source identifier at
		/// construction, and the getters return these stored values rather than calling back into
		/// the source.
		/// </summary>
		public class DebugRawMetricIdentifier : RawMetricIdentifier
		{
			private const long serialVersionUID = 1L;
			/// <summary>
			/// The nullable settings keep a missing value from the source as null instead of
			/// turning it into a default enum member.
			/// </summary>
			private MetricHoleHandlingType? holeType;

			private MetricTimeRollupType? timeRollupType;

			private MetricClusterRollupType? clusterRollupType;
			private string name;
			private long id;

			public DebugRawMetricIdentifier(RawMetricIdentifier rawMetricIdentifier)
			{
				id = rawMetricIdentifier.getId();
				name = rawMetricIdentifier.getName();
				holeType = rawMetricIdentifier.getHoleType();
				timeRollupType = rawMetricIdentifier.getTimeRollupType();
				clusterRollupType = rawMetricIdentifier.getClusterRollupType();
			}

			public override MetricHoleHandlingType? getHoleType()
			{
				return holeType;
			}

			public override long getId()
			{
				return id;
			}

			public override string getName()
			{
				return name;
			}

			public override MetricTimeRollupType? getTimeRollupType()
			{
				return timeRollupType;
			}

			public override MetricClusterRollupType? getClusterRollupType()
			{
				return clusterRollupType;
			}
		}
	}
}
