using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.memory.calc;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
	/// <summary>
	/// Measures the deep in-memory size of a request segment, which the segment queue counts
	/// against its size limit.
	/// </summary>
	public class RSDSizeCalculator
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.RSDSizeCalculator");

		private readonly AlviRel.Utils.Wrappers.Instrumentation instrumentation;

		public RSDSizeCalculator(AlviRel.Utils.Wrappers.Instrumentation instrumentation)
		{
			this.instrumentation = instrumentation;
		}

		public virtual long getSize(RequestSegmentData rsd)
		{
			long size = new AdvancedMemoryCalculator(instrumentation, logger).deepSize(rsd);
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Segment [{rsd.getRequestGUID()}] of business transaction [{rsd.getBusinessTransactionId()}] takes [{size}] bytes");
			}
			return size;
		}
	}
}
