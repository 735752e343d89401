/*
 * Fans operation requests out to up to three services (log capture, thread dump and leak
 * detection), which subclasses supply through abstract getters. Adding, cancelling and status
 * collection each visit every non-null service in turn, and a null getter result simply skips that
 * service. Adding is the only path with shared state: one working list that shrinks as services
 * claim duplicates.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations;

using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
using AppAgentOperation = com.alvirel.ee.controller.api.dto.AppAgentOperation;
using AppAgentOperationStatus = com.alvirel.ee.controller.api.constants.AppAgentOperationStatus;
using IAgentOperationsManager = com.alvirel.ee.agent.appagent.services.objectmonitor.spi.IAgentOperationsManager;
using com.alvirel.ee.util.csspecific.collections;

using System.Collections.Generic;

public abstract class BaseAgentOperationsManager : IAgentOperationsManager
{
    public abstract void hotEnable();

    public abstract void hotDisable();

    public abstract IAgentThreadDumpService getAgentThreadDumpService();

    public abstract IAgentLogCaptureService getAgentLogCaptureService();

    public abstract IMemoryLeakDetectionService getLeakDetectionService();

    public virtual void addOperations(ICollection<AppAgentOperation> newOperations)
    {
        // A copy, so removing duplicates below never alters the caller's collection.
        var operations = new List<AppAgentOperation>();
        CollectionHelper.addAll<AppAgentOperation>(operations, newOperations);

        // Order matters, because each service sees only what earlier ones did not report as
        // duplicates. For example, with operations A, B and C, if log capture returns [B], the
        // thread dump service is offered only A and C.
        _addOperations(operations, getAgentLogCaptureService());
        _addOperations(operations, getAgentThreadDumpService());
        _addOperations(operations, getLeakDetectionService());
    }

    private void _addOperations(IList<AppAgentOperation> newOperations, IAgentOperationService service)
    {
        if (service != null)
        {
            var filteredOperations = service.filter(newOperations);
            // A service receives only what its own filter keeps, but the duplicates it returns are
            // removed from the shared list for the services after it.
            var dupIdentifiedOperations = service.addOperations(filteredOperations);
            if (dupIdentifiedOperations != null)
            {
                foreach (var duplicateOperation in dupIdentifiedOperations)
                {
                    // Removes by equality, one occurrence for each returned item.
                    newOperations.Remove(duplicateOperation);
                }
            }
        }
    }

    private void _cancelOperations(ICollection<long?> cancelOperationForAddIds, IAgentOperationService service)
    {
        if (service != null)
        {
            service.cancelOperations(cancelOperationForAddIds);
        }
    }

    public virtual void cancelOperations(ICollection<long?> cancelOperationForAddIds)
    {
        // Every service gets the same id collection; unlike adding, nothing is removed between
        // calls.
        _cancelOperations(cancelOperationForAddIds, getAgentLogCaptureService());
        _cancelOperations(cancelOperationForAddIds, getAgentThreadDumpService());
        _cancelOperations(cancelOperationForAddIds, getLeakDetectionService());
    }

    public virtual ADMap<long?, AppAgentOperationStatus?> getOperationsStatusUpdate()
    {
        ADMap<long?, AppAgentOperationStatus?> status = new ADHashMap<long?, AppAgentOperationStatus?>();

        // Merged in a different order than addOperations uses: log capture, leak detection, then
        // thread dump; a null update map from any service is skipped.
        getStatus(status, getAgentLogCaptureService());
        getStatus(status, getLeakDetectionService());
        getStatus(status, getAgentThreadDumpService());

        return status;
    }

    private void getStatus(ADMap<long?, AppAgentOperationStatus?> status, IAgentOperationService service)
    {
        if (service != null)
        {
            var updates = service.getOperationStatusUpdates();
            if (updates != null)
            {
                status.putAll(updates);
            }
        }
    }

    /// <summary>
    /// Keeps the operations whose name appears in names, in input order, and an empty names array
    /// gives an empty list. For example, names {"x"} applied to operations named x, y, x keeps both
    /// x entries.
    /// </summary>
    public static ICollection<AppAgentOperation> filter(ICollection<AppAgentOperation> list, string[] names)
    {
        var filteredObjects = new List<AppAgentOperation>();
        var nameSet = CollectionHelper.asSet(names);
        foreach (var appAgentOperation in list)
        {
            if (nameSet.contains(appAgentOperation.getOperationName()))
            {
                filteredObjects.Add(appAgentOperation);
            }
        }
        return filteredObjects;
    }
}
