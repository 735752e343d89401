/*
 * Holds another TransactionIdentificationContext, fixed once in the constructor, and hands it back
 * unchanged; being a context itself, it fits wherever one is expected.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class TransientTransactionIdentificationContextWrapper : TransactionIdentificationContext
	{
		private readonly TransactionIdentificationContext tic;

		public TransientTransactionIdentificationContextWrapper(TransactionIdentificationContext transactionIdentificationContext)
		{
			tic = transactionIdentificationContext;
		}

		public virtual TransactionIdentificationContext getInnerTransactionIdentificationContext()
		{
			return tic;
		}
	}
}
