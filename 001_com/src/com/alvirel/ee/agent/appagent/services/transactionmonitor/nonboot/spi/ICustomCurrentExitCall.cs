/*
 * Exposes a custom exit point definition and whether its definition name is used for identifying
 * properties.
 */
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface ICustomCurrentExitCall
	{
		bool isUsingDefinitionNameForIdentifyingProperties();

		CustomExitPointDefinition getExitPointDefinition();
	}
}
