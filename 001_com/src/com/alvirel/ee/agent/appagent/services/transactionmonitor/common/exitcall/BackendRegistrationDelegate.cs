/*
 * Bridges the exit call registry and the backend registration exchange. updateRequest puts into an
 * outgoing request the backends waiting to register and the plain and federated backend ids
 * waiting for self resolution. It keeps the two pending sets as arrays in fields. processResponse
 * later registers the backends the response returns and confirms each snapshotted resolution with
 * the registry. Call updateRequest before processResponse, because the confirmations come only
 * from those snapshots. The snapshots are replaced only when a later updateRequest finds a
 * non-empty pending set.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public class BackendRegistrationDelegate : IBackendDelegate
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.BT.BackendRegistrationDelegate");

		/// <summary>
		/// Ids sent for self resolution in the last request; processResponse confirms these rather
		/// than whatever is pending when the response arrives.
		/// </summary>
		private long?[] pendingSelfBackendResolutions;
		private FederatedUnresolvedBackendKey[] pendingSelfFederatedBackendResolutions;
		private readonly ExitCallRegistry exitCallRegistry;
		private readonly IAgentDelegate agentDelegate;

		/// <summary>
		/// Takes the agent delegate from the factory; the second constructor lets callers supply
		/// their own.
		/// </summary>
		public BackendRegistrationDelegate(ExitCallRegistry exitCallRegistry) : this(exitCallRegistry, AgentDelegateFactory.getAgentDelegate())
		{
		}

		public BackendRegistrationDelegate(ExitCallRegistry exitCallRegistry, IAgentDelegate agentDelegate)
		{
			this.exitCallRegistry = exitCallRegistry;
			this.agentDelegate = agentDelegate;
		}

		public virtual ExitCallRegistry getExitCallRegistry()
		{
			return exitCallRegistry;
		}

		public virtual void updateAlreadyRegisteredBackends(ADMap<long?, NodeResolutionInfo> unresolvedBackendIdVsNodeResolutionInfo)
		{
			exitCallRegistry.processAlreadyRegisteredBackends(unresolvedBackendIdVsNodeResolutionInfo);
		}

		public virtual void updateRequest(IBTRegistrationRequest request)
		{
			IList<UnresolvedBackendCallInfo> unRegisteredBackendsToBeSent = exitCallRegistry.getBackendsToRegister(true);
			// The request gets the list only when it is non-empty; otherwise that field of the
			// request is left untouched.
			if (unRegisteredBackendsToBeSent.Count > 0)
			{
				request.setUnresolvedBackendCallInfos(unRegisteredBackendsToBeSent);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Sending backends to register {CollectionHelper.collectionToString(unRegisteredBackendsToBeSent)}");

				}
			}
			if (exitCallRegistry.getPendingSelfBackendResolutions().Count != 0)
			{
				ICollection<long?> pendingBackendResolutionIds = exitCallRegistry.getPendingSelfBackendResolutions();
				// The request receives the registry collection itself, while this array records
				// which ids went out for processResponse.
				pendingSelfBackendResolutions = CollectionHelper.collectionToArray(exitCallRegistry.getPendingSelfBackendResolutions(), new long?[0]);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Sending backend-ids to self resolution {CollectionHelper.collectionToString(pendingBackendResolutionIds)}");
				}
				request.setBackendCallsToResolve(pendingBackendResolutionIds);
			}

			ICollection<FederatedUnresolvedBackendKey> pendingFederatedUnresolvedBackends = exitCallRegistry.getPendingSelfFederatedBackendResolutions();

			if (pendingFederatedUnresolvedBackends.Count != 0)
			{
				pendingSelfFederatedBackendResolutions = CollectionHelper.collectionToArray(pendingFederatedUnresolvedBackends, new FederatedUnresolvedBackendKey[0]);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Sending Federated backend-ids for self resolution {CollectionHelper.collectionToString(pendingFederatedUnresolvedBackends)}");
					
				}
				request.setFederatedUnresolvedBackendsToResolve(pendingSelfFederatedBackendResolutions);
			}
		}

		public virtual void processResponse(BTRegistrationResponseObject responseObject)
		{
			try
			{
				ICollection<UnresolvedBackendCallInfo> registeredBackends = responseObject.getRegisteredBackends();
				// A response may carry no registered backends, or a null collection, and both are
				// skipped.
				if (registeredBackends != null && registeredBackends.Count > 0)
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Backends registered: {registeredBackends}");

					}
					exitCallRegistry.registerBackends(registeredBackends);
					// Other agent parts are notified only when at least one backend was actually
					// registered.
					agentDelegate.notifyBackendInfoChange();
				}
				if (pendingSelfBackendResolutions != null && pendingSelfBackendResolutions.Length != 0)
				{
					foreach (long? backendResolution in pendingSelfBackendResolutions)
					{
						if (logger.IsDebugEnabled)
						{
							logger.Debug($"Removing resolution {backendResolution} to self from the list");

						}
						exitCallRegistry.registerSelfBackendResolution(backendResolution);
					}
				}

				if (pendingSelfFederatedBackendResolutions != null && pendingSelfFederatedBackendResolutions.Length != 0)
				{

					foreach (FederatedUnresolvedBackendKey backendKey in pendingSelfFederatedBackendResolutions)
					{
						// Each federated key is broken into its unresolved backend id, upstream
						// account guid and upstream app id for the registry.
						exitCallRegistry.registerFederatedSelfBackendResolution(backendKey.getUnresolvedBackEndID(), backendKey.getUpstreamAcctGuid(), backendKey.getUpstreamAppId());
					}
				}
			}
			finally
			{
				// Runs even if registration or confirmation throws, so the registry always learns
				// that a response arrived.
				exitCallRegistry.onBackendRegistrationResponseReceived();
			}
		}
	}
}
