/*
 * A lock that is acquired and released and can create conditions tied to it.
 */
namespace com.alvirel.ee.util.spi
{
	internal interface IAgentLock
	{
		void acquireLock();
		void unlock();
		IAgentCondition newCondition();
	}
}
