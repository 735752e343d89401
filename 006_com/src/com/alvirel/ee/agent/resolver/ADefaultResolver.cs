/*
 * Abstract base for resolvers. Subclasses supply the name, run, asynchronous resolution, cleanup,
 * success check and cancellation, and this class holds the logger and the shared fields they work
 * on. getProperty reads one setting, trying the envVariableName lookup before the sysPropertyKey
 * lookup, and logs which source won, using getName in every message.
 */
using com.alvirel.ee.agent.resolver;
using AlviRel.Coordinator.MachineAgent;
using System;

using com.alvirel.ee.util.logging;

namespace com.alvirel.ee.agent.resolver
{
	public abstract class ADefaultResolver : AgentSystemProperties, IResolver, com.alvirel.ee.util.csspecific.threads.kd
	{
		protected internal readonly com.alvirel.ee.util.logging.vr logger;
        internal ok context;
        internal oj settings;
        internal oy tracker;
        internal bool completed;
        internal oa result;
		/// <summary>
		/// Its result prefixes every log line that getProperty writes, so subclasses should return
		/// a readable name.
		/// </summary>
		public abstract string getName();
		public abstract void run();
		public abstract bool resolveAsync();
		public abstract void cleanUpAfterRun();
		public abstract bool resolutionSucceeded();
		public abstract void cancelResolution();

		protected internal ADefaultResolver(com.alvirel.ee.util.logging.vr logger)
		{
			this.logger = logger;
		}

		/// <summary>
		/// Returns the first value found, or null when neither lookup yields one or either lookup
		/// throws.
		/// </summary>
		protected internal virtual string getProperty(string envVariableName, string sysPropertyKey, string propertyName)
		{
			try
			{
				IConvertible envValue = com.alvirel.ee.util.system.dd.ok(envVariableName);
				// A non-null value here wins even if the second lookup would also find one.
				if (null != envValue)
				{
					logger.info(getName() + AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(0, 1185801102, 7, typeof(com.alvirel.ee.agent.appagent.kernel.ErrorSender)) + envVariableName + AlviRel.Utils.Wrappers.br.s(2, 13, 11, 1011679368) + propertyName + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(13L, 6, 1859172756) + (string)envValue + AlviRel.Coordinator.CoordinatorService.uf.d(2, 1880734199, null));
					return (string)envValue;
				}

				IConvertible sysValue = com.alvirel.ee.util.system.dd.oo(sysPropertyKey);
				// Unlike the first lookup, a non-null value is accepted here only when it is a
				// string, so any other type falls through to null.
				if (sysValue is string)
				{
					logger.info(getName() + AlviRel.Utils.Wrappers.br.s(4, 30, 3, 1011679316) + sysPropertyKey + AlviRel.Utils.Wrappers.br.s(4, 30, 4, 1011679374) + propertyName + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(4L, 7, 1859172757) + (string)sysValue + AlviRel.Coordinator.CoordinatorService.uf.d(0, 1880734197, null));
					return (string)sysValue;
				}
			}
			catch (Exception e)
			{
				logger.warn(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289248250, '\u0003', 0) + getName() + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(3L, 5, 1859172762), e);
			}

			return null;
		}
	}
}
