/*
 * Sends method data gathered from instrumented calls to the analytics collector of the current
 * business-transaction context instead of a snapshot. Only contexts flagged as enabled for
 * analytics are processed, and only valid results are added. Extraction failures return null and
 * are logged at most five times for each gatherer config.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.agent.util.reflect;
using JetBrains.Annotations;
using MethodInvocationDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataGathererConfig;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo
{
	public class AnalyticsPojoDataGatherer : POJODataGatherer
	{
		/// <summary>
		/// Source of the per-thread business-transaction context that addData writes into.
		/// </summary>
		private readonly ThreadLocalManager threadLocalManager;

		private const int WARNING_LIMIT = 5;
		/// <summary>
		/// Per-config count of logged extraction failures, keyed by the config object, that bounds
		/// the warning log.
		/// </summary>
		private readonly ConcurrentReferenceHashMap<MethodInvocationDataGathererConfig, ADInteger> warningsLogged = new ConcurrentReferenceHashMap<MethodInvocationDataGathererConfig, ADInteger>();

        public AnalyticsPojoDataGatherer(ThreadLocalManager threadLocalManager)
		{
			this.threadLocalManager = threadLocalManager;
		}

		public override bool shouldAdd(DataGathererErrorCheck result)
		{
			return result.isValid();
		}

		public override bool addData([NotNull] string name, [CanBeNull] object value)
		{
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Analytics: adding data to analytics: [{name}] [{value} ]");
            }

            // The extract-or-create call means a context exists even if none was active on this
            // thread.
            threadLocalManager.heavyDutyExtractOrCreateBTContext().getAnalyticsCollector().addUserData(name, value);

			return true;
		}

		/// <summary>
		/// Returns transformee as object element
		/// </summary>
		/// <returns> the transformed transformee </returns>
		public override object transformObject(object transformee, MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result)
		{
			// Stays null for a null input, so a valid result with nothing to transform returns
			// null.
			object ret = null;
			if (transformee != null)
			{
				ret = InstrumentationPointUtil.transform(transformee, invocationTransformerConfig.getObjectDataTransformer(), result);
			}

			if (result.isValid())
			{
				return ret;
			}
			// Failed transform: warnings starts at 0 for a config not seen yet, otherwise at its
			// stored count.
			var warnings = 0;
			var warningsLoggedObj = warningsLogged.get(invocationTransformerConfig);
			if (warningsLoggedObj != null)
			{
				warnings = warningsLoggedObj.get();
			}
			// A config with four earlier failures stores 5 and logs; from then on 5 < 5 is false,
			// so later failures are silent.
			if (warnings < WARNING_LIMIT)
			{
				warningsLogged.put(invocationTransformerConfig, new ADInteger(warnings + 1));
				logger.Warn($"Failed to extract user data: {result.getErrorMessage()}");
            }
			// Any invalid result yields null whether or not a warning was logged.
			return null;
		}

        protected internal override bool shouldProcess(MethodEnvironmentTransformationContext transformationContext)
		{
			if (logger.IsTraceEnabled)
            {
                logger.Trace($"Analytics: analytics enabled : [{transformationContext.isEnabledForAnalytics()}] for method definition[{transformationContext.getMethodDefinition()}] and gatherer config [{CollectionHelper.arrayToString<MethodInvocationDataGathererConfig>(transformationContext.getTransformationConfig())}]");
            }

			// Decides per method context; contexts enabled only for APM are skipped by this
			// gatherer.
			return transformationContext.isEnabledForAnalytics();
		}
	}
}
