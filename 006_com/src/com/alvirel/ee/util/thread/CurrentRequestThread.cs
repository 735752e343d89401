/*
 * A request thread whose owner is the thread that constructed it.
 */
using System;
using System.Threading;
namespace com.alvirel.ee.util.thread
{
	public class CurrentRequestThread : ARequestThread
	{
		public CurrentRequestThread()
		{
			this.ownerThread = Thread.CurrentThread;
		}
		public override Thread getOwnerThread()
		{
			return this.ownerThread;
		}
		public override void setOwnerThread(Thread t)
		{
			// The owner cannot be replaced through this method, and every call throws.
			throw new NotSupportedException();
		}
		public override int getThreadSwitchCounter()
		{
			// Always reports zero thread switches.
			return 0;
		}
	}
}
