/*
 * Specialises the POJO transaction acceptor for POCO entry points by overriding the two hooks that
 * report the entry point type string and the business transaction type, both POCO.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco
{
	public class POCOTransactionAcceptor : POJOTransactionAcceptor
	{
		public POCOTransactionAcceptor(ITransactionMonitor monitor) : base(monitor)
		{
		}

		protected internal override string getTransactionEntryPointType()
		{
			return TransactionEntryPointTypeString.POCO;
		}

		/// <summary>
		/// The return type is nullable to match the base signature, but this override always
		/// returns a value.
		/// </summary>
		protected internal override BusinessTransactionType? getBusinessTransactionType()
		{
			return BusinessTransactionType.POCO;
		}
	}
}
