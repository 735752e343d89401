/*
 * Tracks federated metadata keys through three states: pending registration with an attempt count,
 * registered with the metadata returned for it, and blacklisted after too many attempts. A lookup
 * returns registered metadata, or schedules a new key for registration. Each time pending keys are
 * collected for a request, their counts rise, and keys that reach the threshold move to the
 * blacklist. Recorded registrations move keys from pending to registered, and hotDisable empties
 * all three maps.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using com.alvirel.ee.agent.util.javalang;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation
{
	using ADLong = com.alvirel.ee.agent.util.javalang.ADLong;
	using com.alvirel.ee.agent.util.bounded.collections;
	using RegisteredMetadata = controller.api.dto.federation.RegisteredMetadata;
	using UnregisteredMetadataKey = controller.api.dto.federation.UnregisteredMetadataKey;
	using com.alvirel.ee.util.csspecific.collections;
	public class FederationMetadataRegistry
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BT.FederationMetadataRegistry");

		/// <summary>
		/// Maps each pending key to how many times it has been handed out for registration.
		/// </summary>
		private readonly ADConcurrentHashMap<UnregisteredMetadataKey, ADLong> unregisteredMetadataItems;
		private readonly ADConcurrentHashMap<UnregisteredMetadataKey, RegisteredMetadata> registeredMetadataItems;
		/// <summary>
		/// Only the keys matter here; the stored value is always an empty string.
		/// </summary>
		private readonly ADConcurrentHashMap<UnregisteredMetadataKey, string> blackListedMetadataItems;

		public const long BLACK_LIST_LIMIT_THRESHOLD = 100;

		public FederationMetadataRegistry()
		{
			// Each of the three maps is bounded at 500 entries under its own limit name.
			unregisteredMetadataItems = new BoundedConcurrentHashMap<UnregisteredMetadataKey, ADLong>(500, "TransactionMonitoringService", "FederationMetadataRegistry-unregisteredMetadata-limit");
			registeredMetadataItems = new BoundedConcurrentHashMap<UnregisteredMetadataKey, RegisteredMetadata>(500, "TransactionMonitoringService", "FederationMetadataRegistry-registeredMetadata-limit");
			blackListedMetadataItems = new BoundedConcurrentHashMap<UnregisteredMetadataKey, string>(500, "TransactionMonitoringService", "FederationMetadataRegistry-blackListedMetadataItems-limit");
		}

		public virtual bool hasUnregisteredItems()
		{
			return unregisteredMetadataItems.Count > 0;
		}

		public virtual RegisteredMetadata getRegisteredMetadataOrScheduleForRegistrationIfNotFound(UnregisteredMetadataKey unregisteredMetadataKey)
		{
			// Checked first, so a registered key is returned even if it is also blacklisted or
			// pending.
			if (registeredMetadataItems.containsKey(unregisteredMetadataKey))
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Found already registered Federated entity - {unregisteredMetadataKey}");
				}
				return registeredMetadataItems.@get(unregisteredMetadataKey);
			}

			// Blacklisted keys stay unscheduled until hotDisable clears the blacklist; either way
			// the method returns null.
			if (blackListedMetadataItems.containsKey(unregisteredMetadataKey))
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Ignore Federated entity registration attempt - Already blacklisted: {unregisteredMetadataKey}");
				}
			}
			else if (!unregisteredMetadataItems.containsKey(unregisteredMetadataKey))
			{
				// Reached only for keys not yet pending, so asking again never resets an attempt
				// count; counting starts at 0.
				unregisteredMetadataItems.put(unregisteredMetadataKey, new ADLong(0L));
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Federated entity registration scheduled - {unregisteredMetadataKey}");
				}
			}
			return null;
		}

		public virtual System.Collections.Generic.IList<UnregisteredMetadataKey> getFederatedEntitiesToRegister()
		{
			// The returned list is a snapshot taken before the loop, so a key blacklisted in this
			// pass is still returned this one last time.
			System.Collections.Generic.IList<UnregisteredMetadataKey> unregisteredMetadataKeyList = new System.Collections.Generic.List<UnregisteredMetadataKey>(unregisteredMetadataItems.getAllKeys());

			foreach (UnregisteredMetadataKey metadataKey in unregisteredMetadataKeyList)
			{
				long? existingRegistrationAttempt = unregisteredMetadataItems.get(metadataKey).get();
				long? nextRegistrationAttempt = (existingRegistrationAttempt == null ? null : existingRegistrationAttempt + 1);

				// Example: a key scheduled with 0 is returned with count 1 on the first call and
				// 99 on the 99th. On the 100th call the next count reaches 100, so the key is
				// blacklisted after being returned 100 times.
				if (nextRegistrationAttempt >= BLACK_LIST_LIMIT_THRESHOLD)
				{
					unregisteredMetadataItems.remove(metadataKey);
					blackListedMetadataItems.put(metadataKey, "");

					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Federated entity failed registration limit reached - Blacklisting: {metadataKey}");
					}
				}
				else
				{
					unregisteredMetadataItems.put(metadataKey, new ADLong(nextRegistrationAttempt));
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Federated entity registration scheduled - {metadataKey} registrationAttempt: {nextRegistrationAttempt.Value}");
					}
				}
			}
			return unregisteredMetadataKeyList;
		}

		public virtual void recordFederatedMetadataRegistration(ICollection<RegisteredMetadata> registeredMetaDataEntitiesList)
		{
			if (registeredMetaDataEntitiesList == null || registeredMetaDataEntitiesList.Count == 0)
			{
				return;
			}

			foreach (RegisteredMetadata registeredMetadata in registeredMetaDataEntitiesList)
			{
				registeredMetadataItems.put(registeredMetadata.getUnregisteredMetadataKey(), registeredMetadata);
				// Removing the key from pending stops further attempts; the blacklist is left as
				// is.
				unregisteredMetadataItems.remove(registeredMetadata.getUnregisteredMetadataKey());
			}
		}

		public virtual void hotDisable()
		{

			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Hot Disabling and reseting all prior registry -  unregisteredMetadataItems Count: {unregisteredMetadataItems.Count} registeredMetadataItems Count: {registeredMetadataItems.Count} blackListedMetadataItems Count: {blackListedMetadataItems.Count}");
			}

			// Clearing the blacklist too lets previously dropped keys be scheduled again.
			unregisteredMetadataItems.clear();
			registeredMetadataItems.clear();
			blackListedMetadataItems.clear();
		}
	}

}
