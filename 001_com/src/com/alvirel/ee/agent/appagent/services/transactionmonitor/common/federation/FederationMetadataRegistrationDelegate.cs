/*
 * Connects the federation metadata registry to the registration exchange. Before a request is
 * sent, pending keys are copied onto it; when the response arrives, the keys it reports as
 * registered are recorded back in the registry. Every decision about which keys are pending, how
 * often they were tried and when they are dropped lives in the registry. The delegate only
 * forwards data and logs.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request.spi;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation
{
	public class FederationMetadataRegistrationDelegate
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BT.FederationMetadataRegistrationDelegate");


		private readonly FederationMetadataRegistry metadataRegistry;

		public FederationMetadataRegistrationDelegate(FederationMetadataRegistry metadataRegistry)
		{
			this.metadataRegistry = metadataRegistry;
		}

		public virtual bool hasUnregisteredItems()
		{
			return metadataRegistry.hasUnregisteredItems();
		}

		public virtual void hotDisable()
		{
			metadataRegistry.hotDisable();
		}

		public virtual void updateRequest(IBTRegistrationRequest request)
		{
			if (!hasUnregisteredItems())
			{
				return;
			}
			// Each call here raises the attempt count of every pending key, so calling it more
			// than once per request counts extra attempts.
			System.Collections.Generic.IList<controller.api.dto.federation.UnregisteredMetadataKey> federatedEntitiesToRegister = metadataRegistry.getFederatedEntitiesToRegister();

			if (federatedEntitiesToRegister.Count > 0)
			{
				request.setUnregisteredFederatedMetadataKeys(federatedEntitiesToRegister);

				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Sending Metadata Keys to register: {com.alvirel.ee.util.collections.CollectionHelper.collectionToString(federatedEntitiesToRegister)}");
				}
			}
		}

		public virtual void processResponse(BTRegistrationResponseObject responseObject)
		{
			ICollection<controller.api.dto.federation.RegisteredMetadata> registeredMetadatas = responseObject.getRegisteredMetadatas();

			// A null or empty collection means nothing was registered this round, so the registry
			// is left unchanged.
			if (registeredMetadatas == null || registeredMetadatas.Count == 0)
			{
				return;
			}
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Received registered federated entities: {com.alvirel.ee.util.collections.CollectionHelper.collectionToString(registeredMetadatas)}");
			}
			metadataRegistry.recordFederatedMetadataRegistration(registeredMetadatas);
		}

		public virtual FederationMetadataRegistry getMetadataRegistry()
		{
			return metadataRegistry;
		}
	}

}
