/*
 * Business transaction name collector that discards every name it receives.
 */
namespace com.alvirel.ee.util.selfmonitoring
{
	public class NoopBusinessTransactionNameCollector : IBusinessTransactionNameCollector
	{
		public virtual void collectInstrumentationPoint(string btName)
		{
		}
	}
}
