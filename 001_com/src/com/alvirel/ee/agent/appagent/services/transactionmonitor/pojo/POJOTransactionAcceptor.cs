/*
 * Adapts the base transaction acceptor to POJO entry points. Its three overrides give the base
 * class fixed answers: the POJO business transaction type, the POJO entry-point type string, and
 * the rule matcher to use.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.transaction;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo
{
    public class POJOTransactionAcceptor : ATransactionAcceptor
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.POJOTransactionAcceptor");
		/// <summary>
		/// Each acceptor builds one matcher and returns that same instance from every
		/// getEntryPointRuleMatcher call, so any state the matcher keeps is shared across those
		/// calls.
		/// </summary>
		private IMatchPointRuleMatcher runtimeMatcher = new POJORuntimeMatcher();
		public POJOTransactionAcceptor(ITransactionMonitor monitor) : base(monitor)
		{
		}
		protected internal override BusinessTransactionType? getBusinessTransactionType()
		{
			return BusinessTransactionType.POJO;
		}

		protected internal override string getTransactionEntryPointType()
		{
			return TransactionEntryPointTypeString.POJO;
		}

		protected internal override IMatchPointRuleMatcher getEntryPointRuleMatcher()
		{
			return runtimeMatcher;
		}

	}

}
