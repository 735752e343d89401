/*
 * Activity-consumer entry point for plain C# objects. It reuses the POJO base but reports the POCO
 * entry point type. The first time a class is seen in a snapshot, it registers a "Custom Entry
 * Point" display name with the POCO call type.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    class ActivityConsumerPOCOEntryPointInterceptor : ActivityConsumerPOJOEntryPointInterceptor
    {

        public override String getEntryPointType()
        {
            return TransactionEntryPointTypeString.POCO;
        }

        /// <summary>
        /// The lazy service is only handed to the base. The display-name logic below reaches the
        /// monitor through the static TransactionMonitoringService accessor instead.
        /// </summary>
        public ActivityConsumerPOCOEntryPointInterceptor(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService) : base(transactionMonitoringService)
        {
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, String className, IMatchPointPayload payload)
        {
            // let's see if there's any mapping for this specific class
            if (TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
            {
                // An existing mapping for the class is kept, so only the first registration sets
                // the name.
                return;
            }

            // Registers the class with the POCO call type, with "Custom Entry Point - " put before
            // the class name.
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.POCO, "Custom Entry Point - " + className);
        }
    }
}
