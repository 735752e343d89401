/*
 * Records size and instance-count data and looks it up by long ID. Size monitoring accepts either
 * a raw object with a transformation ID and data type, or a prepared MemoryInfo. Lookups for a
 * class name or an object return a nullable ID.
 */
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{
    public interface IObjectRegistry
    {
        bool monitorSize(object obj, int transformationId, ApplicationDiagnosticDataType? type);

        bool monitorSize(MemoryInfo memoryInfo);

        bool reportInstanceCount(InstanceInfo instanceInfo);

        InstanceInfo getInstanceTypeForId(long addId);

        MemoryInfo getMemoryInfoForId(long addId);

        long? getADDIdForClassName(string className);

        long? getADDIdForObject(object obj);

        bool isObjectPresentForId(long addId);
    }
}
