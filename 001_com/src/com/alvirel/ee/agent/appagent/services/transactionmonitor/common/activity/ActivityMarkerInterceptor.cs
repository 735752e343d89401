using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    /// <summary>
    /// An interceptor implementation for <seealso cref="CustomActivityProcessingMarker"/> interface.
    /// 
    /// onMethodBegin creates a POJO request context, that will be used to execute the root node with,
    /// and sets the start time stamp (beginning of request lifecycle).
    /// 
    /// onMethodEnd merges the context ownership state and hands it to the entry point end routine.
    /// </summary>
    public class ActivityMarkerInterceptor : APOJOEntryPointInterceptor
    {
        private const string NAME = "com.alvirel.ActivityMarkerInterceptor";
        private const string DESC = "activity.consumer.MarkerInterceptor";

        /// <summary>
        /// Handle to transaction monitoring service to access transaction monitor runtime.
        /// </summary>
        private readonly dagger.Lazy<TransactionMonitoringService> transactionMonitoringService;

        /// <summary>
        /// Create an instance of the interceptor.
        /// </summary>
        /// <param name="transactionMonitoringService"> - handle for transaction monitoring service. </param>
        public ActivityMarkerInterceptor(dagger.Lazy<TransactionMonitoringService> transactionMonitoringService) : base()
        {
            this.transactionMonitoringService = transactionMonitoringService;
        }

        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            TransactionMonitor transactionMonitorInstance = transactionMonitoringService.get().getTransactionMonitorInstance();
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"onMethodBegin, crc={transactionMonitorInstance.getCurrentRequestContext()}, ctc={transactionMonitorInstance.getBTContext().getCurrentTransaction()}");
            }
            // The new request context has to exist before the start time and owner are set; the
            // null check covers the case where none was created.
            transactionMonitorInstance.setCurrentRequestContext(TransactionEntryPointTypeString.POJO, BusinessTransactionType.POJO, null, null);
            ICurrentRequestContext crc = transactionMonitorInstance.getCurrentRequestContext();
            if (crc != null)
            {
                crc.setStartTimeStamp(ClockUtils.getCurrentTime());

                // The owner is set so the end routine can tell this interceptor started the
                // request.
                crc.setTransactionOwner(this); // mark the owner so the "end" routine recognizes us
            }
            // The begin state is always an ownership state built from 1, even when no request
            // context was created.
            return ATransactionEntryPointInterceptor.getContextOwnershipState(1);
        }

        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
        {
            ITransactionMonitor transactionMonitor = transactionMonitoringService.get().getTransactionMonitorInstance();
            ICurrentTransactionContext ctc = transactionMonitor.getCurrentTransaction();
            // With both a transaction and a begin state present, the base end routine is called
            // once, with the merged state.
            if (ctc != null && state != null)
            {
                object mergedStatus = state;
                CrossAppBreadCrumb crossAppBreadCrumb = transactionMonitor.getBTContext().getCrossAppBreadCrumb();
                if (crossAppBreadCrumb != null)
                {
                    // The breadcrumb is merged first, so it sits under the begin state before the
                    // fixed flag of 2 is added.
                    mergedStatus = InterceptorStateUtils.mergeStatus((object)crossAppBreadCrumb, (byte?)state);
                }
                mergedStatus = InterceptorStateUtils.mergeStatus(mergedStatus, (byte?)2);

                base.onMethodEndTracked(mergedStatus, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
                return;
            }

            // Runs only when there is no transaction or no state, so only the original
            // state reaches the base routine.
            base.onMethodEndTracked(state, invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationId);
        }

        public override string getName()
        {
            return NAME;
        }

        public override string getDescription()
        {
            return DESC;
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistryBoot.getActivityMarkerInterceptorId();
        }

        public override string getLoggerName()
        {
            return "com.alvirel.tm.correlation.customactivity.MarkerInterceptor";
        }
    }
}
