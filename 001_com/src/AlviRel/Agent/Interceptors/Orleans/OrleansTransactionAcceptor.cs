/*
 * Decides how an Orleans silo entry joins the transaction model. It continues an existing
 * transaction from the payload's correlation header, and it reports both the business transaction
 * type and the entry-point type as POCO.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors.Orleans {
  /// <summary>
  /// Entry point class for Orleans Silo entries
  /// </summary>
  internal class OrleansTransactionAcceptor : ATransactionAcceptor {
    /// <summary>
    /// One matcher per acceptor; it returns NO_MATCH for every rule.
    /// </summary>
    private OrleansRuleMatcher ruleMatcher = new OrleansRuleMatcher();

    public OrleansTransactionAcceptor(ITransactionMonitor transactionMonitor) : base(transactionMonitor) { }

    protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload,
      IBTContext btContext) {
      // A payload of any other type never continues a transaction.
      if (!(payload is OrleansSiloPayload)) return false;

      var orleansPayload = (OrleansSiloPayload) payload;
      // The header is passed on as stored, and it may be null when the caller sent none; no trace
      // context is supplied.
      var correlationHeaders = CorrelationHeaders.create(orleansPayload.CorrelationHeader);
      return processContinuingTransaction(correlationHeaders, (TraceContext) null);
    }

    protected internal override BusinessTransactionType? getBusinessTransactionType() {
      return BusinessTransactionType.POCO;
    }

    protected internal override IMatchPointRuleMatcher getEntryPointRuleMatcher() {
      return ruleMatcher;
    }

    protected internal override string getTransactionEntryPointType() {
      return TransactionEntryPointTypeString.POCO;
    }
  }

}
