/*
 * Wraps a concurrent queue and refuses new elements once a separately tracked counter reaches
 * MAX_SIZE. offer increments the counter only when the element was accepted, and poll decrements
 * it only when an element came out. Rejected elements are dropped; they reach the print handler
 * only when a handler exists and trace logging is on.
 */
using AlviRel.Common;
using AlviRel.Log;
using System.Collections.Concurrent;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
    public class BoundedCLQ<E> : IBoundedBuffer<E>
    {
        private ILogger logger;

        private readonly ADConcurrentLinkedQueue<E> clq;

        private readonly IAgentAtomicInteger size;

        private readonly int MAX_SIZE;

        private IPrintHandler printHandler;
       

       public BoundedCLQ(int MAX_SIZE, ILogger logger, IPrintHandler printHandler)
        {
            clq = new ADConcurrentLinkedQueue<E>();
            this.MAX_SIZE = MAX_SIZE;
            size = new AgentAtomicIntegerImpl(0);
            this.logger = logger;
            this.printHandler = printHandler;
        }
       

        public virtual void offer(E e)
        {
            // Example: with MAX_SIZE 2 and two queued elements, a third offer is dropped until a
            // poll lowers the count to 1.
            if (size.get() < MAX_SIZE && clq.offer(e))
            {
                size.incrementAndGet();
            }
            else
            {
                if (printHandler != null && logger.IsTraceEnabled) {

		            printHandler.print(e, "######### The buffer is full ###########################");
                }
            }
        }

        public virtual E poll()
        {
            E e = clq.poll();
            if (e != null)
            {
                size.decrementAndGet();
            }
            return e;
        }


    }
}
