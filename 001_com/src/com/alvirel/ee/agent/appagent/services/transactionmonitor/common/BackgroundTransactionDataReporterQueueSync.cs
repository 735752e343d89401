namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using System;
	using System.Threading;
	using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using IAgentCondition = com.alvirel.ee.util.spi.IAgentCondition;
	using IAgentLock = com.alvirel.ee.util.spi.IAgentLock;
	using AgentReentrantLockImpl = com.alvirel.ee.util.csspecific.locks.AgentReentrantLockImpl;

	/// <summary>
	/// This is a custom synchronized FIFO circular queue.  It is special purpose, single-producer
	/// single-consumer, maintains insertion order, and can expand its size dynamically.  If the queue is
	/// full and a producer tries to add more, the producer will block till a consumer removes an
	/// element.  Elements are added at the end of the queue and retrieved from the beginning.
	/// Draining the queue returns at most as many elements as the target array holds.
	/// Note that this class does no memory management and no array bounds checking.
	/// </summary>
	internal class BackgroundTransactionDataReporterQueueSync
	{
		/// <summary>
		/// Log the debug messages associated with this queue
		/// </summary>
		internal static ILogger logger = new LazyLogger("com.alvirel.tm.BackgroundTransactionDataReporterQueueSync");

		// we store our data here
		private long[] metricValuesArray;
		private IMetricAggregator[] metricAggregatorArray;

		// the index of the slot where the next "set" will take place
		private int nextElementToSet;

		// the index of the next element to be returned by the drainInto call
		private int nextElementToDrain;

		// number of producers waiting for queue elements to become available - it is used to decide
		// whether we should signal waiters when elements are drained
		private int numWaiting;

		// the actual size of the queue in elements
		private int size;

		// number of elements that are currently used in the queue
		private volatile int numUsed;

		// number of requests for adding new elements to the queue - used for diagnostics
		private volatile int numAddRequests;

		// number of requests for adding new elements that had to wait until there was free room in
		// the queue - used for diagnostics
		private volatile int numWaits;

		// the lock that all queue operations go through to ensure the synchronized behavior
		private readonly IAgentLock @lock;

		// the producer blocks on this condition until there is free room in the
		// queue or until the queue is expanded
		private readonly IAgentCondition condition;

		/// <summary>
		/// Sets the initial size
		/// </summary>
		/// <param name="initialSize"> </param>
		internal BackgroundTransactionDataReporterQueueSync(int initialSize)
		{
			size = initialSize;
			metricValuesArray = new long[size];
			metricAggregatorArray = new IMetricAggregator[size];
			@lock = new AgentReentrantLockImpl();
			condition = @lock.newCondition();
		}

		/// <summary>
		/// Sets a value.
		/// </summary>
		/// <param name="timeTaken"> is the value to set. </param>
		/// <param name="metricAggregator"> is the aggregator used to aggregate the timeTaken </param>
		internal virtual void set(long timeTaken, IMetricAggregator metricAggregator)
		{
			@lock.acquireLock();
			try
			{
				if (numUsed == size)
				{ // our queue is full
					if (logger.IsDebugEnabled)
					{
						logger.Debug("BackgroundTransactionDataReporterQueue.set() has to wait for a free queue element");
					}
					// numWaits counts each blocked call once, however many times that call wakes
					// and re-checks.
					++numWaits; // track the number of blocked puts only.
					do
					{
						++numWaiting;
						// The loop re-checks fullness after every wake, because signalAll wakes
						// every waiter and another waiter may take the freed room first.
						condition.await(); // blocks until a signal arrives.
						--numWaiting;
					} while (numUsed == size);
					if (logger.IsDebugEnabled)
					{
						logger.Debug("BackgroundTransactionDataReporterQueue.set() is done waiting for a free queue element");
					}
				}
				// ok, there's room now
				metricValuesArray[nextElementToSet] = timeTaken;
				metricAggregatorArray[nextElementToSet] = metricAggregator;
				nextElementToSet = incrementSequence(nextElementToSet, 1);
				++numUsed;
				++numAddRequests;
			}
			catch (ThreadInterruptedException)
			{
				// This is reached only when the interrupt comes from await, which leaves
				// numWaiting incremented; the value is then dropped without being queued.
				--numWaiting; // in case the exception was raised by the condition.await() above
			}
			finally
			{
				@lock.unlock();
			}
		}

		/// <summary>
		/// Sets an array of values.
		/// </summary>
		/// <param name="timeTaken"> array of values to set. </param>
		/// <param name="metricAggregator"> array of aggregator objects used to aggregate the timeTaken </param>
		/// <param name="numToProcess"> the number of elements in the arrays that should be put in the queue </param>
		internal virtual void set(long[] timeTaken, IMetricAggregator[] metricAggregator, int numToProcess)
		{
			@lock.acquireLock();
			try
			{

				// if we don't have enough free room in the queue -> wait
				if (numUsed + numToProcess > size)
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug("BackgroundTransactionDataReporterQueue.set() has to wait for a set of free queue elements");
					}
					++numWaits; // track the number of blocked puts only.
					do
					{
						++numWaiting;
						condition.await(); // blocks until a signal arrives.
						--numWaiting;
					} while (numUsed + numToProcess > size);
					if (logger.IsDebugEnabled)
					{
						logger.Debug("BackgroundTransactionDataReporterQueue.set() is done waiting for a set of free queue elements");
					}
				}

				// ok, there should be enough free slots for the array elements in our queue now
				for (int i = 0; i < numToProcess; i++)
				{
					metricValuesArray[nextElementToSet] = timeTaken[i];
					metricAggregatorArray[nextElementToSet] = metricAggregator[i];
					nextElementToSet = incrementSequence(nextElementToSet, 1);
				}
				// numAddRequests rises once per batch, not once per element, which affects the
				// ratio from getWaitPercentage.
				numUsed += numToProcess;
				++numAddRequests;
			}
			catch (ThreadInterruptedException)
			{
				--numWaiting; // in case the exception was raised by the condition.await() above
			}
			finally
			{
				@lock.unlock();
			}
		}

		/// <summary>
		/// Returns the incremented argument, wrapping around if at the end of the array
		/// </summary>
		/// <param name="sequenceNum">  </param>
		/// <param name="increment"> </param>
		/// <returns> the incremented argument, wrapping around if at the end of the array </returns>
		private int incrementSequence(int sequenceNum, int increment)
		{
			// Valid only while increment is at most size, because a single subtraction performs
			// the wrap; with size 8, sequenceNum 6 and increment 3, the result is 1.
			int newSequenceNum = sequenceNum + increment;
			if (newSequenceNum >= size)
			{
				int numUntilEnd = size - sequenceNum;
				newSequenceNum = increment - numUntilEnd;
			}
			return newSequenceNum;
		}

		/// <summary>
		/// Drains all available elements into the specified array.  Non-blocking.  If the queue is
		/// empty, drain won't fill the array with anything.
		/// </summary>
		/// <param name="drainMetricValuesArray"> is the array into which the queued elements are to
		/// be copied. </param>
		/// <param name="drainMetricAggregatorArray"> array of aggregator objects used to aggregate the timeTaken </param>
		internal virtual void drainInto(long[] drainMetricValuesArray, IMetricAggregator[] drainMetricAggregatorArray)
		{
			@lock.acquireLock();
			try
			{
				// if the queue is not empty, copy as many as we can into the specified array
				if (numUsed > 0)
				{
					int numToCopy = numUsed;
					// When the target array is shorter than the number queued, the drain takes
					// only as many as fit and leaves the rest queued.
					if (numToCopy > drainMetricValuesArray.Length)
					{
						numToCopy = drainMetricValuesArray.Length;
					}
					// A run that passes the end of the array is copied in two parts: first the
					// tail from nextElementToDrain, then the rest from index 0.
					if (nextElementToDrain + numToCopy > size)
					{
						int numUntilEnd = size - nextElementToDrain;
						int numFromBeginning = numToCopy - numUntilEnd;
						Array.Copy(metricValuesArray, nextElementToDrain, drainMetricValuesArray, 0, numUntilEnd);
						Array.Copy(metricValuesArray, 0, drainMetricValuesArray, numUntilEnd, numFromBeginning);
						Array.Copy(metricAggregatorArray, nextElementToDrain, drainMetricAggregatorArray, 0, numUntilEnd);
						Array.Copy(metricAggregatorArray, 0, drainMetricAggregatorArray, numUntilEnd, numFromBeginning);
					}
					else
					{
						Array.Copy(metricValuesArray, nextElementToDrain, drainMetricValuesArray, 0, numToCopy);
						Array.Copy(metricAggregatorArray, nextElementToDrain, drainMetricAggregatorArray, 0, numToCopy);
					}
					returnProcessedElements(numToCopy);
					if (logger.IsTraceEnabled)
					{
						logger.Trace($"BackgroundTransactionDataReporterQueue.drainInto() has returned {Convert.ToString(numToCopy)} queue elements");
					}
				}
			}
			finally
			{
				@lock.unlock();
			}
		}

		/// <summary>
		/// Adjust the state of the queue: decrement the number used and increment the next index that
		/// should be drained.
		/// </summary>
		/// <param name="numToReturn"> </param>
		private void returnProcessedElements(int numToReturn)
		{
			numUsed -= numToReturn;
			nextElementToDrain = incrementSequence(nextElementToDrain, numToReturn);

			// if anyone is waiting, signal all threads that now they should try again
			if (numWaiting > 0)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"BackgroundTransactionDataReporterQueue.returnProcessedElements() is notifying {Convert.ToString(numWaiting)} waiters");
				}
				condition.signalAll();
			}

		}

		internal virtual int getQueueSize()
		{
			return metricValuesArray.Length;
		}

		internal virtual int getNumUsed()
		{
			return numUsed;
		}

		/// <summary>
		/// Expands the capacity of the queue to the specified size
		/// </summary>
		/// <param name="newSize"> is the new size of the queue. if newSize is smaller that the number of
		/// elements already in the queue, then no expansion is done, and the method
		/// just silently returns. </param>
		internal virtual void expandQueue(int newSize)
		{
			@lock.acquireLock();
			try
			{
				if (newSize >= numUsed)
				{
					long[] tmpLongArray = new long[newSize];
					IMetricAggregator[] tmpMetricAggregatorArray = new IMetricAggregator[newSize];
					int numElements = numUsed;
					// Draining into a new array of exactly the queued count moves every element to
					// index 0 in order; the lock is reentrant, so this nested acquire does not
					// deadlock.
					drainInto(tmpLongArray, tmpMetricAggregatorArray);
					// drainInto lowered numUsed to zero, so the count is restored because the
					// elements now sit in the new arrays.
					numUsed = numElements;
					nextElementToDrain = 0;
					nextElementToSet = numUsed;
					// When the new array is exactly full, the next write wraps to index 0.
					if (nextElementToSet >= newSize)
					{
						nextElementToSet = 0;
					}
					metricValuesArray = tmpLongArray;
					metricAggregatorArray = tmpMetricAggregatorArray;
					size = newSize;
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"CircularQueue.expandQueue() changed size of queue to {Convert.ToString(newSize)}");
					}
					// Waiters are woken only when the expansion leaves free room; a batch writer
					// may still find too little room and wait again.
					if (numWaiting > 0 && newSize > numUsed)
					{
						if (logger.IsDebugEnabled)
						{
							logger.Debug($"CircularQueue.expandQueue() is notifying {Convert.ToString(numWaiting)} waiters");
						}
						condition.signalAll();
					}
				}
			}
			finally
			{
				@lock.unlock();
			}
		}

		/// <summary>
		/// Returns the current wait percentage and then clears the counters.
		/// Percent = numWaits/num AddRequests
		/// resets numWaits and totalAdd to zero
		/// </summary>
		/// <returns> percentage </returns>
		internal virtual float getWaitPercentage()
		{
			// Returns a fraction from 0 to 1, not a value scaled to 100, and 0 when nothing was
			// added; reading it also resets both counters.
			float percent = numAddRequests > 0 ? ((float)numWaits / (float)numAddRequests) : 0f;
			this.numAddRequests = this.numWaits = 0;
			return percent;
		}

		internal virtual void purgeData()
		{
			@lock.acquireLock();
			try
			{
				if (numWaiting == 0)
				{
					// The array contents are left in place; setting the three counters to zero
					// makes them unreachable, and this happens only when no producer is blocked.
					this.nextElementToSet = this.nextElementToDrain = this.numUsed = 0;
				}
			}
			finally
			{
				@lock.unlock();
			}
		}
	}

}
