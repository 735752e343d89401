using System;

namespace com.alvirel.ee.util.spi
{
	/// <summary>
	/// Condition tied to an IAgentLock; await should be called while holding that lock.
	/// </summary>
	internal interface IAgentCondition
	{
		void await();
		void signalAll();
	}
}
