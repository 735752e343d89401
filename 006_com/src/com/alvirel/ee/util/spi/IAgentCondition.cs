/*
 * A condition on which threads wait until another thread wakes all of them.
 */
using System;

namespace com.alvirel.ee.util.spi
{
	public interface IAgentCondition
	{
		void await();
		void signalAll();
	}
}
