using System.Collections.Generic;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{

    using com.alvirel.ee.controller.api.constants;
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
    using com.alvirel.ee.util.csspecific.collections;

    /// <summary>
    /// Holds whether a transaction entry point is enabled, how it is discovered, and the custom
    /// rules that apply to it. The custom rules are kept in descending priority order when they are
    /// built from a set.
    /// </summary>
    public class TransactionMatchPointConfig : AAppComponentConfigObject
	{
        /// <summary>
        /// Orders the custom rules by descending priority, so a rule with priority 10 sorts before
        /// one with priority 3.
        /// </summary>
        public class CustomMatchPointDefinitionComparator : IComparer<CustomMatchPointDefinition>
        {

            public virtual int Compare(CustomMatchPointDefinition def1, CustomMatchPointDefinition def2)
            {
                // The second argument minus the first gives descending order. The subtraction is
                // plain int arithmetic, so priorities far apart in sign can overflow and flip the
                // result.
                return def2.getMatchPointRule().getPriority() - def1.getMatchPointRule().getPriority();
            }

        }
        private const long serialVersionUID = -2782128459738364015L;

        private bool enabled;

        /// <summary>
        /// This is typed as object but always read back through a cast to List. Whatever
        /// setCustomDefinitions stores must therefore be a List of CustomMatchPointDefinition.
        /// </summary>
        private object customDefinitions = new List<CustomMatchPointDefinition>();
        private MatchPointDiscoveryConfig discoveryConfig;
        private TransactionEntryPointType? entryPointType;
        private string entryPointTypeString;
        private EntityDefinition attachedEntity;
        private AgentType? agentType;

        public TransactionMatchPointConfig()
        {
        }
        /// <summary>
        /// The custom rules are copied out of the set and sorted by priority. A null set gives an
        /// empty list.
        /// </summary>
        public TransactionMatchPointConfig(bool enabled, MatchPointDiscoveryConfig discoveryConfig, com.alvirel.ee.util.csspecific.collections.ADHashSet<CustomMatchPointDefinition> customTransactions)
        {
            this.enabled = enabled;
            this.discoveryConfig = discoveryConfig;
            this.customDefinitions = sortByPriority(customTransactions);
        }

        /// <summary>
        /// Replaces every custom rule that has the same id as the given rule.
        /// </summary>
        /// <param name="customMPD"> -- The new rule </param>
        public virtual void updateCustomMatchPointDefinition(CustomMatchPointDefinition customMPD)
        {
            // The loop does not stop at the first hit, so every entry with the same id is
            // replaced. When no id matches, the list is left unchanged and nothing is added.
            List<CustomMatchPointDefinition> list = getCustomMatchPointDefinitionsAsArrayList();
            // check iteratively whether the rule is existing in the arraylist.
            for (int index = 0; index < list.Count; index++)
            {
                // Ids are compared with ==, so the comparison depends on what getId returns.
                if (customMPD.getId() == list[index].getId())
                {
                    // in the list replace it with the new rule.
                    list[index] = customMPD;
                }
            }
        }

        /// <summary>
        /// This returns the live list, not a copy, so callers that change it change this config.
        /// </summary>
        public virtual List<CustomMatchPointDefinition> getCustomMatchPointDefinitionsAsArrayList()
        {
            return (List<CustomMatchPointDefinition>) customDefinitions;
        }

        /// <summary>
        /// Deletes each id in turn; an empty array deletes nothing.
        /// </summary>
        public virtual bool deleteCustomMatchPointDefinitions(long[] ids)
        {
            bool retVal = true;
            // check iteratively whether each rule is existing in the arraylist.
            for (int index = 0; index < ids.Length; index++)
            {
                // retVal starts true and is combined with &=, so this overload returns true
                // only when every deletion succeeds.
                retVal &= deleteCustomMatchPointDefinitions(ids[index]);
            }
            return retVal;
        }

        /// <summary>
        /// Removes only the first entry whose id matches and returns true; returns false if no
        /// entry matches.
        /// </summary>
        public virtual bool deleteCustomMatchPointDefinitions(long id)
        {
            List<CustomMatchPointDefinition> list = getCustomMatchPointDefinitionsAsArrayList();
            // check iteratively whether the rule is existing in the arraylist.
            for (int index = 0; index < list.Count; index++)
            {
                if (list[index].getId() == id)
                {
                    // in the list remove it.
                    CollectionHelper.removeAt(list, index);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first rule with the given id, or null when there is none.
        /// </summary>
        public virtual CustomMatchPointDefinition getCustomMatchPointDefinitions(long id)
        {
            List<CustomMatchPointDefinition> list = getCustomMatchPointDefinitionsAsArrayList();
            // check iteratively whether the rule is existing in the arraylist.
            for (int index1 = 0; index1 < list.Count; index1++)
            {
                CustomMatchPointDefinition it = list[index1];
                if (it.getId() == id)
                {
                    return it;
                }
            }
            return null;
        }

        /// <summary>
        /// Convert the POJO into a DTO object.
        /// </summary>
        /// <returns> <seealso cref="TransactionMatchPointConfig"/> </returns>
        public virtual TransactionMatchPointConfig toDTO()
        {
            // The entry point type is copied after the string, so the copy keeps the same enum
            // value as this config.
            TransactionMatchPointConfig transactionMatchPoint = new TransactionMatchPointConfig();

            //Set the property in Transaction Match Point
            transactionMatchPoint.setEnabled(enabled);
            transactionMatchPoint.setAgentType(agentType);
            transactionMatchPoint.setEntryPointTypeString(entryPointTypeString);
            transactionMatchPoint.setEntryPointType(entryPointType);
            transactionMatchPoint.setAttachedEntity(attachedEntity);
            transactionMatchPoint.setDiscoveryConfig(discoveryConfig);

            // Each custom rule is converted on its own, so the copy does not share rule objects
            // with this config.
            List<CustomMatchPointDefinition> definitions = getCustomMatchPointDefinitionsAsArrayList();
            if (definitions != null)
            {
                List<CustomMatchPointDefinition> dtos = new List<CustomMatchPointDefinition>(definitions.Count);
                for (int index = 0; index < definitions.Count; index++)
                {
                    dtos.Add(definitions[index].toDTO());
                }
                //Set the DTO's of CustomMatchPointDefinition POJO.
                transactionMatchPoint.setCustomDefinitions(dtos);
            }

            return transactionMatchPoint;
        }

        /// <summary>
        /// Sorts the custom match point definitions by priority and returns a list.
        /// </summary>
        /// <param name="customTransactions"> -- A set of all the custom rules. May be null </param>
        /// <returns> -- A sorted by priority list of all the custom rules. Never null. </returns>
        private List<CustomMatchPointDefinition> sortByPriority(ADHashSet<CustomMatchPointDefinition> customTransactions)
        {
            if (customTransactions == null)
            {
                return new List<CustomMatchPointDefinition>();
            }

            List<CustomMatchPointDefinition> returnList = new List<CustomMatchPointDefinition>(customTransactions);
            CollectionHelper.sort(returnList, new CustomMatchPointDefinitionComparator());
            return returnList;
        }

        /// <summary>
        /// Sets the Class variables of the POJO class.
        /// </summary>
        /// <param name="dto"> -- A DTO instance </param>
        public virtual void deepCopy(TransactionMatchPointConfig dto)
        {
            // The ordering matters here. The base copy runs first, and only then is the component
            // id on dto reset to 0.
            base.deepCopy(dto);
            dto.setApplicationComponentId(0);
            dto.setEnabled(this.enabled);
            dto.setEntryPointTypeString(this.entryPointTypeString);

            // dto gets its own discovery object holding new exclude rules with id 0, so this
            // config's rules keep their ids. With no discovery config or no excludes, dto shares
            // this config's discovery object.
            MatchPointDiscoveryConfig discoveryConfig = this.getDiscoveryConfig();
            if (discoveryConfig != null && discoveryConfig.getExcludes() != null)
            {
                List<ExcludeRule> excludeCopies = new List<ExcludeRule>();
                foreach (ExcludeRule thisData in discoveryConfig.getExcludes())
                {
                    excludeCopies.Add(new ExcludeRule(thisData.getName(), thisData.getMatchPointRule()));
                }
                MatchPointDiscoveryConfig discoveryCopy = new MatchPointDiscoveryConfig(discoveryConfig.isEnabled(), discoveryConfig.getNamingScheme(), CollectionHelper.collectionToArray(excludeCopies, new ExcludeRule[excludeCopies.Count]));
                discoveryCopy.setDiscoveryResolution(discoveryConfig.getDiscoveryResolution());
                discoveryCopy.setNamingConfig(discoveryConfig.getNamingConfig());
                discoveryConfig = discoveryCopy;
            }
            dto.setDiscoveryConfig(discoveryConfig);
        }

		public virtual bool isEnabled()
        {
            return enabled;
        }

        public virtual void setEnabled(bool enabled)
        {
            this.enabled = enabled;
        }

        public virtual TransactionEntryPointType? getEntryPointType()
        {
            return entryPointType;
        }

        public virtual void setEntryPointType(TransactionEntryPointType? entryPointType)
        {
            this.entryPointType = entryPointType;
        }

        public virtual string getEntryPointTypeString()
        {
            // If only the enum was set, its string form is derived from it. An explicitly set
            // string always wins.
            if(entryPointTypeString == null && entryPointType != null)
            {
                return TransactionEntryPointTypeStringHelper.getString(entryPointType);
            }

            return entryPointTypeString;
        }

        public virtual void setEntryPointTypeString(string entryPointTypeString)
        {
            // Only legacy strings also set the enum. A non-legacy string leaves any earlier enum
            // value in place.
            if (TransactionEntryPointTypeHelper.isLegacyType(entryPointTypeString))
            {
                entryPointType = TransactionEntryPointTypeStringHelper.getEnum(entryPointTypeString);
            }

			this.entryPointTypeString = entryPointTypeString;
        }

		public virtual MatchPointDiscoveryConfig getDiscoveryConfig()
        {
            return discoveryConfig;
        }

        public virtual void setDiscoveryConfig(MatchPointDiscoveryConfig discoveryConfig)
        {
            this.discoveryConfig = discoveryConfig;
        }

        public virtual object getCustomDefinitions()
        {
            return customDefinitions;
        }

        public virtual void addCustomMatchPointDefinition(CustomMatchPointDefinition definition)
        {
            this.getCustomMatchPointDefinitionsAsArrayList().Add(definition);
        }

        public virtual void setCustomDefinitions(IList<CustomMatchPointDefinition> customDefinitions)
        {
            this.customDefinitions = customDefinitions;
        }

        public virtual EntityDefinition getAttachedEntity()
        {
            return attachedEntity;
        }

        public virtual void setAttachedEntity(EntityDefinition attachedEntity)
        {
            this.attachedEntity = attachedEntity;
        }

        public virtual AgentType? getAgentType()
        {
            return agentType;
        }

        public virtual void setAgentType(AgentType? agentType)
        {
            this.agentType = agentType;
        }

        /// <summary>
        /// equals </summary>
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
            if (!base.Equals(o))
            {
                return false;
            }

            TransactionMatchPointConfig that = (TransactionMatchPointConfig) o;

            if (this.enabled != that.enabled)
            {
                return false;
            }
            if (discoveryConfig != null ? !discoveryConfig.Equals(that.discoveryConfig) : that.discoveryConfig != null)
            {
                return false;
            }
            if (entryPointType != that.entryPointType)
            {
                return false;
            }
            // List.Equals compares references, so two configs with equal rule lists still compare
            // unequal unless they share the list.
            if (customDefinitions != null ? !customDefinitions.Equals(that.customDefinitions) : that.customDefinitions != null)
            {
                return false;
            }
            if (entryPointTypeString != null ? !entryPointTypeString.Equals(that.entryPointTypeString) : that.entryPointTypeString != null)
            {
                return false;
            }
            if (attachedEntity != null ? !attachedEntity.Equals(that.attachedEntity) : that.attachedEntity != null)
            {
                return false;
            }
            return agentType == that.agentType;
        }

        /// <summary>
        /// hash code </summary>
        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            // Same 31-multiplier scheme as Equals covers, so any field added to Equals should be
            // added here too.
            result = 31 * result + (enabled ? 1 : 0);
            result = 31 * result + (discoveryConfig != null ? discoveryConfig.GetHashCode() : 0);
            result = 31 * result + (entryPointType.HasValue ? entryPointType.GetHashCode() : 0);
            result = 31 * result + (customDefinitions != null ? customDefinitions.GetHashCode() : 0);
            result = 31 * result + (entryPointTypeString != null ? entryPointTypeString.GetHashCode() : 0);
            result = 31 * result + (attachedEntity != null ? attachedEntity.GetHashCode() : 0);
            result = 31 * result + (agentType.HasValue ? agentType.GetHashCode() : 0);
            return result;
        }

        /// <summary>
        /// to string </summary>
        public override string ToString()
        {
            return "TransactionMatchPointConfig{" + "enabled=" + enabled + ", discoveryConfig=" + discoveryConfig + ", entryPointType=" + entryPointType + ", customDefinitions=" + customDefinitions + ", entryPointTypeString='" + entryPointTypeString + '\'' + ", attachedEntity=" + attachedEntity + ", agentType=" + agentType + '}';
        }
    }

}
