/*
 * Holds the registered and unregistered metric data arrays for one collection, and can collapse
 * registered entries that share a metric id into one. fixDuplicateMetrics walks the registered
 * array, keeps the first entry per id in a map field, and hands each later one to
 * safeMergeDuplicateMetricData, which guards mergeDuplicateMetricData against exceptions. The
 * merge folds the duplicate's values into a fresh copy placed on the kept entry, using rules
 * chosen by aggregator type. The unregistered array is not examined.
 */
using System;
using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
using MetricAggregatorType = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics
{

	/// <summary>
	/// Contains the registered and unregistered metrics collected by an aggregator.
	/// </summary>
	public class RawMetrics
	{
		private com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] registeredMetrics;
		private com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] unregisteredMetrics;

		public RawMetrics(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] registeredMetrics, com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] unregisteredMetrics)
		{
			this.registeredMetrics = registeredMetrics;
			this.unregisteredMetrics = unregisteredMetrics;
		}

		public virtual com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] getRegisteredMetrics()
		{
			return registeredMetrics;
		}

		public virtual void setRegisteredMetrics(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] registeredMetrics)
		{
			this.registeredMetrics = registeredMetrics;
		}

		public virtual com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] getUnregisteredMetrics()
		{
			return unregisteredMetrics;
		}

		public virtual void setUnregisteredMetrics(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[] unregisteredMetrics)
		{
			this.unregisteredMetrics = unregisteredMetrics;
		}

		//Keep track of metrics for duplicate metrics
		private com.alvirel.ee.util.csspecific.collections.ADMap<long?, com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> metricIdVsRawMetricData = new com.alvirel.ee.util.csspecific.collections.ADHashMap<long?, com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData>();
		/// <summary>
		/// Runs under a lock on this instance, since the map field is reused across calls and
		/// cleared at the start of each one.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void fixDuplicateMetrics(AlviRel.Log.ILogger logger)
		{
			metricIdVsRawMetricData.clear();

			bool foundDuplicates = false;
			// A null registeredMetrics array throws NullReferenceException here; an empty one
			// leaves the array untouched.
			foreach (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData data in registeredMetrics)
			{
				// Entries are matched by numeric id only, not by name.
				com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData existsData = metricIdVsRawMetricData.get(data.getMetricIdentifier().getId());

				if (existsData == null)
				{
					metricIdVsRawMetricData.put(data.getMetricIdentifier().getId(), data);
				}
				else
				{
					foundDuplicates = true;

					// The duplicate is never put in the map, so it drops out of the rebuilt array
					// even when the merge fails.
					safeMergeDuplicateMetricData(existsData, data, logger);
				}
			}

			// Without duplicates, the original array object and its order are kept; otherwise the
			// array is replaced by the map's values, one entry per id.
			if (foundDuplicates)
			{
				registeredMetrics = CollectionHelper.collectionToArray<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData>(metricIdVsRawMetricData.values(), new com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData[metricIdVsRawMetricData.Count]);
			}
		}

		//This method is a wrapper around mergeDuplicateMetricData that avoid runtime exceptions
		private void safeMergeDuplicateMetricData(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData exists, com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData duplicate, AlviRel.Log.ILogger logger)
		{
			// Any exception is logged as a warning naming both identifiers and then swallowed, so
			// one bad pair does not stop the loop in fixDuplicateMetrics.
			try
			{
				mergeDuplicateMetricData(exists, duplicate, logger);
			}
			catch (Exception e)
			{
				System.Text.StringBuilder buf = new System.Text.StringBuilder();
				buf.Append("Failed to merge duplicate metric data");

				if (exists != null)
				{
					buf.Append(", existing=" + (exists.getMetricIdentifier() == null ? null : exists.getMetricIdentifier().ToString()));
				}

				if (duplicate != null)
				{
					buf.Append(", duplicate=" + (duplicate.getMetricIdentifier() == null ? null : duplicate.getMetricIdentifier().ToString()));
				}

				logger.Warn(e, buf.ToString());
			}
		}

		private void mergeDuplicateMetricData(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData exists, com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData duplicate, AlviRel.Log.ILogger logger)
		{
			//Make a copy of the exists raw metric value to avoid conflicts between threads
			com.alvirel.ee.controller.api.dto.RawMetricValue existsValues = new com.alvirel.ee.controller.api.dto.RawMetricValue(exists.getMetricValue());
			// The merged numbers go into this new object, so the value object the kept entry held
			// before is not modified.
			exists.setMetricValue(existsValues);
			com.alvirel.ee.controller.api.dto.RawMetricValue dupValues = duplicate.getMetricValue();

			MetricAggregatorType? existsAggType = exists.getMetricIdentifier().getMetricAggregatorType();
			MetricAggregatorType? dupAggType = duplicate.getMetricIdentifier().getMetricAggregatorType();

			// With both types null, nothing is merged; with one null, the other side's type is
			// copied onto it so the switch below can run.
			if (existsAggType == null && dupAggType == null)
			{
				logger.Warn("Attempt to merge two metric data objects (name: " + exists.getMetricIdentifier().getName() + ") with null aggregator types");
				return;
			}
			else if (existsAggType == null)
			{
				exists.getMetricIdentifier().setMetricAggregatorType(dupAggType);
				existsAggType = dupAggType;
				logger.Warn("Existing metric data (name: " + exists.getMetricIdentifier().getName() + ") has a null aggregator type");
			}
			else if (dupAggType == null)
			{
				duplicate.getMetricIdentifier().setMetricAggregatorType(existsAggType);
				logger.Warn("Duplicate metric data (name: " + exists.getMetricIdentifier().getName() + ") has a null aggregator type");

			}

			//At this point, we have a valid aggregator type.
			if (existsAggType != null)
			{
				switch (existsAggType)
				{
					case com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType.AVERAGE:
					case com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType.ADVANCED_AVERAGE:
						// Example: kept sum 10, count 2, min 3, max 7 plus duplicate sum 5, count
						// 1, min 5, max 5 gives sum 15, count 3, min 3, max 7. The current value
						// stays the kept one's.
						existsValues.setSum(existsValues.getSum() + dupValues.getSum());
						existsValues.setCount(existsValues.getCount() + dupValues.getCount());
						existsValues.setMin(Math.Min(existsValues.getMin(), dupValues.getMin()));
						existsValues.setMax(Math.Max(existsValues.getMax(), dupValues.getMax()));
						return;
					case com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType.SUM:
						// Sums collapse into a single sample, e.g. 4 and 6 give sum, min, max and
						// current all 10, with count 1.
						long val = existsValues.getSum() + dupValues.getSum();
						existsValues.setSum(val);
						existsValues.setMax(val);
						existsValues.setMin(val);
						existsValues.setCurrent(val);
						existsValues.setCount(1);
						return;

				}

			}
			// Reached only for aggregator types with no merge rule above; the kept entry's copied
			// values stand unchanged.
			logger.Warn("The value[" + existsValues.getCurrent() + "] for metric [" + exists.getMetricIdentifier().getName() + "], id[" + exists.getMetricIdentifier().getId() + "]" + "of type [" + exists.getMetricIdentifier().getMetricAggregatorType() + "] may not be the most current value.");
		}

		public override string ToString()
		{
			return "RawMetrics{" + "registeredMetrics=" + com.alvirel.ee.util.collections.ArrayUtils.arrayFriendlyToString(registeredMetrics) + ", unregisteredMetrics=" + com.alvirel.ee.util.collections.ArrayUtils.arrayFriendlyToString(unregisteredMetrics) + '}';
		}

	}

}
