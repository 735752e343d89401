using System.Threading;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.util.thread
{
	public interface IRequestThread
	{
		/// <summary>
		/// The owner thread is set here, so it may differ from the current thread.
		/// </summary>
		Thread getOwnerThread();
		void setOwnerThread(System.Threading.Thread t);

		/// <summary>
		/// Every call to executeOndThreads() must switch this value.
		/// This value will be 2 bit switch that flips every every time we execute the code called by RunnableWithExecPredicate.run()
		/// or run any code that is executed in a different thread from the thread that launches it.
		/// 4 = ClsyncExecPredicate.prime()
		/// 2 = RunnableWrapper.run()
		/// 1 = executeOnThreads(...EXECUTE_ON_CALLING_THREAD)
		/// 0 = RunnableCallableForwarder.run()
		/// </summary>
		/// <returns> </returns>
		int getThreadSwitchCounter();

		/// <summary>
		/// Holds information about the entry point object for this request thread.
		/// </summary>
		void setEntryPointObjectInfo(AEntryPointObjectInfo entryPointObjectInfo);

		AEntryPointObjectInfo getEntryPointObjectInfo();
	}
}
