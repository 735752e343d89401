/*
 * Abstract base for a request tied to a thread. Subclasses decide how the owner thread is obtained
 * or replaced and how thread switches are counted, while the base stores the entry-point info.
 */
using System.Threading;
namespace com.alvirel.ee.util.thread
{
	public abstract class ARequestThread : IRequestThread
	{
		private AEntryPointObjectInfo entryPointObjectInfo;
		/// <summary>
		/// Internal so that subclasses can assign it directly. CurrentRequestThread, for example,
		/// sets it in its constructor.
		/// </summary>
		internal Thread ownerThread;
		public abstract Thread getOwnerThread();
		public abstract void setOwnerThread(Thread t);
		public abstract int getThreadSwitchCounter();
		public virtual void setEntryPointObjectInfo(AEntryPointObjectInfo entryPointObjectInfo)
		{
			this.entryPointObjectInfo = entryPointObjectInfo;
		}
		public virtual AEntryPointObjectInfo getEntryPointObjectInfo()
		{
			return this.entryPointObjectInfo;
		}
	}
}
