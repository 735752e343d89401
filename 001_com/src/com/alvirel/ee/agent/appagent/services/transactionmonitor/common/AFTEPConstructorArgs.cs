/*
 * Collects six collaborators into one read-only bundle, so that a constructor can receive them
 * through a single argument. The constructor stores five of them as given and takes the
 * transaction monitor from the service. The virtual getters only return the stored references and
 * never query the service again. No argument is checked for null, so a missing collaborator
 * surfaces only when a caller uses the value its getter returns.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using TraceContextConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContextConfiguration;
	using SocketEventManager = com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager;
	using TransientBTDiscoveryOperationsHandler = com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.TransientBTDiscoveryOperationsHandler;

	public class AFTEPConstructorArgs
	{
		private readonly TransactionMonitor transactionMonitor;
		private readonly TransientBTDiscoveryOperationsHandler transientBTOpHandler;
		private readonly NetVizExitNotificationHandler netVizExitNotificationHandler;
		private readonly ThreadLocalManager threadLocalManager;
		private readonly SocketEventManager socketEventManager;
		private readonly TraceContextConfiguration traceContextConfiguration;

		/// <summary>
		/// The parameter order here differs from the field order: the notification handler comes
		/// before the thread-local manager and the socket manager, so positional callers must
		/// follow this signature.
		/// </summary>
		public AFTEPConstructorArgs(TransactionMonitoringService tms, TransientBTDiscoveryOperationsHandler transientManager, NetVizExitNotificationHandler netVizExitNotificationHandler, ThreadLocalManager threadLocalManager, SocketEventManager socketEventManager, TraceContextConfiguration traceContextConfiguration)
		{
			// The service is dereferenced at this point, so a null tms throws during construction;
			// getTransactionMonitor then returns this same reference for the object's whole
			// lifetime.
			transactionMonitor = tms.getTransactionMonitorInstance();
			// The parameter transientManager is stored in transientBTOpHandler, and
			// getTransientBTOpHandler returns it.
			transientBTOpHandler = transientManager;
			this.socketEventManager = socketEventManager;
			this.netVizExitNotificationHandler = netVizExitNotificationHandler;
			this.threadLocalManager = threadLocalManager;
			this.traceContextConfiguration = traceContextConfiguration;
		}

		public virtual TransactionMonitor getTransactionMonitor()
		{
			return transactionMonitor;
		}

		public virtual TransientBTDiscoveryOperationsHandler getTransientBTOpHandler()
		{
			return transientBTOpHandler;
		}

		public virtual NetVizExitNotificationHandler getNetVizExitNotificationHandler()
		{
			return netVizExitNotificationHandler;
		}

		public virtual SocketEventManager getSocketEventManager()
		{
			return socketEventManager;
		}

		public virtual ThreadLocalManager getThreadLocalManager()
		{
			return threadLocalManager;
		}

		public virtual TraceContextConfiguration getTraceContextConfiguration()
		{
			return traceContextConfiguration;
		}
	}

}
