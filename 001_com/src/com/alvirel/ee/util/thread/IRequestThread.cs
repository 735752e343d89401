/*
 * Contract to get and set an owner Thread and read an int thread-switch counter.
 */
using System.Threading;

namespace com.alvirel.ee.util.thread
{
    public interface IRequestThread
    {
        Thread getOwnerThread();
        void setOwnerThread(Thread t);
        int getThreadSwitchCounter();
    }
}
