namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
    using AtomicInteger = com.alvirel.ee.util.csspecific.atomic.dd;
    using AtomicCounter = com.alvirel.ee.util.spi.cm;

	/// <summary>
	/// A generic, thread-safe bounded collection.
	/// <para>
	/// Element insertion fails if the collection is "full", where full is defined as a boundary limit on the number
	/// of elements that the collection can hold.
	/// </para>
	/// 
	/// </summary>
	/// @param <E> - the type of elements that will be held in this structure.
	///  </param>
	public class BoundedCLQ<E> : IBoundedBuffer<E>
	{
		/// <summary>
		/// Used only to check whether trace logging is on before rejected elements are printed.
		/// </summary>
		private com.alvirel.ee.util.logging.vr LOGGER;
		private readonly com.alvirel.ee.util.csspecific.collections.np<E> _queue;
		/// <summary>
		/// This counter is kept apart from the queue, so it can be read without walking the queue.
		/// </summary>
		private readonly AtomicCounter _currentQueueSize;
        private readonly int MAX_SIZE;

        private IPrintHandler printHandler;
		/// <summary>
		/// Constructor for the BoundedCLQ that take an int representing the maximum
		/// size of the buffer, as well as, a handler for printing which is
		/// dependent on the type of data stored in the BoundedCLQ. The handler is
		/// used when trace logging is enabled and an element could not be added.
		/// 
		/// </summary>
		/// <param name="MAX_SIZE"> 	- an int that represents the maximum number of elements a
		/// BoundedCLQ can hold.
		///  </param>
		/// <param name="printHandler">
		///            - The print Handler that determines how to print rejected
		///            elements of this buffer in trace mode. </param>
		public BoundedCLQ(int MAX_SIZE, com.alvirel.ee.util.logging.vr logger, IPrintHandler printHandler)
		{
            _queue = new com.alvirel.ee.util.csspecific.collections.np<E>();
			this.MAX_SIZE = MAX_SIZE;
			_currentQueueSize = new AtomicInteger(0);
			LOGGER = logger;
			this.printHandler = printHandler;
		}
	

		/// <summary>
		/// Offers the given element to the structure, but only if the current queue size indicates such an event will not
		/// cause the boundary limit to be exceeded. </summary>
		/// <param name="e"> the element to add to the buffer to for insertion at the back of the collection. </param>
		public virtual void offer(E e)
		{
            // The size check and the insert are separate steps, so concurrent callers can pass the
            // check together and push the count briefly above MAX_SIZE. With a MAX_SIZE of zero or
            // less, every offer is rejected.
            if (_currentQueueSize.bj() < MAX_SIZE)
            {
                if (_queue.z(e))
                {
                    _currentQueueSize.bk();
                    return;
                }
            }

            // A rejected element is dropped; it is only passed to printHandler, and only when
            // trace logging is on.
            if (LOGGER.isTraceEnabled())
            {
                printHandler.print(e, com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(10L, 2, 1859159335));
            }
		}


		/// <summary>
		/// Polls the collection atomically to get the next element of the collection. This will remove the element from the
		/// collection upon invocation of poll, thus freeing up the capacity to insert one more element into the collection.
		/// </summary>
		/// <returns> E - the element from the front of the collection, null if collection is empty </returns>
		public virtual E poll()
		{
            E e = _queue.vw();
            // The count is decremented only when an element was actually removed, so polling an
            // empty queue cannot make it negative.
            if (e != null )
            {
                _currentQueueSize.bh();
            }

			return e;
		}
	}

}
