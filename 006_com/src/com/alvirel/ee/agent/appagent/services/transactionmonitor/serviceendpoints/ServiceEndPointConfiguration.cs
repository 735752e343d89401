/*
 * Holds the agent's service endpoint configuration: a list of exclude definitions, a list of
 * custom endpoint definitions and a list of match configs, each paired with a volatile flag. The
 * two definition setters wrap each incoming ServiceEndpointDefinition in a
 * ServiceEndpointDefinitionAdapter and pass the new list, with a comparator that puts higher
 * priority first, to vx.p. They then swap the list in and record whether any entry's rule is
 * enabled. The match-config setter stores its list as given and records the same thing. isEnabled
 * combines the three flags, so it reports true once any of the most recently set lists holds an
 * enabled entry.
 */
using System;
using System.Collections.Generic;

using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    public class ServiceEndPointConfiguration
    {
        /// <summary>
        /// Each flag is true when the last non-null list passed to its setter held at least one
        /// enabled entry; volatile makes a write from one thread visible to isEnabled on another.
        /// </summary>
        private volatile bool _invalidExcludeServiceEndpointEntries;
        private volatile bool _invalidCustomServiceEndpointEntries;
        private volatile bool _invalidServieEndpointMatchConfigEntries;
        private IList<CustomMatchPointDefinition> _customMatchPointDefinitions;
        private IList<ServiceEndpointMatchConfig> _serviceEndpointMatchConfigs;
        /// <summary>
        /// The exclude list is kept in field p of this holder rather than in a plain list field.
        /// </summary>
        private com.alvirel.ee.util.xml.vr.u _servceEndpointExcludeDefinitions;

        /// <summary>
        /// Starts with three empty lists and all flags false, so isEnabled returns false until a
        /// setter sees an enabled entry.
        /// </summary>
        public ServiceEndPointConfiguration()
        {
            _servceEndpointExcludeDefinitions = new com.alvirel.ee.util.xml.vr.u();
            _servceEndpointExcludeDefinitions.p = new List<CustomMatchPointDefinition>();
            _customMatchPointDefinitions = new List<CustomMatchPointDefinition>();
            _serviceEndpointMatchConfigs = new List<ServiceEndpointMatchConfig>();
        }

        public virtual IList<CustomMatchPointDefinition> getServiceEndpointExcludedDefinitions()
        {
            return _servceEndpointExcludeDefinitions.p;
        }

        /// <summary>
        /// Returns the stored list reference, which is the list swapped in by the last setter call.
        /// </summary>
        public virtual IList<CustomMatchPointDefinition> getCustomMatchPointDefinitions()
        {
            return _customMatchPointDefinitions;
        }

        public virtual IList<ServiceEndpointMatchConfig> getServiceEndpointMatchConfigs()
        {
            return _serviceEndpointMatchConfigs;
        }

        public virtual void setServiceEndpointExcludeDefinitions(IList<ServiceEndpointDefinition> excludedServiceEndpointDefinitions)
        {
            // A null argument leaves the previous list and flag untouched, while an empty list
            // replaces them with an empty list and false.
            if (excludedServiceEndpointDefinitions == null) return;

            bool invalid = false;

            // Builds a new list and assigns it to the field only after it is filled and passed for
            // ordering, instead of changing the current list in place.
            IList<CustomMatchPointDefinition> transclonedServiceEndpointDefinitions = new List<CustomMatchPointDefinition>();
            foreach (ServiceEndpointDefinition customMatchPointDefn in excludedServiceEndpointDefinitions)
            {
                transclonedServiceEndpointDefinitions.Add(new ServiceEndpointDefinitionAdapter(customMatchPointDefn));

                // if enabled
                if (customMatchPointDefn.getMatchPointRule().isEnabled())
                {
                    // One enabled entry is enough to set the flag, but the loop still goes on to
                    // wrap every entry.
                    invalid = true;
                }
            }

            // When the argument is not null, the returned list is the same object as the argument,
            // so ignoring the result loses nothing.
            sortCustomMatchPointDefinitions(transclonedServiceEndpointDefinitions);
            _servceEndpointExcludeDefinitions.p = transclonedServiceEndpointDefinitions;
            _invalidExcludeServiceEndpointEntries = invalid;
        }

        public virtual void setServiceEndpointDefinitions(IList<ServiceEndpointDefinition> newServiceEndpointDefinitions)
        {
            if (newServiceEndpointDefinitions == null) return;

            bool invalid = false;

            IList<CustomMatchPointDefinition> transclonedServiceEndpointDefinitions = new List<CustomMatchPointDefinition>();

            foreach (ServiceEndpointDefinition customMatchPointDefn in newServiceEndpointDefinitions)
            {
                transclonedServiceEndpointDefinitions.Add(new ServiceEndpointDefinitionAdapter(customMatchPointDefn));

                // if enabled
                if (customMatchPointDefn.getMatchPointRule().isEnabled())
                {
                    invalid = true;
                }
            }

            sortCustomMatchPointDefinitions(transclonedServiceEndpointDefinitions);
            // Replaces the custom list as a whole instead of merging it with the previous entries.
            _customMatchPointDefinitions = transclonedServiceEndpointDefinitions;

            _invalidCustomServiceEndpointEntries = invalid;
        }

        public virtual void setServiceEndpointMatchConfigs(IList<ServiceEndpointMatchConfig> newServiceEndpointMatchConfigs)
        {
            if (newServiceEndpointMatchConfigs == null) return;

            bool invalid = false;

            foreach (ServiceEndpointMatchConfig serviceEndpointMatchConfig in newServiceEndpointMatchConfigs)
            {
                // if enabled
                if (serviceEndpointMatchConfig.isEnabled())
                {
                    invalid = true;
                }
            }

            // Stores the caller's list without wrapping or copying it, so later changes the caller
            // makes to it show through getServiceEndpointMatchConfigs.
            _serviceEndpointMatchConfigs = newServiceEndpointMatchConfigs;
            _invalidServieEndpointMatchConfigEntries = invalid;
        }

        /// <summary>
        /// Returns true if any of the three flags is set; the exclude flag is read only when the
        /// other two are false.
        /// </summary>
        public virtual bool isEnabled()
        {
            // short circuit
            if (_invalidServieEndpointMatchConfigEntries || _invalidCustomServiceEndpointEntries)
            {
                return true;
            }

            return _invalidExcludeServiceEndpointEntries;
        }

        public override System.String ToString()
        {
            object[] parts = new object[]
            {
                "isEnabled=", isEnabled(),
                ", customMatchPointDefinitions", _customMatchPointDefinitions,
                ", serviceEndpointMatchConfigs", _serviceEndpointMatchConfigs,
                com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(11L, 5, 1655671177, 13L)
            };

            return System.String.Concat(parts);
        }

        /// <summary>
        /// Returns a new empty list for null; otherwise it passes the list and a priority
        /// comparator to vx.p and returns that same list.
        /// </summary>
        private IList<CustomMatchPointDefinition> sortCustomMatchPointDefinitions(IList<CustomMatchPointDefinition> customMatchPointDefinition)
        {
            if (customMatchPointDefinition == null)
            {
                return new List<CustomMatchPointDefinition>();
            }

            com.alvirel.ee.util.collections.vx.p<CustomMatchPointDefinition>(customMatchPointDefinition, new CustomMatchPointDefinitionComparator());
            return customMatchPointDefinition;
        }

        /// <summary>
        /// Orders by rule priority from high to low: for priorities 5 and 2, Compare(a=5, b=2)
        /// gives 2 - 5 = -3, so the priority-5 definition comes first.
        /// </summary>
        internal class CustomMatchPointDefinitionComparator : IComparer<CustomMatchPointDefinition>
        {
            public virtual int Compare(CustomMatchPointDefinition a, CustomMatchPointDefinition b)
            {
                return b.getMatchPointRule().getPriority() - a.getMatchPointRule().getPriority();
            }
        }
    }

    /// <summary>
    /// Presents a ServiceEndpointDefinition as a CustomMatchPointDefinition by forwarding each
    /// getter to the wrapped definition; the name comes from getDefinitionName.
    /// </summary>
    public class ServiceEndpointDefinitionAdapter : CustomMatchPointDefinition
    {
        private readonly ServiceEndpointDefinition _serviceEndpointDefinition;

        public ServiceEndpointDefinitionAdapter(ServiceEndpointDefinition @delegate)
            : base()
        {
            _serviceEndpointDefinition = @delegate;
        }

        public override IMatchPointRule getMatchPointRule()
        {
            return _serviceEndpointDefinition.getMatchPointRule();
        }

        public override TransactionEntryPointType? getEntryPointType()
        {
            return _serviceEndpointDefinition.getEntryPointType();
        }

        public override string getName()
        {
            return _serviceEndpointDefinition.getDefinitionName();
        }

        /// <summary>
        /// The enabled state comes from the wrapped definition's rule, the same check the setters
        /// use for their flags.
        /// </summary>
        public override bool isEnabled()
        {
            return _serviceEndpointDefinition.getMatchPointRule().isEnabled();
        }

        /// <summary>
        /// Hashing and equality follow the wrapped definition, so two separate adapters around
        /// equal definitions are equal and hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return _serviceEndpointDefinition.GetHashCode();
        }

        public override bool Equals(object other)
        {
            // Any other type, including null, compares unequal.
            if (!(other is ServiceEndpointDefinitionAdapter))
            {
                return false;
            }

            ServiceEndpointDefinitionAdapter customMatchPointDefinition = (ServiceEndpointDefinitionAdapter)other;
            return _serviceEndpointDefinition.Equals(customMatchPointDefinition._serviceEndpointDefinition);
        }
    }
}
