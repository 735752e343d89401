/*
 * Base for the agent's metric aggregators. Each reported value goes first to an optional
 * per-instance listener, then either to a shared static background task or straight to the
 * subclass's _report, which accumulates it until aggregate is called. A process-wide asynchrony
 * mode decides that routing: the static constructor reads it once from a system property, and
 * setMetricAsync can change it later. Subclasses raise a change flag in _report and clear it in
 * aggregate, and isChanged reads that flag. For the first five calls after construction or
 * resetReportedIntervals, isChanged reports a change regardless of the flag.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.system;
using System;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{

	/// <summary>
	/// A base implementation for the IMetricAggregator interface.
	/// </summary>
	public abstract class AMetricAggregator : IMetricAggregator, IMetricReporter
	{

		public AMetricAggregator()
		{
			changed = false;
		}

		static AMetricAggregator()
		{
			// A missing property, a value that parsing rejects with ArgumentException, or one that
			// parses to null all leave the mode at never, so every report is processed
			// synchronously.
			string asyncMetricSettingsStr = SystemUtils.getProperty(ASYNC_METRICS_PROP_NAME);
			if (asyncMetricSettingsStr != null)
			{
				try
				{
					asyncAllMetrics = parseMetricAsync(asyncMetricSettingsStr);
				}
				catch (System.ArgumentException)
				{
					asyncAllMetrics = null;
				}
			}
			if (asyncAllMetrics == null)
			{
				asyncAllMetrics = MetricAsync.never;
			}
		}

		private static MetricAsync? parseMetricAsync(string metricAsyncString)
		{
			MetricAsync? result = null;
			if (metricAsyncString != null)
			{
				result = EnumHelper.getEnum<MetricAsync>(typeof(MetricAsync), metricAsyncString);
			}
			return result;
		}

		public static void setMetricAsync(string metricAsyncString)
		{
			MetricAsync? metricAsync = parseMetricAsync(metricAsyncString);
			// A string that parses to null leaves the current mode in place.
			if (metricAsync != null)
			{
				asyncAllMetrics = metricAsync;
			}
		}

		public virtual void report(long value)
		{
			IMetricListener listener = this.metricListener;
			if (listener != null)
			{
				listener.report(value);
			}
			// Only the always mode sends this overload to the background task; sometimes is
			// handled only by the two-argument overload. Without a task set, the value is
			// aggregated inline.
			if (asyncAllMetrics == MetricAsync.always && backgroundTask != null)
			{
				backgroundTask.process(value, this);
			}
			else
			{
				_report(value);
			}
		}

		public virtual void reportBypassBackgroundProcessing(long value)
		{
			_report(value);
		}

		public abstract RawMetricValue aggregate();

		public abstract long getLastAggregatedValue();
		public abstract void resetLastAggregateValue();

		public abstract MetricAggregatorType? getType();


		public virtual bool isChanged()
		{
			// Warm-up: calls 1 to 5 after construction or resetReportedIntervals return true
			// whatever the flag says, and the sixth call returns the real flag.
			if (reportedIntervals < 5)
			{
				reportedIntervals++;
				return true;
			}

			return changed;
		}

		protected internal abstract void _report(long value);

		protected internal virtual void setAsChanged()
		{
			if (!changed)
			{
				changed = true;
			}
		}

		protected internal virtual void setAsUnchanged()
		{
			changed = false;
		}

		public virtual void report(long value, bool backgroundOK)
		{
			IMetricListener listener = this.metricListener;
			if (listener != null)
			{
				listener.report(value);
			}
			// Example: in mode sometimes with backgroundOK false, the value skips the task and
			// reaches _report at once. If no task has been set, every mode falls through to
			// _report.
			if (asyncAllMetrics == MetricAsync.always || (asyncAllMetrics == MetricAsync.sometimes && backgroundOK))
			{
				if (backgroundTask != null)
				{
					backgroundTask.process(value, this);
					return;
				}
			}
			_report(value);
		}

		public virtual void report(long value, long count, long min, long max)
		{
			throw new System.NotImplementedException("Only AverageMetricAggregator and AdvancedAverageMetricAggregator supports this method. Please use report(long value) instead.");
		}

		public virtual void flushMetricsForCurrentThread()
		{
			if (backgroundTask != null && asyncAllMetrics != MetricAsync.never)
			{
				backgroundTask.flushForCurrentThread();
			}
		}

		public virtual void setMetricListener(IMetricListener metricListener)
		{
			this.metricListener = metricListener;
		}

		public static void setMetricAggregatorBackgroundTask(IMetricAggregatorBackgroundTask backgroundTask)
		{
			AMetricAggregator.backgroundTask = backgroundTask;
		}

		private enum MetricAsync
		{
			always,
			never,
			sometimes
		}

		public virtual void resetReportedIntervals()
		{
			reportedIntervals = 0;
		}

		private const string ASYNC_METRICS_PROP_NAME = "alvirel.async.all.metrics";
		private volatile bool changed;
		private int reportedIntervals;
		private const int warmupIntervals = 5;
		protected internal static IMetricAggregatorBackgroundTask backgroundTask;
		private IMetricListener metricListener;
		private static MetricAsync? asyncAllMetrics;
	}
}
