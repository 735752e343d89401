using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
	/// <summary>
	/// Provides discovery configuration for matching backends
	/// </summary>
	public interface IBackendDiscoveryConfig
	{
		/// <returns> true if discovery is enabled, false otherwise </returns>
		System.Boolean isDiscoveryEnabled();

		/// <returns> true if conditions are present </returns>
		System.Boolean hasConditions();
	}
}
