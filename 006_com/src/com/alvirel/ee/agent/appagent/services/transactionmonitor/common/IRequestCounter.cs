namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Interface for a request counter
	/// </summary>
	public interface IRequestCounter
	{
		/// <summary>
		/// Reports whether the limit across all transactions has been reached, independent of any
		/// one BT id.
		/// </summary>
		bool isGlobalLimitReached();
		/// <summary>
		/// Checks and counts in one call, so a true result means this start has already been
		/// counted for the BT id.
		/// </summary>
		bool canStartThenIncrement(long btId);
	}
}
