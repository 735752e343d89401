/*
 * Moves metric reports off application threads. process() stores a value with its aggregator in
 * one of several queues, picked round-robin. run() is scheduled every 100 ms on the agent's global
 * scheduler from the first process() call; it drains every queue and passes each value to
 * reportBypassBackgroundProcessing on its aggregator. A system property fixes one of two modes for
 * the object's lifetime: a fixed set of bounded blocking queues, whose elements can be recycled
 * through per-thread pools, or an array of fixed-size circular queues. In circular mode, every
 * 51st run compares waits to sets and multiplies the number of queues, up to a configured maximum.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Serves as both the producer entry point (process) and the scheduled consumer (run); the two
	/// sides share only the queue fields and counters below.
	/// </summary>
	public class BackgroundTransactionDataReporter : IAgentRunnable, IMetricAggregatorBackgroundTask
	{

        private const string QUEUE_TYPE_PROP_NAME = "alvirel.background.transaction.reporter.queue.type";

        private const string QUEUE_ELEMENT_POOL_NAME = "alvirel.background.transaction.reporter.queue.element.pool";
        /// <summary>
        /// Set once by the constructor and never null afterwards, because getQueueType falls back
        /// to circular; process(), run() and the constructor all dispatch on it.
        /// </summary>
        private readonly BackgroundTransactionDataReporterQueueType? queueType;
        private bool queueElementPoolOK;
        /// <summary>
        /// Created only in blocking mode, with one bounded queue per index that getQueueIndex can
        /// return; null in circular mode.
        /// </summary>
        private List<ADBlockingQueue<IBackgroundReporterQueueElement>> blockingQueues;

        private const string INITIAL_SIZE_PER_QUEUE_NAME = "alvirel.background.transaction.reporter.initial.size.of.each.queue";
		private const string QUEUE_MAX_SIZE_NAME = "alvirel.background.transaction.reporter.max.queue.size";
		private const string NUM_QUEUES_NAME = "alvirel.background.transaction.reporter.number.of.queues";
		private const string MAX_NUM_QUEUES_NAME = "alvirel.background.transaction.reporter.max.number.of.queues";

		internal static ILogger logger = new LazyLogger("com.alvirel.tm.BackgroundTransactionDataReporter");
		/// <summary>
		/// Rows of {minimum wait ratio, growth factor}, sorted by ratio; expandNumberOfQueues uses
		/// the factor of the last row whose ratio the measured ratio reaches.
		/// </summary>
		private static readonly float[][] QUEUE_EXPANSION_FACTOR = new float[][] {new float[]{0, 1.25f}, new float[]{0.02f, 1.5f}, new float[]{0.1f, 2.0f}, new float[]{0.25f, 3.0f}, new float[]{0.5f, 5.0f}, new float[]{0.75f, 7.5f}, new float[]{1.0f, 10.0f}};

        /// <summary>
        /// Also used as the default cap on the number of circular queues.
        /// </summary>
        private const int CHECK_QUEUE_EXPANSION_FREQUENCY = 50;
		
		/// <summary>
		/// Created only in circular mode and replaced as a whole when the count grows, so a reader
		/// sees either the old array or the new one.
		/// </summary>
		private volatile BackgroundTransactionDataReporterQueue[] queues;
        private volatile int numberOfQueues;
		
		/// <summary>
		/// Round-robin counter shared by all producer threads; it can run past int.MaxValue into
		/// negative values, which getQueueIndex handles.
		/// </summary>
		private volatile int nextQueueIdx;
		private volatile bool scheduled;
		private IAgentScheduledFuture scheduledFuture;
		/// <summary>
		/// Drain buffers reused by runCircularQueue across all queues and all runs; they only ever
		/// grow.
		/// </summary>
		private long[] drainTargetForMetricValue = null;		
		private IMetricAggregator[] drainTargetForMetricAggregators = null;
		/// <summary>
		/// Counts runs since the last expansion check; only run() touches it.
		/// </summary>
		private int runCountSinceExpansionCheck = 0;
		/// <summary>
		/// numSets counts circular-mode process calls and numWaits counts the calls whose queue set
		/// returned true; both are reset at each expansion check.
		/// </summary>
		private IAgentAtomicLong numSets = new AgentAtomicLongImpl();
		private IAgentAtomicLong numWaits = new AgentAtomicLongImpl();

		private int maxQueueSize;
		private int maxNumberOfQueues;
		private int sizeOfEachQueue;

		/// <summary>
		/// Per-thread pools of reusable elements, created only in blocking mode when the element
		/// pool property is true.
		/// </summary>
		private ClearableThreadLocal<ADConcurrentLinkedQueue<IBackgroundReporterQueueElement>> thElementPool;
		/// <summary>
		/// Maps each producer thread to its pool so the consumer can return an element to the
		/// thread that created it.
		/// </summary>
		private BackgroundReporterElementPoolMapping elementPoolMapping;
		
		
		public BackgroundTransactionDataReporter()
		{
            queueType = getQueueType();
            // Falls back to 20 queues; this count is used by both modes.
            numberOfQueues = StringOperations.safeParseInteger(SystemUtils.getProperty(NUM_QUEUES_NAME), 20);
			

            switch (queueType)
            {
                case BackgroundTransactionDataReporterQueueType.blocking:
                    blockingQueues = new List<ADBlockingQueue<IBackgroundReporterQueueElement>>(numberOfQueues);
                    // Each blocking queue holds at most this many elements, 50000 by default.
                    maxQueueSize = StringOperations.safeParseInteger(SystemUtils.getProperty(QUEUE_MAX_SIZE_NAME), 50000);
                    //Initialize all the queues with the queue size.
                    for (int i = 0; i < numberOfQueues; i++)
                    {
                        blockingQueues.Insert(i, new ADArrayBlockingQueue<IBackgroundReporterQueueElement>(maxQueueSize));
                    }
                    // Pooling is off unless the property is true; without it every process call
                    // allocates a new element.
                    queueElementPoolOK = StringOperations.safeParseBoolean(SystemUtils.getProperty(QUEUE_ELEMENT_POOL_NAME), false);
                    if (queueElementPoolOK)
                    {
                        thElementPool = new ClearableThreadLocal<ADConcurrentLinkedQueue<IBackgroundReporterQueueElement>>();
                        elementPoolMapping = new BackgroundReporterElementPoolMapping();
                    }

                    break;
                case BackgroundTransactionDataReporterQueueType.circular:
                    // The cap defaults to 50 queues and the capacity of each circular queue to
                    // 100.
                    maxNumberOfQueues = StringOperations.safeParseInteger(SystemUtils.getProperty(MAX_NUM_QUEUES_NAME), CHECK_QUEUE_EXPANSION_FREQUENCY);
                    sizeOfEachQueue = StringOperations.safeParseInteger(SystemUtils.getProperty(INITIAL_SIZE_PER_QUEUE_NAME), 100);

                    queues = new BackgroundTransactionDataReporterQueue[numberOfQueues];
                    for (var i = 0; i < numberOfQueues; i++)
                    {
                        queues[i] = new BackgroundTransactionDataReporterQueue(sizeOfEachQueue);
                    }
                    break;
            }
				
				
				
		}
		/// <summary>
		/// Returns blocking only when the property names it. A missing value gives circular; an
		/// unrecognised one also gives circular, with a warning. The result is never null.
		/// </summary>
		private BackgroundTransactionDataReporterQueueType? getQueueType()
        {
            BackgroundTransactionDataReporterQueueType? queueType;
            var queueTypeProp = SystemUtils.getProperty(QUEUE_TYPE_PROP_NAME);
            if (queueTypeProp != null)
            {
                queueType = EnumHelper.getEnum<BackgroundTransactionDataReporterQueueType>(typeof(BackgroundTransactionDataReporterQueueType), queueTypeProp);
                if (queueType == null)
                {
                    logger.Warn($"Invalid {QUEUE_TYPE_PROP_NAME} property:{queueTypeProp}.  Circular queue assumed");
                    queueType = BackgroundTransactionDataReporterQueueType.circular;
                }
            }
            else
            {
                queueType = BackgroundTransactionDataReporterQueueType.circular;
            }
 
            return queueType;
        }
		public virtual void process(long timeTaken, IMetricAggregator metricAggregator)
		{
			// Unsynchronized check, so only early calls reach the synchronized schedule(), which
			// checks again.
			if (!scheduled)
			{
				schedule();
			}

            switch (queueType)
            {
                case BackgroundTransactionDataReporterQueueType.blocking:
                    processBlockingQueue(timeTaken, metricAggregator);
                    break;
                case BackgroundTransactionDataReporterQueueType.circular:
                    processCircularQueue(timeTaken, metricAggregator);
                    break;


            }		

			if (logger.IsTraceEnabled) 
			{
				logger.Trace("BackgroundReporter.process() has added an element to the queue");
			}
		}

        private void processBlockingQueue(long metricValue, IMetricAggregator metricAggregator)
        {
            IBackgroundReporterQueueElement element;
            if (queueElementPoolOK)
            {

                ADConcurrentLinkedQueue<IBackgroundReporterQueueElement> pool = thElementPool.get();
                if (pool == null)
                {
                    pool = new ADConcurrentLinkedQueue<IBackgroundReporterQueueElement>();
                    thElementPool.set(pool);
                    // Registering the pool against this thread lets runBlockingQueue find it later
                    // from the element's owning thread.
                    elementPoolMapping.put(System.Threading.Thread.CurrentThread, pool);
                }

                if (pool.isEmpty())
                {
                    // The new element records the current thread as its owner, so it returns to
                    // this thread's pool after processing.
                    element = new BackgroundReporterQueueElement(metricValue, metricAggregator, System.Threading.Thread.CurrentThread);
                }
                else
                {
                    // The pool is a concurrent queue because the consumer thread adds to it while
                    // this producer thread removes from it.
                    element = pool.remove();
                    element.set(metricValue, metricAggregator); //Need to reset the values on the element.
                }
            }
            else
            {
                // Without pooling no owner is recorded; runBlockingQueue checks the same flag and
                // does not recycle.
                element = new BackgroundReporterQueueElement(metricValue, metricAggregator, null);
            }
            blockingQueues[getQueueIndex()].offer(element);

        }

        private void processCircularQueue(long metricValue, IMetricAggregator metricAggregator)
        {
            numSets.incrementAndGet();
            int idx = getQueueIndex();
            // A true return from set is counted as a wait; the ratio numWaits / numSets later
            // drives queue expansion.
            if (queues[idx].set(metricValue, metricAggregator))
            {
                numWaits.incrementAndGet();
            }
        }

		private int getQueueIndex()
		{
            // With 20 queues, counter values 0 to 19 map to themselves and 20 maps back to 0.
            // After overflow the counter is negative, and the C# remainder keeps its sign: -7 % 20
            // is -7, which is flipped to 7.
            int idx = nextQueueIdx++ % numberOfQueues;
			if (idx < 0)
			{
				//Avoid bug where we wrap overflow from the max integer at 2 billion
				idx = -idx;
			}
			return idx;
		}
		
		public virtual void run()
		{
            switch (queueType)
            {
                case BackgroundTransactionDataReporterQueueType.blocking:
                    runBlockingQueues();
                    break;
                case BackgroundTransactionDataReporterQueueType.circular:
                    runCircularQueues();
                    break;
            }

		}

        private void runBlockingQueues()
        {

            foreach (var blockingQueue in blockingQueues)
            {
                runBlockingQueue(blockingQueue);
            }


        }

        private void runBlockingQueue(ADBlockingQueue<IBackgroundReporterQueueElement> blockingQueue)
        {
            //Copy the queue into our own list.  That will allow the background reporter to continue to process the blocking queue.
            List<IBackgroundReporterQueueElement> list = new List<IBackgroundReporterQueueElement>(blockingQueue.Count);
            // drainTo moves the elements into the local list, so producers can keep offering to
            // the queue while the list is processed.
            blockingQueue.drainTo(list);

            foreach (var item in list)
            {
                item.process();
                if (queueElementPoolOK)
                {
                    // Elements go back to the pool of the thread that created them, not the
                    // consumer's, so each producer reuses its own elements.
                    ADConcurrentLinkedQueue<IBackgroundReporterQueueElement> pool = elementPoolMapping.get(item.getOwningThread());
                    if (pool != null)
                    {
                        pool.add(item); //Putting the element back in the pool so it can be reused on the append thread.
                    }
                }
            }
        }
        private void runCircularQueues()
        {
            

            if (logger.IsTraceEnabled)
            {
                logger.Trace("BackgroundReporter.runCircularQueues() is waking up to process metric queue elements");
            }
            foreach (var queue in queues)
            {
                runCircularQueue(queue);
            }

            // The post-increment fires the check when the count has already reached 50, so on
            // every 51st run; the count then restarts at 0.
            if (runCountSinceExpansionCheck++ >= CHECK_QUEUE_EXPANSION_FREQUENCY)
            {
                expandNumberOfQueuesIfNecessary();
                runCountSinceExpansionCheck = 0;
            }
        }

        private void runCircularQueue(BackgroundTransactionDataReporterQueue queue)
        {
            // numUsed is read before draining, so the buffers are sized from this snapshot.
            int numUsed = queue.getNumUsed();
            if (drainTargetForMetricValue != null)
            {
                if (numUsed > drainTargetForMetricValue.Length)
                {
                    // expand everything to leave a little bit of extra room 
                    drainTargetForMetricValue = new long[(numUsed + 1) * 2];
                    // Both buffers grow together to (numUsed + 1) * 2, e.g. 100 used entries gives
                    // 202 slots, so they always have the same length.
                    drainTargetForMetricAggregators = new IMetricAggregator[(numUsed + 1) * 2];
                }
            }
            else
            {
                // expand everything to leave a little bit of extra room 
                drainTargetForMetricValue = new long[(numUsed + 1) * 2];
                drainTargetForMetricAggregators = new IMetricAggregator[(numUsed + 1) * 2];
            }
            //will copy everything to local and clear the queue, so other
            //threads will be able to add items instead of being blocked 
            queue.drainInto(drainTargetForMetricValue, drainTargetForMetricAggregators);
            int countProcessed = 0;
            // The first null aggregator marks the end of the drained entries; a completely full
            // buffer ends at its length instead.
            for (int j = 0; j < drainTargetForMetricValue.Length; j++)
            {
                if (drainTargetForMetricAggregators[j] == null)
                {
                    break;
                }
                // After reporting, each slot is nulled, which also keeps the end marker valid when
                // a later, shorter drain reuses the same buffer.
                drainTargetForMetricAggregators[j].reportBypassBackgroundProcessing(drainTargetForMetricValue[j]);
                //null it out to make it easier to debug
                drainTargetForMetricAggregators[j] = null;
                countProcessed++;
            }
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"BackgroundReporter.runCircularQueue() processed {Convert.ToString(countProcessed)} metric queue elements");
            }
        }

        private void expandNumberOfQueuesIfNecessary()
        {
            long numSetsLocal = numSets.get();
            long numWaitsLocal = numWaits.get();
            numSets.set(0);
            numWaits.set(0);
            // Ratio of waits to sets since the last check, 0 when nothing was set. For example, 3
            // waits over 200 sets gives 0.015, which passes the 0.01 threshold.
            float wait = numSetsLocal > 0 ? ((float)numWaitsLocal) / ((float)numSetsLocal) : 0;
            if (wait >= 0.01)
            {
                //a certain amount of blocking is expected.  we just need to make sure we aren't stressing the system to the point where
                //a significant amount of waiting is occurring.
                expandNumberOfQueues(wait);
            }
        }

        private void expandNumberOfQueues(float waitPercent)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Percent of process requests that had to wait is {Convert.ToString(waitPercent)}");
            }
            // Stays 10 when the measured ratio reaches every row's ratio, i.e. 1.0 or more.
            float factor = 10;
            for (int i = 1; i < QUEUE_EXPANSION_FACTOR.Length; i++)
            {
                // A ratio of 0.05 is not below 0.02 but is below 0.1, so the factor of the 0.02
                // row, 1.5, applies and 20 queues become 30. A ratio of 0.015 stops at the first
                // test and uses 1.25, giving 25.
                if (waitPercent < QUEUE_EXPANSION_FACTOR[i][0])
                {
                    factor = QUEUE_EXPANSION_FACTOR[i - 1][1];
                    break;
                }
            }
            // The int cast truncates the product. The result is then capped at maxNumberOfQueues,
            // 50 by default, so with 40 queues a factor of 1.5 gives 60, which is cut to 50.
            int newNumQueues = (int)(numberOfQueues * factor);
            if (newNumQueues > maxNumberOfQueues)
            {
                newNumQueues = maxNumberOfQueues;
            }

            //resize (copy the  BackgroundTransactionDataReporterQueue objects)
            if (newNumQueues > numberOfQueues)
            {
                BackgroundTransactionDataReporterQueue[] newQueues = new BackgroundTransactionDataReporterQueue[newNumQueues];
                // The same queue objects carry over, so entries already in them stay put and are
                // drained by the next run.
                Array.Copy(queues, 0, newQueues, 0, numberOfQueues);

                for (int i = numberOfQueues; i < newNumQueues; i++)
                {
                    newQueues[i] = new BackgroundTransactionDataReporterQueue(sizeOfEachQueue);
                }
                // The new array is published before the larger count, so a producer that reads the
                // new count in getQueueIndex also sees an array long enough for the index.
                queues = newQueues;
                numberOfQueues = newNumQueues;
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Number of queues is now {Convert.ToString(numberOfQueues)}");
                }
            }
        }

        /// <summary>
        /// Synchronized on the instance, with a recheck of scheduled, so concurrent first calls
        /// register only one fixed-rate task.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void schedule()
        {
            if (!scheduled)
            {
                // Starts immediately and then calls run() on this object every 100 ms.
                scheduledFuture = AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(this, 0, 100, AgentTimeUnit.MILLISECONDS);
                scheduled = true;
            }
        }

        public virtual void flushForCurrentThread()
		{
		}


		public virtual void flushAllCaches()
		{
            // Only one of queues and blockingQueues is created, depending on the mode, hence the
            // null checks.
            if(queues != null)
            {
                foreach (var queue in queues)
                {
                    if (queue != null)
                    {
                        queue.purgeData();
                    }
                }
            }
            if (blockingQueues != null)
            {
                foreach (var blockingQueue in blockingQueues)
                {
                    blockingQueue.clear();
                }
            }
			
		}

        /// <summary>
        /// Carries one value and its aggregator through a blocking queue; set() lets a pooled
        /// element be refilled instead of reallocated.
        /// </summary>
        internal class BackgroundReporterQueueElement : IBackgroundReporterQueueElement
        {
            private IMetricAggregator metricAggregator;
            private long metricValue;
            /// <summary>
            /// Thread whose pool receives this element after processing; null when pooling is off.
            /// </summary>
            private Thread owningThread;

            internal BackgroundReporterQueueElement(long metricValue, IMetricAggregator metricAggregator) : this(metricValue, metricAggregator, null)
            {

            }
            internal BackgroundReporterQueueElement(long metricValue, IMetricAggregator metricAggregator, Thread owningThread)
            {
                this.metricAggregator = metricAggregator;
                this.metricValue = metricValue;
                this.owningThread = owningThread;
            }

            //Default constructor
            internal BackgroundReporterQueueElement()
            {

            }

            internal virtual IMetricAggregator getMetricAggregator()
            {
                return metricAggregator;
            }

            internal virtual long getMetricValue()
            {
                return metricValue;
            }

            public virtual void process()
            {
                metricAggregator.reportBypassBackgroundProcessing(metricValue);
                return;
            }

            public virtual void set(long metricValue, IMetricAggregator metricAggregator)
            {
                this.metricAggregator = metricAggregator;
                this.metricValue = metricValue;
            }

            public virtual Thread getOwningThread()
            {
                return owningThread;
            }
        }

    }
	

}
