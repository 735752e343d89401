using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.util.counter
{

	/// <summary>
	/// A data structure that is used for counting the number of unique occurrences an instance has been incremented by.
	/// </summary>
	/// <typeparam name="T">the type of instance which will be used by this data structure.</typeparam>
	public class ADUniqueOccurrenceCounter<T> : IResettable
	{
		private readonly ADConcurrentSet<T> concurrentUniqueOccurrenceCounter;

		public ADUniqueOccurrenceCounter()
		{
			concurrentUniqueOccurrenceCounter = new ADConcurrentSet<T>();
		}

		public virtual int checkCount()
		{
			return concurrentUniqueOccurrenceCounter.Count;
		}

		public virtual bool exists(T instance)
		{
			return concurrentUniqueOccurrenceCounter.contains(instance);
		}

		/// <summary>
		/// Adding an instance twice leaves the count unchanged, so the check only avoids a
		/// redundant add.
		/// </summary>
		public virtual void increment(T instance)
		{
			if (exists(instance))
			{
				return;
			}

			concurrentUniqueOccurrenceCounter.add(instance);
		}

		/// <summary>
		/// Removing an absent instance leaves the count unchanged.
		/// </summary>
		public virtual void decrement(T instance)
		{
			concurrentUniqueOccurrenceCounter.remove(instance);
		}

		public virtual void reset()
		{
			concurrentUniqueOccurrenceCounter.clear();
		}
	}

}
