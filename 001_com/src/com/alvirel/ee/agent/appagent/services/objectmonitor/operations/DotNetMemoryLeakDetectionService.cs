/*
 * Provides the leak detection service contract for .NET with members that perform no work and are
 * marked JavaNotImplemented. filter and addOperations return empty lists, status returns null, and
 * the handle methods return true. As a result, BaseAgentOperationsManager passes through it
 * without it claiming, cancelling or reporting any operation.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations;

using JavaNotImplementedAttribute = AlviRel.Common.Translation.JavaNotImplementedAttribute;
using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
using AppAgentOperation = com.alvirel.ee.controller.api.dto.AppAgentOperation;
using AppAgentOperationStatus = com.alvirel.ee.controller.api.constants.AppAgentOperationStatus;
using com.alvirel.ee.util.csspecific.collections;

using System.Collections.Generic;

public class DotNetMemoryLeakDetectionService : IMemoryLeakDetectionService
{
    [JavaNotImplemented]
    public ICollection<AppAgentOperation> filter(ICollection<AppAgentOperation> list)
    {
        // The empty result means addOperations receives nothing, and no operation is removed from
        // the manager's shared list.
        return CollectionHelper.emptySerializableList<AppAgentOperation>();
    }

    [JavaNotImplemented]
    public void hotEnable()
    {
    }

    [JavaNotImplemented]
    public void hotDisable()
    {
    }

    [JavaNotImplemented]
    public ICollection<AppAgentOperation> addOperations(ICollection<AppAgentOperation> operations)
    {
        // Reports no duplicates, so the manager's working list is left unchanged.
        return CollectionHelper.emptySerializableList<AppAgentOperation>();
    }

    [JavaNotImplemented]
    public void cancelOperations(ICollection<long?> cancelOperationForAddIds)
    {
    }

    [JavaNotImplemented]
    public ADMap<long?, AppAgentOperationStatus?> getOperationStatusUpdates()
    {
        // null rather than an empty map; BaseAgentOperationsManager.getStatus checks for null
        // before merging.
        return null;
    }

    [JavaNotImplemented]
    public bool handleCaptureCollectionOperation(int capturePeriodInMins, int survivalAgeInMins)
    {
        // Returns true without acting on the given periods; the other handle methods do the same
        // with their arguments.
        return true;
    }

    [JavaNotImplemented]
    public bool handleContentSummaryOperation(long addId, string operationName, long durationInMillis, long operationId)
    {
        return true;
    }

    [JavaNotImplemented]
    public bool handleActivityTraceOperation(long addId, string operationName, long durationInMillis, long operationId)
    {
        return true;
    }

    [JavaNotImplemented]
    public bool handleContentDumpOperation(long addId, string operationName, long durationInMillis, long operationId)
    {
        return true;
    }
    [JavaNotImplemented]
    public void handleActivityTraceForClassAndMethod(string className, string methodName, int durationInMins)
    {
    }

    /// <summary>
    /// The disable methods change no state, so calling them in any order has no effect.
    /// </summary>
    [JavaNotImplemented]
    public void disableMIDSTracking()
    {
    }

    [JavaNotImplemented]
    public void disableConstructorTracking()
    {
    }

    [JavaNotImplemented]
    public void disableCollectionTracking()
    {
    }
}
