/*
 * Measures the deep memory size of a RequestSegmentData with a fresh AdvancedMemoryCalculator on
 * every call, adds it to per-business-transaction totals and logs the size together with running
 * averages. Totals are kept in SizeValue objects looked up by transaction id in sizeMap and
 * created the first time an id is seen. Only compressed calls add to them, split by whether the
 * data is a delayed deep dive.
 */
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.memory.calc;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
	public class RSDSizeCalculator
	{

		private readonly com.alvirel.ee.util.csspecific.collections.nq<long?, RSDSizeCalculator.SizeValue> sizeMap;
		private AlviRel.Utils.Wrappers.bg instrumentation;

		public RSDSizeCalculator(AlviRel.Utils.Wrappers.bg instrumentation)
		{
			sizeMap = new com.alvirel.ee.util.csspecific.collections.nq<long?, RSDSizeCalculator.SizeValue>();
			this.instrumentation = instrumentation;
		}

		public virtual void printRSDSize(RequestSegmentData rsd, bool isCompressed)
		{
			// Delayed deep-dive data with a positive offset is neither measured nor logged.
			if (rsd.isDelayedDeepDive() && rsd.getDelayedDeepDiveOffSet() > 0)
			{
				return;
			}

			// A new calculator is created per call with this class's logger wrapped for it, and
			// content summary logging is enabled before deepSize runs.
			AdvancedMemoryCalculator memoryCalculator = new AdvancedMemoryCalculator(instrumentation, new RalbevelLog4JLogger(logger));
			memoryCalculator.enableContentSummaryLogging(true);
			long size = memoryCalculator.deepSize(rsd);
			RSDSizeCalculator.SizeValue sizeValue = sizeMap.e(new long?(rsd.getBusinessTransactionId()));
			if (sizeValue == null)
			{
				sizeValue = new RSDSizeCalculator.SizeValue();
				sizeMap.t(new long?(rsd.getBusinessTransactionId()), sizeValue);
			}
			// Uncompressed calls are logged but leave the totals unchanged; a compressed call adds
			// to the compressed fields for a delayed deep dive and to the uncompressed fields
			// otherwise.
			if (isCompressed)
			{
				sizeValue.setUncompressedSize(size, rsd.isDelayedDeepDive());
			}

			logger.info(rsd.getBusinessTransactionId() + AlviRel.Utils.Wrappers.br.s(3, 17, 4, 1011688440)
				+ (isCompressed ? com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247088, '£', 1) : com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247082, '§', 2))
				+ com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(8L, 4, 543356166)
				+ (rsd.isDelayedDeepDive() ? AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185801898, 2, typeof(com.alvirel.ee.controller.api.constants.AgentType)) : com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737607706, 3, 0))
				+ AlviRel.Utils.Wrappers.br.s(0, 25, 14, 1011688443) + size + AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880731227, null) + sizeValue.ToString());
		}

		private static readonly com.alvirel.util.org.apache.log4j.dd logger = com.alvirel.util.org.apache.log4j.dd.rr(com.alvirel.ee.agent.util.log4j.LogContext.SNAPSHOT_SERVICE + com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(11L, 4, 1655671027, 6L));

		private class SizeValue
		{
			
			private long compressedSize;
			private long compressedCount;
			public virtual void setUncompressedSize(long size, bool isDDD)
			{
				if (isDDD)
				{
					this.compressedSize = compressedSize + size;
					this.compressedCount = compressedCount + 1;
				}
				else
				{
					this.uncompressedSize = uncompressedSize + size;
					this.uncompressedCount = uncompressedCount + 1;
				}
			}

			private long uncompressedSize;
			private long uncompressedCount;
			/// <summary>
			/// Each average is the total divided by the count in floating point; a bucket with no
			/// entries yet gives NaN, as 0/0.
			/// </summary>
			public override string ToString()
			{
				return AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(4, 1185801816, 4, typeof(com.alvirel.ee.util.ml)) + (double) uncompressedSize / uncompressedCount + 
					com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 2, 543356569) + (double) compressedSize / compressedCount;
			}
		}

	}

}
