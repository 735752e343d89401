namespace com.alvirel.ee.agent.util.pool
{
	
	/// <summary> 
	/// Base class for pooled objects.
	/// 
	/// 
	/// <para>Subclasses can simply implement the {@link #reset()} method to define reset behavior.</para>
	/// </summary>
	public abstract class APooledObject : IPooledObject
	{
		/// <summary>
		/// A new object has status 0, which counts as neither in the pool nor in use until acquire
		/// or release is called.
		/// </summary>
		private const int FREE = 2;
		private const int ACQUIRED = 1;
		
		private int status;
		
		public virtual void release()
		{
			// Reset runs before the status becomes FREE, so an object is never reported in the
			// pool while still holding old state.
			reset();
			status = FREE;
		}
		
		public virtual void acquire()
		{
			status = ACQUIRED;
		}
		
		public virtual bool isInPool()
		{
			return status == FREE;
		}
		
		public virtual bool isInUse()
		{
			return status == ACQUIRED;
		}
		
		public abstract void reset();
	}
}
