/*
 * Declares a strategy, itself a service config listener, that reports whether it applies to an
 * agent configuration request and converts that request into AgentExitInfo.
 */
using System;

using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.rest.controller.request.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution {
	public interface IBackendResolutionStrategy : IServiceConfigListener {
		bool isApplicable(IAppAgentConfigurationRequest response);

		AgentExitInfo transform(IAppAgentConfigurationRequest response);

		String getDescription();
	}
}
