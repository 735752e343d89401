/*
 * A static check with no state and no inputs, which callers query about JMX agent resources; its
 * answer never changes at run time.
 */
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;


using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using com.alvirel.ee.util.io;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.agent.commonservices.transientoperations;

namespace com.alvirel.ee.agent.appagent.services.jmxservice
{
	/// <summary>
	/// JMX agent resources are reported as always disabled.
	/// </summary>
	public class JMXServiceConfig
	{
		public static bool isJmxAgentResourceEnabled()
		{
			// A constant, so no configuration or node property can switch JMX agent resources on
			// through this check.
			return false;
		}
	}
}
