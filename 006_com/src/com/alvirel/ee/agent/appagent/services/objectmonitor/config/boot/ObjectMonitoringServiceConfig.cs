/*
 * Holds process-wide on/off switches for object monitoring as static atomic booleans, each false
 * until its setter is called. Each getter and setter reads or writes its flag directly, with one
 * exception: instance monitoring is reported only when the agent properties describe a Sun JVM or
 * .NET. The class has only static members.
 */
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config.boot
{
    public  abstract class ObjectMonitoringServiceConfig {
      private static AtomicBoolean instanceMonitoringEnabled = new AtomicBoolean(false);
      private static AtomicBoolean collectionMonitoringEnabled = new AtomicBoolean(false);
      private static AtomicBoolean objectSizeMonitoringEnabled = new AtomicBoolean(false);
      private static AtomicBoolean showAlviRelClasses = new AtomicBoolean(false);
      private static AtomicBoolean enableEventLogging = new AtomicBoolean(false);
      
      public static bool isInstanceMonitoringEnabled() {      
		// The platform check runs on every call, so a true value stored by
		// setInstanceMonitoringEnabled still reads as false on any other runtime. The stored flag
		// itself is not changed, so it takes effect whenever the check passes.
		if (AgentPropertiesBase.getIAgentProperties().isSunJVM() ||
				AgentPropertiesBase.getIAgentProperties().isDotNet())
		{
        
		return instanceMonitoringEnabled.Get();    
		}
		return false;
      }

      /// <summary>
      /// Stores the value regardless of runtime; only the getter applies the platform check.
      /// </summary>
      public static void setInstanceMonitoringEnabled(bool instanceMonitoringEnabled) {
        ObjectMonitoringServiceConfig.instanceMonitoringEnabled.Set(instanceMonitoringEnabled);
      }

      public static bool isCollectionMonitoringEnabled() {
          return collectionMonitoringEnabled.Get();
      }

      public static void setCollectionMonitoringEnabled(bool collectionMonitoringEnabled) {
          ObjectMonitoringServiceConfig.collectionMonitoringEnabled.Set(collectionMonitoringEnabled);
      }

      public static bool isObjectSizeMonitoringEnabled() {
          return objectSizeMonitoringEnabled.Get();
      }

      public static void setObjectSizeMonitoringEnabled(bool objectSizeMonitoringEnabled) {
          ObjectMonitoringServiceConfig.objectSizeMonitoringEnabled.Set(objectSizeMonitoringEnabled);
      }

      public static bool isShowAlviRelClasses() {
          return ObjectMonitoringServiceConfig.showAlviRelClasses.Get();
      }

      public static void setShowAlviRelClasses(bool showAlviRelClasses) {
          ObjectMonitoringServiceConfig.showAlviRelClasses.Set(showAlviRelClasses);
      }

      public static bool getEnableEventLogging() {
          return ObjectMonitoringServiceConfig.enableEventLogging.Get();
      }

      public static void setEnableEventLogging(bool enableEventLogging) {
          ObjectMonitoringServiceConfig.enableEventLogging.Set(enableEventLogging);
      }
    }
}
