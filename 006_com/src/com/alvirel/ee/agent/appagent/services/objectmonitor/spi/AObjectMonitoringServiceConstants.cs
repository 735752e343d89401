/*
 * Supplies the false default for SHOW_ALVIREL_CLASSES to subclasses; being abstract, it can't be
 * instantiated directly.
 */
using com.alvirel.ee.agent.util;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{
	public abstract class AObjectMonitoringServiceConstants
	{
		public static readonly bool SHOW_ALVIREL_CLASSES_DEFAULT = false;

		protected AObjectMonitoringServiceConstants()
		{
		}
	}

}
