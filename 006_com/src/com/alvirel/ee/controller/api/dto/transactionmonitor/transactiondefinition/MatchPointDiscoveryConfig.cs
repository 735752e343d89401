/*
 * Holds match point discovery settings: an enabled flag, exclude rules, a discovery resolution, a
 * naming configuration, and a naming scheme with its property map. The scheme and the map are
 * marked NonSerialized, so serializers that honor the attribute leave them out. The map is built
 * on first read from the naming configuration's name-value pairs and then cached, and a setter can
 * replace the cache directly. Equals and GetHashCode cover the same six fields.
 */
using System;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class MatchPointDiscoveryConfig : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = -3079269531400554483L;

        private bool enabled;

        [NonSerialized()]
        private object namingScheme;

        private ExcludeRule[] excludes;

        /// <summary>
        /// Starts at FIRST_ENTRY_POINT, and setDiscoveryResolution maps null back to it, so through
        /// the setter this is never empty.
        /// </summary>
        private Nullable<DiscoveryResolution> discoveryResolution = DiscoveryResolution.FIRST_ENTRY_POINT;

        /// <summary>
        /// Cache filled by getNamingSchemeProperties. Once built, it does not follow later changes
        /// to namingConfig unless setNamingSchemeProperties replaces it.
        /// </summary>
        [NonSerialized()]
        private ADMap<string, string> namingSchemeProperties;

        private DiscoveryNamingConfig namingConfig;



        public MatchPointDiscoveryConfig()
        {
        }


        /// <summary>
        /// Leaves namingConfig null and discoveryResolution at its FIRST_ENTRY_POINT default.
        /// </summary>
        public MatchPointDiscoveryConfig(bool enabled, object namingScheme, ExcludeRule[] excludes)
        {
            this.enabled = enabled;
            this.namingScheme = namingScheme;
            this.excludes = excludes;
        }


        public virtual void setNamingScheme(object namingScheme)
        {
            this.namingScheme = namingScheme;
        }


        public virtual bool isEnabled()
        {
            return this.enabled;
        }


        public virtual object getNamingScheme()
        {
            return this.namingScheme;
        }

        public virtual ADMap<string, string> getNamingSchemeProperties()
        {
            // The map is built only while the cache is empty. namingConfig must be set by then,
            // because its properties are read directly.
            if (this.namingSchemeProperties == null)
            {
                this.namingSchemeProperties = NameValuePair.convertNameValuePairsToMap(this.namingConfig.getProperties());
            }
            return this.namingSchemeProperties;
        }

        public virtual void setNamingSchemeProperties(ADMap<string, string> namingSchemeProperties)
        {
            this.namingSchemeProperties = namingSchemeProperties;
        }

        public virtual ExcludeRule[] getExcludes()
        {
            return this.excludes;
        }


        public virtual void setExcludes(ExcludeRule[] excludes)
        {
            this.excludes = excludes;
        }


        public virtual Nullable<DiscoveryResolution> getDiscoveryResolution()
        {
            return this.discoveryResolution;
        }


        public virtual void setDiscoveryResolution(Nullable<DiscoveryResolution> discoveryResolution)
        {
            if (null == discoveryResolution)
            {
                this.discoveryResolution = DiscoveryResolution.FIRST_ENTRY_POINT;
            }
            else
            {
                this.discoveryResolution = discoveryResolution;
            }
        }


        public virtual DiscoveryNamingConfig getNamingConfig()
        {
            return this.namingConfig;
        }


        public virtual void setNamingConfig(DiscoveryNamingConfig namingConfig)
        {
            this.namingConfig = namingConfig;
        }


        public virtual void setEnabled(bool enabled)
        {
            this.enabled = enabled;
        }


        public override bool Equals(object o)
        {
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance. The property map is compared in its current state, which is null until it
            // is built or set. Whether the getter has run on each object can therefore change the
            // result.
            if ((object)this == o)
            {
                return true;
            }
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }
            MatchPointDiscoveryConfig matchPointDiscoveryConfig = (MatchPointDiscoveryConfig)o;
            if (this.enabled != matchPointDiscoveryConfig.enabled)
            {
                return false;
            }
            if (this.namingScheme != null ? !this.namingScheme.Equals(matchPointDiscoveryConfig.namingScheme) : matchPointDiscoveryConfig.namingScheme != null)
            {
                return false;
            }
            // Arrays use reference equality on their own, so exclude rules go through
            // CollectionHelper.arrayEquals instead.
            if (!CollectionHelper.arrayEquals<ExcludeRule>(this.excludes, matchPointDiscoveryConfig.excludes))
            {
                return false;
            }
            if (this.discoveryResolution != matchPointDiscoveryConfig.discoveryResolution)
            {
                return false;
            }
            if (this.namingSchemeProperties != null ? !this.namingSchemeProperties.Equals((object)matchPointDiscoveryConfig.namingSchemeProperties) : matchPointDiscoveryConfig.namingSchemeProperties != null)
            {
                return false;
            }
            if (this.namingConfig != null)
            {
                return this.namingConfig.Equals((object)matchPointDiscoveryConfig.namingConfig);
            }
            return matchPointDiscoveryConfig.namingConfig == null;
        }


        /// <summary>
        /// Folds in the same six fields as Equals with a multiplier of 31, starting from 1 or 0 for
        /// enabled. Each null field adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = this.enabled ? 1 : 0;
            hash = 31 * hash + ((this.namingScheme != null) ? this.namingScheme.GetHashCode() : 0);
            hash = 31 * hash + ArrayUtils.getHashCode<ExcludeRule>(this.excludes);
            hash = 31 * hash + (this.discoveryResolution.HasValue ? this.discoveryResolution.GetHashCode() : 0);
            hash = 31 * hash + ((this.namingSchemeProperties != null) ? this.namingSchemeProperties.GetHashCode() : 0);
            hash = 31 * hash + ((this.namingConfig != null) ? this.namingConfig.GetHashCode() : 0);
            return hash;
        }
    }
}
