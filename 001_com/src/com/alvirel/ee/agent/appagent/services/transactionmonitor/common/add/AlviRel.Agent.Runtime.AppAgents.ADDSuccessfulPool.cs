/*
 * Keeps diagnostic data that was registered successfully, in a bounded concurrent queue capped at
 * 200 entries. Every method passes straight through to that queue, so all ordering, capacity and
 * thread-safety rules come from BoundedConcurrentLinkedQueue.
 */
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.spi;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add
{
    public class ADDSuccessfulPool
    {
        private const int POOL_UPPER_LIMIT = 200;

        /// <summary>
        /// The cap is passed to the queue's constructor; what happens when adding past 200 is
        /// decided by the queue and shows up in the bool results of add and addAll.
        /// </summary>
        private readonly BoundedConcurrentLinkedQueue<ApplicationDiagnosticData> validADDs;

        public ADDSuccessfulPool()
        {
            validADDs = new BoundedConcurrentLinkedQueue<ApplicationDiagnosticData>(POOL_UPPER_LIMIT);
        }

        public virtual bool addAll(IList<ApplicationDiagnosticData> data)
        {
            return validADDs.addAll(data);
        }

        public virtual bool add(ApplicationDiagnosticData data)
        {
            return validADDs.add(data);
        }

        public virtual bool remove(ApplicationDiagnosticData remove)
        {
            return validADDs.remove(remove);
        }

        /// <summary>
        /// Takes from the head of the queue, so entries come out in the order they were added.
        /// </summary>
        public virtual ApplicationDiagnosticData poll()
        {
            return validADDs.poll();
        }

        public virtual bool isEmpty()
        {
            return validADDs.isEmpty();
        }

        public virtual bool contains(ApplicationDiagnosticData data)
        {
            return validADDs.contains(data);
        }
    }
}
