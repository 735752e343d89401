/*
 * Combines a runnable wrapper with service property and monitoring off/on listeners, and exposes
 * two timeouts, one for API transactions and one for thread activity.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public interface ITransactionWatchman : com.alvirel.ee.util.csspecific.threads.IRunnableWrapper, IServicePropertyListener, IBTDataLifecycleListener
	{
		System.Int32 getApiTransactionTimeout();

		System.Int32 getThreadActivityTimeout();
	}
}
