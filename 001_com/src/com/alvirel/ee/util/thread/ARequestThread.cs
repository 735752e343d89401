/*
 * Declares, without implementing, the IRequestThread accessors for an owner thread and a thread
 * switch count.
 */
using System.Threading;

namespace com.alvirel.ee.util.thread
{
	public abstract class ARequestThread : IRequestThread
	{
		public abstract Thread getOwnerThread();

		public abstract void setOwnerThread(Thread t);

		public abstract int getThreadSwitchCounter();

	}
}
