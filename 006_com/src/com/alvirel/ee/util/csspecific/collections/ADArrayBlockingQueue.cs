namespace com.alvirel.ee.util.csspecific.collections
{
    // <summary>
    /// ADArrayBlockingQueue, to translated code, that uses ArrayBlockingQueue methods, should use this
    /// ADArrayBlockingQueue.
    /// Minor Thread safety issues exist currently, because current implementation of blocking queue might need changing and .Net does not support blocking queue.
    /// </summary>
    /// <typeparam name="T"> type of elements in the queue </typeparam>
    internal class ADArrayBlockingQueue<T> : ADConcurrentLinkedQueue<T>
    {
        /// <summary>
        /// Bounded queue over the locked linked queue; the capacity also serves as the initial size
        /// of the inner queue.
        /// </summary>
        private readonly int _capacity;
        /// <summary>
        /// create new ADArrayBlockingQueue with given capacity
        /// </summary>
        /// <param name="capacity"> capacity of the queue ie amount of elements queue can hold</param>
        public ADArrayBlockingQueue(int capacity) : base(capacity)
        {
            _capacity = capacity;
        }

        /// <summary>
        /// add an item to the end of the queue if there is capacity
        /// </summary>
        /// <param name="t"> an item to end of queue </param>
        /// <returns>true if item added</returns>
        public override bool offer(T t)
        {
            // The capacity check and the enqueue are separate steps, so concurrent offers can both
            // pass the check and overshoot the capacity.
            return remainingCapacity() > 0 && base.offer(t);
        }

        /// <summary>
        /// same as offer
        /// </summary>
        /// <param name="value">value of type T to be added at end of queue</param>
        /// <returns> true if item added</returns>
        public override bool add(T value)
        {
            return offer(value);
        }

        /// <summary>
        /// remaining capacity of queue ie can add more items than this number
        /// </summary>
        /// <returns>number of items queue can add</returns>
        public override int remainingCapacity()
        {
            // Clamped to zero so an overfilled queue never reports negative room; for example,
            // capacity 5 with 7 items gives 0.
            int ret = _capacity - base.size();
            if (ret <= 0)
            {
                return 0;
            }
            return ret;
        }
    }

}
