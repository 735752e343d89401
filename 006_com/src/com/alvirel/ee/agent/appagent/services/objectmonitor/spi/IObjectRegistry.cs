using System;
using com.alvirel.ee.controller.api.constants;
using InstanceInfo = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.InstanceInfo;
using MemoryInfo = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.MemoryInfo;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{

	public interface IObjectRegistry
	{

	  /// <summary>
	  /// Track the inbound object.
	  /// </summary>
	  /// <param name="obj"> tracked object </param>
	  /// <param name="transformationId"> transformation ID </param>
	  /// <param name="type"> type of object (LEAKS | RC) </param>
	  /// <returns> see method description on implementation </returns>
	  bool monitorSize(Object obj, int transformationId, System.Nullable<ApplicationDiagnosticDataType> type);

	  /// <summary>
	  /// Overload that takes an already-built MemoryInfo instead of a raw object.
	  /// </summary>
	  bool monitorSize(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.MemoryInfo memoryInfo);

	  bool reportInstanceCount(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.InstanceInfo instanceInfo);

	  com.alvirel.ee.agent.appagent.services.objectmonitor.memory.InstanceInfo getInstanceTypeForId(long addId);

	  com.alvirel.ee.agent.appagent.services.objectmonitor.memory.MemoryInfo getMemoryInfoForId(long addId);

	  /// <summary>
	  /// The result is nullable, so check for null before use; getADDIdForObject behaves the same
	  /// way.
	  /// </summary>
	  System.Nullable<long> getADDIdForClassName(String className);

	  System.Nullable<long> getADDIdForObject(Object obj);

	  /// <summary>
	  /// Check this before relying on getInstanceTypeForId or getMemoryInfoForId for the same
	  /// addId.
	  /// </summary>
	  bool isObjectPresentForId(long addId);
	}

}
