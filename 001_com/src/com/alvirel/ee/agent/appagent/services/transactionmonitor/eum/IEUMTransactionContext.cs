namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum {
	/// <summary>
	/// The interface for EUM related information associated with a transaction
	/// </summary>
	public interface IEUMTransactionContext {
		/// <summary>
		/// Transaction context with EUM details.
		/// </summary>
		bool isContinuingTransaction();

		long getTransactionId();

		void setEUMContext(EUMContext eumContext);

		long computeTotalTime();

		long computeStartTime();

		IEndUserDataContext getOriginalCtcEumContext();

		/// <summary>
		/// Nullable, so null is returned when there is no average for the last minute.
		/// </summary>
		long? getAverageResponseTimeForLastMinute();
	}
}
