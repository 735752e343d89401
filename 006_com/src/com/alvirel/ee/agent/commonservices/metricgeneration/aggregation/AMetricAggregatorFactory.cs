/*
 * Keeps a capped registry of metric aggregators keyed by metric identifier, hands them out to
 * callers, and collects their values on each aggregation pass. Storage lives in subclasses,
 * reached through the abstract hooks for lookup, registration, the unregistered set and
 * currentWeight. Once the weight reaches maxMetricsAllowed, callers get the shared DummyAggregator
 * instead of a new aggregator, and an overflow error is logged once until setMaxMetricsAllowed
 * clears the flag. aggregateAll has subclasses fill separate registered and unregistered lists,
 * raises a throttled capacity event, runs aggregate on every unregistered aggregator, and returns
 * both lists as arrays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation {
	public abstract class AMetricAggregatorFactory : IMetricAggregatorFactory, IMetricReporterFactory {

		/// <summary>
		/// Shared empty alias array that the single-argument safeGetAggregator passes as
		/// otherNames.
		/// </summary>
		protected internal static readonly AgentRawMetricIdentifier[] NO_OTHER_NAMES = new AgentRawMetricIdentifier[0];

		/// <summary>
		/// Set by the first getEmptyAggregator call after it is clear, and cleared by
		/// setMaxMetricsAllowed, so the overflow error is logged once per limit setting.
		/// </summary>
		private readonly IAgentAtomicBoolean hasFiredOverloadAlert = new AgentAtomicBooleanImpl(false);
		private const string CAPACITY_REACHED_MESSAGE = "Metric registration limit of {0} reached";

		/// <summary>
		/// 1000*60*15 = 900,000 ms, the window used to throttle the capacity-reached internal
		/// event.
		/// </summary>
		protected internal const int METRIC_REG_LIMIT_REACHED_INTERVAL_MS = 1000*60*15; //15 min

		protected internal static readonly ILogger metricExtendedLogger = new LazyLogger("com.alvirel.METRICS.extendedLogger");
		private int maxMetricsAllowed;
		protected internal readonly ILogger logger;
		protected internal readonly IEventGenerationService egs;
		protected internal AMetricAggregatorFactory(ILogger logger, IEventGenerationService egs, int maxMetricsAllowed) {
			this.logger = logger;
			this.egs = egs;
			this.maxMetricsAllowed = maxMetricsAllowed;
		}

		/// <summary>
		/// The flag is reset only if an alert had fired, so hitting the new limit logs again.
		/// Lowering the limit below currentWeight makes isAtCapacity true at once, but nothing here
		/// removes existing aggregators.
		/// </summary>
		public virtual void setMaxMetricsAllowed(int maxMetricsAllowed) {
			logger.Info($"Current number of metrics is {currentWeight()}");
			if (this.hasFiredOverloadAlert.compareAndSet(true, false)) {
				logger.Info(
						"Resetting metric limit alert logging threshold, agent will log if limit new limit is hit.");
			}
			this.maxMetricsAllowed = maxMetricsAllowed;
		}

		public virtual int getMaxMetricsAllowed() {
			return this.maxMetricsAllowed;
		}

		/// <summary>
		/// Checks to see if there is an existing aggregator mapped to this metric id.  If so returns, if not creates and
		/// registers a new one. 
		/// </summary>
		/// <param name="metricIdentifier"> </param>
		/// <returns> IMetricAggregator </returns>
		/// <exception cref="MetricReporterTypeMismatchException"> if there is an existing aggregator whose type is
		///         different than the passed in one </exception>
		public IMetricAggregator safeGetAggregator(AgentRawMetricIdentifier metricIdentifier) {
			return safeGetAggregator(metricIdentifier, NO_OTHER_NAMES);
		}

		/// <summary>
		/// Existing aggregators are returned even at capacity; only a missing one at capacity
		/// yields the dummy, which skips the type check below.
		/// </summary>
		public virtual IMetricAggregator safeGetAggregator(AgentRawMetricIdentifier metricIdentifier,
				AgentRawMetricIdentifier[] otherNames) {
			var result = getMetricAggregator(metricIdentifier);
			if (result == null) {
				if (isAtCapacity()) {
					return getEmptyAggregator();
				}

				result = createNewAggregator(metricIdentifier.getMetricAggregatorType());
				if (metricExtendedLogger.IsDebugEnabled) {
					ILogger logger = metricExtendedLogger;
					logger.Debug($"Created aggregator: {result} for metricIdentifier {metricIdentifier.ToString()}");
				}

				registerNewAggregator(result, metricIdentifier, otherNames);
				if (metricExtendedLogger.IsDebugEnabled) {
					ILogger logger = metricExtendedLogger;
					logger.Debug($"Registered aggregator: {result} for metricIdentifier {metricIdentifier.ToString()}");
				}
			}

			// Re-reads from subclass storage so the returned object is the one the subclass holds
			// for this id, not just the local result.
			result = getMetricAggregator(metricIdentifier);
			// An existing aggregator of a different MetricAggregatorType makes this throw rather
			// than returning a mismatched aggregator.
			if (!result.getType().Equals(metricIdentifier.getMetricAggregatorType())) {
				throw new MetricReporterTypeMismatchException("Aggregator of " + result.getType() + " already exists for metric " + metricIdentifier);
			}

			return result;
		}

		/// <summary>
		/// The new aggregator is not tied to any id; it sits in the unregistered set until
		/// registerAggregator moves it.
		/// </summary>
		public IMetricAggregator createAggregator(MetricAggregatorType? type) {
			if (isAtCapacity()) {
				return getEmptyAggregator();
			}

			var result = createNewAggregator(type);
			addUnregisteredAggregator(result);

			return result;
		}

		public IMetricAggregator registerAggregator(AgentRawMetricIdentifier metricIdentifier,
				IMetricAggregator metricAggregator) {

			// Reference comparison with the singleton: a dummy handed out at capacity is returned
			// unchanged and never reaches moveMetricToRegistered.
			if (metricAggregator == DummyAggregator.getInstance()) {
				// this is the constant object
				return metricAggregator;
			}

			return moveMetricToRegistered(metricIdentifier, metricAggregator);
		}

		/// <summary>
		/// Unlike safeGetAggregator, this never creates an aggregator; a missing id throws
		/// MetricUnavailableException.
		/// </summary>
		public IMetricAggregator getAggregator(AgentRawMetricIdentifier metricIdentifier) {
			var result = getMetricAggregator(metricIdentifier);

			if (result == null) {
				throw new MetricUnavailableException("Aggregator does not exist for metric " + metricIdentifier);
			}

			return result;
		}

		public RawMetrics aggregateAll(int maxInactiveAllowed, ILogger logger) {
			List<AgentRawMetricData> registeredMetrics = new List<AgentRawMetricData>();
			List<AgentRawMetricData> unregisteredMetrics = new List<AgentRawMetricData>();
			// Subclasses fill both lists, typically through collateMetricWithIds, before the
			// capacity check.
			collateAllAggregators(registeredMetrics, unregisteredMetrics, logger);
			notifyIfAtCapacity();

			var aggregatorCollection = getAllUnregisteredAggregators();
			// Each unregistered aggregator's aggregate result is discarded here; only the call
			// itself happens.
			foreach (var aggregator in aggregatorCollection) {
				aggregator.aggregate();
			}

			// Arrays are allocated at the exact list size, so empty lists give zero-length arrays.
			return new RawMetrics(CollectionHelper.collectionToArray(registeredMetrics, new AgentRawMetricData[registeredMetrics.Count]), CollectionHelper.collectionToArray(unregisteredMetrics, new AgentRawMetricData[unregisteredMetrics.Count]));
		}

		protected internal static void collateMetricWithIds<T1>(IMetricAggregator aggregator, ICollection<T1> ids, IList<AgentRawMetricData> registeredMetrics, IList<AgentRawMetricData> unregisteredMetrics, ILogger logger) where T1 : com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier {
			// isChanged is captured before aggregate() runs, so the flag reflects state prior to
			// this pass.
			var changed = aggregator.isChanged();
			var metricValue = aggregator.aggregate();
			// A null value drops the aggregator for every id in the collection, not only the
			// first.
			if (metricValue == null) {
				logger.Warn($"metric value null for: {ids}");
				return;
			}

			// One aggregator can be reported under several identifiers, each getting its own
			// AgentRawMetricData sharing the same value.
			foreach (var id in ids) {
				collateMetricWithId(id, aggregator, changed, metricValue, registeredMetrics, unregisteredMetrics,
						logger);
			}
		}

		protected internal virtual IMetricAggregator getEmptyAggregator() {
			// The atomic compare-and-set lets only one caller log, even when several hit capacity
			// together.
			if (this.hasFiredOverloadAlert.compareAndSet(false, true)) {
				logMetricLimitReached();
			}

			return DummyAggregator.getInstance();
		}

		private void logMetricLimitReached() {
			var msg = "Maximum metrics limit reached [" + this.maxMetricsAllowed + "] no new metrics can be created. This exception will not repeat until restart.";
			// Passing an exception object makes the error log carry a stack trace.
			logger.Error(new MetricOverflowException(msg), msg);
		}

		private void notifyIfAtCapacity() {
			// Both conditions must hold: at capacity, and the event generator reports the last
			// AGENT_METRIC_REG_LIMIT_REACHED event older than 15 minutes. The error log here
			// ignores hasFiredOverloadAlert.
			if (isAtCapacity() && egs.getInternalEventGenerator().lastEventTimedOut(EventType.AGENT_METRIC_REG_LIMIT_REACHED, METRIC_REG_LIMIT_REACHED_INTERVAL_MS)) {
				egs.getInternalEventGenerator().throwCappedInternalEvent(EventType.AGENT_METRIC_REG_LIMIT_REACHED, string.Format(CAPACITY_REACHED_MESSAGE, this.maxMetricsAllowed));
				logMetricLimitReached();
			}
		}

		internal protected virtual bool isAtCapacity() {
			// Uses >=, so with a limit of 100 a weight of 100 is already full, and a limit of 0
			// means always full. Weight is whatever the subclass's currentWeight reports.
			return currentWeight() >= this.maxMetricsAllowed;
		}

		protected internal static IMetricAggregator createNewAggregator(MetricAggregatorType? type) {
			// A null type and any value not listed both fall through to the ArgumentException.
			if (type.HasValue) {
				switch (type.Value) {
					case MetricAggregatorType.AVAILABILITY:
						return new AvailabilityMetricAggregator();
					case MetricAggregatorType.AVERAGE:
						return new AverageMetricAggregator();
					case MetricAggregatorType.ADVANCED_AVERAGE:
						return new AdvancedAverageMetricAggregator();
					case MetricAggregatorType.SUM:
						return new SumMetricAggregator();
					case MetricAggregatorType.OBSERVATION:
						return new ObservationMetricAggregator();
					case MetricAggregatorType.OBSERVATION_FOREVERINCREASING:
						return new ObservationForeverIncreasingMetricAggregator();
					default:
						// Handled by exception below
						break;
				}
			}
			throw new ArgumentException("Cannot create Aggregator of type" + type);
		}

		private static void collateMetricWithId(AgentRawMetricIdentifier id, IMetricAggregator aggregator,
				bool reportForRegistered, RawMetricValue rawMetricValue, IList<AgentRawMetricData> registeredMetrics,
				IList<AgentRawMetricData> unregisteredMetrics, ILogger logger) {
			// Id 0 marks an unregistered metric, reported on every pass whether or not it changed.
			if (id.getId() == 0) {
				collateMetricIntoList(id, aggregator, rawMetricValue, unregisteredMetrics, logger, true);
			} else if (reportForRegistered) {
				// Registered metrics are reported only when the aggregator changed; otherwise they
				// are skipped and resetLastAggregateValue is called.
				collateMetricIntoList(id, aggregator, rawMetricValue, registeredMetrics, logger, false);
			} else {
				if(logger.IsDebugEnabled) {
					logger.Debug($"{id.getId()} {id.getName()} UNCHANGED {aggregator.GetHashCode()}");
				}
				aggregator.resetLastAggregateValue();
			}
		}

		private static void collateMetricIntoList(AgentRawMetricIdentifier id, IMetricAggregator aggregator,
				RawMetricValue rawMetricValue, IList<AgentRawMetricData> metricDataList, ILogger logger, bool isUnregistered) {
			// Invalid values are dropped without adding anything to the list, logged at debug
			// level only.
			if (isNotValid(rawMetricValue)) {
                string metricTypeDesc;
				if (isUnregistered) {
					metricTypeDesc = "Unregistered Metric ";
				} else {
					metricTypeDesc = "Registered Metric ";
				}
				logger.Debug($"{metricTypeDesc}{id}, Value {rawMetricValue} being dropped");
				return;
			}

			var metricData = new AgentRawMetricData();
			metricData.setMetricIdentifier(id);
			metricData.setMetricValue(rawMetricValue);

			metricDataList.Add(metricData);
			if (logger.IsDebugEnabled) {
				string unregisteredDesc;
				if (isUnregistered) {
					unregisteredDesc = " UNREGISTERED ";
				} else {
					unregisteredDesc = " ";
				}
				logger.Debug($"{id.getId()} {id.getName()} {rawMetricValue.getCurrent()}{unregisteredDesc}{aggregator.GetHashCode()}");
			}
		}

		private static bool isNotValid(RawMetricValue rawMetricValue) {
			// Any negative field rejects the value, for example count 3 with min -1; zeros pass.
			return rawMetricValue.getCount() < 0 || rawMetricValue.getCurrent() < 0 ||
					rawMetricValue.getMax() < 0 || rawMetricValue.getMin() < 0 || rawMetricValue.getSum() < 0;
		}


		/// <summary>
		/// Default rejects derived aggregators; subclasses that support them must override both
		/// this and unregisterDerivedAggregator.
		/// </summary>
		public virtual IMetricAggregator registerDerivedAggregator(AgentRawMetricIdentifier metricIdentifier,
				IMetricAggregator metricAggregator) {
			throw new InvalidOperationException($"registerDerivedAggregator not implemented for {ReflectionUtilityCommon.getName(this.GetType())}");
		}

		/// <seealso cref= IMetricAggregatorFactory#unregisterDerivedAggregator(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier) </seealso>
		public virtual IMetricAggregator unregisterDerivedAggregator(AgentRawMetricIdentifier metricIdentifier) {
			throw new InvalidOperationException($"unregisterDerivedAggregator not implemented for {ReflectionUtilityCommon.getName(GetType())}");
		}

		/// <summary>
		/// Must return null for an unknown id, since safeGetAggregator and getAggregator test for
		/// null.
		/// </summary>
		protected internal abstract IMetricAggregator getMetricAggregator(AgentRawMetricIdentifier metricId);
		protected internal abstract void registerNewAggregator(IMetricAggregator aggregator,
				AgentRawMetricIdentifier metricIdentifier, AgentRawMetricIdentifier[] otherNames);
		protected internal abstract void addUnregisteredAggregator(IMetricAggregator unregAggregator);
		protected internal abstract void collateAllAggregators(IList<AgentRawMetricData> registeredMetrics,
				IList<AgentRawMetricData> unregisteredMetrics, ILogger logger);
		protected internal abstract ICollection<IMetricAggregator> getAllUnregisteredAggregators();
		protected internal abstract IMetricAggregator moveMetricToRegistered(
				AgentRawMetricIdentifier metricIdentifier, IMetricAggregator metricAggregator);
		/// <summary>
		/// Compared against maxMetricsAllowed by isAtCapacity.
		/// </summary>
		protected internal abstract int currentWeight();
		public abstract void purge(AgentRawMetricIdentifier unregisteredMetricIdentifier);
		public abstract void unregisterAggregator(AgentRawMetricIdentifier metricIdentifier);
		public abstract void unregisterAggregator(IMetricAggregator aggregator);
		public abstract void clearAllAggregators();
		public abstract AgentRawMetricIdentifier[] getRegisteredMetrics();
	}
}
