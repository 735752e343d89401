using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// This class has two operating modes, determined by how the AgentProperty alvirel.background.transaction.reporter.queue.type 
    /// is set.
    /// 
    /// When in Circular queue mode, which is entered when 
    /// alvirel.background.transaction.reporter.queue.type=CIRCULAR or if the property is missing or indicates an illegal operating mode, each thread
    /// that calls process() or flushForCurrentThread() caches the associated information in a batch specific to the thread.  
    /// When the number of queued requests reaches a fixed value, currently 200, the cached information is moved to a circular metric 
    /// queue that is processed by a background thread.
    /// 
    /// In queue element pool mode (blocking queues only), each reporting thread reuses queue elements as
    /// they become available instead of creating new ones.
    /// 
    /// In Blocking queue mode, when alvirel.background.transaction.reporter.queue.type=BLOCKING, each thread
    /// writes its metric data to one of the shared metric queues (the actual number of metric queues can be changed 
    /// to make the most sense for your platform).
    /// </summary>
    public class BackgroundTransactionDataReporterSync : IAgentRunnable, IMetricAggregatorBackgroundTask
    {
        internal static ILogger logger = new LazyLogger("com.alvirel.tm.BackgroundTransactionDataReporterSync");

        /// <summary>
        /// Once in a while the Backgground Reporter will look to see if the circular queues that accumulate metrics need expanding.
        /// </summary>
        private const int CHECK_QUEUE_EXPANSION_FREQUENCY = 50;

        /// <summary>
        /// This holds the batch of whichever thread wrote last. It is a fast path that is checked
        /// against the current thread id before use.
        /// </summary>
        private BackgroundTransactionDataReporterSync.BatchedMetricRequestsForThread cachedBatchedMetricRequestsForThread;
        private const int BATCH_SIZE = 200;

        /// <summary>
        /// Number of runs since last check for an empty queue
        /// </summary>
        private int runCountSinceExpansionCheck = 0;

        /// <summary>
        /// AgentProperty name allowing to determine which type of queue to use.  If
        /// the property is not specified or set to an illegal value, defaults to
        /// circular queues.
        /// </summary>
        private const string QUEUE_TYPE_PROP_NAME = "alvirel.background.transaction.reporter.queue.type";

        /// <summary>
        /// AgentProperty that specifies whether, in BackgroundTransactionDataReporterQueueType.blocking mode, each thread
        /// pools its BackgroundReporterQueueElement instances for reuse instead of creating new ones repeatedly.
        /// </summary>
        private const string QUEUE_ELEMENT_POOL_NAME = "alvirel.background.transaction.reporter.queue.element.pool";

        /// <summary>
        /// AgentProperty name allowing the user to select initial size of queues.
        /// </summary>
        private const string INITIAL_SIZE_PER_QUEUE_NAME = "alvirel.background.transaction.reporter.initial.size.of.each.queue";

        /// <summary>
        /// AgentProperty name allowing the user to select max queue size.
        /// </summary>
        private const string QUEUE_MAX_SIZE_NAME = "alvirel.background.transaction.reporter.max.queue.size";

        /// <summary>
        /// AgentProperty name that determines number of queues created.  If the number of application threads that are generating
        /// requests is greater than the number of queues, this could result in more contention than desired.  The default
        /// number of queues is 50.
        /// </summary>
        private const string NUM_QUEUES_NAME = "alvirel.background.transaction.reporter.number.of.queues";

        /// <summary>
        /// Since requests originate from many threads, maintaining ordering or queues would provide little value, so
        /// a simple round robin approach is used here.
        /// </summary>
        private volatile int nextQueueIdx = 0;

        /// <summary>
        /// FIELDS FOR BLOCKING QUEUES ONLY
        /// </summary>
        private List<ADBlockingQueue<IBackgroundReporterQueueElement>> blockingQueues;

        /// <summary>
        /// Determines whether or not we pool the queue elements that are processed by each background thread.  This
        /// results in less memory allocation churn and thread contention.<br/>
        ///
        /// Note that the value gets set to false if the queue type is set to "circular", as that processing method
        /// doesn't create any BackgroundReporterQueueElements.
        /// </summary>
        private bool queueElementPoolOK;

        /// <summary>
        /// FIELDS FOR CIRCULAR QUEUES ONLY
        /// </summary>
        private readonly BackgroundTransactionDataReporterQueueSync[] queues;
        private readonly int numberOfQueues;

        /// <summary>
        /// Determines whether or not this reporter has been scheduled on the background scheduler.
        /// </summary>
        private volatile bool scheduled = false;
        private readonly int maxQueueSize;

        private readonly ClearableThreadLocal<BackgroundTransactionDataReporterSync.BatchedMetricRequestsForThread> tlBatchedMetricRequestsForThread = new ClearableThreadLocal<BackgroundTransactionDataReporterSync.BatchedMetricRequestsForThread>();

        private IAgentScheduledFuture scheduledFuture;
        /// <summary>
        /// The drain buffers are used only by the background run and are kept between runs to avoid
        /// reallocating.
        /// </summary>
        private long[] drainTargetForTimeTaken;
        private IMetricAggregator[] drainTargetForMetricAggregators;
        /// <summary>
        /// This is present only when blocking queues use element pooling. Each reporting thread
        /// keeps its own pool of reusable elements.
        /// </summary>
        private ClearableThreadLocal<ADConcurrentLinkedQueue<IBackgroundReporterQueueElement>> thElementPool;

        /// <summary>
        /// This is used for diagnostics purposes only, and provides a handle for checking the allocated number of queue elements within ADConcurrentLinkedQueue
        /// instances that are reachable only via mappings from thread to queue.
        /// </summary>
        private BackgroundReporterElementPoolMapping elementPoolMapping;

        private readonly BackgroundTransactionDataReporterQueueType? queueType;

        private ThreadArrayContainer<BackgroundTransactionDataReporterSync.BatchedMetricRequestsForThread> batchedRequestsForThreads;
        private const int THREAD_ARRAY_SIZE = 1000;

        public BackgroundTransactionDataReporterSync()
        {
            this.queueType = getQueueType();
            // The default of 50 queues is the value of CHECK_QUEUE_EXPANSION_FREQUENCY.
            this.numberOfQueues = StringOperations.safeParseInteger(SystemUtils.getProperty(NUM_QUEUES_NAME), CHECK_QUEUE_EXPANSION_FREQUENCY);
            this.maxQueueSize = StringOperations.safeParseInteger(SystemUtils.getProperty(QUEUE_MAX_SIZE_NAME), 50000);
            if (this.queueType != null)
            {
                switch (this.queueType)
                {
                    case BackgroundTransactionDataReporterQueueType.circular:
                        // Circular queues start at 100 entries by default and grow later in
                        // expandQueueIfNecessary.
                        int initialSizePerQueue = StringOperations.safeParseInteger(SystemUtils.getProperty(INITIAL_SIZE_PER_QUEUE_NAME), 100);
                        this.queues = new BackgroundTransactionDataReporterQueueSync[numberOfQueues];
                        for (int i = 0; i < numberOfQueues; i++)
                        {
                            this.queues[i] = new BackgroundTransactionDataReporterQueueSync(initialSizePerQueue);
                        }
                        this.batchedRequestsForThreads = new ThreadArrayContainer<BackgroundTransactionDataReporterSync.BatchedMetricRequestsForThread>(typeof(BackgroundTransactionDataReporterSync.BatchedMetricRequestsForThread), THREAD_ARRAY_SIZE);
                        break;

                    case BackgroundTransactionDataReporterQueueType.blocking:
                        this.blockingQueues = new List<ADBlockingQueue<IBackgroundReporterQueueElement>>(numberOfQueues);
                        for (int i = 0; i < numberOfQueues; i++)
                        {
                            // Each blocking queue is bounded by maxQueueSize, which defaults to
                            // 50000.
                            this.blockingQueues.Insert(i, new ADArrayBlockingQueue<IBackgroundReporterQueueElement>(maxQueueSize));
                        }
                        // Pooling is off unless the property parses as true. Pool fields stay null
                        // otherwise.
                        this.queueElementPoolOK = StringOperations.safeParseBoolean(SystemUtils.getProperty(QUEUE_ELEMENT_POOL_NAME), false);
                        if (queueElementPoolOK)
                        {
                            this.thElementPool = new ClearableThreadLocal<ADConcurrentLinkedQueue<IBackgroundReporterQueueElement>>();
                            this.elementPoolMapping = new BackgroundReporterElementPoolMapping();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Getter method for the queue type property
        /// </summary>
        /// <returns>the appropriate queue type</returns>
        private BackgroundTransactionDataReporterQueueType? getQueueType()
        {
            String queueTypeText = SystemUtils.getProperty(QUEUE_TYPE_PROP_NAME);
            BackgroundTransactionDataReporterQueueType? type;
            // A missing or unrecognised value falls back to circular, so this method never returns
            // null.
            if (queueTypeText != null)
            {
                type = EnumHelper.getEnum<BackgroundTransactionDataReporterQueueType>(typeof(BackgroundTransactionDataReporterQueueType), queueTypeText);
                if (type == null)
                {
                    logger.Warn($"Invalid {QUEUE_TYPE_PROP_NAME} properprty:{queueTypeText}.  Circular queue assumed");
                    type = BackgroundTransactionDataReporterQueueType.circular;
                }
            }
            else
            {
                type = BackgroundTransactionDataReporterQueueType.circular;
            }
            return type;
        }

        public virtual void process(long timeTaken, IMetricAggregator metricAggregator)
        {
            switch (this.queueType)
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
            if (!scheduled)
            {
                schedule();
            }
        }

        private void processBlockingQueue(long timeTaken, IMetricAggregator metricAggregator)
        {
            IBackgroundReporterQueueElement queueElement;
            if (this.queueElementPoolOK)
            {
                ADConcurrentLinkedQueue<IBackgroundReporterQueueElement> threadQueue = thElementPool.get();
                if (threadQueue == null)
                {
                    threadQueue = new ADConcurrentLinkedQueue<IBackgroundReporterQueueElement>();
                    thElementPool.set(threadQueue);
                    // The mapping lets the background thread find this thread's pool when it
                    // returns processed elements.
                    this.elementPoolMapping.put(Thread.CurrentThread, threadQueue);
                }

                // With an empty pool a new element is created and tagged with the current thread
                // as owner, so it returns to this pool after processing.
                if (threadQueue.isEmpty())
                {
                    queueElement = new BackgroundTransactionDataReporterSync.BackgroundReporterQueueElement(timeTaken, metricAggregator, Thread.CurrentThread);
                }
                else
                {
                    queueElement = threadQueue.remove();
                    queueElement.set(timeTaken, metricAggregator);
                }
            }
            else
            {
                // Without pooling, elements carry no owning thread and are never reused.
                queueElement = new BackgroundTransactionDataReporterSync.BackgroundReporterQueueElement(timeTaken, metricAggregator, null);
            }
            blockingQueues[getQueueIndex()].offer(queueElement);
        }

        private int getQueueIndex()
        {
            // The post-increment wraps to negative values once the counter overflows, and C# %
            // keeps the sign of the left operand, so -7 % 5 gives -2 and the negation turns it
            // into 2. The result always stays in 0..numberOfQueues-1.
            int idx = nextQueueIdx++ % numberOfQueues;
            if (idx < 0)
            {
                idx = -idx;
            }
            return idx;
        }

        private void processCircularQueue(long timeTaken, IMetricAggregator metricAggregator)
        {
            var monitor = TransactionMonitoringService.getTransactionMonitor();
            // Outside a current transaction the value is reported straight to the aggregator on
            // the calling thread, without batching.
            if (monitor.getCurrentTransaction() != null)
            {
                batchMetricRequest(timeTaken, metricAggregator);
            }
            else
            {
                metricAggregator.reportBypassBackgroundProcessing(timeTaken);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)] //ok as long as there is only one singleton instance
        private void schedule()
        {
            // This check is repeated under the instance lock so that racing callers that all saw
            // scheduled as false schedule the task only once. The task runs at a fixed 200 ms
            // rate, starting immediately.
            if (!scheduled)
            {
                this.scheduledFuture = AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(this, 0, 200, AgentTimeUnit.MILLISECONDS);
                scheduled = true;
            }
        }

        public virtual void run()
        {
            // Exceptions are logged and kept from escaping, so the scheduler sees a normal return
            // from a failing drain.
            try
            {
                switch (this.queueType)
                {
                    case BackgroundTransactionDataReporterQueueType.blocking:
                        runBlockingQueues();
                        break;

                    case BackgroundTransactionDataReporterQueueType.circular:
                        runCircularQueues();
                        break;
                }
            }
            catch (Exception e)
            {
                logger.Error(e, $"Exception {e.ToString()} caught during run()");
            }
        }

        private void runBlockingQueues()
        {
            foreach (var tmp in blockingQueues)
            {
                runBlockingQueue(tmp);
            }
        }

        private void runBlockingQueue(ADBlockingQueue<IBackgroundReporterQueueElement> blockingQueue)
        {
            // Only the elements present at drain time are handled. Anything offered afterwards
            // waits for the next run.
            List<IBackgroundReporterQueueElement> containerList = new List<IBackgroundReporterQueueElement>(blockingQueue.Count);
            blockingQueue.drainTo(containerList);
            foreach (var queueElement in containerList)
            {
                queueElement.process();

                // An element goes back to its owner's pool only after process() has read it,
                // because the owning thread may take it and overwrite it with set() right away.
                if (this.queueElementPoolOK)
                {
                    var elementPool = this.elementPoolMapping.get(queueElement.getOwningThread());
                    // Returning to the pool depends on the owning thread's entry in the mapping.
                    // Without one, the element is not kept.
                    if (elementPool != null)
                    {
                        elementPool.add(queueElement);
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
            bool testForExpansion = false;
            // Post-increment compares the old count, so the check fires on every 51st run. At the
            // 200 ms rate that is about every 10.2 seconds.
            if (runCountSinceExpansionCheck++ >= CHECK_QUEUE_EXPANSION_FREQUENCY)
            {
                runCountSinceExpansionCheck = 0;
                testForExpansion = true;
            }
            foreach (BackgroundTransactionDataReporterQueueSync queue in queues)
            {
                runCircularQueue(queue, testForExpansion);
            }
        }

        /// <summary>
        /// NOTE:  all queue draining is done from one thread, but the queue expansion test is still necessary
        /// </summary>
        private void runCircularQueue(BackgroundTransactionDataReporterQueueSync queue, bool testForExpansion)
        {
            int numElements = queue.getNumUsed();
            // The drain buffers are shared by all queues and only grow, to twice the used count
            // plus slack. For example, 150 used gives 302 slots. Both arrays are always replaced
            // together so their lengths match.
            if (drainTargetForTimeTaken != null)
            {
                if (numElements > drainTargetForTimeTaken.Length)
                {
                    this.drainTargetForTimeTaken = new long[(numElements + 1) * 2];
                    this.drainTargetForMetricAggregators = new IMetricAggregator[(numElements + 1) * 2];
                }
            }
            else
            {
                this.drainTargetForTimeTaken = new long[(numElements + 1) * 2];
                this.drainTargetForMetricAggregators = new IMetricAggregator[(numElements + 1) * 2];
            }
            queue.drainInto(this.drainTargetForTimeTaken, this.drainTargetForMetricAggregators);
            int numDataDrained = 0;
            // Draining stops at the first null aggregator. Each processed slot is set back to null
            // so the next drain finds a clean terminator and old aggregators are not held.
            for (int i = 0; i < drainTargetForTimeTaken.Length; i++)
            {
                if (drainTargetForMetricAggregators[i] == null)
                {
                    break;
                }
                else
                {
                    drainTargetForMetricAggregators[i].reportBypassBackgroundProcessing(drainTargetForTimeTaken[i]);
                    drainTargetForMetricAggregators[i] = null;
                    numDataDrained++;
                }
            }
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"BackgroundReporter.runCircularQueue() processed {Convert.ToString(numDataDrained)} metric queue elements");
            }
            if (testForExpansion)
            {
                expandQueueIfNecessary(queue);
            }
        }

        /// <summary>
        /// Each row is {wait threshold, growth factor}. Thresholds must stay in ascending order for
        /// the search in expandQueueIfNecessary. The threshold of row 0 is never compared.
        /// </summary>
        private static readonly float[][] QUEUE_EXPANSION_FACTOR = new float[][]
        {
            new float[] { 0f, 1.25f },
            new float[] { 0.02f, 1.5f },
            new float[] { 0.1f, 2f },
            new float[] { 0.25f, 3f },
            new float[] { 0.5f, 5f },
            new float[] { 0.75f, 7.5f },
            new float[] { 1.0f, 10.0f }
        };

        private void expandQueueIfNecessary(BackgroundTransactionDataReporterQueueSync queue)
        {
            // Queues already at the limit are left alone. Growth happens only when writers had to
            // wait.
            if (queue.getQueueSize() < maxQueueSize)
            {
                float waitPercentage = queue.getWaitPercentage();
                if (waitPercentage > 0)
                {
                    float scaleFactor = 10f;
                    // The search starts at row 1 and takes the factor of the row before the first
                    // threshold above waitPercentage. For example, a wait of 0.05 stops at 0.1 and
                    // takes 1.5, so a queue of 100 grows to 150. A wait of 0.01 takes 1.25. A wait
                    // of 1.0 or more matches no row and keeps 10.
                    for (int j = 1; j < QUEUE_EXPANSION_FACTOR.Length; j++)
                    {
                        if (waitPercentage < QUEUE_EXPANSION_FACTOR[j][0])
                        {
                            scaleFactor = QUEUE_EXPANSION_FACTOR[j - 1][1];
                            break;
                        }
                    }
                    // The cast truncates, and the result is capped at maxQueueSize so a queue
                    // never grows past the configured limit.
                    int newMaxQueueSize = (int)(queue.getQueueSize() * scaleFactor);
                    if (newMaxQueueSize > maxQueueSize)
                    {
                        newMaxQueueSize = maxQueueSize;
                    }
                    queue.expandQueue(newMaxQueueSize);
                }
            }
        }

        private BackgroundTransactionDataReporterSync.BatchedMetricRequestsForThread getBatchForCurrentThread()
        {
            var thisBatch = cachedBatchedMetricRequestsForThread;
            Thread curThread = Thread.CurrentThread;
            // The cached batch is shared by all threads, so the thread id check keeps one thread
            // from writing into another thread's batch. On a mismatch the batch is looked up
            // again.
            if (thisBatch == null || thisBatch.threadId != ThreadUtil.getThreadId(curThread))
            {
                long currentThreadId = ThreadUtil.getThreadId(curThread);
                // Thread ids below THREAD_ARRAY_SIZE use a slot in the thread array container.
                // Larger ids fall back to the thread-local.
                if (currentThreadId < THREAD_ARRAY_SIZE)
                {
                    thisBatch = batchedRequestsForThreads.get(curThread);
                }
                else
                {
                    thisBatch = tlBatchedMetricRequestsForThread.get();
                }
                if (thisBatch == null)
                {
                    // The batch constructor records the id of the creating thread, so it must be
                    // created here on the thread that will use it.
                    thisBatch = new BatchedMetricRequestsForThread();
                    if (currentThreadId < THREAD_ARRAY_SIZE)
                    {
                        batchedRequestsForThreads.set(curThread, thisBatch);
                    }
                    else
                    {
                        tlBatchedMetricRequestsForThread.set(thisBatch);
                    }
                }
            }
            return thisBatch;
        }

        /// <summary>
        /// Since each thread has its own batch of requests, this method
        /// is thread safe.
        /// </summary>
        private void batchMetricRequest(long metricValue, IMetricAggregator metricAggregator)
        {
            var batch = getBatchForCurrentThread();
            // saveNewRequest returns true when the batch reaches BATCH_SIZE. It must be handed to
            // a queue and reset before the next save, or the next write would run past the
            // 200-slot arrays.
            if (batch.saveNewRequest(metricValue, metricAggregator))
            {
                queues[getQueueIndex()].set(batch.metricValue, batch.metricAggregatorArray, batch.numMetricsStored);
                // reset only zeroes the count. The same arrays are refilled from index 0 by the
                // next request.
                batch.reset();
            }
            cachedBatchedMetricRequestsForThread = batch;
        }

        public virtual void flushForCurrentThread()
        {
            if (this.queueType == BackgroundTransactionDataReporterQueueType.circular)
            {
                var batch = getBatchForCurrentThread();
                // Only a partly filled batch is pushed here. Full batches were already handed over
                // in batchMetricRequest. For blocking queues this does nothing, since values go to
                // a queue on each call.
                if (batch.numMetricsStored > 0)
                {
                    queues[getQueueIndex()].set(batch.metricValue, batch.metricAggregatorArray, batch.numMetricsStored);
                    batch.reset();
                }
                // The flushed batch becomes the cached one, as in batchMetricRequest.
                cachedBatchedMetricRequestsForThread = batch;
            }
        }

        public virtual void flushAllCaches()
        {
            try
            {
                // A ReflectionException from clearing the thread-local is logged, and the rest of
                // the flush still runs.
                tlBatchedMetricRequestsForThread.unsafeClear();
            }
            catch (ReflectionException e)
            {
                logger.Error(e, $"Got {e.ToString()} in flushAllCaches, attempting to clear ThreadLocal");
            }
            // Each field is null-checked because only the structures for the configured queue type
            // exist.
            if (null != queues)
            {
                foreach (BackgroundTransactionDataReporterQueueSync queue in queues)
                {
                    if (queue != null)
                    {
                        queue.purgeData();
                    }
                }
            }
            // Dropping the cached batch forces the next call to look the batch up again rather
            // than reuse one that was just cleared.
            cachedBatchedMetricRequestsForThread = null;
            if (this.batchedRequestsForThreads != null)
            {
                this.batchedRequestsForThreads.clear();
            }

            if (this.blockingQueues != null)
            {
                foreach (var tmp in this.blockingQueues)
                {
                    tmp.clear();
                }
            }
        }

        internal class BackgroundReporterQueueElement : IBackgroundReporterQueueElement, ICircularQueueElement
        {
            private IMetricAggregator metricAggregator;
            private long timeTaken;
            private Thread owningThread;

            internal BackgroundReporterQueueElement(long timeTaken, IMetricAggregator metricAggregator)
                : this(timeTaken, metricAggregator, null)
            {
            }

            internal BackgroundReporterQueueElement(long timeTaken, IMetricAggregator metricAggregator, Thread owningThread)
            {
                this.metricAggregator = metricAggregator;
                this.timeTaken = timeTaken;
                this.owningThread = owningThread;
            }

            /// <summary>
            /// The aggregator stays null until set or copy is called, and process would dereference
            /// it.
            /// </summary>
            internal BackgroundReporterQueueElement()
            {
            }

            internal virtual IMetricAggregator getMetricAggregator()
            {
                return metricAggregator;
            }

            internal virtual long getTimeTaken()
            {
                return timeTaken;
            }

            public virtual void process()
            {
                metricAggregator.reportBypassBackgroundProcessing(timeTaken);
            }

            public virtual void set(long timeTaken, IMetricAggregator metricAggregator)
            {
                this.metricAggregator = metricAggregator;
                this.timeTaken = timeTaken;
            }

            public virtual Thread getOwningThread()
            {
                return this.owningThread;
            }

            /// <summary>
            /// copy expects a BackgroundReporterQueueElement. Any other ICircularQueueElement fails
            /// the cast.
            /// </summary>
            public virtual void copy(ICircularQueueElement copyFrom)
            {
                var queueElement = (BackgroundTransactionDataReporterSync.BackgroundReporterQueueElement)copyFrom;
                this.metricAggregator = queueElement.metricAggregator;
                this.timeTaken = queueElement.timeTaken;
                this.owningThread = queueElement.owningThread;
            }
        }

        /// <summary>
        /// Batches multiple metric and aggregator references for collective transfer into a circular queue.
        /// </summary>
        private class BatchedMetricRequestsForThread
        {
            internal long threadId;
            internal long[] metricValue;
            internal IMetricAggregator[] metricAggregatorArray;
            internal int numMetricsStored;

            internal BatchedMetricRequestsForThread()
            {
                threadId = ThreadUtil.getThreadId(Thread.CurrentThread);
                this.metricValue = new long[BATCH_SIZE];
                this.metricAggregatorArray = new IMetricAggregator[BATCH_SIZE];
            }

            internal virtual bool saveNewRequest(long metricValue, IMetricAggregator metricAggregator)
            {
                this.metricValue[numMetricsStored] = metricValue;
                metricAggregatorArray[numMetricsStored] = metricAggregator;
                numMetricsStored++;

                return numMetricsStored == BATCH_SIZE;
            }

            internal virtual void reset()
            {
                numMetricsStored = 0;
            }
        }
    }
}
