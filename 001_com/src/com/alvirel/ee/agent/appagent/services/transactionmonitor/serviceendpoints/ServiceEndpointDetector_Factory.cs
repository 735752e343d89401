/*
 * Creates ServiceEndpointDetector objects for the dependency wiring. It asks its single registry
 * provider for a value and passes that value straight to the detector's constructor, with no
 * members-injection step afterwards.
 */
using System;
using dagger;
using dagger.@internal;
using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
	public sealed class ServiceEndpointDetector_Factory : Factory<ServiceEndpointDetector>, IServiceProvider<ServiceEndpointDetector>
	{
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry> serviceEndpointRegistryProvider;
		public ServiceEndpointDetector_Factory(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry> serviceEndpointRegistryProvider)
		{
			this.serviceEndpointRegistryProvider = serviceEndpointRegistryProvider;
		}

		public ServiceEndpointDetector Get()
		{
			// Builds a new detector on every call; whether detectors share one registry depends on
			// what the provider returns.
			return new ServiceEndpointDetector(serviceEndpointRegistryProvider.Get());
		}

		public static Factory<ServiceEndpointDetector> create(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry> serviceEndpointRegistryProvider)
		{
			return new ServiceEndpointDetector_Factory(serviceEndpointRegistryProvider);
		}
	}
}
