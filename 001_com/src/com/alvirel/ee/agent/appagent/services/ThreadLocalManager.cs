using System.Runtime.CompilerServices;
using System.Threading;
using dagger.@internal;

using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
using BTContextFactory = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BTContextFactory;
using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
using TransactionMonitorHelper = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitorHelper;
using ClearableThreadLocal = com.alvirel.ee.agent.util.ClearableThreadLocal<com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext>;
using LazyLogger = AlviRel.Log.LazyLogger;
using IClearableThreadLocal = com.alvirel.ee.agent.util.IClearableThreadLocal;
using ClearableThreadLocalHelper = com.alvirel.ee.agent.util.ClearableThreadLocalHelper;

namespace com.alvirel.ee.agent.appagent.services
{
    using IServiceProvider = AlviRel.Common.IServiceProvider<ThreadLocalManager>;

	/// <summary>
	/// Utility class to help managing ThreadLocal objects.
	/// </summary>
	/// <seealso cref= ThreadLocal </seealso>
    public class ThreadLocalManager
	{

		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ThreadLocalManager");

		private const int DEFAULT_SIZE_OF_BT_CONTEXT_ARRAY = 3000;

		/// <summary>
		/// <para>ThreadLocals. These objects live in all the threads after TM is setup. Every thread which starts
		/// using this ThreadLocal gets its own BTContext, created on first access.</para>
		/// </summary>
		/// <seealso cref= ClearableThreadLocal </seealso>
		private readonly ClearableThreadLocal currentThreadBTContext;


		// shared dependencies
		private readonly BTContextFactory btContextFactory;
		private readonly IAgentSchedulerManager agentSchedulerManager;

        public ThreadLocalManager(BTContextFactory btContextFactory, IAgentSchedulerManager agentSchedulerManager)
        {
			currentThreadBTContext = new ClearableThreadLocal();

			this.btContextFactory = btContextFactory;
			this.agentSchedulerManager = agentSchedulerManager;

		}


		/// <summary>
		/// Returns the thread's BTContext, creating and storing a new one if it is not set yet.
		/// </summary>
		/// <returns> the thread's BTContext. </returns>
		public IBTContext heavyDutyExtractOrCreateBTContext()
		{

			// The context is per thread, so no lock is taken here; only the calling thread ever
			// sees this slot.
			var btCtx = currentThreadBTContext.get();
			if (btCtx == null)
			{
				// Created lazily on first access, so a thread that never records a transaction
				// never allocates a context.
				btCtx = btContextFactory.createNewBTContext();
				currentThreadBTContext.set(btCtx);
			}
			// Never returns null as long as the factory itself returns a non-null context.
			return btCtx;
		}


		/// <summary>
		/// Hotdisable is invoked when another thread wants to clean up this thread's thread local s.
		/// </summary>
        public void hotDisable()
        {
			// Drops only the calling thread's slot, because a thread-local remove acts on the
			// current thread regardless of which thread asked for the cleanup.
			this.currentThreadBTContext.remove();
		}

		/// <summary>
		/// hot Enable is unsafe. It would mean that this thread would have to compete with other threads, so it does nothing.
		/// </summary>
		public void hotEnable()
        {
		}


		/// <summary>
		/// <para><b>call this method when a thread id is recycled in the server's thread pool</b></para>
		/// 1) Clear BTContext.
		/// 2) Clears thread local variables.
		/// 3) May optionally clean up cached data for the thread.
		/// </summary>
		/// <param name="thread"> thread to clean </param>
		/// <param name="cleanExtras"> should I explicitly clean all the extra data that the the TMM stores for this thread
		/// (mostly hash cleanup of old data structures from previous * transactions). </param>
		public void cleanupThreadLocals(Thread thread, bool cleanExtras)
        {
			// if thread is null, return
			if (thread == null)
			{
				// A null thread is ignored rather than treated as an error, so callers can pass
				// whatever they hold.
				return;
			}

			// - Setting references to null.

			var btCtx = this.currentThreadBTContext.get();
			// The context read here belongs to the calling thread, not to the thread argument,
			// even when the two differ.
			if (btCtx != null && thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
			{
				// Reset comes before the slot is cleared so that a context still referenced
				// elsewhere is left in its reset state.
				btCtx.reset(true , true);
			}

			// remove thread id from context.
			if (thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
			{
				// own thread - just delete the thread local - much faster.
				this.currentThreadBTContext.set(null);

			}
			else
			{
				// Another thread's locals cannot be reached through the slot directly, so the
				// helper clears them, passing an empty list of extra locals.
				ClearableThreadLocalHelper.clearAllAlviRelThreadLocalsForThread(thread, Log, System.Array.Empty<IClearableThreadLocal>());
			}


			// The cache cleanup is opt-in because it goes beyond the thread-local slots.
			if (cleanExtras)
			{
				TransactionMonitorHelper.cleanupCacheForThread(thread);
			}

		}
	
		internal IBTContext unsafeExtractBTContext(Thread t)
        {
			// Always returns null, whichever thread is passed.
			return null;
		}
		internal void unsafeCleanupThreadLocals(Thread thread, bool cleanExtras)
        {
		}
	}

	/// <summary>
	/// Resolves both dependencies on every Get, so each call yields a new manager with its own
	/// thread-local slot.
	/// </summary>
	public sealed class ThreadLocalManager_Factory : Factory<ThreadLocalManager>, IServiceProvider
	{
		private readonly AlviRel.Common.IServiceProvider<BTContextFactory> btContextFactoryProvider;
		private readonly AlviRel.Common.IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;

		public ThreadLocalManager_Factory(AlviRel.Common.IServiceProvider< BTContextFactory> btContextFactoryProvider, AlviRel.Common.IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
		{
			this.btContextFactoryProvider = btContextFactoryProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
		}

		public ThreadLocalManager Get()
		{
            var btContextFactory =
            btContextFactoryProvider.Get();
            var agentSchedulerManager = schedulerManagerProvider.Get();
            // Every new manager has its own thread-local slot, so contexts stored through one
            // manager are not visible through another.
            return new ThreadLocalManager(btContextFactory, agentSchedulerManager);
		}

		public static Factory<ThreadLocalManager> create(AlviRel.Common.IServiceProvider< BTContextFactory> btContextFactoryProvider, AlviRel.Common.IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
		{
			return new ThreadLocalManager_Factory(btContextFactoryProvider, schedulerManagerProvider);
		}
	}

}
