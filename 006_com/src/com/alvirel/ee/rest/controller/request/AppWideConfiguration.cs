/*
 * Holds the application-wide configuration as one serializable object: an application timestamp,
 * an error configuration, several ADMap tables keyed by string, and separate data gatherer, info
 * point and async transaction configuration objects. Each accessor pair reads or writes one field
 * with no checks or copies, so null may be stored anywhere and the maps that getters return are
 * the live instances. Nothing here ties the timestamp to the other fields; keeping them consistent
 * is left to whoever fills the object.
 */
using System;
using com.alvirel.ee.events;
using MatchPointConfigs = com.alvirel.ee.events.ProtocolBufferDataGathererConfigs;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.rest.controller.request
{
    using DotNetErrorConfiguration = com.alvirel.ee.controller.api.dto.DotNetErrorConfiguration;
    using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class AppWideConfiguration : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Defaults to 0 until setApplicationConfigurationTimestamp runs.
        /// </summary>
        private long applicationConfigurationTimestamp;
        private DotNetErrorConfiguration errorConfiguration;
        /// <summary>
        /// Each of the five ADMap fields maps a string key to one kind of per-key configuration,
        /// and all of them start as null.
        /// </summary>
        private ADMap<string, string> tierVsTransactionMonitoringService;
        private ADMap<string, BusinessTransaction> tierVsBTExcludeConfiguration;
        /// <summary>
        /// The explicit null here is the same value that the other reference fields get by default.
        /// </summary>
        private ADMap<string, CustomExitPointDefinitons> tierVsCustomExitPointDefinitions = null;
        private MatchPointConfigs dataGathererConfigurations;
        private InfoPointGathererConfigs infoPointGathererConfigurations;
        private ADMap<string, ServiceEndpointDefinitionsWrapper> tierVsServiceEndpointDefinitionsWrapper;
        private AsyncTransactionConfigs asyncTransactionConfigurations;
        private ADMap<string, TransactionMatchPointConfigurations> tierVsTransactionConfigs;
        /// <summary>
        /// This field, of type DataGathererConfigs, is the one that the DataGathererConfigurations
        /// accessors read and write.
        /// </summary>
        private DataGathererConfigs internalDataGathererConfigs;

        public virtual long getApplicationConfigurationTimestamp()
        {
            return this.applicationConfigurationTimestamp;
        }

        public virtual void setApplicationConfigurationTimestamp(long applicationConfigurationTimestamp)
        {
            this.applicationConfigurationTimestamp = applicationConfigurationTimestamp;
        }

        /// <summary>
        /// May be null if never set; no default object is created for callers.
        /// </summary>
        public virtual DotNetErrorConfiguration getErrorConfiguration()
        {
            return this.errorConfiguration;
        }

        public virtual void setErrorConfiguration(DotNetErrorConfiguration errorConfiguration)
        {
            this.errorConfiguration = errorConfiguration;
        }

        /// <summary>
        /// Both key and value are plain strings here, unlike the other maps, whose values are
        /// configuration objects.
        /// </summary>
        public virtual ADMap<string, string> getTierVsTransactionMonitoringService()
        {
            return this.tierVsTransactionMonitoringService;
        }

        public virtual void setTierVsTransactionMonitoringService(ADMap<string, string> tierVsTransactionMonitoringService)
        {
            this.tierVsTransactionMonitoringService = tierVsTransactionMonitoringService;
        }

        public virtual ADMap<string, BusinessTransaction> getTierVsBTExcludeConfiguration()
        {
            return this.tierVsBTExcludeConfiguration;
        }

        public virtual void setTierVsBTExcludeConfiguration(ADMap<string, BusinessTransaction> tierVsBTExcludeConfiguration)
        {
            this.tierVsBTExcludeConfiguration = tierVsBTExcludeConfiguration;
        }

        public virtual ADMap<string, CustomExitPointDefinitons> getTierVsCustomExitPointDefinitions()
        {
            return this.tierVsCustomExitPointDefinitions;
        }

        public virtual ADMap<string, ServiceEndpointDefinitionsWrapper> getTierVsServiceEndpointDefinitionsWrapper()
        {
            return this.tierVsServiceEndpointDefinitionsWrapper;
        }

        public virtual void setTierVsServiceEndpointDefinitionsWrapper(ADMap<string, ServiceEndpointDefinitionsWrapper> tierVsServiceEndpointDefinitionsWrapper)
        {
            this.tierVsServiceEndpointDefinitionsWrapper = tierVsServiceEndpointDefinitionsWrapper;
        }

        /// <summary>
        /// Replaces the whole map reference; entries of the previous map are not merged into the
        /// new one.
        /// </summary>
        public virtual void setTierVsCustomExitPointDefinitions(ADMap<string, CustomExitPointDefinitons> tierVsCustomExitPointDefinitions)
        {
            this.tierVsCustomExitPointDefinitions = tierVsCustomExitPointDefinitions;
        }

        /// <summary>
        /// Returns the live map, so adding or removing entries through it changes this
        /// configuration directly.
        /// </summary>
        public virtual ADMap<string, TransactionMatchPointConfigurations> getTierVsTransactionConfigs()
        {
            return this.tierVsTransactionConfigs;
        }

        public virtual void setTierVsTransactionConfigs(ADMap<string, TransactionMatchPointConfigurations> tierVsTransactionConfigs)
        {
            this.tierVsTransactionConfigs = tierVsTransactionConfigs;
        }

        /// <summary>
        /// Returns internalDataGathererConfigs, so a value set through
        /// setDataGathererConfigurations comes back here unchanged and by reference.
        /// </summary>
        public virtual DataGathererConfigs getDataGathererConfigurations()
        {
            return this.internalDataGathererConfigs;
        }

        public virtual void setDataGathererConfigurations(DataGathererConfigs dataGathererConfigurations)
        {
            this.internalDataGathererConfigs = dataGathererConfigurations;
        }

        public virtual InfoPointGathererConfigs getInfoPointGathererConfigurations()
        {
            return this.infoPointGathererConfigurations;
        }

        public virtual void setInfoPointGathererConfigurations(InfoPointGathererConfigs infoPointGathererConfigurations)
        {
            this.infoPointGathererConfigurations = infoPointGathererConfigurations;
        }

        /// <summary>
        /// Returns the stored object itself; AsyncTransactionConfigs offers deepCopy for callers
        /// that need an independent copy.
        /// </summary>
        public virtual AsyncTransactionConfigs getAsyncTransactionConfigurations()
        {
            return this.asyncTransactionConfigurations;
        }

        public virtual void setAsyncTransactionConfigurations(AsyncTransactionConfigs asyncTransactionConfigurations)
        {
            this.asyncTransactionConfigurations = asyncTransactionConfigurations;
        }
    }
}
