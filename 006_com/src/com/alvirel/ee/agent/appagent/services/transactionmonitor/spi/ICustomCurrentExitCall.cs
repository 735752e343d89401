/*
 * Exposes a custom exit call's definition and whether its identifying properties come from that
 * definition's name.
 */
using System;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	public interface ICustomCurrentExitCall
	{
		System.Boolean isUsingDefinitionNameForIdentifyingProperties();

		CustomExitPointDefinition getExitPointDefinition();
	}
}
