/*
 * Creates StackTraceErrorObject instances that all share the one StackTraceHelper given to the
 * constructor.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class StackTraceErrorObjectFactory
	{
		private StackTraceHelper stackTraceHelper;

		public StackTraceErrorObjectFactory(StackTraceHelper stackTraceHelper)
		{
			this.stackTraceHelper = stackTraceHelper;
		}

		public virtual StackTraceErrorObject create(IThrowableErrorObject throwableErrorObject)
		{
			// Each call hashes the throwable's cause chain again; results are not cached.
			return new StackTraceErrorObject(throwableErrorObject, stackTraceHelper);
		}
	}
}
