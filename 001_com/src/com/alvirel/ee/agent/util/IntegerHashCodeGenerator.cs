using com.alvirel.ee.util.csspecific.atomic;

namespace com.alvirel.ee.agent.util
{
	/// <summary>
	/// Provides a consistent implementation to generate a new integer hashcode.
	/// </summary>
	public class IntegerHashCodeGenerator
	{
		private AgentAtomicIntegerImpl hashCodeCounter;

		public IntegerHashCodeGenerator()
		{
			hashCodeCounter = new AgentAtomicIntegerImpl(0);
		}

		public IntegerHashCodeGenerator(int startingInt)
		{
			hashCodeCounter = new AgentAtomicIntegerImpl(startingInt);
		}

		public virtual int getNextHashCode()
		{
			// The first value is startingInt + 1, e.g. 1 with the default constructor.
			return hashCodeCounter.incrementAndGet();
		}
	}
}
