/*
 * Records request-context affinity for a custom activity once its correlation header is on the BT
 * context, and tells the caller whether forward affinity is still needed.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	using TransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;

	public abstract class Affinities
	{
		private const long DEFAULT_CRC_TIMEOUT_VALUE = -1;

		/// <summary>
		/// Returns false whenever the header is on the BT context and a POJO activity context
		/// exists, even with no current request context. Otherwise it returns true and changes
		/// nothing.
		/// </summary>
		internal static bool setUpAffinity(bool isCorrelationHeaderSetUpOnBTContext, CustomActivityContext currentActivityContext, CustomActivityContext pojoTransactionActivityContext, TransactionMonitor txMonitor)
		{
			bool setupForwardAffinity = true;
			if (isCorrelationHeaderSetUpOnBTContext && pojoTransactionActivityContext != null)
			{

				com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext currentRequestContext = txMonitor.getCurrentRequestContext();
				if (currentRequestContext != null)
				{
					currentRequestContext.setAffinityObject(pojoTransactionActivityContext);
					long timeoutValue = currentActivityContext.getAutoPurgeTimeoutValue();
					// A negative timeout becomes DEFAULT_CRC_TIMEOUT_VALUE (-1) and is still
					// applied. Zero skips auto purge, and a positive value such as 5000 is passed
					// on unchanged.
					if (timeoutValue < 0)
					{ //timeoutValue is less than zero
						timeoutValue = DEFAULT_CRC_TIMEOUT_VALUE;
					}
					if (timeoutValue != 0)
					{
						currentRequestContext.setAutoPurgeAfter(timeoutValue, txMonitor.getBTContext());
					}
				}
				setupForwardAffinity = false;

			}
			return setupForwardAffinity;
		}
	}
}
