/*
 * Carries what a fork-join producer hands on: the correlation header, business transaction and
 * snapshot exit call, plus a flag for reporting BT metrics. The header-only constructor leaves the
 * transaction and exit call null. The three-argument constructor leaves the flag at its initial
 * true. The four-argument one chains to it and then sets the flag. Header, exit call and flag have
 * setters; the business transaction has none.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;

	/// <summary>
	/// Used by <code>TransactionCorrelationSpiFactory</code>  to return the correlation info used by a fork-join producer to
	/// send correlation info and trigger correlation on a remote consumer.
	/// </summary>
	public class ForkCorrelationInfo
	{
		protected internal AgentBusinessTransaction businessTransaction;

		protected internal SnapshotExitCall snapExitCall;

		protected internal string correlationHeader;

		/// <summary>
		/// The initializer runs before any constructor body, so every constructor except the
		/// four-argument one leaves this true.
		/// </summary>
		protected internal bool reportBTMetrics = true;

		public ForkCorrelationInfo(string correlationHeader, AgentBusinessTransaction transaction, SnapshotExitCall snapExitCall, bool reportBTMetrics) : this(correlationHeader, transaction, snapExitCall)
		{
			// Runs after the chained constructor, so the caller's value replaces the default true.
			this.reportBTMetrics = reportBTMetrics;
		}

		public ForkCorrelationInfo(string correlationHeader, AgentBusinessTransaction transaction, SnapshotExitCall snapExitCall)
		{
			this.businessTransaction = transaction;
			this.correlationHeader = correlationHeader;
			this.snapExitCall = snapExitCall;
		}

		public ForkCorrelationInfo(string correlationHeader)
		{
			// getBusinessTransaction and getSnapshotExitCall return null for an object built this
			// way, unless setSnapshotExitCall is called later.
			this.correlationHeader = correlationHeader;
		}

		public virtual bool isReportBTMetrics()
		{
			return reportBTMetrics;
		}

		public virtual void setReportBTMetrics(bool reportBTMetrics)
		{
			this.reportBTMetrics = reportBTMetrics;
		}

		public virtual string getCorrelationHeader()
		{
			return correlationHeader;
		}

		public virtual SnapshotExitCall getSnapshotExitCall()
		{
			return snapExitCall;
		}

		public virtual AgentBusinessTransaction getBusinessTransaction()
		{
			return businessTransaction;
		}

		public virtual void setCorrelationHeader(string correlationHeader)
		{
			this.correlationHeader = correlationHeader;
		}

		public virtual void setSnapshotExitCall(SnapshotExitCall snapshotExitCall)
		{
			snapExitCall = snapshotExitCall;
		}
	}
}
