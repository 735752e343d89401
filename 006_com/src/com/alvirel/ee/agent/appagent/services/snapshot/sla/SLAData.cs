/*
 * Adds up response times and errors for one SLA id, then checks the interval's mean response time
 * and error count against an SLAThreshold. addToOccurrence feeds the counters.
 * evaluateAndResetSLAThresholds reads them and then clears the interval counters, so each
 * evaluation covers only the requests added since the previous one. totalOccurrences is not
 * cleared there.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.sla
{
	using Logger = com.alvirel.util.org.apache.log4j.dd;

	public class SLAData
	{
		/// <summary>
		/// Lifetime count of requests; unlike occurrences it survives evaluations.
		/// </summary>
		private long totalOccurrences;
		private int errors;
		private int totalResponseTime;
		private readonly long id;
		private int occurrences;
		private static readonly Logger LOGGER = Logger.rr(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(12L, 2, 1655671434, 11L));

		public SLAData(long id)
		{
			this.id = id;
		}

		/// <returns> the totalOccurrences </returns>
		public virtual long getTotalOccurrences()
		{
			return totalOccurrences;
		}

		/// <returns> the occurrences </returns>
		public virtual int getOccurrences()
		{
			return occurrences;
		}

		/// <returns> the totalRT </returns>
		public virtual int getResponseTime()
		{
			return totalResponseTime;
		}

		/// <returns> the errors </returns>
		public virtual int getErrors()
		{
			return errors;
		}

		/// <summary>
		/// increment the total occurrence for the sla request.
		/// </summary>
		/// <param name="rt"> </param>
		/// <param name="error"> </param>
		public virtual void addToOccurrence(int rt, bool error)
		{
			totalOccurrences++;
			occurrences = occurrences + 1;
			totalResponseTime += rt;
			if (error)
			{
				errors++;
			}
		}

		/// <summary>
		/// Returns true if the mean response time exceeds the response threshold or the errors
		/// exceed the error threshold. The mean is checked first, so a slow interval returns before
		/// errors are looked at.
		/// </summary>
		public virtual bool evaluateAndResetSLAThresholds(SLAThreshold threshold)
		{
			if (LOGGER.isDebugEnabled())
			{
				LOGGER.debug(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 14, 8, 1277670427) + id + AlviRel.Coordinator.CoordinatorService.uf.d(4, 1880734193, null));
				LOGGER.debug(AlviRel.Utils.Wrappers.br.s(1, 24, 12, 1011695079) + threshold.getResponseTimeThreshold() + com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(2L, 4, 1655670937, 0L) + threshold.getErrorThreshold() + AlviRel.Coordinator.CoordinatorService.uf.d(6, 1880734195, null));
			}
			try
			{
				// Guards the division; with no requests in the interval, only the error rule can
				// apply.
				if (occurrences != 0)
				{
					// Integer division truncates: 250 ms over 3 requests gives 83, so a threshold
					// of 83 does not trip.
					if (totalResponseTime / occurrences > threshold.getResponseTimeThreshold())
					{
						if (LOGGER.isDebugEnabled())
						{
							LOGGER.debug(AlviRel.Utils.Wrappers.br.s(6, 21, 3, 1011695001) + totalResponseTime + com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(12L, 7, 1655671613, 14L) + threshold.getResponseTimeThreshold() + AlviRel.Coordinator.CoordinatorService.uf.d(2, 1880734199, null));
						}
						return true;
					}
				}
				if (errors > threshold.getErrorThreshold())
				{
					if (LOGGER.isDebugEnabled())
					{
						LOGGER.debug(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 7, 5, 1277671130) + errors + com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(2L, 1, 1655671611, 3L) + threshold.getErrorThreshold() + AlviRel.Coordinator.CoordinatorService.uf.d(5, 1880734192, null));
					}
					return true;
				}
			}
			finally
			{
				// Runs on every exit, including both true returns, so the next interval starts
				// from zero.
				occurrences = 0;
				totalResponseTime = 0;
				errors = 0;
			}
			return false;
		}
	}
}
