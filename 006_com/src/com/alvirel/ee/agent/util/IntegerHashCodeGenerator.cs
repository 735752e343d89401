namespace com.alvirel.ee.agent.util
{
	using com.alvirel.ee.util.csspecific.atomic;
	
	
	/// <summary> Generates unique hashcodes without using an observable set.
	/// It simply returns an incrementing integer.
	/// </summary>
	public class IntegerHashCodeGenerator
	{
		/// <summary>
		/// Atomic, so concurrent callers never get the same value until the counter wraps past
		/// int.MaxValue into negatives.
		/// </summary>
		private AtomicInteger next;
		
		public IntegerHashCodeGenerator()
		{
			next = new AtomicInteger(0);
		}
		
		public IntegerHashCodeGenerator(int startingInt)
		{
			next = new AtomicInteger(startingInt);
		}
		
		public virtual int getNextHashCode()
		{
			// Returns the value before incrementing: the default constructor hands out 0, 1, 2 and
			// so on.
			return next.GetAndIncrement();
		}
	}
}
