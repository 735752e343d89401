/*
 * Bundles the transaction monitor, agent properties, top-backends processor and trace-context
 * configuration so a constructor can take them as one argument. Every field is readonly and is
 * exposed only through a virtual getter.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using IAgentProperties = com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties;
	using TopBackendsProcessor = com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.TopBackendsProcessor;
	using TraceContextConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContextConfiguration;

	public class ATEPConstructorArgs
	{
		private readonly TransactionMonitor transactionMonitor;
		private readonly IAgentProperties agentProperties;
		private readonly TopBackendsProcessor topBackendsProcessor;
		private readonly TraceContextConfiguration traceContextConfiguration;

		public ATEPConstructorArgs(TransactionMonitoringService tms, IAgentProperties agentProperties, TopBackendsProcessor topBackendsProcessor, TraceContextConfiguration traceContextConfiguration)
		{
			// The monitor is fetched from the service once, and a null tms fails here. The other
			// three arguments are stored unchecked, so any of them may be null.
			transactionMonitor = tms.getTransactionMonitorInstance();
			this.agentProperties = agentProperties;
			this.topBackendsProcessor = topBackendsProcessor;
			this.traceContextConfiguration = traceContextConfiguration;
		}

		public virtual TransactionMonitor getTransactionMonitor()
		{
			return transactionMonitor;
		}

		public virtual IAgentProperties getAgentProperties()
		{
			return agentProperties;
		}

		public virtual TopBackendsProcessor getTopBackendsProcessor()
		{
			return topBackendsProcessor;
		}

		public virtual TraceContextConfiguration getTraceContextConfiguration()
		{
			return traceContextConfiguration;
		}
	}
}
