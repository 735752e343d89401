/*
 * Builds the message string for each kind of snapshot trigger, one static method per kind; fixed
 * text pieces come from lookup calls and are joined with the caller's values, and no state is kept
 * between calls.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class SnapshotMessageGenerator
	{

		public static string getMessageForOnDemand()
		{
			return com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247145, '¦', 0);
		}

		public static string getMessageForOnDemandLocal()
		{
			return com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737622903, 3, 6);
		}

		public static string getMessageForHotspot()
		{
			return com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(11L, 4, 1859159655);

		}

		public static string getMessageForApplicationStartup()
		{
			// The startup message embeds the current value of
			// TransactionSnapshotServiceConstants.secondsDurationStartupSnapshots, read again on
			// each call.
			return AlviRel.Coordinator.CoordinatorService.uf.d(4, 1880731319, null) + TransactionSnapshotServiceConstants.secondsDurationStartupSnapshots + com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247221, 'I', 4);
		}

		/// <summary>
		/// Picks one of two failure labels from critical, then joins fixed text with the label, a
		/// lookup fed actualPerformanceValue, the label again, the threshold, the actual value,
		/// evalNo, and startEval passed to vr.uk; startEval also feeds two of the text lookups.
		/// </summary>
		public static string getMessageForCriticalSLAFailure(bool critical, int criticalThreshold, int actualPerformanceValue, long startEval, int evalNo)
		{
			string failureType = critical ? AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(7, 1185801797, 3, typeof(com.alvirel.apm.appagent.api.debug.ITransformationMatch)) : AlviRel.Coordinator.CoordinatorService.uf.d(5, 1880731187, null);
			return com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(0, 847563935, typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessagePropertyTypeHelper), '_') + failureType + com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737625391, 7, actualPerformanceValue) + failureType + AlviRel.Coordinator.CoordinatorService.uf.d(2, 1880731193, null) + criticalThreshold + com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247227, ']', 6) + actualPerformanceValue + com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(startEval, 3, 1655671188, 13L) + evalNo + com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(startEval, 7, 1655671289, 15L) + com.alvirel.ee.util.clock.vr.uk(startEval);
		}

		/// <summary>
		/// Occurrence sampling returns exactly the first-occurrence text, so changing one changes
		/// both.
		/// </summary>
		public static string getMessageForOccurrenceSampling(int rate)
		{
			return getMessageForFirstOccurrenceSampling(rate);
		}

		public static string getMessageForFirstOccurrenceSampling(int rate)
		{
			// The rate sits between two fixed pieces, so rate 10 yields the prefix, then 10, then
			// the suffix.
			return com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 12, 2, 1277670870) + rate + com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(15L, 8, 1655671237, 12L);
		}

		public static string getMessageForTimeSampling(int rate, long nextTimeStamp)
		{
			// Only rate shapes this text, both as a value in the string and as an argument to the
			// suffix lookup.
			string result = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 2, 0, 1277670868) + rate + AlviRel.Utils.Wrappers.br.s(7, 17, rate, 1011695306);
			return result;
		}

		public static string getMessageForCrossAppSnapshot()
		{
			return AlviRel.Utils.Wrappers.br.s(5, 20, 15, 1011695295);
		}

	}

}
