using System;
namespace com.alvirel.ee.agent.util.pool
{
	public interface IPooledObject
	{
		/// <summary>
		/// In use and in pool are separate states.
		/// </summary>
		System.Boolean isInUse();

		System.Boolean isInPool();

		/// <summary>
		/// Call this method to ask the pooled object to return the pool as soon as the blocks of code
		/// using it are done with it.
		/// When done invoke the same method
		/// </summary>
		void release();

		/// <summary>
		/// Call this method to increase the reference count for the pooled object
		/// </summary>
		void acquire();
	}
}
