/*
 * Holds the identification state of one request: entry point and business transaction type,
 * match-point rules paired with their initial names, servlet request and response objects, an
 * affinity object, the owning interceptor and several flags. Each instance takes a sequential id
 * from a counter shared by all instances. Calling setAutoPurgeAfter lazily creates one shared
 * maintenance task and queues this context on it with a BT context and a timeout. When an orphaned
 * context is deleted, orphanedCRCDeleted reports it to a lazily created shared error reporter and
 * logs the deletion with throttling. Calls that set or get data gatherers are forwarded to the
 * inherited request data store delegate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.collection.hppc;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.thread;

using AlviRel.Log;
 

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// Current Request Context holds information about the current request.
    /// </summary>
    public class CurrentRequestContext : RequestDataStoreDelegate, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IRequestDataStore, com.alvirel.ee.util.thread.IRequestThread
    {
        /// <summary>
        /// Shared by every instance; costly debug messages are only built after checking
        /// IsDebugEnabled.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CurrentRequestContext");

        /// <summary>
        /// Starts at 1 and is shared across threads, so the first context built gets id 1, the next
        /// gets 2, and so on, whichever constructor runs.
        /// </summary>
        private static readonly AgentAtomicIntegerImpl nextId = new AgentAtomicIntegerImpl(1);
        /// <summary>
        /// Counts orphan deletions, but only while debug logging is off, because only that branch
        /// of orphanedCRCDeleted advances it.
        /// </summary>
        private static readonly IAgentVolatileLong numOrphanedCRCDeleted = new AgentVolatileLongImpl();
        /// <summary>
        /// A warning is written only when the counter value is a multiple of this number, so with
        /// 10 one deletion in each run of ten consecutive non-debug deletions is logged.
        /// </summary>
        private const long ORPHANED_CRC_LOG_FREQUENCY = 10L;
        /// <summary>
        /// Parallel to matchPointRules: addToMatchRules appends to both, so the name at index i
        /// belongs to the rule at index i.
        /// </summary>
        private readonly IList<string> initialNames = new List<string>(2);
        private readonly IList<IMatchPointRule> matchPointRules = new List<IMatchPointRule>(2);
        /// <summary>
        /// Stays null unless setInitialStack is called, and it may be set back to null.
        /// </summary>
        private StackTraceElement[] initialStack;
        private ServletMatchRule servletMatchRuleRequiringDeferredID;
        private bool shouldReleaseOnEnclosingTransactionEnd;
        private string entryPointType;
        private BusinessTransactionType? businessTransactionType;
        private ADMap<string, string[]> paramsForStrutsRequest;
        private bool disableTransactionIdentificationField;
        private long startTimeStamp;
        private ATransactionEntryPointInterceptor transactionOwner;
        private object httpServletRequest;
        private object httpServletResponse;
        private ServletRequest servletRequest;
        private object affinityObject;
        /// <summary>
        /// Assigned once in a constructor from nextId and never changed afterwards.
        /// </summary>
        private readonly int id;
        private bool servletRequestCallMustNameTransaction = false;
        private bool createdByServiceEndpoint = false;

        /// <summary>
        /// Shared by all instances and created on first use by createMaintenanceTask.
        /// </summary>
        private static CRCMaintenanceTask maintenanceTask;
        /// <summary>
        /// Shared by all instances and created on first use by createErrorReporter.
        /// </summary>
        private static CRCErrorReporter errorReporter;

        /// <summary>
        /// Leaves entryPointType and businessTransactionType null, which the two-argument
        /// constructor documents as unknown.
        /// </summary>
        public CurrentRequestContext() : base()
        {
            id = nextId.getAndIncrement();
        }

        /// <summary>
        /// Constructor allowing the <code>entryPointType</code> (if any) and <code>businessTransaction</code> (if
        /// known) to be specified directly.
        /// </summary>
        /// <param name="entryPointType"> The type of the entry point. If null, the type will be set when the entry point is invoked</param>
        /// <param name="businessTransactionType"> The type of the bt. if null, the type will be determined by matching the rules at every exit call  </param>
        public CurrentRequestContext(string entryPointType, BusinessTransactionType? businessTransactionType)
            : base()
        {
            this.entryPointType = entryPointType;
            this.businessTransactionType = businessTransactionType;
            this.disableTransactionIdentificationField = false;
            id = nextId.getAndIncrement();
        }

        /// <summary>
        /// Get the entry point type. null means that the type is not known.
        /// </summary>
        /// <returns> The entry point type.</returns>
        public virtual string getEntryPointType()
        {
            return entryPointType;
        }

        /// <summary>
        /// Gets the business transaction type given when this CRC was created.
        /// </summary>
        /// <returns> The business transaction type, or null if unknown.</returns>
        public virtual BusinessTransactionType? getBusinessTransactionType()
        {
            return businessTransactionType;
        }

        /// <summary>
        /// Appends to both parallel lists in the same order, without checking for duplicates; after
        /// the first call isSetupForIdentification returns true.
        /// </summary>
        public virtual void addToMatchRules(IMatchPointRule rule, string initialName)
        {
            matchPointRules.Add(rule);
            initialNames.Add(initialName);
        }

        /// <summary>
        /// Get the stacktrace at the point of the CRC's creation.
        /// 
        ///         Can be null.
        /// </summary>
        /// <returns> The initial stack trace.</returns>
        public virtual StackTraceElement[] getInitialStack()
        {
            return initialStack;
        }

        /// <summary>
        /// Set the stack trace.
        /// 
        ///         Can be null.
        /// </summary>
        /// <param name="initialStack"></param>
        public virtual void setInitialStack(StackTraceElement[] initialStack)
        {
            this.initialStack = initialStack;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers that change it change this context
        /// and can break its pairing with initialNames.
        /// </summary>
        public virtual IList<IMatchPointRule> getMatchPointRules()
        {
            return matchPointRules;
        }

        /// <summary>
        /// Returns the live list; isSetupForIdentification reads this same list, so outside changes
        /// affect its result.
        /// </summary>
        public virtual IList<string> getInitialNames()
        {
            return initialNames;
        }

        /// <summary>
        /// Returned value is the time set by <see cref="setStartTimeStamp"/>.
        /// </summary>
        /// <returns> The start time stamp.</returns>
        public virtual long getStartTimeStamp()
        {
            return startTimeStamp;
        }

        public virtual void setStartTimeStamp(long startTimeStamp)
        {
            this.startTimeStamp = startTimeStamp;
        }

        public virtual ATransactionEntryPointInterceptor getTransactionOwner()
        {
            return transactionOwner;
        }

        public virtual void setTransactionOwner(ATransactionEntryPointInterceptor transactionOwner)
        {
            this.transactionOwner = transactionOwner;
        }

        public virtual bool isTransactionIdentificationDisabled()
        {
            return disableTransactionIdentificationField;
        }

        public virtual void setDisableTransactionIdentification(bool disableTransactionIdentification)
        {
            disableTransactionIdentificationField = disableTransactionIdentification;
        }

        /// <summary>
        /// True once initialNames holds at least one entry, for example after one addToMatchRules
        /// call. An empty list means no rule has been registered yet.
        /// </summary>
        public virtual bool isSetupForIdentification()
        {
            return initialNames.Count != 0;
        }

        public virtual object getHttpServletRequest()
        {
            return httpServletRequest;
        }

        public virtual void setHttpServletRequest(object httpServletRequest)
        {
            this.httpServletRequest = httpServletRequest;
        }

        public virtual ServletRequest getServletRequest()
        {
            return servletRequest;
        }

        public virtual void setServletRequest(ServletRequest servletRequest)
        {
            this.servletRequest = servletRequest;
        }

        public virtual ADMap<string, string[]> getParamsForStrutsRequest()
        {
            return paramsForStrutsRequest;
        }

        public virtual void setParamsForStrutsRequest(ADMap<string, string[]> httpParams)
        {
            this.paramsForStrutsRequest = httpParams;
        }

        public virtual object getHttpServletResponse()
        {
            return httpServletResponse;
        }

        public virtual void setHttpServletResponse(object httpServletResponse)
        {
            this.httpServletResponse = httpServletResponse;
        }

        /// <summary>
        /// Returns the delegate field inherited from RequestDataStoreDelegate, the same object the
        /// overrides below forward to.
        /// </summary>
        public virtual IRequestDataStore getRequestDataStore()
        {
            return requestDataStoreDelegate;
        }

        /*
        * Delegate calls for IRequestDataStore
        */
        public override void setDataGatherers(IList<IRequestDataGatherer> dataGatherers)
        {
            // Forwards to the delegate instead of keeping the list in this class, so
            // getDataGatherers and getRequestDataStore see the same gatherers.
            requestDataStoreDelegate.setDataGatherers(dataGatherers);
        }

        public override IList<IRequestDataGatherer> getDataGatherers()
        {
            return requestDataStoreDelegate.getDataGatherers();
        }

        public virtual void setAffinityObject(object affinityObject)
        {
            this.affinityObject = affinityObject;
            // A null affinity object is still stored, but nothing is logged for it. The message
            // calls this.ToString, which queries the transaction monitor.
            if (logger.IsDebugEnabled && affinityObject != null)
            {
                logger.Debug($"Affinity object{affinityObject.ToString()} is now associated with CRC {this.ToString()}");
            }
        }

        public virtual object getAffinityObject()
        {
            return affinityObject;
        }

        /// <summary>
        /// Queues this CRC for automatic purging once the specified timeout expires.
        /// </summary>
        /// <param name="timeoutInMillis"> The timeout in milliseconds after which the CRC should be considered orphaned.
        ///            If not positive, the configured default is used.</param>
        /// <param name="btContext">
        ///            The BT context; if null, the current one is used. </param>
        public virtual void setAutoPurgeAfter(long timeoutInMillis, IBTContext btContext)
        {
            // Unlocked first check; createMaintenanceTask checks again under its lock, so
            // concurrent first callers still create only one task.
            if (maintenanceTask == null)
            {
                createMaintenanceTask();
            }
            if (btContext == null)
            {
                // With no BT context given, the one the transaction monitor returns at this moment
                // is used.
                btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
            }
            // Zero and negative values both fall back to the configured orphan timeout; for
            // example a call with 0 queues with getDeleteOrphanedCRCsAfter().
            if (timeoutInMillis <= 0)
            {
                timeoutInMillis = TransactionMonitoringService.getTransactionMonitor().getDeleteOrphanedCRCsAfter();
            }
            // Queued only after both defaults are resolved, so the task never receives a null
            // context or a non-positive timeout from this method.
            maintenanceTask.queueForAutoPurge(this, btContext, timeoutInMillis);
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"CRC {this.ToString()} has been scheduled for autopurge after {Convert.ToString(timeoutInMillis)} milli-seconds");
            }
        }

        public virtual bool isShouldReleaseOnEnclosingTransactionEnd()
        {
            return shouldReleaseOnEnclosingTransactionEnd;
        }

        public virtual void setReleaseOnEnclosingTransactionEnd(bool releaseOnEnclosingTransactionEnd)
        {
            this.shouldReleaseOnEnclosingTransactionEnd = releaseOnEnclosingTransactionEnd;
        }

        public virtual void orphanedCRCDeleted(PurgeReason? reason)
        {
            // Public entry point with no purge request; the reporter receives null for it.
            orphanedCRCDeleted(reason, null);
        }

        /// <summary>
        /// Reports the deletion of an orphaned CRC to the error reporter and logs it.
        /// </summary>
        /// <param name="reason"> stating why the timeout occurred (rather than being removed from the BTContext via normal processing) </param>
        /// <param name="purgeRequest"> the associated purge request object, may be null. </param>
        protected internal virtual void orphanedCRCDeleted(PurgeReason? reason, CRCPurgeRequest purgeRequest)
        {
            // Same double-checked creation as the maintenance task, using createErrorReporter's
            // lock.
            if (errorReporter == null)
            {
                createErrorReporter();
            }
            // The error reporter is told of every deletion, whatever the logging level.
            errorReporter.synchronizedCRCDeleted(this, purgeRequest, reason);
            if (logger.IsDebugEnabled)
            {
                // With debug enabled every deletion is logged at debug level, and the throttling
                // counter is not advanced.
                logger.Debug(getLogMessage(reason, this));
            }
            else
            {
                // Throttled path: the counter is incremented on each call here, and a warning is
                // written only when its value is a multiple of ORPHANED_CRC_LOG_FREQUENCY.
                if (numOrphanedCRCDeleted.postIncrement() % ORPHANED_CRC_LOG_FREQUENCY == 0L)
                {
                    logger.Warn(getLogMessage(reason, this));
                }
            }
        }

        /// <summary>
        /// Returns null when the reason is null; each of the two PurgeReason values has its own
        /// message. The callers shown always pass this as crc.
        /// </summary>
        private string getLogMessage(PurgeReason? reason, CurrentRequestContext crc)
        {
            string logMessage = null;
            if (reason != null)
            {
                switch (reason.Value)
                {
                    case com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentRequestContext.PurgeReason.invalidAffinity:
                        logMessage = "Found unusable CRC: " + crc.ToString() + ".  It has been purged from the BTContext";
                        break;
                    case com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentRequestContext.PurgeReason.timeout:
                        logMessage = "CRC " + crc.ToString() + " has been auto-purged";
                        break;
                }
            }
            return logMessage;
        }

        /// <summary>
        /// Passed to orphanedCRCDeleted and getLogMessage to choose the message for a purge.
        /// </summary>
        public enum PurgeReason
        {
            timeout,
            invalidAffinity,
        }

        /// <summary>
        /// On a static method this attribute locks on the type, so this method and
        /// createErrorReporter share one lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void createMaintenanceTask()
        {
            // Checked again under the lock because another thread may have created the task after
            // the caller's unlocked check.
            if (maintenanceTask == null)
            {
                maintenanceTask = new CRCMaintenanceTask();
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void createErrorReporter()
        {
            // Checked again under the lock so concurrent first callers share a single reporter.
            if (errorReporter == null)
            {
                errorReporter = new CRCErrorReporter();
            }
        }

        /// <summary>
        /// The value drawn from nextId when this instance was constructed.
        /// </summary>
        public virtual int getId()
        {
            return id;
        }

        /// <summary>
        /// A flag kept for callers; this class only stores it.
        /// </summary>
        public virtual bool isServletRequestCallMustNameTransaction()
        {
            return servletRequestCallMustNameTransaction;
        }

        public virtual void setServletRequestCallMustNameTransaction(bool servletRequestCallMustNameTransaction)
        {
            this.servletRequestCallMustNameTransaction = servletRequestCallMustNameTransaction;
        }

        /// <summary>
        /// Holds a servlet match rule for later use; this class only stores and returns it.
        /// </summary>
        public virtual void setServletMatchRuleRequiringDeferredID(ServletMatchRule servletMatchRule)
        {
            servletMatchRuleRequiringDeferredID = servletMatchRule;
        }

        public virtual ServletMatchRule getServletMatchRuleRequiringDeferredID()
        {
            return servletMatchRuleRequiringDeferredID;
        }

        /// <summary>
        /// Included for debug purposes only, since it prints the match point rules.
        /// </summary>
        /// <returns> A summary of the current request context. </returns>
        public override string ToString()
        {
            // Each field is appended only when it is set or non-empty, and every field after the
            // first starts with a comma. So a context with no entry point type but with names
            // prints a leading comma after the brace.
            StringBuilder sb = new StringBuilder();
            sb.Append("CurrentRequestContext");
            sb.Append("{");
            if (entryPointType != null)
            {
                sb.Append("entryPointType=").Append(entryPointType);
            }
            if (matchPointRules != null && matchPointRules.Count > 0)
            {
                sb.Append(", matchPointRules=").Append(matchPointRules);
            }
            if (initialNames != null && initialNames.Count > 0)
            {
                sb.Append(", initialNames=").Append(initialNames);
            }
            // Reads the BT context from the transaction monitor at call time rather than one
            // stored here, so two calls on the same context can print different headers.
            IBTContext btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
            if (btContext.getCorrelationHeaders().getRalbevelHeader() != null)
            {
                sb.Append(", btContext.correlationHeaders='").Append(btContext.getCorrelationHeaders().getRalbevelHeader()).Append('\'');
            }
            // Appended only when true, so false never appears in the output.
            if (disableTransactionIdentificationField)
            {
                sb.Append(", disableTransactionIdentificationField=").Append(disableTransactionIdentificationField);
            }
            sb.Append('}');
            return sb.ToString();
        }

        public virtual bool isCreatedByServiceEndpoint()
        {
            return createdByServiceEndpoint;
        }

        /// <summary>
        /// Stored only; nothing in this class reads the flag except its getter.
        /// </summary>
        public virtual void setCreatedByServiceEndpoint(bool createdByServiceEndpoint)
        {
            this.createdByServiceEndpoint = createdByServiceEndpoint;
        }
    }

}
