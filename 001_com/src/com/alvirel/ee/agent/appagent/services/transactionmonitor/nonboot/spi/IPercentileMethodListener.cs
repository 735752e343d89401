/*
 * Callback interface notified when the percentile method changes.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IPercentileMethodListener
	{
		void onPercentileMethodChange();
	}
}
