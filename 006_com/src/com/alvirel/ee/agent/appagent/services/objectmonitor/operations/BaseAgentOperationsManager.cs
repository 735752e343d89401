/*
 * Coordinates the agent's three operation services: log capture, thread dump and memory leak
 * detection. Subclasses supply these through the abstract getters, and a getter that returns null
 * means that service is skipped. New operations are offered to each service in turn. Cancellations
 * are sent to every service, and status updates from all services are gathered into one map.
 * Subclasses also provide hot enable and disable.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.objectmonitor.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    public abstract class BaseAgentOperationsManager : IAgentOperationsManager
    {
        public abstract void hotEnable();

        public abstract void hotDisable();

        public abstract IAgentThreadDumpService getAgentThreadDumpService();

        public abstract IAgentLogCaptureService getAgentLogCaptureService();

        public abstract IMemoryLeakDetectionService getLeakDetectionService();

        /// <summary>
        /// Offers the operations to log capture, then thread dump, then leak detection; an
        /// operation that one service accepts is no longer offered to the services after it.
        /// </summary>
        public virtual void addOperations(ICollection<AppAgentOperation> newOperations)
        {
            IList<AppAgentOperation> operationsToAdd = new List<AppAgentOperation>();

            // Make a copy of the list since filters can modify the ICollection
            vx.d(operationsToAdd, newOperations);

            // Remove all common coordinator operations before delegating to the operation services
            removeHandledOperations(operationsToAdd, getAgentLogCaptureService());
            removeHandledOperations(operationsToAdd, getAgentThreadDumpService());
            removeHandledOperations(operationsToAdd, getLeakDetectionService());
        }

        private void removeHandledOperations(IList<AppAgentOperation> completeList, IAgentOperationService operationService)
        {
            if (null != operationService)
            {
                // The service sees only its filtered subset and returns the operations it took;
                // those are removed from the working list, and a null result removes nothing.
                ICollection<AppAgentOperation> addedOperations = operationService.addOperations(operationService.filter(completeList));
                if (null != addedOperations)
                {
                    foreach (AppAgentOperation op in addedOperations)
                    {
                        // Remove deletes the first equal element, so equality of AppAgentOperation
                        // decides what is dropped.
                        completeList.Remove(op);
                    }
                }
            }
        }

        private void cancelServiceOperations(ICollection<long?> cancelOperationForAddIds, IAgentOperationService operationService)
        {

            if (null != operationService)
            {
                operationService.cancelOperations(cancelOperationForAddIds);
            }
        }

        /// <summary>
        /// The same id collection goes unchanged to every non-null service.
        /// </summary>
        public virtual void cancelOperations(ICollection<long?> cancelOperationForAddIds)
        {
            cancelServiceOperations(cancelOperationForAddIds, getAgentLogCaptureService());
            cancelServiceOperations(cancelOperationForAddIds, getAgentThreadDumpService());
            cancelServiceOperations(cancelOperationForAddIds, getLeakDetectionService());
        }

        public virtual ns<long?, AppAgentOperationStatus?> getOperationsStatusUpdate()
        {
            // A fresh map is built on each call; each non-null service map is passed to i on it,
            // in the order log capture, leak detection, thread dump.
            ns<long?, AppAgentOperationStatus?> addIdOperationStatusUpdate = new nv<long?, AppAgentOperationStatus?>();
            addStatusUpdates(addIdOperationStatusUpdate, getAgentLogCaptureService());
            addStatusUpdates(addIdOperationStatusUpdate, getLeakDetectionService());
            addStatusUpdates(addIdOperationStatusUpdate, getAgentThreadDumpService());
            return addIdOperationStatusUpdate;
        }

        private void addStatusUpdates(ns<long?, AppAgentOperationStatus?> addIdOperationStatusUpdate, IAgentOperationService operationService)
        {

            if (null != operationService)
            {
                ns<long?, AppAgentOperationStatus?> serviceStatusUpdate = operationService.getOperationStatusUpdates();
                if (null != serviceStatusUpdate)
                {
                    addIdOperationStatusUpdate.i(serviceStatusUpdate);
                }
            }
        }

        /// <summary>
        /// Filter the list so only mentioned names are included
        /// </summary>
        /// <param name="list"> the list to be filtered </param>
        /// <param name="names"> the list of allowed names </param>
        /// <returns> the update (temporary) list </returns>
        public static ICollection<AppAgentOperation> filter(ICollection<AppAgentOperation> list, string[] names)
        {
            IList<AppAgentOperation> tempList = new List<AppAgentOperation>();
            // Names are gathered into a set via vx.un; for names {"a","b"} and operations named a,
            // c, b, the result holds a and b in that order.
            no<string> set = vx.un(names);

            foreach (AppAgentOperation operation in list)
            {
                if (set.Contains(operation.getOperationName()))
                {
                    tempList.Add(operation);
                }
            }

            // A new list is returned; the input collection is left as it was.
            return tempList;
        }
    }
}
