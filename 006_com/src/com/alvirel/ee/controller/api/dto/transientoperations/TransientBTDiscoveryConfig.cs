/*
 * Holds the match point configurations for a transient BT discovery session in two forms: a
 * serialized array, and a non-serialized working list that callers fill with
 * addTransactionMatchPointConfig. toDTO builds a new instance whose array holds the toDTO form of
 * each entry in a given config's list. getConfigMap builds a map once, on first use, from the
 * array. The map is keyed by entry point type string, and each config's custom match point
 * definitions are sorted and written back while the map is built. Equals and GetHashCode look only
 * at the array, so ids, the list and the map do not affect equality.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;
using static com.alvirel.ee.util.collections.ArrayUtils;
using static com.alvirel.ee.util.collections.CollectionHelper;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{

    using Serializable = AlviRel.Utils.Wrappers.Serializable;
    using TransactionMatchPointConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionMatchPointConfig;
    using CustomMatchPointDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.CustomMatchPointDefinition;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
    using com.alvirel.ee.util.csspecific.collections;

    public class TransientBTDiscoveryConfig : ITransientOperationParameters, RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;
		private string transientBTSessionId;
		/// <summary>
		/// The serialized form; Equals, GetHashCode and initializeConfigMap all read this array.
		/// </summary>
		private TransactionMatchPointConfig[] configurations;
		/// <summary>
		/// Excluded from serialization and null until initializeConfigMap first runs.
		/// </summary>
		[NonSerialized]
		private ADMap<string, TransactionMatchPointConfig> configMap;
		/// <summary>
		/// Excluded from serialization, unlike transientBTSessionId.
		/// </summary>
		[NonSerialized]
		private string transientBTSessionOpId;
		/// <summary>
		/// Starts as an empty list on every new instance, so addTransactionMatchPointConfig works
		/// without setConfigList; it is excluded from serialization.
		/// </summary>
		[NonSerialized]
		private IList<TransactionMatchPointConfig> configList = new List<TransactionMatchPointConfig>();
        public TransientBTDiscoveryConfig()
		{
		}

		/// <summary>
		/// Stores the array reference without copying it; configList stays empty.
		/// </summary>
		public TransientBTDiscoveryConfig(TransactionMatchPointConfig[] configurations)
		{
			this.configurations = configurations;
		}

		public virtual TransactionMatchPointConfig[] getConfigurations()
		{
			return configurations;
		}

		public virtual void setConfigurations(TransactionMatchPointConfig[] configurations)
		{
			this.configurations = configurations;
		}

		/// <summary>
		/// Returns the live list, so additions through it affect later toDTO calls.
		/// </summary>
		public virtual IList<TransactionMatchPointConfig> getConfigList()
		{
			return configList;
		}

		public virtual void addTransactionMatchPointConfig(TransactionMatchPointConfig config)
		{
			configList.Add(config);
		}

		public virtual void setConfigList(IList<TransactionMatchPointConfig> configList)
		{
			this.configList = configList;
		}

		public virtual void updateTransactionMatchPointConfig(TransactionMatchPointConfig update)
        {
		}

        // Builds the copy sent to the agent: only the converted match point configurations are carried over,
        // the session and operation ids are left out.
        public virtual TransientBTDiscoveryConfig toDTO(TransientBTDiscoveryConfig config)
		{
			// Reads the list of the config passed in, not this instance's list; starting with a
			// zero-length array makes an empty list produce an empty array rather than null.
			TransientBTDiscoveryConfig btDiscoveryConfig = new TransientBTDiscoveryConfig();
			btDiscoveryConfig.configurations = new TransactionMatchPointConfig[0];
			if (config.getConfigList().Count != 0)
			{
				// For a list of two configs this yields an array of length two, each slot holding
				// that entry's own toDTO result in list order.
				TransactionMatchPointConfig[] configuration = new TransactionMatchPointConfig[config.getConfigList().Count];
				for (int i = 0; i < config.getConfigList().Count; i++)
				{
					configuration[i] = config.getConfigList()[i].toDTO();
				}
				btDiscoveryConfig.configurations = configuration;
			}
			return btDiscoveryConfig;
		}

		public virtual string getTransientBTSessionId()
		{
			return transientBTSessionId;
		}

		public virtual void setTransientBTSessionId(string transientBTSessionId)
		{
			this.transientBTSessionId = transientBTSessionId;
		}

        /// <summary>
        /// Synchronized locks on the instance, so concurrent first calls build the map once; the
        /// early return makes every later call a no-op.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void initializeConfigMap()
        {
            if (this.configMap != null) return;
            configMap = new ADHashMap<string, TransactionMatchPointConfig>();
            // Requires configurations to be non-null here, because the loop reads its Length.
            for (int i = 0; i < configurations.Length; i++)
            {
                TransactionMatchPointConfig config = this.configurations[i];
                // The sorted list is written back with setCustomDefinitions, so the config objects
                // in the array are changed in place, not just the map.
                List<CustomMatchPointDefinition> customDefs = config.getCustomMatchPointDefinitionsAsArrayList();
                CollectionHelper.sort<CustomMatchPointDefinition>(customDefs, new TransactionMatchPointConfig.CustomMatchPointDefinitionComparator());
                config.setCustomDefinitions(customDefs);

                // Keyed by each config's entry point type string, which getConfigMap callers use
                // to look up a config.
                configMap.put(config.getEntryPointTypeString(), config);
            }
        }

		/// <summary>
		/// Because the map is built only once, it keeps reflecting the array as it was at the first
		/// call, and a later setConfigurations does not rebuild it.
		/// </summary>
		public virtual ADMap<string, TransactionMatchPointConfig> getConfigMap()
		{
			initializeConfigMap();
			return configMap;
		}

		public virtual string getTransientBTSessionOpId()
		{
			return transientBTSessionOpId;
		}

		public virtual void setTransientBTSessionOpId(string transientBTSessionOpId)
		{
			this.transientBTSessionOpId = transientBTSessionOpId;
		}

        /// <summary>
        /// An exact runtime type match is required, so an instance of a subclass never equals an
        /// instance of this class.
        /// </summary>
        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }

            TransientBTDiscoveryConfig that = (TransientBTDiscoveryConfig)o;

            // Only the configurations arrays are compared; session ids, the list and the map are
            // ignored.
            if (!CollectionHelper.arrayEquals(configurations, that.configurations))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null array hashes to 0; otherwise the hash comes from the statically imported
        /// getHashCode over the array.
        /// </summary>
        public override int GetHashCode()
        {
            if (configurations == null) return 0;
            return getHashCode(configurations);
        }

		public override string ToString()
		{
			// configList is printed through the list's own ToString, which for List gives its type
			// name rather than its items.
			return "TransientBTDiscoveryConfig{" + "configurations=" + arrayFriendlyToString(configurations) + ", configList=" + configList + ", opId=" + transientBTSessionOpId + "}";
		}
	}
}
