/*
 * Carries the timestamps of the parts of the application-wide configuration in one serializable
 * object: four single long values and three ADMap tables that map a string key to a nullable long.
 * Every member is a plain getter or setter over one field. None of them checks its value, so
 * values pass through unchanged, and the maps are stored and handed out by reference rather than
 * copied.
 */
namespace com.alvirel.ee.rest.controller.request
{
    using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, System.Nullable<long>>;
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class AgentAppWideConfigurationRequestTimestamps : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;

        /// <summary>
        /// The long fields are 0 until set, so a 0 here cannot be told apart from a timestamp that
        /// was never filled in.
        /// </summary>
        private long applicationConfigurationTimestamp;
        /// <summary>
        /// The three ADMap fields start as null, and nothing in this class creates a map. A reader
        /// must handle a null map, and also null values under single keys, since the value type is
        /// long?.
        /// </summary>
        private ADMap tierVsTransactionConfigTimestamp;
        private ADMap tierVsCustomExitPointDefinitionTimestamp;
        private long dataGathererConfigTimestamp;
        private long infoPointGathererConfigTimestamp;
        private ADMap tierVsServiceEndpointTimestamp;
        private long asyncTransactionConfigChangeTimestamp;

        public virtual long getApplicationConfigurationTimestamp()
        {
            return this.applicationConfigurationTimestamp;
        }

        public virtual void setApplicationConfigurationTimestamp(long applicationConfigurationTimestamp)
        {
            this.applicationConfigurationTimestamp = applicationConfigurationTimestamp;
        }

        /// <summary>
        /// Returns the stored map itself, so changes a caller makes to it are seen by this object
        /// too.
        /// </summary>
        public virtual ADMap getTierVsTransactionConfigTimestamp()
        {
            return this.tierVsTransactionConfigTimestamp;
        }

        /// <summary>
        /// Keeps the caller's map by reference; null is accepted and the getter then returns it.
        /// </summary>
        public virtual void setTierVsTransactionConfigTimestamp(ADMap tierVsTransactionConfigTimestamp)
        {
            this.tierVsTransactionConfigTimestamp = tierVsTransactionConfigTimestamp;
        }

        public virtual ADMap getTierVsCustomExitPointDefinitionTimestamp()
        {
            return this.tierVsCustomExitPointDefinitionTimestamp;
        }

        public virtual void setTierVsCustomExitPointDefinitionTimestamp(ADMap tierVsCustomExitPointDefinitionTimestamp)
        {
            this.tierVsCustomExitPointDefinitionTimestamp = tierVsCustomExitPointDefinitionTimestamp;
        }

        public virtual long getDataGathererConfigTimestamp()
        {
            return this.dataGathererConfigTimestamp;
        }

        public virtual void setDataGathererConfigTimestamp(long dataGathererConfigTimestamp)
        {
            this.dataGathererConfigTimestamp = dataGathererConfigTimestamp;
        }

        public virtual long getInfoPointGathererConfigTimestamp()
        {
            return this.infoPointGathererConfigTimestamp;
        }

        public virtual void setInfoPointGathererConfigTimestamp(long infoPointGathererConfigTimestamp)
        {
            this.infoPointGathererConfigTimestamp = infoPointGathererConfigTimestamp;
        }

        public virtual ADMap getTierVsServiceEndpointTimestamp()
        {
            return this.tierVsServiceEndpointTimestamp;
        }

        public virtual void setTierVsServiceEndpointTimestamp(ADMap tierVsServiceEndpointTimestamp)
        {
            this.tierVsServiceEndpointTimestamp = tierVsServiceEndpointTimestamp;
        }

        public virtual long getAsyncTransactionConfigChangeTimestamp()
        {
            return this.asyncTransactionConfigChangeTimestamp;
        }

        public virtual void setAsyncTransactionConfigChangeTimestamp(long asyncTransactionConfigChangeTimestamp)
        {
            this.asyncTransactionConfigChangeTimestamp = asyncTransactionConfigChangeTimestamp;
        }
    }
}
