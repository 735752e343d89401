/*
 * Keeps a registry of metric aggregators keyed by raw metric identifier, plus a reverse map from
 * each aggregator to every identifier it answers to, a separate table of derived aggregators and a
 * set of unregistered aggregators. The base factory calls the protected hooks to register,
 * promote, count and collate aggregators. Collation walks the reverse map, so each regular
 * aggregator is reported once with its full identifier list. Capacity is the approximate count of
 * registered identifiers plus unregistered aggregators. A reconnect event resets the reporting
 * intervals on registered aggregators.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.config;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.system;
using System.Text;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
    internal class AppMetricAggregatorFactory : AMetricAggregatorFactory, IConnectivityEventListener
    {
        private readonly ADConcurrentHashMap<AgentRawMetricIdentifier, IMetricAggregator> aggregators = new ADConcurrentHashMap<AgentRawMetricIdentifier, IMetricAggregator>();
        private readonly ADConcurrentHashMap<AgentRawMetricIdentifier, IMetricAggregator> derivedAggregators = new ADConcurrentHashMap<AgentRawMetricIdentifier, IMetricAggregator>();
        /// <summary>
        /// Maps each registered aggregator to its identifiers, primary first and then aliases;
        /// collation and getRegisteredMetrics read this map rather than aggregators.
        /// </summary>
        private readonly ADConcurrentHashMap<IMetricAggregator, AgentRawMetricIdentifier[]> aggregatorsReverseMap = new ADConcurrentHashMap<IMetricAggregator, AgentRawMetricIdentifier[]>();
        /// <summary>
        /// Used as a set: the only value ever stored is the empty string from
        /// addUnregisteredAggregator.
        /// </summary>
        private readonly ADConcurrentHashMap<IMetricAggregator, string> unregAggregators = new ADConcurrentHashMap<IMetricAggregator, string>();
        /// <summary>
        /// Read once per process from the system property and matched case-insensitively against
        /// "true"; it is off by default.
        /// </summary>
        private static readonly bool logMetricsAtLimit = StringExtensionMethods.equalsIgnoreCaseFail(SystemUtils.getProperty(LOG_TORLELIN_METRIC_AGGREGATORS_AT_LIMIT, "false"), "true");
        /// <summary>
        /// Set after the first name dump, so currentWeight logs the metric names at most once per
        /// factory instance.
        /// </summary>
        private bool metricNamesLoggedAtLimit = false;
        /// <summary>
        /// Starting at 0 lets the first at-capacity check log straight away.
        /// </summary>
        private long previousMetricLogTime = 0;
        private const string LOG_TORLELIN_METRIC_AGGREGATORS_AT_LIMIT = "alvirel.agent.log.metric.aggregators.at.limit";


        public AppMetricAggregatorFactory(ILogger logger, IEventGenerationService egs, int maxMetricsAllowed) : base(logger, egs, maxMetricsAllowed)
        {
        }


        public override AgentRawMetricIdentifier[] getRegisteredMetrics()
        {
            List<AgentRawMetricIdentifier> allMetrics = new List<AgentRawMetricIdentifier>();
            com.alvirel.ee.util.csspecific.collections.ADIterator<AgentRawMetricIdentifier[]> iterator = aggregatorsReverseMap.valuesIterator();
            while (iterator.hasNext())
            {
                AgentRawMetricIdentifier[] identifiers = iterator.next();
                foreach (AgentRawMetricIdentifier identifier in identifiers) {
                    allMetrics.Add(identifier);
                }
            }
            // Aliases stored by registerNewAggregator appear here next to their primary
            // identifier.
            return CollectionHelper.collectionToArray(allMetrics, new AgentRawMetricIdentifier[allMetrics.Count]);
        }

        public override void unregisterAggregator(AgentRawMetricIdentifier metricIdentifier)
        {
            if (metricIdentifier != null)
            {
                // Only this identifier leaves aggregators, but the aggregator's whole reverse
                // entry is dropped, so its other identifiers stop showing up in
                // getRegisteredMetrics and collation.
                IMetricAggregator aggregator = aggregators.remove(metricIdentifier);
                if (aggregator != null)
                {
                    aggregatorsReverseMap.remove(aggregator);
                }
            }
        }

        public override IMetricAggregator registerDerivedAggregator(AgentRawMetricIdentifier metricIdentifier, IMetricAggregator metricAggregator)
        {
            // The get skips the insert when an entry exists, and the final get returns whichever
            // aggregator won. A caller racing another registration for the same identifier
            // therefore gets the existing aggregator, which is not necessarily its argument.
            if (derivedAggregators.get(metricIdentifier) == null)
            {
                derivedAggregators.putIfAbsent(metricIdentifier, metricAggregator);
            }
            return derivedAggregators.get(metricIdentifier);
        }

        public override IMetricAggregator unregisterDerivedAggregator(AgentRawMetricIdentifier metricIdentifier)
        {
            return derivedAggregators.remove(metricIdentifier);
        }

        public override void unregisterAggregator(IMetricAggregator aggregator)
        {
            if (aggregator != null)
            {
                // The identifier array is read once up front. The first unregisterAggregator call
                // below drops the reverse entry, but the loop still removes each identifier in the
                // array from aggregators.
                AgentRawMetricIdentifier[] metricIdentifiers = aggregatorsReverseMap.get(aggregator);
                if (metricIdentifiers != null)
                {
                    foreach (AgentRawMetricIdentifier metricIdentifier in metricIdentifiers) {
                        this.unregisterAggregator(metricIdentifier);
                    }
                }
            }
        }

        public override void clearAllAggregators()
        {
            logger.Info("Clearing all the aggregators ");
            // Derived and unregistered aggregators are left in place here.
            aggregators.clear();
            aggregatorsReverseMap.clear();
        }

        public override void purge(AgentRawMetricIdentifier unregisteredMetricIdentifier)
        {
            // Purging by identifier removes the aggregator under all of its identifiers. An
            // identifier with no registered aggregator gives null, and nothing is purged.
            IMetricAggregator aggregator = getMetricAggregator(unregisteredMetricIdentifier);
            this.purge(aggregator);
        }

        public virtual void purge(IMetricAggregator aggregator)
        {
            if (aggregator != null)
            {
                this.unregisterAggregator(aggregator);
                unregAggregators.remove(aggregator);
            }
        }

        protected internal override IMetricAggregator getMetricAggregator(AgentRawMetricIdentifier metricId)
        {
            return aggregators.get(metricId);
        }

        protected internal override void registerNewAggregator(IMetricAggregator aggregator, AgentRawMetricIdentifier metricIdentifier, AgentRawMetricIdentifier[] otherNames)
        {
            // Only the caller that wins putIfAbsent on the primary identifier writes the reverse
            // entry. Example: primary A with otherNames [B, C] stores [A, B, C] and maps B and C
            // to this aggregator. If B is already taken, the older mapping stays, but B still
            // appears in this reverse entry. otherNames must be non-null.
            if (aggregators.putIfAbsent(metricIdentifier, aggregator) == null) { // we want to register only one metric-aggregatorsReverseMap pair
                if (otherNames.Length == 0)
                {
                    aggregatorsReverseMap.put(aggregator, new AgentRawMetricIdentifier[]{metricIdentifier});
                }
                else
                {
                    AgentRawMetricIdentifier[] identifiers = new AgentRawMetricIdentifier[otherNames.Length + 1];
                    identifiers[0] = metricIdentifier;
                    System.Array.Copy(otherNames, 0, identifiers, 1, otherNames.Length);
                    aggregatorsReverseMap.put(aggregator, identifiers);
                    foreach (AgentRawMetricIdentifier name in otherNames) {
                        aggregators.putIfAbsent(name, aggregator);
                    }
                }
            } else
            {
                logger.Info($"Multiple aggregator attempt to track the same Identifier: [{metricIdentifier}]. The old one will be used");
            }
        }

        protected internal override void addUnregisteredAggregator(IMetricAggregator unregAggregator)
        {
            unregAggregators.put(unregAggregator, "");
        }

        protected internal override IMetricAggregator moveMetricToRegistered(AgentRawMetricIdentifier metricIdentifier, IMetricAggregator metricAggregator)
        {
            // If another aggregator already owns the identifier, that one is kept and returned.
            // The argument is still removed from the unregistered set below.
            if (getMetricAggregator(metricIdentifier) == null)
            {
                aggregators.putIfAbsent(metricIdentifier, metricAggregator);
                aggregatorsReverseMap.putIfAbsent(metricAggregator, new AgentRawMetricIdentifier[]{metricIdentifier});
            }
            if (unregAggregators.remove(metricAggregator) == null && logger.IsDebugEnabled)
            {
                logger.Debug($"FAILED to remove from unreg{metricIdentifier}{metricAggregator}");
            }
            return getMetricAggregator(metricIdentifier);
        }

        protected internal override void collateAllAggregators(IList<AgentRawMetricData> registeredMetrics, IList<AgentRawMetricData> unregisteredMetrics, ILogger logger)
        {
            // collate all the regular aggregators
            com.alvirel.ee.util.csspecific.collections.ADIterator<IMetricAggregator> ADIterator = aggregatorsReverseMap.keySetIterator();
            while (ADIterator.hasNext())
            {
                IMetricAggregator aggregator = ADIterator.next();
                // Walking reverse-map keys instead of identifiers collates each regular aggregator
                // once with its full identifier list.
                collateMetricWithIds(aggregator, CollectionHelper.asList(aggregatorsReverseMap.get(aggregator)), registeredMetrics, unregisteredMetrics, logger);
            }

            // collate all the derived aggregators
            if (derivedAggregators.Count > 0)
            {
                // Derived aggregators have no reverse entry, so each is collated with only its own
                // identifier.
                foreach (AgentRawMetricIdentifier derivedMetricIdentifier in derivedAggregators.getAllKeys()) {
                    collateMetricWithIds(derivedAggregators.get(derivedMetricIdentifier), CollectionHelper.asList(new AgentRawMetricIdentifier[]{derivedMetricIdentifier}), registeredMetrics, unregisteredMetrics, logger);
                }
            }
        }

        protected internal override ICollection<IMetricAggregator> getAllUnregisteredAggregators()
        {
            // Returns the set's keys; the empty-string values carry no meaning.
            return unregAggregators.getAllKeys();
        }

        protected internal override int currentWeight()
        {
            // Both sizes are approximate, so the capacity check is too, and each alias counts as a
            // registered entry. Example: 950 registered identifiers plus 50 unregistered
            // aggregators against a limit of 1000 gives 1000, which counts as at capacity.
            int size = aggregators.fastApproximateSize() + unregAggregators.fastApproximateSize();
            if (size >= getMaxMetricsAllowed() && metricExtendedLogger.IsDebugEnabled)
            {
                long currentTime = ClockUtils.getCurrentTime();
                // The 60 000 ms gap is measured against previousMetricLogTime, which is updated
                // only when a message is written.
                if ((currentTime - previousMetricLogTime) >= (60 * 1000)) // limit to 1 per minute
                {
                    metricExtendedLogger.Debug($"The metric aggregators are at capacity [{getMaxMetricsAllowed()}].Registered [{aggregators.fastApproximateSize()}] and Unregistered [{unregAggregators.fastApproximateSize()}]");
                    previousMetricLogTime = currentTime;
                }
                // The full dump needs both the system property and debug level on
                // metricExtendedLogger, and it runs once.
                if (logMetricsAtLimit && !metricNamesLoggedAtLimit)
                {
                    this.logMetricNamesOrAggregators();
                    metricNamesLoggedAtLimit = true;
                }
            }
            return size;
        }

        private void logMetricNamesOrAggregators()
        {
            // Registered identifiers and unregistered aggregators go out as two separate debug
            // messages; unregistered entries print through the aggregator's own ToString.
            StringBuilder builder = new StringBuilder();
            builder.Append("Dumping Registered Metrics: \n");
            foreach (AgentRawMetricIdentifier registeredMetric in aggregators.getAllKeys())
            {
                builder.Append(registeredMetric).Append("\n");
            }
            builder.Append("End of Registered Metrics Dump.\n");
            StringBuilder unRegbuilder = new StringBuilder();
            unRegbuilder.Append("Dumping Unregistered Metrics: \n");
            foreach (IMetricAggregator unregMetric in unregAggregators.getAllKeys())
            {
                unRegbuilder.Append(unregMetric).Append("\n");
            }
            unRegbuilder.Append("End of Unregistered Metrics Dump.\n");
            metricExtendedLogger.Debug(builder.ToString());
            metricExtendedLogger.Debug(unRegbuilder.ToString());
        }

        private void forceMetricReporting()
        {
            // Only aggregators derived from AMetricAggregator have intervals to reset; derived and
            // unregistered aggregators are not touched.
            foreach (IMetricAggregator metricAggregator in aggregators.getAllValues()) {
                if (metricAggregator is AMetricAggregator) {
                    ((AMetricAggregator)metricAggregator).resetReportedIntervals();
                }
            }
        }


        public virtual void notifyChannelListener(ConnectivityEvent? connectivityEvent)
        {
            // A null event never equals RECONNECTED, so only a reconnect triggers the reset and
            // every other event is ignored.
            if (ConnectivityEvent.RECONNECTED == connectivityEvent)
            {
                this.forceMetricReporting();
            }
        }
    }
}
