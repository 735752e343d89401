namespace com.alvirel.ee.agent.util.pool
{

	/*
	 * This is a convenince class that you can derive from when creating new pooled payload types.
	 * It is not required that the payloads derive from this class,
	 * they only need to implement the IPooledObject interface.
	 */
	public abstract class APooledObject : IPooledObject
	{

		/*
		 * Values for the state
		 */
		private const int IN_USE = 1;
		private const int IN_POOL = 2;

		/*
		 * Holds the current state
		 */
		private int state = 0;

		/*
		 * Subclasses are responsible for implementing this method. When it is called, the subclass should clear all the member attributes
		 * so that nothing can 'leak' between uses.
		 */
		public abstract void reset();

		public virtual bool isInUse()
		{
			return state == IN_USE;
		}

		public virtual bool isInPool()
		{
			return state == IN_POOL;
		}

		/// <summary>
		/// The object is reset before it is marked as being in the pool, so it never waits there
		/// holding data from its last use.
		/// </summary>
		public virtual void release()
		{
			reset();
			state = IN_POOL;
		}

		public virtual void acquire()
		{
			state = IN_USE;
		}
	}
}
