namespace com.alvirel.ee.agent.util.counter
{
    using com.alvirel.ee.util.csspecific.collections;

    /// <summary>
    /// <para>A utility that helps us keep a count of unique occurrences.</para>
    /// </summary>
    public class ADUniqueOccurrenceCounter<T> : IResettable
    {
        /// <summary>
        /// Identity set, so two equal but distinct instances count twice, and the count is the
        /// number of distinct references held.
        /// </summary>
        private readonly ADIdentitySet<T> _uniqueEntities;

        public ADUniqueOccurrenceCounter()
        {
            _uniqueEntities = new ADIdentitySet<T>();
        }

        public virtual int checkCount()
        {
            return _uniqueEntities.Count;
        }

        /// <summary>
        /// <para>Tells if an instance already exists in the counter</para>
        /// </summary>
        public virtual bool exists(T instance)
        {
            return _uniqueEntities.contains(instance);
        }

        /// <summary>
        /// Adding an instance already present leaves the count unchanged.
        /// </summary>
        public virtual void increment(T instance)
        {
            if (exists(instance))
            {
                return;
            }
            _uniqueEntities.add(instance);
        }

        /// <summary>
        /// Removing an instance that was never added has no effect; the count never goes below
        /// zero.
        /// </summary>
        public virtual void decrement(T instance)
        {
            _uniqueEntities.remove(instance);
        }

        public virtual void reset()
        {
            _uniqueEntities.clear();
        }
    }
}
