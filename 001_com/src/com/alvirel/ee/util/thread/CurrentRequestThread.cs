/*
 * Binds a request to the thread that constructs it; the owner cannot be changed, as setOwnerThread
 * throws, and the thread-switch count is always 0.
 */
using System;
using System.Threading;


namespace com.alvirel.ee.util.thread
{
    public class CurrentRequestThread : ARequestThread
    {
        private Thread currentThread;

        public CurrentRequestThread()
        {
            currentThread = Thread.CurrentThread;
        }


        public override Thread getOwnerThread()
        {
            return currentThread;
        }

        public override void setOwnerThread(Thread t)
        {
            throw new NotImplementedException("Not supported");
        }

        public override int getThreadSwitchCounter()
        {
            return 0;
        }
    }
}
